// Stands in for Unity's engine: Component, Behaviour, MonoBehaviour, Transform, RectTransform, Renderer and the plain behaviours.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.tf;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }

        public T GetComponent<T>() => go == null ? default : go.GetComponent<T>();

        public T GetComponentInChildren<T>() {
            if (go == null || !go.activeInHierarchy) return default;
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            var list = new List<T>();
            if (go != null) Collect(go.tf, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, List<T> list, bool includeInactive) {
            foreach (var c in t.go.components) if (c is T x) list.Add(x);
            foreach (var child in t.children) if (includeInactive || child.go.activeSelf) Collect(child, list, includeInactive);
        }

        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        internal override void OnCloned() => started = false;
    }

    public class Transform : Component, IEnumerable {
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local, euler;
        internal Vector3 scale = new Vector3(1, 1, 1);

        /// <summary>
        /// The world position is just the parent's world position plus the local offset, ignoring
        /// the parents' rotation and scale, which Unity applies.
        /// </summary>
        public Vector3 position {
            get => parentTf == null ? local : parentTf.position + local;
            set => local = parentTf == null ? value : value - parentTf.position;
        }

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 eulerAngles => euler;
        public Transform parent { get => parentTf; set => SetParent(value); }
        public int childCount => children.Count;

        /// <summary>
        /// The angles are only added to the stored values, with no wrapping into the 0 to 360 range
        /// that Unity's eulerAngles report.
        /// </summary>
        public void Rotate(Vector3 eulers) => euler += eulers;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string n) {
            var t = this;
            foreach (var part in n.Split('/')) {
                Transform next = null;
                foreach (var c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p) {
            if (ReferenceEquals(p, this) || ReferenceEquals(p, parentTf)) return;
            for (var a = p; a != null; a = a.parentTf) if (ReferenceEquals(a, this)) return;
            var world = position;
            if (parentTf != null) parentTf.children.Remove(this);
            else EngineHost.RemoveRoot(go);
            parentTf = p;
            if (p != null) p.children.Add(this);
            else EngineHost.AddRoot(go);
            position = world;
        }

        public IEnumerator GetEnumerator() {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }

    public sealed class RectTransform : Transform {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Renderer : Component {
        Material shared;
        bool ownsInstance;

        public Material sharedMaterial { get => shared; set { shared = value; ownsInstance = false; } }

        public Material material {
            get {
                if (!ownsInstance && shared != null) {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    ownsInstance = true;
                }
                return shared;
            }
            set { shared = value; ownsInstance = false; }
        }

        internal override void OnCloned() => ownsInstance = false;
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public class FlareLayer : Behaviour { }
}
