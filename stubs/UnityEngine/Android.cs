// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJNI). A Java class
// is found by its Java name among the C# stand-ins marked [JavaClass] in this library; its members
// are called by their Java names. A class with no stand-in fails as Java would.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public class JavaClassAttribute : Attribute
    {
        public readonly string name;
        public JavaClassAttribute(string name) { this.name = name; }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type javaType;
        internal readonly object target;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaType = Find(className);
            target = Activator.CreateInstance(javaType, args.Select(Unwrap).ToArray());
        }
        protected AndroidJavaObject(string className, bool isClass) { javaType = Find(className); }
        internal AndroidJavaObject(object target) { this.target = target; javaType = target.GetType(); }

        private static Type Find(string className)
        {
            Type t = typeof(AndroidJavaObject).Assembly.GetTypes()
                .FirstOrDefault(x => x.GetCustomAttribute<JavaClassAttribute>()?.name == className);
            if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return t;
        }
        private static object Unwrap(object o) { return o is AndroidJavaObject j ? j.target : o; }

        private object Invoke(string method, bool isStatic, object[] args)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            MethodInfo m = javaType.GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + javaType.Name + "." + method);
            try { return m.Invoke(isStatic ? null : target, args.Select(Unwrap).ToArray()); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
        private object Read(string field, bool isStatic)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            PropertyInfo p = javaType.GetProperty(field, flags);
            if (p != null) return p.GetValue(isStatic ? null : target);
            FieldInfo f = javaType.GetField(field, flags);
            if (f == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + field);
            return f.GetValue(isStatic ? null : target);
        }
        private static T Convert<T>(object o)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return o == null ? default(T) : (T)(object)new AndroidJavaObject(o);
            return (T)o;
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, false, args); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, false, args)); }
        public T Get<T>(string fieldName) { return Convert<T>(Read(fieldName, false)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, true, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, true, args)); }
        public T GetStatic<T>(string fieldName) { return Convert<T>(Read(fieldName, true)); }
        /// <summary>
        /// Frees nothing here; Unity's Dispose releases the Java reference the object holds.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    public static class AndroidJNI
    {
        /// <summary>
        /// Always returns 0 and attaches nothing; Unity's call attaches the current thread to the
        /// Java VM.
        /// </summary>
        public static int AttachCurrentThread() { return 0; }
        public static int PushLocalFrame(int capacity) { return 0; }
        /// <summary>
        /// Always returns IntPtr.Zero and ignores ptr; in Unity, PopLocalFrame returns a reference
        /// to ptr's object in the previous frame.
        /// </summary>
        public static IntPtr PopLocalFrame(IntPtr ptr) { return IntPtr.Zero; }
    }
}
