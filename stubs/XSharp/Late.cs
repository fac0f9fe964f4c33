// Stand-in for the X# late binding (Send, IVarGet, IVarPut, CreateInstance) and OleAutoObject:
// members are found by name at run time without regard to case; a COM ProgID is served by the
// class of the program whose ProgId attribute or full name fits it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace XSharp
{
    public static class Late
    {
        private const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy;

        /// <summary>Arguments of a late-bound call as usuals; one usual array passed alone is the list itself.</summary>
        public static __Usual[] Args(object[] args)
        {
            if (args == null) return new __Usual[] { __Usual._NIL };
            if (args.Length == 1 && args[0] is __Usual[] list) return list;
            return Array.ConvertAll(args, a => a is __Usual u ? u : new __Usual(a));
        }

        public static __Usual Call(object target, string name, __Usual[] args)
        {
            if (target == null) throw new Error("Send", "No exported method " + name + " on NIL");
            args = args ?? new __Usual[0];
            target = Unwrap(target);
            Type t = target.GetType();
            var methods = t.GetMethods(Flags).Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
            if (methods.Count == 0)
            {
                // Assign/Access pairs: a property or field reached as a method with no arguments.
                if (args.Length == 0 && HasMember(target, name)) return Get(target, name);
                if (target is INoIVarGet dyn) return dyn.NoMethod(name, args);
                throw new Error("Send", "No exported method " + name + " in class " + t.Name);
            }
            MethodInfo best = methods.FirstOrDefault(m => IsClipper(m))
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == args.Length)
                ?? methods.OrderByDescending(m => m.GetParameters().Length).First();
            return Invoke(best, target, args);
        }

        private static bool IsClipper(MethodBase m)
        {
            var p = m.GetParameters();
            return p.Length == 1 && p[0].ParameterType == typeof(__Usual[]);
        }

        internal static __Usual Invoke(MethodBase m, object target, __Usual[] args)
        {
            object[] call = BuildArgs(m.GetParameters(), args);
            object r;
            try
            {
                r = m is ConstructorInfo ci ? ci.Invoke(call) : m.Invoke(target, call);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            // Arguments passed by reference go back into the caller's array.
            var pars = m.GetParameters();
            for (int i = 0; i < pars.Length && i < args.Length; i++)
                if (pars[i].ParameterType.IsByRef) args[i] = new __Usual(call[i]);
            if (m is MethodInfo mi && mi.ReturnType == typeof(void)) return __Usual._NIL;
            return r is __Usual u ? u : new __Usual(r);
        }

        private static object[] BuildArgs(ParameterInfo[] pars, __Usual[] args)
        {
            if (pars.Length == 1 && pars[0].ParameterType == typeof(__Usual[]))
                return new object[] { args };
            var call = new object[pars.Length];
            for (int i = 0; i < pars.Length; i++)
            {
                Type pt = pars[i].ParameterType;
                if (pt.IsByRef) pt = pt.GetElementType();
                if (i < args.Length) call[i] = ToType(args[i], pt);
                else if (pars[i].HasDefaultValue) call[i] = pars[i].DefaultValue;
                else call[i] = pt == typeof(__Usual) ? (object)__Usual._NIL : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
            }
            return call;
        }

        public static object ToType(__Usual u, Type t)
        {
            if (t == typeof(__Usual)) return u;
            if (t == typeof(object)) return __Usual.ToObject(u);
            if (t == typeof(string)) return (string)u;
            if (t == typeof(bool)) return (bool)u;
            if (t == typeof(int)) return (int)u;
            if (t == typeof(uint)) return (uint)u;
            if (t == typeof(long)) return (long)u;
            if (t == typeof(double)) return (double)u;
            if (t == typeof(decimal)) return (decimal)u;
            if (t == typeof(__Float)) return (__Float)u;
            if (t == typeof(__Date)) return (__Date)u;
            if (t == typeof(__Symbol)) return (__Symbol)u;
            if (t == typeof(__Array)) return (__Array)u;
            object v = __Usual.ToObject(u);
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The property or field of the name, the nearest class's first.</summary>
        private static MemberInfo FindMember(Type t, string name)
        {
            for (Type x = t; x != null; x = x.BaseType)
            {
                var p = x.GetProperties(Flags | BindingFlags.DeclaredOnly).FirstOrDefault(pi => string.Equals(pi.Name, name, StringComparison.OrdinalIgnoreCase) && pi.GetIndexParameters().Length == 0);
                if (p != null) return p;
                var f = x.GetFields(Flags | BindingFlags.DeclaredOnly).FirstOrDefault(fi => string.Equals(fi.Name, name, StringComparison.OrdinalIgnoreCase));
                if (f != null) return f;
            }
            return null;
        }

        public static bool HasMember(object target, string name) => target != null && FindMember(Unwrap(target).GetType(), name) != null;
        public static bool HasMethod(object target, string name) => target != null && Unwrap(target).GetType().GetMethods(Flags).Any(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Late-bound sends, gets and puts on an OleAutoObject reach the .NET object behind it by
        /// reflection. In X#, these go to the COM server through IDispatch instead.
        /// </summary>
        private static object Unwrap(object target) => target is OleAutoObject ole && ole.Target != null ? ole.Target : target;

        public static __Usual Get(object target, string name)
        {
            if (target == null) throw new Error("IVarGet", "No exported variable " + name + " on NIL");
            // fInit belongs to the OLE client itself, not to the server it stands for.
            if (target is OleAutoObject o && string.Equals(name, "fInit", StringComparison.OrdinalIgnoreCase)) return o.fInit;
            target = Unwrap(target);
            MemberInfo m = FindMember(target.GetType(), name);
            object v;
            if (m is PropertyInfo p) v = p.GetValue(target);
            else if (m is FieldInfo f) v = f.GetValue(target);
            else
            {
                // An access written as a method with no arguments.
                var mi = target.GetType().GetMethods(Flags).FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase) && (x.GetParameters().Length == 0 || IsClipper(x)));
                if (mi != null) return Invoke(mi, target, new __Usual[0]);
                if (target is INoIVarGet dyn) return dyn.NoIVarGet(name);
                throw new Error("IVarGet", "No exported variable " + name + " in class " + target.GetType().Name);
            }
            return v is __Usual u ? u : new __Usual(v);
        }

        public static void Put(object target, string name, __Usual value)
        {
            if (target == null) throw new Error("IVarPut", "No exported variable " + name + " on NIL");
            target = Unwrap(target);
            MemberInfo m = FindMember(target.GetType(), name);
            if (m is PropertyInfo p && p.CanWrite) p.SetValue(target, ToType(value, p.PropertyType));
            else if (m is FieldInfo f) f.SetValue(target, ToType(value, f.FieldType));
            else if (target is INoIVarGet dyn) dyn.NoIVarPut(name, value);
            else throw new Error("IVarPut", "No exported variable " + name + " in class " + target.GetType().Name);
        }

        public static bool IsOfClass(Type t, string className)
        {
            for (Type x = t; x != null; x = x.BaseType)
                if (string.Equals(x.Name, className, StringComparison.OrdinalIgnoreCase) || string.Equals(x.FullName, className, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>Finds a class by name, full name or ProgId in the loaded assemblies.</summary>
        public static Type FindClass(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Type found = null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (var t in types)
                {
                    var prog = t.GetCustomAttributes(typeof(System.Runtime.InteropServices.ProgIdAttribute), false);
                    if (prog.Length > 0 && string.Equals(((System.Runtime.InteropServices.ProgIdAttribute)prog[0]).Value, name, StringComparison.OrdinalIgnoreCase))
                        return t;
                    if (found == null && (string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)
                        || (name.IndexOf('.') < 0 && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase) && !t.IsNested)))
                        found = t;
                }
            }
            return found;
        }

        public static __Usual Create(string className, __Usual[] args)
        {
            Type t = FindClass(className) ?? throw new Error("CreateInstance", "Class not found: " + className);
            args = args ?? new __Usual[0];
            var ctors = t.GetConstructors();
            var ctor = ctors.FirstOrDefault(c => IsClipper(c)) ?? ctors.FirstOrDefault(c => c.GetParameters().Length == args.Length) ?? ctors.OrderBy(c => c.GetParameters().Length).First();
            return Invoke(ctor, null, args);
        }
    }

    /// <summary>Implemented by objects that answer unknown members themselves (VO's NoIVarGet/NoMethod).</summary>
    public interface INoIVarGet
    {
        __Usual NoIVarGet(string name);
        void NoIVarPut(string name, __Usual value);
        __Usual NoMethod(string name, __Usual[] args);
    }

    /// <summary>VO's OLE automation client. The COM server is the class whose ProgId attribute or full name fits.</summary>
    public class OleAutoObject : INoIVarGet
    {
        public object Target { get; private set; }
        public bool fInit { get; private set; }
        public string ProgId { get; }

        /// <summary>
        /// The ProgID is resolved to a .NET class in the loaded assemblies, or in the DLLs beside
        /// the program, and that class is created directly with Activator. The X# OleAutoObject
        /// instead creates the COM server registered under the ProgID and talks to it through COM
        /// automation, so this stub never reads the registry. An unknown ProgID leaves Target null
        /// and fInit false.
        /// </summary>
        public OleAutoObject(params __Usual[] args)
        {
            ProgId = args != null && args.Length > 0 ? (string)args[0] : "";
            Type t = Server(ProgId);
            if (t != null)
            {
                try
                {
                    Target = Activator.CreateInstance(t);
                    fInit = true;
                }
                catch (TargetInvocationException)
                {
                    fInit = false;
                }
            }
        }

        private static bool _serveryNacitane;

        /// <summary>
        /// The class of a ProgID. The COM servers are the assemblies installed beside the program:
        /// the first time a ProgID is not found among the loaded assemblies, they are all loaded.
        /// </summary>
        private static Type Server(string progId)
        {
            Type t = Late.FindClass(progId);
            if (t != null || _serveryNacitane) return t;
            _serveryNacitane = true;
            foreach (string c in System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                try { Assembly.LoadFrom(c); }
                catch (Exception e) when (e is BadImageFormatException || e is System.IO.FileLoadException) { }
            return Late.FindClass(progId);
        }

        public __Usual NoIVarGet(string name) => throw new Error("OleAutoObject", "No property " + name + " on " + ProgId);
        public void NoIVarPut(string name, __Usual value) => throw new Error("OleAutoObject", "No property " + name + " on " + ProgId);
        public __Usual NoMethod(string name, __Usual[] args) => throw new Error("OleAutoObject", "No method " + name + " on " + ProgId);
    }

    /// <summary>The runtime error object.</summary>
    public class Error : Exception
    {
        public string Description { get; set; }
        public uint Gencode { get; set; }
        public uint SubCode { get; set; }
        public string SubSystem { get; set; }
        public string SubCodeText { get; set; }
        public string Operation { get; set; }
        public string Arg { get; set; }
        public uint ArgNum { get; set; }
        public uint OSCode { get; set; }
        public Error() : base("Error") { }
        public Error(string funcSym, string description) : base(description) { Description = description; }
        public Error(Exception inner) : base(inner?.Message, inner) { Description = inner?.Message; }
        public override string Message => Description ?? base.Message;
        /// <summary>An exception of .NET as a runtime error.</summary>
        public static Error WrapRawException(Exception e) => e as Error ?? new Error(e);
        public static implicit operator __Usual(Error e) => new __Usual(e);
    }
}
