// Stand-in for Unity's Android bridge: AndroidJavaObject, AndroidJavaClass and AndroidJavaProxy.
// Java classes are C# stand-ins plugged in by name through AndroidJavaRegistry; calls on a class
// with no stand-in do nothing and return default.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Lets other stand-ins plug a Java class in by its name.</summary>
    public static class AndroidJavaRegistry
    {
        static readonly Dictionary<string, object> s_targets = new Dictionary<string, object>();
        /// <summary>target: an object whose methods are called by name, or a Type for static methods.</summary>
        public static void Register(string javaClassName, object target) { lock (s_targets) s_targets[javaClassName] = target; }
        internal static object Lookup(string javaClassName)
        {
            lock (s_targets) return javaClassName != null && s_targets.TryGetValue(javaClassName, out var t) ? t : null;
        }

        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        /// <summary>Calls the C# method of that name whose parameter count matches (and whose types fit best).</summary>
        internal static object CallByName(object target, string method, object[] args, bool mustExist)
        {
            args = args ?? new object[0];
            var type = target as Type ?? target.GetType();
            var inst = target is Type ? null : target;
            var candidates = type.GetMethods(Any).Where(m => m.Name == method && m.GetParameters().Length == args.Length && (inst != null || m.IsStatic)).ToList();
            var best = candidates.FirstOrDefault(m => Fits(m, args)) ?? candidates.FirstOrDefault();
            if (best == null)
            {
                if (mustExist) throw new Exception("No such proxy method: " + type.FullName + "." + method + "(" + args.Length + " arguments)");
                return null;
            }
            var ps = best.GetParameters();
            var conv = new object[args.Length];
            for (int i = 0; i < args.Length; i++) conv[i] = Convert(args[i], ps[i].ParameterType);
            try { return best.Invoke(best.IsStatic ? null : inst, conv); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); throw; }
        }
        static bool Fits(MethodInfo m, object[] args)
        {
            var ps = m.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                var pt = ps[i].ParameterType;
                if (args[i] == null) { if (pt.IsValueType && Nullable.GetUnderlyingType(pt) == null) return false; continue; }
                if (!pt.IsInstanceOfType(args[i]) && !(args[i] is AndroidJavaObject && pt.IsInstanceOfType(((AndroidJavaObject)args[i]).m_target))) return false;
            }
            return true;
        }
        internal static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (v is AndroidJavaObject ajo && ajo.m_target != null && t.IsInstanceOfType(ajo.m_target)) return ajo.m_target;
            if (t == typeof(AndroidJavaObject)) return new AndroidJavaObject(v);
            if (t == typeof(string)) return v.ToString();
            try { return System.Convert.ChangeType(v, t); } catch { return v; }
        }
        internal static T Result<T>(object r)
        {
            if (r == null) return default(T);
            if (r is T t) return t;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(r);
            try { return (T)System.Convert.ChangeType(r, typeof(T)); } catch { return default(T); }
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_className;
        internal object m_target;   // a registered stand-in, or a value wrapped for Java
        internal AndroidJavaObject(object wrapped) { m_target = wrapped; m_className = wrapped?.GetType().FullName; }
        /// <summary>Never throws: a class with no stand-in gives an object whose calls do nothing.</summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
            var t = AndroidJavaRegistry.Lookup(className);
            if (t is Type type && !(this is AndroidJavaClass))
            {
                try { m_target = Activator.CreateInstance(type, args?.Select(a => a is AndroidJavaObject j ? j.m_target ?? j : a).ToArray() ?? new object[0]); }
                catch { m_target = type; }
            }
            else m_target = t;
        }
        object Target { get { return m_target ?? AndroidJavaRegistry.Lookup(m_className); } }

        public void Call(string methodName, params object[] args) { var t = Target; if (t != null) AndroidJavaRegistry.CallByName(t, methodName, args, false); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            var t = Target;
            return t == null ? default(ReturnType) : AndroidJavaRegistry.Result<ReturnType>(AndroidJavaRegistry.CallByName(t, methodName, args, false));
        }
        public void CallStatic(string methodName, params object[] args) { var t = Target; if (t != null) AndroidJavaRegistry.CallByName(t, methodName, args, false); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            var t = Target;
            return t == null ? default(ReturnType) : AndroidJavaRegistry.Result<ReturnType>(AndroidJavaRegistry.CallByName(t, methodName, args, false));
        }
        /// <summary>
        /// Get and GetStatic share one lookup here: a field, else a property, static or instance,
        /// and default when neither exists. Unity's versions read only instance or only static Java
        /// fields and throw for a missing one.
        /// </summary>
        public FieldType Get<FieldType>(string fieldName) { return GetMember<FieldType>(fieldName); }
        public FieldType GetStatic<FieldType>(string fieldName) { return GetMember<FieldType>(fieldName); }
        public void Set<FieldType>(string fieldName, FieldType val) { SetMember(fieldName, val); }
        public void SetStatic<FieldType>(string fieldName, FieldType val) { SetMember(fieldName, val); }
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        T GetMember<T>(string name)
        {
            var t = Target; if (t == null) return default(T);
            var type = t as Type ?? t.GetType(); var inst = t is Type ? null : t;
            var f = type.GetField(name, Any); if (f != null) return AndroidJavaRegistry.Result<T>(f.GetValue(f.IsStatic ? null : inst));
            var p = type.GetProperty(name, Any); if (p != null) return AndroidJavaRegistry.Result<T>(p.GetValue(p.GetGetMethod(true).IsStatic ? null : inst));
            return default(T);
        }
        void SetMember(string name, object val)
        {
            var t = Target; if (t == null) return;
            var type = t as Type ?? t.GetType(); var inst = t is Type ? null : t;
            var f = type.GetField(name, Any); if (f != null) { f.SetValue(f.IsStatic ? null : inst, AndroidJavaRegistry.Convert(val, f.FieldType)); return; }
            var p = type.GetProperty(name, Any); if (p != null) p.SetValue(p.GetSetMethod(true).IsStatic ? null : inst, AndroidJavaRegistry.Convert(val, p.PropertyType));
        }
        /// <summary>
        /// Both give IntPtr.Zero in this stub, where Unity returns the JNI reference of the object
        /// or class.
        /// </summary>
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        /// <summary>
        /// Does nothing here; Unity releases the object's JNI global reference.
        /// </summary>
        public void Dispose() { }
        public override string ToString() { return m_target?.ToString() ?? m_className ?? ""; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>A C# object standing for a Java interface: Invoke calls its method of that name, as Java's dynamic proxy would.</summary>
    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;
        public AndroidJavaProxy(string javaInterface) : this(new AndroidJavaClass(javaInterface)) { }
        public AndroidJavaProxy(AndroidJavaClass javaInterface) { this.javaInterface = javaInterface; }
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var r = AndroidJavaRegistry.CallByName(this, methodName, args, true);
            return r == null ? null : r as AndroidJavaObject ?? new AndroidJavaObject(r);
        }
        public virtual AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] javaArgs)
        {
            return Invoke(methodName, javaArgs?.Select(a => a?.m_target ?? (object)a).ToArray());
        }
        public virtual bool equals(AndroidJavaObject obj) { return obj != null && ReferenceEquals(obj.m_target, this); }
        public virtual int hashCode() { return GetHashCode(); }
        public virtual string toString() { return ToString() + " <c# proxy java object>"; }
    }

    /// <summary>
    /// Both are empty here, while Unity attaches the calling thread to the Java VM or detaches it.
    /// </summary>
    public static class AndroidJNI { public static void AttachCurrentThread() { } public static void DetachCurrentThread() { } }
}
