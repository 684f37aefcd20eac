// Stands in for Unity's engine: materials, textures, sprites, fonts, text-format asset bundles and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public class Material : Object {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal readonly HashSet<string> keywords = new HashSet<string>();

        public Material(string name) { this.name = name; }

        public Material(Material source) {
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            keywords.UnionWith(source.keywords);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;

        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : Color.white;

        public void EnableKeyword(string keyword) => keywords.Add(keyword);

        public void DisableKeyword(string keyword) => keywords.Remove(keyword);

        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public enum TextureFormat { RGB24, RGBA32, ARGB32, DXT1, DXT5 }

    public class Texture : Object {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// The format and mipChain arguments are ignored in this stub, so the texture keeps no
        /// format, unlike Unity, where the texture reports the format it was created with.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
    }

    public class Sprite : Object {
        internal Sprite() { }
    }

    public class Font : Object {
        internal Font() { }
    }

    public class AssetBundle : Object {
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        bool unloaded;

        AssetBundle() { }

        internal static AssetBundle Parse(string name, string text) {
            var bundle = new AssetBundle { name = name };
            var material = new Material("default");
            foreach (var raw in text.Split('\n')) {
                var line = raw.Trim();
                if (line.Length == 0) continue;
                if (line.StartsWith("sprite:")) {
                    var s = line.Substring(7).Trim();
                    bundle.sprites[s] = new Sprite { name = s };
                    continue;
                }
                bool inactive = line.EndsWith(" inactive", StringComparison.Ordinal);
                if (inactive) line = line.Substring(0, line.Length - 9).Trim();
                Vector3? pos = null;
                int at = line.IndexOf(" @", StringComparison.Ordinal);
                if (at >= 0) {
                    var p = line.Substring(at + 2).Split(',').Select(v => float.Parse(v.Trim(), CultureInfo.InvariantCulture)).ToArray();
                    pos = new Vector3(p[0], p[1], p[2]);
                    line = line.Substring(0, at).Trim();
                }
                var segs = line.Split('/');
                if (!bundle.prefabs.TryGetValue(segs[0], out var root)) bundle.prefabs[segs[0]] = root = NewPart(segs[0], null, material);
                var t = root.tf;
                for (int i = 1; i < segs.Length; i++) t = t.Find(segs[i]) ?? NewPart(segs[i], t, material).tf;
                if (pos != null) t.local = pos.Value;
                if (inactive) t.go.SetActive(false);
            }
            return bundle;
        }

        static GameObject NewPart(string name, Transform parent, Material material) {
            var g = new GameObject(name, false);
            g.AddComponent<MeshRenderer>().sharedMaterial = material;
            if (parent != null) {
                g.tf.parentTf = parent;
                parent.children.Add(g.tf);
            }
            return g;
        }

        public T LoadAsset<T>(string name) where T : Object {
            if (unloaded || name == null) return null;
            if (typeof(T) == typeof(GameObject)) return prefabs.TryGetValue(name, out var g) ? g as T : null;
            if (typeof(T) == typeof(Sprite)) return sprites.TryGetValue(name, out var s) ? s as T : null;
            return null;
        }

        /// <summary>
        /// The argument is ignored and the bundle is only marked unloaded, so later LoadAsset calls
        /// give null; Unity with true also destroys the objects already loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => unloaded = true;
    }

    public static class Resources {
        static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() => materials.Clear();

        static IEnumerable<string> Files(string folder) {
            var dir = Path.Combine(Root, folder);
            if (!Directory.Exists(dir)) return Enumerable.Empty<string>();
            return Directory.GetFiles(dir).Where(f => Path.GetExtension(f) != ".meta")
                .OrderBy(f => Path.GetFileNameWithoutExtension(f), StringComparer.Ordinal);
        }

        public static T Load<T>(string path) where T : Object {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            int slash = path.LastIndexOf('/');
            var folder = slash < 0 ? "" : path.Substring(0, slash);
            var file = path.Substring(slash + 1);
            var found = Files(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file);
            // A Sprite, Font or Texture2D is made from the file name alone, whatever the file
            // holds, so any matching file loads as the requested type; Unity gives null when the
            // asset at the path is not of type T.
            return found == null ? null : Make(typeof(T), folder, found) as T;
        }

        public static T[] LoadAll<T>(string folder) where T : Object {
            folder = (folder ?? "").Replace('\\', '/').Trim('/');
            return Files(folder).Select(f => Make(typeof(T), folder, f) as T).Where(o => o != null).ToArray();
        }

        // A material file holds lines "<property>: r,g,b,a", e.g. "_Color: 1,0,0,1".
        static Object Make(Type type, string folder, string file) {
            var name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(Material)) {
                var key = folder + "/" + name;
                if (!materials.TryGetValue(key, out var m)) {
                    materials[key] = m = new Material(name);
                    foreach (var line in File.ReadAllLines(file).Where(l => l.Contains(':'))) {
                        var c = line.Split(':')[1].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                        m.SetColor(line.Split(':')[0].Trim(), new Color(c[0], c[1], c[2], c[3]));
                    }
                }
                return m;
            }
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(Font)) return new Font { name = name };
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(0, 0) { name = name };
            return null;
        }

        public static Object GetBuiltinResource(Type type, string path) =>
            type == typeof(Font) ? new Font { name = Path.GetFileNameWithoutExtension(path) } : null;
    }
}
