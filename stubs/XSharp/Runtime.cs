// Stand-in for the X# runtime functions (XSharp.Core.Functions and XSharp.RT.Functions) that the
// report library (009-011) calls beside those of Functions.cs: strings, numbers, dates, the
// settings (SetAnsi, SetCentury, SetDeleted, SetEpoch ...), memory and PSZ, low-level files,
// Transform with pictures, symbols and calls of functions by name. Written from the callers;
// not the X# runtime itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace XSharp.Core
{
    public static partial class Functions
    {
        // ---------- settings ----------
        private static bool _ansi = true;
        private static bool _dict = true;

        /// <summary>Whether texts are ANSI (true) or OEM; only kept.</summary>
        public static bool SetAnsi() => _ansi;
        public static bool SetAnsi(bool lNew) { bool old = _ansi; _ansi = lNew; return old; }

        /// <summary>VO's dictionary-order flag; only kept.</summary>
        public static bool _SetDict() => _dict;
        public static bool _SetDict(bool lNew) { bool old = _dict; _dict = lNew; return old; }

        /// <summary>The date format of DToC/CToD, as "DD.MM.YYYY".</summary>
        public static string GetDateFormat() => RT.Functions.DateFormat;
        public static string SetDateFormat(string cFormat)
        {
            string old = RT.Functions.DateFormat;
            if (!string.IsNullOrEmpty(cFormat)) RT.Functions.DateFormat = cFormat.ToUpperInvariant();
            return old;
        }

        /// <summary>The program's folder, with a closing separator.</summary>
        public static string WorkDir()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            if (!d.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)) d += Path.DirectorySeparatorChar;
            return d;
        }

        // ---------- strings ----------
        public static uint SLen(string c) => c == null ? 0u : (uint)c.Length;
        public static string SClone(string c) => c == null ? null : string.Copy(c);

        /// <summary>True when cSearch occurs in cTarget (the $ operator).</summary>
        public static bool Instr(string cSearch, string cTarget) => cSearch != null && cTarget != null && cTarget.IndexOf(cSearch, StringComparison.Ordinal) >= 0;

        public static bool IsAlpha(string c) => !string.IsNullOrEmpty(c) && char.IsLetter(c[0]);
        public static bool IsDigit(string c) => !string.IsNullOrEmpty(c) && c[0] >= '0' && c[0] <= '9';
        public static bool IsXDigit(string c) => !string.IsNullOrEmpty(c) && Uri.IsHexDigit(c[0]);
        public static bool IsUpper(string c) => !string.IsNullOrEmpty(c) && char.IsUpper(c[0]);
        public static bool IsLower(string c) => !string.IsNullOrEmpty(c) && char.IsLower(c[0]);

        /// <summary>Deletes nDel characters at the 1-based nStart and inserts cInsert there.</summary>
        public static string Stuff(string c, uint nStart, uint nDel, string cInsert)
        {
            c = c ?? "";
            int start = Math.Max(0, Math.Min(c.Length, (int)nStart - 1));
            int del = (int)Math.Min(nDel, (uint)(c.Length - start));
            return c.Substring(0, start) + (cInsert ?? "") + c.Substring(start + del);
        }

        /// <summary>A 4-byte little-endian binary text as a number (each character one byte of the ANSI code page).</summary>
        public static int Bin2L(string c)
        {
            byte[] b = new byte[4];
            // The encoding is fixed at code page 1250 in this stub, whereas X# converts with the
            // Windows ANSI code page of the system it runs on.
            byte[] t = RT.Functions.AnsiEncoding.GetBytes(c ?? "");
            Array.Copy(t, b, Math.Min(4, t.Length));
            return BitConverter.ToInt32(b, 0);
        }
        public static string L2Bin(int n) => RT.Functions.AnsiEncoding.GetString(BitConverter.GetBytes(n));
        /// <summary>Seconds since midnight.</summary>
        public static double Seconds() => Math.Round(DateTime.Now.TimeOfDay.TotalSeconds, 2);

        // ---------- low-level files ----------
        /// <summary>The error handle of the file functions.</summary>
        public static readonly IntPtr F_ERROR = new IntPtr(-1);

        private static readonly Dictionary<long, FileStream> _files = new Dictionary<long, FileStream>();
        private static long _nextHandle = 0x100;

        /// <summary>The stream of a handle of FOpen/FCreate (also for the Win32 ReadFile/WriteFile stand-ins).</summary>
        public static FileStream FileOfHandle(IntPtr h)
        {
            lock (_files) return _files.TryGetValue((long)h, out FileStream fs) ? fs : null;
        }

        private static IntPtr NewHandle(FileStream fs)
        {
            lock (_files)
            {
                long h = _nextHandle++;
                _files[h] = fs;
                return new IntPtr(h);
            }
        }

        /// <summary>Opens a file; mode bits 0-1: 0 read, 1 write, 2 read and write (VO's FO_*).</summary>
        public static IntPtr FOpen(string cFile, uint kMode)
        {
            try
            {
                FileAccess access = (kMode & 3) == 0 ? FileAccess.Read : ((kMode & 3) == 1 ? FileAccess.Write : FileAccess.ReadWrite);
                // Only bits 0-1 of kMode are read, and the file is always opened with
                // FileShare.ReadWrite, so the sharing bits of VO's FO_* modes (exclusive, deny
                // write, deny read) have no effect in this stub, unlike X#, which opens the file
                // with the sharing those bits ask for.
                var fs = new FileStream(RT.Functions.LocalPath(cFile), FileMode.Open, access, FileShare.ReadWrite);
                RT.Functions.DosError(0);
                return NewHandle(fs);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                RT.Functions.DosError(e is FileNotFoundException ? 2u : 5u);
                return F_ERROR;
            }
        }
        public static IntPtr FOpen(string cFile) => FOpen(cFile, 0);
        /// <summary>Creates (or empties) a file for writing.</summary>
        public static IntPtr FCreate2(string cFile, uint kAttributes)
        {
            try
            {
                // kAttributes is ignored, so the file is created with default attributes; X#'s
                // FCreate2 gives the new file the FC_* attributes passed in (read-only, hidden,
                // system and so on).
                var fs = new FileStream(RT.Functions.LocalPath(cFile), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                RT.Functions.DosError(0);
                return NewHandle(fs);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                RT.Functions.DosError(e is DirectoryNotFoundException ? 3u : 5u);
                return F_ERROR;
            }
        }
        public static bool FClose(IntPtr hFile)
        {
            FileStream fs;
            lock (_files)
            {
                if (!_files.TryGetValue((long)hFile, out fs)) return false;
                _files.Remove((long)hFile);
            }
            fs.Dispose();
            return true;
        }

        public static uint FWrite3(IntPtr hFile, IntPtr pBuffer, uint nCount)
        {
            FileStream fs = FileOfHandle(hFile);
            if (fs == null || pBuffer == IntPtr.Zero) return 0;
            byte[] b = new byte[nCount];
            Marshal.Copy(pBuffer, b, 0, (int)nCount);
            fs.Write(b, 0, b.Length);
            fs.Flush();
            return nCount;
        }

        /// <summary>Moves the file pointer: origin 0 start, 1 current, 2 end; gives the new position.</summary>
        public static int FSeek3(IntPtr hFile, int nOffset, uint kOrigin)
        {
            FileStream fs = FileOfHandle(hFile);
            if (fs == null) return -1;
            return (int)fs.Seek(nOffset, kOrigin == 1 ? SeekOrigin.Current : (kOrigin == 2 ? SeekOrigin.End : SeekOrigin.Begin));
        }

    }
}

