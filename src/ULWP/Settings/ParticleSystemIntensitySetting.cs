/*
 * Scales each target particle system's emission rate by an integer 0..100 setting passed through
 * the intensity curve. The base rates are recorded once, in Start, and every change multiplies
 * those base values rather than the current ones, so repeated changes do not compound.
 */
namespace PelsaLio.ULWP.Settings
{
	using PelsaLio.Common;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using IxdaRen.uLiveWallpaper;
	
	public class ParticleSystemIntensitySetting : IntegerSettingController
	{
		[SerializeField]
		protected ParticleSystem[] targetParticleSystem;
		protected float[] baseIntensity;

		void Start()
		{
			if (targetParticleSystem != null && targetParticleSystem.Length > 0) {
				baseIntensity = new float[targetParticleSystem.Length];
				for(int i = 0; i < targetParticleSystem.Length; i++) {
					// Only the constant part of each system's rate curve is recorded.
					baseIntensity[i] = targetParticleSystem[i].emission.rate.constant;
				}
			} else {
				LogWarning ();
			}
		}

		public override void OnSettingChange(string key, int value)
		{
			if (targetParticleSystem != null && targetParticleSystem.Length > 0) {
				for(int i = 0; i < targetParticleSystem.Length; i++) {
					ParticleSystem.EmissionModule emission = targetParticleSystem[i].emission;
					// The value is clamped to 0..100 and divided by 100. 50 keeps the base rate,
					// 75 gives 2.25 times it, and 0 stops emission.
					ParticleSystem.MinMaxCurve rate = new ParticleSystem.MinMaxCurve(baseIntensity[i]*NormilizedIntensityUtils.Get(Mathf.Clamp(value,0,100)/100.0f));
					emission.rate = rate;
				}
			} else {
				LogWarning ();
			}
		}

		protected void LogWarning ()
		{
			Debug.LogWarning ("ParticleSystemIntensitySetting: targetParticeSystem==NULL", this);
		}
	}
}
