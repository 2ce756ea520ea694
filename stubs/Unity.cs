// Stand-in for the Unity engine, not the engine: only the types and members that src/ calls, kept
// in memory. Engine.cs beside it runs the frames; nothing is drawn and no sound plays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A copy of the object and its components, placed in the scene; a copy of an inactive object
        // is inactive.
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.components = original.components.Select(c => c.Copy(copy)).ToList();
            Engine.objects.Add(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.building?.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(routine);
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Here position is a field, so position.x can be changed in place. In Unity it is a
        /// property that returns a copy.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Setting the parent only stores it: position stays the object's own value and does not
        /// follow the parent, unlike Unity.
        /// </summary>
        public Transform parent;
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
    }

    public struct Bounds
    {
        public Vector3 center, size;
    }

    public abstract class Collider2D : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds => new Bounds { center = transform.position, size = new Vector3(size.x, size.y, 0) };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Camera : Component
    {
        /// <summary>
        /// Returns the first camera on an active object, whatever its tag. Unity's Camera.main
        /// looks for an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public static class Time
    {
        public static float timeScale = 1;

        // A fixed frame of 1/60 s of scaled time.
        public static float deltaTime => timeScale / 60f;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }

        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }

        public static float Abs(float value)
        {
            return Math.Abs(value);
        }
    }

    public static class Random
    {
        static System.Random draw = new System.Random();

        // The upper bound is excluded.
        public static int Range(int min, int max)
        {
            return draw.Next(min, max);
        }
    }

    public static class Input
    {
        // The tilt of the phone; the start sets it.
        public static Vector3 acceleration;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> keys = new Dictionary<string, object>();

        public static float GetFloat(string key)
        {
            return keys.TryGetValue(key, out object v) && v is float f ? f : 0;
        }

        public static int GetInt(string key)
        {
            return keys.TryGetValue(key, out object v) && v is int i ? i : 0;
        }

        public static void SetFloat(string key, float value)
        {
            keys[key] = value;
        }

        public static void SetInt(string key, int value)
        {
            keys[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static bool hasQuit;

        public static int loadedLevel => Engine.level;

        public static void Quit()
        {
            // Only sets hasQuit for the start's read loop, where Unity's Application.Quit closes
            // the player.
            hasQuit = true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        internal int scene;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int index)
        {
            Engine.pending = index;
        }

        public static AsyncOperation LoadSceneAsync(int index)
        {
            return Engine.loading = new AsyncOperation { scene = index };
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float minValue, maxValue = 1;
        float held;

        public float value
        {
            get => held;
            set => held = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    public class Toggle : Component
    {
        public bool isOn = true;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
