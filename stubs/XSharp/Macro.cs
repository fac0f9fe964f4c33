// Stand-in for the X# macro compiler (Evaluate, the & operator): compiles the xBase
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
        public static __Usual Evaluate(string cExpression) => Macro.Compile(cExpression)(null);
    }
}

namespace XSharp
{
    using System.Globalization;
    using System.Text;

    /// <summary>A code block compiled by the macro compiler.</summary>
    public sealed class MacroCodeBlock : CodeBlock
    {
        private readonly Func<__Usual[], __Usual> _run;

        internal MacroCodeBlock(Func<__Usual[], __Usual> run, string source) : base(run, source)
        {
            _run = run;
        }

        public override __Usual Eval(params __Usual[] args) => _run(args ?? new __Usual[0]);
    }

    public static partial class Macro
    {
        /// <summary>The parameters of the code blocks around a point of the expression, innermost first.</summary>
        private sealed class Frame
        {
            public readonly List<string> Names;
            public readonly Frame Outer;
            public Frame(List<string> names, Frame outer) { Names = names; Outer = outer; }
        }

        /// <summary>The values of the code blocks' parameters while a block runs.</summary>
        private sealed class Env
        {
            public readonly __Usual[] Values;
            public readonly Env Outer;
            public Env(__Usual[] values, Env outer) { Values = values; Outer = outer; }
        }

        private delegate __Usual Node(Env env);

        private enum T { Number, String, Date, Ident, Op, End }

        private struct Token
        {
            public T Kind;
            public string Text;
            public __Usual Value;
            public int Pos;
        }

        private static readonly Dictionary<string, Func<__Usual[], __Usual>> _cache = new Dictionary<string, Func<__Usual[], __Usual>>();

        /// <summary>Compiles an expression (or list of them) into a function giving the value of the last.</summary>
        internal static Func<__Usual[], __Usual> Compile(string source)
        {
            source = source ?? "";
            lock (_cache)
            {
                if (_cache.TryGetValue(source, out var hit)) return hit;
            }
            var p = new Parser(source);
            Node n = p.ParseList(null);
            p.Expect(T.End, null);
            Func<__Usual[], __Usual> f = args => n(null);
            lock (_cache) _cache[source] = f;
            return f;
        }

        /// <summary>A code block of the expression: "{|a| ...}" as written, other text as a block of no parameters.</summary>
        internal static ICodeblock CompileBlock(string source)
        {
            string s = (source ?? "").Trim();
            if (s.StartsWith("{", StringComparison.Ordinal) && s.Substring(1).TrimStart().StartsWith("|", StringComparison.Ordinal))
                return (ICodeblock)__Usual.ToObject(Compile(s)(null));
            var f = Compile(s);
            return new MacroCodeBlock(args => f(args), "{|| " + s + " }");
        }

        private static Error SyntaxError(string source, int pos, string what)
        {
            return new Error("MACROCOMPILER", "Syntax error: " + what + " at " + (pos + 1) + " in: " + source) { Gencode = 7, SubSystem = "MACRO" };
        }

        private sealed class Parser
        {
            private readonly string _src;
            private readonly List<Token> _tokens = new List<Token>();
            private int _i;

            public Parser(string src)
            {
                _src = src;
                Lex();
            }

            private Token Peek => _tokens[_i];
            private Token Next() => _tokens[_i++];
            private bool IsOp(string op) => Peek.Kind == T.Op && string.Equals(Peek.Text, op, StringComparison.OrdinalIgnoreCase);
            private bool Accept(string op)
            {
                if (!IsOp(op)) return false;
                _i++;
                return true;
            }

            public void Expect(T kind, string op)
            {
                if (Peek.Kind == kind && (op == null || string.Equals(Peek.Text, op, StringComparison.OrdinalIgnoreCase))) { _i++; return; }
                throw SyntaxError(_src, Peek.Pos, "expected " + (op ?? kind.ToString()) + ", found " + (Peek.Kind == T.End ? "end" : "'" + Peek.Text + "'"));
            }

