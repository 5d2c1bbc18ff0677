// Stand-in for the Unity engine: only the members that src/ calls, with the frame loop, coroutines,
// taps and 2D hit test of Play mode. What a player would see or hear is printed as one line with
// the game time, through Debug.Log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        /// <summary>
        /// Prints only x and y in this stub, while Unity's Vector3 prints all three components.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1})", x, y);
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero => new Vector2();
        public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
    }

    public static class Time { public static float time; }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1}", Time.time, message));
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down, up;
        /// <summary>
        /// Ignores which button is asked for and reports the one simulated press, unlike Unity,
        /// which tracks each mouse button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
    }

    // Screen and world coordinates are the same in this stand-in.
    public class Camera
    {
        public static Camera main = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class GameObject
    {
        public string name;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            // Calls Awake at once even on an inactive object, while Unity delays Awake after
            // AddComponent until the object is active; during a scene build the engine calls Awake
            // only after every object exists.
            if (!Engine.loading) (component as MonoBehaviour)?.Call("Awake");
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value)
        {
            if (value != activeSelf) Debug.Log(name + (value ? " shown" : " hidden"));
            activeSelf = value;
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public string name => gameObject.name;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        // The 1 x 1 box around the object, for the hit test of colliders and UI buttons.
        internal bool Contains(Vector2 point) => Math.Abs(point.x - transform.position.x) < 0.5f && Math.Abs(point.y - transform.position.y) < 0.5f;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Transform parent
        {
            get => parentTransform;
            // Never removes the child from an earlier parent's list and throws on null, unlike
            // Unity, where reparenting moves the child and null detaches it.
            set { parentTransform = value; value.children.Add(this); }
        }
        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Engine.coroutines.Where(c => c.owner == this)) coroutine.done = true;
        }
        internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        int frame;
        float until;
        // null or 0 waits for the next frame, WaitForSeconds for that much game time, a Coroutine for its end.
        internal bool ready => routine.Current switch
        {
            WaitForSeconds _ => Time.time >= until - 0.001f,
            Coroutine inner => inner.done,
            _ => Engine.frame > frame,
        };
        internal void Resume()
        {
            if (!routine.MoveNext()) done = true;
            frame = Engine.frame;
            if (routine.Current is WaitForSeconds wait) until = Time.time + wait.seconds;
        }
    }

    public class Animator : Component
    {
        bool on; // every Animator of the two scenes starts disabled
        public float length; // the length of its state, given by the scene
        public bool enabled
        {
            get => on;
            set
            {
                if (value != on) Debug.Log(name + " Animator " + (value ? "on" : "off"));
                on = value;
            }
        }
        /// <summary>
        /// SetTrigger only prints and starts no transition, and GetCurrentAnimatorStateInfo ignores
        /// the layer and gives the fixed length the scene set, whereas Unity's Animator changes
        /// state and reports the state now playing.
        /// </summary>
        public void SetTrigger(string name) => Debug.Log(this.name + " Animator trigger " + name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = length };
    }

    public struct AnimatorStateInfo { public float length; }

    public class Sprite { public string name; }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { set => Debug.Log(name + " shows " + value.name); }
    }

    public class BoxCollider2D : Component { public bool enabled = true; }

    public struct RaycastHit2D { public BoxCollider2D collider; }

    public static class Physics2D
    {
        // A ray of no length: the enabled collider of an active object at that point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            new RaycastHit2D { collider = Engine.Active<BoxCollider2D>().FirstOrDefault(c => c.enabled && c.Contains(origin)) };
    }

    public class ParticleSystem : Component
    {
        public void Play() => Debug.Log(name + " plays at " + transform.position);
    }

    public class AudioClip { public string name; public float length; }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume;
        public void Play() => Debug.Log(name + " plays " + clip.name);
        /// <summary>
        /// Ignores the volume scale, as Play above ignores volume, whereas Unity applies both.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log(name + " plays " + clip.name + " once");
    }

    // Unity's part of Play mode: the scene's objects, their frames, taps and scene loads.
    public static class Engine
    {
        const float frameTime = 0.05f;
        internal static int frame;
        internal static bool loading;
        internal static string nextScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Play(string sceneName)
        {
            frame = 0;
            objects.Clear();
            coroutines.Clear();
            SceneManagement.SceneManager.LoadScene(sceneName);
            Frame();
        }

        public static void Wait(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end - 0.001f;) Frame();
        }

        // Presses in one frame and releases in the next, on the named object or else on empty ground.
        public static void Tap(string objectName)
        {
            GameObject target = objects.Find(o => o.name == objectName);
            Input.mousePosition = target != null ? target.transform.position : new Vector3(-10, -10, 0);
            Input.down = true;
            Frame();
            Input.down = false;
            Input.up = true;
            Frame();
            Input.up = false;
        }

        static void Frame()
        {
            Time.time = frame * frameTime;
            if (Input.up)
            {
                // Clicks any active button whose box holds the release point, with no press on it
                // needed, whereas Unity's Button clicks only when the press and the release both
                // fall on it.
                foreach (UI.Button button in Active<UI.Button>()) if (button.Contains(Input.mousePosition)) button.onClick.Invoke();
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (!behaviour.started) behaviour.Call("Start");
                behaviour.started = true;
                behaviour.Call("Update");
            }
            foreach (Coroutine coroutine in coroutines.ToList()) if (!coroutine.done && coroutine.ready) coroutine.Resume();
            coroutines.RemoveAll(c => c.done);
            frame++;
            if (nextScene == null) return;
            objects.Clear();
            coroutines.Clear();
            loading = true;
            sMath_Scenes.Build(nextScene);
            loading = false;
            nextScene = null;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) behaviour.Call("Awake");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame: the old scene's objects and coroutines end.
        public static void LoadScene(string sceneName)
        {
            Debug.Log("load scene " + sceneName);
            Engine.nextScene = sceneName;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
