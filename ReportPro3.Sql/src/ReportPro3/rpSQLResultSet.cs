/*
 * Presents an ODBC query result as a read-only IDataServer. The constructor opens an
 * rpSQLStatement on the given connection and SQL, and the result's rpSQLResultCol objects are kept
 * in aCols, with nCols giving how many are in use. Each navigation method moves the cursor with
 * SQLExtendedFetch and, on success, calls _FetchData so unbound columns read the new row before
 * FieldGet and its variants decode values. BOF and EOF are cleared before each move and set again
 * only by a failed Skip, _GotoGhostRecord or Close. Write and lock members just return a fixed
 * result.
 */
using XSharp;
using Classmate;

using VOWin32APILibrary;

namespace ReportPro3
{
    public partial class rpSQLResultSet : IDataServer
    {
        protected rpSQLStatement oStatement;
        /// <summary>
        /// rpSQLResultCol objects in column order; loops run nCol from 1 and index the array with
        /// nCol - 1.
        /// </summary>
        protected __Array aCols;
        protected uint nCols;
        protected bool LBOF;
        protected bool LEOF;
        protected int nLastRow;
        /// <summary>
        /// Passed to every GetValue call: when true, NULL columns read as their type's default,
        /// otherwise as NIL.
        /// </summary>
        public bool NullAsDefault;

        public override bool Bof
        {
            get
            {
                return LBOF;
            }
        }

        public override bool Eof
        {
            get
            {
                return LEOF;
            }
        }

        /// <summary>
        /// Delegates to the statement, which reports a statement, connection or no-connection
        /// error.
        /// </summary>
        public virtual Error Error
        {
            get
            {
                return oStatement.Error;
            }
        }

        public override uint FCount
        {
            get
            {
                return nCols;
            }
        }

        /// <summary>
        /// Arguments are positional, and missing ones are treated as NIL; only the statement is
        /// created here, and aCols starts empty.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oConnection", "cSQL" })]
        public rpSQLResultSet(params __Usual[] _p)
        {
            aCols = __Array.__ArrayNew(0);

            int nArgs = _p != null ? _p.Length : 0;
            __Usual uConn = nArgs >= 1 ? _p[0] : __Usual._NIL;
            __Usual uSQL = nArgs >= 2 ? _p[1] : __Usual._NIL;

            oStatement = new rpSQLStatement(uConn, uSQL);
        }

        /// <summary>
        /// Frees each column's unmanaged buffers but leaves the objects in aCols; Close shrinks the
        /// array afterwards.
        /// </summary>
        public virtual void _DestroyCols()
        {
            uint nCol;

            for (nCol = 1; nCol <= nCols; nCol++)
            {
                rpSQLResultCol oCol;

                oCol = (rpSQLResultCol)__Usual.ToObject(aCols[(int)nCol - 1]);
                oCol.Destroy();
            }
        }


        /// <summary>
        /// Must run after every successful cursor move. Bound columns are already filled by the
        /// driver, and this call pulls unbound long columns with SQLGetData. Column return values
        /// are ignored.
        /// </summary>
        public virtual bool _FetchData()
        {
            uint nCol;

            for (nCol = 1; nCol <= nCols; nCol++)
            {
                rpSQLResultCol oCol;

                oCol = (rpSQLResultCol)__Usual.ToObject(aCols[(int)nCol - 1]);
                oCol.FetchData(oStatement);
            }
            return true;
        }

        /// <summary>
        /// Nulls every column so field reads give NULL values (defaults or NIL, per NullAsDefault)
        /// and sets EOF, without touching the cursor.
        /// </summary>
        public virtual bool _GotoGhostRecord()
        {
            uint nCol;

            for (nCol = 1; nCol <= nCols; nCol++)
            {
                rpSQLResultCol oCol;

                oCol = (rpSQLResultCol)__Usual.ToObject(aCols[(int)nCol - 1]);
                oCol.Null();
            }
            LEOF = true;

            return true;
        }

        /// <summary>
        /// The result set is read-only: Append, Delete and FieldPut always return false.
        /// </summary>
        public override bool Append(bool lReleaseLocks)
        {
            return false;
        }

