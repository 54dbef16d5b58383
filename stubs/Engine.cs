// Stand-in for the Unity engine (not the engine itself): a plain object hierarchy and the engine's
// statics, with only the members that src/ and the example host call. Positions are world positions;
// nothing is rendered, and the host sets Input and Time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        // Inactive when the object or one of its parents is inactive.
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        // A Transform, such as a RectTransform, takes the place of the object's transform.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform added)
            {
                components.Remove(transform);
                transform = added;
            }
            components.Add(component);
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
    }

    public class MonoBehaviour : Component { }

    public class Camera : Component { }

    public class AudioSource : Component
    {
        public float volume = 1f;
    }

    public enum RenderMode { ScreenSpaceCamera }

    public class SelectionBaseAttribute : Attribute { }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion localRotation = Quaternion.Euler(0, 0, 0);
        public Transform parent { get; private set; }
        readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        // About the transform's own axes.
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public class RectTransform : Transform
    {
        public Vector2 size;

        // Pivot at the centre: bottom-left, top-left, top-right, bottom-right, turned with the rect.
        public void GetWorldCorners(Vector3[] corners)
        {
            float w = size.x / 2, h = size.y / 2;
            corners[0] = position + localRotation * new Vector3(-w, -h, 0);
            corners[1] = position + localRotation * new Vector3(-w, h, 0);
            corners[2] = position + localRotation * new Vector3(w, h, 0);
            corners[3] = position + localRotation * new Vector3(w, -h, 0);
        }
    }

    public static class RectTransformUtility
    {
        // Screen Space Overlay: world x, y are screen pixels. Nothing here renders through a camera.
        public static Vector2 WorldToScreenPoint(Camera camera, Vector3 worldPoint) => worldPoint;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        // Left button: held now, and pressed in this frame.
        public static bool held, pressed;

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
    }

    public static class Time
    {
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        // Read by the host, which then stops the player.
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The maximum is left out.
        public static int Range(int min, int max) => random.Next(min, max);
    }
}
