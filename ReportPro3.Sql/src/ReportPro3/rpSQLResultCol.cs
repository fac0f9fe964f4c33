/*
 * Describes one ODBC result column, binds a buffer for it, and turns the fetched bytes into X#
 * values. Bind is called once per column with its 1-based position. It reads the column's name and
 * SQL type and picks a C transfer type, buffer width and usual type. It then allocates pValue plus
 * a four-byte length indicator pUsed, and binds the buffer unless the column is too long. After
 * each row fetch, FetchData fills unbound columns with SQLGetData, and GetValue decodes pValue
 * using the length in pUsed, where -1 means NULL. Null marks the column NULL for a ghost row, and
 * Destroy releases both buffers, so GetValue must not follow Destroy.
 */
using System;
using XSharp;

using VOWin32APILibrary;

using Classmate;

namespace ReportPro3
{
    public class rpSQLResultCol
    {
        /// <summary>
        /// Trimmed, upper-cased column name from SQLDescribeCol; FieldGetByName compares against
        /// it, so any name looked up must be normalised the same way.
        /// </summary>
        public string cName;
        /// <summary>
        /// Symbol form of cName, matched by FieldGetSym.
        /// </summary>
        public __Symbol symName;
        /// <summary>
        /// SQL type reported by the driver; GetValue still checks it to recognise wide columns that
        /// were left unbound.
        /// </summary>
        protected int nSQLType;
        /// <summary>
        /// __UsualType value chosen in Bind; it decides how GetValue decodes the buffer and which
        /// DefaultValue applies.
        /// </summary>
        protected int nUsualType;
        /// <summary>
        /// Bytes reserved for the value, not counting the extra byte; Bind replaces the driver's
        /// precision for fixed types and FetchData grows it for long data.
        /// </summary>
        protected int nPrecision;
        protected int nScale;
        /// <summary>
        /// 1-based column number used for SQLBindCol and SQLGetData.
        /// </summary>
        protected uint nPosition;
        protected bool lNullable;
        /// <summary>
        /// True when the buffer is bound with SQLBindCol and filled by the fetch itself; false for
        /// long string columns that FetchData reads.
        /// </summary>
        protected bool lBound;
        /// <summary>
        /// Value buffer of nPrecision + 1 bytes, owned by this column and released by Destroy.
        /// </summary>
        protected unsafe void* pValue;
        /// <summary>
        /// Four-byte length/indicator holding the byte count of the current value, or -1 for NULL
        /// or no row.
        /// </summary>
        protected unsafe void* pUsed;

        /// <summary>
        /// Value substituted for NULL when GetValue is asked for defaults. By usual type it is an
        /// empty string, zero, 0.0, false or a null date; Int64 also yields an int zero.
        /// </summary>
        public virtual __Usual DefaultValue
        {
            get
            {
                if (nUsualType == (int)XSharp.__UsualType.String)
                {
                    return "";
                }
                else if (nUsualType == (int)XSharp.__UsualType.Long)
                {
                    return (int)0;
                }
                else if (nUsualType == (int)XSharp.__UsualType.Int64)
                {
                    return (int)0;
                }
                else if (nUsualType == (int)XSharp.__UsualType.Float)
                {
                    return 0.0;
                }
                else if (nUsualType == (int)XSharp.__UsualType.Real8)
                {
                    return 0.0;
                }
                else if (nUsualType == (int)XSharp.__UsualType.Logic)
                {
                    return false;
                }
                else if (nUsualType == (int)XSharp.__UsualType.Date)
                {
                    return __Date.NullDate();
                }
                else
                {
                    return ""; // don't know the type, just return blank
                }
            }
        }

        /// <summary>
        /// Reported as FieldWidth; for fixed types this is the buffer width chosen in Bind, not the
        /// driver's precision, e.g. 4 for an INTEGER column.
        /// </summary>
        public virtual int Precision
        {
            get
            {
                return nPrecision;
            }
        }

        public virtual int Scale
        {
            get
            {
                return nScale;
            }
        }

        public virtual int UsualType
        {
            get
            {
                return nUsualType;
            }
        }

#region Constructors and Destructors

        /// <summary>
        /// Only guarantees a non-null name; the column has no buffers until Bind succeeds.
        /// </summary>
        public rpSQLResultCol() /* constructor */
        {
            cName = cName ?? "";
            return;
        }

        /// <summary>
        /// Frees the unmanaged buffers if nothing did earlier; Destroy nulls its pointers, so an
        /// earlier explicit Destroy makes this call a no-op.
        /// </summary>
        ~rpSQLResultCol() /* destructor */
        {
             this.Destroy();
        }
#endregion


