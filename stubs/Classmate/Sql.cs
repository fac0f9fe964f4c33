// Stand-in for Classmate's SQL helpers (Classmate_Sql) and its data server base class
// (IDataServer) that the report library's SQL data source (011) calls: a statement's text goes
// to the ODBC driver through VOWin32APILibrary's SQLExecDirect and SQLPrepare. Written from the
// library's calls; not Classmate itself.
using System;
using System.Collections.Generic;
using XSharp;
using XSharp.Internal;

namespace Classmate_Sql
{
    public static class Functions
    {
        /// <summary>Runs the SQL text on the statement at once; the ODBC return code.</summary>
        public static unsafe short MySqlExecDirect(string cSQL, void* hStmt)
        {
            List<IntPtr> aPsz = new List<IntPtr>();
            try
            {
                return VOWin32APILibrary.Functions.SQLExecDirect(hStmt, new __Psz(CompilerServices.String2Psz(cSQL, aPsz)), (int)XSharp.Core.Functions.SLen(cSQL));
            }
            finally
            {
                CompilerServices.String2PszRelease(aPsz);
            }
        }

        /// <summary>Prepares the SQL text on the statement for SQLExecute; the ODBC return code.</summary>
        public static unsafe short MySqlPrepare(string cSQL, void* hStmt)
        {
            List<IntPtr> aPsz = new List<IntPtr>();
            try
            {
                return VOWin32APILibrary.Functions.SQLPrepare(hStmt, new __Psz(CompilerServices.String2Psz(cSQL, aPsz)), (int)XSharp.Core.Functions.SLen(cSQL));
            }
            finally
            {
                CompilerServices.String2PszRelease(aPsz);
            }
        }
    }
}

namespace Classmate
{
    /// <summary>
    /// A server of data rows: its position (Bof, Eof, moves), its fields by number or symbol, and
    /// writing and locking. Subclasses give each of them.
    /// </summary>
    public abstract class IDataServer
    {
        public abstract bool Bof { get; }
        public abstract bool Eof { get; }
        public abstract uint FCount { get; }
        public abstract bool Append(bool lReleaseLocks);
        public abstract bool Close();
        public abstract bool Delete();
        public abstract __Usual FieldGet(uint nField);
        public abstract __Usual FieldGetSym(__Symbol symField);
        public abstract string FieldName(uint nField);
        public abstract bool FieldPut(uint nField, __Usual xValue);
        public abstract int FieldTypeUsual(uint nField);
        public abstract int FieldWidth(uint nField);
        public abstract bool GoBottom();
        public abstract bool Goto(uint nRecNo);
        public abstract bool GoTop();
        public abstract bool RLock(__Usual nRecNo);
        public abstract bool Skip(int nRecords);
        public abstract bool Unlock(__Usual nRecNo);
    }
}