        /// <summary>
        /// Releases the statement before the column buffers, then resets the count and flags so the
        /// object reads as empty with BOF and EOF both set. A second Close skips the statement and
        /// finds no columns.
        /// </summary>
        public override bool Close()
        {
            if (oStatement != null)
            {
                oStatement.Close();
                oStatement = null;
            }

            _DestroyCols();
            XSharp.RT.Functions.ASize(aCols, 0);

            nCols = 0;

            LBOF = true;
            LEOF = true;
            nLastRow = -1;

            return true;
        }

        public override bool Delete()
        {
            return false;
        }

        /// <summary>
        /// Column numbers are 1-based; a number beyond nCols raises an SQL error through
        /// ThrowError.
        /// </summary>
        public override __Usual FieldGet(uint nCol)
        {
            rpSQLResultCol oCol;

            if (nCol > nCols)
            {
                ReportPro3_Sql.Functions.ThrowError("SQL", 0, 0, 0, "Method FieldGet", "Invalid Column");
            }

            oCol = (rpSQLResultCol)__Usual.ToObject(aCols[(int)nCol - 1]);

            return oCol.GetValue(NullAsDefault);
        }

        public virtual __Usual FieldGetByName(string cName)
        {
            uint nCol;

            // Normalised like the names stored by Bind, so "orderid " matches a column described
            // as "OrderId".
            cName = XSharp.Core.Functions.Upper(XSharp.Core.Functions.AllTrim(cName));

            for (nCol = 1; nCol <= nCols; nCol++)
            {
                rpSQLResultCol oCol;

                oCol = (rpSQLResultCol)__Usual.ToObject(aCols[(int)nCol - 1]);
                if (oCol.cName == cName)
                {
                    return oCol.GetValue(NullAsDefault);
                }
            }
            // Reached only when no column matches; the NIL return after the error keeps every path
            // returning a value.
            ReportPro3_Sql.Functions.ThrowError("SQL", 0, 0, 0, "Method FieldGetByName", "Invalid Column");

            return __Usual._NIL;
        }

        /// <summary>
        /// Matches the symbol that Bind built from the upper-cased column name.
        /// </summary>
        public override __Usual FieldGetSym(__Symbol symCol)
        {
            uint nCol;

            for (nCol = 1; nCol <= nCols; nCol++)
            {
                rpSQLResultCol oCol;

                oCol = (rpSQLResultCol)__Usual.ToObject(aCols[(int)nCol - 1]);
                if (oCol.symName == symCol)
                {
                    return oCol.GetValue(NullAsDefault);
                }
            }
            ReportPro3_Sql.Functions.ThrowError("SQL", 0, 0, 0, "Method FieldGetSym", "Invalid Column");

            return __Usual._NIL;
        }

        public override string FieldName(uint nFieldIndex)
        {
            if ((!(nFieldIndex < 1)) && (nFieldIndex <= nCols))
            {
                rpSQLResultCol oCol;

                oCol = (rpSQLResultCol)__Usual.ToObject(aCols[(int)nFieldIndex - 1]);
                return oCol.cName;
            }
            else
            {
                ReportPro3_Sql.Functions.ThrowError("SQL", 0, 0, 0, "Method FieldName", "Invalid Column Number");
                return "";
            }

        }

        public override bool FieldPut(uint nField, __Usual xValue)
        {
            return false;
        }

        /// <summary>
        /// Unlike its neighbours, an out-of-range number returns -1 instead of raising an error.
        /// </summary>
        public override int FieldTypeUsual(uint nField)
        {
            if ((!(nField < 1)) && (nField <= nCols))
            {

                rpSQLResultCol oCol;
                oCol = (rpSQLResultCol)__Usual.ToObject(aCols[(int)nField - 1]);
                return oCol.UsualType;
            }
            return -1; // Invalid
        }

