/*
 * Wraps one ODBC statement handle together with its SQL text and parameters. The constructor
 * stores the connection and optional SQL, then calls _AllocStmt; Execute, ExecuteStatements and
 * Prepare each call _AllocStmt again before using the handle. _BindParameters binds parameters
 * from an array before the SQL is sent, and _FreeParameters releases them; Execute and Close call
 * it. Close drops the handle, after which HStatement is null and Error falls back to the
 * connection's error.
 */
using System;

using XSharp;
using Classmate;

using VOWin32APILibrary;

namespace ReportPro3
{
    public partial class rpSQLStatement
    {
        protected rpSQLConnection oConn;
        /// <summary>
        /// ODBC statement handle; null once Close has dropped it.
        /// </summary>
        protected unsafe void* StatementHandle;
        protected string cSQL;
        /// <summary>
        /// rpSQLParameter objects bound to the current statement, in marker order; _FreeParameters
        /// empties it.
        /// </summary>
        protected __Array aParams;
        /// <summary>
        /// 1-based index of the statement that failed in ExecuteStatements, copied into the error's
        /// ArgNum.
        /// </summary>
        protected uint nErrorEle;

        public virtual rpSQLConnection Connection
        {
            get
            {
                return oConn;
            }
        }

        /// <summary>
        /// Prefers diagnostics from the live statement handle, then the connection's error, and
        /// otherwise builds a "No Connection" error.
        /// </summary>
        public virtual unsafe Error Error
        {
            get
            {
                Error oError;

                if (StatementHandle != null)
                {
                    oError = ReportPro3_Sql.Functions.GetSQLError(null, null, StatementHandle);
                    oError.ArgNum = nErrorEle;
                    return oError;
                }
                else if (oConn != null)
                {
                    return oConn.Error;
                }
                else
                {
                    oError = new RpError();
                    oError.Description = "No Connection";
                    return oError;
                }
            }
        }

        public virtual unsafe void* HStatement
        {
            get
            {
                return StatementHandle;
            }
        }

        /// <summary>
        /// Count from SQLRowCount for the last executed statement, or -1 when that call fails.
        /// </summary>
        public virtual unsafe int RowsModified
        {
            get
            {
                int nRet;

                if (!ReportPro3_Sql.Functions.SQLSuccess(VOWin32APILibrary.Functions.SQLRowCount(StatementHandle, &nRet)))
                {
                    return -1;
                }
                return nRet;
            }
        }

