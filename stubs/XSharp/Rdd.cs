// Stand-in for the X# RDD (XSharp.RT.Functions' work-area functions and the DBFCDX/DBFNTX/DBFMDX
// drivers): real dBASE files (.DBF) with their memo files (.FPT for DBFCDX, .DBT otherwise),
// work areas with aliases, the selected-area stack, orders, seek, filters and relations.
//
// Index files: the real NTX/CDX/MDX formats are not to be had. An index file of this stand-in
// (extension .NTX, .CDX or .MDX by driver) is a text file holding its orders' definitions, one a
// line: "ORDER<TAB>tag<TAB>key expression<TAB>for condition<TAB>unique (T/F)<TAB>descending (T/F)".
// When the file is opened, each order is built in memory by evaluating its key (with the macro
// compiler) for every record; the orders follow appends and field changes of the work area.
// Written from the callers; not the X# runtime itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace XSharp
{
    /// <summary>Calls run inside a work area given by number (the report library's cross-tab areas).</summary>
    public static class AreaExtensions
    {
        public static __Usual _AreaEval(this uint nArea, Func<__Usual> f) => RT.Functions.__AreaEval<__Usual>(nArea, f);
        public static void _AreaClosure(this uint nArea, Action a) => RT.Functions.__AreaEval<bool>(nArea, () => { a(); return true; });
    }
}

namespace XSharp.RDD
{
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>A field of a DBF file.</summary>
    internal class DbfField
    {
        public string Name;
        public char Type;
        public int Len;
        public int Dec;
        public int Offset;
    }

    /// <summary>A DBF file opened in one work area: records are read from and written to the file as they are reached.</summary>
    internal class DbfFile
    {
        public readonly string Path;
        public readonly List<DbfField> Fields = new List<DbfField>();
        public readonly bool ReadOnly;
        private readonly FileStream _fs;
        private readonly MemoFile _memo;
        private int _headerLen, _recLen;
        private static Encoding Enc => RT.Functions.AnsiEncoding;

        public DbfFile(string path, bool shared, bool readOnly, string driver)
        {
            Path = path;
            ReadOnly = readOnly;
            // The shared argument is not read here. The file is always opened with
            // FileShare.ReadWrite, so even an exclusive open lets other streams read and write it.
            // The X# DBF drivers open an exclusive table without sharing it.
            _fs = new FileStream(path, FileMode.Open, readOnly ? FileAccess.Read : FileAccess.ReadWrite, FileShare.ReadWrite);
            byte[] h = new byte[32];
            ReadAt(0, h);
            _headerLen = BitConverter.ToUInt16(h, 8);
            _recLen = BitConverter.ToUInt16(h, 10);
            byte[] d = new byte[_headerLen];
            ReadAt(0, d);
            int offset = 1;
            for (int p = 32; p + 32 <= _headerLen && d[p] != 0x0D; p += 32)
            {
                int end = 0;
                while (end < 11 && d[p + end] != 0) end++;
                var f = new DbfField { Name = Encoding.ASCII.GetString(d, p, end).Trim().ToUpperInvariant(), Type = (char)d[p + 11], Len = d[p + 16], Dec = d[p + 17], Offset = offset };
                if (f.Type == 'C' && f.Dec > 0) f.Len += f.Dec * 256;
                Fields.Add(f);
                offset += f.Len;
            }
            if (Fields.Any(f => f.Type == 'M'))
            {
                string fpt = System.IO.Path.ChangeExtension(path, ".fpt"), dbt = System.IO.Path.ChangeExtension(path, ".dbt");
                string memo = File.Exists(fpt) ? fpt : (File.Exists(dbt) ? dbt : (driver == "DBFCDX" ? fpt : dbt));
                if (File.Exists(memo)) _memo = new MemoFile(memo, readOnly);
            }
        }

        private void ReadAt(long pos, byte[] b)
        {
            _fs.Seek(pos, SeekOrigin.Begin);
            int n = 0;
            while (n < b.Length)
            {
                int r = _fs.Read(b, n, b.Length - n);
                if (r <= 0) break;
                n += r;
            }
        }

        /// <summary>The number of records, read from the header (another area may have appended).</summary>
        public uint RecCount
        {
            get
            {
                byte[] b = new byte[4];
                ReadAt(4, b);
                return BitConverter.ToUInt32(b, 0);
            }
        }

        public byte[] ReadRecord(uint recNo)
        {
            byte[] b = new byte[_recLen];
            if (recNo < 1 || recNo > RecCount)
            {
                for (int i = 0; i < b.Length; i++) b[i] = (byte)' ';
                return b;
            }
            ReadAt(_headerLen + (long)(recNo - 1) * _recLen, b);
            return b;
        }

        public void WriteRecord(uint recNo, byte[] rec)
        {
            if (ReadOnly) throw new Error("DBFFILE", "Write not allowed: " + Path) { Gencode = 39 };
            _fs.Seek(_headerLen + (long)(recNo - 1) * _recLen, SeekOrigin.Begin);
            _fs.Write(rec, 0, rec.Length);
            _fs.Flush();
        }

        /// <summary>Appends a blank record; gives its number.</summary>
        public uint Append()
        {
            if (ReadOnly) throw new Error("DBFFILE", "Write not allowed: " + Path) { Gencode = 39 };
            uint n = RecCount + 1;
            byte[] rec = new byte[_recLen];
            for (int i = 0; i < rec.Length; i++) rec[i] = (byte)' ';
            _fs.Seek(_headerLen + (long)(n - 1) * _recLen, SeekOrigin.Begin);
            _fs.Write(rec, 0, rec.Length);
            _fs.WriteByte(0x1A);
            SetCount(n);
            return n;
        }

        public void Zap()
        {
            if (ReadOnly) throw new Error("DBFFILE", "Write not allowed: " + Path) { Gencode = 39 };
            _fs.SetLength(_headerLen);
            _fs.Seek(_headerLen, SeekOrigin.Begin);
            _fs.WriteByte(0x1A);
            SetCount(0);
        }

        private void SetCount(uint n)
        {
            var now = DateTime.Now;
            _fs.Seek(1, SeekOrigin.Begin);
            _fs.Write(new[] { (byte)(now.Year - 1900), (byte)now.Month, (byte)now.Day }, 0, 3);
            _fs.Write(BitConverter.GetBytes(n), 0, 4);
            _fs.Flush();
        }

        public __Usual GetValue(DbfField f, byte[] rec)
        {
            switch (f.Type)
            {
                case 'C':
                    return Enc.GetString(rec, f.Offset, f.Len);
                case 'N':
                case 'F':
                    {
                        string s = Encoding.ASCII.GetString(rec, f.Offset, f.Len).Trim();
                        double d = RT.Functions.ValText(s);
                        if (f.Dec == 0 && Math.Abs(d) < int.MaxValue) return (int)d;
                        return new __Float(d, f.Len, f.Dec);
                    }
                case 'D':
                    {
                        string s = Encoding.ASCII.GetString(rec, f.Offset, f.Len);
                        return s.Trim().Length == 0 ? default(__Date) : __Date.FromText(s);
                    }
                case 'L':
                    {
                        char c = (char)rec[f.Offset];
                        return c == 'T' || c == 't' || c == 'Y' || c == 'y';
                    }
                case 'I':
                    return BitConverter.ToInt32(rec, f.Offset);
                case 'B':
                    return new __Float(BitConverter.ToDouble(rec, f.Offset), 0, f.Dec);
                case 'Y':
                    return new __Float(BitConverter.ToInt64(rec, f.Offset) / 10000.0, 0, 4);
                case 'M':
                case 'G':
                    {
                        long block = f.Len == 4 ? BitConverter.ToInt32(rec, f.Offset) : (long)RT.Functions.ValText(Encoding.ASCII.GetString(rec, f.Offset, f.Len));
                        return _memo == null || block <= 0 ? "" : _memo.Read(block);
                    }
                default:
                    return Enc.GetString(rec, f.Offset, f.Len);
            }
        }