        /// <summary>
        /// Returns the buffer width chosen in Bind, e.g. 26 for a NUMERIC column whatever its
        /// declared precision; unbound long columns report their current buffer size.
        /// </summary>
        public override int FieldWidth(uint nField)
        {
            if ((!(nField < 1)) && (nField <= nCols))
            {
                rpSQLResultCol oCol;
                oCol = (rpSQLResultCol)__Usual.ToObject(aCols[(int)nField - 1]);
                return oCol.Precision;
            }
            else
            {
                ReportPro3_Sql.Functions.ThrowError("SQL", 0, 0, 0, "Method FieldWidth", "Invalid Column Number");
                return 0;
            }
        }

        /// <summary>
        /// Flags are cleared before the fetch, so a failed move leaves both BOF and EOF false;
        /// nRows and nOut receive fetch counts that are not used.
        /// </summary>
        public override unsafe bool GoBottom()
        {
            uint nRows;
            ushort nOut;

            LBOF = false;
            LEOF = false;

            if (ReportPro3_Sql.Functions.SQLSuccess(VOWin32APILibrary.Functions.SQLExtendedFetch(oStatement.HStatement, VOWin32APILibrary.Constants.SQL_FETCH_LAST, 0, &nRows, &nOut)))
            {
                this._FetchData();
                return true;
            }
            return false;
        }

        /// <summary>
        /// nRecNo is passed as an absolute row number to SQL_FETCH_ABSOLUTE, where row 1 is the
        /// first row.
        /// </summary>
        public override unsafe bool Goto(uint nRecNo)
        {
            uint nRows;
            ushort nOut;

            LBOF = false;
            LEOF = false;

            if (ReportPro3_Sql.Functions.SQLSuccess(VOWin32APILibrary.Functions.SQLExtendedFetch(oStatement.HStatement, VOWin32APILibrary.Constants.SQL_FETCH_ABSOLUTE, (int)nRecNo, &nRows, &nOut)))
            {
                this._FetchData();
                return true;
            }

            return false;
        }

        public override unsafe bool GoTop()
        {
            uint nRows;
            ushort nOut;

            LBOF = false;
            LEOF = false;

            if (ReportPro3_Sql.Functions.SQLSuccess(VOWin32APILibrary.Functions.SQLExtendedFetch(oStatement.HStatement, VOWin32APILibrary.Constants.SQL_FETCH_FIRST, 0, &nRows, &nOut)))
            {
                this._FetchData();
                return true;
            }

            return false;
        }

        /// <summary>
        /// RLock and Unlock always report success and do nothing.
        /// </summary>
        public override bool RLock(__Usual nRecNo)
        {
            return true;
        }

        /// <summary>
        /// Steps of 1 and -1 use NEXT and PRIOR; any other count, including 0, uses a RELATIVE
        /// fetch. When the fetch fails, the direction decides the flag: a failed Skip(1) sets EOF,
        /// a failed Skip(-2) sets BOF, and a failed Skip(0) sets neither.
        /// </summary>
        public override unsafe bool Skip(int nAmount)
        {
            uint nRows;
            ushort nOut;
            short nRetCode;

            LBOF = false;
            LEOF = false;

            if (nAmount == 1)
            {
                nRetCode = VOWin32APILibrary.Functions.SQLExtendedFetch(oStatement.HStatement, VOWin32APILibrary.Constants.SQL_FETCH_NEXT, 0, &nRows, &nOut);
            }
            else if (nAmount == -1)
            {
                nRetCode = VOWin32APILibrary.Functions.SQLExtendedFetch(oStatement.HStatement, VOWin32APILibrary.Constants.SQL_FETCH_PRIOR, 0, &nRows, &nOut);
            }
            else
            {
                nRetCode = VOWin32APILibrary.Functions.SQLExtendedFetch(oStatement.HStatement, VOWin32APILibrary.Constants.SQL_FETCH_RELATIVE, (int)nAmount, &nRows, &nOut);
            }

            if (ReportPro3_Sql.Functions.SQLSuccess(nRetCode))
            {
                this._FetchData();
            }
            else
            {
                LBOF = nAmount < 0;
                LEOF = nAmount > 0;
                return false;
            }
            return true;
        }

        public override bool Unlock(__Usual nRecNo)
        {
            return true;
        }
    }
}