namespace XSharp.RT
{
    public static partial class Functions
    {
        /// <summary>The ANSI code page of the report library's texts and DBF files.</summary>
        public static readonly Encoding AnsiEncoding = Encoding.GetEncoding(1250);

        /// <summary>DToC/CToD's format (SetDateFormat; SetCentury switches YYYY and YY).</summary>
        public static string DateFormat = "DD.MM.YYYY";

        // ---------- memory and PSZ ----------
        /// <summary>Zeroed unmanaged memory.</summary>
        public static IntPtr MemAlloc(uint nBytes)
        {
            IntPtr p = Marshal.AllocHGlobal((int)Math.Max(1u, nBytes));
            MemSet(p, 0, nBytes);
            return p;
        }
        public static IntPtr MemAlloc(int nBytes) => MemAlloc((uint)Math.Max(0, nBytes));

        public static ushort MemFree(IntPtr p)
        {
            if (p == IntPtr.Zero) return 1;
            Marshal.FreeHGlobal(p);
            return 0;
        }

        public static IntPtr MemSet(IntPtr p, byte bValue, uint nBytes)
        {
            for (uint i = 0; i < nBytes; i++) Marshal.WriteByte(p, (int)i, bValue);
            return p;
        }
        public static IntPtr MemClear(IntPtr p, uint nBytes) => MemSet(p, 0, nBytes);

        public static unsafe IntPtr MemCopy(IntPtr pDest, IntPtr pSource, uint nBytes)
        {
            Buffer.MemoryCopy((void*)pSource, (void*)pDest, nBytes, nBytes);
            return pDest;
        }