        /// <summary>
        /// Describes and binds the column at 1-based nPosition of the statement's current result.
        /// It returns the success of the last ODBC call made: SQLBindCol for bound columns,
        /// otherwise SQLDescribeCol. A failed describe leaves the column without buffers.
        /// </summary>
        public virtual unsafe bool Bind(rpSQLStatement oStatement, uint nPosition)
        {
            void* p;
            short nRetCode;
            short cbColName;
            short SQLType;
            uint precision;
            short scale;
            short nullable;

            this.nPosition = nPosition;

            // Scratch buffer for the column name; SQLDescribeCol is told it holds 128 bytes, and
            // it is freed on both paths before returning.
            if ((p = (void*)XSharp.RT.Functions.MemAlloc(128)) == null)
            {
                Classmate_Function.Functions.ThrowOutOfMemoryError("GUI");
            }

            if (ReportPro3_Sql.Functions.SQLSuccess(nRetCode = VOWin32APILibrary.Functions.SQLDescribeCol(oStatement.HStatement, (ushort)nPosition,
                new __Psz((IntPtr)p), 128, &cbColName, &SQLType, &precision, &scale, &nullable)))
            {

                // Only cbColName bytes are read, then trimmed and upper-cased, e.g. " OrderId "
                // becomes "ORDERID".
                cName = XSharp.Core.Functions.Upper(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Mem2String((IntPtr)p, (uint)cbColName)));
                symName = XSharp.RT.Functions.String2Symbol(cName);
                nSQLType = SQLType;
                nPrecision = (int)precision;
                nScale = scale;
                lNullable = nullable == 1;
                lBound = true;
                // String is the fallback usual type; the branches below override it for the types
                // they list, and any other SQL type keeps the driver's precision and
                // SQL_C_DEFAULT.
                nUsualType = (int)XSharp.__UsualType.String;

                short nCType = VOWin32APILibrary.Constants.SQL_C_DEFAULT; // Default

                if (nSQLType == VOWin32APILibrary.Constants.SQL_CHAR
                          || nSQLType == VOWin32APILibrary.Constants.SQL_VARCHAR
                          || nSQLType == VOWin32APILibrary.Constants.SQL_BINARY
                          || nSQLType == VOWin32APILibrary.Constants.SQL_VARBINARY
                          || nSQLType == VOWin32APILibrary.Constants.SQL_LONGVARCHAR // MEMO
                          || nSQLType == VOWin32APILibrary.Constants.SQL_LONGVARBINARY
                          || nSQLType == VOWin32APILibrary.Constants.SQL_WCHAR
                || nSQLType == VOWin32APILibrary.Constants.SQL_WVARCHAR
                || nSQLType == VOWin32APILibrary.Constants.SQL_WLONGVARCHAR) // string
                {
                    // Wide character columns are requested as SQL_C_CHAR, so the driver converts
                    // them to single-byte text that fits the byte-counted buffer.
                    if (nSQLType == VOWin32APILibrary.Constants.SQL_WCHAR
                              || nSQLType == VOWin32APILibrary.Constants.SQL_WVARCHAR
                    || nSQLType == VOWin32APILibrary.Constants.SQL_WLONGVARCHAR)
                    {
                        nCType = VOWin32APILibrary.Constants.SQL_C_CHAR;
                    }

                    // A zero or over-32767 width marks long data such as memos. The column is left
                    // unbound, and FetchData reads it in chunks with SQLGetData, starting from a
                    // 32767-byte buffer.
                    if (nPrecision > 32767
                         || nPrecision == 0)
                    {
                        nPrecision = 32767; // Cache as much as possible
                        lBound = false;     // Not Use Bind(). Use SQLGetData
                    }
                }
                else if (nSQLType == VOWin32APILibrary.Constants.SQL_NUMERIC
                         || nSQLType == VOWin32APILibrary.Constants.SQL_DECIMAL
                         || nSQLType == VOWin32APILibrary.Constants.SQL_BIGINT)
                {
                    // NUMERIC, DECIMAL and BIGINT arrive as text of up to 26 characters, which
                    // GetValue parses with Val.
                    nPrecision = 26;
                    nUsualType = (int)XSharp.__UsualType.Float;
                    nCType = VOWin32APILibrary.Constants.SQL_C_CHAR;
                }
                else if (nSQLType == VOWin32APILibrary.Constants.SQL_BIT)
                {
                    // BIT arrives as one character; GetValue treats anything but '0' as true.
                    nPrecision = 1;
                    nUsualType = (int)XSharp.__UsualType.Logic;
                    nCType = VOWin32APILibrary.Constants.SQL_C_CHAR;
                }
                else if (nSQLType == VOWin32APILibrary.Constants.SQL_TINYINT
                           || nSQLType == VOWin32APILibrary.Constants.SQL_SMALLINT
                           || nSQLType == VOWin32APILibrary.Constants.SQL_INTEGER) // Long
                {
                    // TINYINT, SMALLINT and INTEGER are all converted by the driver to a 32-bit
                    // signed integer, read back through an int pointer.
                    nPrecision = 4;
                    nUsualType = (int)XSharp.__UsualType.Long;
                    nCType = VOWin32APILibrary.Constants.SQL_C_SLONG;
                }
                else if (nSQLType == VOWin32APILibrary.Constants.SQL_REAL
                           || nSQLType == VOWin32APILibrary.Constants.SQL_FLOAT
                           || nSQLType == VOWin32APILibrary.Constants.SQL_DOUBLE) // IEEE FLOAT
                {
                    // REAL, FLOAT and DOUBLE are converted to a C double and read back as eight
                    // bytes.
                    nPrecision = 8;
                    nUsualType = (int)XSharp.__UsualType.Real8;
                    nCType = VOWin32APILibrary.Constants.SQL_C_DOUBLE;
                }
                else if (nSQLType == VOWin32APILibrary.Constants.SQL_DATE)  // Date
                {
                    // DATE arrives as text that fits in 11 bytes, and GetValue passes exactly
                    // those 11 bytes to CToDAnsi.
                    nPrecision = 11;
                    nUsualType = (int)XSharp.__UsualType.Date;
                    nCType = VOWin32APILibrary.Constants.SQL_C_CHAR;
                }
                else if (nSQLType == VOWin32APILibrary.Constants.SQL_TIME)
                {
                    // TIME and TIMESTAMP are fetched as text of up to 26 characters and keep the
                    // String usual type, so callers receive the literal text.
                    nPrecision = 26;
                    nCType = VOWin32APILibrary.Constants.SQL_C_CHAR;
                }
                else if (nSQLType == VOWin32APILibrary.Constants.SQL_TIMESTAMP)
                {
                    nPrecision = 26;
                    nCType = VOWin32APILibrary.Constants.SQL_C_CHAR;
                }

                // The extra byte beyond nPrecision leaves room for the terminator a character
                // conversion appends; the same nPrecision + 1 is passed to SQLBindCol as the
                // buffer length.
                if ((pValue = (void*)XSharp.RT.Functions.MemAlloc((uint)(nPrecision + 1))) == null)
                {
                    Classmate_Function.Functions.ThrowOutOfMemoryError("GUI");
                }
                // The indicator starts at -1, so GetValue reports NULL until a row has been
                // fetched into this column.
                if ((pUsed = (void*)XSharp.RT.Functions.MemAlloc(4)) == null)
                {
                    Classmate_Function.Functions.ThrowOutOfMemoryError("GUI");
                }

                *(int*)pUsed = -1;

                // For bound columns the driver writes each fetched row into pValue and its length
                // or SQL_NULL_DATA into pUsed; unbound columns keep the SQLDescribeCol return
                // code.
                if (lBound)
                {
                    nRetCode = VOWin32APILibrary.Functions.SQLBindCol(oStatement.HStatement, (ushort)nPosition, nCType, pValue, (int)(nPrecision + 1), (int*)pUsed);
                }
            }

