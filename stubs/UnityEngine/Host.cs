// Stand-in for the game engine's player loop and scene manager: the engine's side that runs the
// scripts. Not part of the engine's scripting API; tests and the example drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static int building;
        static bool inFrame;
        static float fixedTimeLeft;
        static int pendingLoad = -1;
        static AsyncOperation pendingAsync;

        /// <summary>What the scripts logged, and the exceptions they threw, in order.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>How often Application.Quit was called, and the pages Application.OpenURL opened.</summary>
        public static int QuitCount;
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void Reset()
        {
            foreach (GameObject go in objects) Mark(go);
            objects.Clear();
            scenes.Clear();
            pendingAwake.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            keysPressed.Clear();
            keysDown.Clear();
            Logs.Clear();
            OpenedUrls.Clear();
            QuitCount = 0;
            building = 0;
            fixedTimeLeft = 0;
            pendingLoad = -1;
            pendingAsync = null;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            AudioListener.volume = 1;
            Application.loadedLevel = -1;
            Application.loadedLevelName = string.Empty;
            Application.targetFrameRate = -1;
            Screen.SetResolution(1280, 720, false);
            QualitySettings.SetQualityLevel(2);
            Handheld.vibrateCalls = 0;
            UnityEngine.Advertisements.Advertisement.Reset();
            admob.Admob.Reset();
            Soomla.Store.SoomlaStore.Reset();
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static GameObject Prefab(GameObject go)
        {
            go.transform.Attach(null);
            go.isAsset = true;
            return go;
        }

        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += 0.02f) Frame();
        }

        public static void Frame(float seconds = 0.02f)
        {
            PerformLoad();
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.realtimeSinceStartup += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            keysDown.Clear();
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            inFrame = true;

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started || !mb.awoken || !mb.isActiveAndEnabled || mb.destroyed) continue;
                mb.started = true;
                Call(mb, "Start");
            }

            float frameDelta = Time.deltaTime;
            fixedTimeLeft += frameDelta;
            // This loop has no upper bound on fixed steps per frame. Unlike the engine, nothing
            // plays the part of Time.maximumDeltaTime, so a long frame such as Frame(1f) runs
            // fifty FixedUpdate rounds.
            while (Time.timeScale > 0 && fixedTimeLeft >= Time.fixedDeltaTime - 0.00001f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Every("FixedUpdate");
                foreach (Rigidbody2D body in Components<Rigidbody2D>()) body.Step(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }

            Every("Update");
            foreach (Tuple<MonoBehaviour, string, float> call in invokes.ToList())
            {
                if (call.Item1.destroyed) invokes.Remove(call);
                else if (Time.time >= call.Item3)
                {
                    invokes.Remove(call);
                    Call(call.Item1, call.Item2);
                }
            }
            ResumeCoroutines(false);
            foreach (Animation animation in Components<Animation>()) animation.Step(Time.deltaTime);
            Every("LateUpdate");
            ResumeCoroutines(true);

            DestroyDue();
            inFrame = false;

            if (pendingAsync != null)
            {
                // Load progress here is faked: it rises by 0.3 each frame, giving 0, 0.3, 0.6 and
                // 0.9. The level is then loaded on the frame after progress first reaches 0.89 or
                // more. The engine instead reports how far the real load has got.
                if (pendingAsync.progress >= 0.89f) pendingLoad = pendingAsync.level;
                else pendingAsync.progress += 0.3f;
            }
            PerformLoad();
        }

        static void DestroyDue()
        {
            foreach (KeyValuePair<Object, float> entry in destroyQueue.ToList())
            {
                if (entry.Value > Time.time) continue;
                destroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        // ---- objects and components ----

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && g.InScene).ToList(); }

        static List<T> Components<T>() where T : Component
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToList();
        }

        static List<MonoBehaviour> Behaviours() { return SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

        static void Every(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, message);
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && c.gameObject.InScene) Wake(mb);
        }

        // Awake and OnEnable come once the object is active; while a scene or a copy is being
        // built they wait until all its objects are there.
        static void Wake(MonoBehaviour mb)
        {
            if (building > 0)
            {
                if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb);
                return;
            }
            if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy || !mb.gameObject.InScene) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
        }

        static void EndBuild()
        {
            if (--building > 0) return;
            List<MonoBehaviour> waiting = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (MonoBehaviour mb in waiting) Wake(mb);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (!go.InScene) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildrenAll().OfType<MonoBehaviour>().ToList())
            {
                if (active)
                {
                    if (!mb.awoken) Wake(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
                }
                else
                {
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    StopCoroutines(mb);
                }
            }
        }

        static IEnumerable<Component> GetComponentsInChildrenAll(this GameObject go)
        {
            IEnumerable<Component> all = go.components.Where(c => !c.destroyed).ToList();
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) all = all.Concat(child.gameObject.GetComponentsInChildrenAll());
            return all;
        }

        static IEnumerable<Component> AllComponents(GameObject go)
        {
            return go.components.Concat(go.transform.children.ToList().SelectMany(child => AllComponents(child.gameObject)));
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || !b.gameObject.activeInHierarchy) return;
            Call(mb, enabled ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) destroyQueue.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.MinValue));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                Ending(c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Component c in AllComponents(go).ToList()) Ending(c);
            go.transform.Attach(null);
            Remove(go);
        }

        static void Ending(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.destroyed) return;
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
            Call(mb, "OnDestroy");
            StopCoroutines(mb);
        }

        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
            Mark(go);
            objects.Remove(go);
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            building++;
            GameObject copy = CopyTree(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies.ToList())
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, copies);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            foreach (MonoBehaviour mb in copy.GetComponentsInChildren<MonoBehaviour>()) Wake(mb);
            EndBuild();
            return copies[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.activeField = source.activeField;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
                copies[c] = copy.AddRaw(c.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copies).transform.Attach(copy.transform);
            return copy;
        }

        // Field values are copied; references into the copied tree point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike the engine's Instantiate, this stub does not copy only serialized
                    // fields. It also copies private fields that lack SerializeField. Lists, plain
                    // arrays and other reference values are shared with the original rather than
                    // rebuilt, so a list edited through the copy changes in the original too. Only
                    // engine objects and arrays of them are redirected into the copy.
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly) continue;
                    object value = field.GetValue(from);
                    Object asObject = value as Object;
                    Array array = value as Array;
                    if (!ReferenceEquals(asObject, null) && copies.ContainsKey(asObject)) value = copies[asObject];
                    else if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array copied = (Array)array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                        {
                            Object item = copied.GetValue(i) as Object;
                            if (!ReferenceEquals(item, null) && copies.ContainsKey(item)) copied.SetValue(copies[item], i);
                        }
                        value = copied;
                    }
                    field.SetValue(to, value);
                }
            }
            to.CopiedFrom(from);
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            methods[key] = found;
            return found;
        }

        // An exception thrown out of a script is logged and the loop goes on, as in the engine.
        static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            if (mb.destroyed) return;
            MethodInfo method = Find(mb.GetType(), name, args.Length);
            if (method == null) return;
            try
            {
                IEnumerator routine = method.Invoke(mb, args) as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return;
            // When no component has the method, this stub does nothing at all. The engine, by
            // default, logs an error saying the message has no receiver.
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (Find(mb.GetType(), name, 1) != null) Call(mb, name, value);
                else Call(mb, name);
            }
        }

        internal static void Invoke(MonoBehaviour mb, string name, float time)
        {
            invokes.Add(Tuple.Create(mb, name, Time.time + time));
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    coroutines.Remove(c);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.waitFor = c.routine.Current;
            c.frameYielded = Time.frameCount;
            WaitForSeconds wait = c.waitFor as WaitForSeconds;
            if (wait != null) c.resumeAt = Time.time + wait.seconds;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    continue;
                }
                if ((c.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready;
                if (c.waitFor is WaitForEndOfFrame) ready = true;
                else if (c.waitFor is WaitForSeconds) ready = Time.frameCount > c.frameYielded && Time.time >= c.resumeAt;
                else if (c.waitFor is Coroutine) ready = ((Coroutine)c.waitFor).done;
                else ready = Time.frameCount > c.frameYielded;
                if (ready) Step(c);
            }
        }

        // ---- scenes ----

        internal static AsyncOperation Load(string name, bool async)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it was not added.");
                return new AsyncOperation();
            }
            return Load(index, async);
        }

        internal static AsyncOperation Load(int index, bool async)
        {
            AsyncOperation operation = new AsyncOperation { level = index };
            if (async) pendingAsync = operation;
            else pendingLoad = index;
            return operation;
        }

        static void PerformLoad()
        {
            if (pendingLoad < 0 || inFrame) return;
            int index = pendingLoad;
            pendingLoad = -1;
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            building++;
            try
            {
                scenes[index].Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            EndBuild();
            // The load ends a frame: what its objects destroyed in Awake is gone before any Start.
            DestroyDue();
            if (pendingAsync != null && pendingAsync.level == index)
            {
                pendingAsync.progress = 1f;
                pendingAsync.isDone = true;
                pendingAsync = null;
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.awoken && mb.gameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", index);
        }
    }
}