        /// <summary>Copies nBytes of the text (as ANSI bytes, zero-padded) to memory.</summary>
        public static IntPtr MemCopyString(IntPtr pDest, string cSource, uint nBytes)
        {
            byte[] b = AnsiEncoding.GetBytes(cSource ?? "");
            for (uint i = 0; i < nBytes; i++) Marshal.WriteByte(pDest, (int)i, i < b.Length ? b[i] : (byte)0);
            return pDest;
        }

        /// <summary>nBytes of memory as text.</summary>
        public static string Mem2String(IntPtr p, uint nBytes) => ReadAnsi(p, (int)nBytes);

        /// <summary>A zero-terminated copy of the text in memory allocated with MemAlloc.</summary>
        public static __Psz StringAlloc(string c) => new __Psz(AllocAnsi(c ?? ""));

        public static string Psz2String(__Psz p) => p.IsNull ? "" : (string)p;

        internal static IntPtr AllocAnsi(string text)
        {
            byte[] b = AnsiEncoding.GetBytes(text);
            IntPtr p = Marshal.AllocHGlobal(b.Length + 1);
            Marshal.Copy(b, 0, p, b.Length);
            Marshal.WriteByte(p, b.Length, 0);
            return p;
        }

        /// <summary>ANSI text in memory: up to the zero byte when nBytes is negative, else exactly nBytes.</summary>
        internal static string ReadAnsi(IntPtr p, int nBytes)
        {
            if (p == IntPtr.Zero) return "";
            if (nBytes < 0)
            {
                nBytes = 0;
                while (Marshal.ReadByte(p, nBytes) != 0) nBytes++;
            }
            byte[] b = new byte[nBytes];
            Marshal.Copy(p, b, 0, nBytes);
            return AnsiEncoding.GetString(b);
        }

        // ---------- types and values ----------
        public static bool IsPtr(__Usual u) => u.IsPtr;

        /// <summary>The VO type number of the value (see __UsualType).</summary>
        public static uint UsualType(__Usual u)
        {
            object v = ToObject(u);
            switch (v)
            {
                case null: return (uint)__UsualType.Void;
                case int _: return (uint)__UsualType.Long;
                case long _: return (uint)__UsualType.Int64;
                case __Float _: return (uint)__UsualType.Float;
                case __Date _: return (uint)__UsualType.Date;
                case string _: return (uint)__UsualType.String;
                case bool _: return (uint)__UsualType.Logic;
                case __Array _: return (uint)__UsualType.Array;
                case __Symbol _: return (uint)__UsualType.Symbol;
                case IntPtr _: return (uint)__UsualType.Ptr;
                case ICodeblock _: return (uint)__UsualType.Codeblock;
                default: return (uint)__UsualType.Object;
            }
        }

        /// <summary>The empty value of a VO type number.</summary>
        public static __Usual EmptyUsual(uint nType)
        {
            switch ((__UsualType)nType)
            {
                case __UsualType.Long:
                case __UsualType.Int64: return 0;
                case __UsualType.Float:
                case __UsualType.Real8: return new __Float(0, 0, 0);
                case __UsualType.Date: return default(__Date);
                case __UsualType.String:
                case __UsualType.Psz: return "";
                case __UsualType.Logic: return false;
                case __UsualType.Array: return new __Array();
                case __UsualType.Symbol: return default(__Symbol);
                case __UsualType.Ptr: return IntPtr.Zero;
                default: return __Usual._NIL;
            }
        }

        public static __Usual iif(bool lCondition, __Usual uTrue, __Usual uFalse) => lCondition ? uTrue : uFalse;

        public static bool Between(__Usual x, __Usual nMin, __Usual nMax) => x >= nMin && x <= nMax;

        // ---------- symbols and classes ----------
        public static __Symbol String2Symbol(string c) => new __Symbol(c);
        public static string Symbol2String(__Symbol s) => s.ToString();

        /// <summary>The class name of an object, as an upper-case symbol.</summary>
        public static __Symbol ClassName(object o)
        {
            if (o is __Usual u) o = ToObject(u);
            return o == null ? new __Symbol("") : new __Symbol(o.GetType().Name);
        }

        /// <summary>
        /// Calls a function by name (found as the macro compiler finds it) with the array's elements
        /// as arguments; NIL when no loaded assembly has it (the library's optional callbacks).
        /// </summary>
        public static __Usual _CallClipFunc(string cName, __Array aArgs)
        {
            MethodInfo m = Macro.FindFunction(cName);
            if (m == null) return __Usual._NIL;
            return Late.Invoke(m, null, aArgs == null ? new __Usual[0] : aArgs.ToArray());
        }

