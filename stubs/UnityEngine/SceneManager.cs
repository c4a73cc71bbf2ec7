// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: the host builds each scene in code (headless engine stand-in).
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static int pendingScene = -1;

        /// <summary>
        /// Set by the host: builds scene index.
        /// </summary>
        public static Action<int> SceneBuilder;

        /// <summary>
        /// Queued: at the end of the frame every root not kept by DontDestroyOnLoad goes, then SceneBuilder builds the scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { pendingScene = sceneBuildIndex; }
    }
}