        public void PutValue(DbfField f, byte[] rec, __Usual v)
        {
            byte[] b;
            switch (f.Type)
            {
                case 'N':
                case 'F':
                    {
                        string s = v.IsNil ? "" : ((double)v).ToString("F" + f.Dec, CultureInfo.InvariantCulture);
                        if (s.Length > f.Len) s = new string('*', f.Len);
                        b = Encoding.ASCII.GetBytes(s.PadLeft(f.Len));
                        break;
                    }
                case 'D':
                    b = Encoding.ASCII.GetBytes(v.IsDate ? RT.Functions.DToS(v) : "        ");
                    break;
                case 'L':
                    b = new[] { (byte)((bool)v ? 'T' : 'F') };
                    break;
                case 'I':
                    b = BitConverter.GetBytes((int)v);
                    break;
                case 'B':
                    b = BitConverter.GetBytes((double)v);
                    break;
                case 'Y':
                    b = BitConverter.GetBytes((long)Math.Round((double)v * 10000));
                    break;
                case 'M':
                case 'G':
                    {
                        string text = (string)v;
                        long block = 0;
                        if (text.Length > 0)
                        {
                            if (_memo == null) throw new Error("DBFFILE", "No memo file of " + Path);
                            block = _memo.Write(text);
                        }
                        b = f.Len == 4 ? BitConverter.GetBytes((int)block) : Encoding.ASCII.GetBytes(block == 0 ? new string(' ', f.Len) : block.ToString(CultureInfo.InvariantCulture).PadLeft(f.Len));
                        break;
                    }
                default:
                    {
                        string s = v.IsNil ? "" : (v.IsString ? (string)v : RT.Functions.AsString(v));
                        byte[] t = Enc.GetBytes(s);
                        b = new byte[f.Len];
                        for (int i = 0; i < f.Len; i++) b[i] = i < t.Length ? t[i] : (byte)' ';
                        break;
                    }
            }
            Array.Copy(b, 0, rec, f.Offset, Math.Min(b.Length, f.Len));
        }

        public void Close()
        {
            _fs.Dispose();
            _memo?.Close();
        }

        /// <summary>Writes a new empty DBF (and its memo file when it has memo fields).</summary>
        public static void Create(string path, List<DbfField> fields, string driver)
        {
            bool memo = fields.Any(f => f.Type == 'M');
            int recLen = 1 + fields.Sum(f => f.Len);
            int headerLen = 32 + 32 * fields.Count + 1;
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            using (var w = new BinaryWriter(fs))
            {
                var now = DateTime.Now;
                byte version = !memo ? (byte)0x03 : (driver == "DBFCDX" ? (byte)0xF5 : (driver == "DBFMDX" ? (byte)0x8B : (byte)0x83));
                w.Write(version);
                w.Write((byte)(now.Year - 1900)); w.Write((byte)now.Month); w.Write((byte)now.Day);
                w.Write(0);
                w.Write((ushort)headerLen);
                w.Write((ushort)recLen);
                w.Write(new byte[20]);
                foreach (var f in fields)
                {
                    var name = new byte[11];
                    Encoding.ASCII.GetBytes(f.Name.ToUpperInvariant(), 0, Math.Min(10, f.Name.Length), name, 0);
                    w.Write(name);
                    w.Write((byte)f.Type);
                    w.Write(new byte[4]);
                    w.Write((byte)(f.Len & 0xFF));
                    w.Write((byte)(f.Type == 'C' ? f.Len >> 8 : f.Dec));
                    w.Write(new byte[14]);
                }
                w.Write((byte)0x0D);
                w.Write((byte)0x1A);
            }
            if (memo) MemoFile.Create(System.IO.Path.ChangeExtension(path, driver == "DBFCDX" ? ".fpt" : ".dbt"), driver);
        }
    }

    /// <summary>A memo file: .FPT (FoxPro blocks with a type and length) or .DBT (dBase III text ended by 1Ah, dBase IV blocks).</summary>
    internal class MemoFile
    {
        private readonly FileStream _fs;
        private readonly bool _fpt;
        private readonly int _blockSize;
        private static Encoding Enc => RT.Functions.AnsiEncoding;

        public MemoFile(string path, bool readOnly)
        {
            _fs = new FileStream(path, FileMode.Open, readOnly ? FileAccess.Read : FileAccess.ReadWrite, FileShare.ReadWrite);
            _fpt = path.EndsWith(".fpt", StringComparison.OrdinalIgnoreCase);
            byte[] h = Read(0, 22);
            if (_fpt) _blockSize = Math.Max(1, (h[6] << 8) | h[7]);
            else
            {
                int bs = BitConverter.ToUInt16(h, 20);
                _blockSize = bs >= 64 && bs % 64 == 0 ? bs : 512;
            }
        }

        private byte[] Read(long pos, int n)
        {
            byte[] b = new byte[n];
            _fs.Seek(pos, SeekOrigin.Begin);
            int got = 0;
            while (got < n)
            {
                int r = _fs.Read(b, got, n - got);
                if (r <= 0) break;
                got += r;
            }
            return b;
        }

        public string Read(long block)
        {
            long pos = block * _blockSize;
            if (pos >= _fs.Length) return "";
            if (_fpt)
            {
                byte[] h = Read(pos, 8);
                int len = (h[4] << 24) | (h[5] << 16) | (h[6] << 8) | h[7];
                return Enc.GetString(Read(pos + 8, Math.Max(0, len)));
            }
            byte[] head = Read(pos, 8);
            if (head[0] == 0xFF && head[1] == 0xFF && head[2] == 0x08 && head[3] == 0x00)
                return Enc.GetString(Read(pos + 8, Math.Max(0, BitConverter.ToInt32(head, 4) - 8)));
            var text = new List<byte>();
            _fs.Seek(pos, SeekOrigin.Begin);
            int c;
            while ((c = _fs.ReadByte()) >= 0 && c != 0x1A) text.Add((byte)c);
            return Enc.GetString(text.ToArray());
        }