            // ---------- lexer ----------
            private static readonly string[] Ops = { ".AND.", ".OR.", ".NOT.", "->", ":=", "==", "!=", "<>", "<=", ">=", "**", "+=", "-=", "++", "--",
                "+", "-", "*", "/", "%", "^", "=", "<", ">", "#", "$", "!", "(", ")", "{", "}", "[", "]", ",", "|", ":", "@", "&" };

            private void Lex()
            {
                string s = _src;
                int i = 0;
                bool operand = false;   // the last token ends an operand (so '[' indexes)
                while (true)
                {
                    while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                    if (i >= s.Length) break;
                    char c = s[i];
                    int start = i;
                    if (c == '"' || c == '\'' || (c == '[' && !operand))
                    {
                        char close = c == '[' ? ']' : c;
                        int end = s.IndexOf(close, i + 1);
                        if (end < 0) throw SyntaxError(_src, i, "unterminated string");
                        Add(T.String, s.Substring(i, end - i + 1), s.Substring(i + 1, end - i - 1), start);
                        i = end + 1;
                        operand = true;
                        continue;
                    }
                    if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                    {
                        // a date yyyy.mm.dd, 0dyyyymmdd, or a number
                        var date = System.Text.RegularExpressions.Regex.Match(s.Substring(i), @"^(\d{4})\.(\d{1,2})\.(\d{1,2})(?![\d.])");
                        if (date.Success)
                        {
                            Add(T.Date, date.Value, RT.Functions.ConDate(uint.Parse(date.Groups[1].Value), uint.Parse(date.Groups[2].Value), uint.Parse(date.Groups[3].Value)), start);
                            i += date.Length;
                            operand = true;
                            continue;
                        }
                        var d0 = System.Text.RegularExpressions.Regex.Match(s.Substring(i), @"^0[dD](\d{4})(\d{2})(\d{2})");
                        if (d0.Success)
                        {
                            Add(T.Date, d0.Value, RT.Functions.ConDate(uint.Parse(d0.Groups[1].Value), uint.Parse(d0.Groups[2].Value), uint.Parse(d0.Groups[3].Value)), start);
                            i += d0.Length;
                            operand = true;
                            continue;
                        }
                        var hex = System.Text.RegularExpressions.Regex.Match(s.Substring(i), @"^0[xX][0-9A-Fa-f]+");
                        if (hex.Success)
                        {
                            Add(T.Number, hex.Value, (__Usual)long.Parse(hex.Value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture), start);
                            i += hex.Length;
                            operand = true;
                            continue;
                        }
                        int j = i;
                        while (j < s.Length && char.IsDigit(s[j])) j++;
                        int decimals = -1;
                        if (j < s.Length && s[j] == '.' && j + 1 < s.Length && char.IsDigit(s[j + 1]))
                        {
                            int k = j + 1;
                            while (k < s.Length && char.IsDigit(s[k])) k++;
                            decimals = k - j - 1;
                            j = k;
                        }
                        string text = s.Substring(i, j - i);
                        __Usual v;
                        if (decimals < 0 && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) v = l;
                        else v = new __Float(double.Parse(text, CultureInfo.InvariantCulture), 0, Math.Max(0, decimals));
                        Add(T.Number, text, v, start);
                        i = j;
                        operand = true;
                        continue;
                    }
                    if (char.IsLetter(c) || c == '_')
                    {
                        int j = i;
                        while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_')) j++;
                        Add(T.Ident, s.Substring(i, j - i), __Usual._NIL, start);
                        i = j;
                        operand = true;
                        continue;
                    }
                    if (c == '.')
                    {
                        // .T. .F. .Y. .N. and the logical operators
                        var m = System.Text.RegularExpressions.Regex.Match(s.Substring(i), @"^\.(T|F|Y|N|AND|OR|NOT)\.", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (m.Success)
                        {
                            string w = m.Groups[1].Value.ToUpperInvariant();
                            if (w.Length == 1) { Add(T.Ident, w == "T" || w == "Y" ? "TRUE" : "FALSE", __Usual._NIL, start); operand = true; }
                            else { Add(T.Op, "." + w + ".", __Usual._NIL, start); operand = false; }
                            i += m.Length;
                            continue;
                        }
                    }
                    string op = Ops.FirstOrDefault(o => string.Compare(s, i, o, 0, o.Length, StringComparison.OrdinalIgnoreCase) == 0);
                    if (op == null) throw SyntaxError(_src, i, "unexpected '" + c + "'");
                    Add(T.Op, op.ToUpperInvariant(), __Usual._NIL, start);
                    i += op.Length;
                    operand = op == ")" || op == "]" || op == "}";
                }
                Add(T.End, "", __Usual._NIL, s.Length);
            }

            private void Add(T kind, string text, __Usual value, int pos) => _tokens.Add(new Token { Kind = kind, Text = text, Value = value, Pos = pos });

            // ---------- parser ----------
            /// <summary>expr, expr, ...: the value of the last.</summary>
            public Node ParseList(Frame frame)
            {
                var list = new List<Node> { ParseExpr(frame) };
                while (Accept(",")) list.Add(ParseExpr(frame));
                if (list.Count == 1) return list[0];
                var arr = list.ToArray();
                return env =>
                {
                    __Usual r = __Usual._NIL;
                    foreach (var n in arr) r = n(env);
                    return r;
                };
            }

            private Node ParseExpr(Frame frame)
            {
                int mark = _i;
                Node left = ParseOr(frame);
                if (IsOp(":=") || IsOp("+=") || IsOp("-="))
                {
                    string op = Next().Text;
                    Node value = ParseExpr(frame);
                    _i = mark;
                    Action<Env, __Usual> assign = ParseTarget(frame);
                    Node read = left;
                    // step over the target again up to the operator and its value
                    while (!(Peek.Kind == T.Op && Peek.Text == op)) _i++;
                    _i++;
                    ParseExpr(frame);
                    return env =>
                    {
                        __Usual v = value(env);
                        if (op == "+=") v = read(env) + v;
                        else if (op == "-=") v = read(env) - v;
                        assign(env, v);
                        return v;
                    };
                }
                return left;
            }

            /// <summary>The target of an assignment: a block parameter, a field or ALIAS->FIELD.</summary>
            private Action<Env, __Usual> ParseTarget(Frame frame)
            {
                Token t = Next();
                if (t.Kind != T.Ident) throw SyntaxError(_src, t.Pos, "cannot assign");
                if (Accept("->"))
                {
                    Token f = Next();
                    string alias = t.Text, field = f.Text;
                    return (env, v) => WithAlias(alias, () => RT.Functions.FieldPut(FieldNumber(field), v));
                }
                if (FindParam(frame, t.Text, out int depth, out int index))
                    return (env, v) => { Env e = env; for (int d = 0; d < depth; d++) e = e.Outer; if (index < e.Values.Length) e.Values[index] = v; };
                string name = t.Text;
                return (env, v) => RT.Functions.FieldPut(FieldNumber(name), v);
            }

            private Node ParseOr(Frame frame)
            {
                Node left = ParseAnd(frame);
                while (Accept(".OR."))
                {
                    Node l = left, r = ParseAnd(frame);
                    left = env => (bool)l(env) || (bool)r(env);
                }
                return left;
            }

            private Node ParseAnd(Frame frame)
            {
                Node left = ParseNot(frame);
                while (Accept(".AND."))
                {
                    Node l = left, r = ParseNot(frame);
                    left = env => (bool)l(env) && (bool)r(env);
                }
                return left;
            }

            private Node ParseNot(Frame frame)
            {
                if (Accept(".NOT.") || Accept("!"))
                {
                    Node n = ParseNot(frame);
                    return env => !(bool)n(env);
                }
                return ParseCompare(frame);
            }

            private Node ParseCompare(Frame frame)
            {
                Node left = ParseAdd(frame);
                while (Peek.Kind == T.Op && (Peek.Text == "=" || Peek.Text == "==" || Peek.Text == "!=" || Peek.Text == "<>" || Peek.Text == "#"
                    || Peek.Text == "<" || Peek.Text == ">" || Peek.Text == "<=" || Peek.Text == ">=" || Peek.Text == "$"))
                {
                    string op = Next().Text;
                    Node l = left, r = ParseAdd(frame);
                    switch (op)
                    {
                        case "=": left = env => __Usual.__InexactEquals(l(env), r(env)); break;
                        case "==": left = env => ExactEquals(l(env), r(env)); break;
                        case "$": left = env => Core.Functions.Instr((string)l(env), (string)r(env)); break;
                        case "<": left = env => __Usual.Compare(l(env), r(env)) < 0; break;
                        case ">": left = env => __Usual.Compare(l(env), r(env)) > 0; break;
                        case "<=": left = env => __Usual.Compare(l(env), r(env)) <= 0; break;
                        case ">=": left = env => __Usual.Compare(l(env), r(env)) >= 0; break;
                        default: left = env => !__Usual.__InexactEquals(l(env), r(env)); break;
                    }
                }
                return left;
            }

            private Node ParseAdd(Frame frame)
            {
                Node left = ParseMul(frame);
                while (IsOp("+") || IsOp("-"))
                {
                    string op = Next().Text;
                    Node l = left, r = ParseMul(frame);
                    left = op == "+" ? (Node)(env => l(env) + r(env)) : (env => l(env) - r(env));
                }
                return left;
            }

            private Node ParseMul(Frame frame)
            {
                Node left = ParsePower(frame);
                while (IsOp("*") || IsOp("/") || IsOp("%"))
                {
                    string op = Next().Text;
                    Node l = left, r = ParsePower(frame);
                    if (op == "*") left = env => l(env) * r(env);
                    else if (op == "/") left = env => l(env) / r(env);
                    else left = env => l(env) % r(env);
                }
                return left;
            }

            private Node ParsePower(Frame frame)
            {
                Node left = ParseUnary(frame);
                if (IsOp("**") || IsOp("^"))
                {
                    Next();
                    Node l = left, r = ParsePower(frame);
                    return env => new __Float(Math.Pow((double)l(env), (double)r(env)));
                }
                return left;
            }

            private Node ParseUnary(Frame frame)
            {
                if (Accept("-"))
                {
                    Node n = ParseUnary(frame);
                    return env => -n(env);
                }
                if (Accept("+")) return ParseUnary(frame);
                if (Accept("!") || Accept(".NOT."))
                {
                    Node n = ParseUnary(frame);
                    return env => !(bool)n(env);
                }
                return ParsePostfix(frame);
            }

            private Node ParsePostfix(Frame frame)
            {
                Node n = ParsePrimary(frame);
                while (true)
                {
                    if (Accept("["))
                    {
                        Node target = n;
                        var indexes = new List<Node> { ParseExpr(frame) };
                        while (Accept(",")) indexes.Add(ParseExpr(frame));
                        Expect(T.Op, "]");
                        var ix = indexes.ToArray();
                        n = env =>
                        {
                            __Usual v = target(env);
                            foreach (var i in ix) v = v[(int)i(env) - 1];
                            return v;
                        };
                        continue;
                    }
                    if (Accept(":"))
                    {
                        Token m = Next();
                        if (m.Kind != T.Ident) throw SyntaxError(_src, m.Pos, "expected a member name");
                        Node target = n;
                        string name = m.Text;
                        if (Accept("("))
                        {
                            var args = ParseArgs(frame);
                            n = env => Late.Call(__Usual.ToObject(target(env)), name, args.Select(a => a(env)).ToArray());
                        }
                        else n = env => Late.Get(__Usual.ToObject(target(env)), name);
                        continue;
                    }
                    return n;
                }
            }

            private Node[] ParseArgs(Frame frame)
            {
                var args = new List<Node>();
                if (Accept(")")) return args.ToArray();
                while (true)
                {
                    if (IsOp(",") || IsOp(")")) args.Add(env => __Usual._NIL);
                    else args.Add(ParseExpr(frame));
                    if (Accept(",")) continue;
                    Expect(T.Op, ")");
                    return args.ToArray();
                }
            }

            private Node ParsePrimary(Frame frame)
            {
                Token t = Next();
                switch (t.Kind)
                {
                    case T.Number:
                    case T.String:
                    case T.Date:
                        {
                            __Usual v = t.Value;
                            return env => v;
                        }
                    case T.Ident:
                        return ParseName(t, frame);
                    case T.Op:
                        if (t.Text == "(")
                        {
                            Node inner = ParseList(frame);
                            Expect(T.Op, ")");
                            if (Peek.Kind == T.Op && Peek.Text == "->")
                            {
                                // (alias expression)->field
                                _i++;
                                Token f = Next();
                                string field = f.Text;
                                return env => WithAlias(inner(env), () => RT.Functions.FieldGet(FieldNumber(field)));
                            }
                            return inner;
                        }
                        if (t.Text == "{") return ParseBrace(frame);
                        if (t.Text == "#")
                        {
                            Token sym = Next();
                            __Usual v = new __Symbol(sym.Text);
                            return env => v;
                        }
                        if (t.Text == "&")
                        {
                            // &name: the text of the variable compiled and run
                            Node inner = ParsePrimary(frame);
                            return env => RT.Functions.Evaluate((string)inner(env));
                        }
                        // The @ (by reference) mark is dropped here and the operand is passed by
                        // value, so a called function cannot write back to it, unlike X#, where @
                        // passes the variable by reference.
                        if (t.Text == "@") return ParsePrimary(frame);
                        break;
                }
                throw SyntaxError(_src, t.Pos, t.Kind == T.End ? "unexpected end" : "unexpected '" + t.Text + "'");
            }

            /// <summary>{|params| list} a code block, {a, b} an array, {} an empty array.</summary>
            private Node ParseBrace(Frame frame)
            {
                int start = _tokens[_i - 1].Pos;
                if (Accept("|") || IsOp("||"))
                {
                    var names = new List<string>();
                    if (!Accept("|"))
                    {
                        while (true)
                        {
                            Token p = Next();
                            if (p.Kind != T.Ident) throw SyntaxError(_src, p.Pos, "expected a parameter");
                            names.Add(p.Text);
                            if (Accept(",")) continue;
                            Expect(T.Op, "|");
                            break;
                        }
                    }
                    var inner = new Frame(names, frame);
                    Node body = IsOp("}") ? (env => __Usual._NIL) : ParseList(inner);
                    Expect(T.Op, "}");
                    int end = _tokens[_i - 1].Pos;
                    string source = _src.Substring(start, end - start + 1);
                    int count = names.Count;
                    return env => new MacroCodeBlock(args =>
                    {
                        var values = new __Usual[Math.Max(count, args.Length)];
                        Array.Copy(args, values, args.Length);
                        return body(new Env(values, env));
                    }, source);
                }
                var items = new List<Node>();
                if (!Accept("}"))
                {
                    while (true)
                    {
                        items.Add(IsOp(",") || IsOp("}") ? (env => __Usual._NIL) : ParseExpr(frame));
                        if (Accept(",")) continue;
                        Expect(T.Op, "}");
                        break;
                    }
                }
                var arr = items.ToArray();
                return env => new __Array(arr.Select(n => n(env)).ToArray());
            }

            private Node ParseName(Token t, Frame frame)
            {
                string name = t.Text;
                string upper = name.ToUpperInvariant();
                if (IsOp("("))
                {
                    _i++;
                    if (upper == "IIF" || upper == "IF")
                    {
                        var a = ParseArgs(frame);
                        if (a.Length < 2) throw SyntaxError(_src, t.Pos, "IIF needs its arguments");
                        Node c = a[0], x = a[1], y = a.Length > 2 ? a[2] : (env => __Usual._NIL);
                        return env => (bool)c(env) ? x(env) : y(env);
                    }
                    if (upper == "EVAL")
                    {
                        var a = ParseArgs(frame);
                        return env =>
                        {
                            var block = __Usual.ToObject(a[0](env)) as ICodeblock;
                            if (block == null) throw new Error("EVAL", "Not a code block") { Gencode = 33 };
                            return block.Eval(a.Skip(1).Select(n => n(env)).ToArray());
                        };
                    }
                    var args = ParseArgs(frame);
                    return CallNode(name, args, t.Pos);
                }
                if (IsOp("->"))
                {
                    _i++;
                    if (Accept("("))
                    {
                        // ALIAS->(expression): the expression run in the alias's area
                        Node inner = ParseList(frame);
                        Expect(T.Op, ")");
                        if (upper == "FIELD" || upper == "_FIELD") return inner;
                        return env => WithAlias(name, () => inner(env));
                    }
                    Token f = Next();
                    if (f.Kind != T.Ident) throw SyntaxError(_src, f.Pos, "expected a field name");
                    string field = f.Text;
                    if (upper == "FIELD" || upper == "_FIELD") return env => RT.Functions.FieldGet(FieldNumber(field));
                    return env => WithAlias(name, () => RT.Functions.FieldGet(FieldNumber(field)));
                }
                if (upper == "NIL") return env => __Usual._NIL;
                if (upper == "TRUE") return env => true;
                if (upper == "FALSE") return env => false;
                if (upper == "SELF" || upper == "NULL_OBJECT") return env => __Usual._NIL;
                if (FindParam(frame, name, out int depth, out int index))
                {
                    return env =>
                    {
                        Env e = env;
                        for (int d = 0; d < depth; d++) e = e.Outer;
                        return index < e.Values.Length ? e.Values[index] : __Usual._NIL;
                    };
                }
                // In this stub, a name that is not a literal word or a block parameter is read
                // only as a field of the selected area, and it is an error when there is no such
                // field. The X# macro compiler also looks such names up as memory variables.
                return env => RT.Functions.FieldGet(FieldNumber(name));
            }

            private static bool FindParam(Frame frame, string name, out int depth, out int index)
            {
                depth = 0;
                for (Frame f = frame; f != null; f = f.Outer, depth++)
                {
                    index = f.Names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                    if (index >= 0) return true;
                }
                index = -1;
                return false;
            }

            private Node CallNode(string name, Node[] args, int pos)
            {
                List<MethodInfo> overloads = null;
                return env =>
                {
                    if (overloads == null)
                    {
                        overloads = Overloads(name);
                        if (overloads.Count == 0) throw new Error("MACROCOMPILER", "Undefined function: " + name) { Gencode = 12, SubSystem = "MACRO", Operation = name };
                    }
                    var values = args.Select(a => a(env)).ToArray();
                    return CallFunction(overloads, values);
                };
            }
        }

