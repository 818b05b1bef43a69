/*
 * Scales each target particle system's start size by an integer 0..100 setting passed through the
 * intensity curve. The sizes recorded in Start are the base for every change, so changes do not
 * compound.
 */
namespace PelsaLio.ULWP.Settings
{
	using PelsaLio.Common;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using IxdaRen.uLiveWallpaper;
	
	public class ParticlesSystemParticleSizeSetting : IntegerSettingController
	{
		[SerializeField]
		protected ParticleSystem[] targetParticleSystem;
		protected float[] baseSize;
		
		void Start()
		{
			if (targetParticleSystem != null && targetParticleSystem.Length > 0) {
				baseSize = new float[targetParticleSystem.Length];
				for(int i = 0; i < targetParticleSystem.Length; i++) {
					baseSize[i] = targetParticleSystem[i].startSize;
				}
			} else {
				LogWarning ();
			}
		}
		
		public override void OnSettingChange(string key, int value)
		{
			if (targetParticleSystem != null && targetParticleSystem.Length > 0) {
				for(int i = 0; i < targetParticleSystem.Length; i++) {
					// 50 keeps the recorded size, 25 halves it, and 100 gives four times it.
					targetParticleSystem[i].startSize = baseSize[i]*NormilizedIntensityUtils.Get(Mathf.Clamp(value,0,100)/100.0f);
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