        /// <summary>Writes the text into new blocks at the end; gives the first block.</summary>
        public long Write(string text)
        {
            byte[] data = Enc.GetBytes(text);
            byte[] h = Read(0, 4);
            long next = _fpt ? (uint)((h[0] << 24) | (h[1] << 16) | (h[2] << 8) | h[3]) : BitConverter.ToUInt32(h, 0);
            long pos = next * _blockSize;
            _fs.Seek(pos, SeekOrigin.Begin);
            long len;
            if (_fpt)
            {
                byte[] bh = { 0, 0, 0, 1, (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
                _fs.Write(bh, 0, 8);
                _fs.Write(data, 0, data.Length);
                len = 8 + data.Length;
            }
            else
            {
                _fs.Write(data, 0, data.Length);
                _fs.Write(new byte[] { 0x1A, 0x1A }, 0, 2);
                len = data.Length + 2;
            }
            long blocks = (len + _blockSize - 1) / _blockSize;
            long newNext = next + Math.Max(1, blocks);
            if (_fs.Length < newNext * _blockSize) _fs.SetLength(newNext * _blockSize);
            _fs.Seek(0, SeekOrigin.Begin);
            byte[] nb = _fpt ? new[] { (byte)(newNext >> 24), (byte)(newNext >> 16), (byte)(newNext >> 8), (byte)newNext } : BitConverter.GetBytes((uint)newNext);
            _fs.Write(nb, 0, 4);
            _fs.Flush();
            return next;
        }

        public void Close() => _fs.Dispose();

        public static void Create(string path, string driver)
        {
            bool fpt = path.EndsWith(".fpt", StringComparison.OrdinalIgnoreCase);
            byte[] h = new byte[512];
            if (fpt)
            {
                int blockSize = 64;
                int next = 512 / blockSize;
                h[3] = (byte)next;
                h[6] = (byte)(blockSize >> 8);
                h[7] = (byte)blockSize;
            }
            else
            {
                h[0] = 1;
                if (driver == "DBFMDX") { h[16] = 3; h[20] = 0x00; h[21] = 0x02; }
            }
            File.WriteAllBytes(path, h);
        }
    }

    /// <summary>An order of an index file: its definition and its keys, built in memory in key order.</summary>
    internal class Order
    {
        public string Tag;
        public string KeyExpr;
        public string ForExpr = "";
        public bool Unique;
        public bool Descending;
        /// <summary>Keys compared as bytes (built under SetCollation("BINARY")).</summary>
        public bool Binary;
        public IndexBag Bag;
        public ICodeblock KeyBlock;
        public ICodeblock ForBlock;
        public readonly List<KeyValuePair<__Usual, uint>> Keys = new List<KeyValuePair<__Usual, uint>>();

        /// <summary>Key order: the keys' collation, reversed for a descending order.</summary>
        public int Compare(__Usual a, __Usual b)
        {
            int c = Rdd.CompareKeys(a, b, Binary);
            return Descending ? -c : c;
        }

        private int CompareEntries(KeyValuePair<__Usual, uint> x, KeyValuePair<__Usual, uint> y)
        {
            int c = Compare(x.Key, y.Key);
            return c != 0 ? c : x.Value.CompareTo(y.Value);
        }

        /// <summary>The first position whose key is not below the key (strings: compared on the key's length when lPrefix).</summary>
        public int LowerBound(__Usual key, bool prefix)
        {
            int lo = 0, hi = Keys.Count;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (ComparePrefix(Keys[mid].Key, key, prefix) < 0) lo = mid + 1;
                else hi = mid;
            }
            return lo;
        }

        /// <summary>The first position whose key is above the key.</summary>
        public int UpperBound(__Usual key, bool prefix)
        {
            int lo = 0, hi = Keys.Count;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (ComparePrefix(Keys[mid].Key, key, prefix) <= 0) lo = mid + 1;
                else hi = mid;
            }
            return lo;
        }

        /// <summary>Compares an order's key with a sought key: a shorter sought string matches the keys it starts.</summary>
        public int ComparePrefix(__Usual entry, __Usual key, bool prefix)
        {
            if (prefix && entry.IsString && key.IsString)
            {
                string e = (string)entry, k = (string)key;
                if (k.Length < e.Length) entry = e.Substring(0, k.Length);
            }
            return Compare(entry, key);
        }

        public void Build(WorkArea area)
        {
            Keys.Clear();
            uint n = area.File.RecCount;
            for (uint r = 1; r <= n; r++)
            {
                area.Load(r);
                if (ForBlock != null && !(bool)ForBlock.Eval()) continue;
                Keys.Add(new KeyValuePair<__Usual, uint>(KeyValue(), r));
            }
            Keys.Sort(CompareEntries);
            if (Unique)
            {
                for (int i = Keys.Count - 1; i > 0; i--)
                    if (Compare(Keys[i].Key, Keys[i - 1].Key) == 0) Keys.RemoveAt(i);
            }
        }

        private __Usual KeyValue()
        {
            __Usual k = KeyBlock.Eval();
            // Keys of strings are kept as written; a date, number or logic as itself.
            return k;
        }

        /// <summary>Puts the (changed) record back in key order.</summary>
        public void Update(WorkArea area, uint recNo)
        {
            Keys.RemoveAll(e => e.Value == recNo);
            if (ForBlock != null && !(bool)ForBlock.Eval()) return;
            var entry = new KeyValuePair<__Usual, uint>(KeyValue(), recNo);
            int lo = 0, hi = Keys.Count;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (CompareEntries(Keys[mid], entry) < 0) lo = mid + 1;
                else hi = mid;
            }
            if (Unique && ((lo < Keys.Count && Compare(Keys[lo].Key, entry.Key) == 0) || (lo > 0 && Compare(Keys[lo - 1].Key, entry.Key) == 0))) return;
            Keys.Insert(lo, entry);
        }

