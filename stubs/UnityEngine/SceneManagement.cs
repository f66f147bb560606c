// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): scenes are the
// host's registered builders; a load completes at the end of the frame, as in the engine.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.Name;
        public int buildIndex => data?.BuildIndex ?? -1;

        public GameObject[] GetRootGameObjects()
        {
            var self = data;
            return Engine.LiveObjects().Where(g => g.transform.parent == null && g.sceneData == self).ToArray();
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(Engine.SceneName(sceneBuildIndex), mode);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName, mode == LoadSceneMode.Additive);

        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);
    }
}
