/*
 * Moves data between ODBC buffers and XSharp Usual values for a report engine's SQL data source.
 * rpSQLField reads one column of the current fetched row out of unmanaged buffers, turning it into
 * a typed value by its ODBC SQL type, and builds the macro text that reports use to fetch the
 * field. rpSQLListColumns and rpSQLListTables run the ODBC catalog calls SQLColumns and SQLTables
 * on a statement handle, bind the result columns and fetch the first row. rpSQLParameter turns a
 * Usual into an unmanaged buffer described by C type, SQL type, precision and scale. SetValue must
 * run before Bind, and Value reads the buffer back.
 */
using System;

using Usual = XSharp.__Usual;
using CoreFunctions = XSharp.Core.Functions;
using RtFunctions = XSharp.RT.Functions;
using ClassmateFunctions = Classmate_Function.Functions;
using ApiFunctions = VOWin32APILibrary.Functions;
using SqlFunctions = ReportPro3_Sql.Functions;
using RddFunctions = ReportPro3_Rdd.Functions;
using static ReportPro3.OdbcDefines;

namespace ReportPro3
{
    /// <summary>
    /// Holds ODBC header values and Usual type codes; the using static import lets the classes
    /// below use them without qualification.
    /// </summary>
    internal static class OdbcDefines
    {
        // ODBC return and buffer values
        public const int SQL_NULL_DATA = -1;
        /// <summary>
        /// Returned by the fetch when there are no rows; both Execute methods treat it as success
        /// on an empty result.
        /// </summary>
        public const int SQL_NO_DATA_FOUND = 100;

        // ODBC statement handling
        public const int SQL_CLOSE = 0;
        /// <summary>
        /// Statement options set by both Execute methods so that each fetch returns a single row
        /// into column-wise bound buffers.
        /// </summary>
        public const int SQL_BIND_TYPE = 5;
        public const int SQL_ROWSET_SIZE = 9;
        public const int SQL_BIND_BY_COLUMN = 0;
        public const int SQL_FETCH_NEXT = 1;

        // ODBC SQL data types
        public const int SQL_CHAR = 1;
        public const int SQL_NUMERIC = 2;
        public const int SQL_DECIMAL = 3;
        public const int SQL_INTEGER = 4;
        public const int SQL_SMALLINT = 5;
        public const int SQL_FLOAT = 6;
        public const int SQL_REAL = 7;
        public const int SQL_DOUBLE = 8;
        public const int SQL_DATE = 9;
        /// <summary>
        /// Shares -1 with SQL_NULL_DATA, but one is compared with type fields and the other with
        /// byte counts, so they never meet in one comparison.
        /// </summary>
        public const int SQL_LONGVARCHAR = -1;
        public const int SQL_LONGVARBINARY = -4;
        public const int SQL_BIGINT = -5;
        public const int SQL_TINYINT = -6;
        public const int SQL_BIT = -7;

        // ODBC C data types
        public const int SQL_C_CHAR = 1;
        public const int SQL_C_BINARY = -2;
        /// <summary>
        /// Used by SetValue for 4-byte int parameters, with SQL_C_SBIGINT for 8-byte long
        /// parameters.
        /// </summary>
        public const int SQL_C_SLONG = -16;
        public const int SQL_C_SBIGINT = -25;

        // Usual types
        public const int IS_NIL = 0;
        /// <summary>
        /// Compared with the result of RtFunctions.UsualType in rpSQLParameter to choose how a
        /// value is stored and read back.
        /// </summary>
        public const int IS_INT = 1;
        public const int IS_DATE = 2;
        public const int IS_FLOAT = 3;
        public const int IS_STRING = 7;
        public const int IS_LOGIC = 8;
        public const int IS_SYMBOL = 10;
        public const int IS_REAL8 = 16;
        public const int IS_PSZ = 17;
        public const int IS_POINTER = 18;
        public const int IS_LONGINT = 22;

        // -9999 implies that the parameter type has not been defined yet.
        public const int SQLPARAMDEFAULT = -9999;
    }

    public unsafe partial class rpSQLField : rpRDDField
    {
        /// <summary>
        /// Owning table; MacroExpression reaches the query's area and ID through it, so it must be
        /// set before that property is read.
        /// </summary>
        public rpSQLTable oSQLTable;
        /// <summary>
        /// Field number embedded in the RPDSGetField macro form.
        /// </summary>
        public uint Id;
        /// <summary>
        /// ODBC SQL type that selects the conversion in Value and the empty value in DefaultValue.
        /// </summary>
        public short nODBCType;
        /// <summary>
        /// Display length; character values of 256 bytes or less are padded to it, and DefaultValue
        /// makes this many spaces.
        /// </summary>
        public int nLength;
        public int nDecimals;

