/*
 * Turns every GameObject in Targets on or off from a boolean setting. It logs a warning if the
 * array is unset.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	
	public class GameObjectVisibilitySetting : BooleanSettingController
	{
		public GameObject[] Targets;

		public override void OnSettingChange(string key, bool value) {
			if (Targets != null) {
				foreach(GameObject go in Targets) {
					go.SetActive(value);
				}
			} else
				Debug.LogWarning("GameObjectVisibilitySettingController name="+name+" GameObj==NULL");
		}
	}
}
