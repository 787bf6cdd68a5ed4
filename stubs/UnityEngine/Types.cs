// Stands in for the Unity engine (values, physics, input, device, audio, UI); it is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>A rotation, kept as its Euler angles.</summary>
    public struct Quaternion
    {
        internal Vector3 euler;
        public static Quaternion identity => default;
    }

    public enum Space { World, Self }

    public record struct Color(float r, float g, float b, float a);

    public record struct Rect(float x, float y, float width, float height);

    public static class Time
    {
        public static float deltaTime => Engine.deltaTime;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float value => Range(0f, 1f);

        public static float Range(float min, float max) => min + (max - min) * random.Next((1 << 24) + 1) / (1 << 24);

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// Values live only in memory for this run, unlike Unity, which keeps them between runs;
        /// they do survive scene loads.
        /// </summary>
        public static string GetString(string key) => values.TryGetValue(key, out var value) ? value : "";

        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        /// <summary>The assets that the host registers, by path.</summary>
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;
    }

    // The device and the player's actions: the host sets these.
    public static class Application
    {
        public static bool isMobilePlatform;
    }

    public static class Screen
    {
        public static int width, height;
        public static string currentResolution => width + " x " + height + " @ 60Hz";
    }

    public static class Input
    {
        public static bool mouseButton;
        public static Vector3 mousePosition;
        public static int touchCount;
        public static Touch touch;

        public static bool GetMouseButton(int button) => button == 0 && mouseButton;

        /// <summary>
        /// The index is ignored and the last touch is returned, unlike Unity, which throws for an
        /// index out of range.
        /// </summary>
        public static Touch GetTouch(int index) => touch;
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
        public float deltaTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>The camera faces +z with a 60° vertical field of view.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The camera's own rotation and field of view are not read, unlike Unity.
            float scale = (float)Math.Tan(Math.PI / 6) * p.z / (Screen.height / 2f);
            return transform.position + new Vector3((p.x - Screen.width / 2f) * scale, (p.y - Screen.height / 2f) * scale, p.z);
        }
    }

    public class WebCamTexture : Texture
    {
        public static int deviceRotation;
        public static bool deviceMirrored;
        public int width { get; set; } = 16;
        public int height { get; set; } = 16;
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => deviceRotation;
        public bool videoVerticallyMirrored => deviceMirrored;

        public void Play()
        {
            isPlaying = true;
            width = 640;
            height = 480;
        }

        public void Pause() => isPlaying = false;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity, angularVelocity;

        /// <summary>Unity's default force mode, for a mass of 1.</summary>
        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>A unit box around its object's position.</summary>
    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material
    {
        public Color color;
        public Texture mainTexture;
    }

    public class Renderer : Behaviour
    {
        Material own;
        public Material material => own ??= new Material();
    }

    public class MeshRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        bool started;
        public bool isPlaying => started && enabled;

        public void Play() => started = enabled;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }
}

namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Texture texture;
        public Material material = new Material();
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}
