// Stand-in for the engine's application services (UnityEngine): Application, SystemLanguage, Debug, Input and KeyCode.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Only ten languages, numbered from 0, so their integer values differ from Unity's
    /// SystemLanguage (where Chinese is 6, for one).
    /// </summary>
    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English,
        French,
        German,
        Japanese,
        Korean,
        Spanish,
        Unknown,
    }

    public static class Application
    {
        // Raised by Quit.
        public static event Action quitting;

        /// <summary>
        /// Unlike Unity, the process does not stop; only the quitting handlers run.
        /// </summary>
        public static void Quit()
        {
            Action handlers = quitting;
            if (handlers != null) handlers();
        }

        // From the current UI culture.
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "zh":
                        string n = culture.Name;
                        if (n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO"))
                            return SystemLanguage.ChineseTraditional;
                        return SystemLanguage.ChineseSimplified;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        // The RUNNER_DATA_DIR environment variable, read on every access; by default
        // <LocalApplicationData>/runner-game.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("RUNNER_DATA_DIR");
                if (!string.IsNullOrEmpty(dir)) return dir;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-game");
            }
        }
    }

    public static class Debug
    {
        // One line on standard output.
        public static void Log(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    public static class Input
    {
        static HashSet<KeyCode> next = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            // No keyboard is read: only keys passed to SetKeyDown before this frame's BeginFrame
            // count.
            return down.Contains(key);
        }

        // Host hook: the key counts as pressed down during the next Frame only.
        public static void SetKeyDown(KeyCode key)
        {
            next.Add(key);
        }

        internal static void BeginFrame()
        {
            HashSet<KeyCode> swap = down;
            down = next;
            next = swap;
            next.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Clear()
        {
            next.Clear();
            down.Clear();
        }
    }
}
