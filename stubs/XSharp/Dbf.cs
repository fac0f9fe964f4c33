// Stand-in for the VO DBF class DbServer: real dBASE III files
// (fields C, N, D, L), read into memory when opened and written back when changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using XSharp;

namespace VO
{
    public class DbServer : DataServer
    {
        internal class Field { public string Name; public char Type; public int Len; public int Dec; }

        private static readonly Encoding Enc = Encoding.GetEncoding(1250);
        private readonly List<Field> _fields = new List<Field>();
        private bool _dirty;
        public string FileSpec { get; }
        public bool Used { get; private set; }

        public DbServer(params __Usual[] args)
        {
            string file = (string)args[0];
            if (string.IsNullOrEmpty(Path.GetExtension(file))) file += ".dbf";
            FileSpec = XSharp.RT.Functions.LocalPath(file);
            Read();
            Used = true;
        }

        private void Read()
        {
            byte[] b = File.ReadAllBytes(FileSpec);
            int count = BitConverter.ToInt32(b, 4);
            int headerLen = BitConverter.ToUInt16(b, 8);
            int recLen = BitConverter.ToUInt16(b, 10);
            for (int p = 32; p + 32 <= headerLen && b[p] != 0x0D; p += 32)
            {
                string name = Encoding.ASCII.GetString(b, p, 11).TrimEnd('\0', ' ');
                _fields.Add(new Field { Name = name, Type = (char)b[p + 11], Len = b[p + 16], Dec = b[p + 17] });
            }
            FieldNames = _fields.Select(f => f.Name).ToList();
            for (int r = 0; r < count; r++)
            {
                int off = headerLen + r * recLen + 1;
                var row = new object[_fields.Count];
                for (int i = 0; i < _fields.Count; i++)
                {
                    row[i] = Decode(_fields[i], Enc.GetString(b, off, _fields[i].Len));
                    off += _fields[i].Len;
                }
                Rows.Add(row);
            }
        }

        private static object Decode(Field f, string s)
        {
            switch (f.Type)
            {
                case 'N':
                case 'F':
                    double d = XSharp.RT.Functions.ValText(s);
                    return f.Dec == 0 ? (object)(long)d : new __Float(d, f.Len, f.Dec);
                case 'D': return s.Trim().Length == 0 ? default(__Date) : __Date.FromText(s);
                case 'L': return s == "T" || s == "t" || s == "Y" || s == "y";
                default: return s;
            }
        }

        private static string Encode(Field f, __Usual v)
        {
            string s;
            switch (f.Type)
            {
                case 'N':
                case 'F':
                    s = ((double)v).ToString("F" + f.Dec, CultureInfo.InvariantCulture).PadLeft(f.Len);
                    return s.Length > f.Len ? new string('*', f.Len) : s;
                case 'D': return XSharp.RT.Functions.DToS(v);
                case 'L': return (bool)v ? "T" : "F";
                default:
                    s = (string)v;
                    return s.Length > f.Len ? s.Substring(0, f.Len) : s.PadRight(f.Len);
            }
        }

        protected override __Usual EmptyValue(int n)
        {
            var f = _fields[n - 1];
            return new __Usual(Decode(f, new string(' ', f.Len)));
        }

        public bool Append(params __Usual[] args)
        {
            Rows.Add(_fields.Select(f => Decode(f, new string(' ', f.Len))).ToArray());
            Position = Rows.Count - 1;
            BeforeFirst = false;
            _dirty = true;
            return true;
        }

        /// <summary>Stores the value (cut to the field's width) in the current record and returns it.</summary>
        public __Usual FIELDPUT(__Usual field, __Usual value)
        {
            int n = FieldPos(field);
            if (n == 0) throw new Error("FIELDPUT", "Unknown field " + (string)field);
            if (EoF) return __Usual._NIL;
            Rows[Position][n - 1] = Decode(_fields[n - 1], Encode(_fields[n - 1], value));
            _dirty = true;
            return value;
        }
        public __Usual FieldPut(__Usual field, __Usual value) => FIELDPUT(field, value);

        public bool Commit()
        {
            if (_dirty) Write(FileSpec, _fields, Rows.Select(r => r.Select(o => new __Usual(o)).ToArray()));
            _dirty = false;
            return true;
        }

        public override bool Close()
        {
            if (!Used) return true;
            Commit();
            Used = false;
            return base.Close();
        }

        internal static void Write(string file, List<Field> fields, IEnumerable<__Usual[]> rows)
        {
            var list = rows.ToList();
            int recLen = 1 + fields.Sum(f => f.Len);
            int headerLen = 32 + 32 * fields.Count + 1;
            using (var fs = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            using (var w = new BinaryWriter(fs))
            {
                var now = DateTime.Now;
                w.Write((byte)0x03);
                w.Write((byte)(now.Year - 1900)); w.Write((byte)now.Month); w.Write((byte)now.Day);
                w.Write(list.Count);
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
                    w.Write((byte)f.Len);
                    w.Write((byte)f.Dec);
                    w.Write(new byte[14]);
                }
                w.Write((byte)0x0D);
                foreach (var r in list)
                {
                    w.Write((byte)' ');
                    for (int i = 0; i < fields.Count; i++) w.Write(Enc.GetBytes(Encode(fields[i], r[i])));
                }
                w.Write((byte)0x1A);
            }
        }
    }
}