        public bool lUsed;
        /// <summary>
        /// Column data buffer, owned by this field and released by FreeBuffers. While it is null,
        /// Value returns DefaultValue.
        /// </summary>
        public void* ptrValue;
        /// <summary>
        /// Length/indicator for ptrValue; it holds the byte count of the fetched data, or
        /// SQL_NULL_DATA for a NULL column.
        /// </summary>
        public int* ptrUsed;

        public override rpRDDFieldBrowser Browser
        {
            get { return null; }
        }

        /// <summary>
        /// Typed empty value for the column, also used by FieldType. For example SQL_BIT gives
        /// false, and a character column with nLength 10 gives ten spaces.
        /// </summary>
        public virtual Usual DefaultValue
        {
            get
            {
                if (nODBCType == SQL_DATE)
                {
                    // An empty string passed to CToD gives an empty date.
                    return RtFunctions.CToD("");
                }
                else if (nODBCType == SQL_FLOAT || nODBCType == SQL_DOUBLE || nODBCType == SQL_REAL || nODBCType == SQL_NUMERIC || nODBCType == SQL_DECIMAL || nODBCType == SQL_INTEGER || nODBCType == SQL_SMALLINT || nODBCType == SQL_TINYINT || nODBCType == SQL_BIGINT)
                {
                    return 0;
                }
                else if (nODBCType == SQL_BIT)
                {
                    return false;
                }
                // Character, long text, binary and any other type code land here.
                return CoreFunctions.Space((uint)nLength);
            }
        }

        // This is the number of decimals for numeric fields only
        public override int FieldDecimals
        {
            get
            {
                return nDecimals;
            }
        }

        // This is the field length for binary fields and the display length for character fields
        public override int FieldLength
        {
            get
            {
                return nLength;
            }
        }

        // This is the VO field type - CHARACTER, NUMERIC, LOGICAL, DATE, MEMO, BINARY
        public override string FieldType
        {
            get
            {
                Usual uValue;
                uValue = DefaultValue;
                // Because the type comes from ValType of DefaultValue, dates give "D", the numeric
                // group "N", SQL_BIT "L" and everything else "C".
                return RtFunctions.ValType(uValue);
            }
        }

        /// <summary>
        /// Builds the expression text that reports evaluate for this field. The global
        /// lMacro4IndexKey chooses between a typed column-map call and an RPDSGetField call.
        /// </summary>
        public override string MacroExpression
        {
            get
            {
                rpSQLQuery oQry;
                string cRetVal;

                cRetVal = "";
                oQry = oSQLTable.oSQLQuery;

                if (SqlFunctions.lMacro4IndexKey)
                {
                    // Picks the accessor name by type. TINYINT shares SQLLI with INTEGER, and
                    // BIGINT falls to the SQLC default.
                    switch (nODBCType)
                    {
                        case SQL_SMALLINT:
                            cRetVal = "SQLSI";
                            break;
                        case SQL_INTEGER:
                        case SQL_TINYINT:
                            cRetVal = "SQLLI";
                            break;
                        case SQL_REAL:
                            cRetVal = "SQLR4";
                            break;
                        case SQL_NUMERIC:
                        case SQL_DECIMAL:
                        case SQL_FLOAT:
                        case SQL_DOUBLE:
                            cRetVal = "SQLR8";
                            break;
                        case SQL_BIT:
                            cRetVal = "SQLBIT";
                            break;
                        case SQL_DATE:
                            cRetVal = "SQLD";
                            break;
                        default:
                            cRetVal = "SQLC";
                            break;
                    }

                    // Each field takes two slots in the column map and uses the odd one; nPosition
                    // 3 gives (3-1)*2+1 = 5.
                    uint nColPos = (nPosition - 1) * 2 + 1; // position in column map
                    // With area 2, position 3 and length 10 an INTEGER column yields
                    // "SQLLI(2,5,10)".
                    cRetVal += "(" + ClassmateFunctions.Int2Str(oQry.nArea) + "," + ClassmateFunctions.Int2Str((int)nColPos) + "," + ClassmateFunctions.Int2Str(nLength) + ")";
                }
                else
                {
                    // cRetVal is still empty here, so query ID 4 and field Id 7 give
                    // "(RPDSGetField(4,7))".
                    cRetVal += "(RPDSGetField(" + ClassmateFunctions.Int2Str((int)oSQLTable.oSQLQuery.nID) + "," + ClassmateFunctions.Int2Str((int)Id) + "))";
                }

                return cRetVal;
            }
        }

