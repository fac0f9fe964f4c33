// Stand-in for the ODBC 2.x part of VOWin32APILibrary (ODBC32 as VO declares it): the SQL* functions
// and SQL_* constants that the report library's SQL data source calls, in the forms it calls them.
// Each call is handed on to this machine's ODBC driver manager (unixODBC, libodbc.so.2) by P/Invoke,
// so the statements run on the server through its driver. What the driver lacks it reports, and the
// caller's own fallback runs. The 64-bit driver manager takes lengths as SQLLEN/SQLULEN (8 bytes)
// where VO passes 4-byte values; this file converts them. SQLDriverConnect passes no window to the
// driver manager (unixODBC reads a window as its prompt plug-in's data). SQLAllocStmt, SQLPrepare, SQLExecDirect and SQLNumResultCols serve the
// library's statement and result-set halves and the Classmate SQL calls they go through.
// psqlODBC reads the ANSI text of a connection opened through its Unicode calls (the program's) in
// the locale's encoding; on a connection the library did not open, the SQL text, character columns
// and parameters go to the driver as UTF-16, turned into and from the runtime's code page 1250.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XSharp;

namespace VOWin32APILibrary
{
    /// <summary>The ODBC constants the SQL data source names.</summary>
    public static class Constants
    {
        // Return codes
        public const short SQL_SUCCESS_WITH_INFO = 1;

        // SQLFreeStmt options
        public const ushort SQL_CLOSE = 0;
        public const ushort SQL_DROP = 1;
        public const ushort SQL_RESET_PARAMS = 3;

        // SQLExtendedFetch fetch types
        public const ushort SQL_FETCH_NEXT = 1;
        public const ushort SQL_FETCH_FIRST = 2;
        public const ushort SQL_FETCH_LAST = 3;
        public const ushort SQL_FETCH_PRIOR = 4;
        public const ushort SQL_FETCH_ABSOLUTE = 5;
        public const ushort SQL_FETCH_RELATIVE = 6;

        // SQL data types (ODBC 2.x numbers)
        public const short SQL_CHAR = 1;
        public const short SQL_NUMERIC = 2;
        public const short SQL_DECIMAL = 3;
        public const short SQL_INTEGER = 4;
        public const short SQL_SMALLINT = 5;
        public const short SQL_FLOAT = 6;
        public const short SQL_REAL = 7;
        public const short SQL_DOUBLE = 8;
        public const short SQL_DATE = 9;
        public const short SQL_TIME = 10;
        public const short SQL_TIMESTAMP = 11;
        public const short SQL_VARCHAR = 12;
        public const short SQL_LONGVARCHAR = -1;
        public const short SQL_BINARY = -2;
        public const short SQL_VARBINARY = -3;
        public const short SQL_LONGVARBINARY = -4;
        public const short SQL_BIGINT = -5;
        public const short SQL_TINYINT = -6;
        public const short SQL_BIT = -7;
        public const short SQL_WCHAR = -8;
        public const short SQL_WVARCHAR = -9;
        public const short SQL_WLONGVARCHAR = -10;

        // C data types
        public const short SQL_C_CHAR = 1;
        public const short SQL_C_DOUBLE = 8;
        public const short SQL_C_DEFAULT = 99;
        public const short SQL_C_BINARY = -2;
        public const short SQL_C_SLONG = -16;
    }

    public static unsafe partial class Functions
    {
        private const string ODBC = "libodbc.so.2";
        private const short SQL_NTS = -3;
        private const short SQL_C_WCHAR = -8;
        private const ushort SQL_UNBIND = 2;

        /// <summary>
        /// A 4-byte length word the caller bound (int*) and the 8-byte word the driver manager
        /// reads and writes in its place, until the binding is released.
        /// </summary>
        private struct Indicator
        {
            public ushort Number;
            public IntPtr Vo;
            public IntPtr Native;
            /// <summary>A character binding of a wide statement: the UTF-16 buffer the driver uses, the caller's buffer and its size in bytes.</summary>
            public IntPtr Wide;
            public IntPtr Value;
            public int Max;
        }

        /// <summary>Bound result columns and bound parameters, by statement handle.</summary>
        private static readonly Dictionary<IntPtr, List<Indicator>> aColumns = new Dictionary<IntPtr, List<Indicator>>();
        private static readonly Dictionary<IntPtr, List<Indicator>> aParameters = new Dictionary<IntPtr, List<Indicator>>();

