// A plain stand-in for the Unity engine: the camera, input that the host sets, sound printed to the
// console, saved values kept in memory, time, logging, attributes and plain holders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The camera of the object tagged MainCamera.</summary>
        public static Camera main => GameObject.Live<Camera>().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));

        /// <summary>Sends OnBecameVisible or OnBecameInvisible to each object whose centre has entered
        /// or left the main camera's view cone.</summary>
        internal static void SendVisibility()
        {
            var cam = main;
            foreach (var go in GameObject.all.ToArray().Where(g => g.activeInHierarchy))
            {
                // The cone's half-angle is the whole fieldOfView, 60° by default, and each active
                // object gets the messages. Unity sends them only to objects with a renderer, when
                // that renderer enters a camera's view frustum, whose vertical half-angle is half
                // of fieldOfView.
                bool seen = cam && Vector3.Angle(cam.transform.forward, go.transform.position - cam.transform.position) < cam.fieldOfView;
                if (seen != go.visible)
                {
                    go.visible = seen;
                    go.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible");
                }
            }
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape is defined, unlike Unity's full set of keys.
        /// </summary>
        Escape
    }

    /// <summary>Touches and keys are set by the host; a key is down for one frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, whereas Unity's deltaTime is the measured length of each frame.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volume) => Console.WriteLine($"sound: {clip.name} ({volume})");
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) => Console.WriteLine($"ray: {start} {dir}");
    }

    public class Sprite : Object
    {
    }

    public class ParticleEmitter : Component
    {
    }

    public class GUIStyle
    {
    }

    public struct Rect
    {
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName)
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