        /// <summary>
        /// Converts the current row's buffer to a Usual. A missing buffer gives the default, a NULL
        /// column gives NIL, and other cases convert by nODBCType.
        /// </summary>
        public override Usual Value
        {
            get
            {
                int nBytes;
                string cRetVal;
                cRetVal = "";

                if (ptrValue == null)
                {
                    // Value will be NULL if record not yet read
                    return DefaultValue;
                }

                // nBytes is the count the driver wrote for this row, so it is read on every call
                // rather than cached.
                nBytes = *ptrUsed;

                if (nBytes == SQL_NULL_DATA)
                {
                    return Usual._NIL;
                }
                else if (nODBCType == SQL_NUMERIC || nODBCType == SQL_DECIMAL || nODBCType == SQL_BIGINT)
                {
                    // These types arrive as text of nBytes characters. Only the first comma is
                    // replaced, so "12,50" becomes "12.50" and Val returns 12.5.
                    cRetVal = RtFunctions.Mem2String((IntPtr)ptrValue, (uint)nBytes);
                    uint p;
                    p = CoreFunctions.At(",", cRetVal); // Some regions (like Italy use , as dec point), break with op blocks
                    if (p != 0)
                    {
                        cRetVal = CoreFunctions.Stuff(cRetVal, p, 1, ".");
                    }
                    return RtFunctions.Val(cRetVal);
                }
                else if (nODBCType == SQL_BIT)
                {
                    // The bit buffer is read as one character; any byte other than '0' counts as
                    // true.
                    return *(byte*)ptrValue != '0';
                }
                else if (nODBCType == SQL_TINYINT || nODBCType == SQL_SMALLINT || nODBCType == SQL_INTEGER)
                {
                    // All three integer types are read as four bytes into an int.
                    return *(int*)ptrValue;
                }
                else if (nODBCType == SQL_FLOAT || nODBCType == SQL_DOUBLE || nODBCType == SQL_REAL)
                {
                    // REAL, FLOAT and DOUBLE are all read as eight bytes into a double.
                    return *(double*)ptrValue;
                }
                else if (nODBCType == SQL_DATE)
                {
                    // Always reads 11 bytes, whatever nBytes says, and parses them with CToDAnsi.
                    return RtFunctions.CToDAnsi(RtFunctions.Mem2String((IntPtr)ptrValue, 11));
                }
                else // Probably a character string
                {
                    // Text longer than 256 bytes is returned at its fetched length. Shorter text
                    // is padded, so with nLength 10 the value "abc" comes back as "abc" plus seven
                    // spaces.
                    if (nLength > 256) // No padding needed
                    {
                        return RtFunctions.Mem2String((IntPtr)ptrValue, (uint)nBytes);
                    }
                    else // Pad the value if needed. Lookup tables can call TRIM() to get rid of it.
                    {
                        return RtFunctions.PadR(RtFunctions.Mem2String((IntPtr)ptrValue, (uint)nBytes), nLength, " ");
                    }
                }
            }
        }

        public virtual object Clone()
        {
            // The copy is shallow, so the clone and the original hold the same ptrValue and
            // ptrUsed. Once either one calls FreeBuffers, the other's pointers refer to released
            // memory.
            return MemberwiseClone();
        }

        // Free up the memory allocated for buffers
        public virtual bool FreeBuffers()
        {
            // ptrUsed is freed only together with ptrValue. Both are nulled afterwards, so a
            // second call frees nothing.
            if (ptrValue != null)
            {
                RtFunctions.MemFree((IntPtr)ptrValue);
                RtFunctions.MemFree((IntPtr)ptrUsed);
            }
            ptrValue = null;
            ptrUsed = null;
            return true;
        }

        // Mark the field as used.
        public override void SetUsed()
        {
            // Only sets the flag; nothing in this class reads it.
            lUsed = true;
        }
    }

    public partial class rpSQLListColumns : rpSQLResultSet
    {
        /*
        the table name must be a pointer variable and the length variable must be specified
        */