        // ---------- arrays ----------
        public static __Array ArrayCreate(uint nElements) => new __Array(nElements);

        /// <summary>Fills nCount elements from the 1-based nStart (default all) with the value.</summary>
        public static __Array AFill(__Usual a, __Usual uValue, __Usual nStart, __Usual nCount)
        {
            var arr = (__Array)a;
            int start = nStart.IsNil ? 0 : Math.Max(0, (int)nStart - 1);
            int end = nCount.IsNil ? arr.Length : Math.Min(arr.Length, start + (int)nCount);
            for (int i = start; i < end; i++) arr[i] = uValue;
            return arr;
        }

        // ---------- strings ----------
        public static string PadR(__Usual u, __Usual nLen, __Usual cFill) => Pad(u, nLen, cFill, false);
        public static string PadL(__Usual u, __Usual nLen, __Usual cFill) => Pad(u, nLen, cFill, true);

        private static string Pad(__Usual u, __Usual nLen, __Usual cFill, bool left)
        {
            string s = PadText(u);
            int n = (int)nLen;
            char fill = cFill.IsString && ((string)cFill).Length > 0 ? ((string)cFill)[0] : ' ';
            if (s.Length >= n) return s.Substring(0, Math.Max(0, n));
            return left ? s.PadLeft(n, fill) : s.PadRight(n, fill);
        }

        private static string PadText(__Usual u) => u.IsString ? (string)u : (u.IsNumeric ? Core.Functions.AllTrim(Str(u)) : (u.IsNil ? "" : AsString(u)));

        public static string Pad(__Usual u, __Usual nLen, __Usual cFill) => Pad(u, nLen, cFill, false);

        /// <summary>The value centred in nLen characters.</summary>
        public static string PadC(__Usual u, __Usual nLen, __Usual cFill)
        {
            string s = PadText(u);
            int n = (int)nLen;
            char fill = cFill.IsString && ((string)cFill).Length > 0 ? ((string)cFill)[0] : ' ';
            if (s.Length >= n) return s.Substring(0, Math.Max(0, n));
            int left = (n - s.Length) / 2;
            return new string(fill, left) + s + new string(fill, n - s.Length - left);
        }

        /// <summary>A value whose order is the reverse of the value's (for descending keys).</summary>
        public static __Usual Descend(__Usual u)
        {
            if (u.IsString) return new string(((string)u).Select(c => (char)(c <= 0xFF ? 0xFF - c : 0xFFFF - c)).ToArray());
            if (u.IsNumeric) return -u;
            if (u.IsDate) return 5231808 - ((__Date)u).JulianDay;
            if (u.IsLogic) return !(bool)u;
            return u;
        }

        /// <summary>Soft carriage returns (8Dh 0Ah) made hard (0Dh 0Ah).</summary>
        public static string HardCR(string c) => (c ?? "").Replace("\u008D\n", "\r\n");

        /// <summary>The text with its hard line ends replaced by cHard and its soft ones by cSoft.</summary>
        public static string MemoTran(string c, __Usual cHard, __Usual cSoft)
        {
            string hard = cHard.IsNil ? ";" : (string)cHard, soft = cSoft.IsNil ? " " : (string)cSoft;
            return (c ?? "").Replace("\r\n", hard).Replace("\u008D\n", soft);
        }

        /// <summary>The lines of a text wrapped at nWidth (words kept whole where they fit).</summary>
        private static List<string> MemoLines(string c, int width)
        {
            var lines = new List<string>();
            if (width <= 0) width = 79;
            foreach (string para in (c ?? "").Replace("\u008D\n", " ").Replace("\r\n", "\n").Split('\n'))
            {
                string rest = para;
                if (rest.Length == 0) { lines.Add(""); continue; }
                while (rest.Length > width)
                {
                    int cut = rest.LastIndexOf(' ', width);
                    if (cut <= 0) cut = width;
                    lines.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut).TrimStart(' ');
                }
                lines.Add(rest);
            }
            if (lines.Count > 0 && (c ?? "").EndsWith("\n", StringComparison.Ordinal) && lines[lines.Count - 1].Length == 0) lines.RemoveAt(lines.Count - 1);
            return lines;
        }

        public static uint MLCount(string c, __Usual nWidth) => (uint)MemoLines(c, nWidth.IsNil ? 79 : (int)nWidth).Count;

        /// <summary>The nth (1-based) wrapped line of a text, padded to the width.</summary>
        public static string MemoLine(string c, __Usual nWidth, __Usual nLine)
        {
            int width = nWidth.IsNil ? 79 : (int)nWidth;
            int n = nLine.IsNil ? 1 : (int)nLine;
            var lines = MemoLines(c, width);
            return n >= 1 && n <= lines.Count ? lines[n - 1].PadRight(width) : new string(' ', width);
        }