        /// <summary>The connections the library opened itself, and the statements on the others (wide statements).</summary>
        private static readonly HashSet<IntPtr> aOwnConnections = new HashSet<IntPtr>();
        private static readonly HashSet<IntPtr> aWideStatements = new HashSet<IntPtr>();

        [DllImport(ODBC, EntryPoint = "SQLAllocEnv")] private static extern short OdbcAllocEnv(void* phenv);
        [DllImport(ODBC, EntryPoint = "SQLAllocConnect")] private static extern short OdbcAllocConnect(void* henv, void* phdbc);
        [DllImport(ODBC, EntryPoint = "SQLAllocStmt")] private static extern short OdbcAllocStmt(void* hdbc, void* phstmt);
        [DllImport(ODBC, EntryPoint = "SQLFreeEnv")] private static extern short OdbcFreeEnv(void* henv);
        [DllImport(ODBC, EntryPoint = "SQLFreeConnect")] private static extern short OdbcFreeConnect(void* hdbc);
        [DllImport(ODBC, EntryPoint = "SQLFreeStmt")] private static extern short OdbcFreeStmt(void* hstmt, ushort fOption);
        [DllImport(ODBC, EntryPoint = "SQLConnect")] private static extern short OdbcConnect(void* hdbc, IntPtr szDSN, short cbDSN, IntPtr szUID, short cbUID, IntPtr szAuthStr, short cbAuthStr);
        [DllImport(ODBC, EntryPoint = "SQLDriverConnect")] private static extern short OdbcDriverConnect(void* hdbc, void* hwnd, IntPtr szConnStrIn, short cbConnStrIn, IntPtr szConnStrOut, short cbConnStrOutMax, short* pcbConnStrOut, ushort fDriverCompletion);
        [DllImport(ODBC, EntryPoint = "SQLDisconnect")] private static extern short OdbcDisconnect(void* hdbc);
        [DllImport(ODBC, EntryPoint = "SQLGetInfo")] private static extern short OdbcGetInfo(void* hdbc, ushort fInfoType, void* rgbInfoValue, short cbInfoValueMax, short* pcbInfoValue);
        [DllImport(ODBC, EntryPoint = "SQLGetFunctions")] private static extern short OdbcGetFunctions(void* hdbc, ushort fFunction, ushort* pfExists);
        [DllImport(ODBC, EntryPoint = "SQLSetConnectOption")] private static extern short OdbcSetConnectOption(void* hdbc, ushort fOption, nuint vParam);
        [DllImport(ODBC, EntryPoint = "SQLGetConnectOption")] private static extern short OdbcGetConnectOption(void* hdbc, ushort fOption, void* pvParam);
        [DllImport(ODBC, EntryPoint = "SQLSetStmtOption")] private static extern short OdbcSetStmtOption(void* hstmt, ushort fOption, nuint vParam);
        [DllImport(ODBC, EntryPoint = "SQLTransact")] private static extern short OdbcTransact(void* henv, void* hdbc, ushort fType);
        [DllImport(ODBC, EntryPoint = "SQLTables")] private static extern short OdbcTables(void* hstmt, IntPtr szCatalog, short cbCatalog, IntPtr szSchema, short cbSchema, IntPtr szTable, short cbTable, IntPtr szType, short cbType);
        [DllImport(ODBC, EntryPoint = "SQLColumns")] private static extern short OdbcColumns(void* hstmt, IntPtr szCatalog, short cbCatalog, IntPtr szSchema, short cbSchema, IntPtr szTable, short cbTable, IntPtr szColumn, short cbColumn);
        [DllImport(ODBC, EntryPoint = "SQLPrepare")] private static extern short OdbcPrepare(void* hstmt, IntPtr szSqlStr, int cbSqlStr);
        [DllImport(ODBC, EntryPoint = "SQLExecute")] private static extern short OdbcExecute(void* hstmt);
        [DllImport(ODBC, EntryPoint = "SQLExecDirect")] private static extern short OdbcExecDirect(void* hstmt, IntPtr szSqlStr, int cbSqlStr);
        [DllImport(ODBC, EntryPoint = "SQLPrepareW", CharSet = CharSet.Unicode)] private static extern short OdbcPrepareW(void* hstmt, string szSqlStr, int cbSqlStr);
        [DllImport(ODBC, EntryPoint = "SQLExecDirectW", CharSet = CharSet.Unicode)] private static extern short OdbcExecDirectW(void* hstmt, string szSqlStr, int cbSqlStr);
        [DllImport(ODBC, EntryPoint = "SQLNumResultCols")] private static extern short OdbcNumResultCols(void* hstmt, short* pccol);
        [DllImport(ODBC, EntryPoint = "SQLDescribeCol")] private static extern short OdbcDescribeCol(void* hstmt, ushort icol, IntPtr szColName, short cbColNameMax, short* pcbColName, short* pfSqlType, nuint* pcbColDef, short* pibScale, short* pfNullable);
        [DllImport(ODBC, EntryPoint = "SQLBindCol")] private static extern short OdbcBindCol(void* hstmt, ushort icol, short fCType, void* rgbValue, nint cbValueMax, nint* pcbValue);
        [DllImport(ODBC, EntryPoint = "SQLBindParameter")] private static extern short OdbcBindParameter(void* hstmt, ushort ipar, short fParamType, short fCType, short fSqlType, nuint cbColDef, short ibScale, void* rgbValue, nint cbValueMax, nint* pcbValue);
        [DllImport(ODBC, EntryPoint = "SQLFetch")] private static extern short OdbcFetch(void* hstmt);
        [DllImport(ODBC, EntryPoint = "SQLExtendedFetch")] private static extern short OdbcExtendedFetch(void* hstmt, ushort fFetchType, nint irow, nuint* pcrow, ushort* rgfRowStatus);
        [DllImport(ODBC, EntryPoint = "SQLGetData")] private static extern short OdbcGetData(void* hstmt, ushort icol, short fCType, void* rgbValue, nint cbValueMax, nint* pcbValue);
        [DllImport(ODBC, EntryPoint = "SQLRowCount")] private static extern short OdbcRowCount(void* hstmt, nint* pcrow);
        [DllImport(ODBC, EntryPoint = "SQLCancel")] private static extern short OdbcCancel(void* hstmt);
        [DllImport(ODBC, EntryPoint = "SQLError")] private static extern short OdbcError(void* henv, void* hdbc, void* hstmt, IntPtr szSqlState, int* pfNativeError, IntPtr szErrorMsg, short cbErrorMsgMax, short* pcbErrorMsg);

