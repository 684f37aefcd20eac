// Stands in for Unity's engine: the Object base class with Unity's null semantics, and the inspector attributes.
using System;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        public static void Destroy(Object obj) => EngineHost.QueueDestroy(obj);

        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Instantiate(original);

        internal Object CloneShallow() => (Object)MemberwiseClone();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b) {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute {
        /// <summary>
        /// The height argument is dropped in this stub; Unity keeps it in the attribute's height
        /// field.
        /// </summary>
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute {
        /// <summary>
        /// The header argument is dropped here; Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }
}
