/*
 * Sets an AudioSource's volume from the normalized 0..1 setting value.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	
	public class AudioSourceVolumeSetting : NormalizedFloatSettingController
	{
		public AudioSource Source;

		public override void OnSettingChange(string key, float value) {
			Source.volume = value;
		}
	}
}
