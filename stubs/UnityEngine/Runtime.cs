// Stand-in for Unity's runtime services: Time, Debug, Screen, Application, PlayerPrefs, Input,
// Camera, Gizmos and the inspector attributes. Values a device would give (screen, touches, keys)
// are set by the host; PlayerPrefs live in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum RuntimePlatform
    {
        WindowsPlayer,
        OSXPlayer,
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string persistentDataPath = dataPath;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    /// <summary>Kept in memory; Save writes them to PlayerPrefs.txt in Application.persistentDataPath, and
    /// the first call of a run reads that file back.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> s_Prefs;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (s_Prefs == null)
                {
                    s_Prefs = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t', 2);
                            s_Prefs[parts[0]] = parts[1];
                        }
                    }
                }
                return s_Prefs;
            }
        }

        internal static void Forget()
        {
            s_Prefs = null;
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static void DeleteAll() { Prefs.Clear(); }

        public static int GetInt(string key)
        {
            int value;
            return Prefs.ContainsKey(key) && int.TryParse(Prefs[key], out value) ? value : 0;
        }

        public static string GetString(string key)
        {
            return Prefs.ContainsKey(key) ? Prefs[key] : string.Empty;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public enum KeyCode
    {
        None,
        LeftArrow,
        RightArrow
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets what the device reports for the coming frame: touches, the mouse
    /// and the keys. Presses and releases last one frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        private static bool s_Mouse, s_MouseDown, s_MouseUp;

        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Only button 0 is kept here. Any other button reads false, where Unity also reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

        public static void SetMouseButton(bool held)
        {
            s_MouseDown = held && !s_Mouse;
            s_MouseUp = !held && s_Mouse;
            s_Mouse = held;
        }

        public static void ReleaseKey(KeyCode key)
        {
            s_KeysUp.Add(key);
        }

        internal static void Clear()
        {
            touches = new Touch[0];
            s_Mouse = false;
            EndFrame();
        }

        internal static void EndFrame()
        {
            s_MouseDown = s_MouseUp = false;
            s_KeysUp.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        /// <summary>
        /// Gives the first Camera on any active object, with no tag check. Unity gives only an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    /// <summary>Editor drawing: there is no editor, so nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
