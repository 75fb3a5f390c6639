// Stand-in for the Unity engine's player loop: not Unity, and it draws nothing. It keeps the scene's
// objects, sends the scripts their messages, runs timers, coroutines and frames (50 a second), and
// gives the host program what it needs: scene builders, frames with input, quitting and a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
    public static class Engine {
        /// <summary>
        /// Every frame advances Time.time by 0.02 s and runs FixedUpdate and one physics step
        /// exactly once, unlike Unity, whose frame time varies and whose FixedUpdate can run zero
        /// or several times a frame.
        /// </summary>
        public const float frameTime = 0.02f;
        internal static int frame;
        internal static bool mouseHeld, escapeUp;
        internal static List<GameObject> objects = new List<GameObject>();
        static bool building;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Timer {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public GameObject target;
            public int frame;
            public float due, repeat;
        }
        static List<Timer> invokes = new List<Timer>();
        static List<Timer> routines = new List<Timer>();
        static List<Timer> destroys = new List<Timer>();

        public static bool hasQuit { get; internal set; }
        public static string sceneName { get; private set; }

        public static void RegisterScene(string name, Action build) {
            scenes[name] = build;
        }

        /// <summary>Clears every object, timer, preference cache and static of the scripts.</summary>
        public static void Reset() {
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            destroys.Clear();
            scenes.Clear();
            Physics2D.touching.Clear();
            frame = 0;
            hasQuit = false;
            sceneName = null;
            PlayerPrefs.values = null;
            Random.InitState(Environment.TickCount);
            foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                if(Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == "UnityEngine")) {
                    foreach(Type type in assembly.GetTypes()) {
                        if(typeof(MonoBehaviour).IsAssignableFrom(type) && !type.ContainsGenericParameters) {
                            foreach(FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                                if(!f.IsLiteral && !f.IsInitOnly) {
                                    // Statics of every behaviour type in assemblies that reference
                                    // UnityEngine go back to their defaults, which Unity itself
                                    // does only when it reloads the script domain.
                                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Runs one frame; held is the mouse button, escape a key released this frame.</summary>
        public static void Frame(bool held = false, bool escape = false) {
            mouseHeld = held;
            escapeUp = escape;
            foreach(MonoBehaviour m in Live(false)) {
                m.started = true;
                Send(m, "Start");
            }
            foreach(MonoBehaviour m in Live(true)) {
                Send(m, "FixedUpdate");
            }
            Physics2D.Step();
            foreach(MonoBehaviour m in Live(true)) {
                Send(m, "Update");
            }
            foreach(Timer t in Due(invokes)) {
                if(t.repeat > 0) {
                    t.due += t.repeat;
                }
                else {
                    invokes.Remove(t);
                }
                Send(t.owner, t.method);
            }
            foreach(Timer t in Due(routines)) {
                // Routines of an inactive object or a disabled behaviour are kept and resume
                // later, unlike Unity, which stops an object's coroutines when the object is
                // deactivated and keeps running those of a disabled behaviour.
                if(t.owner.gameObject.live && t.owner.enabled) {
                    Step(t);
                }
            }
            foreach(Timer t in Due(destroys)) {
                destroys.Remove(t);
                Destroy(t.target);
            }
            foreach(GameObject go in objects.ToArray()) {
                foreach(Component c in go.components.ToArray()) {
                    // Stands in for an animation event: it fires once per activation, on the first
                    // frame whose Time.time reaches clipLength after the object went live.
                    if(go.live && c is Animator a && a.enabled && a.eventDue >= 0 && Time.time >= a.eventDue - 0.001f) {
                        a.eventDue = -1;
                        SendMessage(go, a.clipEndEvent, null);
                    }
                }
            }
            frame++;
            mouseHeld = false;
            escapeUp = false;
        }

        public static void Run(float seconds, bool held = false) {
            for(int i = Mathf.RoundToInt(seconds / frameTime); i > 0 && !hasQuit; i--) {
                Frame(held);
            }
        }

        /// <summary>Takes the object and its children out of the scene: they get no messages.</summary>
        public static void MakePrefab(GameObject go) {
            objects.Remove(go);
            go.inScene = false;
            foreach(Transform child in go.transform.children) {
                MakePrefab(child.gameObject);
            }
        }

        static IEnumerable<MonoBehaviour> Live(bool started) {
            foreach(GameObject go in objects.ToArray()) {
                foreach(Component c in go.components.ToArray()) {
                    if(go.live && c is MonoBehaviour m && m.enabled && m.started == started) {
                        yield return m;
                    }
                }
            }
        }

        static IEnumerable<Timer> Due(List<Timer> timers) {
            foreach(Timer t in timers.ToArray()) {
                bool gone = (t.owner != null && t.owner.gameObject.destroyed) || (t.target != null && t.target.destroyed);
                if(gone) {
                    timers.Remove(t);
                }
                else if(timers.Contains(t) && frame >= t.frame && Time.time >= t.due - 0.001f) {
                    yield return t;
                }
            }
        }

        internal static void Add(GameObject go) {
            go.inScene = true;
            objects.Add(go);
        }

        /// <summary>Sends OnEnable or OnDisable to each object below go whose state changed.</summary>
        internal static void Changed(GameObject go) {
            if(go.inScene && !building) {
                Refresh(go);
                foreach(Transform child in go.transform.children.ToArray()) {
                    Changed(child.gameObject);
                }
            }
        }

        static void Refresh(GameObject go) {
            bool active = go.activeInHierarchy;
            if(active && !go.live) {
                go.live = true;
                foreach(Component c in go.components.ToArray()) {
                    c.Activated();
                }
            }
            else if(!active && go.live) {
                go.live = false;
                foreach(Component c in go.components.ToArray()) {
                    if(c is MonoBehaviour m && m.enabled) {
                        Send(m, "OnDisable");
                    }
                }
            }
        }

        internal static void Send(MonoBehaviour target, string name, object arg = null) {
            Type type = target.GetType();
            if(!methods.TryGetValue((type, name), out MethodInfo method)) {
                for(Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
                }
                methods[(type, name)] = method;
            }
            if(method != null) {
                try {
                    method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { arg });
                }
                catch(TargetInvocationException e) {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        internal static void SendMessage(GameObject go, string name, object arg) {
            foreach(Component c in go.components.ToArray()) {
                if(c is MonoBehaviour m) {
                    Send(m, name, arg);
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat) {
            invokes.Add(new Timer { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method) {
            invokes.RemoveAll(t => t.owner == owner && t.method == method);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            Timer t = new Timer { owner = owner, routine = routine };
            routines.Add(t);
            Step(t);
        }

        internal static void StopCoroutine(IEnumerator routine) {
            routines.RemoveAll(t => t.routine == routine);
        }

        static void Step(Timer t) {
            if(!t.routine.MoveNext()) {
                routines.Remove(t);
                return;
            }
            t.frame = frame + 1;
            t.due = Time.time;
            if(t.routine.Current is YieldInstruction wait) {
                t.due += wait.seconds;
            }
        }

        internal static void DestroyLater(GameObject go, float delay) {
            destroys.Add(new Timer { target = go, due = Time.time + delay });
        }

        /// <summary>
        /// Takes effect at once, so the object and its children leave the scene now, while Unity's
        /// Object.Destroy waits until the end of the current frame.
        /// </summary>
        internal static void Destroy(GameObject go) {
            if(go.destroyed) {
                return;
            }
            if(go.transform.parent != null) {
                go.transform.parent.children.Remove(go.transform);
            }
            Remove(go);
        }

        static void Remove(GameObject go) {
            go.destroyed = true;
            go.live = false;
            go.inScene = false;
            objects.Remove(go);
            foreach(Transform child in go.transform.children) {
                Remove(child.gameObject);
            }
        }

        /// <summary>Copies the object with its children and its components' field values.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
            GameObject copy = Copy(original);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            AddAll(copy);
            Changed(copy);
            return copy;
        }

        static void AddAll(GameObject go) {
            Add(go);
            foreach(Transform child in go.transform.children) {
                AddAll(child.gameObject);
            }
        }

        static GameObject Copy(GameObject original) {
            GameObject copy = new GameObject(original.name, false);
            copy.tag = original.tag;
            copy.active = original.active;
            copy.transform.local = original.transform.local;
            copy.transform.angle = original.transform.angle;
            foreach(Component c in original.components) {
                if(!(c is Transform)) {
                    Component n = (Component)Activator.CreateInstance(c.GetType());
                    n.owner = copy;
                    // Public fields, as the editor serializes them, and all of the engine's own.
                    for(Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
                        foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                            // References are copied as they are, even to objects inside the copied
                            // hierarchy, and the game's private [SerializeField] fields are
                            // skipped; Unity's Instantiate copies those fields too and points such
                            // references at the new copies.
                            if(!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || t.Assembly == typeof(Engine).Assembly)) {
                                f.SetValue(n, f.GetValue(c));
                            }
                        }
                    }
                    copy.components.Add(n);
                }
            }
            foreach(Transform child in original.transform.children) {
                Transform childCopy = Copy(child.gameObject).transform;
                childCopy.SetParent(copy.transform);
                childCopy.local = child.local;
            }
            return copy;
        }

        /// <summary>Removes every object not kept by DontDestroyOnLoad and builds the named scene.</summary>
        internal static void LoadScene(string name) {
            foreach(GameObject go in objects.ToArray()) {
                if(go.transform.parent == null && !go.keep) {
                    Destroy(go);
                }
            }
            sceneName = name;
            int first = objects.Count;
            building = true;
            // The whole scene is built and activated within this call, while a load through
            // Unity's SceneManager.LoadScene completes only in the next frame.
            scenes[name]();
            building = false;
            foreach(GameObject go in objects.GetRange(first, objects.Count - first)) {
                if(go.inScene) {
                    Refresh(go);
                }
            }
        }
    }
}
