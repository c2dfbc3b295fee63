// Stand-in for UnityEngine.Application: scenes registered by the host in build order, loading,
// data paths, reachability, screenshots and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "RalroRo");

        internal static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate = -1;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
        }

        public static string persistentDataPath
        {
            get { return dataFolder; }
        }

        public static NetworkReachability internetReachability
        {
            get { return reachability; }
        }

        /// <summary>
        /// Takes effect at the end of the frame; the caller's code after it still runs.
        /// </summary>
        public static void LoadLevel(string name)
        {
            PlayerLoop.pendingLevel = name;
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(index < PlayerLoop.scenes.Count ? PlayerLoop.scenes[index].Key : index.ToString());
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { sceneName = name };

            PlayerLoop.loads.Add(op);

            return op;
        }

        /// <summary>
        /// A relative name is under the project folder, the parent of dataPath; the picture is the
        /// screen's size times superSize.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            BlankPng.Write(Path.Combine(Directory.GetParent(dataPath).FullName, filename), Screen.width * superSize, Screen.height * superSize);
        }

        public static void Quit()
        {
            PlayerLoop.quitRequested = true;
        }
    }
}
