namespace PelsaLio.ULWP.Settings
{
	using PelsaLio.Common;
	using UnityEngine;

	/// <summary>
	/// Scales each target transform from its scale recorded in Start, using the normalized setting
	/// value passed through the intensity curve.
	/// </summary>
	public class ScaleSetting : NormalizedFloatSettingController
	{
		[SerializeField]
		protected Transform[] targets;
		protected Vector3[] initialScales;

		protected virtual void Start() {
			initialScales = new Vector3[targets.Length];
			for (int i = 0; i < targets.Length; i++) {
				initialScales[i] = targets[i].localScale;
			}
		}

		public override void OnSettingChange(string key, float value) {
			for (int i = 0; i < targets.Length; i++) {
				// The value is already 0..1, so the factor runs from 0 to 4. 0.5 restores the
				// original scale.
				targets[i].localScale = initialScales[i] * NormilizedIntensityUtils.Get(value);
			}
		}
	}
}