        public static short SQLAllocEnv(void* phenv)
        {
            return OdbcAllocEnv(phenv);
        }

        public static short SQLAllocConnect(void* henv, void* phdbc)
        {
            return OdbcAllocConnect(henv, phdbc);
        }

        /// <summary>A new statement handle forgets what an earlier statement at the same address bound.</summary>
        public static short SQLAllocStmt(void* hdbc, void* phstmt)
        {
            short nRet = OdbcAllocStmt(hdbc, phstmt);
            if (nRet == 0 || nRet == 1)
            {
                void* hstmt = *(void**)phstmt;
                Release(aColumns, hstmt, 0);
                Release(aParameters, hstmt, 0);
                if (aOwnConnections.Contains((IntPtr)hdbc))
                {
                    aWideStatements.Remove((IntPtr)hstmt);
                }
                else
                {
                    aWideStatements.Add((IntPtr)hstmt);
                }
            }
            return nRet;
        }

        public static short SQLFreeEnv(void* henv)
        {
            return OdbcFreeEnv(henv);
        }

        public static short SQLFreeConnect(void* hdbc)
        {
            return OdbcFreeConnect(hdbc);
        }

        /// <summary>Once the driver has let go of the bindings, their length words are freed.</summary>
        public static short SQLFreeStmt(void* hstmt, ushort fOption)
        {
            short nRet = OdbcFreeStmt(hstmt, fOption);
            if (nRet == 0 || nRet == 1)
            {
                if (fOption == Constants.SQL_DROP || fOption == SQL_UNBIND)
                {
                    Release(aColumns, hstmt, 0);
                }
                if (fOption == Constants.SQL_DROP || fOption == Constants.SQL_RESET_PARAMS)
                {
                    Release(aParameters, hstmt, 0);
                }
                if (fOption == Constants.SQL_DROP)
                {
                    aWideStatements.Remove((IntPtr)hstmt);
                }
            }
            return nRet;
        }

