// Stands in for Unity's engine: the Android Java bridge, reaching C# classes of the same full name by reflection.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
    /// <summary>
    /// Reaches C# members by reflection and matches methods by name and argument count only, unlike
    /// Unity, which calls Java through JNI.
    /// </summary>
    public class AndroidJavaObject : IDisposable {
        internal readonly object target;
        internal readonly Type type;

        internal AndroidJavaObject(object target, Type type) {
            this.target = target;
            this.type = type;
        }

        public T Call<T>(string methodName, params object[] args) => As<T>(Invoke(target, methodName, args));

        public void Call(string methodName, params object[] args) => Invoke(target, methodName, args);

        public void CallStatic(string methodName, params object[] args) => Invoke(null, methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => As<T>(Invoke(null, methodName, args));

        public T GetStatic<T>(string fieldName) {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var f = type.GetField(fieldName, flags);
            if (f != null) return As<T>(f.GetValue(null));
            var p = type.GetProperty(fieldName, flags) ?? throw new Exception("AndroidJavaObject: no static field " + fieldName + " in " + type.FullName);
            return As<T>(p.GetValue(null));
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which releases the Java reference.
        /// </summary>
        public void Dispose() { }

        object Invoke(object self, string name, object[] args) {
            args = (args ?? Array.Empty<object>()).Select(a => a is AndroidJavaObject j ? j.target : a).ToArray();
            var flags = BindingFlags.Public | BindingFlags.FlattenHierarchy | (self == null ? BindingFlags.Static : BindingFlags.Instance);
            var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length)
                ?? throw new Exception("AndroidJavaObject: no method " + name + " in " + type.FullName);
            try {
                return m.Invoke(self, args);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static T As<T>(object v) {
            if (typeof(T) == typeof(AndroidJavaObject))
                return v == null ? default : (T)(object)(v as AndroidJavaObject ?? new AndroidJavaObject(v, v.GetType()));
            if (v == null) return default;
            if (v is T t) return t;
            return (T)System.Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(null, FindClass(className)) { }

        /// <summary>
        /// Searches the loaded .NET assemblies for a type of this full name, unlike Unity, which
        /// looks up a Java class.
        /// </summary>
        static Type FindClass(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
            ?? throw new Exception("AndroidJavaClass: class not found " + name);
    }
}
