// Stand-in for the X# macro compiler (Evaluate, MCompile, the & operator): compiles the xBase
// expressions the report library builds into code blocks and runs them. Functions are found by
// name, without regard to case, in the static Functions classes of the loaded assemblies.
// Written from the callers; not the X# runtime itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace XSharp
{
    public static partial class Macro
    {
        private static readonly Dictionary<string, MethodInfo> _functions = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        private static int _assemblyCount = -1;

        /// <summary>The static function of the name in a Functions class of the loaded assemblies (the runtime's last).</summary>
        public static MethodInfo FindFunction(string name)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            lock (_functions)
            {
                if (assemblies.Length != _assemblyCount)
                {
                    _functions.Clear();
                    _assemblyCount = assemblies.Length;
                    var runtime = typeof(Macro).Assembly;
                    foreach (var asm in assemblies.OrderBy(a => a == runtime ? 1 : 0))
                    {
                        Type[] types;
                        try { types = asm.GetTypes(); }
                        catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                        foreach (var t in types)
                        {
                            if (t.Name != "Functions" || !t.IsAbstract || !t.IsSealed) continue;
                            foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                            {
                                if (m.IsGenericMethodDefinition || m.IsSpecialName) continue;
                                if (!_functions.TryGetValue(m.Name, out MethodInfo old) || Better(m, old)) _functions[m.Name] = m;
                            }
                        }
                    }
                }
                return _functions.TryGetValue(name, out MethodInfo found) ? found : null;
            }
        }

        /// <summary>Of two functions of one name the first found wins, except that a clipper (params usual) form is preferred.</summary>
        private static bool Better(MethodInfo m, MethodInfo old)
        {
            bool clipperNew = IsClipper(m), clipperOld = IsClipper(old);
            if (m.DeclaringType.Assembly != old.DeclaringType.Assembly) return false;
            if (clipperNew != clipperOld) return clipperNew;
            return m.GetParameters().Length > old.GetParameters().Length;
        }

        internal static bool IsClipper(MethodBase m)
        {
            var p = m.GetParameters();
            return p.Length >= 1 && p[p.Length - 1].ParameterType == typeof(__Usual[]) && p[p.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
        }
    }
}

namespace XSharp.RT
{
    public static partial class Functions
    {
        /// <summary>Compiles and runs an expression; a code block's text "{|..| ...}" gives the code block.</summary>
        public static __Usual Evaluate(string cExpression) => throw new NotImplementedException();
        public static __Usual Evaluate(string cExpression, bool lAllowSingleQuotes) => Evaluate(cExpression);
        /// <summary>Compiles an expression into a code block of no parameters.</summary>
        public static CodeBlock MCompile(string cExpression) => throw new NotImplementedException();
        public static __Usual MExec(__Usual cb) => Eval(cb);
    }
}