        public static short SQLConnect(void* hdbc, __Psz szDSN, short cbDSN, __Psz szUID, short cbUID, __Psz szAuthStr, short cbAuthStr)
        {
            List<IntPtr> aFree = new List<IntPtr>();
            try
            {
                short nRet = OdbcConnect(hdbc, Text(szDSN, cbDSN, aFree), Length(szDSN), Text(szUID, cbUID, aFree), Length(szUID),
                    Text(szAuthStr, cbAuthStr, aFree), Length(szAuthStr));
                Own(hdbc, nRet);
                return nRet;
            }
            finally
            {
                Free(aFree);
            }
        }

        /// <summary>
        /// hwnd is a Win32 window; unixODBC reads its window argument as its own prompt plugin's
        /// structure, so it gets null: where the string leaves the connection open, it fails as
        /// without a window.
        /// </summary>
        public static short SQLDriverConnect(void* hdbc, void* hwnd, __Psz szConnStrIn, short cbConnStrIn, __Psz szConnStrOut, short cbConnStrOutMax, short* pcbConnStrOut, ushort fDriverCompletion)
        {
            List<IntPtr> aFree = new List<IntPtr>();
            try
            {
                short nRet = OdbcDriverConnect(hdbc, null, Text(szConnStrIn, cbConnStrIn, aFree), Length(szConnStrIn), szConnStrOut.Address,
                    cbConnStrOutMax, pcbConnStrOut, fDriverCompletion);
                Own(hdbc, nRet);
                return nRet;
            }
            finally
            {
                Free(aFree);
            }
        }

        /// <summary>A connection the library opened: its statements' text goes to the driver as ANSI text.</summary>
        private static void Own(void* hdbc, short nRet)
        {
            if (nRet == 0 || nRet == 1)
            {
                aOwnConnections.Add((IntPtr)hdbc);
            }
        }

        public static short SQLDisconnect(void* hdbc)
        {
            aOwnConnections.Remove((IntPtr)hdbc);
            return OdbcDisconnect(hdbc);
        }

        public static short SQLGetInfo(void* hdbc, ushort fInfoType, void* rgbInfoValue, short cbInfoValueMax, short* pcbInfoValue)
        {
            return OdbcGetInfo(hdbc, fInfoType, rgbInfoValue, cbInfoValueMax, pcbInfoValue);
        }

        public static short SQLGetFunctions(void* hdbc, ushort fFunction, ushort* pfExists)
        {
            return OdbcGetFunctions(hdbc, fFunction, pfExists);
        }

        /// <summary>vParam is the option's value, or the address of its string.</summary>
        public static short SQLSetConnectOption(void* hdbc, ushort fOption, void* vParam)
        {
            return OdbcSetConnectOption(hdbc, fOption, (nuint)vParam);
        }

        public static short SQLGetConnectOption(void* hdbc, ushort fOption, void* pvParam)
        {
            return OdbcGetConnectOption(hdbc, fOption, pvParam);
        }

        public static short SQLSetStmtOption(void* hstmt, ushort fOption, uint vParam)
        {
            return OdbcSetStmtOption(hstmt, fOption, vParam);
        }

        public static short SQLTransact(void* henv, void* hdbc, ushort fType)
        {
            return OdbcTransact(henv, hdbc, fType);
        }

        public static short SQLTables(void* hstmt, __Psz szTableQualifier, short cbTableQualifier, __Psz szTableOwner, short cbTableOwner,
            __Psz szTableName, short cbTableName, __Psz szTableType, short cbTableType)
        {
            List<IntPtr> aFree = new List<IntPtr>();
            try
            {
                return OdbcTables(hstmt, Text(szTableQualifier, cbTableQualifier, aFree), Length(szTableQualifier),
                    Text(szTableOwner, cbTableOwner, aFree), Length(szTableOwner), Text(szTableName, cbTableName, aFree), Length(szTableName),
                    Text(szTableType, cbTableType, aFree), Length(szTableType));
            }
            finally
            {
                Free(aFree);
            }
        }

        public static short SQLColumns(void* hstmt, __Psz szTableQualifier, short cbTableQualifier, __Psz szTableOwner, short cbTableOwner,
            __Psz szTableName, short cbTableName, __Psz szColumnName, short cbColumnName)
        {
            List<IntPtr> aFree = new List<IntPtr>();
            try
            {
                return OdbcColumns(hstmt, Text(szTableQualifier, cbTableQualifier, aFree), Length(szTableQualifier),
                    Text(szTableOwner, cbTableOwner, aFree), Length(szTableOwner), Text(szTableName, cbTableName, aFree), Length(szTableName),
                    Text(szColumnName, cbColumnName, aFree), Length(szColumnName));
            }
            finally
            {
                Free(aFree);
            }
        }

