// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement): only the members that the scripts call.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene activeScene;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(string sceneName)
        {
            // Takes effect at once for any name, unlike Unity, which loads the scene in the next
            // frame.
            activeScene = new Scene { name = sceneName };
        }
    }
}
