/*
 * Runs a report data source over an ODBC query. It keeps the SQL clause texts, an encrypted login
 * and a tree of SQL tables rooted at oPrimary, builds one SELECT, binds the used columns to native
 * buffers and serves rows to the report engine one at a time. PrepareData starts each run: it
 * calls ExecuteSQLStatement and then BindColumns, then picks one of three buffer modes that decide
 * how GoTop, GoTo, SkipNext, SkipPrior and Seek move. Mode 1 fetches a scrollable cursor directly,
 * mode 0 fetches forward and copies each row into a temporary DBFCDX table as it arrives, and mode
 * 2, used when the query has a parent, copies the whole result up front and indexes it for
 * relation seeks. The bound buffers and their 4-byte length indicators, which hold -1 for no
 * value, are the state shared by fetching, the temp table copies and FieldGet, while the
 * design-time menus and ImportCfg/ExportCfg edit and persist the same fields.
 */
using System.Runtime.InteropServices;
using Core = XSharp.Core.Functions;
using RT = XSharp.RT.Functions;
using RddFunctions = ReportPro3_Rdd.Functions;
using SqlFunctions = ReportPro3_Sql.Functions;
using Win32Api = VOWin32APILibrary.Functions;
using CmFunctions = Classmate_Function.Functions;
using GuiFunctions = Classmate_Gui.Functions;

namespace ReportPro3
{
    /// <summary>
    /// rpSQLQuery Class
    /// </summary>
    /// <remarks>
    /// Public Properties
    /// =================
    /// cDriver                ANSI string    RW  ODBC data source.
    /// cSQLOrderBy            ANSI string    RW  SQL order by clause.
    /// cSQLColDelim           ANSI string    RW  SQL column delimiter.
    /// cSQLFilter             ANSI string    RW  SQL filter clause.
    /// cSQLFrom               ANSI string    RW  SQL from clause.
    /// cSQLGroupBy            ANSI string    RW  SQL groupby clause.
    /// cSQLHaving             ANSI string    RW  SQL having clause.
    /// cSQLUserCols           ANSI string    RW  User computed columns.
    /// cSQLUnion              ANSI string    RW  SQL union clause.
    /// cSQLWhere              ANSI string    RW  SQL where clause.
    /// cUserID                ANSI string    RW  User login.
    /// cPassword              ANSI string    RW  User password.
    /// lSQLDistinct           logical        RW  Distinct records only.
    /// lNullAsDefault         logical        RW  NULL columns are returned with default values.
    /// nRecord                numeric        RO  Current 1 based record number.
    ///
    /// Methods
    /// =======
    /// AddFields2List         Adds all entity´s fields including child entity fields to the list of fields.
    /// AddSQLTable            Add new SQL table. Used with the SQL select options.
    /// AllAddFields2List      Rebuilds the field list from the primary table and adds all child entity fields.
    /// AllAddTables2List      Adds the primary table and all child entities to the list of entities.
    /// Close                  Closes the entity.
    /// Connect2Source         Opens all necessary ODBC connections.
    /// CopyDataBuffer2DBF     Appends the current record buffer to the temp table.
    /// CopyDBF2DataBuffer     Fills the data buffer to the current record in the temp table.
    /// DeleteSQLTable         Deletes a SQL table.
    /// ExecuteSQLStatement    Parses and executes the SQL select option setting.
    /// ExportCfg              Writes object´s properties and field formating to the report configuration file.
    /// FieldGet               Retrieves field values from the data buffer. nCol>0: Table fields. nCol<0: User columns.
    /// FindTable              Returns a pointer to an entity in the entity structure.
    /// ForceFillBuffer        Fill the entire buffer with the result set.
    /// GoTo                   Moves to a relative record in the required result set.
    /// GoTop                  Moves to the first record of the required result set.
    /// ImportCfg              Reads report configuration and assigns objects properties.
    /// InitExpressions        Initializes all logical and character form expressions of top and data section.
    /// Menu_AddSQLTable       Menu command for adding child tables.
    /// Menu_ChangeDataSource  Menu command for changing the data path to the data.
    /// Menu_SetLogin          Menu command for setting the report source user login and password.
    /// Menu_SetRelationship   Menu command for defining the parent child relationship.
    /// Menu_SetSQL            Menu command for setting the SQL parameters.
    /// PrepareData            Prepares the printing process of a single report.
    /// RefreshDataOnTrigger   Resyncronizes all child tables if necessary.
    /// Seek                   Seeks a specified index value of the primary SQL table.
    /// SelectSource           Select data source for nested reportsource. Used with the SQL option.
    /// SkipNext               Moves to the next relative record in the required result set.
    /// SkipPrior              Moves to the previous relative record in the required result set.
    /// SQLErrorShow           Displays the last SQL error.
    /// TagUsedFields          Marks used fields in the parameter expressions.
    /// UpdateSQLStatement     Adjust the FROM and WHERE clause according to database design.
    /// </remarks>
    public unsafe partial class rpSQLQuery : rpRDDTable
    {
        /// <summary>
        /// Connection shared through the rpFindSQLConnection/rpAddSQLConnection registry, so
        /// queries on one data source reuse it; Close and the menus hand it back through
        /// rpCloseSQLConnection rather than closing it themselves.
        /// </summary>
        public rpSQLConnection oConnection;
        /// <summary>
        /// Statement created by ExecuteSQLStatement and reused across runs; PrepareData closes it
        /// and sets it to null at the start of each run, so the fetch paths that use it need a
        /// non-sample PrepareData first.
        /// </summary>
        protected rpSQLStatement oStmt;
        /// <summary>
        /// Root of the SQL table tree; the generated FROM and WHERE clauses and the field list in
        /// aFlds come from it and its child tables.
        /// </summary>
        public rpSQLTable oPrimary;
        /// <summary>
        /// rpSQLField objects for the columns of the table tree, rebuilt by AllAddFields2List; a
        /// field's 1-based index is its Id and the positive column number FieldGet takes. nFlds
        /// caches the count and is reset wherever aFlds is resized.
        /// </summary>
        public XSharp.__Array aFlds;
        protected uint nFlds;
        /// <summary>
        /// Result columns described by cSQLUserCols, recreated on each ExecuteSQLStatement;
        /// FieldGet reaches them with negative column numbers and nUserCols holds their count.
        /// </summary>
        protected XSharp.__Array aUserCols;
        protected uint nUserCols;

        /// <summary>
        /// Held encrypted: the setters run RddFunctions.Encrypt, and Connect2Source and
        /// SelectSource decrypt only into the connect string.
        /// </summary>
        public string cUserID;
        public string cPassword;
        /// <summary>
        /// Text of extra computed columns; SqlFunctions.CalcUserColumns derives from it how many
        /// user columns the result begins with.
        /// </summary>
        public string cSQLUserCols;
        /// <summary>
        /// Forces the unique flag on in ExecuteSQLStatement, and decides it alone when cSQLOrderBy
        /// is set.
        /// </summary>
        public bool lSQLDistinct;
        /// <summary>
        /// cSQLFrom and cSQLWhere are regenerated from the table tree by UpdateSQLStatement unless
        /// lFromChg or lWhereChg record a hand edit the user chooses to keep.
        /// </summary>
        public string cSQLFrom;
        public string cSQLWhere;
        public string cSQLFilter;
        public string cSQLGroupBy;
        public string cSQLHaving;
        public string cSQLUnion;
        /// <summary>
        /// When non-empty, replaces the report's own sort in ExecuteSQLStatement and makes
        /// BuildOptimizedSort return an empty string.
        /// </summary>
        public string cSQLOrderBy;
        /// <summary>
        /// Quote character put around table and column names; set from the connection's
        /// IdentifierQuoteChar whenever a data source is chosen.
        /// </summary>
        public string cSQLColDelim;
        /// <summary>
        /// When true, FieldGet returns the field's DefaultValue instead of its value for a column
        /// whose length indicator is -1.
        /// </summary>
        public bool lNullAsDefault;
        /// <summary>
        /// Raised by Menu_SetSQL when the FROM or WHERE text changes, case ignored, and cleared by
        /// UpdateSQLStatement when the user accepts regenerated text; all three flags are saved by
        /// ExportCfg.
        /// </summary>
        public bool lFromChg;
        public bool lWhereChg;
        public bool lOrderChg;
        /// <summary>
        /// rpSQLParameter objects whose code blocks are evaluated before each execution; a changed
        /// value makes RefreshDataOnTrigger rerun the query.
        /// </summary>
        public XSharp.__Array aSQLParams;

        /// <summary>
        /// End flag read by EOF only in buffer mode 1, where there is no temp table to report the
        /// end.
        /// </summary>
        protected bool lEOF;
        /// <summary>
        /// 1-based current row kept for mode 1; RecNo takes the row number from the temp table in
        /// the other modes.
        /// </summary>
        protected int nRecord;
        /// <summary>
        /// Buffer mode chosen by PrepareData: 1 navigates a scrollable cursor directly, 0 fetches
        /// forward and appends each row to the temp table, 2 navigates a temp table filled in
        /// advance. SkipNext switches mode 0 to 2 once the cursor stops returning rows.
        /// </summary>
        protected uint nBufferType;

        /// <summary>
        /// No integer attributes are handled; false tells the caller the id is not supported.
        /// </summary>
        public override bool GetIntAttribute(uint nAttribute, ref int nResult)
        {
            return false;
        }

        /// <summary>
        /// Reads an attribute by numeric id into cResult and returns true only for the ids it
        /// handles; other ids leave cResult unchanged. Logical fields come back as "Y" or "N", the
        /// form SetStringAttribute parses.
        /// </summary>
        public override bool GetStringAttribute(uint nAttribute, ref string cResult)
        {
            uint x;
            rpRDDTable oTable;
            // Filled only by CreateSQLSelectStatement for the statement-text attribute; its
            // entries are not read in this method.
            XSharp.__Array aConns = new XSharp.__Array(new XSharp.__Usual[0]);
            bool l = false;
            if (nAttribute == 1011u)
            {
                cResult = "rpSQLQuery";
                l = true;
            }
            else if (nAttribute == 2000u)
            {
                cResult = cDriver;
                l = true;
            }
            else if (nAttribute == 2012u)
            {
                cResult = cSQLUserCols;
                l = true;
            }
            else if (nAttribute == 2009u)
            {
                cResult = lNullAsDefault ? "Y" : "N";
                l = true;
            }
            else if (nAttribute == 2003u)
            {
                cResult = lSQLDistinct ? "Y" : "N";
                l = true;
            }
            else if (nAttribute == 2005u)
            {
                cResult = cSQLFrom;
                l = true;
            }
            else if (nAttribute == 2010u)
            {
                cResult = cSQLWhere;
                l = true;
            }
            else if (nAttribute == 2004u)
            {
                cResult = cSQLFilter;
                l = true;
            }
            else if (nAttribute == 2006u)
            {
                cResult = cSQLGroupBy;
                l = true;
            }
            else if (nAttribute == 2007u)
            {
                cResult = cSQLHaving;
                l = true;
            }
            else if (nAttribute == 2011u)
            {
                cResult = cSQLUnion;
                l = true;
            }
            else if (nAttribute == 2008u)
            {
                cResult = cSQLOrderBy;
                l = true;
            }
            else if (nAttribute == 2002u)
            {
                cResult = cSQLColDelim;
                l = true;
            }
            else if (nAttribute == 1012u)
            {
                // Joins the child tables' absolute names with ", " and cuts the trailing
                // separator: children A and B give "A, B, ", length 6, trimmed to the first 4
                // characters "A, B". With no children the result stays empty.
                cResult = "";
                x = RT.ALen(aChildTables);
                for (uint nByte = 1u; nByte <= x; nByte++)
                {
                    oTable = (rpRDDTable)XSharp.__Usual.ToObject(aChildTables[(int)nByte - 1]);
                    cResult += oTable.cAbsName + ", ";
                }
                if ((x = Core.SLen(cResult)) > 2u)
                {
                    cResult = Core.Left(cResult, x - 2u);
                }
                l = true;
            }
            else if (nAttribute == 2014u)
            {
                if (oPrimary == null)
                {
                    cResult = "";
                }
                else
                {
                    cResult = oPrimary.cAbsName;
                }
                l = true;
            }
            else if (nAttribute == 2015u)
            {
                // Builds the same SELECT text ExecuteSQLStatement would send when no report sort
                // is given, with lSQLDistinct as the unique flag and cSQLOrderBy as the sort.
                cResult = SqlFunctions.CreateSQLSelectStatement(false, false, lSQLDistinct, cSQLUserCols, aFlds, cSQLFrom,
                    cSQLWhere, cSQLFilter, cSQLGroupBy, cSQLHaving, cSQLUnion, cSQLOrderBy, cSQLColDelim, aSQLParams, aConns);
                l = true;
            }
            return l;
        }

        public override bool SetIntAttribute(uint nAttribute, int nValue)
        {
            return false;
        }