        public virtual unsafe bool Execute(Usual cQualifier, Usual cOwner, Usual cTableName, Usual cColName)
        {
            // Closes any cursor still open on the handle so the catalog call can run on it.
            ApiFunctions.SQLFreeStmt(oStatement.HStatement, SQL_CLOSE); // just in case it was already open
            oStatement.SetStatementOption(SQL_ROWSET_SIZE, 1);
            oStatement.SetStatementOption(SQL_BIND_TYPE, SQL_BIND_BY_COLUMN);

            void* ptrQualifier = null;
            void* ptrOwner = null;
            void* ptrTableName = null;
            void* ptrTypes = null;
            uint nQualLen = 0;
            uint nOwnLen = 0;
            uint nTbLen = 0;
            uint nTyLen = 0;

            // Allow CallBack to override Qualifier and Owner
            Usual uQualifier = RtFunctions._CallClipFunc("RP3SQLCALLBACK", new XSharp.__Array(new Usual[] { 6, cTableName }));
            if (RtFunctions.IsString(uQualifier) && CoreFunctions.SLen((string)uQualifier) != 0)
            {
                cQualifier = uQualifier;
            }
            Usual uOwner = RtFunctions._CallClipFunc("RP3SQLCALLBACK", new XSharp.__Array(new Usual[] { 7, cTableName }));
            if (RtFunctions.IsString(uOwner) && CoreFunctions.SLen((string)uOwner) != 0)
            {
                cOwner = uOwner;
            }
            // Qualifier and owner are passed only when they are non-empty strings; otherwise they
            // go as a null pointer with length 0.
            if (RtFunctions.IsString(cQualifier) && CoreFunctions.SLen((string)cQualifier) != 0)
            {
                ptrQualifier = (void*)RtFunctions.StringAlloc((string)cQualifier);
                nQualLen = CoreFunctions.SLen((string)cQualifier);
            }
            if (RtFunctions.IsString(cOwner) && CoreFunctions.SLen((string)cOwner) != 0)
            {
                ptrOwner = (void*)RtFunctions.StringAlloc((string)cOwner);
                nOwnLen = CoreFunctions.SLen((string)cOwner);
            }

            // The table name is passed for any string, even an empty one; a non-string gives a
            // null pointer.
            if (RtFunctions.IsString(cTableName))
            {
                ptrTableName = (void*)RtFunctions.StringAlloc((string)cTableName);
                nTbLen = CoreFunctions.SLen((string)cTableName);
            }
            // The column-name pattern fills the fourth pattern argument of SQLColumns.
            if (RtFunctions.IsString(cColName))
            {
                ptrTypes = (void*)RtFunctions.StringAlloc((string)cColName);
                nTyLen = CoreFunctions.SLen((string)cColName);
            }
            // Every length is cast to short, and a null pointer is wrapped as a null Psz.
            short nRetVal = ApiFunctions.SQLColumns(oStatement.HStatement, new XSharp.__Psz((IntPtr)ptrQualifier), (short)nQualLen, new XSharp.__Psz((IntPtr)ptrOwner), (short)nOwnLen,
                new XSharp.__Psz((IntPtr)ptrTableName), (short)nTbLen, new XSharp.__Psz((IntPtr)ptrTypes), (short)nTyLen);

            // The copies are freed right after the call and before its result is checked, so every
            // return path has already released them.
            if (ptrQualifier != null)
            {
                RtFunctions.MemFree((IntPtr)ptrQualifier);
            }
            if (ptrOwner != null)
            {
                RtFunctions.MemFree((IntPtr)ptrOwner);
            }
            if (ptrTableName != null)
            {
                RtFunctions.MemFree((IntPtr)ptrTableName);
            }
            if (ptrTypes != null)
            {
                RtFunctions.MemFree((IntPtr)ptrTypes);
            }

            if (!SqlFunctions.SQLSuccess(nRetVal))
            {
                return false;
            }
            // Binding happens only after the catalog call succeeds; a failure in either returns
            // false.
            if (!_BindColumns())
            {
                return false;
            }
            // LEOF is cleared before the first fetch, and _GotoGhostRecord handles the empty case.
            LEOF = false;
            uint dwRow;
            ushort wRow;
            // Fetches the first row; dwRow and wRow receive the row count and status but are not
            // read.
            nRetVal = ApiFunctions.SQLExtendedFetch(oStatement.HStatement, SQL_FETCH_NEXT, 0, &dwRow, &wRow);
            if (!SqlFunctions.SQLSuccess(nRetVal))
            {
                _GotoGhostRecord();
                // An empty result counts as success and leaves the set on the ghost record; any
                // other fetch failure returns false.
                return nRetVal == SQL_NO_DATA_FOUND;
            }
            // Loads the first fetched row before returning true.
            _FetchData();
            return true;
        }
    }

