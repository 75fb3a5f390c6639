// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): not Unity. Scene objects are kept by Engine; prefabs stand outside the scene.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        static int lastId;
        [NonSerialized] internal int id = ++lastId;
        string objectName;

        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            // Only a GameObject original is passed on; a component original becomes null here,
            // whereas Unity clones the component's object and returns the matching component.
            return (T)(Object)Engine.Instantiate(original as GameObject, position, rotation, parent);
        }

        public static void Destroy(Object obj) {
            // The cast makes a component argument throw, whereas Unity removes just that
            // component.
            Engine.Destroy((GameObject)obj);
        }

        public static void Destroy(Object obj, float t) {
            Engine.DestroyLater((GameObject)obj, t);
        }

        public static void DontDestroyOnLoad(Object target) {
            // A component target throws here, unlike Unity, which accepts one.
            Transform root = ((GameObject)target).transform;
            while(root.parent != null) {
                root = root.parent;
            }
            root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object {
        internal List<Component> components = new List<Component>();
        internal bool inScene, live, keep, destroyed;
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) {
        }

        internal GameObject(string name, bool addToScene) {
            this.name = name;
            transform = new Transform();
            transform.owner = this;
            components.Add(transform);
            if(addToScene) {
                Engine.Add(this);
            }
        }

        public bool activeSelf {
            get { return active; }
        }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if(active != value) {
                active = value;
                Engine.Changed(this);
            }
        }

        public T GetComponent<T>() {
            foreach(Component c in components) {
                if(c is T found) {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            c.owner = this;
            components.Add(c);
            if(live) {
                c.Activated();
            }
            return c;
        }
    }

    public class Component : Object {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject {
            get { return owner; }
        }

        public Transform transform {
            get { return owner.transform; }
        }

        public override string name {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() {
            return owner.GetComponent<T>();
        }

        /// <summary>Called each time the object becomes active in the hierarchy.</summary>
        internal virtual void Activated() {
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal bool awoken, started;

        internal override void Activated() {
            if(!awoken) {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if(enabled && owner.live) {
                Engine.Send(this, "OnEnable");
            }
        }

        public void Invoke(string methodName, float time) {
            Engine.Invoke(this, methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            Engine.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName) {
            Engine.CancelInvoke(this, methodName);
        }

        /// <summary>
        /// Returns nothing here; Unity returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) {
            Engine.StopCoroutine(routine);
        }
    }

    /// <summary>
    /// Holds its offset from the parent, so children move with it; the z angle is its own.
    /// </summary>
    public class Transform : Component {
        internal Vector3 local;
        internal float angle;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position {
            // The parent's angle does not turn the offset here; Unity also applies the parent's
            // rotation and scale.
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation {
            get { return Quaternion.Euler(0, 0, angle); }
            set { angle = value.z; }
        }

        public Vector3 right {
            get { return new Vector3(MathF.Cos(angle * MathF.PI / 180), MathF.Sin(angle * MathF.PI / 180), 0); }
        }

        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent) {
            Vector3 world = position;
            if(parentTransform != null) {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if(newParent != null) {
                newParent.children.Add(this);
            }
            position = world;
            Engine.Changed(gameObject);
        }
    }
}
