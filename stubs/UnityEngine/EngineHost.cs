// Stand-in for the Unity player's host side (no engine on this machine): what the engine would do
// outside the scripts - register scenes and prefabs, run frames, press the pointer and keys, and
// set the device. Used only by the example host and the tests; Unity has no such class.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string s_dataFolder = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(AppContext.BaseDirectory, "PlayerData");

        // Where PlayerPrefs and the stand-ins keep their files; setting it reloads PlayerPrefs.
        public static string DataFolder
        {
            get { return s_dataFolder; }
            set { s_dataFolder = value; PlayerPrefs.Reload(); }
        }

        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability Network { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        static readonly Dictionary<string, SystemLanguage> s_localeLanguages = new Dictionary<string, SystemLanguage> {
            { "es", SystemLanguage.Spanish }, { "fr", SystemLanguage.French }, { "pt", SystemLanguage.Portuguese },
            { "ja", SystemLanguage.Japanese }, { "ko", SystemLanguage.Korean }, { "de", SystemLanguage.German },
            { "it", SystemLanguage.Italian }, { "ru", SystemLanguage.Russian },
            { "zh_CN", SystemLanguage.ChineseSimplified }, { "zh_TW", SystemLanguage.ChineseTraditional }
        };

        // The phone's language: DEVICE_LOCALE's language part (zh_CN and zh_TW name the two
        // Chinese); English for any other.
        public static SystemLanguage SystemLanguage { get; set; } = LocaleLanguage();
        public static bool QuitRequested { get; internal set; }

        static SystemLanguage LocaleLanguage()
        {
            string locale = Environment.GetEnvironmentVariable("DEVICE_LOCALE") ?? "en_US";
            SystemLanguage language;
            return s_localeLanguages.TryGetValue(locale, out language) || s_localeLanguages.TryGetValue(locale.Split('_')[0], out language) ? language : SystemLanguage.English;
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void RegisterScene(int buildIndex, string name, Action build) { World.s_scenes[buildIndex] = new System.Collections.Generic.KeyValuePair<string, Action>(name, build); }

        public static void RegisterPrefab(string resourcesPath, Func<GameObject> build) { Resources.s_prefabBuilders[resourcesPath] = build; }

        public static void LoadFirstScene()
        {
            Application.LoadLevel(0);
            Step();
        }

        public static void Step(float deltaTime = 1f / 30f) { Frame.Step(deltaTime); }

        public static void RunFor(float seconds, float deltaTime = 1f / 30f)
        {
            for (float run = 0f; run < seconds - deltaTime * 0.001f; run += deltaTime) Step(deltaTime);
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 1f / 30f)
        {
            for (float run = 0f; !condition(); run += deltaTime)
            {
                if (run >= maxSeconds) return false;
                Step(deltaTime);
            }
            return true;
        }

        // Runs the action on a later frame, after that many seconds of frame time (unscaled); 0
        // means the next frame.
        public static void Later(float seconds, Action action) { Frame.AddLater(seconds, action); }

        // Mouse down over the target's collider centre (its position without one), held until Release.
        public static void PressOn(GameObject target)
        {
            Camera camera = Camera.main;
            if (camera == null) throw new InvalidOperationException("PressOn needs a main camera.");
            Collider collider = target.GetComponent<Collider>();
            Vector3 screen = camera.WorldToScreenPoint(collider != null ? collider.bounds.center : target.transform.position);
            Input.Press(new Vector3(screen.x, screen.y, 0f));
        }

        public static void Release() { Input.Release(); }

        public static void Tap(GameObject target)
        {
            PressOn(target);
            Step();
            Release();
            Step();
        }

        public static void PressBack() { Input.PressKey(KeyCode.Escape); }

        public static void Pause(bool paused) { World.Broadcast("OnApplicationPause", paused); }

        // For tests: everything back to a fresh start (the data folder stays).
        public static void Reset()
        {
            World.Reset();
            Resources.Reset();
            Frame.Reset();
            Input.Reset();
            AudioListener.pause = false;
            Platform = RuntimePlatform.Android;
            Network = NetworkReachability.ReachableViaLocalAreaNetwork;
            SystemLanguage = LocaleLanguage();
            SetScreenSize(1080, 1920);
            QuitRequested = false;
        }
    }
}
