/*
 * Passes the normalized 0..1 setting value to the emitter's Intensity.
 */
namespace PelsaLio.ULWP.Settings
{
	using PelsaLio.Spawner;
	
	public class SpawnerEmitterIntensitySetting : NormalizedFloatSettingController
	{
		public SpawnerEmitter Emitter;

		public override void OnSettingChange(string key, float value) {
			Emitter.Intensity = value;
		}
	}
}
