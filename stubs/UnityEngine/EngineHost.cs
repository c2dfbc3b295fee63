// Part of the engine stand-in, not a Unity API: what the host program (the start example) and the
// tests use to do Unity's part: register scenes, run frames, feed input, set the device.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        private static double lastFrame;

        /// <summary>
        /// Frames are paced to the wall clock when set; otherwise only while a WWW request is in
        /// flight, so that network time-outs count real time.
        /// </summary>
        public static bool RealTime;

        public static IList<string> Log
        {
            get { return Debug.lines; }
        }

        /// <summary>
        /// The immediate-mode GUI controls of the last frame's OnGUI calls: rect (origin top left)
        /// and text.
        /// </summary>
        public static IList<KeyValuePair<Rect, string>> GUIControls
        {
            get { return GUI.controls; }
        }

        public static string SceneName
        {
            get { return PlayerLoop.loadedLevelName; }
        }

        public static bool HasQuit
        {
            get { return PlayerLoop.hasQuit; }
        }

        public static string PersistentDataPath
        {
            get { return Application.dataFolder; }
            set { Application.dataFolder = value; }
        }

        public static bool InternetReachable
        {
            set { Application.reachability = value ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// Scenes in build order: the first added has index 0.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            PlayerLoop.scenes.RemoveAll(s => s.Key == name);
            PlayerLoop.scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// Destroys every object, stops all routines and resets time, input, the screen and the
        /// asset cache; registered scenes stay.
        /// </summary>
        public static void Reset()
        {
            PlayerLoop.Reset();
            AssetLoader.ClearCache();
            Time.Reset();
            Input.Reset();
            Debug.lines.Clear();
            UnityPlayerActivity.Reset();
            SetScreen(640, 960);
            InternetReachable = true;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.screenWidth = width;
            Screen.screenHeight = height;
        }

        public static void Seed(int seed)
        {
            Random.Seed(seed);
        }

        /// <summary>
        /// Loads a scene at once, as the first scene of a run is loaded.
        /// </summary>
        public static void LoadScene(string name)
        {
            PlayerLoop.LoadScene(name);
        }

        /// <summary>
        /// Builds objects the way a scene does: Awake and OnEnable run after the action has set the
        /// fields.
        /// </summary>
        public static void Build(Action build)
        {
            PlayerLoop.Build(build);
        }

        public static void Frame()
        {
            if (RealTime || WWW.pending > 0)
            {
                double wait = lastFrame + Time.frameStep - clock.Elapsed.TotalSeconds;

                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }

            lastFrame = clock.Elapsed.TotalSeconds;
            PlayerLoop.Frame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        public static void Wait(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / Time.frameStep));
        }

        /// <summary>
        /// Runs frames until the condition holds; false when it still does not after maxFrames.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 1200)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }

                Frame();
            }

            return condition();
        }

        /// <summary>
        /// Gives an Animation a clip, as the imported model would.
        /// </summary>
        public static void AddClip(Animation animation, string name, float length)
        {
            animation.states.Add(new AnimationState { clipName = name, clipLength = length });
        }

        public static void MouseMove(float x, float y)
        {
            Input.SetMouse(x, y);
        }

        public static void MouseDown(float x, float y)
        {
            Input.SetMouse(x, y);
            Input.SetButton(0, true);
        }

        public static void MouseUp(float x, float y)
        {
            Input.SetMouse(x, y);
            Input.SetButton(0, false);
        }

        public static void KeyDown(KeyCode key)
        {
            Input.SetKey(key, true);
        }

        public static void KeyUp(KeyCode key)
        {
            Input.SetKey(key, false);
        }

        /// <summary>
        /// The device sends the app to the background (true) or back (false).
        /// </summary>
        public static void Pause(bool paused)
        {
            PlayerLoop.SendToAll("OnApplicationPause", paused);
        }

        /// <summary>
        /// The device closes the app: OnApplicationQuit reaches every running script, then every object
        /// is disabled and destroyed.
        /// </summary>
        public static void Quit()
        {
            Application.Quit();
            Frame();
        }
    }
}
