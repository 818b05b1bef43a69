/*
 * Applies a color setting to the named color property of TargetRenderer's material, or logs a
 * warning when no renderer is set.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	
	public class MaterialColorSetting : ColorSettingController
	{
		public Renderer TargetRenderer;
		public string ColorPropertyName = "_Color";

		public override void OnSettingChange(string key, Color32 color) {
			if (TargetRenderer != null)
				TargetRenderer.material.SetColor(ColorPropertyName, color);
			else
				Debug.LogWarning(name+": TargetRenderer==NULL");
		}
	}
}