            XSharp.RT.Functions.MemFree((IntPtr)p);

            return ReportPro3_Sql.Functions.SQLSuccess(nRetCode);
        }

        /// <summary>
        /// pValue and pUsed are allocated together in Bind, so checking pValue covers both. Nulling
        /// them lets Destroy run again, as the destructor does after _DestroyCols, without freeing
        /// twice.
        /// </summary>
        public virtual unsafe bool Destroy()
        {
            if (!(pValue == null))
            {
                XSharp.RT.Functions.MemFree((IntPtr)pValue);
                XSharp.RT.Functions.MemFree((IntPtr)pUsed);
            }
            pValue = null;
            pUsed = null;

            return true;
        }

        /// <summary>
        /// Bound columns were already filled by the fetch, so only unbound long columns do work
        /// here. SQLGetData is asked for raw SQL_C_BINARY bytes. While it reports
        /// SQL_SUCCESS_WITH_INFO, the buffer was filled completely, so it grows by 32767 bytes and
        /// reading continues after the data already held. Example: a 40000-byte memo with
        /// nPrecision 32767 returns 32767 bytes with info; the buffer becomes 65534 bytes, the next
        /// call returns 7233, and pUsed ends at 40000.
        /// </summary>
        public virtual unsafe bool FetchData(rpSQLStatement oStatement)
        {
            short nRetCode;
            int cbValue;

            if (lBound)
            {
                return true;
            }

            *(int*)pUsed = 0;

            byte* pCur = (byte*)pValue;
            int nRead = (int)nPrecision;

            // A NULL column returns SQL_NULL_DATA (-1) in cbValue, so pUsed ends at 0 + -1 = -1
            // and GetValue reports NULL.
            cbValue = -1;

            while ((nRetCode = VOWin32APILibrary.Functions.SQLGetData(oStatement.HStatement, (ushort)nPosition, VOWin32APILibrary.Constants.SQL_C_BINARY,
                pCur, nRead, (int*)&cbValue)) == VOWin32APILibrary.Constants.SQL_SUCCESS_WITH_INFO)
            {
                byte* pNew;

                *(int*)pUsed = (int)nPrecision;
                // pUsed is set to the bytes held so far before nPrecision grows, so the final
                // cbValue is added to the full length of the earlier chunks.
                if ((pNew = (byte*)(void*)XSharp.RT.Functions.MemAlloc((uint)(nPrecision + 32767))) == null)
                {
                    Classmate_Function.Functions.ThrowOutOfMemoryError("GUI");
                }
                // Earlier chunks are copied into the larger buffer before the old one is freed;
                // pCur then points just past them, and the next read may fill the 32767 new bytes.
                XSharp.RT.Functions.MemCopy((IntPtr)pNew, (IntPtr)pValue, (uint)nPrecision);
                XSharp.RT.Functions.MemFree((IntPtr)pValue);
                pValue = pNew;
                pCur = pNew + nPrecision;
                nRead = 32767;
                nPrecision += 32767;
            }

            *(int*)pUsed += cbValue;

            return true;
        }

