namespace PelsaLio.ULWP.Settings
{
	using PelsaLio.Spawner;
	
	public class SpawnerEmitterCountSetting : NormalizedFloatSettingController
	{
		public SpawnerEmitter Emitter;

		/// <summary>
		/// Gets the normalized 0..1 value, the same as SpawnerEmitterIntensitySetting.
		/// </summary>
		public override void OnSettingChange(string key, float value) {
			Emitter.Intensity = value;
		}
	}
}
