using XSharp;
using RT = XSharp.RT.Functions;
using static ReportPro3.OdbcDefines;

namespace ReportPro3
{
    public partial class rpSQLField
    {
        /// <summary>A column of a SQL table (oSQLTable), or a user column of the query when the table is NIL.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oSQLTable", "cName", "cAbsName" })]
        public rpSQLField(params __Usual[] args)
            : base(args != null && args.Length >= 1 ? args[0] : __Usual._NIL, 0u,
                  args != null && args.Length >= 2 ? args[1] : "", args != null && args.Length >= 3 ? args[2] : "")
        {
            oSQLTable = (rpSQLTable)__Usual.ToObject(args != null && args.Length >= 1 ? args[0] : __Usual._NIL);
        }
    }

    public unsafe partial class rpSQLParameter
    {
        /// <summary>
        /// A parameter bound as input: its name and expression, and, when given, its value
        /// (nSize bytes for a pointer). Its length word starts as NULL and its SQL type is
        /// taken from the first value.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cName", "cExpression", "xValue", "nSize" })]
        public rpSQLParameter(params __Usual[] args) : base(args)
        {
            IoDirection = 1;
            ODBCType = SQLPARAMDEFAULT;
            pBytes = (void*)RT.MemAlloc(4u);
            *(int*)pBytes = SQL_NULL_DATA;
            if (args != null && args.Length >= 3)
            {
                SetValue(args[2], args.Length >= 4 ? (int)args[3] : 0);
            }
        }
    }

    public partial class rpSQLListColumns
    {
        /// <summary>The columns of tables on the connection (Execute lists them).</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oConnection" })]
        public rpSQLListColumns(params __Usual[] args) : base(args)
        {
        }
    }

    public partial class rpSQLListTables
    {
        /// <summary>The tables on the connection (Execute lists them).</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oConnection" })]
        public rpSQLListTables(params __Usual[] args) : base(args)
        {
        }
    }
}