        public string Line() => string.Join("\t", "ORDER", Tag, KeyExpr, ForExpr ?? "", Unique ? "T" : "F", Descending ? "T" : "F", Binary ? "BINARY" : "");
    }

    /// <summary>An index file (order bag) open in a work area, holding one or more orders.</summary>
    internal class IndexBag
    {
        public string Path;
        public bool Structural;
        public readonly List<Order> Orders = new List<Order>();

        /// <summary>Reads the orders' definitions of the file and builds them; an error when it is not such a file.</summary>
        public static IndexBag Load(string path, WorkArea area)
        {
            var bag = new IndexBag { Path = path };
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] p = line.Split('\t');
                if (p.Length < 6 || p[0] != "ORDER") continue;
                var o = new Order
                {
                    Tag = p[1],
                    KeyExpr = p[2],
                    ForExpr = p[3],
                    Unique = p[4] == "T",
                    Descending = p[5] == "T",
                    Binary = p.Length > 6 && p[6] == "BINARY",
                    Bag = bag,
                };
                bag.Orders.Add(o);
            }
            if (bag.Orders.Count == 0) throw new Error("DBFINDEX", "Not an index file: " + path) { Gencode = 22 };
            foreach (var o in bag.Orders) area.Compile(o);
            return bag;
        }

        public void Save() => File.WriteAllLines(Path, Orders.Select(o => o.Line()), Encoding.UTF8);
    }

    /// <summary>A relation from a work area to a child area: the child follows the key.</summary>
    internal class Relation
    {
        public WorkArea Child;
        public ICodeblock Key;
        public string Text;
    }

    /// <summary>A work area with its table, orders, filter and relations.</summary>
    internal class WorkArea
    {
        public uint Number;
        public string Alias;
        public string Driver;
        public DbfFile File;
        public uint RecNo;
        public bool Eof, Bof, Found;
        public readonly List<IndexBag> Bags = new List<IndexBag>();
        public Order Current;
        public ICodeblock Filter;
        public readonly List<Relation> Relations = new List<Relation>();
        private byte[] _rec;
        private uint _recOf;
        private int _orderPos = -1;

        public string IndexExt => Driver == "DBFNTX" ? ".NTX" : (Driver == "DBFMDX" ? ".MDX" : ".CDX");
        public IEnumerable<Order> Orders => Bags.SelectMany(b => b.Orders);
        public int OrderNumber(Order o) => o == null ? 0 : Orders.ToList().IndexOf(o) + 1;

        /// <summary>Reads a record into the buffer without moving (for building orders and testing filters).</summary>
        public void Load(uint recNo)
        {
            RecNo = recNo;
            _rec = File.ReadRecord(recNo);
            _recOf = recNo;
        }

        private byte[] Record
        {
            get
            {
                if (_rec == null || _recOf != RecNo) { _rec = File.ReadRecord(RecNo); _recOf = RecNo; }
                return _rec;
            }
        }

        public DbfField Field(uint n) => n >= 1 && n <= File.Fields.Count ? File.Fields[(int)n - 1] : null;
        public uint FieldPos(string name)
        {
            name = (name ?? "").Trim();
            int i = File.Fields.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            return (uint)(i + 1);
        }

        public __Usual GetValue(uint n)
        {
            var f = Field(n);
            if (f == null) throw new Error("FIELDGET", "Field number out of range: " + n) { Gencode = 2 };
            return File.GetValue(f, Record);
        }

        public void PutValue(uint n, __Usual v)
        {
            var f = Field(n);
            if (f == null) throw new Error("FIELDPUT", "Field number out of range: " + n) { Gencode = 2 };
            if (Eof) return;
            byte[] rec = Record;
            File.PutValue(f, rec, v);
            File.WriteRecord(RecNo, rec);
            UpdateOrders();
        }

        public void Append()
        {
            uint n = File.Append();
            Load(n);
            Eof = Bof = false;
            UpdateOrders();
        }

        public void Zap()
        {
            File.Zap();
            foreach (var o in Orders) o.Keys.Clear();
            GoTo(0);
        }

        private void UpdateOrders()
        {
            uint rec = RecNo;
            Rdd.InArea(this, () =>
            {
                foreach (var o in Orders)
                {
                    Load(rec);
                    o.Update(this, rec);
                }
                return true;
            });
            Load(rec);
            _orderPos = -1;
        }

        /// <summary>Compiles an order's key and condition in this area and builds it.</summary>
        public void Compile(Order o)
        {
            if (o.KeyBlock == null) o.KeyBlock = Macro.CompileBlock(o.KeyExpr);
            if (o.ForBlock == null && !string.IsNullOrWhiteSpace(o.ForExpr)) o.ForBlock = Macro.CompileBlock(o.ForExpr);
            uint rec = RecNo;
            bool eof = Eof;
            Rdd.InArea(this, () => { o.Build(this); return true; });
            Load(rec);
            Eof = eof;
            _orderPos = -1;
        }

        /// <summary>Whether the record counts: not deleted (under SetDeleted) and passing the filter.</summary>
        private bool Valid(uint recNo)
        {
            Load(recNo);
            Eof = false;
            if (Rdd.Deleted && Record[0] == (byte)'*') return false;
            if (Filter == null) return true;
            return Rdd.InArea(this, () => (bool)Filter.Eval());
        }

        private int Count => Current != null ? Current.Keys.Count : (int)File.RecCount;
        private uint RecAt(int pos) => Current != null ? Current.Keys[pos].Value : (uint)(pos + 1);

        /// <summary>The position of the current record in the order (or natural order), -1 when it has none.</summary>
        private int Position()
        {
            if (Eof) return -1;
            if (Current == null) return RecNo >= 1 && RecNo <= File.RecCount ? (int)RecNo - 1 : -1;
            if (_orderPos >= 0 && _orderPos < Current.Keys.Count && Current.Keys[_orderPos].Value == RecNo) return _orderPos;
            _orderPos = Current.Keys.FindIndex(e => e.Value == RecNo);
            return _orderPos;
        }

        private void SetEof()
        {
            uint n = File.RecCount + 1;
            Load(n);
            Eof = true;
            _orderPos = -1;
        }

        /// <summary>The first valid record at or after (step 1) or at or before (step -1) the position; false when none.</summary>
        private bool Walk(int pos, int step)
        {
            int count = Count;
            for (int i = pos; i >= 0 && i < count; i += step)
            {
                if (Valid(RecAt(i)))
                {
                    _orderPos = Current != null ? i : -1;
                    return true;
                }
            }
            return false;
        }

        public void GoTop()
        {
            Found = false;
            if (!Walk(0, 1))
            {
                SetEof();
                Bof = true;
            }
            else Bof = false;
            Rdd.ApplyRelations(this);
        }

        public void GoBottom()
        {
            Found = false;
            Bof = false;
            if (!Walk(Count - 1, -1))
            {
                SetEof();
                Bof = true;
            }
            Rdd.ApplyRelations(this);
        }

        public void GoTo(uint recNo)
        {
            Found = false;
            Bof = false;
            if (recNo >= 1 && recNo <= File.RecCount)
            {
                Load(recNo);
                Eof = false;
                _orderPos = -1;
            }
            else SetEof();
            Rdd.ApplyRelations(this);
        }

        public void Skip(int n)
        {
            Found = false;
            if (n == 0)
            {
                if (!Eof) Load(RecNo);
                Rdd.ApplyRelations(this);
                return;
            }
            int step = n > 0 ? 1 : -1;
            int pos = Position();
            Bof = false;
            if (pos < 0)
            {
                if (step > 0) { SetEof(); Rdd.ApplyRelations(this); return; }
                pos = Count;
            }
            for (int k = 0; k < Math.Abs(n); k++)
            {
                int from = pos + step;
                bool found = false;
                for (int i = from; i >= 0 && i < Count; i += step)
                {
                    if (Valid(RecAt(i)))
                    {
                        pos = i;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    if (step > 0) SetEof();
                    else
                    {
                        if (!Walk(0, 1)) SetEof();
                        Bof = true;
                    }
                    Rdd.ApplyRelations(this);
                    return;
                }
                _orderPos = Current != null ? pos : -1;
            }
            Load(RecAt(pos));
            Eof = false;
            Rdd.ApplyRelations(this);
        }

        public bool Seek(__Usual key, bool soft, bool last)
        {
            if (Current == null) throw new Error("DBSEEK", "Workarea not indexed") { Gencode = 36 };
            Bof = false;
            var o = Current;
            bool ok = false;
            if (!last)
            {
                int i = o.LowerBound(key, true);
                for (; i < o.Keys.Count; i++)
                {
                    if (Valid(o.Keys[i].Value)) break;
                }
                if (i < o.Keys.Count)
                {
                    _orderPos = i;
                    ok = o.ComparePrefix(o.Keys[i].Key, key, true) == 0;
                    if (!ok && !soft) SetEof();
                }
                else SetEof();
            }
            else
            {
                int j = o.UpperBound(key, true) - 1;
                for (; j >= 0 && o.ComparePrefix(o.Keys[j].Key, key, true) == 0; j--)
                    if (Valid(o.Keys[j].Value)) break;
                if (j >= 0 && o.ComparePrefix(o.Keys[j].Key, key, true) == 0)
                {
                    _orderPos = j;
                    ok = true;
                }
                else if (soft)
                {
                    if (!Walk(o.UpperBound(key, true), 1)) SetEof();
                }
                else SetEof();
            }
            Found = ok;
            Rdd.ApplyRelations(this);
            return ok;
        }

        /// <summary>The order's position of the current record, 1-based; 0 when it has none.</summary>
        public int KeyPosition() => Position() + 1;

        public void Close()
        {
            File.Close();
            Bags.Clear();
            Current = null;
        }
    }

    /// <summary>The work areas, the selected one and the stack of __pushWorkarea.</summary>
    internal static class Rdd
    {
        public static readonly Dictionary<uint, WorkArea> Areas = new Dictionary<uint, WorkArea>();
        public static uint Selected = 1;
        public static readonly Stack<uint> Pushed = new Stack<uint>();
        public static string Collation = "CLIPPER";
        public static bool Deleted;
        public static readonly Dictionary<int, __Usual> Info = new Dictionary<int, __Usual>();

        public static WorkArea Current => Areas.TryGetValue(Selected, out WorkArea a) ? a : null;

        public static WorkArea Used(string function)
        {
            var a = Current;
            if (a == null) throw new Error(function, "Workarea not in use") { Gencode = 35 };
            return a;
        }

        public static uint FreeArea()
        {
            uint n = 1;
            while (Areas.ContainsKey(n)) n++;
            return n;
        }

        /// <summary>The area of a number (0 a free one) or alias; 0 when there is none.</summary>
        public static uint AreaOf(__Usual area)
        {
            if (area.IsNil) return Selected;
            if (area.IsNumeric) return (uint)area == 0 ? FreeArea() : (uint)area;
            string alias = ((string)area).Trim();
            if (alias.Length == 0) return Selected;
            if (uint.TryParse(alias, out uint n)) return n;
            foreach (var a in Areas.Values) if (string.Equals(a.Alias, alias, StringComparison.OrdinalIgnoreCase)) return a.Number;
            return 0;
        }

        /// <summary>Runs the function with the area selected.</summary>
        public static T InArea<T>(WorkArea area, Func<T> f)
        {
            uint old = Selected;
            Selected = area.Number;
            try { return f(); }
            finally { Selected = old; }
        }

        public static void ApplyRelations(WorkArea parent)
        {
            foreach (var r in parent.Relations)
            {
                if (!Areas.ContainsKey(r.Child.Number)) continue;
                if (parent.Eof)
                {
                    r.Child.GoTo(0);
                    continue;
                }
                __Usual key = InArea(parent, () => r.Key.Eval());
                if (r.Child.Current != null) r.Child.Seek(key, false, false);
                else r.Child.GoTo((uint)key);
            }
        }

        /// <summary>Key collation: strings as bytes (binary) or by the culture; numbers, dates and logic by value.</summary>
        public static int CompareKeys(__Usual a, __Usual b, bool binary)
        {
            if (a.IsString && b.IsString)
            {
                string x = (string)a, y = (string)b;
                if (!binary) return string.Compare(x, y, StringComparison.CurrentCulture);
                byte[] bx = RT.Functions.AnsiEncoding.GetBytes(x), by = RT.Functions.AnsiEncoding.GetBytes(y);
                int n = Math.Min(bx.Length, by.Length);
                for (int i = 0; i < n; i++) if (bx[i] != by[i]) return bx[i].CompareTo(by[i]);
                return bx.Length.CompareTo(by.Length);
            }
            if (a.IsNumeric && b.IsNumeric) return ((double)a).CompareTo((double)b);
            if (a.IsDate && b.IsDate) return ((__Date)a).JulianDay.CompareTo(((__Date)b).JulianDay);
            if (a.IsLogic && b.IsLogic) return ((bool)a).CompareTo((bool)b);
            return __Usual.Compare(a, b);
        }

        public static string WithExtension(string file, string ext)
        {
            file = RT.Functions.LocalPath(file ?? "").Trim();
            if (string.IsNullOrEmpty(System.IO.Path.GetExtension(file))) file += ext;
            return file;
        }
    }
}