        /// <summary>
        /// Writes an attribute by id and returns false for ids it does not handle. The two login
        /// ids are encrypted on the way in, so cUserID and cPassword hold Encrypt's output rather
        /// than the text passed here. Logical values become true only for "Y" in either case; any
        /// other text, empty included, gives false.
        /// </summary>
        public override bool SetStringAttribute(uint nAttribute, string cValue)
        {
            bool l = false;
            if (nAttribute == 2013u)
            {
                cUserID = RddFunctions.Encrypt(cValue, "<ENCRYPTION-KEY>");
                l = true;
            }
            else if (nAttribute == 2001u)
            {
                cPassword = RddFunctions.Encrypt(cValue, "<ENCRYPTION-KEY>");
                l = true;
            }
            else if (nAttribute == 2000u)
            {
                cDriver = cValue;
                l = true;
            }
            else if (nAttribute == 2012u)
            {
                cSQLUserCols = cValue;
                l = true;
            }
            else if (nAttribute == 2009u)
            {
                lNullAsDefault = Core.Upper(cValue) == "Y";
                l = true;
            }
            else if (nAttribute == 2003u)
            {
                lSQLDistinct = Core.Upper(cValue) == "Y";
                l = true;
            }
            else if (nAttribute == 2005u)
            {
                cSQLFrom = cValue;
                l = true;
            }
            else if (nAttribute == 2010u)
            {
                cSQLWhere = cValue;
                l = true;
            }
            else if (nAttribute == 2004u)
            {
                cSQLFilter = cValue;
                l = true;
            }
            else if (nAttribute == 2006u)
            {
                cSQLGroupBy = cValue;
                l = true;
            }
            else if (nAttribute == 2007u)
            {
                cSQLHaving = cValue;
                l = true;
            }
            else if (nAttribute == 2011u)
            {
                cSQLUnion = cValue;
                l = true;
            }
            else if (nAttribute == 2008u)
            {
                cSQLOrderBy = cValue;
                l = true;
            }
            else if (nAttribute == 2002u)
            {
                cSQLColDelim = cValue;
                l = true;
            }
            return l;
        }

        /// <summary>
        /// Exposes the primary SQL table as the single child attribute, or an empty array while
        /// none has been chosen.
        /// </summary>
        private XSharp.__Array GetAttributes()
        {
            return oPrimary == null
                ? new XSharp.__Array(new XSharp.__Usual[0])
                : new XSharp.__Array(new XSharp.__Usual[] { new XSharp.__Usual((object)oPrimary) });
        }

        /// <summary>
        /// False while no connection object exists, otherwise the connection's own state.
        /// </summary>
        private bool GetConnected()
        {
            if (oConnection == null)
            {
                return false;
            }
            return oConnection.Connected;
        }