        private static Random _random = new Random();

        /// <summary>A random number from 0 up to 1; a seed starts a new sequence.</summary>
        public static __Float Rand(__Usual nSeed)
        {
            if (!nSeed.IsNil) _random = new Random((int)nSeed);
            return new __Float(_random.NextDouble());
        }

        /// <summary>How many times cSearch occurs in cTarget.</summary>
        public static uint Occurs(string cSearch, string cTarget)
        {
            if (string.IsNullOrEmpty(cSearch) || cTarget == null) return 0;
            uint n = 0;
            for (int p = cTarget.IndexOf(cSearch, StringComparison.Ordinal); p >= 0; p = cTarget.IndexOf(cSearch, p + cSearch.Length, StringComparison.Ordinal)) n++;
            return n;
        }

        /// <summary>The 1-based line (CR LF separated) of the first occurrence of cSearch, 0 when absent.</summary>
        public static uint ATLine(string cSearch, string cTarget) => LineOf(cSearch, cTarget, StringComparison.Ordinal);
        public static uint ATCLine(string cSearch, string cTarget) => LineOf(cSearch, cTarget, StringComparison.OrdinalIgnoreCase);

        private static uint LineOf(string cSearch, string cTarget, StringComparison cmp)
        {
            if (string.IsNullOrEmpty(cSearch) || cTarget == null) return 0;
            int p = cTarget.IndexOf(cSearch, cmp);
            if (p < 0) return 0;
            uint line = 1;
            for (int i = 0; i < p; i++) if (cTarget[i] == '\n') line++;
            return line;
        }

        /// <summary>A number as 8 hexadecimal digits; a text as the hex of its characters.</summary>
        public static string AsHexString(__Usual u)
        {
            if (u.IsString)
            {
                var sb = new StringBuilder();
                foreach (char c in (string)u) sb.Append(((int)c & 0xFF).ToString("X2"));
                return sb.ToString();
            }
            return ((uint)(long)u).ToString("X8");
        }

        // ---------- numbers ----------
        public static __Usual Ceil(__Usual n) => n.IsLong ? n : (__Usual)(long)Math.Ceiling((double)n);
        public static __Float Cos(__Usual n) => new __Float(Math.Cos((double)n));
        public static __Float Sin(__Usual n) => new __Float(Math.Sin((double)n));
        public static __Float Tan(__Usual n) => new __Float(Math.Tan((double)n));
        public static __Float Cot(__Usual n) => new __Float(1.0 / Math.Tan((double)n));
        public static __Float Pow(__Usual x, __Usual y) => new __Float(Math.Pow((double)x, (double)y));
        public static __Float Sqrt(__Usual n) => new __Float(Math.Sqrt((double)n));
        public static __Float Log(__Usual n) => new __Float(Math.Log((double)n));

        private static uint _digits = 10, _epoch = 1900;
        private static bool _century = true;
        private static char _decimalSep = '.';

        public static uint SetDecimal() => (uint)SetDecimalValue;
        public static uint SetDigit() => _digits;
        public static uint SetDecimalSep() => _decimalSep;

        // ---------- dates and times ----------
        /// <summary>Four-digit years in DToC (on) or two (off).</summary>
        public static bool SetCentury() => _century;
        public static bool SetCentury(bool lNew)
        {
            bool old = _century;
            _century = lNew;
            if (lNew && DateFormat.IndexOf("YYYY", StringComparison.Ordinal) < 0) DateFormat = DateFormat.Replace("YY", "YYYY");
            if (!lNew) DateFormat = DateFormat.Replace("YYYY", "YY");
            return old;
        }

        /// <summary>The first year of the century window for two-digit years.</summary>
        public static uint SetEpoch(uint nYear) { uint old = _epoch; _epoch = nYear; return old; }

        /// <summary>A date in the SetDateFormat format.</summary>
        internal static string DateText(__Date d)
        {
            string f = DateFormat;
            if (d.IsEmpty)
            {
                var sb = new StringBuilder();
                foreach (char c in f) sb.Append(c == 'D' || c == 'M' || c == 'Y' ? ' ' : c);
                return sb.ToString();
            }
            string r = f.Replace("YYYY", d.Year.ToString("0000")).Replace("YY", (d.Year % 100).ToString("00"));
            r = r.Replace("MM", d.Month.ToString("00")).Replace("DD", d.Day.ToString("00"));
            return r;
        }

