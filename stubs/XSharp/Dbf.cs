// Stand-in for the VO DBF class DbServer: real dBASE files, read into memory when opened and
// written back whole when changed, through the RDD's DBF file (DbfFile in Rdd.cs, driver DBFNTX).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XSharp;
using XSharp.RDD;

namespace VO
{
    public class DbServer : DataServer
    {
        private const string Driver = "DBFNTX";
        private readonly List<DbfField> _fields;
        /// <summary>The file read, kept for its fields' coding; it is closed.</summary>
        private readonly DbfFile _layout;
        private bool _dirty;
        public string FileSpec { get; }
        public bool Used { get; private set; }

        public DbServer(params __Usual[] args)
        {
            string file = (string)args[0];
            if (string.IsNullOrEmpty(Path.GetExtension(file))) file += ".dbf";
            FileSpec = XSharp.RT.Functions.LocalPath(file);
            _layout = new DbfFile(FileSpec, true, true, Driver);
            try
            {
                _fields = _layout.Fields;
                FieldNames = _fields.Select(f => f.Name).ToList();
                uint count = _layout.RecCount;
                for (uint r = 1; r <= count; r++)
                {
                    byte[] rec = _layout.ReadRecord(r);
                    Rows.Add(_fields.Select(f => __Usual.ToObject(_layout.GetValue(f, rec))).ToArray());
                }
            }
            finally
            {
                _layout.Close();
            }
            Used = true;
        }

        /// <summary>A blank record of the file's layout.</summary>
        private byte[] BlankRecord() => Enumerable.Repeat((byte)' ', 1 + _fields.Sum(f => f.Len)).ToArray();

        protected override __Usual EmptyValue(int n) => _layout.GetValue(_fields[n - 1], BlankRecord());

        public bool Append(params __Usual[] args)
        {
            byte[] rec = BlankRecord();
            Rows.Add(_fields.Select(f => __Usual.ToObject(_layout.GetValue(f, rec))).ToArray());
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
            byte[] rec = BlankRecord();
            _layout.PutValue(_fields[n - 1], rec, value);
            Rows[Position][n - 1] = __Usual.ToObject(_layout.GetValue(_fields[n - 1], rec));
            _dirty = true;
            return value;
        }

        /// <summary>Writes the file anew with the records in memory.</summary>
        public bool Commit()
        {
            if (_dirty)
            {
                DbfFile.Create(FileSpec, _fields, Driver);
                var dbf = new DbfFile(FileSpec, false, false, Driver);
                try
                {
                    foreach (object[] row in Rows)
                    {
                        uint nRec = dbf.Append();
                        byte[] rec = dbf.ReadRecord(nRec);
                        for (int i = 0; i < _fields.Count; i++) dbf.PutValue(_fields[i], rec, new __Usual(row[i]));
                        dbf.WriteRecord(nRec, rec);
                    }
                }
                finally
                {
                    dbf.Close();
                }
            }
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
    }
}