    public partial class rpSQLListTables : rpSQLResultSet
    {
        /*
        the table name must be a pointer variable and the length variable must be specified
        */

        public virtual unsafe bool Execute(Usual cQualifier, Usual cOwner, Usual cTableName, Usual cTableType)
        {
            // Closes any open cursor first, then asks for one row per fetch with column-wise
            // binding, as rpSQLListColumns does.
            ApiFunctions.SQLFreeStmt(oStatement.HStatement, SQL_CLOSE); // just in case it was already open
            oStatement.SetStatementOption(SQL_ROWSET_SIZE, 1);
            oStatement.SetStatementOption(SQL_BIND_TYPE, SQL_BIND_BY_COLUMN);

            void* ptrQualifier = null;
            void* ptrOwner = null;
            void* ptrTableName = null;
            void* ptrTypes = null;
            uint nQualLen = 0;
            uint nOwnLen = 0;
            uint nTbLen = 0;
            uint nTyLen = 0;

            // Unlike rpSQLListColumns, there is no callback here, and any string, even an empty
            // one, is passed with its length.
            if (RtFunctions.IsString(cQualifier))
            {
                ptrQualifier = (void*)RtFunctions.StringAlloc((string)cQualifier);
                nQualLen = CoreFunctions.SLen((string)cQualifier);
            }
            if (RtFunctions.IsString(cOwner))
            {
                ptrOwner = (void*)RtFunctions.StringAlloc((string)cOwner);
                nOwnLen = CoreFunctions.SLen((string)cOwner);
            }

            if (RtFunctions.IsString(cTableName))
            {
                ptrTableName = (void*)RtFunctions.StringAlloc((string)cTableName);
                nTbLen = CoreFunctions.SLen((string)cTableName);
            }
            // cTableType fills the table type list argument of SQLTables.
            if (RtFunctions.IsString(cTableType))
            {
                ptrTypes = (void*)RtFunctions.StringAlloc((string)cTableType);
                nTyLen = CoreFunctions.SLen((string)cTableType);
            }

            short nRetVal = ApiFunctions.SQLTables(oStatement.HStatement, new XSharp.__Psz((IntPtr)ptrQualifier), (short)nQualLen, new XSharp.__Psz((IntPtr)ptrOwner), (short)nOwnLen,
                new XSharp.__Psz((IntPtr)ptrTableName), (short)nTbLen, new XSharp.__Psz((IntPtr)ptrTypes), (short)nTyLen);

            // Frees the copies before checking the result, so no path keeps them.
            if (!(ptrQualifier == null))
            {
                RtFunctions.MemFree((IntPtr)ptrQualifier);
            }
            if (!(ptrOwner == null))
            {
                RtFunctions.MemFree((IntPtr)ptrOwner);
            }
            if (!(ptrTableName == null))
            {
                RtFunctions.MemFree((IntPtr)ptrTableName);
            }
            if (!(ptrTypes == null))
            {
                RtFunctions.MemFree((IntPtr)ptrTypes);
            }

            if (!SqlFunctions.SQLSuccess(nRetVal))
            {
                return false;
            }
            if (!_BindColumns())
            {
                return false;
            }
            LEOF = false;
            uint dwRow;
            ushort wRow;
            nRetVal = ApiFunctions.SQLExtendedFetch(oStatement.HStatement, SQL_FETCH_NEXT, 0, &dwRow, &wRow);

            if (!SqlFunctions.SQLSuccess(nRetVal))
            {
                _GotoGhostRecord();
                // Returns true for an empty catalog result and false for any other fetch failure.
                return nRetVal == SQL_NO_DATA_FOUND;
            }
            _FetchData();
            return true;
        }
    }

    public unsafe partial class rpSQLParameter : rpRDDParameter
    {
        /// <summary>
        /// Shared by all parameters. It holds the error from the latest failed Bind and is not
        /// cleared when a later bind succeeds.
        /// </summary>
        public static XSharp.Error LastBindError;

