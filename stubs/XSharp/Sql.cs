// Stand-in for the VO SQL classes (SQLConnection, SQLSelect, SQLStatement) and the DataServer base:
// they hand the program's SQL, as written, to an ODBC data source through System.Data.Odbc.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Text.RegularExpressions;
using XSharp;

namespace VO
{
    /// <summary>The error status of a server: VO's HyperLabel.</summary>
    public class HyperLabel
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public HyperLabel(string name, string caption = null, string description = null)
        {
            Name = name; Caption = caption ?? name; Description = description ?? caption ?? name;
        }
        public override string ToString() => Description;
    }

    /// <summary>A connection to the SQL server. Statements run in a transaction that Commit or Rollback ends.</summary>
    public class SQLConnection
    {
        private OdbcConnection _conn;
        internal OdbcTransaction Transaction;
        public string ConnectString { get; private set; }
        public __Usual Status { get; internal set; }
        public string ErrorMessage => Status.IsNil ? "" : ((HyperLabel)__Usual.ToObject(Status)).Description;

        public static implicit operator __Usual(SQLConnection c) => new __Usual(c);
        public SQLConnection(string connectString) { ConnectString = connectString; }

        public bool Connected => _conn != null && _conn.State == ConnectionState.Open;

        public bool Connect(string connectString = null)
        {
            if (connectString != null) ConnectString = connectString;
            try
            {
                _conn = new OdbcConnection(ConnectString);
                _conn.Open();
                Status = __Usual._NIL;
                return true;
            }
            catch (OdbcException e)
            {
                Status = new __Usual(new HyperLabel("Connect", "Connect", e.Message));
                _conn = null;
                return false;
            }
        }

        /// <summary>The ODBC environment (henv) and connection (hdbc) handles of the open connection, as VO gives them to libraries that share it; null when not connected.</summary>
        public IntPtr EnvHandle => Connected ? OdbcHandle(_conn, true) : IntPtr.Zero;
        public IntPtr ConnHandle => Connected ? OdbcHandle(_conn, false) : IntPtr.Zero;

        /// <summary>The handle held by System.Data.Odbc of Mono: the connection's, or its parent environment's.</summary>
        private static IntPtr OdbcHandle(OdbcConnection conn, bool env)
        {
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var dbc = (System.Runtime.InteropServices.SafeHandle)typeof(OdbcConnection).GetField("_connectionHandle", Private).GetValue(conn);
            if (!env) return dbc.DangerousGetHandle();
            var henv = (System.Runtime.InteropServices.SafeHandle)dbc.GetType().BaseType.GetField("_parentHandle", Private).GetValue(dbc);
            return henv.DangerousGetHandle();
        }

        public bool Disconnect()
        {
            Rollback();
            _conn?.Close();
            _conn = null;
            return true;
        }

        internal OdbcCommand Command(string sql, bool write)
        {
            if (!Connected) throw new Error("SQLConnection", "Not connected");
            if (write && Transaction == null) Transaction = _conn.BeginTransaction();
            var cmd = _conn.CreateCommand();
            cmd.CommandText = PostgreSql(sql);
            cmd.Transaction = Transaction;
            return cmd;
        }

        /// <summary>The values of the statement's "?" markers, in order.</summary>
        internal static void AddParameters(OdbcCommand cmd, __Usual[] args)
        {
            foreach (__Usual a in args ?? new __Usual[0])
                cmd.Parameters.Add(new OdbcParameter { Value = a.IsFloat ? (double)a : a.IsDate ? (object)(DateTime)a : __Usual.ToObject(a) ?? DBNull.Value });
        }

        /// <summary>
        /// Turns the T-SQL forms PostgreSQL can't parse or run into its own, outside string literals:
        /// an identifier in square brackets, [name], into "name" (in lower case, as PostgreSQL keeps
        /// unquoted names), and a select-list alias, name=expression, into expression as name; and
        /// T-SQL's convert(datetime, text, style) into a call of the schema's function
        /// convert_datetime(text, style); a statement's select top n ... into select ... limit n;
        /// desc into desc nulls last, as the SQL server sorts NULL last in descending order.
        /// </summary>
        internal static string PostgreSql(string sql)
        {
            sql = Regex.Replace(sql, @"^(\s*select\s+)top\s+(\d+)\s+(.*)$", "$1$3 limit $2", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            sql = Regex.Replace(sql, @"'(?:[^']|'')*'|\[((?:[^\]]|\]\])*)\]", QuotedName);
            sql = Regex.Replace(sql, @"'(?:[^']|'')*'|\bconvert\s*\(\s*datetime\s*,", m => m.Value[0] == '\'' ? m.Value : "convert_datetime(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"'(?:[^']|'')*'|\bdesc\b", m => m.Value[0] == '\'' ? m.Value : m.Value + " nulls last", RegexOptions.IgnoreCase);
            // The statement with its string literals blanked out, so that only the SQL itself is read.
            string text = Regex.Replace(sql, @"'(?:[^']|'')*'", m => new string(' ', m.Length));
            // Each alias: where its name starts, the name, where its expression starts and ends.
            var aliases = new List<Tuple<int, string, int, int>>();
            foreach (Match select in Regex.Matches(text, @"\bselect\s+(?:distinct\s+)?(?:top\s+\d+\s+)?", RegexOptions.IgnoreCase))
            {
                int start = select.Index + select.Length;
                while (true)
                {
                    int end = EndOfSelectItem(text, start);
                    Match alias = Regex.Match(text.Substring(start, end - start), @"^\s*([A-Za-z_]\w*)\s*=(?!=)");
                    if (alias.Success)
                        aliases.Add(Tuple.Create(start + alias.Groups[1].Index, alias.Groups[1].Value, start + alias.Length, end));
                    if (end == text.Length || text[end] != ',')
                        break;
                    start = end + 1;
                }
            }
            // From the last to the first, so that the positions of the others stay.
            foreach (var alias in aliases.OrderByDescending(t => t.Item1))
            {
                string expression = sql.Substring(alias.Item3, alias.Item4 - alias.Item3).TrimEnd();
                sql = sql.Substring(0, alias.Item1) + expression + " as " + alias.Item2 + sql.Substring(alias.Item3 + expression.Length);
            }
            return sql;
        }

        private static string QuotedName(Match m)
        {
            if (!m.Groups[1].Success)
                return m.Value;
            return "\"" + m.Groups[1].Value.Replace("]]", "]").Replace("\"", "\"\"").ToLowerInvariant() + "\"";
        }

        private static readonly Regex From = new Regex(@"\G(?<!\w)from\b", RegexOptions.IgnoreCase);

        /// <summary>Where an item of a select list ends: at a comma or FROM outside parentheses, or at the list's closing parenthesis.</summary>
        private static int EndOfSelectItem(string text, int start)
        {
            int depth = 0;
            for (int i = start; i < text.Length; i++)
            {
                if (text[i] == '(')
                    depth++;
                else if (text[i] == ')')
                    depth--;
                if (depth < 0)
                    return i;
                if (depth == 0 && text[i] == ',')
                    return i;
                if (depth == 0 && From.IsMatch(text, i))
                    return i;
            }
            return text.Length;
        }

        public bool Commit()
        {
            if (Transaction == null) return true;
            try { Transaction.Commit(); return true; }
            catch (OdbcException e) { Status = new __Usual(new HyperLabel("Commit", "Commit", e.Message)); return false; }
            finally { Transaction = null; }
        }

        public bool Rollback()
        {
            if (Transaction == null) return true;
            try { Transaction.Rollback(); return true; }
            catch (OdbcException) { return false; }
            catch (InvalidOperationException) { return false; }
            finally { Transaction = null; }
        }
    }

    /// <summary>A statement that returns no rows (insert, update, delete, DDL).</summary>
    public class SQLStatement
    {
        private readonly SQLConnection _conn;
        public string SQLString { get; set; }
        public __Usual Status { get; private set; }

        public SQLStatement(__Usual sql, __Usual conn)
        {
            SQLString = (string)sql;
            _conn = (SQLConnection)__Usual.ToObject(conn);
        }

        public bool Execute(params __Usual[] args)
        {
            try
            {
                using (var cmd = _conn.Command(SQLString, true))
                {
                    SQLConnection.AddParameters(cmd, args);
                    cmd.ExecuteNonQuery();
                }
                Status = __Usual._NIL;
                return true;
            }
            catch (Exception e) when (e is OdbcException || e is InvalidOperationException || e is Error)
            {
                Status = new __Usual(new HyperLabel("Execute", "SQL error", e.Message + " [" + SQLString + "]"));
                return false;
            }
        }
    }

    /// <summary>The record navigation shared by SQL selects and DBF tables.</summary>
    public abstract partial class DataServer
    {
        protected List<string> FieldNames = new List<string>();
        protected List<object[]> Rows = new List<object[]>();
        protected int Position;
        protected bool BeforeFirst;

        public static implicit operator __Usual(DataServer s) => new __Usual(s);

        public virtual bool EoF => Position >= Rows.Count;
        public virtual bool BoF => Rows.Count == 0 || BeforeFirst;
        public virtual int RecCount => Rows.Count;
        public virtual int RecNo => Math.Min(Position, Rows.Count) + 1;
        public virtual int FCount => FieldNames.Count;
        public __Usual Status { get; protected set; }

        public virtual string FieldName(int n) => n >= 1 && n <= FieldNames.Count ? FieldNames[n - 1].ToUpperInvariant() : "";

        public virtual int FieldPos(__Usual field)
        {
            if (field.IsNumeric) return (int)field;
            string name = (string)field;
            return FieldNames.FindIndex(f => string.Equals(f, name, StringComparison.OrdinalIgnoreCase)) + 1;
        }

        public virtual __Usual FIELDGET(__Usual field)
        {
            int n = FieldPos(field);
            if (n == 0) throw new Error("FIELDGET", "Unknown field " + (string)field);
            if (EoF) return EmptyValue(n);
            return new __Usual(Rows[Position][n - 1]);
        }

        protected virtual __Usual EmptyValue(int n) => __Usual._NIL;

        public virtual bool Skip(int n = 1)
        {
            BeforeFirst = false;
            Position += n;
            if (Position < 0) { Position = 0; BeforeFirst = true; }
            if (Position > Rows.Count) Position = Rows.Count;
            return true;
        }
        public virtual bool GoTop() { Position = 0; BeforeFirst = false; return true; }
        public virtual bool GoBottom() { Position = Math.Max(0, Rows.Count - 1); BeforeFirst = false; return true; }
        public virtual bool GoTo(int recNo) { Position = Math.Max(0, Math.Min(Rows.Count, recNo - 1)); BeforeFirst = false; return true; }
        public virtual bool Close() { Rows = new List<object[]>(); Position = 0; return true; }
        public virtual bool Refresh() => true;
    }

    /// <summary>A select whose rows are read into memory when it is executed; Execute's arguments fill its "?" markers.</summary>
    public class SQLSelect : DataServer
    {
        private readonly SQLConnection _conn;
        public string SQLString { get; set; }

        /// <summary>As in VO, a select given its statement and connection runs at once.</summary>
        public SQLSelect(__Usual sql, __Usual conn)
        {
            SQLString = (string)sql;
            _conn = (SQLConnection)__Usual.ToObject(conn);
            // VO runs the select when it is created; one with "?" markers waits for Execute's values.
            if (_conn != null && SQLString.Length > 0 && SQLString.IndexOf('?') < 0) Execute();
        }

        public virtual bool Execute(params __Usual[] args)
        {
            Rows = new List<object[]>();
            FieldNames = new List<string>();
            Position = 0;
            BeforeFirst = false;
            try
            {
                if (_conn == null) throw new Error("SQLSelect", "No connection");
                using (var cmd = _conn.Command(SQLString, false))
                {
                    SQLConnection.AddParameters(cmd, args);
                    using (var r = cmd.ExecuteReader())
                    {
                        for (int i = 0; i < r.FieldCount; i++) FieldNames.Add(r.GetName(i));
                        while (r.Read())
                        {
                            var row = new object[r.FieldCount];
                            r.GetValues(row);
                            Rows.Add(row);
                        }
                    }
                }
                Status = __Usual._NIL;
                return true;
            }
            catch (Exception e) when (e is OdbcException || e is InvalidOperationException || e is Error)
            {
                Status = new __Usual(new HyperLabel("Execute", "SQL error", e.Message + " [" + SQLString + "]"));
                return false;
            }
        }

        public override bool Refresh() => Execute();

        /// <summary>Pairs of two columns for up to nMax rows from the current one on.</summary>
        public __Usual GetLookupTable(__Usual nMax, __Usual field1, __Usual field2 = default(__Usual))
        {
            var a = new __Array();
            int max = nMax.IsNil ? int.MaxValue : (int)nMax;
            while (!EoF && a.Length < max)
            {
                a.Add(new __Array(field2.IsNil ? new[] { FIELDGET(field1) } : new[] { FIELDGET(field1), FIELDGET(field2) }));
                Skip();
            }
            return a;
        }
    }
}
