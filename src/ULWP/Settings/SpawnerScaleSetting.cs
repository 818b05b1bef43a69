namespace PelsaLio.ULWP.Settings
{
	using PelsaLio.Spawner;

	/// <summary>
	/// Passes the normalized 0..1 setting value to the random-scale component's ScaleFactor.
	/// </summary>
	public class SpawnerScaleSetting : NormalizedFloatSettingController
	{
		public SpawnerRandomScale Scale;
		
		public override void OnSettingChange(string key, float value) {
			Scale.ScaleFactor = value;
		}
	}
}