        /// <summary>Reads a date written in the SetDateFormat format; empty when it is not one.</summary>
        internal static __Date DateOfText(string s)
        {
            s = (s ?? "").Trim();
            if (s.Length == 0) return default(__Date);
            string f = DateFormat;
            var parts = new List<int>();
            var order = new List<char>();
            foreach (char c in f)
                if ((c == 'D' || c == 'M' || c == 'Y') && (order.Count == 0 || order[order.Count - 1] != c)) order.Add(c);
            foreach (string p in s.Split(new[] { '.', '/', '-', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                parts.Add(int.TryParse(p, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : -1);
            if (parts.Count != 3 || order.Count != 3 || parts.Contains(-1)) return default(__Date);
            int day = parts[order.IndexOf('D')], month = parts[order.IndexOf('M')], year = parts[order.IndexOf('Y')];
            if (year < 100) year = FullYear(year);
            if (month < 1 || month > 12 || day < 1 || year < 1 || day > DateTime.DaysInMonth(year, month)) return default(__Date);
            return new __Date(year, month, day);
        }

        private static int FullYear(int yy)
        {
            int century = (int)_epoch / 100 * 100;
            int y = century + yy;
            if (y < _epoch) y += 100;
            return y;
        }

        /// <summary>A date of the ANSI form yyyy.mm.dd (any separators).</summary>
        public static __Date CToDAnsi(string c)
        {
            string[] p = (c ?? "").Trim().Split(new[] { '.', '/', '-', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length < 3) return default(__Date);
            if (!int.TryParse(p[0], out int y) || !int.TryParse(p[1], out int m) || !int.TryParse(p[2], out int d)) return default(__Date);
            if (y < 100) y = FullYear(y);
            if (m < 1 || m > 12 || d < 1 || y < 1 || d > DateTime.DaysInMonth(y, m)) return default(__Date);
            return new __Date(y, m, d);
        }

        public static __Date ConDate(uint nYear, uint nMonth, uint nDay)
        {
            if (nMonth < 1 || nMonth > 12 || nDay < 1 || nYear < 1 || nDay > DateTime.DaysInMonth((int)nYear, (int)nMonth)) return default(__Date);
            return new __Date((int)nYear, (int)nMonth, (int)nDay);
        }

        public static string ConTime(uint nHours, uint nMinutes, uint nSeconds) => nHours.ToString("00") + ":" + nMinutes.ToString("00") + ":" + nSeconds.ToString("00");

        /// <summary>Day of the week, 1 for Sunday; 0 for an empty date.</summary>
        public static uint DoW(__Date d) => d.IsEmpty ? 0u : (uint)d.ToDateTime().DayOfWeek + 1;

        private static readonly string[] _days = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
        private static readonly string[] _months = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };

        public static string NToCDoW(uint nDay) => nDay >= 1 && nDay <= 7 ? _days[nDay - 1] : "";
        public static string NToCMonth(uint nMonth) => nMonth >= 1 && nMonth <= 12 ? _months[nMonth - 1] : "";
        public static string CDoW(__Date d) => NToCDoW(DoW(d));
        public static string CMonth(__Date d) => NToCMonth((uint)d.Month);

        /// <summary>Whole days in a number of seconds.</summary>
        public static int Days(double nSeconds) => (int)(nSeconds / 86400);

        /// <summary>The time between two "hh:mm:ss" times, as "hh:mm:ss" (over midnight when the end is earlier).</summary>
        public static string ElapTime(string cStart, string cEnd)
        {
            double s = TimeSeconds(cStart), e = TimeSeconds(cEnd);
            double d = e - s;
            if (d < 0) d += 86400;
            uint n = (uint)d;
            return ConTime(n / 3600, n / 60 % 60, n % 60);
        }

        private static double TimeSeconds(string c)
        {
            string[] p = (c ?? "").Split(':');
            double r = 0;
            for (int i = 0; i < 3; i++) r = r * 60 + (i < p.Length ? ValText(p[i]) : 0);
            return r;
        }

        public static uint GetTickCountLow() => (uint)Environment.TickCount;

        public static ushort LoWord(uint n) => (ushort)(n & 0xFFFF);

        // ---------- errors ----------
        private static uint _dosError;

        public static uint DosError() => _dosError;
        public static uint DosError(uint nNew) { uint old = _dosError; _dosError = nNew; return old; }

        /// <summary>The text of a DOS error number.</summary>
        public static string DosErrString(uint n)
        {
            switch (n)
            {
                case 0: return "";
                case 2: return "File not found";
                case 3: return "Path not found";
                case 4: return "Too many open files";
                case 5: return "Access denied";
                case 32: return "Sharing violation";
                default: return "DOS error " + n;
            }
        }

        /// <summary>The text of a runtime general error code (Gencode).</summary>
        public static string ErrString(uint n)
        {
            switch (n)
            {
                case 1: return "Argument error";
                case 2: return "Bound error";
                case 3: return "String overflow";
                case 4: return "Numeric overflow";
                case 5: return "Zero divisor";
                case 6: return "Numeric error";
                case 7: return "Syntax error";
                case 8: return "Operation too complex";
                case 11: return "Memory low";
                case 12: return "Undefined function";
                case 13: return "No exported method";
                case 14: return "Variable does not exist";
                case 15: return "Alias does not exist";
                case 16: return "No exported variable";
                case 21: return "Create error";
                case 22: return "Open error";
                case 23: return "Close error";
                case 24: return "Read error";
                case 25: return "Write error";
                case 33: return "Data type error";
                case 34: return "Data width error";
                case 35: return "Workarea not in use";
                case 36: return "Workarea not indexed";
                case 37: return "Exclusive required";
                case 38: return "Lock required";
                case 39: return "Write not allowed";
                case 41: return "Lock Failure";
                case 50: return "Invalid argument";
                default: return "Error " + n;
            }
        }

        // ---------- files ----------
        /// <summary>The files (and with "D" the folders) fitting a mask: {name, size, date, time, attributes} each.</summary>
        public static __Array Directory(string cMask, string cAttributes)
        {
            var result = new __Array();
            string mask = LocalPath(cMask ?? "");
            string dir = Path.GetDirectoryName(mask);
            if (string.IsNullOrEmpty(dir)) dir = ".";
            string pattern = Path.GetFileName(mask);
            if (string.IsNullOrEmpty(pattern) || pattern == "*.*") pattern = "*";
            if (!System.IO.Directory.Exists(dir)) return result;
            bool folders = (cAttributes ?? "").ToUpperInvariant().IndexOf('D') >= 0;
            if (folders)
                foreach (string d in System.IO.Directory.GetDirectories(dir, pattern))
                {
                    var info = new DirectoryInfo(d);
                    result.Add(new __Array(new __Usual[] { info.Name, 0, new __Date(info.LastWriteTime), info.LastWriteTime.ToString("HH:mm:ss"), "D" }));
                }
            foreach (string f in System.IO.Directory.GetFiles(dir, pattern))
            {
                var info = new FileInfo(f);
                // Every file gets the attribute letter "A" and every folder "D", whatever its real
                // attributes; X#'s Directory reports each entry's actual attribute letters.
                result.Add(new __Array(new __Usual[] { info.Name, (int)Math.Min(int.MaxValue, info.Length), new __Date(info.LastWriteTime), info.LastWriteTime.ToString("HH:mm:ss"), "A" }));
            }
            return result;
        }

        /// <summary>Moves the pointer of a file handle (clipper form: handle, offset, origin).</summary>
        public static int FSeek(params __Usual[] args)
        {
            IntPtr h = args.Length > 0 ? (IntPtr)args[0] : IntPtr.Zero;
            int offset = args.Length > 1 ? (int)args[1] : 0;
            uint origin = args.Length > 2 ? (uint)args[2] : 0u;
            return Core.Functions.FSeek3(h, offset, origin);
        }

        // ---------- Transform ----------
        /// <summary>
        /// A value as text by a picture: the functions @! (upper), @B (left), @Z (blank zero), @E
        /// (European separators), @R (literals kept), @X/@C (DB/CR), @( (negatives in brackets); the
        /// template 9 # digit, . decimal point, , thousands, * $ fills, A N X ! L Y for texts and logic.
        /// </summary>
        public static string Transform(__Usual uValue, string cPicture) => Picture.Format(uValue, cPicture ?? "");
    }
}

namespace XSharp.RT
{
    /// <summary>Transform's picture formatting.</summary>
    internal static class Picture
    {
        public static string Format(__Usual u, string picture)
        {
            string functions = "", template = picture;
            if (picture.StartsWith("@", StringComparison.Ordinal))
            {
                int sp = picture.IndexOf(' ');
                functions = (sp < 0 ? picture.Substring(1) : picture.Substring(1, sp - 1)).ToUpperInvariant();
                template = sp < 0 ? "" : picture.Substring(sp + 1);
            }
            if (u.IsNumeric) return Number((double)u, u, functions, template);
            if (u.IsLogic)
            {
                bool b = (bool)u;
                if (template.ToUpperInvariant().IndexOf('Y') >= 0) return b ? "Y" : "N";
                return b ? "T" : "F";
            }
            if (u.IsDate)
            {
                var d = (__Date)u;
                if (functions.IndexOf('E') >= 0)
                {
                    string old = Functions.DateFormat;
                    Functions.DateFormat = Functions.DateFormat.IndexOf("YYYY", StringComparison.Ordinal) >= 0 ? "DD/MM/YYYY" : "DD/MM/YY";
                    string r = Functions.DateText(d);
                    Functions.DateFormat = old;
                    return r;
                }
                return Functions.DateText(d);
            }
            if (u.IsNil) return "";
            string s = u.IsString ? (string)u : Functions.AsString(u);
            return Text(s, functions, template);
        }

        private static string Text(string s, string functions, string template)
        {
            bool upper = functions.IndexOf('!') >= 0;
            if (template.Length == 0) return upper ? s.ToUpper() : s;
            var sb = new StringBuilder();
            int pos = 0;
            foreach (char t in template)
            {
                char tu = char.ToUpperInvariant(t);
                if (tu == 'A' || tu == 'N' || tu == 'X' || tu == '9' || tu == '#' || tu == '!' || tu == 'L' || tu == 'Y')
                {
                    char c = pos < s.Length ? s[pos] : ' ';
                    pos++;
                    sb.Append(tu == '!' || upper ? char.ToUpper(c) : c);
                }
                else
                {
                    sb.Append(t);
                    if (functions.IndexOf('R') < 0) pos++;
                }
            }
            return sb.ToString();
        }

        private static string Number(double v, __Usual u, string functions, string template)
        {
            bool euro = functions.IndexOf('E') >= 0;
            bool zeroBlank = functions.IndexOf('Z') >= 0;
            bool left = functions.IndexOf('B') >= 0;
            bool brackets = functions.IndexOf('(') >= 0;
            string result;
            if (template.Length == 0 || template.IndexOfAny(new[] { '9', '#' }) < 0)
            {
                result = Functions.Str(u);
                if (euro) result = result.Replace('.', ',');
            }
            else
            {
                int point = template.IndexOf('.');
                int decimals = 0;
                if (point >= 0)
                    for (int i = point + 1; i < template.Length; i++) if (template[i] == '9' || template[i] == '#') decimals++;
                bool negative = v < 0;
                string digits = Math.Round(Math.Abs(v), decimals, MidpointRounding.AwayFromZero).ToString("F" + decimals, CultureInfo.InvariantCulture);
                string intPart = decimals > 0 ? digits.Substring(0, digits.Length - decimals - 1) : digits;
                string decPart = decimals > 0 ? digits.Substring(digits.Length - decimals) : "";
                int intSlots = 0;
                for (int i = 0; i < (point < 0 ? template.Length : point); i++) if (template[i] == '9' || template[i] == '#') intSlots++;
                string sign = negative && !brackets ? "-" : "";
                string ip = intPart == "0" && decimals > 0 && intSlots == 0 ? "" : intPart;
                if (ip.Length + sign.Length > intSlots) return new string('*', template.Length);
                // integer part, right to left
                var chars = template.ToCharArray();
                int k = ip.Length - 1;
                int end = point < 0 ? chars.Length : point;
                bool signDone = sign.Length == 0;
                for (int i = end - 1; i >= 0; i--)
                {
                    char t = chars[i];
                    if (t == '9' || t == '#')
                    {
                        if (k >= 0) chars[i] = ip[k--];
                        else if (!signDone) { chars[i] = '-'; signDone = true; }
                        else chars[i] = ' ';
                    }
                    else if (t == ',')
                    {
                        chars[i] = k >= 0 ? (euro ? '.' : ',') : ' ';
                    }
                    else if (t == '*' || t == '$')
                    {
                        if (k >= 0) chars[i] = ip[k--];
                    }
                }
                if (point >= 0)
                {
                    chars[point] = euro ? ',' : '.';
                    int d = 0;
                    for (int i = point + 1; i < chars.Length; i++)
                    {
                        char t = chars[i];
                        if (t == '9' || t == '#') chars[i] = d < decPart.Length ? decPart[d++] : '0';
                        else if (t == ',') chars[i] = euro ? '.' : ',';
                    }
                }
                // leading blanks of '*' and '$' templates take their fill character
                for (int i = 0; i < end; i++)
                {
                    if (chars[i] != ' ') break;
                    if (template[i] == '*' || template[i] == '$') chars[i] = template[i];
                }
                result = new string(chars);
                if (brackets && negative) result = "(" + result.Trim() + ")";
            }
            if (zeroBlank && v == 0) return new string(' ', result.Length);
            if (functions.IndexOf('X') >= 0 && v < 0) result += " DB";
            if (functions.IndexOf('C') >= 0 && v > 0) result += " CR";
            if (left) result = result.TrimStart().PadRight(result.Length);
            return result;
        }
    }
}
