// Stand-in for the X# runtime (XSharp.RT / XSharp.Core): the USUAL, SYMBOL, FLOAT, DATE, PSZ and
// ARRAY types, code blocks and the Clipper calling-convention attribute, written from the calls of
// this program. Not the X# runtime itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace XSharp
{
    /// <summary>Indexed access shared by arrays and usuals holding arrays (0-based).</summary>
    public interface IIndexer
    {
        __Usual this[int index] { get; set; }
    }

    /// <summary>The VO USUAL: a value of any type; NIL when it holds nothing.</summary>
    [Serializable]
    public struct __Usual : IIndexer, IComparable
    {
        private readonly object _value;

        public static readonly __Usual _NIL = default(__Usual);

        /// <summary>A value passed by reference in a Clipper call; the callee writes back into the argument array.</summary>
        public __Usual(object value, bool isByRef) : this(value) { }

        public __Usual(object value)
        {
            if (value is __Usual u) value = u._value;
            else if (value is DBNull) value = null;
            else if (value is int || value is short || value is byte || value is sbyte || value is ushort) value = Convert.ToInt32(value);
            else if (value is uint ui) value = (long)ui <= int.MaxValue ? (object)(int)ui : (long)ui;
            else if (value is ulong ul) value = (long)ul;
            else if (value is float f) value = new __Float(f);
            else if (value is double d) value = new __Float(d);
            else if (value is decimal m) value = DecimalValue(m);
            else if (value is DateTime dt) value = new __Date(dt);
            else if (value is char c) value = c.ToString();
            _value = value;
        }

        private static object DecimalValue(decimal m)
        {
            int scale = (decimal.GetBits(m)[3] >> 16) & 0xFF;
            if (scale == 0 && m >= int.MinValue && m <= int.MaxValue) return (int)m;
            if (scale == 0 && m >= long.MinValue && m <= long.MaxValue) return (long)m;
            return new __Float((double)m, 0, scale);
        }

        public bool IsNil => _value == null;
        public bool IsString => _value is string;
        public bool IsLogic => _value is bool;
        public bool IsDate => _value is __Date;
        public bool IsSymbol => _value is __Symbol;
        public bool IsArray => _value is __Array;
        public bool IsLong => _value is int || _value is long;
        public bool IsFloat => _value is __Float;
        public bool IsNumeric => IsLong || IsFloat;
        public bool IsPtr => _value is IntPtr;

        public static object ToObject(__Usual u) => u._value;

        // ---------- conversions into a usual ----------
        public static implicit operator __Usual(bool v) => new __Usual(v);
        public static implicit operator __Usual(int v) => new __Usual(v);
        public static implicit operator __Usual(uint v) => new __Usual(v);
        public static implicit operator __Usual(long v) => new __Usual(v);
        public static implicit operator __Usual(short v) => new __Usual(v);
        public static implicit operator __Usual(byte v) => new __Usual(v);
        public static implicit operator __Usual(double v) => new __Usual(v);
        public static implicit operator __Usual(float v) => new __Usual(v);
        public static implicit operator __Usual(string v) => new __Usual(v);
        public static implicit operator __Usual(__Symbol v) => new __Usual(v);
        public static implicit operator __Usual(__Float v) => new __Usual(v);
        public static implicit operator __Usual(__Date v) => new __Usual(v);
        public static implicit operator __Usual(IntPtr v) => new __Usual(v);
        /// <summary>The runtime's conversion of any object into a usual: the build marks this method as the implicit operator (XSharp.csproj).</summary>
        public static __Usual op_Implicit(object v) => new __Usual(v);
        /// <summary>The runtime's cast of a usual to any class: the build makes this method the explicit operator to object (XSharp.csproj).</summary>
        public static object __op_Explicit(__Usual u) => u._value;

        // ---------- conversions out of a usual ----------
        public static implicit operator bool(__Usual u)
        {
            switch (u._value)
            {
                case null: return false;
                case bool b: return b;
                case int i: return i != 0;
                case long l: return l != 0;
                case __Float f: return f.Value != 0;
                case string s: return s.Trim().Length > 0 && ".T.Y.".IndexOf(s.Trim().ToUpperInvariant(), StringComparison.Ordinal) >= 0;
                default: return true;
            }
        }
        public static implicit operator double(__Usual u) => ToDouble(u._value);
        public static implicit operator decimal(__Usual u) => (decimal)ToDouble(u._value);
        public static implicit operator long(__Usual u) => ToLong(u._value);
        public static implicit operator int(__Usual u) => (int)ToLong(u._value);
        public static implicit operator uint(__Usual u) => (uint)ToLong(u._value);
        public static implicit operator byte(__Usual u) => (byte)ToLong(u._value);
        public static implicit operator __Float(__Usual u) => u._value is __Float f ? f : new __Float(ToDouble(u._value));
        public static implicit operator string(__Usual u)
        {
            switch (u._value)
            {
                case null: return "";
                case string s: return s;
                case __Symbol sym: return sym.ToString();
                default: return RT.Functions.AsStringValue(u._value);
            }
        }
        public static implicit operator __Array(__Usual u) => u._value as __Array;
        public static implicit operator __Symbol(__Usual u) => u._value is __Symbol s ? s : (u._value is string str ? new __Symbol(str) : default(__Symbol));
        public static implicit operator __Date(__Usual u) => u._value is __Date d ? d : (u._value is string s ? __Date.FromText(s) : default(__Date));
        public static implicit operator DateTime(__Usual u) => ((__Date)u).ToDateTime();
        public static implicit operator IntPtr(__Usual u) => u._value is IntPtr p ? p : (u._value == null ? IntPtr.Zero : new IntPtr(ToLong(u._value)));
        public static unsafe explicit operator void*(__Usual u) => (void*)(IntPtr)u;
        public static unsafe explicit operator __Usual(void* p) => new __Usual((IntPtr)p);

        internal static double ToDouble(object v)
        {
            switch (v)
            {
                case null: return 0;
                case int i: return i;
                case long l: return l;
                case __Float f: return f.Value;
                case bool b: return b ? 1 : 0;
                case __Date d: return d.JulianDay;
                case string s: return RT.Functions.ValText(s);
                case IntPtr p: return (long)p;
                default: return Convert.ToDouble(v, CultureInfo.InvariantCulture);
            }
        }

        internal static long ToLong(object v)
        {
            switch (v)
            {
                case null: return 0;
                case int i: return i;
                case long l: return l;
                case __Float f: return (long)Math.Round(f.Value, MidpointRounding.AwayFromZero);
                case IntPtr p: return (long)p;
                default: return (long)Math.Round(ToDouble(v), MidpointRounding.AwayFromZero);
            }
        }

        // ---------- indexer (0-based; for usuals holding arrays or indexable objects) ----------
        public __Usual this[int index]
        {
            get
            {
                if (_value is IIndexer a) return a[index];
                throw new InvalidCastException("Usual is not an array: " + RT.Functions.AsStringValue(_value));
            }
            set
            {
                if (_value is IIndexer a) { a[index] = value; return; }
                throw new InvalidCastException("Usual is not an array");
            }
        }

        // ---------- comparison ----------
        /// <summary>The VO "=" comparison: with SetExact off a string equals every string it starts with.</summary>
        public static bool __InexactEquals(__Usual a, __Usual b)
        {
            if (a._value is string sa && b._value is string sb)
                return RT.Functions.__StringEquals(sa, sb);
            return Equal(a, b);
        }

        public static bool __InexactNotEquals(__Usual a, __Usual b) => !__InexactEquals(a, b);

        private static bool Equal(__Usual a, __Usual b)
        {
            object x = a._value, y = b._value;
            if (x == null || y == null)
            {
                if (x == null && y == null) return true;
                object other = x ?? y;
                // An empty date compares equal to NIL, as an empty symbol does.
                return other is __Date d && d.IsEmpty;
            }
            if (IsNum(x) && IsNum(y)) return ToDouble(x) == ToDouble(y);
            if (x is string s1 && y is string s2) return string.Equals(s1, s2, StringComparison.Ordinal);
            if (x is __Symbol || y is __Symbol) return string.Equals(x.ToString(), y.ToString(), StringComparison.OrdinalIgnoreCase);
            if (x is __Date d1 && y is __Date d2) return d1.Equals(d2);
            return x.Equals(y) || ReferenceEquals(x, y);
        }

        private static bool IsNum(object v) => v is int || v is long || v is __Float;

        public static int Compare(__Usual a, __Usual b)
        {
            object x = a._value, y = b._value;
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            if (IsNum(x) && IsNum(y)) return ToDouble(x).CompareTo(ToDouble(y));
            if (x is string s1 && y is string s2) return string.CompareOrdinal(s1, s2);
            if (x is __Date d1 && y is __Date d2) return d1.JulianDay.CompareTo(d2.JulianDay);
            if (x is bool b1 && y is bool b2) return b1.CompareTo(b2);
            return string.CompareOrdinal(RT.Functions.AsStringValue(x), RT.Functions.AsStringValue(y));
        }

        public int CompareTo(object obj) => Compare(this, new __Usual(obj));

        public static bool operator ==(__Usual a, __Usual b) => Equal(a, b);
        public static bool operator !=(__Usual a, __Usual b) => !Equal(a, b);
        public static bool operator <(__Usual a, __Usual b) => Compare(a, b) < 0;
        public static bool operator >(__Usual a, __Usual b) => Compare(a, b) > 0;
        public static bool operator <=(__Usual a, __Usual b) => Compare(a, b) <= 0;
        public static bool operator >=(__Usual a, __Usual b) => Compare(a, b) >= 0;
        public static bool operator true(__Usual u) => (bool)u;
        public static bool operator false(__Usual u) => !(bool)u;
        public static __Usual operator !(__Usual u) => !(bool)u;
        public static __Usual operator &(__Usual a, __Usual b) => (bool)a && (bool)b;
        public static __Usual operator |(__Usual a, __Usual b) => (bool)a || (bool)b;

        // ---------- arithmetic ----------
        public static __Usual operator +(__Usual a, __Usual b)
        {
            object x = a._value, y = b._value;
            if (x is string || y is string)
                return RT.Functions.AsStringValue(x) + RT.Functions.AsStringValue(y);
            if (x is __Date d && (IsNum(y) || y == null)) return d.AddDays(ToLong(y));
            if (y is __Date d2 && IsNum(x)) return d2.AddDays(ToLong(x));
            return Arith(x, y, 0);
        }
        public static __Usual operator -(__Usual a, __Usual b)
        {
            object x = a._value, y = b._value;
            if (x is string s1 && y is string s2) return s1.TrimEnd(' ') + s2 + new string(' ', s1.Length - s1.TrimEnd(' ').Length);
            if (x is __Date d1 && y is __Date d2) return d1.JulianDay - d2.JulianDay;
            if (x is __Date d && IsNum(y)) return d.AddDays(-ToLong(y));
            return Arith(x, y, 1);
        }
        public static __Usual operator *(__Usual a, __Usual b) => Arith(a._value, b._value, 2);
        public static __Usual operator /(__Usual a, __Usual b) => Arith(a._value, b._value, 3);
        public static __Usual operator %(__Usual a, __Usual b) => Arith(a._value, b._value, 4);
        public static __Usual operator -(__Usual a) => Arith(0, a._value, 1);

        private static __Usual Arith(object x, object y, int op)
        {
            bool ints = (x is int || x is long || x == null) && (y is int || y is long || y == null);
            if (ints && op != 3)
            {
                long l1 = ToLong(x), l2 = ToLong(y);
                switch (op)
                {
                    case 0: return Narrow(l1 + l2);
                    case 1: return Narrow(l1 - l2);
                    case 2: return Narrow(l1 * l2);
                    default: return Narrow(l1 % l2);
                }
            }
            double d1 = ToDouble(x), d2 = ToDouble(y);
            int dec = Math.Max(x is __Float f1 ? f1.Decimals : 0, y is __Float f2 ? f2.Decimals : 0);
            double r;
            switch (op)
            {
                case 0: r = d1 + d2; break;
                case 1: r = d1 - d2; break;
                case 2: r = d1 * d2; break;
                case 3:
                    r = d1 / d2;
                    if (ints && r == Math.Floor(r)) return Narrow((long)r);
                    break;
                default: r = d1 % d2; break;
            }
            return new __Float(r, 0, dec);
        }

        private static __Usual Narrow(long l) => l >= int.MinValue && l <= int.MaxValue ? new __Usual((int)l) : new __Usual(l);

        public override bool Equals(object obj) => obj is __Usual u ? Equal(this, u) : Equal(this, new __Usual(obj));
        public override int GetHashCode() => _value == null ? 0 : _value.GetHashCode();
        public override string ToString() => RT.Functions.AsStringValue(_value);
    }

    /// <summary>The VO SYMBOL: an upper-case name.</summary>
    [Serializable]
    public struct __Symbol
    {
        private readonly string _name;
        public __Symbol(string name) { _name = name == null ? "" : name.ToUpperInvariant(); }
        public __Symbol(string name, bool upper) { _name = name == null ? "" : (upper ? name.ToUpperInvariant() : name); }
        public static implicit operator string(__Symbol s) => s._name ?? "";
        public static implicit operator __Symbol(string s) => new __Symbol(s);
        public static bool operator ==(__Symbol a, __Symbol b) => string.Equals(a._name ?? "", b._name ?? "", StringComparison.OrdinalIgnoreCase);
        public static bool operator !=(__Symbol a, __Symbol b) => !(a == b);
        public override bool Equals(object obj) => obj is __Symbol s && s == this;
        public override int GetHashCode() => (_name ?? "").ToUpperInvariant().GetHashCode();
        public override string ToString() => _name ?? "";
    }

    /// <summary>The VO FLOAT: a double with its display width and decimals.</summary>
    [Serializable]
    public struct __Float : IComparable
    {
        public readonly double Value;
        public readonly int Digits;
        public readonly int Decimals;
        public __Float(double value) : this(value, 0, -1) { }
        public __Float(double value, int digits, int decimals)
        {
            Value = value;
            Digits = digits;
            Decimals = decimals >= 0 ? decimals : DefaultDecimals(value);
        }
        private static int DefaultDecimals(double v) => v == Math.Floor(v) ? 0 : RT.Functions.SetDecimalValue;
        public static implicit operator __Float(double v) => new __Float(v);
        public static implicit operator __Float(int v) => new __Float(v, 0, 0);
        public static implicit operator __Float(long v) => new __Float(v, 0, 0);
        public static implicit operator double(__Float f) => f.Value;
        public static explicit operator int(__Float f) => (int)Math.Round(f.Value, MidpointRounding.AwayFromZero);
        public int CompareTo(object obj) => Value.CompareTo(obj is __Float f ? f.Value : Convert.ToDouble(obj));
        public override bool Equals(object obj) => obj is __Float f && f.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>The VO DATE. The empty date is the default value.</summary>
    [Serializable]
    public struct __Date
    {
        private readonly DateTime? _date;
        public __Date(DateTime d) { _date = d.Date; }
        public __Date(int year, int month, int day) { _date = new DateTime(year, month, day); }
        public static __Date NullDate() => default(__Date);
        public bool IsEmpty => _date == null;
        public int Year => _date?.Year ?? 0;
        public int Month => _date?.Month ?? 0;
        public int Day => _date?.Day ?? 0;
        public long JulianDay => _date == null ? 0 : (long)(_date.Value - new DateTime(1, 1, 1)).TotalDays + 1721426;
        public DateTime ToDateTime() => _date ?? DateTime.MinValue;
        public __Date AddDays(long n) => _date == null ? this : new __Date(_date.Value.AddDays(n));
        public static bool operator ==(__Date a, __Date b) => a._date == b._date;
        public static bool operator !=(__Date a, __Date b) => a._date != b._date;
        public static bool operator <(__Date a, __Date b) => a.JulianDay < b.JulianDay;
        public static bool operator >(__Date a, __Date b) => a.JulianDay > b.JulianDay;
        public static bool operator <=(__Date a, __Date b) => a.JulianDay <= b.JulianDay;
        public static bool operator >=(__Date a, __Date b) => a.JulianDay >= b.JulianDay;
        /// <summary>The days between two dates.</summary>
        public static int operator -(__Date a, __Date b) => (int)(a.JulianDay - b.JulianDay);
        public override bool Equals(object obj) => obj is __Date d && d._date == _date;
        public override int GetHashCode() => _date?.GetHashCode() ?? 0;
        /// <summary>Reads a date in the SetDateFormat form (dd.mm.yyyy unless set), or yyyymmdd and a few other forms.</summary>
        public static __Date FromText(string s)
        {
            s = (s ?? "").Trim();
            if (s.Length == 8 && long.TryParse(s, out _))
                return DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d8) ? new __Date(d8) : default(__Date);
            __Date byFormat = RT.Functions.DateOfText(s);
            if (!byFormat.IsEmpty) return byFormat;
            string[] formats = { "d.M.yyyy", "d.M.yy", "yyyy-MM-dd", "d/M/yyyy", "M/d/yyyy", "yyyy.MM.dd" };
            return DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? new __Date(d) : default(__Date);
        }
        /// <summary>The date in the SetDateFormat form (dd.mm.yyyy unless set).</summary>
        public override string ToString() => RT.Functions.DateText(this);
    }

    /// <summary>The VO PSZ: a pointer to a zero-terminated ANSI string in unmanaged memory.</summary>
    public unsafe struct __Psz
    {
        private readonly IntPtr _ptr;
        /// <summary>A new zero-terminated copy of the text (not freed, as String2Psz's copies are freed by their list).</summary>
        public __Psz(string text) { _ptr = text == null ? IntPtr.Zero : RT.Functions.AllocAnsi(text); }
        public __Psz(IntPtr p) { _ptr = p; }
        public IntPtr Address => _ptr;
        public bool IsNull => _ptr == IntPtr.Zero;
        public static implicit operator string(__Psz p) => RT.Functions.ReadAnsi(p._ptr, -1);
        public static implicit operator __Psz(string s) => new __Psz(s);
        public static implicit operator IntPtr(__Psz p) => p._ptr;
        public static explicit operator void*(__Psz p) => (void*)p._ptr;
        public static explicit operator byte*(__Psz p) => (byte*)p._ptr;
        public static explicit operator int(__Psz p) => (int)(long)p._ptr;
        public static explicit operator uint(__Psz p) => (uint)(long)p._ptr;
        /// <summary>PSZs compare by their text.</summary>
        public static bool operator ==(__Psz a, __Psz b) => string.Equals((string)a, (string)b, StringComparison.Ordinal);
        public static bool operator !=(__Psz a, __Psz b) => !(a == b);
        public override bool Equals(object obj) => obj is __Psz p && p == this;
        public override int GetHashCode() => ((string)this).GetHashCode();
        public override string ToString() => RT.Functions.ReadAnsi(_ptr, -1);
    }

    /// <summary>The VO ARRAY: a growable list of usuals with a 0-based C# indexer.</summary>
    [Serializable]
    public class __Array : IIndexer, IEnumerable<__Usual>
    {
        internal readonly List<__Usual> Items;
        public __Array() { Items = new List<__Usual>(); }
        public __Array(__Usual[] items) { Items = new List<__Usual>(items ?? new __Usual[0]); }
        public __Array(IEnumerable<__Usual> items) { Items = new List<__Usual>(items); }
        public __Array(uint count) { Items = new List<__Usual>(new __Usual[count]); }
        public __Array(object[] items) { Items = new List<__Usual>((items ?? new object[0]).Select(o => new __Usual(o))); }
        public __Usual this[int index]
        {
            get => Items[index];
            set => Items[index] = value;
        }
        public __Usual this[int index, int index2]
        {
            get => ((IIndexer)Items[index])[index2];
            set { var a = (IIndexer)Items[index]; a[index2] = value; }
        }
        public int Length => Items.Count;
        public void Add(__Usual u) => Items.Add(u);
        public void Insert(int index, __Usual u) => Items.Insert(index, u);
        public void RemoveAt(int index) => Items.RemoveAt(index);
        public void Resize(int n)
        {
            while (Items.Count > n) Items.RemoveAt(Items.Count - 1);
            while (Items.Count < n) Items.Add(__Usual._NIL);
        }
        public __Usual[] ToArray() => Items.ToArray();
        public IEnumerator<__Usual> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Items.GetEnumerator();
        /// <summary>A new array of the given dimensions (each element of the last one NIL).</summary>
        public static __Array __ArrayNew(params int[] dims)
        {
            if (dims == null || dims.Length == 0) return new __Array();
            return RT.Functions.ArrayNew(dims.Select(d => (__Usual)d).ToArray());
        }
        public static implicit operator __Usual(__Array a) => new __Usual(a);
    }

    /// <summary>A code block: a compiled delegate together with its source text.</summary>
    public class CodeBlock : Codeblock
    {
        private readonly Delegate _body;
        public readonly string Source;
        public CodeBlock(Delegate body, string source) : base(0) { _body = body; Source = source; }
        public override __Usual Eval(params __Usual[] args)
        {
            var invoke = _body.GetType().GetMethod("Invoke").GetParameters();
            object[] call = new object[invoke.Length];
            for (int i = 0; i < call.Length; i++)
            {
                __Usual a = args != null && i < args.Length ? args[i] : __Usual._NIL;
                Type t = invoke[i].ParameterType;
                if (t == typeof(__Usual[]) && i == call.Length - 1)
                {
                    var rest = new List<__Usual>();
                    for (int j = i; args != null && j < args.Length; j++) rest.Add(args[j]);
                    call[i] = rest.ToArray();
                }
                else call[i] = t == typeof(__Usual) ? a : Late.ToType(a, t);
            }
            object r = _body.DynamicInvoke(call);
            return r is __Usual u ? u : new __Usual(r);
        }
        public override string ToString() => Source;
        public static implicit operator __Usual(CodeBlock c) => new __Usual(c);
    }

    /// <summary>The one-argument delegate that the converter gives code blocks.</summary>
    public delegate TResult Transformer<T, TResult>(T arg);
}