        public virtual string SQLString
        {
            get
            {
                return cSQL;
            }
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oConnection", "cSQL" })]
        public rpSQLStatement(params __Usual[] _p)
        {
            // cSQL is still null at this point, so this sets it to an empty string; a string
            // second argument replaces it below.
            this.cSQL = cSQL ?? "";
            this.aParams = __Array.__ArrayNew(0);

            int nArgs = _p != null ? _p.Length : 0;
            __Usual uConn = nArgs >= 1 ? _p[0] : __Usual._NIL;
            __Usual uSQL = nArgs >= 2 ? _p[1] : __Usual._NIL;

            oConn = (rpSQLConnection)__Usual.ToObject(uConn);
            if (XSharp.RT.Functions.IsString(uSQL))
            {
                cSQL = (string)uSQL;
            }
            _AllocStmt();
        }

        /// <summary>
        /// Plain values are wrapped in new parameters marked InternalParam, so _FreeParameters
        /// destroys them. Objects are taken as caller-owned rpSQLParameter instances and left
        /// alive. Each parameter is added to the list before Bind is called with its 1-based marker
        /// number, so a failing bind stops the loop but leaves the parameters bound so far in the
        /// list.
        /// </summary>
        public virtual bool _BindParameters(__Array aParams)
        {
            uint ele, elemax;
            rpSQLParameter oPar;

            rpSQLParameter.LastBindError = null;
            // this.aParams is the field; the unqualified aParams in this method is the argument.
            XSharp.RT.Functions.ASize(this.aParams, 0);

            elemax = XSharp.RT.Functions.ALen(aParams);
            for (ele = 1; ele <= elemax; ele++)
            {
                if (XSharp.RT.Functions.UsualType(aParams[(int)ele - 1]) == (uint)XSharp.__UsualType.Object)
                {
                    oPar = (rpSQLParameter)__Usual.ToObject(aParams[(int)ele - 1]);
                    oPar.InternalParam = false;
                }
                else
                {
                    oPar = new rpSQLParameter(__Usual._NIL, __Usual._NIL, aParams[(int)ele - 1], (__Usual)0);
                    oPar.InternalParam = true;
                }
                XSharp.RT.Functions.AAdd(this.aParams, (object)oPar);
                if (!oPar.Bind(this, ele))
                {
                    return false;
                }
            }
            return true;
        }

        public unsafe virtual bool _FreeParameters()
        {
            uint ele, elemax;
            rpSQLParameter oPar;

            // Unbinds all markers with SQL_RESET_PARAMS first; if that fails, the list is kept and
            // false is returned.
            if (!ReportPro3_Sql.Functions.SQLSuccess(VOWin32APILibrary.Functions.SQLFreeStmt(StatementHandle, VOWin32APILibrary.Constants.SQL_RESET_PARAMS)))
            {
                return false;
            }
            elemax = XSharp.RT.Functions.ALen(aParams);
            for (ele = 1; ele <= elemax; ele++)
            {
                oPar = (rpSQLParameter)__Usual.ToObject(aParams[(int)ele - 1]);
                // Only wrappers made by _BindParameters are destroyed; caller-supplied parameters
                // stay with the caller.
                if (oPar.InternalParam)
                {
                    oPar.Destroy();
                }
            }
            XSharp.RT.Functions.ASize(aParams, 0);
            return true;
        }

        public virtual unsafe short AsyncCancel()
        {
            return VOWin32APILibrary.Functions.SQLCancel(StatementHandle);
        }

        public virtual unsafe short AsyncExecute()
        {
            return VOWin32APILibrary.Functions.SQLExecute(StatementHandle);
        }

        /// <summary>
        /// Parameters are freed before SQL_DROP releases the handle; afterwards the handle and SQL
        /// text are cleared, so a second Close makes no ODBC calls.
        /// </summary>
        public virtual unsafe bool Close()
        {
            if (StatementHandle != null)
            {
                _FreeParameters();
                VOWin32APILibrary.Functions.SQLFreeStmt(StatementHandle, VOWin32APILibrary.Constants.SQL_DROP);
            }
            StatementHandle = null;
            cSQL = "";

            return true;
        }

        /// <summary>
        /// Steps run in order: ensure a handle, close any open cursor, take the new SQL unless it
        /// is empty, bind parameters, execute directly, then unbind. An empty cSQL re-runs the
        /// stored SQL. Any failing step returns false at once, so parameters bound before a failed
        /// execution stay in aParams.
        /// </summary>
        public virtual unsafe bool Execute(string cSQL, __Array aParams)
        {
            short nRetCode;

            if (!_AllocStmt())
            {
                return false;
            }

            if (!ReportPro3_Sql.Functions.SQLSuccess(VOWin32APILibrary.Functions.SQLFreeStmt(StatementHandle, VOWin32APILibrary.Constants.SQL_CLOSE)))
            {
                return false;
            }
            if (cSQL != "")
            {
                this.cSQL = cSQL;
            }
            if (!_BindParameters(aParams))
            {
                return false;
            }
            nRetCode = Classmate_Sql.Functions.MySqlExecDirect(this.cSQL, StatementHandle);
            if (!ReportPro3_Sql.Functions.SQLSuccess(nRetCode))
            {
                return false;
            }
            if (!_FreeParameters())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs each non-empty SQL string in order on the same handle, without parameters, and
        /// stops at the first failure, recording its index for Error; a failure in the third string
        /// sets nErrorEle to 3. The initial cursor close is not checked, and cSQL is left holding
        /// the last string tried.
        /// </summary>
        public virtual unsafe bool ExecuteStatements(__Array aSQL)
        {
            short code;
            uint ele, elemax;

            if (!_AllocStmt())
            {
                return false;
            }

            VOWin32APILibrary.Functions.SQLFreeStmt(StatementHandle, VOWin32APILibrary.Constants.SQL_CLOSE);

            elemax = XSharp.RT.Functions.ALen(aSQL);
            for (ele = 1; ele <= elemax; ele++)
            {
                cSQL = (string)(aSQL[(int)ele - 1]);
                if (!(XSharp.RT.Functions.Empty(cSQL)))
                {
                    code = Classmate_Sql.Functions.MySqlExecDirect(cSQL, StatementHandle);
                    if (!ReportPro3_Sql.Functions.SQLSuccess(code))
                    {
                        nErrorEle = ele;
                        return false;
                    }
                }
            }
            return true;
        }

        public virtual unsafe short FreeStmt(uint nOption)
        {
            return VOWin32APILibrary.Functions.SQLFreeStmt(StatementHandle, (ushort)nOption);
        }

        /// <summary>
        /// Closes an open cursor only when SQL was set before, stores the new SQL even if it is
        /// empty, binds parameters, then prepares. The parameters stay bound, so the prepared
        /// statement can later run through AsyncExecute.
        /// </summary>
        public virtual unsafe bool Prepare(string cSQL, __Array aParams)
        {
            short nRetCode;

            if (!_AllocStmt())
            {
                return false;
            }
            if (!(this.cSQL == ""))
            {
                VOWin32APILibrary.Functions.SQLFreeStmt(StatementHandle, VOWin32APILibrary.Constants.SQL_CLOSE);
            }
            this.cSQL = cSQL;
            if (_BindParameters(aParams) == false)
            {
                return false;
            }
            nRetCode = Classmate_Sql.Functions.MySqlPrepare(this.cSQL, StatementHandle);
            return ReportPro3_Sql.Functions.SQLSuccess(nRetCode);
        }

        public virtual unsafe bool SetStatementOption(ushort nOption, uint nValue)
        {
            return ReportPro3_Sql.Functions.SQLSuccess(VOWin32APILibrary.Functions.SQLSetStmtOption(StatementHandle, nOption, nValue));
        }
    }
}
