// Stand-in for the Unity engine's built-in components and services (UnityEngine, UnityEngine.SceneManagement,
// UnityEngine.AI): plain state that the scripts set and a test can read back. No rendering, sound output,
// physics or path finding: audio only keeps its play time, and a NavMeshAgent walks straight to its goal.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Escape, UpArrow, DownArrow }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        public static bool anyKey { get { return Host.Keys.Count > 0; } }
        public static bool GetKey(KeyCode key) { return Host.Keys.Contains(key); }
        public static float GetAxis(string axisName) { float v; return Host.Axes.TryGetValue(axisName, out v) ? v : 0; }
        public static string[] GetJoystickNames() { return Host.JoystickNames; }
    }

    public static class Application
    {
        /// <summary>
        /// The working directory in this stub; in Unity it is a per-user data folder of the
        /// application.
        /// </summary>
        public static string persistentDataPath = Environment.CurrentDirectory;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return string.Format("{0} x {1} @ {2}Hz", width, height, refreshRate); }
    }

    public static class Screen
    {
        /// <summary>
        /// Empty in this stub; Unity lists the display's supported modes.
        /// </summary>
        public static Resolution[] resolutions = new Resolution[0];
        public static Resolution currentResolution;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // Applied at once here; Unity applies the change when the current frame ends.
            currentResolution = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = 3;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class Resources
    {
        /// <summary>Inactive objects too.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) { return Host.Found(type, true); }
    }

    public static class JsonUtility
    {
        /// <summary>Fills the object's public fields from JSON.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Type type = objectToOverwrite.GetType();
            // Unlike Unity, which overwrites only the fields present in the JSON, this reads a
            // fresh object and copies every public field, so a missing field takes its initial
            // value; private [SerializeField] fields are not filled.
            object read = JsonSerializer.Deserialize(json, type, new JsonSerializerOptions { IncludeFields = true });
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                f.SetValue(objectToOverwrite, f.GetValue(read));
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
    }

    public class Font : Object { }
    public class Sprite : Object { }
    public class Texture : Object { }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>Null for a name that Host.Shaders does not hold.</summary>
        public static Shader Find(string name)
        {
            if (!Host.Shaders.Contains(name)) return null;
            if (!shaders.ContainsKey(name)) shaders[name] = new Shader { name = name };
            return shaders[name];
        }

        public static int PropertyToID(string name)
        {
            if (!ids.ContainsKey(name)) ids[name] = ids.Count + 1;
            return ids[name];
        }
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(int nameID) { float v; return floats.TryGetValue(nameID, out v) ? v : 0; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material current;
        /// <summary>A renderer always has a material, Standard by default.</summary>
        public Material material
        {
            get { return current ?? (current = new Material(Shader.Find("Standard"))); }
            set { current = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float range = 10, intensity = 1;
    }

    public class Camera : Behaviour { }
    public class ParticleSystem : Component { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision { }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7;
        public Vector3 angularVelocity;

        /// <summary>Torque in the body's own axes; without mass or inertia every mode changes the spin by torque per second.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // This stub ignores the mode, mass and inertia and scales every torque by the frame
            // time, while Unity applies Impulse and VelocityChange at once.
            angularVelocity = angularVelocity + transform.rotation * torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] float playTime;
        public AudioClip clip;
        public bool loop, ignoreListenerVolume;
        public float volume = 1, pitch = 1;

        /// <summary>False once a clip that does not loop has played its length.</summary>
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = clip != null; playTime = 0; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }

        internal void Tick(float realDeltaTime)
        {
            playTime += realDeltaTime;
            // Pitch is ignored here: a clip stops after its length in real seconds, while Unity
            // plays it faster or slower.
            if (playing && !loop && playTime >= clip.length) playing = false;
        }
    }

    /// <summary>Bools and triggers as the scripts set them, and states that the host gives it: a state is entered
    /// by a trigger ("" for the entry state), updates its StateMachineBehaviours each frame, and ends when its
    /// length has played or any trigger leaves it.</summary>
    public class Animator : Behaviour
    {
        class State { public string name; public float length; public StateMachineBehaviour[] behaviours; }

        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] readonly Dictionary<string, State> states = new Dictionary<string, State>();
        [NonSerialized] State current;
        [NonSerialized] float stateTime;
        [NonSerialized] string pending;
        /// <summary>Every trigger set, in order.</summary>
        [NonSerialized] public readonly List<string> Triggers = new List<string>();

        /// <summary>
        /// Only the last trigger set before a Tick acts, and it leaves the current state even when
        /// no state matches; in Unity a trigger no transition uses stays set.
        /// </summary>
        public void SetTrigger(string name) { Triggers.Add(name); pending = name; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

        public void AddState(string trigger, float length, params StateMachineBehaviour[] behaviours)
        {
            states[trigger] = new State { name = trigger, length = length, behaviours = behaviours };
            if (trigger == "" && current == null) Enter(states[trigger]);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return current == null ? new AnimatorStateInfo()
                : new AnimatorStateInfo { stateName = current.name, length = current.length, normalizedTime = stateTime / current.length };
        }

        /// <summary>
        /// OnStateEnter is never called in this stub, unlike Unity.
        /// </summary>
        void Enter(State state) { current = state; stateTime = 0; }

        void Exit()
        {
            AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
            StateMachineBehaviour[] behaviours = current.behaviours;
            current = null;
            foreach (StateMachineBehaviour b in behaviours) b.OnStateExit(this, info, 0);
        }

        internal void Tick(float deltaTime)
        {
            if (pending != null)
            {
                string trigger = pending;
                pending = null;
                if (current != null) Exit();
                State next;
                if (states.TryGetValue(trigger, out next)) Enter(next);
                return;
            }
            if (current == null) return;
            stateTime += deltaTime;
            foreach (StateMachineBehaviour b in current.behaviours) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            // Unity keeps a state current until a transition leaves it; here it ends after its
            // length and leaves no state.
            if (current != null && stateTime >= current.length) Exit();
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination at its speed each frame.</summary>
    public class NavMeshAgent : Behaviour
    {
        [NonSerialized] bool hasPath;
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination { get; private set; }
        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }

        internal void Tick(float deltaTime)
        {
            Vector3 gap = destination - transform.position;
            velocity = Vector3.zero;
            if (!hasPath || isStopped || deltaTime <= 0) return;
            if (gap.magnitude <= speed * deltaTime) { transform.position = destination; hasPath = false; return; }
            // Full speed at once on a straight line, with no acceleration, obstacles or mesh,
            // unlike Unity's agent.
            velocity = gap.normalized * speed;
            transform.position = transform.position + velocity * deltaTime;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
    }

    /// <summary>Loads run at the start of the next frame; sceneLoaded is where the host builds the scene's objects.</summary>
    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(Host.activeScene); }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadSceneAsync(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation operation = new AsyncOperation();
            Host.loads.Add((sceneName, mode, operation));
            return operation;
        }

        internal static void OnLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }
        internal static void ClearHandlers() { sceneLoaded = null; }
    }
}
