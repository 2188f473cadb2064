/*
 * Stand-in for the engine's (UnityEngine's) player loop. Engine keeps the live objects, sends the
 * messages (found on the most derived type whatever their access), runs coroutines, clones
 * prefabs, fills serialized fields, destroys at the end of the frame and loads scenes.
 * EngineHost is the host program's side: it registers scenes, steps frames, feeds keys, pointer
 * and joystick, and marks prefabs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        /// <summary>Destroys every object, resets time, input and the device, then loads the scene.</summary>
        public static void Start(int scene)
        {
            foreach (var gameObject in Engine.objects.ToList())
                Engine.DestroyNow(gameObject);
            Engine.pendingDestroy.Clear();
            Engine.coroutines.Clear();
            Time.Reset();
            Input.Reset();
            XInputDotNetPure.GamePad.Reset();
            QuitRequested = false;
            Engine.LoadNow(scene);
        }

        public static void Frame() => Engine.Frame();

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Engine.Frame();
        }

        /// <summary>The keys held from the next frame on; all others are released.</summary>
        public static void HoldKeys(IEnumerable<KeyCode> keys) => Input.pendingKeys = new HashSet<KeyCode>(keys);

        /// <summary>Joystick buttons held from the next frame on, named as "joystick 1 button 0".</summary>
        public static void HoldJoystickButtons(params string[] names) => Input.pendingButtons = new HashSet<string>(names);

        public static void SetJoystickAxis(string name, float value) => Input.axes[name] = value;

        public static void MovePointer(Vector2 position) => Input.mousePosition = position;

        /// <summary>The left mouse button goes down in the next frame.</summary>
        public static void Click() => Input.pendingClick = true;

        /// <summary>Takes the object out of the scene: it gets no messages and survives scene loads.</summary>
        public static void MarkPrefab(GameObject prefab)
        {
            foreach (var transform in prefab.GetComponentsInChildren<Transform>(true))
            {
                transform.gameObject.isPrefab = true;
                Engine.objects.Remove(transform.gameObject);
            }
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        internal static int? pendingLoad;
        private static int suspended;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class CoroutineState
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int startFrame;
            public float resumeAt;
        }

        internal static void Register(GameObject gameObject) => objects.Add(gameObject);

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(o => !o.destroyed).ToList();

        internal static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            var behaviours = Live().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            for (Time.fixedTimeLeft += Time.deltaTime; Time.fixedTimeLeft >= Time.fixedDeltaTime; Time.fixedTimeLeft -= Time.fixedDeltaTime)
            {
                Time.inFixedUpdate = true;
                Each("FixedUpdate");
                Time.inFixedUpdate = false;
            }
            Each("Update");
            RunCoroutines();
            Each("LateUpdate");
            // OnGUI is sent once per frame here, after LateUpdate, while Unity calls it several
            // times per frame: once for layout and once for each GUI event, such as a repaint or
            // an input event.
            Each("OnGUI");
            EndFrame();
        }

        private static IEnumerable<MonoBehaviour> Live() =>
            LiveObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.live && !b.destroyed);

        private static void Each(string message)
        {
            foreach (var behaviour in Live().ToList())
                if (behaviour.live && !behaviour.destroyed)
                    Send(behaviour, message);
        }

        private static void EndFrame()
        {
            DestroyPending();
            if (pendingLoad.HasValue)
            {
                var scene = pendingLoad.Value;
                pendingLoad = null;
                foreach (var gameObject in objects.Where(o => o.transform.parent == null && !o.dontDestroyOnLoad).ToList())
                    DestroyNow(gameObject);
                LoadNow(scene);
            }
        }

        internal static void LoadNow(int scene)
        {
            Application.loadedLevel = scene;
            Time.levelLoadTime = Time.time;
            var before = new HashSet<GameObject>(objects);
            suspended++;
            EngineHost.scenes[scene]();
            suspended--;
            foreach (var gameObject in objects.Where(o => !before.Contains(o)).ToList())
                Sync(gameObject, false);
            DestroyPending();
        }

        /// <summary>Sends Awake to components of active objects that have had none, then OnEnable or OnDisable where a behaviour's state changed.</summary>
        internal static void Sync(GameObject gameObject, bool recursive)
        {
            if (suspended > 0 || gameObject.isPrefab || gameObject.destroyed)
                return;
            foreach (var component in gameObject.components.ToList())
            {
                if (gameObject.activeInHierarchy && !component.awoken)
                {
                    component.awoken = true;
                    Send(component, "Awake");
                }
                if (component is Behaviour behaviour)
                {
                    var live = behaviour.awoken && behaviour.enabled && gameObject.activeInHierarchy && !behaviour.destroyed;
                    if (live != behaviour.live)
                    {
                        behaviour.live = live;
                        Send(behaviour, live ? "OnEnable" : "OnDisable");
                    }
                }
            }
            if (recursive)
                foreach (var child in gameObject.transform.children.ToList())
                    Sync(child.gameObject, true);
        }

        /// <summary>Calls the named method of a script, if it has one, and tells whether it had.</summary>
        internal static bool Send(Component component, string name, object argument = null)
        {
            if (!(component is MonoBehaviour))
                return false;
            var method = Find(component.GetType(), name, argument == null ? 0 : 1) ?? (argument == null ? null : Find(component.GetType(), name, 0));
            if (method == null)
                return false;
            var arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            // DoNotWrapExceptions lets an exception thrown by a script leave Send and the whole
            // Frame call, so scripts later in the list miss that message; Unity logs such an
            // exception and goes on with the other scripts.
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            return true;
        }

        private static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (!methods.TryGetValue(key, out var found))
            {
                for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                methods[key] = found;
            }
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var state = new CoroutineState { owner = owner, routine = routine, startFrame = Time.frameCount };
            if (Advance(state))
                coroutines.Add(state);
            return new Coroutine();
        }

        private static bool Advance(CoroutineState state)
        {
            if (!state.routine.MoveNext())
                return false;
            if (state.routine.Current is WaitForSeconds wait)
                state.resumeAt = Time.time + wait.seconds;
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (var state in coroutines.ToList())
            {
                if (!coroutines.Contains(state))
                    continue;
                if (state.owner == null || !state.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(state);
                else if (state.startFrame < Time.frameCount && Ready(state) && !Advance(state))
                    coroutines.Remove(state);
            }
        }

        private static bool Ready(CoroutineState state)
        {
            switch (state.routine.Current)
            {
                case WaitForSeconds _:
                    return Time.time >= state.resumeAt;
                case WWW www:
                    return www.isDone;
                // Any other yielded value, the Coroutine that StartCoroutine returns included,
                // lets the routine resume on the next frame; in Unity, yielding a Coroutine waits
                // until that nested coroutine has finished.
                default:
                    return true;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject || obj is Component)
            {
                if (!pendingDestroy.Contains(obj))
                    pendingDestroy.Add(obj);
            }
            else if (!(obj is null))
                obj.destroyed = true;
        }

        private static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                var obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (var component in gameObject.components.ToList())
                    DestroyComponent(component);
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            if (component is Behaviour behaviour && behaviour.live)
            {
                behaviour.live = false;
                Send(behaviour, "OnDisable");
            }
            if (component.awoken)
                Send(component, "OnDestroy");
            component.destroyed = true;
        }

        /// <summary>Clones the original's hierarchy; references inside it point at the clones, and the clone gets Awake at once.</summary>
        internal static Object Instantiate(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var clones = new Dictionary<Object, Object>();
            suspended++;
            var clone = CloneHierarchy(source.transform, null, clones);
            foreach (var pair in clones.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, clones, 0);
            suspended--;
            clone.name = source.name + "(Clone)";
            clone.transform.position = source.transform.position;
            Sync(clone, true);
            return clones[original];
        }

        private static GameObject CloneHierarchy(Transform source, Transform parent, Dictionary<Object, Object> clones)
        {
            var clone = new GameObject(source.name) { tag = source.gameObject.tag };
            clone.SetActive(source.gameObject.activeSelf);
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = source.localPosition;
            clone.transform.localRotation = source.localRotation;
            clone.transform.localScale = source.localScale;
            clones[source.gameObject] = clone;
            clones[source] = clone.transform;
            foreach (var component in source.gameObject.components.Where(c => !(c is Transform)))
                clones[component] = clone.AddComponentRaw(component.GetType());
            foreach (var child in source.children)
                CloneHierarchy(child, clone.transform, clones);
            return clone;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized && IsSerializable(field.FieldType))
                        yield return field;
        }

        /// <summary>
        /// Any struct counts here, readonly fields are not excluded, and List&lt;T&gt; is left out
        /// because its namespace starts with System. Unity serializes List&lt;T&gt; but not
        /// readonly fields or structs lacking [Serializable], so Instantiate and Fill ignore List
        /// fields that Unity would copy, and handle readonly fields and plain structs that Unity
        /// skips.
        /// </summary>
        private static bool IsSerializable(Type type) =>
            type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Object).IsAssignableFrom(type) ||
            (type.IsArray && IsSerializable(type.GetElementType())) || IsPlainSerializable(type);

        private static bool IsPlainSerializable(Type type) =>
            type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) &&
            !typeof(Delegate).IsAssignableFrom(type) && type.Namespace?.StartsWith("System") != true;

        private static void CopyFields(object source, object target, Dictionary<Object, Object> clones, int depth)
        {
            foreach (var field in SerializedFields(source.GetType()))
                field.SetValue(target, CloneValue(field.GetValue(source), clones, depth));
        }

        private static object CloneValue(object value, Dictionary<Object, Object> clones, int depth)
        {
            switch (value)
            {
                case Object obj:
                    return clones.TryGetValue(obj, out var clone) ? clone : obj;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        copy.SetValue(CloneValue(array.GetValue(i), clones, depth), i);
                    return copy;
                case object plain when IsPlainSerializable(plain.GetType()) && depth < 8:
                    var instance = Activator.CreateInstance(plain.GetType(), true);
                    CopyFields(plain, instance, clones, depth + 1);
                    return instance;
                default:
                    return value;
            }
        }

        /// <summary>Gives serialized strings, arrays and plain serializable objects a value, as the engine's deserialization does.</summary>
        internal static void Fill(object target, int depth)
        {
            if (depth >= 8)
                return;
            foreach (var field in SerializedFields(target.GetType()))
            {
                var type = field.FieldType;
                var value = field.GetValue(target);
                if (value == null && type == typeof(string))
                    field.SetValue(target, "");
                else if (value == null && type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (value is Array array && IsPlainSerializable(type.GetElementType()))
                {
                    for (int i = 0; i < array.Length; i++)
                        array.SetValue(array.GetValue(i) ?? Activator.CreateInstance(type.GetElementType(), true), i);
                    foreach (var element in array)
                        Fill(element, depth + 1);
                }
                else if (IsPlainSerializable(type))
                {
                    if (value == null)
                        field.SetValue(target, value = Activator.CreateInstance(type, true));
                    Fill(value, depth + 1);
                }
            }
        }
    }
}