        private static bool ExactEquals(__Usual a, __Usual b)
        {
            if (a.IsString && b.IsString) return string.Equals((string)a, (string)b, StringComparison.Ordinal);
            return a == b;
        }

        /// <summary>The number of a field of the selected area; an error when it has no such field.</summary>
        private static uint FieldNumber(string name)
        {
            uint n = RT.Functions.FieldPos(name);
            if (n == 0) throw new Error("MACROCOMPILER", "Variable does not exist: " + name) { Gencode = 14, SubSystem = "MACRO", Operation = name };
            return n;
        }

        private static __Usual WithAlias(__Usual alias, Func<__Usual> f)
        {
            uint area = alias.IsNumeric ? (uint)alias : RT.Functions.Select(alias);
            if (area == 0) throw new Error("MACROCOMPILER", "Alias does not exist: " + (string)alias) { Gencode = 15, SubSystem = "MACRO" };
            return RT.Functions.__AreaEval(area, f);
        }

        private static readonly Dictionary<string, List<MethodInfo>> _overloads = new Dictionary<string, List<MethodInfo>>(StringComparer.OrdinalIgnoreCase);
        private static int _overloadAssemblies = -1;

        /// <summary>All public static methods of the name in the Functions classes of the assembly that first has it (the runtime's last).</summary>
        private static List<MethodInfo> Overloads(string name)
        {
            MethodInfo first = FindFunction(name);
            if (first == null) return new List<MethodInfo>();
            int count = AppDomain.CurrentDomain.GetAssemblies().Length;
            lock (_overloads)
            {
                if (count != _overloadAssemblies) { _overloads.Clear(); _overloadAssemblies = count; }
                if (_overloads.TryGetValue(name, out var hit)) return hit;
                var asm = first.DeclaringType.Assembly;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                var list = types.Where(t => t.Name == "Functions" && t.IsAbstract && t.IsSealed)
                    .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    .Where(m => !m.IsGenericMethodDefinition && !m.IsSpecialName && string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase))
                    .ToList();
                _overloads[name] = list;
                return list;
            }
        }