        /// <summary>
        /// Passed as the input/output type to SQLBindParameter.
        /// </summary>
        public short IoDirection;
        /// <summary>
        /// Type code of the value last given to SetValue. It selects the conversion in Value and
        /// decides whether pData is freed.
        /// </summary>
        public int UsualType;
        /// <summary>
        /// C buffer type chosen by SetValue from the Usual type.
        /// </summary>
        public short CType;
        /// <summary>
        /// SetValue fills it only while it still holds SQLPARAMDEFAULT, so a type set in advance is
        /// kept.
        /// </summary>
        public short ODBCType;  // -9999 implies that it has not been defined yet.
        /// <summary>
        /// Byte length of pData. Bind passes it as both the column size and the buffer length.
        /// </summary>
        public int Precision;
        public short Scale;     // # of decimal POSITIONS
        /// <summary>
        /// Owned by the parameter except for PSZ and POINTER values, which stay the caller's.
        /// </summary>
        public void* pData;
        /// <summary>
        /// Length/indicator int. SetValue and Value dereference it without a null check, so it must
        /// already point to an int buffer.
        /// </summary>
        public void* pBytes;
        public bool InternalParam;

        /// <summary>
        /// Reads the bound buffer back as a Usual according to UsualType. After execution it
        /// reflects what the driver wrote for output parameters.
        /// </summary>
        public virtual Usual Value
        {
            get
            {
                int nBytes;
                nBytes = *(int*)pBytes;

                if (nBytes == SQL_NULL_DATA)
                {
                    return Usual._NIL;  // Unbound parameters will be NIL
                }
                else if (UsualType == IS_STRING)
                {
                    // Strings are read back at the length recorded in pBytes.
                    return RtFunctions.Mem2String((IntPtr)pData, (uint)nBytes);
                }
                else if (UsualType == IS_SYMBOL)
                {
                    return RtFunctions.String2Symbol(RtFunctions.Mem2String((IntPtr)pData, (uint)nBytes));
                }
                else if (UsualType == IS_INT)
                {
                    return *(int*)pData;
                }
                else if (UsualType == IS_LONGINT)
                {
                    return *(long*)pData;
                }
                else if (UsualType == IS_FLOAT)
                {
                    // Floats are stored as text by SetValue. Only the first comma is turned into a
                    // dot before Val, so "1,5" gives 1.5.
                    string cRetVal;
                    cRetVal = RtFunctions.Mem2String((IntPtr)pData, (uint)nBytes);
                    uint p;
                    p = CoreFunctions.At(",", cRetVal); // Some regions (like Italy use , as dec point), break with op blocks
                    if (p != 0)
                    {
                        cRetVal = CoreFunctions.Stuff(cRetVal, p, 1, ".");
                    }
                    return RtFunctions.Val(cRetVal);
                }
                else if (UsualType == IS_REAL8)
                {
                    return *(double*)pData;
                }
                else if (UsualType == IS_LOGIC)
                {
                    // Looks for the first stored character in "YT1". The "1" written by SetValue
                    // gives true, "0" gives false, and "Y" or "T" would also give true.
                    return CoreFunctions.Instr(RtFunctions.Mem2String((IntPtr)pData, 1), "YT1");
                }
                else if (UsualType == IS_DATE)
                {
                    // Dates are stored as DToCSQL text and always read as 11 bytes.
                    return RtFunctions.CToDAnsi(RtFunctions.Mem2String((IntPtr)pData, 11));
                }
                else
                {
                    // PSZ, pointer and any other type return the pointer itself.
                    return (Usual)pData;
                }
            }
        }

        /// <summary>
        /// Evaluates bBlk again and reports a change when the Usual type differs; when the type
        /// matches, it compares the new value with the buffered value.
        /// </summary>
        public virtual bool ValueChanged
        {
            get
            {
                Usual uValue = RddFunctions.ExecuteCodeBlock(bBlk);
                if (UsualType != RtFunctions.UsualType(uValue))
                {
                    return true;
                }
                return Value != uValue;
            }
        }

        ~rpSQLParameter()
        {
            // Destroy nulls the pointers it frees, so an earlier explicit Destroy call leaves
            // nothing to free twice here.
            Destroy();
        }

