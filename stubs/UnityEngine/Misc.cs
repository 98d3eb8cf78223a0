// Stand-in for the Unity engine (no Unity here): Debug, Input, Camera, audio, sprites, fonts, attributes, Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
        public static void LogWarning(object message) { Console.WriteLine("[log] " + message); }
        public static void LogError(object message) { Console.WriteLine("[log] " + message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogException(Exception e) { Console.WriteLine("[log] " + e); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> current = new HashSet<KeyCode>();

        /// <summary>Settable by the host.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host-facing: GetKeyUp/GetKeyDown/GetKey(k) are true during the next frame only.</summary>
        public static void PressKey(KeyCode k) { pending.Add(k); }

        public static bool GetKeyUp(KeyCode k) { return current.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return current.Contains(k); }
        public static bool GetKey(KeyCode k) { return current.Contains(k); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        internal static void BeginFrame() { current.Clear(); current.UnionWith(pending); pending.Clear(); }
        internal static void EndFrame() { current.Clear(); }
        internal static void ResetState() { pending.Clear(); current.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    /// <summary>Maps screen to world one to one; sits at z = -10.</summary>
    public class Camera : Behaviour
    {
        static Camera mainCam;

        public static Camera main
        {
            get
            {
                if (mainCam == null)
                {
                    Camera[] all = (Camera[])PlayerLoop.Find(typeof(Camera), false, false);
                    if (all.Length > 0) return mainCam = all[0];
                    GameObject go = new GameObject("Main Camera");
                    go.dontDestroy = true;
                    go.transform.position = new Vector3(0, 0, -10);
                    mainCam = go.AddComponent<Camera>();
                }
                return mainCam;
            }
        }
        public float orthographicSize = 5f;
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
        public Vector3 ViewportToWorldPoint(Vector3 position) { return position; }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, -10), Vector3.forward); }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D GetRayIntersection(Ray ray) { return default(RaycastHit2D); }
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance) { return default(RaycastHit2D); }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>Host-facing: a named clip of that length in seconds.</summary>
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying { get; private set; }

        /// <summary>Prints "[sound] clip name" while enabled.</summary>
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled) Console.WriteLine("[sound] " + clip.name);
        }
        public void Play() { isPlaying = clip != null && isActiveAndEnabled; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public string currentState { get; private set; }
        public float speed = 1f;
        public void Play(string stateName) { currentState = stateName; }
        public void Play(string stateName, int layer) { currentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
        public void SetFloat(string name, float value) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Clear() { }
    }

    public sealed class Sprite : Object
    {
        /// <summary>Host-facing: a blank sprite with that name.</summary>
        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public static class Resources
    {
        /// <summary>Every object of that type, inactive ones and assets included, as an array of that type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) { return (Object[])PlayerLoop.Find(type, true, true); }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])PlayerLoop.Find(typeof(T), true, true); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.Advertisements
{
    internal static class Placeholder { }
}