        /// <summary>Calls the overload that fits the arguments best: their count, then usual parameters; missing ones are NIL or the default.</summary>
        private static __Usual CallFunction(List<MethodInfo> overloads, __Usual[] args)
        {
            MethodInfo best = null;
            int bestScore = int.MinValue;
            foreach (var m in overloads)
            {
                var p = m.GetParameters();
                bool clipper = IsClipper(m);
                int fixedCount = clipper ? p.Length - 1 : p.Length;
                int required = p.Count(x => !x.HasDefaultValue && !(clipper && x == p[p.Length - 1]));
                int score;
                if (!clipper && p.Length == args.Length) score = 1000;
                else if (clipper && args.Length >= fixedCount) score = 500;
                else if (!clipper && args.Length < p.Length && args.Length >= required) score = 400 - (p.Length - args.Length);
                else if (!clipper && args.Length < p.Length) score = 100 - (p.Length - args.Length);
                else score = -1000;
                for (int i = 0; i < Math.Min(fixedCount, args.Length); i++)
                {
                    Type t = p[i].ParameterType;
                    if (t == typeof(__Usual)) score += 2;
                    else if (Fits(args[i], t)) score += 3;
                    else score -= 10;
                }
                if (score > bestScore) { bestScore = score; best = m; }
            }
            var pars = best.GetParameters();
            var call = new object[pars.Length];
            bool isClipper = IsClipper(best);
            int n = isClipper ? pars.Length - 1 : pars.Length;
            for (int i = 0; i < n; i++)
            {
                Type t = pars[i].ParameterType;
                if (t.IsByRef) t = t.GetElementType();
                if (i < args.Length && !(args[i].IsNil && pars[i].HasDefaultValue && t != typeof(__Usual))) call[i] = Late.ToType(args[i], t);
                else if (pars[i].HasDefaultValue && pars[i].DefaultValue != null && !(pars[i].DefaultValue is DBNull)) call[i] = pars[i].DefaultValue;
                else call[i] = t == typeof(__Usual) ? (object)__Usual._NIL : (t.IsValueType ? Activator.CreateInstance(t) : (t == typeof(string) ? "" : null));
            }
            if (isClipper) call[n] = args.Skip(n).ToArray();
            object r;
            try { r = best.Invoke(null, call); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (best.ReturnType == typeof(void)) return __Usual._NIL;
            return r is __Usual u ? u : new __Usual(r);
        }

        private static bool Fits(__Usual v, Type t)
        {
            if (t == typeof(string)) return v.IsString || v.IsSymbol;
            if (t == typeof(bool)) return v.IsLogic;
            if (t == typeof(int) || t == typeof(uint) || t == typeof(long) || t == typeof(double) || t == typeof(short) || t == typeof(ushort) || t == typeof(byte) || t == typeof(float) || t == typeof(decimal) || t == typeof(__Float)) return v.IsNumeric;
            if (t == typeof(__Date)) return v.IsDate;
            if (t == typeof(__Array)) return v.IsArray;
            if (t == typeof(__Symbol)) return v.IsSymbol || v.IsString;
            if (t == typeof(object)) return true;
            object o = __Usual.ToObject(v);
            return o != null && t.IsInstanceOfType(o);
        }
    }
}
