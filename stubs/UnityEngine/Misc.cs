// Stand-in for the Unity engine (no Unity here): Debug, Input, Camera, audio, sprites, fonts, attributes, Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Console logging, host-fed key input, a camera, and audio, animation, sprite and font types,
    /// mostly with empty bodies, plus lookup and serialization attributes.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
        /// <summary>
        /// This stub prints errors with the same prefix as Log, unlike Unity, which logs them as
        /// errors.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine("[log] " + message); }
        public static void LogException(Exception e) { Console.WriteLine("[log] " + e); }
    }

    public enum KeyCode
    {
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> current = new HashSet<KeyCode>();

        /// <summary>Settable by the host.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host-facing: GetKeyUp(k) is true during the next frame only.</summary>
        public static void PressKey(KeyCode k) { pending.Add(k); }

        public static bool GetKeyUp(KeyCode k) { return current.Contains(k); }

        internal static void BeginFrame() { current.Clear(); current.UnionWith(pending); pending.Clear(); }
        internal static void EndFrame() { current.Clear(); }
        internal static void ResetState() { pending.Clear(); current.Clear(); mousePosition = Vector3.zero; }
    }

    /// <summary>Maps screen to world one to one; sits at z = -10.</summary>
    public class Camera : Behaviour
    {
        static Camera mainCam;

        public static Camera main
        {
            get
            {
                // When there is no camera, this stub creates and keeps one, unlike Unity, where
                // Camera.main is null.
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
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class BoxCollider2D : Behaviour { }

    public struct RaycastHit2D { }

    public static class Physics2D
    {
        /// <summary>
        /// This stub always gives an empty hit, unlike Unity, which casts the ray against 2D
        /// colliders.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray) { return default(RaycastHit2D); }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>Host-facing: a named clip of that length in seconds.</summary>
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Prints "[sound] clip name" while enabled.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled) Console.WriteLine("[sound] " + clip.name);
        }
        /// <summary>
        /// This body is empty, so nothing stops, unlike Unity, where a playing source stops.
        /// </summary>
        public void Stop() { }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public sealed class Sprite : Object
    {
        /// <summary>Host-facing: a blank sprite with that name.</summary>
        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }

    public sealed class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public enum FontStyle { Normal, Bold }

    public static class Resources
    {
        /// <summary>Every object of that type, inactive ones and assets included, as an array of that type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) { return (Object[])PlayerLoop.Find(type, true, true); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

namespace UnityEngine.Advertisements
{
    internal static class Placeholder { }
}