namespace XSharp.Internal
{
    /// <summary>The compiler's helpers for PSZ arguments: zero-terminated ANSI copies of strings, freed together.</summary>
    public static class CompilerServices
    {
        public static IntPtr String2Psz(string s, System.Collections.Generic.List<IntPtr> pszList)
        {
            IntPtr p = RT.Functions.AllocAnsi(s ?? "");
            pszList.Add(p);
            return p;
        }

        public static void String2PszRelease(System.Collections.Generic.List<IntPtr> pszList)
        {
            foreach (IntPtr p in pszList) System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
            pszList.Clear();
        }

        /// <summary>BEGIN SEQUENCE and its end: runtime errors are exceptions here already, so they only mark the block.</summary>
        public static void EnterBeginSequence() { }
        public static void ExitBeginSequence() { }
    }

    /// <summary>Marks a method converted from the Clipper calling convention, naming its parameters.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class ClipperCallingConventionAttribute : Attribute
    {
        /// <summary>
        /// The parameter names passed in are dropped in this stub, whereas the X# runtime's
        /// attribute keeps them in its ParameterNames property.
        /// </summary>
        public ClipperCallingConventionAttribute(string[] parameterNames) { }
    }
}

namespace XSharp.VO.SDK
{
    /// <summary>The VO SDK's namespace; the program names it only in a using alias.</summary>
    internal static class Namespace { }
}
