// A stand-in for Unity, which is not rebuilt: only the members that the game's scripts call,
// plus the engine's part (a scene of GameObjects, and one call that runs a frame).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { RightArrow, LeftArrow, UpArrow, DownArrow }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y){ this.x = x; this.y = y; }

        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        // True only in the frame in which the key was pressed.
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public class Transform
    {
        public Vector2 position;
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Animator : Component
    {
        // Every trigger set, in order, so a caller can read them.
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name){
            triggers.Add(name);
            Debug.Log("Animator trigger: " + name);
        }
    }

    public class GameObject
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string name;
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();

        public GameObject(string name){
            this.name = name;
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new(){
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>(){
            foreach(Component component in components)
                if(component is T found)
                    return found;
            return default;
        }

        public static GameObject Find(string name) => scene.Find(obj => obj.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(obj => obj.tag == tag).ToArray();
    }

    // The engine's part: the scene and the frame loop.
    public static class Engine
    {
        public static void NewScene() => GameObject.scene.Clear();

        // Runs one frame: Start once on each script not yet started, then Update on every script.
        public static void RunFrame(float deltaTime, params KeyCode[] keys){
            Time.deltaTime = deltaTime;
            Input.pressed = new HashSet<KeyCode>(keys);
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach(GameObject obj in GameObject.scene)
                foreach(Component component in obj.components)
                    if(component is MonoBehaviour script)
                        scripts.Add(script);

            foreach(MonoBehaviour script in scripts){
                if(!script.started){
                    script.started = true;
                    call(script, "Start");
                }
            }
            foreach(MonoBehaviour script in scripts)
                call(script, "Update");
        }

        // Unity finds Start and Update by name, private or not.
        private static void call(MonoBehaviour script, string method){
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
        }
    }
}