        public static short SQLPrepare(void* hstmt, __Psz szSqlStr, int cbSqlStr)
        {
            List<IntPtr> aFree = new List<IntPtr>();
            try
            {
                if (aWideStatements.Contains((IntPtr)hstmt))
                {
                    return OdbcPrepareW(hstmt, Cut(szSqlStr, cbSqlStr), SQL_NTS);
                }
                return OdbcPrepare(hstmt, Text(szSqlStr, cbSqlStr, aFree), SQL_NTS);
            }
            finally
            {
                Free(aFree);
            }
        }

        /// <summary>The parameters' lengths go to the driver before the run, and come back after it.</summary>
        public static short SQLExecute(void* hstmt)
        {
            ToNative(aParameters, hstmt);
            short nRet = OdbcExecute(hstmt);
            ToVo(aParameters, hstmt);
            return nRet;
        }

        public static short SQLExecDirect(void* hstmt, __Psz szSqlStr, int cbSqlStr)
        {
            List<IntPtr> aFree = new List<IntPtr>();
            try
            {
                ToNative(aParameters, hstmt);
                short nRet;
                if (aWideStatements.Contains((IntPtr)hstmt))
                {
                    nRet = OdbcExecDirectW(hstmt, Cut(szSqlStr, cbSqlStr), SQL_NTS);
                }
                else
                {
                    nRet = OdbcExecDirect(hstmt, Text(szSqlStr, cbSqlStr, aFree), SQL_NTS);
                }
                ToVo(aParameters, hstmt);
                return nRet;
            }
            finally
            {
                Free(aFree);
            }
        }

        public static short SQLNumResultCols(void* hstmt, short* pccol)
        {
            return OdbcNumResultCols(hstmt, pccol);
        }

        public static short SQLDescribeCol(void* hstmt, ushort icol, __Psz szColName, short cbColNameMax, short* pcbColName, short* pfSqlType,
            uint* pcbColDef, short* pibScale, short* pfNullable)
        {
            nuint nColDef = pcbColDef == null ? 0 : *pcbColDef;
            short nRet = OdbcDescribeCol(hstmt, icol, szColName.Address, cbColNameMax, pcbColName, pfSqlType, pcbColDef == null ? null : &nColDef, pibScale, pfNullable);
            if (pcbColDef != null)
            {
                *pcbColDef = (uint)nColDef;
            }
            return nRet;
        }

        /// <summary>
        /// The driver writes the column's length on every fetch; it writes it into a word of its
        /// own size, which the fetch functions copy into pcbValue. One row a fetch (rowset size 1).
        /// A character column of a wide statement is fetched as UTF-16 and copied into rgbValue.
        /// </summary>
        public static short SQLBindCol(void* hstmt, ushort icol, short fCType, void* rgbValue, int cbValueMax, int* pcbValue)
        {
            Indicator oInd = Bind(aColumns, hstmt, icol, pcbValue, fCType, rgbValue, cbValueMax);
            short nRet;
            if (oInd.Wide != IntPtr.Zero)
            {
                nRet = OdbcBindCol(hstmt, icol, SQL_C_WCHAR, (void*)oInd.Wide, cbValueMax * 2, (nint*)oInd.Native);
            }
            else
            {
                nRet = OdbcBindCol(hstmt, icol, fCType, rgbValue, cbValueMax, (nint*)oInd.Native);
            }
            if (!(nRet == 0 || nRet == 1) || rgbValue == null)
            {
                Release(aColumns, hstmt, icol);
            }
            return nRet;
        }