        /// <summary>Bind the parameter</summary>
        /// <param name="oStatement">SQL Statement</param>
        /// <param name="nPos">RDD Position </param>
        public virtual bool Bind(rpSQLStatement oStatement, uint nPos)
        {
            // nPos is cast to ushort. Precision serves as both column size and buffer length, and
            // pBytes as the length/indicator, so SetValue must have filled them.
            short nRetVal = ApiFunctions.SQLBindParameter(oStatement.HStatement, (ushort)nPos, IoDirection, CType, ODBCType, (uint)Precision, Scale, pData, Precision, (int*)pBytes);

            bool lRetVal = SqlFunctions.SQLSuccess(nRetVal);
            if (!lRetVal)
            {
                LastBindError = oStatement.Connection.Error;
                // The text is appended straight to the connection's description with no separator.
                // For example it adds "Error Binding Parameter 2 (cName) with value 10".
                LastBindError.Description += "Error Binding Parameter " + RtFunctions.NTrim(nPos) + " (" + cName + ") with value " + RtFunctions.AsString(Value);
            }
            return lRetVal;
        }

        public virtual bool Destroy()
        {
            // PSZ and POINTER buffers belong to the caller and are never freed here.
            if (!(pData == null || UsualType == IS_POINTER || UsualType == IS_PSZ))
            {
                RtFunctions.MemFree((IntPtr)pData);
                pData = null;
            }
            if (!(pBytes == null))
            {
                RtFunctions.MemFree((IntPtr)pBytes);
                pBytes = null;
            }
            return true;
        }

        public virtual void InitValue()
        {
            // Evaluates bBlk and stores the result with size 0; the size only matters for POINTER
            // values, which are then bound with precision 0.
            SetValue(RddFunctions.ExecuteCodeBlock(bBlk), 0);
        }

