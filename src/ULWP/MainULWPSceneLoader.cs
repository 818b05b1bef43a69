/*
 * Starts loading the scene at build index NextSceneIndex asynchronously when the component starts.
 */
namespace PelsaLio.ULWP
{
	using UnityEngine.SceneManagement;
	using UnityEngine;
	
	public class MainULWPSceneLoader : MonoBehaviour
	{
		public int NextSceneIndex = 1;

		void Start ()
		{
			AsyncOperation task = SceneManager.LoadSceneAsync(NextSceneIndex);
			task.allowSceneActivation = true;
		}
	}
}
