// Stand-in of Unity's engine services: Time, Input, KeyCode, Debug, Application, JsonUtility and Resources.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The frame length times timeScale; fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32, A = 97, D = 100, KeypadEnter = 271, UpArrow = 273, RightArrow = 275,
        LeftArrow = 276, JoystickButton7 = 337, JoystickButton9 = 339, Joystick8Button19 = 509,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool pressed)> pending = new List<(KeyCode, bool)>();
        static string[] joysticks = new string[0];

        /// <summary>Host: the key goes down at the next frame.</summary>
        public static void Press(KeyCode key) => pending.Add((key, true));

        /// <summary>Host: the key goes up at the next frame.</summary>
        public static void Release(KeyCode key) => pending.Add((key, false));

        /// <summary>Host: the names of the connected controllers.</summary>
        public static void SetJoystickNames(params string[] names) => joysticks = names;

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var (key, pressed) in pending)
            {
                if (pressed ? held.Add(key) : held.Remove(key))
                {
                    (pressed ? down : up).Add(key);
                }
            }
            pending.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pending.Clear();
            NextFrame();
            joysticks = new string[0];
        }

        public static bool anyKeyDown => down.Count > 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static string[] GetJoystickNames() => joysticks.ToArray();

        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal")
            {
                return 0;
            }
            return GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? -1 : GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");

        public static int targetFrameRate = -1;
        public static bool isPlaying { get; private set; } = true;

        /// <summary>Made if missing; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }

        /// <summary>Ends the play session.</summary>
        public static void Quit() => isPlaying = false;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        /// <summary>Text that is not JSON throws ArgumentException, as Unity's does.</summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        /// <summary>
        /// Resources/&lt;path&gt;.png beside the program as a prefab: a sprite of that name and a box of the
        /// image's size at 100 pixels a unit; null when there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out GameObject prefab))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
                if (File.Exists(file))
                {
                    byte[] png = File.ReadAllBytes(file);
                    string name = Path.GetFileName(path);
                    prefab = new GameObject(name, false);
                    prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
                    prefab.AddComponent<BoxCollider2D>().size = new Vector2(
                        BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)) / 100f, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) / 100f);
                }
                loaded[path] = prefab;
            }
            return prefab as T;
        }
    }
}