        /// <summary>
        /// Frees the old owned buffer, records the new type, copies the value into a fresh buffer
        /// with CType, Precision and Scale, fills a default ODBCType, then writes the length into
        /// pBytes. It returns the converted value.
        /// </summary>
        public virtual Usual SetValue(Usual xValue, int nSize)
        {
            // This check must use the previous UsualType, which is why it comes before UsualType
            // is overwritten.
            if (!(pData == null || UsualType == IS_POINTER || UsualType == IS_PSZ))
            {
                RtFunctions.MemFree((IntPtr)pData);
            }
            pData = null;
            UsualType = (int)RtFunctions.UsualType(xValue);

            // NIL writes SQL_NULL_DATA and leaves pData null, so Value returns NIL. Precision and
            // CType keep their earlier values.
            if (UsualType == IS_NIL)    // This is really for OUTPUT or INOUT parameters.
            {
                *(int*)pBytes = -1;
            }
            else
            {
                if (UsualType == IS_STRING)
                {
                    CType = SQL_C_CHAR;
                    pData = (void*)RtFunctions.StringAlloc((string)xValue);
                    if (pData == null)
                    {
                        ClassmateFunctions.ThrowOutOfMemoryError("GUI");
                    }
                    Precision = (int)CoreFunctions.SLen((string)xValue);
                    Scale = 0;
                    if (ODBCType == SQLPARAMDEFAULT)
                    {
                        // The default SQL type follows length: a 300-character string becomes
                        // SQL_LONGVARCHAR, and 255 characters stay SQL_CHAR.
                        if (Precision > 255)
                        {
                            ODBCType = SQL_LONGVARCHAR;
                        }
                        else
                        {
                            ODBCType = SQL_CHAR;
                        }
                    }
                }
                else if (UsualType == IS_SYMBOL)
                {
                    // Symbols are bound as their text; Value turns the text back into a symbol.
                    xValue = RtFunctions.Symbol2String((XSharp.__Symbol)xValue);
                    CType = SQL_C_CHAR;
                    pData = (void*)RtFunctions.StringAlloc((string)xValue);
                    if (pData == null)
                    {
                        ClassmateFunctions.ThrowOutOfMemoryError("GUI");
                    }
                    Precision = (int)CoreFunctions.SLen((string)xValue);
                    Scale = 0;
                    if (ODBCType == SQLPARAMDEFAULT)
                    {
                        if (Precision > 255)
                        {
                            ODBCType = SQL_LONGVARCHAR;
                        }
                        else
                        {
                            ODBCType = SQL_CHAR;
                        }
                    }
                }
                else if (UsualType == IS_PSZ)
                {
                    CType = SQL_C_CHAR;
                    // The PSZ pointer is used directly and not copied, so the caller's memory must
                    // stay valid until the statement runs.
                    pData = (void*)xValue;
                    Precision = (int)RtFunctions.Len(xValue);
                    Scale = 0;
                    if (ODBCType == SQLPARAMDEFAULT)
                    {
                        if (Precision > 255)
                        {
                            ODBCType = SQL_LONGVARCHAR;
                        }
                        else
                        {
                            ODBCType = SQL_CHAR;
                        }
                    }
                }
                else if (UsualType == IS_POINTER)
                {
                    // Pointers are bound as binary data of nSize bytes, taken as given.
                    CType = SQL_C_BINARY;
                    pData = (void*)xValue;
                    Precision = nSize;
                    Scale = 0;
                    if (ODBCType == SQLPARAMDEFAULT)
                    {
                        ODBCType = SQL_LONGVARBINARY;
                    }
                }
                else if (UsualType == IS_INT)
                {
                    CType = SQL_C_SLONG;
                    // Four bytes hold the int value, and Precision 4 tells the driver the buffer
                    // size.
                    pData = (void*)RtFunctions.MemAlloc(4);
                    if (pData == null)
                    {
                        ClassmateFunctions.ThrowOutOfMemoryError("GUI");
                    }
                    *(int*)pData = (int)xValue;
                    Precision = 4;
                    Scale = 0;
                    if (ODBCType == SQLPARAMDEFAULT)
                    {
                        ODBCType = SQL_INTEGER;
                    }
                }
                else if (UsualType == IS_LONGINT)
                {
                    CType = SQL_C_SBIGINT;
                    // Eight bytes hold the long value, bound as a signed 64-bit C type.
                    pData = (void*)RtFunctions.MemAlloc(8);
                    if (pData == null)
                    {
                        ClassmateFunctions.ThrowOutOfMemoryError("GUI");
                    }
                    *(long*)pData = (long)xValue;
                    Precision = 8;
                    Scale = 0;
                    if (ODBCType == SQLPARAMDEFAULT)
                    {
                        ODBCType = SQL_BIGINT;
                    }
                }
                else if (UsualType == IS_DATE)
                {
                    // Dates are sent as text built by DToCSQL, with SQL_DATE as the default server
                    // type.
                    xValue = SqlFunctions.DToCSQL((XSharp.__Date)xValue);
                    CType = SQL_C_CHAR;
                    pData = (void*)RtFunctions.StringAlloc((string)xValue);
                    if (pData == null)
                    {
                        ClassmateFunctions.ThrowOutOfMemoryError("GUI");
                    }
                    Precision = (int)CoreFunctions.SLen((string)xValue);
                    Scale = 0;
                    if (ODBCType == SQLPARAMDEFAULT)
                    {
                        ODBCType = SQL_DATE;
                    }
                }
                else if (UsualType == IS_LOGIC)
                {
                    // Logic becomes "1" or "0" with precision 1, and Value reads it back by its
                    // first character.
                    xValue = (bool)xValue ? "1" : "0";
                    CType = SQL_C_CHAR;
                    pData = (void*)RtFunctions.StringAlloc((string)xValue);
                    if (pData == null)
                    {
                        ClassmateFunctions.ThrowOutOfMemoryError("GUI");
                    }
                    Precision = 1;
                    Scale = 0;
                    if (ODBCType == SQLPARAMDEFAULT)
                    {
                        ODBCType = SQL_BIT;
                    }
                }
                else if (UsualType == IS_FLOAT)
                {
                    // Floats are sent as text with commas turned into dots.
                    xValue = RtFunctions.StrTran(new Usual[] { RtFunctions.NTrim(xValue), ",", "." }); // Some regions use , as decimal point
                    CType = SQL_C_CHAR;
                    pData = (void*)RtFunctions.StringAlloc((string)xValue);
                    if (pData == null)
                    {
                        ClassmateFunctions.ThrowOutOfMemoryError("GUI");
                    }
                    Precision = (int)CoreFunctions.SLen((string)xValue);
                    uint nDotPos;
                    if ((nDotPos = CoreFunctions.At2(".", (string)xValue)) != 0)
                    {
                        // For "123.45" Precision is 6 and the dot is at 4, so Scale is 2; for
                        // "-1.5" it is 4 minus 3, giving 1.
                        Scale = (short)(Precision - nDotPos); // Number of digits after the decimal
                    }
                    else
                    {
                        Scale = 0;
                    }
                    if (ODBCType == SQLPARAMDEFAULT)
                    {
                        ODBCType = SQL_DECIMAL;
                    }
                }
            }

            // Every non-NIL value records its byte length here; NIL has already written
            // SQL_NULL_DATA.
            if (UsualType != IS_NIL)
            {
                *(int*)pBytes = Precision;
            }

            // Returns the value in its converted form, so symbols, dates, logic and floats come
            // back as the text that was bound.
            return xValue;
        }
    }
}
