/*
 * Shows a setting's raw text in a UI Text component, or logs a warning when none is set.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	using UnityEngine.UI;
	
	public class UITextSettingController : SettingController
	{
		public Text TextComponent;

		public override void OnSettingChange(string key, string value) {
			if (TextComponent != null)
				TextComponent.text = value;
			else
				Debug.LogWarning("UITextSettingController name="+name+" TextComponent==NULL");
		}
	}
}
