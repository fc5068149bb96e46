// Stand-in for the Unity engine: time, input, logging, maths, player prefs, the application, audio,
// animation, lights, materials and the other small types the game's scripts use. Unity can't be had
// here and is not rebuilt; art is a blank placeholder with a name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) =>
            Console.WriteLine("Error: " + (message is Exception e ? e.GetType().Name + ": " + e.Message : message));
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The max is excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float d = Distance(current, target);
            if (d <= maxDistanceDelta || d == 0)
                return target;
            float f = maxDistanceDelta / d;
            return new Vector3(current.x + (target.x - current.x) * f, current.y + (target.y - current.y) * f, current.z + (target.z - current.z) * f);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    public enum RuntimePlatform
    {
        Android
    }

    public static class Application
    {
        /// <summary>The game is built for Android.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }
    }

    /// <summary>Kept in a file, so that a restart keeps what was stored, as on a phone.</summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";
        /// <summary>
        /// Only ints are kept here. Every SetInt or DeleteAll writes the file straight away, where
        /// Unity writes on PlayerPrefs.Save or on quit.
        /// </summary>
        static Dictionary<string, int> prefs;

        internal static Dictionary<string, int> All => prefs ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => All.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            All[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            All.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(path, All.Select(p => p.Key + "=" + p.Value));
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public bool mute, isPlaying;

        /// <summary>
        /// Play only sets isPlaying, which then stays true; in Unity it turns false when the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animation : Behaviour
    {
        public string clip;

        /// <summary>
        /// Only the name is kept here, with no fade over time as in Unity.
        /// </summary>
        public void CrossFade(string animation) => clip = animation;
    }

    public class Light : Behaviour
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true, isDone;
    }

    public class HideInInspector : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its transform straight towards the destination at its speed; there is no navigation mesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public float speed = 3.5f;
        public bool isStopped;

        /// <summary>
        /// This is the straight-line distance, where Unity measures along the path.
        /// </summary>
        public float remainingDistance => Vector3.Distance(transform.position, destination);

        public void Stop() => isStopped = true;

        internal void Step()
        {
            if (!isStopped)
                transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke() => calls.ForEach(c => c());
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
