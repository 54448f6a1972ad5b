// Stand-in for the part of the Unity engine that hosts the scripts: the frame loop (Start, FixedUpdate,
// Update, coroutines, animators, audio and navigation), scene loading, prefabs, Instantiate's copy
// and the input devices. A program or test drives it as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation operation)> loads = new List<(string, LoadSceneMode, AsyncOperation)>();
        internal static int frameCount;
        internal static string activeScene = "";

        /// <summary>Keys held down, axes and connected joysticks, as the input devices report them.</summary>
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static string[] JoystickNames = new string[0];
        /// <summary>Shader names the build holds; Shader.Find knows no others.</summary>
        public static readonly HashSet<string> Shaders = new HashSet<string> { "Standard" };
        /// <summary>What the scripts printed.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Empties the world: no objects, scenes, input or time.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) go.DestroyTree();
            objects.Clear(); coroutines.Clear(); loads.Clear(); Keys.Clear(); Axes.Clear(); Log.Clear();
            Shaders.Clear(); Shaders.Add("Standard");
            JoystickNames = new string[0];
            frameCount = 0; activeScene = "";
            Time.time = Time.deltaTime = 0; Time.timeScale = 1;
            SceneManager.ClearHandlers();
            Steamworks.SteamUserStats.Reset();
        }

        /// <summary>Takes the object and its children out of the scenes: never found, started or updated, only copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (float t = 0; t < seconds; t += deltaTime) Frame(deltaTime);
        }

        /// <summary>One frame: pending scene loads, Start, FixedUpdate, Update, animators, navigation and audio, coroutines.</summary>
        public static void Frame(float deltaTime = 0.02f)
        {
            frameCount++;
            foreach (var load in loads.ToList())
            {
                loads.Remove(load);
                if (load.mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in objects.Where(o => !o.Root.prefab && !o.Root.keep).ToList()) go.DestroyTree();
                    activeScene = load.name;
                }
                SceneManager.OnLoaded(new Scene(load.name), load.mode);
                load.operation.isDone = true;
            }

            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            for (List<MonoBehaviour> fresh; (fresh = Live<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0;)
                foreach (MonoBehaviour b in fresh)
                    if (Alive(b)) { b.started = true; Call(b, "Start"); }

            // FixedUpdate runs once per frame with the frame's deltaTime, even at timeScale 0;
            // Unity runs it at a fixed step, zero or more times a frame, and not while time is
            // stopped.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.started).ToList())
                    if (Alive(b)) Call(b, message);

            foreach (Animator a in Live<Animator>().ToList()) a.Tick(Time.deltaTime);
            foreach (AI.NavMeshAgent a in Live<AI.NavMeshAgent>().ToList()) a.Tick(Time.deltaTime);
            foreach (AudioSource a in Live<AudioSource>().ToList()) a.Tick(deltaTime);

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.Ready) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Alive(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static IEnumerable<T> Live<T>() where T : Behaviour
        {
            return objects.Where(o => !o.Root.prefab && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(b => b.enabled);
        }

        static void Call(MonoBehaviour b, string message)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                // The return value is dropped, so a Start written as an IEnumerator never runs its
                // body here, while Unity runs it as a coroutine.
                if (m != null) { m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null); return; }
            }
        }

        /// <summary>Components of the type in the loaded scenes, as an array of that type.</summary>
        internal static Object[] Found(Type type, bool includeInactive)
        {
            // Prefabs are left out even when includeInactive is set, whereas Unity's
            // Resources.FindObjectsOfTypeAll also returns prefabs and assets.
            List<Object> found = objects.Where(o => !o.Root.prefab && (includeInactive || o.activeInHierarchy))
                .SelectMany(o => o.components).Where(type.IsInstanceOfType).Cast<Object>().ToList();
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }

        /// <summary>Copies an object with its children and components: public and [SerializeField] fields are copied,
        /// a reference inside the original points at the same place in the copy, other fields start fresh.</summary>
        internal static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = CloneObjects(original, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, c.GetType(), map);
            return copy;
        }

        static GameObject CloneObjects(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children)
                CloneObjects(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            // A plain serializable object referenced twice stays shared in the copy; Unity's
            // serializer gives each field its own copy.
            if (map.TryGetValue(value, out object done)) return done;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in list) result.Add(CopyValue(item, map));
                return result;
            }
            // A class without [Serializable] keeps the original's reference here; Unity does not
            // serialize it, so the copy's field keeps its initial value.
            if (!type.IsDefined(typeof(SerializableAttribute))) return value;
            object copy = RuntimeHelpers.GetUninitializedObject(type);
            map[value] = copy;
            CopyFields(value, copy, type, map);
            return copy;
        }

        /// <summary>As the engine's serializer leaves a new component: no null array, list, string or serializable class.</summary>
        internal static void FillSerialized(object target, int depth)
        {
            if (depth > 4) return;
            for (Type t = target.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type type = f.FieldType;
                    if (!Serialized(f) || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(type)) continue;
                    object value = type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0)
                        : type.IsDefined(typeof(SerializableAttribute)) && type.IsClass && type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
                    if (value == null) continue;
                    f.SetValue(target, value);
                    if (!(value is string) && !type.IsArray && !(value is IList)) FillSerialized(value, depth + 1);
                }
        }
    }
}
