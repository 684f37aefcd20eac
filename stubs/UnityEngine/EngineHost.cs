// Stands in for Unity's engine: the player loop (Start, Update, coroutines, deferred Destroy, scenes) and its host-facing API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
    public sealed class Coroutine {
        internal readonly MonoBehaviour host;
        internal readonly IEnumerator routine;
        internal object wait;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour host, IEnumerator routine) {
            this.host = host;
            this.routine = routine;
        }
    }

    public static class EngineHost {
        static readonly List<GameObject> rootList = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;

        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }
        public static IEnumerable<GameObject> roots => rootList.ToArray();

        /// <summary>
        /// Only Awake, Start and Update reach behaviours in this stub; other messages Unity sends,
        /// such as OnEnable, LateUpdate and OnDestroy, are never called.
        /// </summary>
        public static void RunFrame() {
            if (pendingScene != null) {
                var s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
            for (int i = 0; i < behaviours.Count; i++) {
                var b = behaviours[i];
                if (b.started || !Live(b)) continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
            }
            for (int i = 0; i < behaviours.Count; i++) {
                var b = behaviours[i];
                if (b.started && Live(b)) Send(b, "Update");
            }
            for (int i = 0; i < coroutines.Count; i++) {
                var c = coroutines[i];
                if (c.done) continue;
                if (!HostLive(c.host)) c.done = true;
                else if (c.yieldFrame < frameCount && Ready(c.wait)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            var doomed = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in doomed) Kill(o);
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
            frameCount++;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string name) {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("EngineHost: no scene registered as " + name);
            foreach (var g in rootList.ToArray()) {
                RemoveRoot(g);
                MarkDestroyed(g);
            }
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => !HostLive(c.host));
            EventSystem.current.currentSelectedGameObject = null;
            build();
        }

        public static void Reset() {
            foreach (var g in rootList.ToArray()) {
                RemoveRoot(g);
                MarkDestroyed(g);
            }
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            Input.Clear();
            Resources.ClearCache();
            EventSystem.current.currentSelectedGameObject = null;
            Application.platform = RuntimePlatform.WindowsEditor;
            quitRequested = false;
            frameCount = 0;
        }

        /// <summary>
        /// Inactive objects are matched too, unlike Unity's GameObject.Find, which returns only
        /// active ones.
        /// </summary>
        public static GameObject Find(string name) {
            foreach (var r in rootList) {
                var g = FindIn(r.tf, name, r.name);
                if (g != null) return g;
            }
            return null;
        }

        static GameObject FindIn(Transform t, string name, string path) {
            if (t.go.name == name || name.Contains('/') && (path == name || path.EndsWith("/" + name, StringComparison.Ordinal))) return t.go;
            foreach (var c in t.children) {
                var g = FindIn(c, name, path + "/" + c.go.name);
                if (g != null) return g;
            }
            return null;
        }

        public static void Click(GameObject go) {
            EventSystem.current.currentSelectedGameObject = go;
            var button = go == null ? null : go.GetComponent<Button>();
            if (button == null || !button.enabled) return;
            try {
                button.onClick.Invoke();
            } catch (Exception e) {
                LogException(e);
            }
        }

        public static string Dump(GameObject go) {
            var sb = new StringBuilder();
            if (go != null) DumpTo(sb, go, 0);
            return sb.ToString();
        }

        static string F(float v) => v.ToString("0.###", CultureInfo.InvariantCulture);

        static string N(Object o) => o == null ? "-" : o.name;

        static void DumpTo(StringBuilder sb, GameObject g, int depth) {
            sb.Append(' ', depth * 2).Append(g.name);
            if (!g.activeSelf) sb.Append(" (inactive)");
            foreach (var c in g.components) {
                switch (c) {
                    case Canvas cv: sb.Append(cv.enabled ? " Canvas:on" : " Canvas:off"); break;
                    case Image im: sb.Append(" Image:").Append(N(im.sprite)).Append(im.enabled ? "" : " off"); break;
                    case RawImage ri: sb.Append(" RawImage:").Append(N(ri.texture)); break;
                    case Text tx: sb.Append(" Text:\"").Append(tx.text.Replace("\n", "\\n")).Append('"'); break;
                    case Button bt: sb.Append(bt.enabled ? " Button" : " Button:off"); break;
                    case Slider sl: sb.Append(" Slider:").Append(F(sl.value)); break;
                    case Renderer r:
                        var m = r.sharedMaterial;
                        sb.Append(" Renderer:").Append(N(m));
                        if (m == null) break;
                        if (m.IsKeywordEnabled("_EMISSION")) sb.Append(" emission");
                        if (m.colors.TryGetValue("_Color", out var col)) sb.Append(" rgb(").Append(F(col.r)).Append(',').Append(F(col.g)).Append(',').Append(F(col.b)).Append(')');
                        break;
                }
            }
            var p = g.tf.position;
            if (g.tf is RectTransform rt) {
                var a = rt.anchoredPosition;
                if (a.x != 0 || a.y != 0) sb.Append(" at(").Append(F(a.x)).Append(',').Append(F(a.y)).Append(')');
                p = rt.localPosition;
            }
            if (p.x != 0 || p.y != 0 || p.z != 0) sb.Append(" pos(").Append(F(p.x)).Append(',').Append(F(p.y)).Append(',').Append(F(p.z)).Append(')');
            var e = g.tf.eulerAngles;
            if (e.x != 0 || e.y != 0 || e.z != 0) sb.Append(" rot(").Append(F(e.x)).Append(',').Append(F(e.y)).Append(',').Append(F(e.z)).Append(')');
            var s = g.tf.localScale;
            if (s.x != 1 || s.y != 1) sb.Append(" scale(").Append(F(s.x)).Append(',').Append(F(s.y)).Append(')');
            sb.Append('\n');
            foreach (var child in g.tf.children) DumpTo(sb, child.go, depth + 1);
        }

        internal static void QueueScene(string name) {
            if (scenes.ContainsKey(name)) pendingScene = name;
            else Debug.Log("Scene '" + name + "' couldn't be loaded: not registered");
        }

        internal static void AddRoot(GameObject g) {
            if (g.sceneRoot) return;
            g.sceneRoot = true;
            rootList.Add(g);
        }

        internal static void RemoveRoot(GameObject g) {
            if (!g.sceneRoot) return;
            g.sceneRoot = false;
            rootList.Remove(g);
        }

        /// <summary>
        /// A tag that no active object carries gives null here even when the tag is not defined,
        /// unlike Unity, which throws for an undefined tag.
        /// </summary>
        internal static GameObject FindByTag(string tag) {
            foreach (var r in rootList) {
                var g = TagIn(r.tf, tag);
                if (g != null) return g;
            }
            return null;
        }

        static GameObject TagIn(Transform t, string tag) {
            if (!t.go.activeSelf) return null;
            if (t.go.tag == tag) return t.go;
            foreach (var c in t.children) {
                var g = TagIn(c, tag);
                if (g != null) return g;
            }
            return null;
        }

        internal static void Register(MonoBehaviour b) {
            behaviours.Add(b);
            if (b.go.activeInHierarchy) Send(b, "Awake");
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.go != null && !b.go.destroyed && b.go.activeInHierarchy && b.go.inScene;

        static bool HostLive(MonoBehaviour h) => (object)h != null && !h.destroyed && h.go != null && !h.go.destroyed && h.go.activeInHierarchy;

        /// <summary>
        /// Only a WWW or a Coroutine is waited on; any other yielded value, such as a
        /// WaitForSeconds, resumes the routine on the next frame, whereas Unity waits the given
        /// time.
        /// </summary>
        static bool Ready(object wait) => wait is WWW w ? w.isDone : !(wait is Coroutine c) || c.done;

        static object Send(MonoBehaviour b, string message) {
            var type = b.GetType();
            if (!messages.TryGetValue((type, message), out var m)) {
                for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null) return null;
            try {
                return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            } catch (Exception e) {
                LogException(e);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour host, IEnumerator routine) {
            var c = new Coroutine(host, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c) {
            try {
                if (c.routine.MoveNext()) {
                    c.wait = c.routine.Current;
                    c.yieldFrame = frameCount;
                } else c.done = true;
            } catch (Exception e) {
                c.done = true;
                LogException(e);
            }
        }

        /// <summary>
        /// The exception goes through Debug.Log as one line with only its first stack frame, where
        /// Unity logs it as an error with the full trace.
        /// </summary>
        internal static void LogException(Exception e) {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var first = e.StackTrace?.Split('\n')[0].Trim();
            Debug.Log(("Exception: " + e.GetType().Name + ": " + e.Message + (string.IsNullOrEmpty(first) ? "" : " " + first)).Replace('\n', ' ').Replace("\r", ""));
        }

        internal static void QueueDestroy(Object o) {
            if ((object)o == null || o.destroyed) return;
            if (o is Transform) {
                Debug.Log("Destroying the transform component is not allowed.");
                return;
            }
            pendingDestroy.Add(o);
        }

        static void Kill(Object o) {
            if (o.destroyed) return;
            if (o is GameObject g) {
                if (g.tf.parentTf != null) g.tf.parentTf.children.Remove(g.tf);
                else RemoveRoot(g);
                MarkDestroyed(g);
            } else if (o is Component c) {
                c.go?.components.Remove(c);
                c.destroyed = true;
            } else o.destroyed = true;
        }

        static void MarkDestroyed(GameObject g) {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var child in g.tf.children) MarkDestroyed(child.go);
        }

        internal static Object Instantiate(Object original) {
            // Only a GameObject can be cloned here; a component or any other Object throws with a
            // message about null, while Unity accepts them.
            if (!(original is GameObject g)) throw new ArgumentException("The Object you want to instantiate is null.");
            var clone = CloneTree(g, null);
            clone.name = g.name + "(Clone)";
            AddRoot(clone);
            RegisterTree(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent) {
            var g = new GameObject(src.name, false) { tag = src.tag };
            g.SetActive(src.activeSelf);
            g.components.Clear();
            var s = src.tf;
            var t = s is RectTransform r ? new RectTransform { anchoredPosition = r.anchoredPosition, sizeDelta = r.sizeDelta } : new Transform();
            t.go = g;
            t.local = s.local;
            t.scale = s.scale;
            t.euler = s.euler;
            g.tf = t;
            foreach (var c in src.components) {
                if (ReferenceEquals(c, s)) {
                    g.components.Add(t);
                    continue;
                }
                var k = (Component)c.CloneShallow();
                k.go = g;
                k.OnCloned();
                g.components.Add(k);
            }
            if (parent != null) {
                t.parentTf = parent;
                parent.children.Add(t);
            }
            foreach (var child in s.children) CloneTree(child.go, t);
            return g;
        }

        static void RegisterTree(GameObject g) {
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b) Register(b);
            foreach (var child in g.tf.children.ToArray()) RegisterTree(child.go);
        }
    }
}
