// Stand-in for UnityEngine's Java bridge (Unity engine, not available here): AndroidJavaClass and
// AndroidJavaObject dispatch to C# stand-ins of the Java classes, found by scanning the loaded
// assemblies for [JavaClass("java.class.Name")]. Public static methods are the class's statics,
// public instance methods the object's methods; calls match by name and argument count. An unknown
// class or method throws AndroidJavaException, as on a device without it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class JavaClassAttribute : Attribute
    {
        public string Name { get; private set; }
        public JavaClassAttribute(string name) { Name = name; }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
        public AndroidJavaException(string message, Exception inner) : base(message, inner) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        protected readonly Type type;
        internal object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            type = JavaBridge.Find(className);
            instance = JavaBridge.Construct(type, className, args ?? new object[0]);
        }

        internal AndroidJavaObject(string className, Type type, object instance)
        {
            this.className = className;
            this.type = type;
            this.instance = instance;
        }

        // wraps a stand-in object handed back from a call
        internal static AndroidJavaObject Wrap(object o)
        {
            if (o == null) return null;
            if (o is AndroidJavaObject) return (AndroidJavaObject)o;
            JavaClassAttribute attr = o.GetType().GetCustomAttribute<JavaClassAttribute>();
            return new AndroidJavaObject(attr != null ? attr.Name : o.GetType().FullName, o.GetType(), o);
        }

        public void Call(string methodName, params object[] args) { JavaBridge.Invoke(type, instance, className, methodName, args, false); }

        public void CallStatic(string methodName, params object[] args) { JavaBridge.Invoke(type, null, className, methodName, args, true); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return JavaBridge.Convert<T>(JavaBridge.Invoke(type, null, className, methodName, args, true));
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, JavaBridge.Find(className), null) { }
    }

    internal static class JavaBridge
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

        internal static Type Find(string className)
        {
            lock (classes)
            {
                Type t;
                if (className != null && classes.TryGetValue(className, out t)) return t;
                Scan();
                if (className != null && classes.TryGetValue(className, out t)) return t;
            }
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        static void Scan()
        {
            Assembly self = typeof(JavaClassAttribute).Assembly;
            string selfName = self.GetName().Name;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (scanned.Contains(asm)) continue;
                scanned.Add(asm);
                bool relevant = asm == self;
                if (!relevant)
                    foreach (AssemblyName r in asm.GetReferencedAssemblies())
                        if (r.Name == selfName) { relevant = true; break; }
                if (!relevant) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                foreach (Type t in types)
                {
                    if (t == null) continue;
                    JavaClassAttribute a = t.GetCustomAttribute<JavaClassAttribute>();
                    if (a != null) classes[a.Name] = t;
                }
            }
        }

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                object a = args[i];
                if (a == null) { if (pt.IsValueType) return false; continue; }
                if (pt.IsInstanceOfType(a)) continue;
                if (a is AndroidJavaObject && pt.IsInstanceOfType(((AndroidJavaObject)a).instance)) continue;
                if (!(a is IConvertible) || !typeof(IConvertible).IsAssignableFrom(pt)) return false;
            }
            return true;
        }

        static object[] Args(ParameterInfo[] ps, object[] args)
        {
            var result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                object a = args[i];
                Type pt = ps[i].ParameterType;
                if (a is AndroidJavaObject && !pt.IsInstanceOfType(a)) a = ((AndroidJavaObject)a).instance;
                if (a != null && !pt.IsInstanceOfType(a)) a = System.Convert.ChangeType(a, pt, System.Globalization.CultureInfo.InvariantCulture);
                result[i] = a;
            }
            return result;
        }

        internal static object Construct(Type type, string className, object[] args)
        {
            foreach (ConstructorInfo c in type.GetConstructors())
                if (Fits(c.GetParameters(), args))
                {
                    try { return c.Invoke(Args(c.GetParameters(), args)); }
                    catch (TargetInvocationException ex) { throw AsJava(ex.InnerException); }
                }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className + " with " + args.Length + " arguments");
        }

        internal static object Invoke(Type type, object instance, string className, string methodName, object[] args, bool isStatic)
        {
            args = args ?? new object[0];
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            if (!isStatic && instance == null)
                throw new AndroidJavaException("java.lang.NullPointerException: " + className + "." + methodName + " called on a class");
            foreach (MethodInfo m in type.GetMethods(flags))
            {
                if (m.Name != methodName || !Fits(m.GetParameters(), args)) continue;
                try { return m.Invoke(isStatic ? null : instance, Args(m.GetParameters(), args)); }
                catch (TargetInvocationException ex) { throw AsJava(ex.InnerException); }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method " + methodName
                + " with " + args.Length + " arguments in class " + className);
        }

        static Exception AsJava(Exception inner)
        {
            if (inner is AndroidJavaException) return inner;
            return new AndroidJavaException(inner.GetType().Name + ": " + inner.Message, inner);
        }

        internal static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)AndroidJavaObject.Wrap(value);
            if (value == null) return default(T);
            if (value is T) return (T)value;
            return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
