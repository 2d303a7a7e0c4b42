// Stand-in for the engine (UnityEngine): calls into Java go to a registry of stand-ins keyed by the
// Java class name; a stand-in answers a script by a message to a named GameObject on a later frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>The registry of Java stand-ins, and the device's way back into the scripts.</summary>
    public static class AndroidJava
    {
        static readonly Dictionary<string, object> classes = new Dictionary<string, object>();
        static readonly Dictionary<string, Func<object[], object>> factories = new Dictionary<string, Func<object[], object>>();

        /// <summary>A Java class's static methods: the public methods of the stand-in, by name.</summary>
        public static void Register(string className, object standIn) { classes[className] = standIn; }

        /// <summary>How `new AndroidJavaObject(className, args)` makes its stand-in.</summary>
        public static void RegisterFactory(string className, Func<object[], object> create) { factories[className] = create; }

        public static void Unregister(string className)
        {
            classes.Remove(className);
            factories.Remove(className);
        }

        internal static object ClassFor(string className)
        {
            if (classes.TryGetValue(className, out object s)) return s;
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        internal static object Create(string className, object[] args)
        {
            if (factories.TryGetValue(className, out Func<object[], object> f)) return f(args);
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        /// <summary>As the device's UnitySendMessage: SendMessage on the object of that name, next frame.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Engine.Post(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null) Debug.LogWarning("UnitySendMessage: no object named " + objectName);
                else go.SendMessage(methodName, message);
            });
        }

        internal static object Call(object target, string className, string method, object[] args)
        {
            args = args ?? new object[0];
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != method || ps.Length != args.Length) continue;
                object[] converted = new object[args.Length];
                bool ok = true;
                for (int i = 0; i < args.Length && ok; i++) ok = TryConvert(args[i], ps[i].ParameterType, out converted[i]);
                if (!ok) continue;
                try { return m.Invoke(m.IsStatic ? null : target, converted); }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + method + " with " + args.Length + " arguments");
        }

        static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (value == null) return !type.IsValueType;
            if (type.IsInstanceOfType(value)) return true;
            if (value is AndroidJavaObject o && type.IsInstanceOfType(o.target)) { result = o.target; return true; }
            if (value is IConvertible && (type.IsPrimitive || type == typeof(string)))
            {
                try { result = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture); return true; }
                catch (Exception) { return false; }
            }
            return false;
        }

        internal static T Return<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T t) return t;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
            return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal object target;
        readonly string className;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
            className = target.GetType().Name;
        }

        protected AndroidJavaObject(string className, bool isClass)
        {
            this.className = className;
            target = AndroidJava.ClassFor(className);
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            target = AndroidJava.Create(className, args);
        }

        public void Call(string methodName, params object[] args) { AndroidJava.Call(target, className, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return AndroidJava.Return<T>(AndroidJava.Call(target, className, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }

        public T Get<T>(string fieldName)
        {
            MemberInfo[] m = target.GetType().GetMember(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            if (m.Length == 0) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
            object v = m[0] is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m[0]).GetValue(target);
            return AndroidJava.Return<T>(v);
        }

        public T GetStatic<T>(string fieldName) { return Get<T>(fieldName); }

        /// <summary>
        /// Does nothing here, while the engine releases its reference to the Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    /// <summary>The Java VM's thread attach: every thread may call the registry, so there is nothing to attach.</summary>
    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }
}
