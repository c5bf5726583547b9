// Stand-in for UnityEngine's Input and PlayerPrefs: key presses and one touch that the host sets,
// and preferences kept in memory and written on Save to one file in a folder the host chooses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public class Input
    {
        private static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static Vector2? finger;
        private static Touch touch;
        private static bool touching;

        /// <summary>The host presses a key; it reads as down for the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            keysPressed.Add(key);
        }

        /// <summary>The host puts the finger at a screen point, or lifts it with null.</summary>
        public static void SetTouch(Vector2? position)
        {
            finger = position;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static int touchCount
        {
            get { return touching ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            return touch;
        }

        internal static void BeginFrame()
        {
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            if (finger.HasValue)
            {
                Vector2 position = finger.Value;
                touch.phase = !touching ? TouchPhase.Began : (position - touch.position).magnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
                touch.position = position;
                touching = true;
            }
            else if (touching && touch.phase != TouchPhase.Ended)
            {
                touch.phase = TouchPhase.Ended;
            }
            else
            {
                touching = false;
            }
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
        }

        internal static void Reset()
        {
            keysPressed.Clear();
            keysDown.Clear();
            finger = null;
            touching = false;
            touch = new Touch();
        }
    }

    public class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";
        private static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        private static string folder;

        /// <summary>The host's data folder: the saved values are read from it now and written to it on Save.</summary>
        public static void UseFolder(string path)
        {
            folder = path;
            string file = Path.Combine(folder, FileName);
            values = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                : new Dictionary<string, JsonElement>();
        }

        public static void SetInt(string key, int value) { values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { values[key] = JsonSerializer.SerializeToElement(value); }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement value;
            int stored;
            return values.TryGetValue(key, out value) && value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out stored) ? stored : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static string GetString(string key, string defaultValue)
        {
            JsonElement value;
            return values.TryGetValue(key, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static void Save()
        {
            if (folder == null)
            {
                return;
            }
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, FileName), JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Every saved key and value, as the host prints them.</summary>
        public static IEnumerable<KeyValuePair<string, JsonElement>> All
        {
            get { return values; }
        }
    }
}