        /// <summary>
        /// Builds the field layout of the temp DBF that mirrors the bound buffers. Each user column
        /// and each used table field gets a pair: an "a" field for the value and a 4-character "b"
        /// field for the binary length indicator. Two user columns and used fields 1 and 3 give
        /// _u1a, _u1b, _u2a, _u2b, _1a, _1b, _3a, _3b, so the pair of the column at result position
        /// p starts at field (p - 1) * 2 + 1, the formula the copy methods use.
        /// </summary>
        private XSharp.__Array GetDBFBufferStruct()
        {
            string cStr;
            XSharp.__Array aRet;
            rpSQLField oFld;
            uint nLen;

            aRet = new XSharp.__Array(new XSharp.__Usual[0]);
            for (uint x = 1u; x <= nUserCols; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aUserCols[(int)x - 1]);
                // RT.Str with width 5 followed by AllTrim turns x = 1 into "1", giving the prefix
                // "_u1".
                cStr = "_u" + Core.AllTrim(RT.Str(x, 5, 0));
                nLen = (uint)oFld.nLength;
                if (nLen > 256u)
                {
                    RT.AAdd(aRet, new XSharp.__Array(new XSharp.__Usual[] { cStr + "a", "M", 10, 0 }));
                }
                else
                {
                    // Values up to 256 bytes get a character field one byte wider than the column,
                    // matching the nLength + 1 buffer BindColumns allocates; longer ones go to a
                    // memo field.
                    RT.AAdd(aRet, new XSharp.__Array(new XSharp.__Usual[] { cStr + "a", "C", nLen + 1u, 0 }));
                }
                RT.AAdd(aRet, new XSharp.__Array(new XSharp.__Usual[] { cStr + "b", "C", 4, 0 }));
            }
            for (uint x = 1u; x <= nFlds; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aFlds[(int)x - 1]);
                // Unused fields get no result position, buffer or temp field, so this order has to
                // follow the positions ExecuteSQLStatement gives the used fields.
                if (oFld.lUsed)
                {
                    cStr = "_" + Core.AllTrim(RT.Str(x, 5, 0));
                    nLen = (uint)oFld.nLength;
                    if (nLen > 256u)
                    {
                        RT.AAdd(aRet, new XSharp.__Array(new XSharp.__Usual[] { cStr + "a", "M", 10, 0 }));
                    }
                    else
                    {
                        RT.AAdd(aRet, new XSharp.__Array(new XSharp.__Usual[] { cStr + "a", "C", nLen + 1u, 0 }));
                    }
                    RT.AAdd(aRet, new XSharp.__Array(new XSharp.__Usual[] { cStr + "b", "C", 4, 0 }));
                }
            }
            return aRet;
        }

        /// <summary>
        /// Mode 1 reports its own flag and mode 2 the temp table's end through the base class. Mode
        /// 0 reports false; SkipNext moves to mode 2 when the cursor stops returning rows, after
        /// which the temp table's end applies.
        /// </summary>
        private bool GetEOF()
        {
            if (nBufferType == 1u)
            {
                return lEOF;
            }
            else if (nBufferType == 2u)
            {
                return base.EOF;
            }
            else  // NESTED
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the design-time context menu; each entry holds a language string, this object as
        /// target, the command symbol and a false flag, and NIL entries are separators. Adding a
        /// primary SQL table is offered only while none exists, and the relationship command only
        /// for a query that has a parent.
        /// </summary>
        private XSharp.__Array GetMenuOptions()
        {
            XSharp.__Array aMenu;
            aMenu = new XSharp.__Array(new XSharp.__Usual[0]);
            RT.AAdd(aMenu, new XSharp.__Array(new XSharp.__Usual[] { RddFunctions.rpLangString(4773u), new XSharp.__Usual((object)this), ToolbarSymbols._menu_addtable, false }));
            RT.AAdd(aMenu, XSharp.__Usual._NIL);
            if (oPrimary == null)
            {
                RT.AAdd(aMenu, new XSharp.__Array(new XSharp.__Usual[] { RddFunctions.rpLangString(4899u), new XSharp.__Usual((object)this), ToolbarSymbols._menu_addsqltable, false }));
            }
            if (oParent != null)
            {
                RT.AAdd(aMenu, new XSharp.__Array(new XSharp.__Usual[] { RddFunctions.rpLangString(4776u), new XSharp.__Usual((object)this), ToolbarSymbols._menu_setrelationship, false }));
            }
            RT.AAdd(aMenu, new XSharp.__Array(new XSharp.__Usual[] { RddFunctions.rpLangString(4933u), new XSharp.__Usual((object)this), ToolbarSymbols._menu_changedatasource, false }));
            RT.AAdd(aMenu, new XSharp.__Array(new XSharp.__Usual[] { RddFunctions.rpLangString(4895u), new XSharp.__Usual((object)this), ToolbarSymbols._menu_setlogin, false }));
            RT.AAdd(aMenu, new XSharp.__Array(new XSharp.__Usual[] { RddFunctions.rpLangString(4896u), new XSharp.__Usual((object)this), ToolbarSymbols._menu_setsql, false }));
            RT.AAdd(aMenu, XSharp.__Usual._NIL);
            RT.AAdd(aMenu, new XSharp.__Array(new XSharp.__Usual[] { RddFunctions.rpLangString(4774u), new XSharp.__Usual((object)this), ToolbarSymbols._menu_delete, false }));
            return aMenu;
        }

        /// <summary>
        /// Decides whether buffer mode 1 can be used by asking the driver through the ODBC calls
        /// SQLGetFunctions and SQLGetInfo. The query counts as scrollable only if both calls return
        /// 0, the function check yields 1 and the returned option mask has bits 1, 2, 8 and 16 all
        /// set; any other outcome leads to forward fetching. It needs oConnection set and runs
        /// against the driver on every read of Scrollable.
        /// </summary>
        private bool GetScrollable()
        {
            ushort wCaps;
            int iSQLOption;
            short cb;
            if (Win32Api.SQLGetFunctions(oConnection.HConnection, (ushort)59, &wCaps) != 0)
            {
                return false;
            }
            if (wCaps != 1)
            {
                return false;
            }
            if (Win32Api.SQLGetInfo(oConnection.HConnection, (ushort)8, (void*)&iSQLOption, (short)4, &cb) != 0)
            {
                return false;
            }
            if ((iSQLOption & 1) == 1 && (iSQLOption & 2) == 2 && (iSQLOption & 8) == 8 && (iSQLOption & 16) == 16)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lines are separated by carriage returns; the parent and relation expressions are added
        /// only for a query nested under a parent.
        /// </summary>
        private string GetStatusInfo()
        {
            string cRet;
            cRet = RddFunctions.rpLangString(4704u) + RddFunctions.rpLangString(4894u) + "\r";
            cRet = cRet + RddFunctions.rpLangString(4897u) + cDriver;
            if (oParent != null)
            {
                cRet = cRet + "\r" + RddFunctions.rpLangString(4768u) + cParentExp;
                cRet = cRet + "\r" + RddFunctions.rpLangString(4766u) + cRelationExp;
            }
            return cRet;
        }

        /// <summary>
        /// Adds fields to display list.
        /// </summary>
        /// <param name="aList"></param>
        /// <remarks>
        /// aList is used to select the fields during the DataFilter dialog.
        /// </remarks>
        public override bool AddFields2List(XSharp.__Array aList)
        {
            // With lRejectAddInfo2List set nothing is added, and false tells the caller the list
            // was refused.
            if (lRejectAddInfo2List)
            {
                return false;
            }
            // Appends each rpSQLField of aFlds to aList in array order; child report tables are
            // visited by AllAddFields2List, not here.
            RT.AEval(aFlds, (XSharp.ICodeblock)new XSharp.CodeBlock2(
                new XSharp.UnaryFunction<XSharp.__Usual, XSharp.__Usual>(x => RT.AAdd(aList, x)), "{|x| AAdd(aList,x)}"));
            return true;
        }

        /// <summary>
        /// Add an SQL table as child under the current primary table.
        /// </summary>
        /// <param name="oWindow"></param>
        /// <param name="oParent"></param>
        /// <param name="cTable"></param>
        /// <param name="cName"></param>
        /// <param name="aNames"></param>
        /// <returns>
        /// rpSQLTable
        /// </returns>
        /// <remarks>
        /// Used by the design environment. Should not be called from user code.
        /// </remarks>
        public virtual rpSQLTable AddSQLTable(Classmate.cWindow oWindow, rpSQLTable oParent, string cTable, string cName, XSharp.__Array aNames)
        {
            rpSQLTable oTable;
            rpBaseSectionCFGDlg oGUI;
            // The new table gets this query as owner and oParent as its parent, null for the
            // primary; if SelectSource returns false the table is dropped and null returned.
            oTable = new rpSQLTable(new XSharp.__Usual((object)this), new XSharp.__Usual((object)oParent));
            if (oTable.SelectSource(oWindow, cDriver, cTable, cName, aNames))
            {
                if (oParent == null)
                {
                    // A table without a parent becomes the root and replaces any earlier oPrimary;
                    // a child is linked into its parent's list before the table list is rebuilt
                    // and AutoSelectRelation runs.
                    oPrimary = oTable;
                    oDataSource.RebuildTableList();
                }
                else
                {
                    RT.AAdd(oParent.aChildTables, new XSharp.__Usual((object)oTable));
                    oDataSource.RebuildTableList();
                    oTable.AutoSelectRelation();
                }
                // The window is updated only when it is a section configuration dialog: a primary
                // table goes under this query's node, a child under its parent's node.
                if ((object)oWindow is rpBaseSectionCFGDlg)
                {
                    oGUI = (rpBaseSectionCFGDlg)(object)oWindow;
                    if (oParent == null)
                    {
                        oGUI.AddChild((rpBaseDataSourceItem)this, (rpBaseDataSourceItem)oTable, -1, true);
                    }
                    else
                    {
                        oGUI.AddChild((rpBaseDataSourceItem)oParent, (rpBaseDataSourceItem)oTable, -1, false);
                    }
                }
                // FROM and WHERE are regenerated from the changed tree, which may ask the user
                // when they were edited by hand.
                UpdateSQLStatement();
                return oTable;
            }
            return null;
        }

        /// <summary>
        /// Adds fields of the entire entity structure. Useful for primary entities like dbfrdd objects if no child
        /// tables are used.
        /// </summary>
        /// <param name="aList"></param>
        /// <returns>
        /// logical
        /// </returns>
        /// <remarks>
        /// For user code.
        /// </remarks>
        public override bool AllAddFields2List(XSharp.__Array aList)
        {
            uint nChildren;
            rpRDDTable oChild;
            rpSQLField oFld;

            if (lRejectAddInfo2List)
            {
                return false;
            }

            // BindColumns bound the statement to the field buffers freed below, so FreeStmt(2u) is
            // called on the statement before they go.
            if (oStmt != null)
            {
                oStmt.FreeStmt(2u);
            }

            // The field list is rebuilt from scratch: the old fields' native buffers are released,
            // the array emptied, then refilled from the primary table tree.
            nFlds = RT.ALen(aFlds);
            for (uint x = 1u; x <= nFlds; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aFlds[(int)x - 1]);
                oFld.FreeBuffers();
            }
            RT.ASize(aFlds, 0u);
            nFlds = 0u;

            if (oPrimary != null)
            {
                oPrimary.AllAddFields2List(aFlds);
                nFlds = RT.ALen(aFlds);
                for (uint x = 1u; x <= nFlds; x++)
                {
                    oFld = (rpSQLField)XSharp.__Usual.ToObject(aFlds[(int)x - 1]);
                    // Ids are renumbered 1..n in array order so they equal the positive column
                    // numbers FieldGet uses.
                    oFld.Id = x;
                }
            }

            // This query's rebuilt fields go into aList before those of the child report tables,
            // which each add their own.
            AddFields2List(aList);

            nChildren = RT.ALen(aChildTables);
            for (uint x = 1u; x <= nChildren; x++)
            {
                oChild = (rpRDDTable)XSharp.__Usual.ToObject(aChildTables[(int)x - 1]);
                oChild.AllAddFields2List(aList);
            }
            return true;
        }

        /// <summary>
        /// Adds all entities for entity selection.
        /// </summary>
        /// <param name="aList"></param>
        /// <returns>
        /// LOGICAL
        /// </returns>
        /// <remarks>
        /// For user code.
        /// </remarks>
        public override bool AllAddTables2List(XSharp.__Array aList)
        {
            uint nChildren;
            rpRDDTable oChild;

            if (lRejectAddInfo2List)
            {
                return false;
            }

            // The SQL table tree under the primary is listed first, then each child report table
            // with its subtree.
            if (oPrimary != null)
            {
                oPrimary.AllAddTables2List(aList);
            }

            nChildren = RT.ALen(aChildTables);
            for (uint x = 1u; x <= nChildren; x++)
            {
                oChild = (rpRDDTable)XSharp.__Usual.ToObject(aChildTables[(int)x - 1]);
                oChild.AllAddTables2List(aList);
            }
            return true;
        }

        /// <summary>
        /// Binds one native buffer per result column after ExecuteSQLStatement has prepared and run
        /// the statement. Used table fields are bound at the position ExecuteSQLStatement gave
        /// them; user columns occupy positions 1 to nUserCols and are first described with
        /// SQLDescribeCol so their type and size are known. Each buffer is nLength + 1 bytes with a
        /// 4-byte length indicator preset to -1, and any ODBC call that does not return 0 throws
        /// oStmt.Error.
        /// </summary>
        public virtual bool BindColumns()
        {
            rpSQLField oFld;
            short ret;
            short cbColName;
            short wSQLType;
            short cbBufType;
            uint lenPrec;
            short wScale;
            short nullable;
            // Scratch space for the column name SQLDescribeCol writes; the name itself is not
            // kept.
            byte[] aColDesc = new byte[512];

            fixed (byte* pszColDesc = &aColDesc[0])
            {
                // Runs before any buffer is freed and rebound, since the earlier bindings point at
                // those buffers.
                oStmt.FreeStmt(2u);

                for (uint x = 1u; x <= nFlds; x++)
                {
                    oFld = (rpSQLField)XSharp.__Usual.ToObject(aFlds[(int)x - 1]);
                    // The old buffers of each field are released, so a field no longer marked used
                    // is left with no bound buffer.
                    oFld.FreeBuffers();
                    if (oFld.lUsed)
                    {
                        oFld.ptrValue = (void*)RT.MemAlloc((uint)(oFld.nLength + 1));
                        oFld.ptrUsed = (int*)(void*)RT.MemAlloc(4u);
                        *oFld.ptrUsed = -1;
                        // The C type passed to SQLBindCol follows the field's ODBC type code: -6,
                        // 5 and 4 give -16, 7, 6 and 8 give 8, -2, -3 and -4 give 99, and all
                        // other codes 1. The user-column loop below uses the same mapping.
                        cbBufType = 1;
                        if (oFld.nODBCType == -6 || oFld.nODBCType == 5 || oFld.nODBCType == 4)
                        {
                            cbBufType = -16;
                        }
                        else if (oFld.nODBCType == 7 || oFld.nODBCType == 6 || oFld.nODBCType == 8)
                        {
                            cbBufType = 8;
                        }
                        else if (oFld.nODBCType == -2 || oFld.nODBCType == -3 || oFld.nODBCType == -4)
                        {
                            cbBufType = 99;
                        }
                        // The buffer length passed is nLength + 1, the size just allocated, so a
                        // value of nLength bytes still fits with its terminating byte.
                        ret = Win32Api.SQLBindCol(oStmt.HStatement,
                            (ushort)oFld.nPosition,
                            cbBufType,
                            oFld.ptrValue,
                            oFld.nLength + 1,
                            oFld.ptrUsed);
                        if (ret != 0)
                        {
                            throw oStmt.Error;
                        }
                    }
                }

                for (uint x = 1u; x <= nUserCols; x++)
                {
                    oFld = (rpSQLField)XSharp.__Usual.ToObject(aUserCols[(int)x - 1]);
                    oFld.FreeBuffers();
                    // User column x is described and bound at result position x, which is why
                    // ExecuteSQLStatement numbers the used table fields after the user columns.
                    ret = Win32Api.SQLDescribeCol(oStmt.HStatement,
                        (ushort)x,
                        new XSharp.__Psz((nint)pszColDesc),
                        (short)512,
                        &cbColName,
                        &wSQLType,
                        &lenPrec,
                        &wScale,
                        &nullable);

                    if (ret != 0)
                    {
                        throw oStmt.Error;
                    }

                    oFld.nODBCType = wSQLType;
                    // Reported sizes above 32767 are capped: a column reported as 50000 gets
                    // nLength 32767 and a 32768-byte buffer.
                    if (lenPrec > 32767u)
                    {
                        oFld.nLength = 32767;
                    }
                    else
                    {
                        oFld.nLength = (int)lenPrec;
                    }
                    oFld.nDecimals = wScale;
                    // For these type codes the reported size is replaced by a fixed length, first
                    // match winning: 26 for 3, 2, 6, 7, 8 and -5, 4 for -6, 5 and 4, 11 for 9, and
                    // 26 for 10 and 11.
                    if (oFld.nODBCType == 3 || oFld.nODBCType == 2 || oFld.nODBCType == 6
                        || oFld.nODBCType == 7 || oFld.nODBCType == 8 || oFld.nODBCType == -5)
                    {
                        oFld.nLength = 26;
                    }
                    else if (oFld.nODBCType == -6 || oFld.nODBCType == 5 || oFld.nODBCType == 4)
                    {
                        oFld.nLength = 4;
                    }
                    else if (oFld.nODBCType == 7 || oFld.nODBCType == 6 || oFld.nODBCType == 8)
                    {
                        oFld.nLength = 8;
                    }
                    else if (oFld.nODBCType == 9)
                    {
                        oFld.nLength = 11;
                    }
                    else if (oFld.nODBCType == 10)
                    {
                        oFld.nLength = 26;
                    }
                    else if (oFld.nODBCType == 11)
                    {
                        oFld.nLength = 26;
                    }
                    oFld.ptrValue = (void*)RT.MemAlloc((uint)(oFld.nLength + 1));
                    oFld.ptrUsed = (int*)(void*)RT.MemAlloc(4u);
                    *oFld.ptrUsed = -1;
                    cbBufType = 1;

                    if (oFld.nODBCType == -6 || oFld.nODBCType == 5 || oFld.nODBCType == 4)
                    {
                        cbBufType = -16;
                    }
                    else if (oFld.nODBCType == 7 || oFld.nODBCType == 6 || oFld.nODBCType == 8)
                    {
                        cbBufType = 8;
                    }
                    else if (oFld.nODBCType == -2 || oFld.nODBCType == -3 || oFld.nODBCType == -4)
                    {
                        cbBufType = 99;
                    }

                    ret = Win32Api.SQLBindCol(oStmt.HStatement,
                        (ushort)x,
                        cbBufType,
                        oFld.ptrValue,
                        oFld.nLength + 1,
                        oFld.ptrUsed);
                    if (ret != 0)
                    {
                        throw oStmt.Error;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Turns the report's sort order into an ORDER BY list so the database does the sorting. It
        /// returns an empty string, meaning no SQL sort, when there is no order, when cSQLOrderBy
        /// is set, or when any sort field is not found in aFlds. Each entry is the quoted table
        /// name or alias, a dot and the quoted column, with DESC for a descending order.
        /// </summary>
        public override string BuildOptimizedSort(XSharp.__Array aOrder, bool lUnique)
        {
            rpSortOrder xSortOrder;
            uint nCols;
            string cRet;
            rpSQLField oFld;
            rpSQLTable oSQLTable;

            if (((nCols = RT.ALen(aOrder)) == 0u) || !RT.Empty(cSQLOrderBy))
            {
                return "";
            }

            cRet = "";
            for (uint i = 1u; i <= nCols; i++)
            {
                xSortOrder = (rpSortOrder)XSharp.__Usual.ToObject(aOrder[(int)i - 1]);
                if ((oFld = (rpSQLField)RddFunctions.FindSortField(xSortOrder, aFlds)) == null)
                {
                    return "";
                }
                oSQLTable = oFld.oSQLTable;
                // With delimiter " and no alias, table dbo.Orders and field Date descending give
                // "dbo"."Orders"."Date" DESC, since StrTran quotes each dotted part of the table
                // name; with alias o the entry is "o"."Date" DESC.
                cRet += cSQLColDelim;
                if (RT.Empty(oSQLTable.cAlias))
                {
                    cRet += RT.StrTran(oSQLTable.cTable, ".", cSQLColDelim + "." + cSQLColDelim);
                }
                else
                {
                    cRet += oSQLTable.cAlias;
                }

                cRet += cSQLColDelim + "." + cSQLColDelim + oFld.cName + cSQLColDelim;
                cRet += (xSortOrder.lDescending ? " DESC" : "") + ", ";
            }

            // Each entry ends with ", ", so the last two characters are cut before trimming.
            if (Core.SLen(cRet) > 1u)
            {
                cRet = Core.Left(cRet, Core.SLen(cRet) - 2u);
            }

            return Core.AllTrim(cRet);
        }

        /// <summary>
        /// Close entity.
        /// </summary>
        /// <param name="aNames"></param>
        /// <param name="lCloseChildren"></param>
        /// <returns>
        /// logical
        /// </returns>
        /// <remarks>
        /// Entity pointer becomes invalid. Should be used from the design environment only.
        /// </remarks>
        public override bool Close(XSharp.__Array aNames, bool lCloseChildren)
        {
            rpSQLField oFld;

            // The statement is closed before the connection it runs on is released, and the table
            // tree is closed before the base class closes the rest.
            RddFunctions.UnRegisterObject(nID);
            if (oStmt != null)
            {
                oStmt.Close();
            }
            if (oConnection != null)
            {
                // The connection goes back through rpCloseSQLConnection, the registry
                // Connect2Source and SelectSource take shared connections from.
                SqlFunctions.rpCloseSQLConnection(oConnection, false);
            }
            RddFunctions.DeleteEntityName(aNames, cAbsName);
            if (oPrimary != null)
            {
                oPrimary.Close(aNames, lCloseChildren);
            }
            base.Close(aNames, lCloseChildren);
            oStmt = null;
            oConnection = null;
            oPrimary = null;
            nFlds = RT.ALen(aFlds);
            for (uint x = 1u; x <= nFlds; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aFlds[(int)x - 1]);
                oFld.FreeBuffers();
            }
            RT.ASize(aFlds, 0u);
            nFlds = 0u;
            nUserCols = RT.ALen(aUserCols);
            for (uint x = 1u; x <= nUserCols; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aUserCols[(int)x - 1]);
                oFld.FreeBuffers();
            }
            RT.ASize(aUserCols, 0u);
            nUserCols = 0u;

            // cTable names the temp DBF made by PrepareData; its .FPT file holds the memo fields
            // GetDBFBufferStruct creates for values over 256 bytes.
            if (!RT.Empty(cTable))
            {
                CmFunctions.cmDeleteFile(cTable);
                CmFunctions.cmDeleteFile(CmFunctions.cmParseAllWoExt(cTable) + ".FPT");
            }

            return true;
        }

        /// <summary>
        /// Opens the ODBC connection and connects all child tables.
        /// </summary>
        /// <param name="oWindow"></param>
        /// <param name="cDataPath"></param>
        /// <param name="cRptPath"></param>
        /// <param name="aNames"></param>
        /// <returns>
        /// Logical
        /// </returns>
        /// <remarks>
        /// Used by the design environment. Should not be called from user code.
        /// </remarks>
        public override bool Connect2Source(Classmate.cWindow oWindow, string cDataPath, string cRptPath, XSharp.__Array aNames)
        {
            string cUID;
            string cPWD;
            string cConnect;
            bool l;
            int x;
            uint nChildren;
            rpRDDTable oChild;
            XSharp.__Usual uTemp;
            string cDataSource;

            // The stored login is decrypted only into locals for the connect string.
            cUID = RddFunctions.Decrypt(cUserID, "<ENCRYPTION-KEY>");
            cPWD = RddFunctions.Decrypt(cPassword, "<ENCRYPTION-KEY>");
            cDataSource = cDriver;

            // A function named RP3SQLCALLBACK, called by name, may replace the data source (code
            // 1), user id (2) and password (3); only a non-empty string result is taken, and a
            // replaced login is re-encrypted into its field so ExportCfg saves it.
            uTemp = RT._CallClipFunc("RP3SQLCALLBACK", new XSharp.__Array(new XSharp.__Usual[] { 1, cDataSource }));
            if (RT.IsString(uTemp) && Core.SLen((string)uTemp) != 0u)
            {
                cDataSource = (string)uTemp;
                cDriver = cDataSource;
            }
            uTemp = RT._CallClipFunc("RP3SQLCALLBACK", new XSharp.__Array(new XSharp.__Usual[] { 2, cUID }));
            if (RT.IsString(uTemp) && Core.SLen((string)uTemp) != 0u)
            {
                cUID = (string)uTemp;
                cUserID = RddFunctions.Encrypt(cUID, "<ENCRYPTION-KEY>");
            }
            uTemp = RT._CallClipFunc("RP3SQLCALLBACK", new XSharp.__Array(new XSharp.__Usual[] { 3, cPWD }));
            if (RT.IsString(uTemp) && Core.SLen((string)uTemp) != 0u)
            {
                cPWD = (string)uTemp;
                cPassword = RddFunctions.Encrypt(cPWD, "<ENCRYPTION-KEY>");
            }

            // Queries on the same data source share one registered connection; a new one is
            // created and registered only when none is found.
            if ((oConnection = (rpSQLConnection)SqlFunctions.rpFindSQLConnection(cDriver)) == null)
            {
                oConnection = new rpSQLConnection(new XSharp.__Usual[0]);
                oConnection.SetConnectOption(101, (void*)1);
                SqlFunctions.rpAddSQLConnection(oConnection);
            }

            l = oConnection.Connected;
            if (!l)
            {
                // A name ending in .DSN in any case, after trimming, is a file DSN: "Sales.dsn"
                // gives "FILEDSN=Sales.dsn; UID=...; PWD=...", while "Sales" gives "DSN=Sales;
                // UID=...; PWD=...".
                if (Core.Upper(Core.Right(Core.AllTrim(cDriver), 4u)) == ".DSN")
                {
                    cConnect = "FILEDSN=";
                }
                else
                {
                    cConnect = "DSN=";
                }
                cConnect = cConnect + cDriver + "; UID=" + cUID + "; PWD=" + cPWD;
                // No window and mode 0 are passed to DriverConnect; result 0 marks success, 2
                // shows the connection error, and any other result leaves l false without a
                // message.
                x = oConnection.DriverConnect(null, cConnect, 0);
                if (x == 0)
                {
                    l = true;
                }
                else if (x == 2)
                {
                    RddFunctions.ShowErrorDlg(oConnection.Error, true);
                }
            }

            // Names are registered even when the connection failed, and each child is still
            // connected; a failing child makes the result false without stopping the loop.
            RT.AAdd(aNames, Core.Upper(cAbsName));
            if (oPrimary != null)
            {
                oPrimary.AllAddName2List(aNames);
            }
            nChildren = RT.ALen(aChildTables);
            for (uint i = 1u; i <= nChildren; i++)
            {
                oChild = (rpRDDTable)XSharp.__Usual.ToObject(aChildTables[(int)i - 1]);
                if (!oChild.Connect2Source(oWindow, cDataPath, cRptPath, aNames))
                {
                    l = false;
                }
            }
            return l;
        }

        /// <summary>
        /// Appends the current record buffer to the temp table.
        /// </summary>
        /// <returns>
        /// logical
        /// </returns>
        public virtual bool CopyDataBuffer2DBF()
        {
            // Appends a temp table row and copies each bound buffer into its field pair: user
            // column x uses fields (x - 1) * 2 + 1 and the next one, a used field the pair at its
            // nPosition. The second user column uses fields 3 and 4; a used field with nPosition 4
            // uses fields 7 and 8. The indicator is written in every case through L2Bin, the value
            // only when the indicator is not -1, so a NULL column reads back as -1.
            uint nField;
            rpSQLField oFld;
            int nLen;

            // Each append and FieldPut is wrapped in push/pop of nArea so the caller's selected
            // work area stays selected.
            RT.__pushWorkarea(nArea);
            RT.VoDbAppend(true);
            RT.__popWorkarea();

            for (uint x = 1u; x <= nUserCols; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aUserCols[(int)x - 1]);
                nField = (x - 1u) * 2u + 1u;
                // The indicator holds the byte length the driver wrote, or -1 for NULL; Mem2String
                // copies exactly that many bytes from the buffer.
                RT.MemCopy((nint)(&nLen), (nint)oFld.ptrUsed, 4u);
                if (nLen != -1)
                {
                    RT.__pushWorkarea(nArea);
                    RT.FieldPut(nField, RT.Mem2String((nint)oFld.ptrValue, (uint)nLen));
                    RT.__popWorkarea();
                }
                RT.__pushWorkarea(nArea);
                RT.FieldPut(nField + 1u, Core.L2Bin(nLen));
                RT.__popWorkarea();
            }

            for (uint x = 1u; x <= nFlds; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aFlds[(int)x - 1]);
                if (oFld.lUsed)
                {
                    nField = (oFld.nPosition - 1u) * 2u + 1u;
                    RT.MemCopy((nint)(&nLen), (nint)oFld.ptrUsed, 4u);
                    if (nLen != -1)
                    {
                        RT.__pushWorkarea(nArea);
                        RT.FieldPut(nField, RT.Mem2String((nint)oFld.ptrValue, (uint)nLen));
                        RT.__popWorkarea();
                    }
                    RT.__pushWorkarea(nArea);
                    RT.FieldPut(nField + 1u, Core.L2Bin(nLen));
                    RT.__popWorkarea();
                }
            }

            return true;
        }

        /// <summary>
        /// Reverse of CopyDataBuffer2DBF: restores each bound buffer and its indicator from the
        /// current temp table row, so FieldGet and the relation blocks see that row as if it had
        /// just been fetched. GoTo, GoTop, Seek, SkipNext and PrepareData call it after moving
        /// within the temp table.
        /// </summary>
        public virtual bool CopyDBF2DataBuffer()
        {
            uint nField;
            rpSQLField oFld;
            int nLen;
            string cVal;
            System.IntPtr pszVal;

            for (uint x = 1u; x <= nUserCols; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aUserCols[(int)x - 1]);
                nField = (x - 1u) * 2u + 1u;
                // The 4-character "b" field is decoded with Bin2L and written back as the
                // indicator; with -1 the value buffer keeps whatever it held.
                nLen = Core.Bin2L((string)RT.__AreaEval<XSharp.__Usual>(nArea, () => RT.FieldGet(nField + 1u)));
                RT.MemCopy((nint)oFld.ptrUsed, (nint)(&nLen), 4u);
                if (nLen != -1)
                {
                    cVal = (string)RT.__AreaEval<XSharp.__Usual>(nArea, () => RT.FieldGet(nField));
                    // StringAlloc makes an unmanaged copy of the value that the finally block
                    // frees even if MemCopy throws.
                    pszVal = (System.IntPtr)RT.StringAlloc(cVal);
                    // With nLength 10, "abc" copies 4 bytes, the three characters and the
                    // terminator, while a 12-character value copies only its first 11 bytes.
                    try
                    {
                        // A column longer than 256 bytes is kept as a memo, which may hold a
                        // shorter value, so no more than the value and its terminator is copied.
                        RT.MemCopy((nint)oFld.ptrValue, pszVal, (uint)(System.Math.Min((int)Core.SLen(cVal), oFld.nLength) + 1));
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(pszVal);
                    }
                }
            }

            for (uint x = 1u; x <= nFlds; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aFlds[(int)x - 1]);
                if (oFld.lUsed)
                {
                    nField = (oFld.nPosition - 1u) * 2u + 1u;
                    nLen = Core.Bin2L((string)RT.__AreaEval<XSharp.__Usual>(nArea, () => RT.FieldGet(nField + 1u)));
                    RT.MemCopy((nint)oFld.ptrUsed, (nint)(&nLen), 4u);
                    if (nLen != -1)
                    {
                        cVal = (string)RT.__AreaEval<XSharp.__Usual>(nArea, () => RT.FieldGet(nField));
                        pszVal = (System.IntPtr)RT.StringAlloc(cVal);
                        try
                        {
                            // A column longer than 256 bytes is kept as a memo, which may hold a
                            // shorter value, so no more than the value and its terminator is copied.
                            RT.MemCopy((nint)oFld.ptrValue, pszVal, (uint)(System.Math.Min((int)Core.SLen(cVal), oFld.nLength) + 1));
                        }
                        finally
                        {
                            Marshal.FreeHGlobal(pszVal);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes a SQL table.
        /// </summary>
        /// <param name="oWindow"></param>
        /// <param name="oTable"></param>
        /// <param name="aNames"></param>
        /// <returns>
        /// void
        /// </returns>
        /// <remarks>
        /// Only used by the design environment.
        /// </remarks>
        public virtual void DeleteSQLTable(Classmate.cWindow oWindow, rpSQLTable oTable, XSharp.__Array aNames)
        {
            uint nByte;
            rpSQLTable oParent;
            XSharp.__Array aTables;
            rpBaseSectionCFGDlg oGUI;

            // Nothing changes unless the user confirms the language-string Yes/No dialog.
            if (!RddFunctions.YesNo(new XSharp.__Usual((object)oWindow), RddFunctions.rpLangString(4631u),
                RddFunctions.rpLangString(4632u) + oTable.cAbsName + RddFunctions.rpLangString(4633u)))
            {
                return;
            }

            oParent = (rpSQLTable)oTable.oParent;
            // A table without parent is the primary; its node is removed at index 0 under this
            // query's node in the dialog tree.
            if (oParent == null)
            {
                if ((object)oWindow is rpBaseSectionCFGDlg)
                {
                    oGUI = (rpBaseSectionCFGDlg)(object)oWindow;
                    oGUI.DeleteChild((rpBaseDataSourceItem)this, 0, true);
                }
            }
            else
            {
                aTables = oParent.aChildTables;
                // AScan returns a 1-based position, ADel and ASize shrink the child array, and the
                // dialog gets the 0-based index nByte - 1. A table not found in its parent's list
                // is still closed below.
                nByte = RT.AScan(aTables, new XSharp.__Usual((object)oTable));
                if (nByte != 0u)
                {
                    RT.ADel(aTables, nByte);
                    RT.ASize(aTables, RT.ALen(aTables) - 1u);
                    if ((object)oWindow is rpBaseSectionCFGDlg)
                    {
                        oGUI = (rpBaseSectionCFGDlg)(object)oWindow;
                        oGUI.DeleteChild((rpBaseDataSourceItem)oParent, (int)nByte - 1, false);
                    }
                }
            }
            // Closing with true closes the table's own children too; oPrimary is cleared
            // afterwards so the tree no longer points at a closed table, then FROM and WHERE are
            // regenerated.
            oTable.Close(aNames, true);
            if (oParent == null)
            {
                oPrimary = null;
            }
            oDataSource.RebuildTableList();
            UpdateSQLStatement();
        }

        /// <summary>
        /// Builds, prepares and runs the SELECT and sets up the column layout BindColumns and the
        /// temp table depend on. The fields' lUsed flags at this point decide which fields get
        /// result positions, and BindColumns has to run afterwards on the same statement.
        /// </summary>
        public virtual bool ExecuteSQLStatement(string cSort, bool lUnique)
        {
            string cSQL;
            XSharp.__Array aConns = new XSharp.__Array(new XSharp.__Usual[0]);
            uint nParams;
            uint nCols;
            rpSQLParameter oParam;
            rpSQLField oField;
            double uStart;
            short wRet;
            rpSQLExecWaitDlg oDlg;
            XSharp.Error oErr;

            // A non-empty cSQLOrderBy replaces the report's sort and the unique flag then comes
            // from lSQLDistinct alone; otherwise lSQLDistinct can only turn unique on.
            if (!RT.Empty(cSQLOrderBy))
            {
                cSort = cSQLOrderBy;
                lUnique = lSQLDistinct;
            }
            else if (lSQLDistinct)
            {
                lUnique = lSQLDistinct;
            }

            cSQL = SqlFunctions.CreateSQLSelectStatement(false, false, lUnique, cSQLUserCols, aFlds,
                cSQLFrom, cSQLWhere, cSQLFilter, cSQLGroupBy, cSQLHaving, cSQLUnion, cSort, cSQLColDelim,
                aSQLParams, aConns);

            RddFunctions.SetReportProState(0u);

            nParams = RT.ALen(aSQLParams);
            // Each parameter's code block is evaluated now, so the values bound reflect the report
            // state at execution time.
            for (uint x = 1u; x <= nParams; x++)
            {
                oParam = (rpSQLParameter)XSharp.__Usual.ToObject(aSQLParams[(int)x - 1]);
                oParam.SetValue(RddFunctions.ExecuteCodeBlock(oParam.bBlk), 0);
            }

            if (oStmt == null)
            {
                oStmt = new rpSQLStatement(new XSharp.__Usual((object)oConnection));
            }
            else
            {
                // An existing statement is closed and reused rather than recreated.
                oStmt.Close();
            }

            // User columns are recreated from the count CalcUserColumns finds in cSQLUserCols;
            // their type and size are filled in later by BindColumns.
            nCols = RT.ALen(aUserCols);
            for (uint x = 1u; x <= nCols; x++)
            {
                oField = (rpSQLField)XSharp.__Usual.ToObject(aUserCols[(int)x - 1]);
                oField.FreeBuffers();
            }
            RT.ASize(aUserCols, 0u);
            nCols = SqlFunctions.CalcUserColumns(cSQLUserCols);
            for (uint x = 1u; x <= nCols; x++)
            {
                RT.AAdd(aUserCols, new XSharp.__Usual((object)new rpSQLField(new XSharp.__Usual((object)null), "", "")));
            }
            nUserCols = nCols;
            // Used fields are numbered after the user columns: with 2 user columns and used fields
            // 1 and 3, field 1 gets position 3 and field 3 position 4, while unused fields get 0
            // and are skipped by binding and buffering.
            for (uint x = 1u; x <= nFlds; x++)
            {
                oField = (rpSQLField)XSharp.__Usual.ToObject(aFlds[(int)x - 1]);
                if (oField.lUsed)
                {
                    oField.nPosition = ++nCols;
                }
                else
                {
                    oField.nPosition = 0u;
                }
            }

            oStmt.SetStatementOption(7, 1u);
            oStmt.SetStatementOption(6, 3u);
            if (!oStmt.Prepare(cSQL, aConns))
            {
                // A parameter bind failure is thrown in preference to the statement error, and the
                // static LastBindError is cleared so a later statement does not raise it again.
                if (rpSQLParameter.LastBindError != null)
                {
                    oErr = rpSQLParameter.LastBindError;
                    rpSQLParameter.LastBindError = null;
                }
                else
                {
                    oErr = oStmt.Error;
                }
                throw oErr;
            }
            // AsyncExecute is polled while it returns 2; after more than 5 seconds, or a negative
            // difference as Seconds() gives when the clock passes midnight, a wait dialog takes
            // over and its result becomes the return code.
            uStart = Core.Seconds();
            while ((wRet = oStmt.AsyncExecute()) == 2)
            {
                if ((Core.Seconds() - uStart > 5) || (Core.Seconds() - uStart < 0))
                {
                    oDlg = new rpSQLExecWaitDlg(new XSharp.__Usual((object)GuiFunctions.WindowObjectFromHandle((nint)Win32Api.GetActiveWindow())));
                    oDlg.InitParams(oStmt);
                    wRet = (short)((Classmate.cBaseDialog)oDlg).Result;
                    break;
                }
            }
            // A failed execution is thrown wrapped in a WrappedException, while Prepare failures
            // throw the error object itself.
            if (!SqlFunctions.SQLSuccess(wRet))
            {
                throw new XSharp.Internal.WrappedException((object)oStmt.Error);
            }
            return true;
        }

        /// <summary>
        /// Writes the configuration in the order ImportCfg reads it: class name with a 5-digit
        /// length, version "03", the encrypted user id and password each with a 5-digit length, one
        /// block of values ended by character 1 with a 10-digit length, a 10-digit parameter count
        /// and each parameter, then 0 or 1 for a primary table followed by its own export, and last
        /// the base class data.
        /// </summary>
        public override bool ExportCfg(rpFileIO oFileIO)
        {
            string cData;
            uint nParams;
            rpSQLParameter oParam;

            cData = "rpSQLQuery";
            // RT.Str pads to width 5, so the 10-character "rpSQLQuery" is preceded by "   10".
            oFileIO.Write(RT.Str(Core.SLen(cData), 5, 0));
            oFileIO.Write(cData);
            oFileIO.Write("03");
            cData = RT.Str(Core.SLen(cUserID), 5, 0);
            oFileIO.Write(cData);
            cData = cUserID;
            oFileIO.Write_Odbc(cData);
            cData = RT.Str(Core.SLen(cPassword), 5, 0);
            oFileIO.Write(cData);
            cData = cPassword;
            oFileIO.Write_Odbc(cData);

            // Every token, the last included, ends with character 1; ImportCfg reads them back
            // with TokenNext in this same order, so the two lists have to stay in step.
            cData = cSQLUserCols + "\u0001";
            cData += (lSQLDistinct ? "Y" : "N") + "\u0001";
            cData += cSQLFrom + "\u0001";
            cData += cSQLWhere + "\u0001";
            cData += cSQLFilter + "\u0001";
            cData += cSQLGroupBy + "\u0001";
            cData += cSQLHaving + "\u0001";
            cData += cSQLUnion + "\u0001";
            cData += cSQLOrderBy + "\u0001";
            cData += cSQLColDelim + "\u0001";
            cData += (lNullAsDefault ? "Y" : "N") + "\u0001";
            cData += (lFromChg ? "Y" : "N") + "\u0001";
            cData += (lWhereChg ? "Y" : "N") + "\u0001";
            cData += (lOrderChg ? "Y" : "N") + "\u0001";

            oFileIO.Write(RT.Str(Core.SLen(cData), 10, 0));
            oFileIO.Write(cData);
            nParams = RT.ALen(aSQLParams);

            oFileIO.Write(RT.Str(nParams, 10, 0));
            for (uint x = 1u; x <= nParams; x++)
            {
                oParam = (rpSQLParameter)XSharp.__Usual.ToObject(aSQLParams[(int)x - 1]);
                oParam.ExportCfg(oFileIO);
            }
            if (oPrimary == null)
            {
                oFileIO.Write(RT.Str(0, 5, 0));
            }
            else
            {
                oFileIO.Write(RT.Str(1, 5, 0));
                oPrimary.ExportCfg(oFileIO);
            }
            base.ExportCfg(oFileIO);
            return true;
        }

        /// <summary>
        /// Column 0 gives the record number, positive n the nth field of aFlds and negative n the
        /// nth user column, so -1 reads aUserCols[0]. Reading a table field sets its lUsed flag,
        /// which ExecuteSQLStatement, BindColumns and the temp table layout use to choose the
        /// fields they include.
        /// </summary>
        public override XSharp.__Usual FieldGet(int nCol)
        {
            rpSQLField oFld = null;
            if (nCol == 0)
            {
                return RecNo();
            }
            else if (nCol > 0)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aFlds[nCol - 1]);
                oFld.lUsed = true;
            }
            else if (nUserCols > 0u)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aUserCols[-nCol - 1]);
            }
            if (oFld == null)
            {
                return XSharp.__Usual._NIL;
            }
            // With lNullAsDefault, an indicator of -1, as for a NULL value or after
            // GotoGhostRecord, yields the field's default value instead.
            if (lNullAsDefault && oFld.ptrUsed != null && *oFld.ptrUsed == -1)
            {
                return oFld.DefaultValue;
            }
            return oFld.Value;
        }

        /// <summary>
        /// The query's own child tables are searched through the base class first, then the SQL
        /// table tree under the primary.
        /// </summary>
        public override rpRDDTable FindTable(string cName)
        {
            rpRDDTable oTable;
            if ((oTable = base.FindTable(cName)) != null)
            {
                return oTable;
            }
            else if (oPrimary != null)
            {
                return oPrimary.FindTable(cName);
            }
            return null;
        }

        /// <summary>
        /// Copies the rest of the result into the temp table, fetching until SQLFetch returns
        /// something other than 0 or 1; only codes other than 100 show the statement error.
        /// PrepareData uses it in mode 2, where the relation index needs every row present.
        /// </summary>
        public virtual bool ForceFillBuffer()
        {
            short retInt;
            while (true)
            {
                retInt = Win32Api.SQLFetch(oStmt.HStatement);
                if (retInt != 0 && retInt != 1)
                {
                    if (retInt != 100)
                    {
                        SQLErrorShow();
                    }
                    break;
                }
                CopyDataBuffer2DBF();
            }
            return true;
        }

        /// <summary>
        /// Moves to an absolute 1-based row. Mode 1 asks the cursor for row nRecNo with orientation
        /// 5 and records it in nRecord; mode 2 goes to that temp table record and reloads the
        /// buffers. Mode 0 does the same when the row was already fetched, otherwise it fetches and
        /// appends rows until the temp table holds more than nRecNo rows. A failed fetch or move
        /// loads the ghost record and returns false.
        /// </summary>
        public override bool GoTo(int nRecNo)
        {
            uint dwRows;
            ushort wRows;
            short retInt;
            if (nBufferType == 1u)
            {
                retInt = Win32Api.SQLExtendedFetch(oStmt.HStatement, (ushort)5, nRecNo, &dwRows, &wRows);
                if (retInt != 0 && retInt != 1 && retInt != 100)
                {
                    SQLErrorShow();
                    GotoGhostRecord();
                    return false;
                }
                nRecord = nRecNo;
                return true;
            }
            else if (nBufferType == 2u)
            {
                RT.__pushWorkarea(nArea);
                RT.VoDbGoto(nRecNo);
                RT.__popWorkarea();
                if (!EOF)
                {
                    CopyDBF2DataBuffer();
                    return true;
                }
                GotoGhostRecord();
                return false;
            }
            else if (nRecNo <= (long)RT.__AreaEval<uint>(nArea, () => RT.LastRec()))
            {
                // Reached in mode 0 when nRecNo is within the rows already copied to the temp
                // table.
                RT.__pushWorkarea(nArea);
                RT.VoDbGoto(nRecNo);
                RT.__popWorkarea();
                if (!EOF)
                {
                    CopyDBF2DataBuffer();
                    return true;
                }
                GotoGhostRecord();
                return false;
            }
            else
            {
                // Rows come from the cursor in order, each stored with CopyDataBuffer2DBF, so temp
                // record numbers equal result row numbers.
                while ((long)RT.__AreaEval<uint>(nArea, () => RT.LastRec()) <= nRecNo)
                {
                    retInt = Win32Api.SQLFetch(oStmt.HStatement);
                    if (retInt != 0 && retInt != 1 && retInt != 100)
                    {
                        SQLErrorShow();
                        GotoGhostRecord();
                        return false;
                    }
                    CopyDataBuffer2DBF();
                }
            }
            return true;
        }

        /// <summary>
        /// Puts the query on an empty row by setting each existing length indicator to -1, so reads
        /// see NULL or, with lNullAsDefault, the defaults. Mode 1 has no temp table, so it sets
        /// lEOF and ghosts the child tables itself; the other modes hand that to the base class.
        /// </summary>
        public override bool GotoGhostRecord()
        {
            rpSQLField oFld;
            rpRDDTable oChild;
            int nNull;
            nNull = -1;
            for (uint x = 1u; x <= nUserCols; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aUserCols[(int)x - 1]);
                if (oFld.ptrUsed != null)
                {
                    RT.MemCopy((nint)oFld.ptrUsed, (nint)(&nNull), 4u);
                }
            }
            for (uint x = 1u; x <= nFlds; x++)
            {
                oFld = (rpSQLField)XSharp.__Usual.ToObject(aFlds[(int)x - 1]);
                if (oFld.ptrUsed != null)
                {
                    RT.MemCopy((nint)oFld.ptrUsed, (nint)(&nNull), 4u);
                }
            }
            if (nBufferType == 1u)
            {
                lEOF = true;
                for (uint a = 1u; a <= nChildTables; a++)
                {
                    oChild = (rpRDDTable)XSharp.__Usual.ToObject(aChildTables[(int)a - 1]);
                    oChild.GotoGhostRecord();
                }
                return true;
            }
            else
            {
                return base.GotoGhostRecord();
            }
        }

        /// <summary>
        /// Moves to the first row and realigns the child tables. With no statement, as after a
        /// sample PrepareData, it returns true without moving. Mode 1 fetches with orientation 2
        /// and treats 100 as an empty result; mode 2 uses the base GoTop on the temp table; mode 0
        /// reuses rows already in the temp table, or fetches and stores the first row while it is
        /// still empty.
        /// </summary>
        public override bool GoTop()
        {
            ushort wRows;
            uint dwRows;
            short retInt;
            if (oStmt == null)
            {
                return true;
            }
            if (nBufferType == 1u)
            {
                nRecord = 1;
                lEOF = false;
                retInt = Win32Api.SQLExtendedFetch(oStmt.HStatement, (ushort)2, 0, &dwRows, &wRows);
                if (retInt != 0 && retInt != 1 && retInt != 100)
                {
                    SQLErrorShow();
                    GotoGhostRecord();
                    return false;
                }
                if (retInt == 100)
                {
                    GotoGhostRecord();
                    return false;
                }
            }
            else if (nBufferType == 2u)
            {
                if (base.GoTop())
                {
                    CopyDBF2DataBuffer();
                }
                else
                {
                    GotoGhostRecord();
                    return false;
                }
            }
            else if (RT.__AreaEval<uint>(nArea, () => RT.LastRec()) != 0u)
            {
                RT.__pushWorkarea(nArea);
                RT.VoDbGoTop();
                RT.__popWorkarea();
                CopyDBF2DataBuffer();
            }
            else
            {
                retInt = Win32Api.SQLFetch(oStmt.HStatement);
                if (retInt != 0 && retInt != 1 && retInt != 100)
                {
                    SQLErrorShow();
                    GotoGhostRecord();
                    return false;
                }
                if (retInt == 100)
                {
                    GotoGhostRecord();
                    return false;
                }
                CopyDataBuffer2DBF();
            }
            // UpdateChildPos brings the child tables to the rows related to the new current row.
            UpdateChildPos();
            return true;
        }

        /// <summary>
        /// Reads what ExportCfg writes, starting after the class name at the 2-character version.
        /// Blocks from versions below 3 carry an extra leading token that is skipped,
        /// lNullAsDefault is read only from version 3 and parameters only from version 2, so older
        /// files keep the current values of those fields.
        /// </summary>
        public override bool ImportCfg(rpFileIO oFileIO)
        {
            uint nLen;
            string cData;
            uint x;
            rpSQLParameter oParam;
            rpSQLTable oTable;
            XSharp.Error oErr;
            uint nParams;

            x = (uint)RT.Val(oFileIO.Read(2));  // Version

            nLen = (uint)RT.Val(oFileIO.Read(5));
            cUserID = oFileIO.Read_Odbc((int)nLen);
            nLen = (uint)RT.Val(oFileIO.Read(5));
            cPassword = oFileIO.Read_Odbc((int)nLen);
            nLen = (uint)RT.Val(oFileIO.Read(10));
            cData = oFileIO.Read((int)nLen);
            // TokenInit splits the block on character 1, and each TokenNext returns the next piece
            // in order.
            RddFunctions.TokenInit(ref cData, "\u0001", false);

            if (x < 3u)
            {
                RddFunctions.TokenNext(ref cData); // was lUnique
            }
            cSQLUserCols = RddFunctions.TokenNext(ref cData);
            lSQLDistinct = RddFunctions.TokenNext(ref cData) == "Y";
            cSQLFrom = RddFunctions.TokenNext(ref cData);
            cSQLWhere = RddFunctions.TokenNext(ref cData);
            cSQLFilter = RddFunctions.TokenNext(ref cData);
            cSQLGroupBy = RddFunctions.TokenNext(ref cData);
            cSQLHaving = RddFunctions.TokenNext(ref cData);
            cSQLUnion = RddFunctions.TokenNext(ref cData);
            cSQLOrderBy = RddFunctions.TokenNext(ref cData);
            cSQLColDelim = RddFunctions.TokenNext(ref cData);
            if (x > 2u)
            {
                lNullAsDefault = RddFunctions.TokenNext(ref cData) == "Y";
            }
            lFromChg = RddFunctions.TokenNext(ref cData) == "Y";
            lWhereChg = RddFunctions.TokenNext(ref cData) == "Y";
            lOrderChg = RddFunctions.TokenNext(ref cData) == "Y";

            if (x > 1u)
            {
                nParams = (uint)RT.Val(oFileIO.Read(10));
                for (uint y = 1u; y <= nParams; y++)
                {
                    oParam = new rpSQLParameter(new XSharp.__Usual[0]);
                    oParam.ImportCfg(oFileIO);
                    RT.AAdd(aSQLParams, new XSharp.__Usual((object)oParam));
                }
            }

            // A non-zero 5-digit flag means a primary table follows, stored as a length-prefixed
            // class name like this class's own export; its DLL is loaded and the class created by
            // the name "ReportPro3." plus that name, with this query as owner and no parent.
            nLen = (uint)RT.Val(oFileIO.Read(5));
            if (nLen != 0u)
            {
                nLen = (uint)RT.Val(oFileIO.Read(5));
                cData = oFileIO.Read((int)nLen);
                RddFunctions.LoadDataSourceDLL(cData);
                try
                {
                    oTable = (rpSQLTable)RT.CreateInstance(RT.String2Symbol("ReportPro3." + cData), new XSharp.__Usual((object)this), new XSharp.__Usual((object)null));
                }
                catch
                {
                    oErr = new RpError();
                    oErr.Description = RddFunctions.rpLangString(4035u) + cData;
                    throw oErr;
                }
                oPrimary = oTable;
                oTable.ImportCfg(oFileIO);
            }
            nLen = (uint)RT.Val(oFileIO.Read(5));
            cData = oFileIO.Read((int)nLen);
            base.ImportCfg(oFileIO);
            return true;
        }

        /// <summary>
        /// Compiles the relation blocks of a child query, then initialises the parameters and child
        /// tables. The aFlds and nFlds parameters are the section's field list and hide the fields
        /// of the same names.
        /// </summary>
        public override bool InitExpressions(rpBaseSection oSection, XSharp.__Array aFlds, uint nFlds, XSharp.__Array aVars, uint nVars)
        {
            XSharp.Error oErr;
            string cPExp;
            string cREexp;
            bool lErr;
            uint nParams;
            rpSQLParameter oParam;
            rpRDDTable oTable;

            // The while condition of this class is a block that always returns true.
            bWhileBlk = new XSharp.__Usual((object)new XSharp.CodeBlock(new XSharp.ResultFunction<XSharp.__Usual>(() => true), "{|| TRUE}"));
            if (oParent != null)
            {
                // With relation CUSTID and parent expression ORDERS->CUSTID this builds the seek
                // key "(ORDERS->CUSTID)" and the check "(CUSTID) = (ORDERS->CUSTID)", which
                // SkipNext evaluates to stop at the end of the related rows.
                cPExp = "(" + cParentExp + ")";
                cREexp = "(" + cRelationExp + ") = (" + cParentExp + ")";
                bSeek = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cPExp);
                if (bSeek != XSharp.__Usual._NIL)
                {
                    bRelEval = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cREexp);
                    lErr = bRelEval == XSharp.__Usual._NIL;
                }
                else
                {
                    lErr = true;
                }
                // If either expression fails to compile, the seek block returns NIL and the check
                // passes on every row, and the error is shown instead of thrown so the report can
                // still run.
                if (lErr)
                {
                    bSeek = new XSharp.__Usual((object)new XSharp.CodeBlock(new XSharp.ResultFunction<XSharp.__Usual>(() => XSharp.__Usual._NIL), "{|| NIL }"));
                    bRelEval = new XSharp.__Usual((object)new XSharp.CodeBlock(new XSharp.ResultFunction<XSharp.__Usual>(() => true), "{|| TRUE}"));
                    oErr = new RpError();
                    oErr.Description = RddFunctions.rpLangString(4031u) + oParent.cAbsName + " " + RddFunctions.rpLangString(4001u) + " " + cAbsName;
                    RddFunctions.ShowErrorDlg(oErr, true);
                }
            }
            nParams = RT.ALen(aSQLParams);
            for (uint x = 1u; x <= nParams; x++)
            {
                oParam = (rpSQLParameter)XSharp.__Usual.ToObject(aSQLParams[(int)x - 1]);
                oParam.InitExpressions(oSection, aFlds, nFlds, aVars, nVars);
            }
            for (uint x = 1u; x <= RT.ALen(aChildTables); x++)
            {
                oTable = (rpRDDTable)XSharp.__Usual.ToObject(aChildTables[(int)x - 1]);
                oTable.InitExpressions(oSection, aFlds, nFlds, aVars, nVars);
            }
            return true;
        }

        /// <summary>
        /// Opens a DataSource Configuration Dialog.
        /// </summary>
        /// <param name="args">oWindow, aNames</param>
        /// <returns>
        /// NIL
        /// </returns>
        /// <remarks>
        /// Only called by the design environment.
        /// </remarks>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public virtual XSharp.__Usual Menu_AddSQLTable(params XSharp.__Usual[] args)
        {
            // Arguments arrive by position and a missing one is NIL; the table is added as primary
            // with empty table and name.
            int nArgs = args != null ? args.Length : 0;
            XSharp.__Usual oWindow = nArgs >= 1 ? args[0] : XSharp.__Usual._NIL;
            XSharp.__Usual aNames = nArgs >= 2 ? args[1] : XSharp.__Usual._NIL;
            AddSQLTable((Classmate.cWindow)XSharp.__Usual.ToObject(oWindow), null, "", "", (XSharp.__Array)aNames);
            return XSharp.__Usual._NIL;
        }

        /// <summary>
        /// Extract strings from DSN and Registry.
        /// </summary>
        /// <param name="oConnection"></param>
        /// <param name="cElement1"></param>
        /// <param name="cElement2"></param>
        /// <param name="cElement3"></param>
        /// <returns>
        /// string
        /// </returns>
        /// <remarks>
        /// For internal use only.
        /// </remarks>
        public static string FindConnectionValue(rpSQLConnection oConnection, string cElement1, string cElement2 = "", string cElement3 = "")
        {
            // Looks up a connection setting under up to three alternative key names, tried in
            // order with empty names skipped. For each name the data source's ODBC registry entry
            // is read first, user hive then machine hive, then the connect string; the first
            // non-empty value wins. Menu_ChangeDataSource calls it with "UID", "UserID" and "User
            // ID".
            string cRet = "";
            XSharp.__Array aElements;
            string cElement;

            aElements = new XSharp.__Array(new XSharp.__Usual[] { cElement1, cElement2, cElement3 });
            for (uint x = 1u; x <= RT.ALen(aElements); x++)
            {
                cElement = (string)aElements[(int)x - 1];
                if (RT.Empty(cElement))
                {
                    continue;
                }
                cRet = ReadFromRegistry(oConnection.DataSource, cElement, true);
                if (!RT.Empty(cRet))
                {
                    break;
                }
                cRet = ExtractElement(oConnection.ConnectString, cElement);
                if (!RT.Empty(cRet))
                {
                    break;
                }
            }
            return cRet;
        }

        /// <summary>
        /// Extract strings from DSN.
        /// </summary>
        /// <param name="cSource"></param>
        /// <param name="cElement"></param>
        /// <returns>
        /// string
        /// </returns>
        /// <remarks>
        /// For internal use only.
        /// </remarks>
        public static string ExtractElement(string cSource, string cElement)
        {
            // Finds cElement case-insensitively, cuts at the next ';' and returns the text after
            // the first '=': for "DSN=x;UID=bob;PWD=y" and "uid" it returns "bob". No match, or no
            // '=' in the piece, gives an empty string; a value running to the end of the string is
            // returned whole.
            uint x;
            x = Core.AtC(cElement, cSource);
            if (x == 0u)
            {
                return "";
            }
            cSource = Core.SubStr2(cSource, x);
            x = Core.At(";", cSource);
            if (x != 0u)
            {
                cSource = Core.Left(cSource, x - 1u);
            }
            x = Core.At("=", cSource);
            if (x == 0u)
            {
                return "";
            }
            cSource = Core.SubStr2(cSource, x + 1u);
            return cSource;
        }

        /// <summary>
        /// Identify and read values from the registry.
        /// </summary>
        /// <param name="cDataSource"></param>
        /// <param name="cKey"></param>
        /// <param name="lUser"></param>
        /// <returns>
        /// string
        /// </returns>
        /// <remarks>
        /// For internal use only.
        /// </remarks>
        public static string ReadFromRegistry(string cDataSource, string cKey, bool lUser)
        {
            // Reads a string value of an ODBC data source from Software\ODBC\ODBC.INI\<data
            // source>, opened read-only under the current user, or the local machine when lUser is
            // false. A missing key or a non-string value gives an empty string, and an empty
            // result from the user hive is retried once against the local machine.
            Microsoft.Win32.RegistryKey oReg;
            string cRet;
            object xRet;
            cRet = "";
            if (lUser)
            {
                oReg = Microsoft.Win32.Registry.CurrentUser;
            }
            else
            {
                oReg = Microsoft.Win32.Registry.LocalMachine;
            }
            oReg = oReg.OpenSubKey("Software\\ODBC\\ODBC.INI\\" + cDataSource, false);
            if (oReg != null)
            {
                xRet = oReg.GetValue(cKey, "");
                if (xRet != null && xRet.GetType() == typeof(string))
                {
                    cRet = (string)xRet;
                }
                oReg.Close();
            }
            if (RT.Empty(cRet) && lUser)
            {
                cRet = ReadFromRegistry(cDataSource, cKey, false);
            }
            return cRet;
        }

        /// <summary>
        /// Gets the available ODBC data sources and open connections after user confirmation.
        /// </summary>
        /// <param name="args">oWindow, aNames</param>
        /// <returns>
        /// NIL
        /// </returns>
        /// <remarks>
        /// Only called by the design environment.
        /// </remarks>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public virtual XSharp.__Usual Menu_ChangeDataSource(params XSharp.__Usual[] args)
        {
            int nArgs = args != null ? args.Length : 0;
            XSharp.__Usual oWindow = nArgs >= 1 ? args[0] : XSharp.__Usual._NIL;
            XSharp.__Usual aNames = nArgs >= 2 ? args[1] : XSharp.__Usual._NIL;
            rpSQLConnection oT;
            rpSQLConnection oToData;
            string cConnectString;
            int nRet;
            rpBaseSectionCFGDlg oDlg;
            string cUID;
            string cPWD;

            // A fresh connection is opened with the window, mode 3 and the connect string "DSN=;",
            // after the same SetConnectOption call the other connect paths make.
            oT = new rpSQLConnection(new XSharp.__Usual[0]);
            oT.SetConnectOption(101, (void*)1);
            cConnectString = "DSN=; ";
            cConnectString = Core.AllTrim(cConnectString);
            nRet = oT.DriverConnect((Classmate.cWindow)XSharp.__Usual.ToObject(oWindow), cConnectString, 3);
            // Result 2 shows the error and 1 ends without a message; both close the new connection
            // and leave the query unchanged.
            if (nRet == 2)
            {
                RddFunctions.ShowErrorDlg(oT.Error, false);
                oT.Close();
                return XSharp.__Usual._NIL;
            }
            else if (nRet == 1)
            {
                oT.Close();
                return XSharp.__Usual._NIL;
            }
            else
            {
                // If the chosen data source already has a registered connection, that one is
                // reused and the new one closed; otherwise the new one is registered. Either way
                // the old connection is handed back to the registry.
                if ((oToData = (rpSQLConnection)SqlFunctions.rpFindSQLConnection(oT.DataSource)) == null)
                {
                    SqlFunctions.rpAddSQLConnection(oT);
                    SqlFunctions.rpCloseSQLConnection(oConnection, false);
                    oConnection = oT;
                }
                else
                {
                    oT.Close();
                    SqlFunctions.rpCloseSQLConnection(oConnection, false);
                    oConnection = oToData;
                }
                // The login comes from the connection, falling back to registry and connect-string
                // lookups under common key names, and is stored encrypted.
                cUID = oConnection.UserID;
                cPWD = oConnection.Password;
                if (RT.Empty(cUID))
                {
                    cUID = FindConnectionValue(oConnection, "UID", "UserID", "User ID");
                }
                if (RT.Empty(cPWD))
                {
                    cPWD = FindConnectionValue(oConnection, "PWD", "Password");
                }
                cUserID = RddFunctions.Encrypt(cUID, "<ENCRYPTION-KEY>");
                cPassword = RddFunctions.Encrypt(cPWD, "<ENCRYPTION-KEY>");
                cDriver = oConnection.DataSource;
                cOrgName = cDriver;
                cSQLColDelim = oConnection.IdentifierQuoteChar;
                // The entity name is registered again under the new data source name so it follows
                // the change.
                RddFunctions.DeleteEntityName((XSharp.__Array)aNames, cAbsName);
                cAbsName = RddFunctions.AddEntityName((XSharp.__Array)aNames, cDriver);
                oDataSource.RebuildTableList();
                if (XSharp.__Usual.ToObject(oWindow) is rpBaseSectionCFGDlg)
                {
                    oDlg = (rpBaseSectionCFGDlg)XSharp.__Usual.ToObject(oWindow);
                    oDlg.Refresh();
                }
            }
            return XSharp.__Usual._NIL;
        }

        /// <summary>
        /// Opens the login dialog.
        /// </summary>
        /// <param name="args">oWindow, aNames</param>
        /// <returns>
        /// VOID
        /// </returns>
        /// <remarks>
        /// Only called by the design environment.
        /// </remarks>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public virtual void Menu_SetLogin(params XSharp.__Usual[] args)
        {
            // The login is copied back only when the dialog's InitParams returns true, and is
            // assigned as the dialog returns it.
            int nArgs = args != null ? args.Length : 0;
            XSharp.__Usual oWindow = nArgs >= 1 ? args[0] : XSharp.__Usual._NIL;
            rpSQLLoginDlg oLog;

            oLog = new rpSQLLoginDlg(oWindow);
            if (oLog.InitParams(this, false))
            {
                cUserID = oLog.UserID;
                cPassword = oLog.Password;
            }
        }

        /// <summary>
        /// Opens the relation dialog to define the parent child data relationship.
        /// </summary>
        /// <param name="args">oWindow, aNames</param>
        /// <returns>
        /// VOID
        /// </returns>
        /// <remarks>
        /// Only called by the design environment.
        /// </remarks>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public override void Menu_SetRelationship(params XSharp.__Usual[] args)
        {
            int nArgs = args != null ? args.Length : 0;
            XSharp.__Usual oWindow = nArgs >= 1 ? args[0] : XSharp.__Usual._NIL;
            rpRDDRelationshipDlg oRel;

            oRel = new rpRDDRelationshipDlg(oWindow, new XSharp.__Usual((object)oDataSource.oSection),
                new XSharp.__Usual((object)oParent), new XSharp.__Usual((object)this), false);
            // Result 1 takes over the child and parent expressions and the join type; any other
            // result leaves them unchanged.
            if (((Classmate.cBaseDialog)oRel).Result == 1)
            {
                cRelationExp = oRel.ChildRelationExpression;
                cParentExp = oRel.ParentRelationExpression;
                cJoinType = oRel.RelationType;
            }
        }

        /// <summary>
        /// Opens the SQL setup dialog.
        /// </summary>
        /// <param name="args">oWindow, aNames</param>
        /// <returns>
        /// VOID
        /// </returns>
        /// <remarks>
        /// Only called by the design environment.
        /// </remarks>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public virtual void Menu_SetSQL(params XSharp.__Usual[] args)
        {
            int nArgs = args != null ? args.Length : 0;
            XSharp.__Usual oWindow = nArgs >= 1 ? args[0] : XSharp.__Usual._NIL;
            rpSQLSelectDlg oSelDlg;

            // Used flags are cleared and set again from the section's expressions, so the dialog
            // sees the fields the report currently uses.
            SqlFunctions.SetSQLFieldUsedFlag(aFlds, false);
            oDataSource.oSection.TagUsedFields(aFlds, RT.ALen(aFlds));
            oSelDlg = new rpSQLSelectDlg(oWindow);
            if (oSelDlg.InitParams(this))
            {
                lNullAsDefault = oSelDlg.NullAsDefault;
                lSQLDistinct = oSelDlg.Distinct;
                cSQLUserCols = oSelDlg.UserCols;
                // Change flags are only raised here, compared case-insensitively; once set they
                // stay until UpdateSQLStatement clears them on the user's choice.
                if (Core.Upper(cSQLFrom) != Core.Upper(oSelDlg.From))
                {
                    lFromChg = true;
                }
                cSQLFrom = oSelDlg.From;
                if (Core.Upper(cSQLWhere) != Core.Upper(oSelDlg.Where))
                {
                    lWhereChg = true;
                }
                cSQLWhere = oSelDlg.Where;
                cSQLFilter = oSelDlg.Filter;
                cSQLGroupBy = oSelDlg.GroupBy;
                cSQLHaving = oSelDlg.Having;
                cSQLOrderBy = oSelDlg.OrderBy;
                cSQLUnion = oSelDlg.SQLUnion;
                cSQLColDelim = oSelDlg.Delimiter;
                // The parameter array is replaced by the one the dialog returns.
                aSQLParams = oSelDlg.SQLParams;
            }
        }

        /// <summary>
        /// Starts one run: discards any earlier temp table and statement, then either resets for a
        /// sample run or executes the query and moves to the first row, and finally prepares each
        /// child table without sort or unique flag.
        /// </summary>
        public override bool PrepareData(bool lSample, string cSort, bool lUnique)
        {
            string cParm;
            bool lSave;
            uint nOldArea;
            uint nCalls;
            ushort wRows;
            short retInt;
            XSharp.__Array aTypes;
            rpSQLField oFld;
            rpRDDTable oChild;
            XSharp.Error oErr;

            // An earlier temp table is closed after DeleteTempNtx and deleted together with its
            // .FPT memo file before the state is reset.
            if (nArea > 0)
            {
                DeleteTempNtx();
                RT.__pushWorkarea(nArea);
                RT.DbCloseArea();
                RT.__popWorkarea();
                CmFunctions.cmDeleteFile(cTable);
                CmFunctions.cmDeleteFile(CmFunctions.cmParseAllWoExt(cTable) + ".FPT");
            }

            nArea = 0;
            cTable = "";
            nRecord = 1;
            nLastRec = 0;

            nChildTables = RT.ALen(aChildTables);

            // lMacro4IndexKey stays false except while CreateRelationshipNTX builds the relation
            // index below.
            SqlFunctions.lMacro4IndexKey = false;
            if (oStmt != null)
            {
                oStmt.Close();
            }

            oStmt = null;
            // A sample run frees each buffer, clears each used flag and drops the user columns, so
            // the FieldGet calls during the sample mark again which fields are used.
            if (lSample)
            {
                nFlds = RT.ALen(aFlds);
                for (uint x = 1u; x <= nFlds; x++)
                {
                    oFld = (rpSQLField)XSharp.__Usual.ToObject(aFlds[(int)x - 1]);
                    oFld.FreeBuffers();
                    oFld.lUsed = false;
                }
                nUserCols = RT.ALen(aUserCols);
                for (uint x = 1u; x <= nUserCols; x++)
                {
                    oFld = (rpSQLField)XSharp.__Usual.ToObject(aUserCols[(int)x - 1]);
                    oFld.FreeBuffers();
                }
                RT.ASize(aUserCols, 0u);
                nUserCols = 0u;
            }
            else    // Not sample
            {
                if (!ExecuteSQLStatement(cSort, lUnique))
                {
                    return false;
                }
                if (!BindColumns())
                {
                    return false;
                }

                // Mode 1 needs a scrollable cursor; a query with a parent uses mode 2 regardless.
                if (Scrollable)
                {
                    nBufferType = 1u;
                }
                else
                {
                    nBufferType = 0u;
                }
                if (oParent != null)
                {
                    nBufferType = 2u;
                }
                // Modes 0 and 2 need a temp table: DbCreate makes a DBFCDX file under a unique
                // alias with the DBFBufferStruct layout while SetAnsi(true) is in force, and the
                // previously selected work area is selected again afterwards.
                if (nBufferType != 1u)
                {
                    aTypes = DBFBufferStruct;
                    cTable = RddFunctions.TempFile("SBF");
                    lSave = Core.SetAnsi(true);
                    nOldArea = (uint)RT.Select();
                    cParm = RddFunctions.RddGetUniqueAlias();
                    if (!RT.DbCreate(cTable, aTypes, "DBFCDX", true, cParm))
                    {
                        RT.DbSelectArea(nOldArea);
                        oErr = new RpError();
                        oErr.Description = RddFunctions.rpLangString(4040u) + cTable;
                        throw oErr;
                    }
                    nArea = (int)RT.Select(cParm);
                    RT.DbSelectArea(nOldArea);
                    Core.SetAnsi(lSave);
                    // A child query copies its whole result now and builds the relation index over
                    // it, with lMacro4IndexKey set only around that call.
                    if (nBufferType == 2u)
                    {
                        ForceFillBuffer();
                        SqlFunctions.lMacro4IndexKey = true;
                        CreateRelationshipNTX();
                        SqlFunctions.lMacro4IndexKey = false;
                    }
                }
                if (nBufferType == 1u)
                {
                    nRecord = 1;
                    lEOF = false;
                    // Mode 1 fetches the first row with orientation 1; code 100 means an empty
                    // result and, like an error, loads the ghost record and returns false, while
                    // other codes also show the error.
                    retInt = Win32Api.SQLExtendedFetch(oStmt.HStatement, (ushort)1, 0, &nCalls, &wRows);
                    if (retInt != 0 && retInt != 1)
                    {
                        if (retInt != 100)
                        {
                            SQLErrorShow();
                        }
                        GotoGhostRecord();
                        return false;
                    }
                }
                else if (nBufferType == 2u)
                {
                    RT.__pushWorkarea(nArea);
                    RT.VoDbGoTop();
                    RT.__popWorkarea();
                    // An empty child result still returns true, with the ghost record loaded.
                    if (RT.__AreaEval<bool>(nArea, () => RT.VoDbEof()))
                    {
                        GotoGhostRecord();
                    }
                    else
                    {
                        CopyDBF2DataBuffer();
                    }
                }
                else
                {
                    // Mode 0 fetches the first row and stores it as temp record 1; as in mode 1,
                    // code 100 ends the run with the ghost record and false.
                    retInt = Win32Api.SQLFetch(oStmt.HStatement);
                    if (retInt != 0 && retInt != 1)
                    {
                        if (retInt != 100)
                        {
                            SQLErrorShow();
                        }
                        GotoGhostRecord();
                        return false;
                    }
                    CopyDataBuffer2DBF();
                }
            }

            nChildTables = RT.ALen(aChildTables);
            for (uint x = 1u; x <= nChildTables; x++)
            {
                oChild = (rpRDDTable)XSharp.__Usual.ToObject(aChildTables[(int)x - 1]);
                // Children are prepared after this query is on its first row.
                oChild.PrepareData(lSample, "", false);
            }
            return true;
        }

        /// <summary>
        /// Mode 1 counts rows itself; the other modes use the temp table's record number, which
        /// matches the result row because rows are appended in fetch order.
        /// </summary>
        public virtual int RecNo()
        {
            if (nBufferType == 1u)
            {
                return nRecord;
            }
            return (int)RT.__AreaEval<uint>(nArea, () => RT.VoDbRecno());
        }

        /// <summary>
        /// A changed parameter value reruns the whole query once; the base class refresh is
        /// evaluated first in every case, and either refresh makes the result true.
        /// </summary>
        public override bool RefreshDataOnTrigger(string cSort, bool lUnique)
        {
            bool lRefresh = false;
            uint nPar;
            rpSQLParameter oParam;

            nPar = RT.ALen(aSQLParams);
            for (uint x = 1u; x <= nPar; x++)
            {
                oParam = (rpSQLParameter)XSharp.__Usual.ToObject(aSQLParams[(int)x - 1]);
                if (oParam.ValueChanged)
                {
                    PrepareData(false, cSort, lUnique);
                    lRefresh = true;
                    break;
                }
            }
            return base.RefreshDataOnTrigger(cSort, lUnique) || lRefresh;
        }

        /// <summary>
        /// Seeks in the temp table through the base class, then loads the found row into the bound
        /// buffers, or the ghost record when nothing matched.
        /// </summary>
        public override bool Seek(XSharp.__Usual xValue, bool lSoftSeek)
        {
            bool lRet;
            lRet = base.Seek(xValue, lSoftSeek);
            if (lRet)
            {
                CopyDBF2DataBuffer();
            }
            else
            {
                GotoGhostRecord();
            }
            return lRet;
        }

        /// <summary>
        /// Connects to the source and adds the primary table.
        /// </summary>
        /// <param name="oWindow"></param>
        /// <param name="cDriver"></param>
        /// <param name="cTable"></param>
        /// <param name="cName"></param>
        /// <param name="aNames"></param>
        /// <returns>
        /// logical
        /// </returns>
        /// <remarks>
        /// Only called by the design environment.
        /// </remarks>
        public override bool SelectSource(Classmate.cWindow oWindow, string cDriver, string cTable, string cName, XSharp.__Array aNames)
        {
            string cConnectOut;
            rpSQLConnection oFound;
            int iRet;
            rpSQLTable oTable;
            XSharp.__Usual vTemp;

            // An empty driver name, or one with no registered connection, opens a new connection
            // with the window; otherwise the registered one is reused without prompting. The
            // cDriver parameter hides the field, which is written as this.cDriver.
            if ((cDriver == "") || ((oConnection = (rpSQLConnection)SqlFunctions.rpFindSQLConnection(cDriver)) == null))
            {
                oConnection = new rpSQLConnection(new XSharp.__Usual[0]);
                oConnection.SetConnectOption(101, (void*)1);
                cConnectOut = "";
                // RP3SQLCALLBACK may replace the data source, user id and password; the connect
                // string holds only the non-empty parts, so a DSN of Sales and user bob with no
                // password give "DSN=Sales; UID=bob;" after trimming.
                vTemp = RT._CallClipFunc("RP3SQLCALLBACK", new XSharp.__Array(new XSharp.__Usual[] { 1, cDriver }));
                if (RT.IsString(vTemp) && Core.SLen((string)vTemp) != 0u)
                {
                    this.cDriver = (string)vTemp;
                }
                if (!(cDriver == ""))
                {
                    cConnectOut = cConnectOut + "DSN=" + Core.AllTrim(cDriver) + "; ";
                }
                vTemp = RT._CallClipFunc("RP3SQLCALLBACK", new XSharp.__Array(new XSharp.__Usual[] { 2, cUserID }));
                if (RT.IsString(vTemp) && Core.SLen((string)vTemp) != 0u)
                {
                    cUserID = (string)vTemp;
                }
                if (!(cUserID == ""))
                {
                    cConnectOut = cConnectOut + "UID=" + RddFunctions.Decrypt(cUserID, "<ENCRYPTION-KEY>") + "; ";
                }
                vTemp = RT._CallClipFunc("RP3SQLCALLBACK", new XSharp.__Array(new XSharp.__Usual[] { 3, cPassword }));
                if (RT.IsString(vTemp) && Core.SLen((string)vTemp) != 0u)
                {
                    cPassword = (string)vTemp;
                }
                if (!(cPassword == ""))
                {
                    cConnectOut = cConnectOut + "PWD=" + RddFunctions.Decrypt(cPassword, "<ENCRYPTION-KEY>") + "; ";
                }

                cConnectOut = Core.AllTrim(cConnectOut);
                iRet = oConnection.DriverConnect(oWindow,
                    cConnectOut,
                    3);
                // Result 2 shows the error and 1 returns quietly; both return false without
                // registering the connection.
                if (iRet == 2)
                {
                    RddFunctions.ShowErrorDlg(oConnection.Error, false);
                    return false;
                }
                else if (iRet == 1)
                {
                    return false;
                }

                // The login reported by the connection after connecting is stored encrypted.
                cUserID = RddFunctions.Encrypt(oConnection.UserID, "<ENCRYPTION-KEY>");
                cPassword = RddFunctions.Encrypt(oConnection.Password, "<ENCRYPTION-KEY>");

                // If a registered connection already serves the chosen data source, it is kept and
                // the new one closed.
                if ((oFound = (rpSQLConnection)SqlFunctions.rpFindSQLConnection(oConnection.DataSource)) == null)
                {
                    SqlFunctions.rpAddSQLConnection(oConnection);
                }
                else
                {
                    oConnection.Close();
                    oConnection = oFound;
                }
            }

            // Data source name, quote character and entity name come from the connection; if
            // adding the primary table fails the entity name is removed again and false returned.
            this.cDriver = oConnection.DataSource;
            cOrgName = this.cDriver;
            cSQLColDelim = oConnection.IdentifierQuoteChar;
            cAbsName = RddFunctions.AddEntityName(aNames, this.cDriver);
            oTable = AddSQLTable(oWindow, null, cTable, cName, aNames);
            if (oTable == null)
            {
                RddFunctions.DeleteEntityName(aNames, cAbsName);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves to the next record in the current result set.
        /// </summary>
        /// <param name="lMarkLast"></param>
        /// <returns>
        /// logical
        /// </returns>
        /// <remarks>
        /// nLastRec is stored before movement if lMarkLast is TRUE.
        /// </remarks>
        public override bool SkipNext(bool lMarkLast)
        {
            // Moves one row forward in the current mode, giving the child tables the first chance:
            // when SkipChildren reports a move, this query keeps its row and returns true. With
            // lMarkLast the current row number is saved in nLastRec for SkipPrior. For a child
            // query the relation check runs after each move, and a row outside the parent's
            // relation loads the ghost record and returns false; on success UpdateChildPos
            // realigns the children.
            short retInt;
            ushort wRows;
            uint dwRows;

            if (nBufferType == 1u)
            {
                if (lMarkLast)
                {
                    nLastRec = nRecord;
                }
                if (SkipChildren(lMarkLast))
                {
                    return true;
                }
                nRecord++;
                retInt = Win32Api.SQLExtendedFetch(oStmt.HStatement, (ushort)1, 0, &dwRows, &wRows);
                if (retInt != 0 && retInt != 1)
                {
                    if (retInt != 100)
                    {
                        SQLErrorShow();
                    }
                    GotoGhostRecord();
                    return false;
                }
                if (oParent != null && !(bool)RddFunctions.ExecuteCodeBlock(bRelEval))
                {
                    GotoGhostRecord();
                    return false;
                }
            }
            else if (nBufferType == 2u
                || RT.__AreaEval<uint>(nArea, () => RT.RecNo()) < RT.__AreaEval<uint>(nArea, () => RT.LastRec()))
            {
                // This branch serves mode 2, and mode 0 while the temp table is not on its last
                // record; mode 0 on the last stored row falls to the cursor fetch below.
                if (lMarkLast)
                {
                    nLastRec = (int)RT.__AreaEval<uint>(nArea, () => RT.VoDbRecno());
                }
                if (SkipChildren(lMarkLast))
                {
                    return true;
                }
                RT.__pushWorkarea(nArea);
                RT.VoDbSkip(1);
                RT.__popWorkarea();
                if (RT.__AreaEval<bool>(nArea, () => RT.VoDbEof()))
                {
                    GotoGhostRecord();
                    return false;
                }
                CopyDBF2DataBuffer();
                if (oParent != null && !(bool)RddFunctions.ExecuteCodeBlock(bRelEval))
                {
                    GotoGhostRecord();
                    return false;
                }
            }
            else
            {
                if (lMarkLast)
                {
                    nLastRec = (int)RT.__AreaEval<uint>(nArea, () => RT.VoDbRecno());
                }
                if (SkipChildren(lMarkLast))
                {
                    return true;
                }
                retInt = Win32Api.SQLFetch(oStmt.HStatement);
                if (retInt != 0 && retInt != 1)
                {
                    if (retInt != 100)
                    {
                        SQLErrorShow();
                    }
                    // Once the cursor returns no more rows, or fails, the query switches to mode
                    // 2, so later moves use the complete temp table.
                    nBufferType = 2u;
                    GotoGhostRecord();
                    return false;
                }
                CopyDataBuffer2DBF();
                if (oParent != null && !(bool)RddFunctions.ExecuteCodeBlock(bRelEval))
                {
                    GotoGhostRecord();
                    return false;
                }
            }

            UpdateChildPos();
            return true;
        }

        /// <summary>
        /// Goes back to the row saved in nLastRec by the last SkipNext with lMarkLast, so repeated
        /// calls return to that same row, then does the same for each child table.
        /// </summary>
        public override bool SkipPrior()
        {
            rpRDDTable oChild;
            GoTo(nLastRec);
            for (uint x = 1u; x <= nChildTables; x++)
            {
                oChild = (rpRDDTable)XSharp.__Usual.ToObject(aChildTables[(int)x - 1]);
                oChild.SkipPrior();
            }
            return true;
        }

        /// <summary>
        /// Shows the statement's last error in a dialog; oStmt has to be set.
        /// </summary>
        public virtual bool SQLErrorShow()
        {
            RddFunctions.ShowErrorDlg(oStmt.Error, true);
            return true;
        }

        /// <summary>
        /// Parameter expressions mark the fields they read before the base class marks those of the
        /// query's own expressions.
        /// </summary>
        public override void TagUsedFields(XSharp.__Array aFlds, uint nFlds)
        {
            uint x;
            rpSQLParameter oParam;

            x = RT.ALen(aSQLParams);
            for (uint z = 1u; z <= x; z++)
            {
                oParam = (rpSQLParameter)XSharp.__Usual.ToObject(aSQLParams[(int)z - 1]);
                oParam.TagUsedFields(aFlds, nFlds);
            }

            base.TagUsedFields(aFlds, nFlds);
        }

        /// <summary>
        /// Regenerates FROM and WHERE from the table tree under oPrimary. When the user edited a
        /// clause by hand and the generated text differs, case ignored, a Yes/No question decides:
        /// yes takes the generated text and clears the change flag, no keeps the edited text.
        /// Without the flag the generated text replaces the stored one.
        /// </summary>
        public virtual bool UpdateSQLStatement()
        {
            string cJoin;
            string cBlk;

            cJoin = SqlFunctions.CreateFromClause(oPrimary, cSQLColDelim);
            if (lFromChg && (Core.Upper(cJoin) != Core.Upper(cSQLFrom)))
            {
                if (RddFunctions.YesNo(new XSharp.__Usual((object)null), RddFunctions.rpLangString(4143u), RddFunctions.rpLangString(4879u) + "  " + RddFunctions.rpLangString(4713u)))
                {
                    lFromChg = false;
                }
                else
                {
                    cJoin = cSQLFrom;
                }
            }
            cSQLFrom = cJoin;

            cBlk = SqlFunctions.CreateTableWhereClause(oPrimary, cSQLColDelim);
            if (lWhereChg && (Core.Upper(cBlk) != Core.Upper(cSQLWhere)))
            {
                if (RddFunctions.YesNo(new XSharp.__Usual((object)null), RddFunctions.rpLangString(4143u), RddFunctions.rpLangString(4893u) + "  " + RddFunctions.rpLangString(4713u)))
                {
                    lWhereChg = false;
                }
                else
                {
                    cBlk = cSQLWhere;
                }
            }
            cSQLWhere = cBlk;

            return true;
        }

        public override XSharp.__Array Attributes => GetAttributes();
        public override bool Connected => GetConnected();
        /// <summary>
        /// Built anew on each read from the current user columns and used fields, so it reflects
        /// the layout of the latest ExecuteSQLStatement.
        /// </summary>
        public virtual XSharp.__Array DBFBufferStruct => GetDBFBufferStruct();
        public override bool EOF => GetEOF();
        public override XSharp.__Array MenuOptions => GetMenuOptions();
        /// <summary>
        /// Queries the driver on each read; PrepareData reads it once per run to pick the buffer
        /// mode.
        /// </summary>
        public virtual bool Scrollable => GetScrollable();
        public override string StatusInfo => GetStatusInfo();
    }
}
