// Stands in for Unity's engine: GameObject, its components, active flags and tags.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool sceneRoot;
        bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene) {
            this.name = name;
            tf = new Transform { go = this };
            components.Add(tf);
            if (inScene) EngineHost.AddRoot(this);
        }

        public Transform transform => tf;
        /// <summary>
        /// Any string is accepted as a tag, whereas Unity throws when the tag is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tf.parentTf == null || tf.parentTf.go.activeInHierarchy);

        internal bool inScene {
            get {
                var t = tf;
                while (t.parentTf != null) t = t.parentTf;
                return t.go.sceneRoot;
            }
        }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, and a behaviour added while
        /// inactive never gets Awake, unlike Unity, which sends it on first activation.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public static GameObject FindGameObjectWithTag(string tag) => EngineHost.FindByTag(tag);

        public T AddComponent<T>() where T : Component {
            if (typeof(T) == typeof(RectTransform)) return (T)(Component)MakeRect();
            if (typeof(T) == typeof(Transform)) return (T)(Component)tf;
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.Register(mb);
            return c;
        }

        RectTransform MakeRect() {
            if (tf is RectTransform r) return r;
            var old = tf;
            var rt = new RectTransform { go = this, parentTf = old.parentTf, local = old.local, scale = old.scale, euler = old.euler };
            rt.children.AddRange(old.children);
            foreach (var c in rt.children) c.parentTf = rt;
            if (old.parentTf != null) old.parentTf.children[old.parentTf.children.IndexOf(old)] = rt;
            components[components.IndexOf(old)] = rt;
            old.destroyed = true;
            tf = rt;
            return rt;
        }

        public T GetComponent<T>() {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>() => tf.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => tf.GetComponentsInChildren<T>();
    }
}
