// Stand-in for the Unity engine's scene loading and its ad service. A load takes effect at the end
// of the frame: every object not kept by DontDestroyOnLoad goes, then the host's builder for that
// scene runs. Ads are always ready and play to the end at once unless a test says otherwise.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string active;
        public static string activeSceneName { get { return active; } }
        public static void LoadScene(string sceneName) { Engine.nextScene = sceneName; }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady() { return ready; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions.resultCallback?.Invoke(ready ? result : ShowResult.Failed);
        }

        internal static void Reset()
        {
            ready = true;
            result = ShowResult.Finished;
        }
    }
}
