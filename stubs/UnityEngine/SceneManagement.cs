// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager and Scene; the host sets up each scene's objects.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name;

        public string name
        {
            get { return m_name ?? ""; }
        }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Empty until set, so GetActiveScene can name no scene, unlike Unity, where one is always
        /// loaded.
        /// </summary>
        internal static string s_activeSceneName = "";

        public static Scene GetActiveScene()
        {
            Scene scene = new Scene();
            scene.m_name = s_activeSceneName;
            return scene;
        }

        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestSceneLoad(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            EngineHost.RequestSceneLoad(sceneName, operation);
            return operation;
        }
    }
}