        /// <summary>The driver reads the parameter's length (and a wide statement's text) at SQLExecute/SQLExecDirect (see there).</summary>
        public static short SQLBindParameter(void* hstmt, ushort ipar, short fParamType, short fCType, short fSqlType, uint cbColDef, short ibScale,
            void* rgbValue, int cbValueMax, int* pcbValue)
        {
            Indicator oInd = Bind(aParameters, hstmt, ipar, pcbValue, fCType, rgbValue, cbValueMax);
            short nRet;
            if (oInd.Wide != IntPtr.Zero)
            {
                nRet = OdbcBindParameter(hstmt, ipar, fParamType, SQL_C_WCHAR, fSqlType, cbColDef, ibScale, (void*)oInd.Wide, cbValueMax * 2, (nint*)oInd.Native);
            }
            else
            {
                nRet = OdbcBindParameter(hstmt, ipar, fParamType, fCType, fSqlType, cbColDef, ibScale, rgbValue, cbValueMax, (nint*)oInd.Native);
            }
            if (!(nRet == 0 || nRet == 1))
            {
                Release(aParameters, hstmt, ipar);
            }
            return nRet;
        }

        public static short SQLFetch(void* hstmt)
        {
            short nRet = OdbcFetch(hstmt);
            if (nRet == 0 || nRet == 1)
            {
                ToVo(aColumns, hstmt);
            }
            return nRet;
        }

        public static short SQLExtendedFetch(void* hstmt, ushort fFetchType, int irow, uint* pcrow, ushort* rgfRowStatus)
        {
            nuint nRows = pcrow == null ? 0 : *pcrow;
            short nRet = OdbcExtendedFetch(hstmt, fFetchType, irow, pcrow == null ? null : &nRows, rgfRowStatus);
            if (pcrow != null)
            {
                *pcrow = (uint)nRows;
            }
            if (nRet == 0 || nRet == 1)
            {
                ToVo(aColumns, hstmt);
            }
            return nRet;
        }

        public static short SQLGetData(void* hstmt, ushort icol, short fCType, void* rgbValue, int cbValueMax, int* pcbValue)
        {
            nint nValue = pcbValue == null ? 0 : *pcbValue;
            short nRet = OdbcGetData(hstmt, icol, fCType, rgbValue, cbValueMax, pcbValue == null ? null : &nValue);
            if (pcbValue != null)
            {
                *pcbValue = (int)nValue;
            }
            return nRet;
        }

        public static short SQLRowCount(void* hstmt, int* pcrow)
        {
            nint nRows = *pcrow;
            short nRet = OdbcRowCount(hstmt, &nRows);
            *pcrow = (int)nRows;
            return nRet;
        }

        public static short SQLCancel(void* hstmt)
        {
            return OdbcCancel(hstmt);
        }

        /// <summary>The driver's native error is a 4-byte number; the caller keeps its low 16 bits.</summary>
        public static short SQLError(void* henv, void* hdbc, void* hstmt, __Psz szSqlState, short* pfNativeError, __Psz szErrorMsg, short cbErrorMsgMax, short* pcbErrorMsg)
        {
            int nNative = pfNativeError == null ? 0 : *pfNativeError;
            short nRet = OdbcError(henv, hdbc, hstmt, szSqlState.Address, pfNativeError == null ? null : &nNative, szErrorMsg.Address, cbErrorMsgMax, pcbErrorMsg);
            if (pfNativeError != null)
            {
                *pfNativeError = (short)nNative;
            }
            return nRet;
        }

        /// <summary>
        /// Input text for the driver manager: the caller's string, cut to cbText characters when that
        /// is given, in this runtime's ANSI encoding and zero-terminated. A null PSZ stays null.
        /// </summary>
        private static IntPtr Text(__Psz psz, int cbText, List<IntPtr> aFree)
        {
            if (psz.Address == IntPtr.Zero && (string)psz == "")
            {
                return IntPtr.Zero;
            }
            return XSharp.Internal.CompilerServices.String2Psz(Cut(psz, cbText), aFree);
        }

        /// <summary>The caller's string, cut to cbText characters when that is given.</summary>
        private static string Cut(__Psz psz, int cbText)
        {
            string cText = psz;
            if (cbText >= 0 && cbText < cText.Length)
            {
                cText = cText.Substring(0, cbText);
            }
            return cText;
        }

        /// <summary>The length that goes with Text: zero-terminated, or nothing for a null PSZ.</summary>
        private static short Length(__Psz psz)
        {
            if (psz.Address == IntPtr.Zero && (string)psz == "")
            {
                return 0;
            }
            return SQL_NTS;
        }

        private static void Free(List<IntPtr> aFree)
        {
            foreach (IntPtr p in aFree)
            {
                Marshal.FreeHGlobal(p);
            }
        }

