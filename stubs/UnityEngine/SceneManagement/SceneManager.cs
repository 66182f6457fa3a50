// Stand-in for UnityEngine.SceneManagement (Unity engine): SceneManager.LoadScene by name.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Inside a frame, done at the frame's end.
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