        /// <summary>
        /// Decodes the current row's value from pValue using the length in pUsed. A length of -1
        /// means NULL, returned as DefaultValue when lNullAsDefault is set and as NIL otherwise.
        /// For bound columns, the usual type chosen in Bind selects the decoding.
        /// </summary>
        public virtual unsafe __Usual GetValue(bool lNullAsDefault)
        {
            int lLen;
            string cValue = "";

            lLen = *(int*)pUsed;
            if (lLen == -1)
            {
                if (lNullAsDefault)
                {
                    return DefaultValue;
                }
                return __Usual._NIL;
            }
            // Unbound columns hold raw bytes of the recorded length and are returned as a string
            // whatever their type. Wide columns hold two bytes per character.
            if (!lBound)
            {
                if (nSQLType == VOWin32APILibrary.Constants.SQL_WCHAR
                    || nSQLType == VOWin32APILibrary.Constants.SQL_WVARCHAR
                    || nSQLType == VOWin32APILibrary.Constants.SQL_WLONGVARCHAR)
                {
                    return new string((char*)pValue, 0, lLen / 2);
                }
                return XSharp.RT.Functions.Mem2String((IntPtr)pValue, (uint)lLen);
            }

            if (nUsualType == (int)XSharp.__UsualType.String)
            {
                return XSharp.RT.Functions.Mem2String((IntPtr)pValue, (uint)lLen);
            }
            else if (nUsualType == (int)XSharp.__UsualType.Long)
            {
                return *(int*)pValue;
            }
            else if (nUsualType == (int)XSharp.__UsualType.Int64)
            {
                return *(long*)pValue;
            }
            if (nUsualType == (int)XSharp.__UsualType.Float)
            {
                // Numeric text may use a comma as decimal separator; it is turned into a point
                // before Val, e.g. "12,50" parses as 12.5.
                cValue = XSharp.RT.Functions.Mem2String((IntPtr)pValue, (uint)lLen);
                if (XSharp.Core.Functions.At(",", cValue) != 0)
                {
                    cValue = XSharp.RT.Functions.StrTran(cValue, ",", ".");
                }
                return XSharp.RT.Functions.Val(cValue);
            }
            if (nUsualType == (int)XSharp.__UsualType.Real8)
            {
                return *(double*)pValue;
            }
            if (nUsualType == (int)XSharp.__UsualType.Logic) // BIT
            {
                // Compares the first character with '0', so '1' and any other character read as
                // true.
                return *(byte*)pValue != '0';
            }
            if (nUsualType == (int)XSharp.__UsualType.Date)
            {
                // Dates always read the 11 bytes reserved in Bind rather than the indicator
                // length.
                cValue = XSharp.RT.Functions.Mem2String((IntPtr)pValue, 11);
                return XSharp.RT.Functions.CToDAnsi(cValue);
            }
            else // Anything else must be a string
            {
                return XSharp.RT.Functions.Mem2String((IntPtr)pValue, (uint)lLen);
            }
        }

        /// <summary>
        /// Marks the column NULL for the ghost record; the pUsed check lets it run on columns that
        /// were never bound or were already destroyed.
        /// </summary>
        public virtual unsafe void Null()
        {
            if (pUsed != null)
            {
                *(int*)pUsed = -1;
            }
        }
    }
}
