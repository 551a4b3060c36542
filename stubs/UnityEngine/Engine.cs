// Stands in for the Unity engine: time, logging, the application, saved preferences and the built-in components.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static int loadedLevel => SceneManager.loaded;

        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadLevel(int index) => SceneManager.pending = index;

        public static void LoadLevel(string name)
        {
            int index = SceneManager.scenes.FindIndex(s => s.name == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' is not in the list of scenes");
            else LoadLevel(index);
        }

        /// <summary>
        /// Prints the address where Unity would open it in a browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        /// <summary>
        /// A Unity player ends here; this only saves the preferences and raises quitting, which
        /// stops Program's input loop through its flag.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    /// <summary>Kept as key=value lines in the file that the PLAYERPREFS setting names, PlayerPrefs.txt by default.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
                if (path != file)
                {
                    file = path;
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save()
        {
            var saved = Values;
            File.WriteAllLines(file, saved.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Reads file:// addresses when made, so yielding it waits one frame.</summary>
    public class WWW
    {
        public readonly string text;
        public readonly Texture2D texture;

        /// <summary>
        /// Unity's WWW downloads in the background; this reads the file at the address's local path
        /// at once, and makes a texture only for PNG data, sized from the width and height fields
        /// of its header.
        /// </summary>
        public WWW(string url)
        {
            string path = new Uri(url).LocalPath;
            byte[] data = File.ReadAllBytes(path);
            text = Encoding.UTF8.GetString(data);
            if (data.Length >= 24 && Encoding.ASCII.GetString(data, 1, 3) == "PNG")
                texture = new Texture2D(BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20))) { name = Path.GetFileName(path) };
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    /// <summary>Each fixed step moves its object by its velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t is object; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class ConfigurableJoint : Component
    {
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free, yMotion = ConfigurableJointMotion.Free, zMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free, angularYMotion = ConfigurableJointMotion.Free;
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera of the first active object tagged MainCamera.</summary>
        public static Camera main => SceneManager.objects.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();
    }

    /// <summary>Plays nothing: there is no sound device.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public void Play() { }
    }

    public class Canvas : Behaviour { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds nothing with it, where Unity adds the required
        /// component.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