namespace XSharp.RT
{
    using XSharp.RDD;

    public static partial class Functions
    {
        // ---------- opening, closing, creating ----------
        /// <summary>Opens a DBF in the selected area (or a new one); the alias defaults to the file's name.</summary>
        public static bool VoDbUseArea(bool lNewArea, string cDriver, string cDataFile, string cAlias, bool lShared, bool lReadOnly)
        {
            string driver = string.IsNullOrEmpty(cDriver) ? "DBFNTX" : cDriver.Trim().ToUpperInvariant();
            if (driver != "DBFNTX" && driver != "DBFCDX" && driver != "DBFMDX") throw new Error("DBUSEAREA", "RDD not available: " + cDriver) { Gencode = 21 };
            string path = RT.Functions.FindFile(Rdd.WithExtension(cDataFile, ".dbf"));
            if (!System.IO.File.Exists(path)) return false;
            string alias = string.IsNullOrWhiteSpace(cAlias) ? System.IO.Path.GetFileNameWithoutExtension(path) : cAlias.Trim();
            alias = alias.ToUpperInvariant();
            if (lNewArea) Rdd.Selected = Rdd.FreeArea();
            else if (Rdd.Current != null) VoDbCloseArea();
            if (Rdd.Areas.Values.Any(a => string.Equals(a.Alias, alias, StringComparison.OrdinalIgnoreCase))) return false;
            DbfFile file;
            try { file = new DbfFile(path, lShared, lReadOnly, driver); }
            catch (System.IO.IOException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
            var area = new WorkArea { Number = Rdd.Selected, Alias = alias, Driver = driver, File = file };
            Rdd.Areas[area.Number] = area;
            if (driver != "DBFNTX")
            {
                // the structural index of the table's name opens with it
                string structural = RT.Functions.FindFile(System.IO.Path.ChangeExtension(path, area.IndexExt));
                if (System.IO.File.Exists(structural))
                {
                    try
                    {
                        var bag = IndexBag.Load(structural, area);
                        bag.Structural = true;
                        area.Bags.Add(bag);
                    }
                    catch (Error) { }
                }
            }
            area.GoTop();
            return true;
        }

        /// <summary>A driver of another assembly (the ADS ones) can't be had here.</summary>
        public static bool VoDbUseArea(bool lNewArea, Type oRddType, string cDataFile, string cAlias, bool lShared, bool lReadOnly)
        {
            if (oRddType == null) return false;
            return VoDbUseArea(lNewArea, oRddType.Name, cDataFile, cAlias, lShared, lReadOnly);
        }

        public static bool VoDbCloseArea()
        {
            var a = Rdd.Current;
            if (a == null) return false;
            a.Close();
            Rdd.Areas.Remove(a.Number);
            foreach (var other in Rdd.Areas.Values) other.Relations.RemoveAll(r => r.Child == a);
            return true;
        }
        public static bool DbCloseArea() => VoDbCloseArea();
        public static bool DbCloseAll()
        {
            uint old = Rdd.Selected;
            foreach (uint n in Rdd.Areas.Keys.ToList())
            {
                Rdd.Selected = n;
                VoDbCloseArea();
            }
            Rdd.Selected = old;
            return true;
        }

        /// <summary>Creates a table from {{name, type, length, decimals}, ...}; args: file, structure, driver, lNew (opens it when given), alias.</summary>
        public static bool DbCreate(params __Usual[] args)
        {
            string file = args.Length > 0 ? (string)args[0] : "";
            var structure = args.Length > 1 ? (__Array)args[1] : null;
            string driver = args.Length > 2 && !args[2].IsNil && ((string)args[2]).Trim().Length > 0 ? ((string)args[2]).Trim().ToUpperInvariant() : "DBFNTX";
            if (structure == null || string.IsNullOrEmpty(file)) return false;
            var fields = new List<DbfField>();
            foreach (__Usual s in structure)
            {
                var f = new DbfField { Name = ((string)s[0]).Trim().ToUpperInvariant(), Type = char.ToUpperInvariant(((string)s[1]).Trim()[0]), Len = (int)s[2], Dec = ((__Array)s).Length > 3 ? (int)s[3] : 0 };
                if (f.Type == 'D') f.Len = 8;
                if (f.Type == 'L') f.Len = 1;
                if (f.Type == 'M') f.Len = 10;
                if (f.Type == 'I') f.Len = 4;
                if (f.Type == 'B') f.Len = 8;
                fields.Add(f);
            }
            string path = Rdd.WithExtension(file, ".dbf");
            DbfFile.Create(path, fields, driver);
            if (args.Length > 3 && !args[3].IsNil)
            {
                string alias = args.Length > 4 && !args[4].IsNil ? (string)args[4] : "";
                return VoDbUseArea((bool)args[3], driver, path, alias, false, false);
            }
            return true;
        }

        // ---------- work areas ----------
        public static uint VoDbGetSelect() => Rdd.Selected;

        /// <summary>Selects an area by number (0: the first free one); gives the area selected.</summary>
        public static uint VoDbSetSelect(int nArea)
        {
            Rdd.Selected = nArea <= 0 ? Rdd.FreeArea() : (uint)nArea;
            return Rdd.Selected;
        }

        public static bool VoDbSelect(uint nNew, out uint nOld)
        {
            nOld = Rdd.Selected;
            Rdd.Selected = nNew == 0 ? Rdd.FreeArea() : nNew;
            return true;
        }

        /// <summary>The number of the area of an alias (or number); with no argument the selected area; 0 when there is none.</summary>
        public static uint Select(params __Usual[] args)
        {
            if (args == null || args.Length == 0 || args[0].IsNil) return Rdd.Selected;
            if (args[0].IsNumeric) return (uint)args[0];
            return Rdd.AreaOf(args[0]);
        }

        public static bool DbSelectArea(params __Usual[] args)
        {
            uint n = Rdd.AreaOf(args != null && args.Length > 0 ? args[0] : __Usual._NIL);
            if (n == 0) throw new Error("DBSELECTAREA", "Alias does not exist: " + (string)args[0]) { Gencode = 15 };
            Rdd.Selected = n;
            return true;
        }

        /// <summary>The alias of an area (0 or none: the selected one); "" when it is not in use.</summary>
        public static string Alias(params __Usual[] args)
        {
            uint n = args == null || args.Length == 0 || args[0].IsNil || (uint)args[0] == 0 ? Rdd.Selected : (uint)args[0];
            return Rdd.Areas.TryGetValue(n, out WorkArea a) ? a.Alias : "";
        }

        public static void __pushWorkarea(__Usual alias)
        {
            uint n = Rdd.AreaOf(alias);
            if (n == 0) throw new Error("__pushWorkarea", "Alias does not exist: " + (string)alias) { Gencode = 15 };
            Rdd.Pushed.Push(Rdd.Selected);
            Rdd.Selected = n;
        }

        public static void __popWorkarea()
        {
            if (Rdd.Pushed.Count > 0) Rdd.Selected = Rdd.Pushed.Pop();
        }

        /// <summary>Runs the function with the given area (number or alias) selected, then selects the previous area again.</summary>
        public static T __AreaEval<T>(__Usual area, Func<T> f)
        {
            __pushWorkarea(area);
            try { return f(); }
            finally { __popWorkarea(); }
        }

        /// <summary>An RDD setting by number: gives the old value and keeps the new one.</summary>
        public static __Usual RddInfo(params __Usual[] args)
        {
            int n = args.Length > 0 ? (int)args[0] : 0;
            Rdd.Info.TryGetValue(n, out __Usual old);
            if (args.Length > 1 && !args[1].IsNil) Rdd.Info[n] = args[1];
            return old;
        }

        /// <summary>The collation of string keys: "BINARY" compares bytes; "CLIPPER" and "WINDOWS" the culture's order.</summary>
        public static string SetCollation(string cCollation)
        {
            // Here the collation is read only by NewOrder, to set a new order's Binary flag.
            // String comparisons outside the orders do not follow it, while in the runtime the
            // collation also governs string comparison.
            string old = Rdd.Collation;
            if (!string.IsNullOrWhiteSpace(cCollation)) Rdd.Collation = cCollation.Trim().ToUpperInvariant();
            return old;
        }

        /// <summary>Whether deleted records are skipped.</summary>
        public static bool SetDeleted(bool lNew) { bool old = Rdd.Deleted; Rdd.Deleted = lNew; return old; }

        // ---------- moving ----------
        public static bool VoDbGoTop() { var a = Rdd.Current; if (a == null) return false; a.GoTop(); return true; }
        public static bool VoDbGoBottom() { var a = Rdd.Current; if (a == null) return false; a.GoBottom(); return true; }
        public static bool VoDbGoto(__Usual uRecord) { var a = Rdd.Current; if (a == null) return false; a.GoTo((uint)Math.Max(0, (long)uRecord)); return true; }
        public static bool VoDbSkip(int nRecords) { var a = Rdd.Current; if (a == null) return false; a.Skip(nRecords); return true; }
        public static bool VoDbSeek(__Usual uKey, bool lSoftSeek) => VoDbSeek(uKey, lSoftSeek, false);
        /// <summary>Seeks the key in the controlling order; soft seek stops at the next greater key; lLast finds the last record of the key.</summary>
        public static bool VoDbSeek(__Usual uKey, bool lSoftSeek, bool lLast)
        {
            var a = Rdd.Used("DBSEEK");
            a.Seek(uKey, lSoftSeek, lLast);
            return true;
        }
        public static bool VoDbEof() => Rdd.Current?.Eof ?? true;
        public static bool VoDbBof() => Rdd.Current?.Bof ?? true;
        public static bool VoDbFound() => Rdd.Current?.Found ?? false;
        public static uint VoDbRecno() => Rdd.Current?.RecNo ?? 0;
        public static bool DbGoto(__Usual uRecord) => VoDbGoto(uRecord);
        public static bool Eof() => VoDbEof();
        public static bool Bof() => VoDbBof();
        public static bool Found() => VoDbFound();
        public static uint RecNo() => VoDbRecno();
        public static uint LastRec() => Rdd.Current?.File.RecCount ?? 0;

        // ---------- fields and records ----------
        public static uint FCount() => (uint)(Rdd.Current?.File.Fields.Count ?? 0);
        public static uint FieldPos(string cName) => Rdd.Current?.FieldPos(cName) ?? 0;
        public static uint FieldPosSym(__Symbol sName) => FieldPos(sName.ToString());

        /// <summary>The value of a field (by number or name) of the current record; NIL when the area is not in use.</summary>
        public static __Usual FieldGet(params __Usual[] args)
        {
            var a = Rdd.Current;
            if (a == null || args == null || args.Length == 0) return __Usual._NIL;
            uint n = args[0].IsNumeric ? (uint)args[0] : a.FieldPos((string)args[0]);
            return a.GetValue(n);
        }

        public static __Usual FieldPut(__Usual nPos, __Usual uValue)
        {
            var a = Rdd.Used("FIELDPUT");
            uint n = nPos.IsNumeric ? (uint)nPos : a.FieldPos((string)nPos);
            a.PutValue(n, uValue);
            return uValue;
        }

        public static bool VoDbFieldGet(uint nPos, ref __Usual uValue)
        {
            var a = Rdd.Current;
            if (a == null || a.Field(nPos) == null) return false;
            uValue = a.GetValue(nPos);
            return true;
        }

        public static bool VoDbFieldPut(uint nPos, __Usual uValue)
        {
            var a = Rdd.Current;
            if (a == null || a.Field(nPos) == null) return false;
            a.PutValue(nPos, uValue);
            return true;
        }

        /// <summary>A field's name (1), type (2), length (3) or decimals (4).</summary>
        public static bool VoDbFieldInfo(uint nOrdinal, uint nPos, ref __Usual uValue)
        {
            var f = Rdd.Current?.Field(nPos);
            if (f == null) return false;
            switch (nOrdinal)
            {
                case 1: uValue = f.Name; return true;
                case 2: uValue = f.Type.ToString(); return true;
                case 3: uValue = f.Len; return true;
                case 4: uValue = f.Dec; return true;
                default: return false;
            }
        }

        public static bool VoDbAppend(bool lReleaseLocks)
        {
            var a = Rdd.Current;
            if (a == null) return false;
            a.Append();
            return true;
        }
        public static bool VoDbZap() { var a = Rdd.Current; if (a == null) return false; a.Zap(); return true; }

        // ---------- filters ----------
        /// <summary>Records for which the block is false are skipped from now on.</summary>
        public static bool VoDbSetFilter(__Usual cbFilter, string cFilter)
        {
            var a = Rdd.Current;
            if (a == null) return false;
            a.Filter = __Usual.ToObject(cbFilter) as ICodeblock;
            if (a.Filter == null && !string.IsNullOrWhiteSpace(cFilter)) a.Filter = Macro.CompileBlock(cFilter);
            return true;
        }
        public static bool VoDbClearFilter()
        {
            var a = Rdd.Current;
            if (a == null) return false;
            a.Filter = null;
            return true;
        }

        // ---------- orders ----------
        private static IndexBag BagOf(WorkArea a, __Usual file)
        {
            if (file.IsNil || ((string)file).Trim().Length == 0) return null;
            string f = ((string)file).Trim();
            string full = System.IO.Path.GetFullPath(RT.Functions.FindFile(Rdd.WithExtension(f, a.IndexExt)));
            return a.Bags.FirstOrDefault(b => string.Equals(System.IO.Path.GetFullPath(b.Path), full, StringComparison.OrdinalIgnoreCase))
                ?? a.Bags.FirstOrDefault(b => string.Equals(System.IO.Path.GetFileNameWithoutExtension(b.Path), System.IO.Path.GetFileNameWithoutExtension(f), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>An order by number (1-based, over all open files or within the file) or tag; null for 0, NIL or none.</summary>
        private static Order OrderOf(WorkArea a, __Usual order, __Usual file)
        {
            var bag = BagOf(a, file);
            var list = bag != null ? bag.Orders : a.Orders.ToList();
            if (order.IsNil) return a.Current;
            if (order.IsNumeric)
            {
                int n = (int)order;
                return n >= 1 && n <= list.Count ? list[n - 1] : null;
            }
            string tag = ((string)order).Trim();
            if (tag.Length == 0) return null;
            return list.FirstOrDefault(o => string.Equals(o.Tag, tag, StringComparison.OrdinalIgnoreCase));
        }

        private static Order NewOrder(string tag, string cExpr, __Usual cbExpr, bool lUnique)
        {
            return new Order
            {
                Tag = tag.ToUpperInvariant(),
                KeyExpr = cExpr,
                Unique = lUnique,
                Binary = Rdd.Collation == "BINARY",
                KeyBlock = __Usual.ToObject(cbExpr) as ICodeblock,
            };
        }

        /// <summary>Creates an order in an index file (added to it when the file is open or exists) and makes it the controlling one; oCondInfo, the conditions, is not read: its callers give none.</summary>
        public static bool VoDbOrdCreate(string cBagName, __Usual uOrder, string cExpression, __Usual cbExpression, bool lUnique, object oCondInfo)
        {
            var a = Rdd.Used("ORDCREATE");
            string path = Rdd.WithExtension(string.IsNullOrWhiteSpace(cBagName) ? System.IO.Path.ChangeExtension(a.File.Path, a.IndexExt) : cBagName, a.IndexExt);
            string tag = uOrder.IsNil || ((string)uOrder).Trim().Length == 0 ? System.IO.Path.GetFileNameWithoutExtension(path) : ((string)uOrder).Trim();
            var o = NewOrder(tag, cExpression, cbExpression, lUnique);
            var bag = BagOf(a, path);
            if (bag == null)
            {
                string existing = RT.Functions.FindFile(path);
                if (a.Driver != "DBFNTX" && System.IO.File.Exists(existing))
                {
                    try { bag = IndexBag.Load(existing, a); }
                    catch (Error) { bag = null; }
                }
                if (bag == null) bag = new IndexBag { Path = path };
                a.Bags.Add(bag);
            }
            bag.Orders.RemoveAll(x => string.Equals(x.Tag, o.Tag, StringComparison.OrdinalIgnoreCase));
            if (a.Driver == "DBFNTX") bag.Orders.Clear();
            o.Bag = bag;
            bag.Orders.Add(o);
            a.Compile(o);
            bag.Save();
            a.Current = o;
            a.GoTop();
            return true;
        }

        /// <summary>Order information by DBOI_* number (see DbOrderInfo): args bag name, order; the value goes to uValue.</summary>
        public static bool VoDbOrderInfo(uint nOrdinal, string cBagName, __Usual uOrder, ref __Usual uValue)
        {
            if (Rdd.Current == null) return false;
            uValue = DbOrderInfo(nOrdinal, cBagName, uOrder);
            return true;
        }

        /// <summary>Args: index file, key expression, key block, unique. The file's one order is tagged with the file's name.</summary>
        public static bool DbCreateIndex(params __Usual[] args)
        {
            string file = (string)args[0];
            string expr = args.Length > 1 ? (string)args[1] : "";
            __Usual cb = args.Length > 2 ? args[2] : __Usual._NIL;
            bool unique = args.Length > 3 && !args[3].IsNil && (bool)args[3];
            var a = Rdd.Used("DBCREATEINDEX");
            string path = Rdd.WithExtension(file, a.IndexExt);
            var open = BagOf(a, path);
            if (open != null)
            {
                if (open.Orders.Contains(a.Current)) a.Current = null;
                a.Bags.Remove(open);
            }
            if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
            return VoDbOrdCreate(path, System.IO.Path.GetFileNameWithoutExtension(path), expr, cb, unique, null);
        }

        /// <summary>Args: index file, order. Opens the file's orders; the first becomes controlling when none is.</summary>
        public static bool DbSetIndex(params __Usual[] args)
        {
            var a = Rdd.Used("DBSETINDEX");
            string path = RT.Functions.FindFile(Rdd.WithExtension((string)args[0], a.IndexExt));
            if (!System.IO.File.Exists(path)) throw new Error("DBSETINDEX", "Open error: " + path) { Gencode = 22, OSCode = 2 };
            var bag = BagOf(a, path);
            if (bag == null)
            {
                bag = IndexBag.Load(path, a);
                a.Bags.Add(bag);
            }
            if (args.Length > 1 && !args[1].IsNil) a.Current = OrderOf(a, args[1], path) ?? a.Current;
            else if (a.Current == null) a.Current = bag.Orders[0];
            a.GoTop();
            return true;
        }

        /// <summary>Args: order, index file: closes that file; with no file all files but the structural one.</summary>
        public static bool DbClearIndex(params __Usual[] args)
        {
            var a = Rdd.Current;
            if (a == null) return false;
            var bag = BagOf(a, args.Length > 1 ? args[1] : __Usual._NIL);
            var close = bag != null ? new List<IndexBag> { bag } : a.Bags.Where(b => !b.Structural).ToList();
            foreach (var b in close)
            {
                if (b.Orders.Contains(a.Current)) a.Current = null;
                a.Bags.Remove(b);
            }
            return true;
        }

        /// <summary>Args: order (number or tag), index file; 0 is the natural order. The record stays.</summary>
        public static bool DbSetOrder(params __Usual[] args)
        {
            var a = Rdd.Used("DBSETORDER");
            __Usual order = args.Length > 0 ? args[0] : __Usual._NIL;
            if (order.IsNil) return true;
            if (order.IsNumeric && (int)order == 0) { a.Current = null; return true; }
            var o = OrderOf(a, order, args.Length > 1 ? args[1] : __Usual._NIL);
            if (o == null) return false;
            a.Current = o;
            return true;
        }

        /// <summary>Args: DBOI_* number (1 condition, 2 key, 3 position, 4 record, 5 tag, 6 order number, 7 bag, 8 index
        /// extension, 9 order count, 11 conditional, 12 descending, 13 unique, 20 full path, 26 key count), index file, order, new setting.</summary>
        public static __Usual DbOrderInfo(params __Usual[] args)
        {
            // The fourth argument, the new setting, is never read, so no order setting can be
            // changed through this call. In the runtime, DbOrderInfo applies it for the settable
            // kinds.
            var a = Rdd.Current;
            if (a == null) return __Usual._NIL;
            int kind = args.Length > 0 ? (int)args[0] : 0;
            __Usual file = args.Length > 1 ? args[1] : __Usual._NIL;
            __Usual order = args.Length > 2 ? args[2] : __Usual._NIL;
            if (order.IsNumeric && (int)order == 0) order = __Usual._NIL;
            if (kind == 8) return a.IndexExt;
            if (kind == 6) return a.Bags.Count == 0 ? __Usual._NIL : (__Usual)a.OrderNumber(a.Current);
            var o = OrderOf(a, order, file);
            var bag = BagOf(a, file);
            switch (kind)
            {
                case 1: return o?.ForExpr ?? "";
                case 2: return o?.KeyExpr ?? "";
                case 3: return o == null ? 0 : (a.Current == o ? a.KeyPosition() : 0);
                case 4: return (int)a.RecNo;
                case 5: return o?.Tag ?? "";
                case 7: return o == null ? "" : System.IO.Path.GetFileName(o.Bag.Path);
                case 9: return bag != null ? bag.Orders.Count : (o != null ? o.Bag.Orders.Count : 0);
                case 11: return o != null && !string.IsNullOrWhiteSpace(o.ForExpr);
                case 12: return o != null && o.Descending;
                case 13: return o != null && o.Unique;
                case 20: return o == null ? "" : System.IO.Path.GetFullPath(o.Bag.Path);
                case 26: return o?.Keys.Count ?? 0;
                default: return __Usual._NIL;
            }
        }

        /// <summary>The tag of an order (number, 0 the controlling one); "" when there is none.</summary>
        public static __Usual OrdName(params __Usual[] args)
        {
            var a = Rdd.Current;
            if (a == null) return "";
            __Usual order = args.Length > 0 ? args[0] : __Usual._NIL;
            if (order.IsNumeric && (int)order == 0) order = __Usual._NIL;
            return OrderOf(a, order, args.Length > 1 ? args[1] : __Usual._NIL)?.Tag ?? "";
        }

        /// <summary>The number of an order (by tag; NIL the controlling one); 0 when there is none.</summary>
        public static __Usual OrdNumber(params __Usual[] args)
        {
            var a = Rdd.Current;
            if (a == null) return 0;
            var o = OrderOf(a, args.Length > 0 ? args[0] : __Usual._NIL, args.Length > 1 ? args[1] : __Usual._NIL);
            return a.OrderNumber(o);
        }

        /// <summary>Sets the controlling order (tag or number, index file; 0 the natural order); gives the previous order's tag. An unknown tag is an error.</summary>
        public static __Usual OrdSetFocus(params __Usual[] args)
        {
            var a = Rdd.Used("ORDSETFOCUS");
            string old = a.Current?.Tag ?? "";
            __Usual order = args.Length > 0 ? args[0] : __Usual._NIL;
            if (order.IsNil) return old;
            if ((order.IsNumeric && (int)order == 0) || (order.IsString && ((string)order).Trim().Length == 0))
            {
                a.Current = null;
                return old;
            }
            var o = OrderOf(a, order, args.Length > 1 ? args[1] : __Usual._NIL);
            if (o == null) throw new Error("ORDSETFOCUS", "Order not found: " + AsString(order)) { Gencode = 36 };
            a.Current = o;
            return old;
        }

        /// <summary>Closes the area's index files but the structural one.</summary>
        public static bool OrdListClear(params __Usual[] args) => DbClearIndex(__Usual._NIL, args.Length > 0 ? args[0] : __Usual._NIL);

        /// <summary>The key expression of an order (0 the controlling one); "" when there is none.</summary>
        public static string IndexKey(params __Usual[] args)
        {
            var a = Rdd.Current;
            if (a == null) return "";
            __Usual order = args.Length > 0 ? args[0] : __Usual._NIL;
            if (order.IsNumeric && (int)order == 0) order = __Usual._NIL;
            return OrderOf(a, order, __Usual._NIL)?.KeyExpr ?? "";
        }

        public static int IndexOrd() { var a = Rdd.Current; return a == null ? 0 : a.OrderNumber(a.Current); }

        // ---------- relations ----------
        /// <summary>Args: child alias or area, key block, key text. The child follows each move of the selected area.</summary>
        public static bool DbSetRelation(params __Usual[] args)
        {
            var a = Rdd.Used("DBSETRELATION");
            uint n = Rdd.AreaOf(args[0]);
            if (n == 0 || !Rdd.Areas.TryGetValue(n, out WorkArea child)) throw new Error("DBSETRELATION", "Alias does not exist: " + AsString(args[0])) { Gencode = 15 };
            string text = args.Length > 2 && !args[2].IsNil ? (string)args[2] : "";
            var key = args.Length > 1 ? __Usual.ToObject(args[1]) as ICodeblock : null;
            if (key == null) key = Macro.CompileBlock(text);
            a.Relations.Add(new Relation { Child = child, Key = key, Text = text });
            Rdd.ApplyRelations(a);
            return true;
        }

        public static bool DbClearRelation()
        {
            var a = Rdd.Current;
            if (a == null) return false;
            a.Relations.Clear();
            return true;
        }

        /// <summary>The key text of the area's nth relation, "" when there is none.</summary>
        public static string DbRelation(uint nRelation)
        {
            var a = Rdd.Current;
            return a != null && nRelation >= 1 && nRelation <= a.Relations.Count ? a.Relations[(int)nRelation - 1].Text : "";
        }

        /// <summary>The child area of the area's nth relation, 0 when there is none.</summary>
        public static uint DbRSelect(uint nRelation)
        {
            var a = Rdd.Current;
            return a != null && nRelation >= 1 && nRelation <= a.Relations.Count ? a.Relations[(int)nRelation - 1].Child.Number : 0;
        }
    }
}
