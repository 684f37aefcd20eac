// Stands in for Unity's engine: Debug, Time, Screen, Application, Input and SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Debug {
        public static void Log(object message) {
            Console.Out.WriteLine(message?.ToString() ?? "Null");
            Console.Out.Flush();
        }
    }

    public static class Time {
        /// <summary>
        /// Fixed at one sixtieth of a second in this stub; Unity reports the measured time of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 1920 by 1080 here; Unity reports the current screen resolution.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, LinuxPlayer, Android }

    public static class Application {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;

        public static void Quit() => EngineHost.quitRequested = true;
    }

    public enum KeyCode { None, Escape, Home, Menu }

    public static class Input {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static bool mouseDown;
        static float scroll;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;

        public static void SetKey(KeyCode key, bool down) {
            if (down && held.Add(key)) pressed.Add(key);
            else if (!down) held.Remove(key);
            else held.Remove(key);
        }

        public static void PressMouse() => mouseDown = true;

        public static void Scroll(float value) => scroll = value;

        internal static void EndFrame() {
            mouseDown = false;
            scroll = 0;
            pressed.Clear();
        }

        internal static void Clear() {
            EndFrame();
            held.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(string sceneName) => EngineHost.QueueScene(sceneName);
    }
}
