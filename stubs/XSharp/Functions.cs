// Stand-in for the X# runtime functions (XSharp.Core.Functions and XSharp.RT.Functions) that this
// program calls: strings, numbers, dates, arrays, files and late binding. Written from the callers;
// not the X# runtime itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace XSharp.Core
{
    public static partial class Functions
    {
        public static string AllTrim(string s) => s == null ? "" : s.Trim(' ', '\t', '\r', '\n', '\0');
        public static string RTrim(string s) => s == null ? "" : s.TrimEnd(' ', '\t', '\r', '\n', '\0');
        public static string Trim(string s) => RTrim(s);
        public static string LTrim(string s) => s == null ? "" : s.TrimStart(' ', '\t', '\r', '\n', '\0');
        public static string Upper(string s) => s == null ? "" : s.ToUpper();
        public static string Lower(string s) => s == null ? "" : s.ToLower();
        public static string Space(uint n) => new string(' ', (int)n);
        public static string Replicate(string s, uint n)
        {
            var sb = new StringBuilder();
            for (uint i = 0; i < n; i++) sb.Append(s);
            return sb.ToString();
        }
        public static string Left(string s, uint n) => s == null ? "" : (n >= s.Length ? s : s.Substring(0, (int)n));
        public static string Right(string s, uint n) => s == null ? "" : (n >= s.Length ? s : s.Substring(s.Length - (int)n));

        /// <summary>1-based substring from nStart to the end.</summary>
        public static string SubStr2(string s, uint nStart) => SubStr3(s, nStart, uint.MaxValue);

        /// <summary>1-based substring of nLen characters.</summary>
        public static string SubStr3(string s, uint nStart, uint nLen)
        {
            if (s == null) return "";
            if (nStart == 0) nStart = 1;
            if (nStart > s.Length) return "";
            int start = (int)nStart - 1;
            long len = Math.Min((long)nLen, s.Length - start);
            return s.Substring(start, (int)len);
        }

        /// <summary>1-based position of cSearch in c, 0 when absent.</summary>
        public static uint At(string cSearch, string c)
        {
            if (string.IsNullOrEmpty(cSearch) || c == null) return 0;
            return (uint)(c.IndexOf(cSearch, StringComparison.Ordinal) + 1);
        }
        public static uint At2(string cSearch, string c) => At(cSearch, c);

        /// <summary>As At, after skipping the first nOffset characters (VO's AT3; the report library's TokenNext relies on it).</summary>
        public static uint At3(string cSearch, string c, uint nOffset)
        {
            int from = (int)nOffset;
            if (string.IsNullOrEmpty(cSearch) || c == null || from >= c.Length) return 0;
            return (uint)(c.IndexOf(cSearch, from, StringComparison.Ordinal) + 1);
        }

        /// <summary>As At, ignoring case.</summary>
        public static uint AtC(string cSearch, string c)
        {
            if (string.IsNullOrEmpty(cSearch) || c == null) return 0;
            return (uint)(c.IndexOf(cSearch, StringComparison.OrdinalIgnoreCase) + 1);
        }
        public static uint RAt(string cSearch, string c)
        {
            if (string.IsNullOrEmpty(cSearch) || c == null) return 0;
            return (uint)(c.LastIndexOf(cSearch, StringComparison.Ordinal) + 1);
        }
        /// <summary>The file or folder exists; its name may differ in case, as on Windows (010 looks for "ReportPro3.Sql.DLL").</summary>
        public static bool File(string cFile)
        {
            if (string.IsNullOrEmpty(cFile)) return false;
            string p = RT.Functions.LocalPath(cFile);
            // Looks only at the path given and at its case-insensitive match, not in the default
            // folder and path list that the runtime's File also searches.
            return System.IO.File.Exists(p) || Directory.Exists(p) || System.IO.File.Exists(RT.Functions.FindFile(p));
        }
        public static string MemoRead(string cFile)
        {
            string p = RT.Functions.LocalPath(cFile);
            return System.IO.File.Exists(p) ? System.IO.File.ReadAllText(p, RT.Functions.FileEncoding) : "";
        }
        public static bool MemoWrit(string cFile, string c)
        {
            try { System.IO.File.WriteAllText(RT.Functions.LocalPath(cFile), c ?? "", RT.Functions.FileEncoding); return true; }
            catch (IOException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        }
        public static string Time() => DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        public static string Chr(uint n) => ((char)n).ToString();
        public static uint Asc(string c) => string.IsNullOrEmpty(c) ? 0u : c[0];
        public static string Proper(string s) => CultureInfo.CurrentCulture.TextInfo.ToTitleCase((s ?? "").ToLower());
        public static string CurDir() => Directory.GetCurrentDirectory();
    }
}

namespace XSharp.RT
{
    public static partial class Functions
    {
        /// <summary>Decimals given to float results (SetDecimal).</summary>
        public static int SetDecimalValue = 2;
        /// <summary>Encoding of the program's text files.</summary>
        public static Encoding FileEncoding = new UTF8Encoding(false);

        /// <summary>A Windows path of the program as a path of this machine (backslashes, drive letters).</summary>
        public static string LocalPath(string p)
        {
            if (string.IsNullOrEmpty(p) || Path.DirectorySeparatorChar == '\\') return p ?? "";
            return p.Replace('\\', '/');
        }

        /// <summary>The path with each folder and the file named as they exist, ignoring case, as on Windows; as given where none fits.</summary>
        public static string FindFile(string cPath)
        {
            cPath = LocalPath(cPath);
            if (System.IO.File.Exists(cPath)) return cPath;
            string cParent = Path.GetDirectoryName(cPath);
            if (cParent == null) return cPath;
            if (cParent.Length > 0 && !System.IO.Directory.Exists(cParent)) cParent = FindFile(cParent);
            string cFolder = cParent.Length == 0 ? "." : cParent;
            string cName = Path.GetFileName(cPath);
            if (!System.IO.Directory.Exists(cFolder)) return Path.Combine(cParent, cName);
            string cFound = System.IO.Directory.GetFileSystemEntries(cFolder).FirstOrDefault(f => string.Equals(Path.GetFileName(f), cName, StringComparison.OrdinalIgnoreCase));
            return cFound ?? Path.Combine(cParent, cName);
        }

        // ---------- strings ----------
        public static string AsStringValue(object v)
        {
            switch (v)
            {
                case null: return "NIL";
                case string s: return s;
                case bool b: return b ? ".T." : ".F.";
                case int i: return i.ToString(CultureInfo.InvariantCulture);
                case long l: return l.ToString(CultureInfo.InvariantCulture);
                case __Float f: return NumText(f.Value, f.Decimals);
                case __Date d: return d.ToString();
                case __Symbol sym: return sym.ToString();
                case __Array a: return "{[" + a.Length + "]}";
                case CodeBlock cb: return cb.Source;
                default: return v.ToString();
            }
        }

        private static string NumText(double v, int dec) => v.ToString("F" + Math.Max(0, dec), CultureInfo.InvariantCulture);

        public static string AsString(__Usual u) => u.IsNil ? "NIL" : AsStringValue(__Usual.ToObject(u));
        public static string ToString(__Usual u) => AsString(u);

        /// <summary>Number as right-aligned text: width 10 when not given; a float keeps its decimals.</summary>
        public static string Str(__Usual n, __Usual nLen, __Usual nDec)
        {
            object v = __Usual.ToObject(n);
            if (v == null) return "";
            if (v is string s) return s;
            if (v is bool || v is __Date) return AsStringValue(v);
            double d = (double)n;
            int dec = !nDec.IsNil ? (int)nDec : (v is __Float f ? f.Decimals : 0);
            string t = NumText(d, dec);
            if (nLen.IsNil)
            {
                int width = v is __Float f2 && f2.Digits > 0 ? f2.Digits : (dec > 0 ? 10 + 1 + dec : 10);
                return t.PadLeft(width);
            }
            int len = (int)nLen;
            if (len <= 0) return t;
            return t.Length > len ? new string('*', len) : t.PadLeft(len);
        }
        public static string Str(__Usual n) => Str(n, __Usual._NIL, __Usual._NIL);
        public static string Str(__Usual n, __Usual nLen) => Str(n, nLen, __Usual._NIL);
        public static string Str3(__Usual n, uint nLen, uint nDec) => Str(n, nLen, nDec);
        /// <summary>Clipper form: number, length, decimals (010's field browser calls it so).</summary>
        public static string Str(__Usual[] args) => Str(args.Length > 0 ? args[0] : __Usual._NIL, args.Length > 1 ? args[1] : __Usual._NIL, args.Length > 2 ? args[2] : __Usual._NIL);
        public static string NTrim(__Usual n) => Core.Functions.AllTrim(Str(n));

        internal static double ValText(string s)
        {
            s = (s ?? "").Trim();
            int end = 0;
            if (end < s.Length && (s[end] == '-' || s[end] == '+')) end++;
            while (end < s.Length && (char.IsDigit(s[end]) || s[end] == '.')) end++;
            string num = s.Substring(0, end);
            return double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
        }

        /// <summary>The number at the start of a text, 0 when there is none.</summary>
        public static __Usual Val(__Usual s)
        {
            if (!s.IsString) return s.IsNumeric ? s : (__Usual)0;
            string t = ((string)s).Trim();
            double d = ValText(t);
            if (d == Math.Floor(d) && Math.Abs(d) < int.MaxValue && t.IndexOf('.') < 0) return (int)d;
            return new __Float(d);
        }

        /// <summary>1-based substring; a negative start counts from the end.</summary>
        public static __Usual SubStr(__Usual c, __Usual nStart, __Usual nLen)
        {
            string s = (string)c;
            long start = nStart.IsNil ? 1 : (long)nStart;
            if (start < 0) start = s.Length + start + 1;
            if (start <= 0) start = 1;
            uint len = nLen.IsNil ? uint.MaxValue : (uint)Math.Max(0, (long)nLen);
            return Core.Functions.SubStr3(s, (uint)start, len);
        }
        public static __Usual SubStr(__Usual c, __Usual nStart) => SubStr(c, nStart, __Usual._NIL);

        public static string StrTran(__Usual c, __Usual cSearch, __Usual cReplace)
        {
            // Every occurrence is replaced. The runtime's StrTran also takes a first occurrence
            // and a count, and this stub cannot receive them.
            string s = (string)c, f = (string)cSearch;
            if (string.IsNullOrEmpty(f)) return s;
            return s.Replace(f, cReplace.IsNil ? "" : (string)cReplace);
        }
        /// <summary>Clipper form: text, search, replacement.</summary>
        public static string StrTran(__Usual[] args) => StrTran(args.Length > 0 ? args[0] : "", args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : (__Usual)"");

        /// <summary>The VO "=" for strings: with SetExact off the right side need only start the left.</summary>
        public static bool __StringEquals(string a, string b)
        {
            // SetExact is never read, so this always compares as if it were off. The runtime's
            // operator compares the whole strings when SetExact is on.
            a = a ?? ""; b = b ?? "";
            if (b.Length == 0) return true;
            if (a.Length < b.Length) return false;
            return string.CompareOrdinal(a, 0, b, 0, b.Length) == 0;
        }
        /// <summary>
        /// Compares by character code, whereas the runtime's string comparisons follow the
        /// collation chosen with SetCollation.
        /// </summary>
        public static int __StringCompare(string a, string b) => string.CompareOrdinal(a ?? "", b ?? "");

        // ---------- types ----------
        public static bool IsNil(__Usual u) => u.IsNil;
        public static bool IsString(__Usual u) => u.IsString;
        public static string ValType(__Usual u) => u.IsNil ? "U" : u.IsString ? "C" : u.IsNumeric ? "N" : u.IsLogic ? "L" : u.IsDate ? "D" : u.IsArray ? "A" : u.IsSymbol ? "#" : ToObject(u) is ICodeblock ? "B" : u.IsPtr ? "P" : "O";
        private static object ToObject(__Usual u) => __Usual.ToObject(u);

        public static bool Empty(__Usual u)
        {
            object v = ToObject(u);
            switch (v)
            {
                case null: return true;
                case string s: return s.Trim(' ', '\t', '\r', '\n', '\0').Length == 0;
                case bool b: return !b;
                case int i: return i == 0;
                case long l: return l == 0;
                case __Float f: return f.Value == 0;
                case __Date d: return d.IsEmpty;
                case __Array a: return a.Length == 0;
                case __Symbol sym: return sym.ToString().Length == 0;
                default: return false;
            }
        }


        public static uint Len(__Usual u)
        {
            object v = ToObject(u);
            if (v is string s) return (uint)s.Length;
            if (v is __Array a) return (uint)a.Length;
            if (v is __Symbol sym) return (uint)sym.ToString().Length;
            if (v == null) return 0;
            return (uint)AsStringValue(v).Length;
        }
        public static double Abs(__Usual n) => Math.Abs((double)n);
        public static __Float Round(__Usual n, int dec) => new __Float(Math.Round((double)n, dec, MidpointRounding.AwayFromZero), 0, dec);
        public static long Integer(__Usual n) => (long)Math.Truncate((double)n);
        public static __Usual Max(__Usual a, __Usual b) => a >= b ? a : b;
        public static __Usual Min(__Usual a, __Usual b) => a <= b ? a : b;
        public static __Usual Default(ref __Usual u, __Usual value) { if (u.IsNil) u = value; return u; }

        // ---------- dates ----------
        public static __Date Today() => new __Date(DateTime.Today);
        public static __Date CToD(__Usual s) => __Date.FromText((string)s);
        public static string DToC(__Usual d) => ((__Date)d).ToString();
        public static string DToS(__Usual d) { var x = (__Date)d; return x.IsEmpty ? "        " : x.ToDateTime().ToString("yyyyMMdd", CultureInfo.InvariantCulture); }
        /// <summary>
        /// Parses the text the same way as CToD does here. The runtime's SToD always reads the
        /// fixed yyyymmdd form, whatever the date format.
        /// </summary>
        public static __Date SToD(__Usual s) => __Date.FromText((string)s);
        public static int Year(__Usual d) => ((__Date)d).Year;
        public static int Month(__Usual d) => ((__Date)d).Month;
        public static int Day(__Usual d) => ((__Date)d).Day;

        // ---------- arrays ----------
        public static __Array ArrayNew(params __Usual[] dims)
        {
            if (dims == null || dims.Length == 0) return new __Array();
            return MakeArray(dims, 0);
        }
        private static __Array MakeArray(__Usual[] dims, int level)
        {
            int n = (int)dims[level];
            var a = new __Array();
            for (int i = 0; i < n; i++) a.Add(level + 1 < dims.Length ? (__Usual)MakeArray(dims, level + 1) : __Usual._NIL);
            return a;
        }
        public static __Usual AAdd(__Usual a, __Usual element)
        {
            ((__Array)a).Add(element);
            return element;
        }
        public static uint ALen(__Usual a) => (uint)(((__Array)a)?.Length ?? 0);
        public static __Usual ATail(__Usual a) { var x = (__Array)a; return x.Length == 0 ? __Usual._NIL : x[x.Length - 1]; }
        public static __Array ASize(__Usual a, uint n) { var x = (__Array)a; x.Resize((int)n); return x; }
        public static __Array AIns(__Usual a, uint pos) { var x = (__Array)a; x.Insert((int)pos - 1, __Usual._NIL); x.RemoveAt(x.Length - 1); return x; }
        public static __Array ADel(__Usual a, uint pos) { var x = (__Array)a; x.RemoveAt((int)pos - 1); x.Add(__Usual._NIL); return x; }
        public static __Array AClone(__Usual a)
        {
            var x = (__Array)a;
            return x == null ? null : new __Array(x.Select(e => e.IsArray ? (__Usual)AClone(e) : e));
        }

        /// <summary>1-based index of the first element equal (with "=") to the value, or for which the code block is true.</summary>
        public static uint AScan(__Usual a, __Usual value, __Usual nStart, __Usual nCount)
        {
            var arr = (__Array)a;
            if (arr == null) return 0;
            int start = nStart.IsNil ? 0 : Math.Max(0, (int)nStart - 1);
            int end = nCount.IsNil ? arr.Length : Math.Min(arr.Length, start + (int)nCount);
            var cb = ToObject(value) as ICodeblock;
            for (int i = start; i < end; i++)
            {
                if (cb != null ? (bool)cb.Eval(arr[i]) : __Usual.__InexactEquals(arr[i], value))
                    return (uint)(i + 1);
            }
            return 0;
        }
        public static uint AScan(__Usual a, __Usual value) => AScan(a, value, __Usual._NIL, __Usual._NIL);

        /// <summary>As AScan, comparing with "==".</summary>
        public static uint AScanExact(__Usual a, __Usual value)
        {
            var arr = (__Array)a;
            if (arr == null) return 0;
            var cb = ToObject(value) as ICodeblock;
            for (int i = 0; i < arr.Length; i++)
                if (cb != null ? (bool)cb.Eval(arr[i]) : arr[i] == value) return (uint)(i + 1);
            return 0;
        }
        /// <summary>Sorts nCount elements from the 1-based nStart (default all); a block tells whether its first argument goes first.</summary>
        public static __Array ASort(__Usual a, __Usual nStart, __Usual nCount, __Usual cb)
        {
            var arr = (__Array)a;
            var block = ToObject(cb) as ICodeblock;
            int start = nStart.IsNil ? 0 : Math.Max(0, (int)nStart - 1);
            int count = nCount.IsNil ? arr.Length - start : Math.Min((int)nCount, arr.Length - start);
            if (count <= 1) return arr;
            var list = arr.Skip(start).Take(count).ToList();
            Comparison<__Usual> cmp = block == null ? (Comparison<__Usual>)__Usual.Compare
                : (x, y) => (bool)block.Eval(x, y) ? -1 : ((bool)block.Eval(y, x) ? 1 : 0);
            var sorted = list.OrderBy(x => x, Comparer<__Usual>.Create(cmp)).ToList();
            for (int i = 0; i < sorted.Count; i++) arr[start + i] = sorted[i];
            return arr;
        }
        /// <summary>Evaluates the code block for each element (011 passes a block typed ICodeblock).</summary>
        public static __Array AEval(__Array aArray, ICodeblock cbBlock)
        {
            // The block gets only the element. The runtime's AEval also passes the element's
            // 1-based index and accepts a start and a count, which this form lacks.
            foreach (__Usual e in aArray.ToArray())
            {
                cbBlock.Eval(e);
            }
            return aArray;
        }
        public static __Usual Eval(__Usual cb, params __Usual[] args) => ((ICodeblock)ToObject(cb)).Eval(args);

        // ---------- late binding ----------
        public static __Usual Send(object o, string method, params object[] args) => Late.Call(Target(o), method, Late.Args(args));
        public static __Usual __InternalSend(object o, string method, params object[] args) => Late.Call(Target(o), method, Late.Args(args));
        public static __Usual IVarGet(object o, string name) => Late.Get(Target(o), name);
        public static __Usual IVarPut(object o, string name, object value) { var v = Late.Args(new[] { value })[0]; Late.Put(Target(o), name, v); return v; }
        /// <summary>The object a late-bound call goes to: a usual passed as object is opened.</summary>
        private static object Target(object o) => o is __Usual u ? ToObject(u) : o;
        public static bool IsInstanceOf(__Usual o, string className) => ToObject(o) != null && Late.IsOfClass(ToObject(o).GetType(), className);
        public static __Usual CreateInstance(__Usual className, params __Usual[] args) => Late.Create((string)className, args);
    }
}
