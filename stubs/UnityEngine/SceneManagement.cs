// Stand-in for the engine's scene loading (UnityEngine.SceneManagement) over the scenes that the
// host registers in EnginePlayer.Scenes. Not the engine itself.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The load happens at the end of the frame in which allowSceneActivation is true.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            EnginePlayer.pendingScene = sceneBuildIndex;
            return EnginePlayer.pendingLoad = new AsyncOperation();
        }
    }
}
