namespace PelsaLio.ULWP.Settings
{
	using PelsaLio.Spawner;
	
	public class SpawnerEmitterCountSetting : NormalizedFloatSettingController
	{
		public SpawnerEmitter Emitter;

		/// <summary>
		/// Gets the normalized 0..1 value, which becomes the emitter's Count.
		/// </summary>
		public override void OnSettingChange(string key, float value) {
			Emitter.Count = value;
		}
	}
}
