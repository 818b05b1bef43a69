/*
 * Chooses a skybox material by id from the first entry of a string-list setting, sets it as the
 * scene skybox, then releases unused assets.
 */
namespace PelsaLio.ULWP.Settings
{
	using System.Collections.Generic;
	using UnityEngine;
	
	public class SkyboxMaterialSetting : StringsSettingController
	{
		[System.Serializable]
		public class SkyboxMaterial {
			public string id;
			public Material Material;
		}

		public List<SkyboxMaterial> Skyboxes = new List<SkyboxMaterial>();

		/// <summary>
		/// Returns the first entry with a matching id, or null when none matches.
		/// </summary>
		protected SkyboxMaterial GetSkybox(string id) {
			foreach(SkyboxMaterial entry in Skyboxes)
				if (entry.id.Equals(id))
					return entry;
			return null;
		}

		public override void OnSettingChange(string key, string[] value) {
			try {
				// An unknown id gives null here, and the resulting exception is logged, leaving
				// the skybox unchanged.
				RenderSettings.skybox = GetSkybox(value[0]).Material;
				Resources.UnloadUnusedAssets();
			} catch (System.Exception ex) {
				Debug.LogException(ex);
			}
		}
	}
}
