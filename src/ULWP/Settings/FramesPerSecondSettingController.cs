/*
 * Sets Application.targetFrameRate from the first entry of a string-list setting. Values outside
 * MinFrameRate..MaxFrameRate, and text that fails to parse, fall back to DefaultFrameRate.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	
	public class FramesPerSecondSettingController : StringsSettingController
	{
		public int MinFrameRate = 10;
		public int MaxFrameRate = 60;
		public int DefaultFrameRate = 30;
		public bool SetVSyncToZero = true;

		public override void OnSettingChange(string key, string[] value) {
			try {
				setFrameRate(int.Parse(value[0]));
			} catch (System.Exception ex) {
				Debug.LogException(ex);
				setFrameRate(DefaultFrameRate);
			}
		}

		public void setFrameRate(int value) {
			// With the defaults, 120 or 5 both become 30, while 45 is kept.
			if(value > MaxFrameRate || value < MinFrameRate) {
				value = DefaultFrameRate;
			}
			Debug.Log("FramesPerSecondSettingController.setFrameRate: "+value);
			Application.targetFrameRate = value;
		}

		/// <summary>
		/// Sets the key when the component is added or reset in the editor.
		/// </summary>
		void Reset()
		{
			SettingKey = "FramesPerSecond";
		}
		
		protected override void Awake()
		{
			// base.Awake registers the setting listener before the default rate is applied.
			base.Awake();
			if (SetVSyncToZero)
				QualitySettings.vSyncCount = 0;
			setFrameRate(DefaultFrameRate);
		}
	}
}
