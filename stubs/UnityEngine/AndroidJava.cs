// Stand-in for Unity's AndroidJavaObject, AndroidJavaClass, AndroidJNIHelper and AndroidJavaException (plain engine stand-in: calls go to C# stand-ins registered by Java class name).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        // The C# stand-in behind this Java object (null for a class handle).
        internal object target;
        internal string className;

        private protected AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            // Unlike Unity, which creates the object in the Java VM, the class must first be
            // registered with AndroidJavaClass.Register. An unknown name throws
            // ClassNotFoundException from Find, and a name with only a static handler throws
            // NoSuchMethodError.
            var constructor = AndroidJavaClass.Find(className).constructor;
            if (constructor == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className);
            object[] plain = new object[args == null ? 0 : args.Length];
            for (int i = 0; i < plain.Length; i++) plain[i] = args[i] is AndroidJavaObject a ? a.target : args[i];
            target = constructor(plain);
        }

        internal static AndroidJavaObject Wrap(object target)
        {
            if (target == null || target is AndroidJavaObject) return (AndroidJavaObject)target;
            return new AndroidJavaObject { target = target, className = target.GetType().Name };
        }

        public void Call(string methodName, params object[] args) { Invoke(Instance(methodName), methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return ConvertResult<T>(Invoke(Instance(methodName), methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(Statics(methodName), methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return ConvertResult<T>(Invoke(Statics(methodName), methodName, args)); }

        public T Get<T>(string fieldName) { return ConvertResult<T>(Member(Instance(fieldName), fieldName, false, null)); }
        public void Set<T>(string fieldName, T val) { Member(Instance(fieldName), fieldName, true, val); }
        public T GetStatic<T>(string fieldName) { return ConvertResult<T>(Member(Statics(fieldName), fieldName, false, null)); }
        public void SetStatic<T>(string fieldName, T val) { Member(Statics(fieldName), fieldName, true, val); }

        /// <summary>
        /// Unlike Unity's JNI class pointer, this is the number the registry gave the name when it
        /// was first registered, counting from 1. It changes only if the name is unregistered and
        /// registered again.
        /// </summary>
        public IntPtr GetRawClass() { return new IntPtr(AndroidJavaClass.Find(className).rawId); }

        /// <summary>
        /// Empty here, while in Unity Dispose releases the JNI reference to the Java object.
        /// </summary>
        public void Dispose() { }

        object Instance(string name)
        {
            if (target == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name + " on class handle " + className);
            return target;
        }

        object Statics(string name)
        {
            object handler = AndroidJavaClass.Find(className).statics;
            if (handler == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: static " + name + " of " + className);
            return handler;
        }

        // A handler given as a System.Type serves its static members; any other object its instance members.
        static void Split(object handler, out Type type, out object obj, out BindingFlags flags)
        {
            type = handler as Type ?? handler.GetType();
            obj = handler is Type ? null : handler;
            flags = BindingFlags.Public | (obj == null ? BindingFlags.Static : BindingFlags.Instance);
        }

        object Invoke(object handler, string methodName, object[] args)
        {
            if (args == null) args = new object[] { null };
            Split(handler, out Type type, out object obj, out BindingFlags flags);
            MethodInfo best = null;
            object[] bestArgs = null;
            int bestCost = int.MaxValue;
            // Unlike Unity, which builds a JNI signature from the arguments' C# types, the
            // overload is chosen here among public methods with this name and argument count. The
            // one needing the fewest primitive conversions wins, and the first one reflection
            // lists wins a tie.
            foreach (MethodInfo m in type.GetMethods(flags))
            {
                if (m.Name != methodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                object[] converted = new object[args.Length];
                int cost = 0;
                for (int i = 0; i < args.Length && cost != int.MaxValue; i++)
                {
                    int c = ConvertArg(args[i], ps[i].ParameterType, out converted[i]);
                    cost = c < 0 ? int.MaxValue : cost + c;
                }
                if (cost < bestCost) { best = m; bestArgs = converted; bestCost = cost; }
            }
            if (best == null)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " with " + args.Length + " argument(s) in " + className);
            try { return best.Invoke(obj, bestArgs); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        object Member(object handler, string name, bool set, object value)
        {
            Split(handler, out Type type, out object obj, out BindingFlags flags);
            PropertyInfo p = type.GetProperty(name, flags);
            FieldInfo f = p == null ? type.GetField(name, flags) : null;
            if (p == null && f == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name + " in " + className);
            Type memberType = p != null ? p.PropertyType : f.FieldType;
            if (!set) return p != null ? p.GetValue(obj) : f.GetValue(obj);
            if (ConvertArg(value, memberType, out object converted) < 0) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name + " of another type in " + className);
            if (p != null) p.SetValue(obj, converted); else f.SetValue(obj, converted);
            return null;
        }

        // Returns the cost of passing arg as type (0 as it is, 1 converted), or -1 when it cannot be passed.
        static int ConvertArg(object arg, Type type, out object result)
        {
            result = arg;
            if (arg == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null ? 0 : -1;
            // A stand-in receives the C# object behind an AndroidJavaObject unless it asks for the AndroidJavaObject.
            if (arg is AndroidJavaObject a && !typeof(AndroidJavaObject).IsAssignableFrom(type))
            {
                result = a.target;
                return a.target == null ? (type.IsValueType ? -1 : 0) : (type.IsInstanceOfType(a.target) ? 0 : -1);
            }
            if (type.IsInstanceOfType(arg)) return 0;
            if ((type.IsPrimitive || type == typeof(decimal)) && arg is IConvertible && !(arg is string))
            {
                try { result = Convert.ChangeType(arg, type, CultureInfo.InvariantCulture); return 1; }
                catch (Exception) { return -1; }
            }
            return -1;
        }

        static T ConvertResult<T>(object result)
        {
            if (result == null) return default(T);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)Wrap(result);
            if (result is T t) return t;
            if (result is AndroidJavaObject a && a.target is T inner) return inner;
            return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        internal sealed class Entry
        {
            public Func<object[], object> constructor;
            public object statics;
            public int rawId;
        }

        static readonly Dictionary<string, Entry> registry = new Dictionary<string, Entry>();
        static int nextRawId;

        public AndroidJavaClass(string className)
        {
            this.className = className;
            Find(className);
        }

        // Registers the stand-in constructor for a Java class: new AndroidJavaObject(javaClassName, args) calls it
        // with the arguments (AndroidJavaObject arguments passed as the stand-ins they wrap).
        public static void Register(string javaClassName, Func<object[], object> constructor) { GetOrAdd(javaClassName).constructor = constructor; }

        // Registers the object that answers CallStatic/GetStatic/SetStatic for a Java class: its public instance
        // members, or, when a System.Type is given, that type's public static members.
        public static void RegisterStatic(string javaClassName, object staticHandler) { GetOrAdd(javaClassName).statics = staticHandler; }

        public static void Unregister(string javaClassName) { registry.Remove(javaClassName); }

        static Entry GetOrAdd(string javaClassName)
        {
            if (!registry.TryGetValue(javaClassName, out Entry e)) registry[javaClassName] = e = new Entry { rawId = ++nextRawId };
            return e;
        }

        internal static Entry Find(string javaClassName)
        {
            if (javaClassName == null || !registry.TryGetValue(javaClassName, out Entry e))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + javaClassName);
            return e;
        }
    }

    // A JNI argument value: only the AndroidJNI Call*Method functions take an array of them.
    public struct jvalue { internal object value; }

    public static class AndroidJNIHelper
    {
        // As in Unity, a jvalue[]: passed to AndroidJavaObject.Call it is one argument that matches no Java method.
        public static jvalue[] CreateJNIArgArray(object[] args)
        {
            var values = new jvalue[args == null ? 0 : args.Length];
            for (int i = 0; i < values.Length; i++) values[i].value = args[i];
            return values;
        }
    }
}
