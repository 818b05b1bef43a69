/*
 * Loads a Sprite from Resources and shows it on Renderer. It loads TestBG in Start, then the first
 * entry of each string-list setting change, and releases unused assets after each load.
 */
namespace PelsaLio.ULWP.Settings
{
	using UnityEngine;
	
	public class SpriteRosourceTexture : StringsSettingController
	{
		public SpriteRenderer Renderer;
		public string ResourceDir = "bgs/";
		public string TestBG = "01";

		void Start () {
			loadImage(TestBG);
		}

		public override void OnSettingChange(string key, string[] value) {
			loadImage(value[0]);
		}

		protected void loadImage(string path) {
			// The path is ResourceDir followed by the name, for example "bgs/01". A missing
			// resource gives null, which clears the sprite.
			Renderer.sprite = Resources.Load<Sprite>(ResourceDir+path);
			Resources.UnloadUnusedAssets();
		}
	}
}