        /// <summary>
        /// The driver's length word for the caller's pcbValue of binding nNumber (none for a null
        /// pcbValue), and for character data of a wide statement its UTF-16 buffer.
        /// </summary>
        private static Indicator Bind(Dictionary<IntPtr, List<Indicator>> aBound, void* hstmt, ushort nNumber, int* pcbValue, short fCType, void* rgbValue, int cbValueMax)
        {
            Release(aBound, hstmt, nNumber);
            Indicator oInd = new Indicator();
            bool lWide = fCType == Constants.SQL_C_CHAR && rgbValue != null && aWideStatements.Contains((IntPtr)hstmt);
            if (pcbValue == null && !lWide)
            {
                return oInd;
            }
            oInd.Number = nNumber;
            oInd.Vo = (IntPtr)pcbValue;
            oInd.Native = Marshal.AllocHGlobal(sizeof(nint));
            *(nint*)oInd.Native = pcbValue == null ? SQL_NTS : *pcbValue;
            if (lWide)
            {
                oInd.Wide = Marshal.AllocHGlobal(cbValueMax * 2 + 2);
                oInd.Value = (IntPtr)rgbValue;
                oInd.Max = cbValueMax;
            }
            List<Indicator> aList;
            if (!aBound.TryGetValue((IntPtr)hstmt, out aList))
            {
                aList = new List<Indicator>();
                aBound[(IntPtr)hstmt] = aList;
            }
            aList.Add(oInd);
            return oInd;
        }

        /// <summary>Frees the length word of binding nNumber of the statement, or of all its bindings when nNumber is 0.</summary>
        private static void Release(Dictionary<IntPtr, List<Indicator>> aBound, void* hstmt, ushort nNumber)
        {
            List<Indicator> aList;
            if (!aBound.TryGetValue((IntPtr)hstmt, out aList))
            {
                return;
            }
            for (int i = aList.Count - 1; i >= 0; i--)
            {
                if (nNumber == 0 || aList[i].Number == nNumber)
                {
                    Marshal.FreeHGlobal(aList[i].Native);
                    Marshal.FreeHGlobal(aList[i].Wide);
                    aList.RemoveAt(i);
                }
            }
            if (aList.Count == 0)
            {
                aBound.Remove((IntPtr)hstmt);
            }
        }

        private static void ToNative(Dictionary<IntPtr, List<Indicator>> aBound, void* hstmt)
        {
            List<Indicator> aList;
            if (aBound.TryGetValue((IntPtr)hstmt, out aList))
            {
                foreach (Indicator oInd in aList)
                {
                    nint nLength = oInd.Vo == IntPtr.Zero ? SQL_NTS : *(int*)oInd.Vo;
                    if (oInd.Wide != IntPtr.Zero && (nLength >= 0 || nLength == SQL_NTS))
                    {
                        // The caller's text in code page 1250, as UTF-16 for the driver.
                        string cText = nLength == SQL_NTS ? (string)new __Psz(oInd.Value) : XSharp.RT.Functions.Mem2String(oInd.Value, (uint)nLength);
                        Marshal.Copy((cText + "\0").ToCharArray(), 0, oInd.Wide, cText.Length + 1);
                        nLength = cText.Length * 2;
                    }
                    *(nint*)oInd.Native = nLength;
                }
            }
        }

        private static void ToVo(Dictionary<IntPtr, List<Indicator>> aBound, void* hstmt)
        {
            List<Indicator> aList;
            if (aBound.TryGetValue((IntPtr)hstmt, out aList))
            {
                foreach (Indicator oInd in aList)
                {
                    int nLength = (int)*(nint*)oInd.Native;
                    if (oInd.Wide != IntPtr.Zero && nLength >= 0)
                    {
                        if (aBound == aColumns)
                        {
                            // The fetched UTF-16 text (cut to the caller's buffer) in code page 1250.
                            byte[] aText = XSharp.RT.Functions.AnsiEncoding.GetBytes(Marshal.PtrToStringUni(oInd.Wide, Math.Min(nLength / 2, oInd.Max - 1)));
                            Marshal.Copy(aText, 0, oInd.Value, aText.Length);
                            ((byte*)oInd.Value)[aText.Length] = 0;
                        }
                        // A length in characters, one byte each in code page 1250.
                        nLength /= 2;
                    }
                    if (oInd.Vo != IntPtr.Zero)
                    {
                        *(int*)oInd.Vo = nLength;
                    }
                }
            }
        }
    }
}
