/*
 * Models one table of a SQL query's FROM tree and its join to the parent table. _ReadColumns
 * fetches the columns from the query's connection on first use and keeps them in aFields;
 * AddFields2List and SelectSource read through it. The join is held in cParentExp, cRelationExp,
 * cRelOp and cJoinType, set by AutoSelectRelation or by the join editor. ExportCfg and ImportCfg
 * write and read those values with the child tables nested after them. The menu entries hand
 * adding, deleting and re-joining tables to the owning rpSQLQuery.
 */
using XSharp;
using Classmate;
using Core = XSharp.Core.Functions;
using RT = XSharp.RT.Functions;
using RddFunctions = ReportPro3_Rdd.Functions;
using SqlFunctions = ReportPro3_Sql.Functions;

namespace ReportPro3
{
    /// <summary>
    /// rpSQLTable Class: a table of a SQL query's FROM clause.
    /// </summary>
    /// <remarks>
    /// Public Properties
    /// =================
    /// oSQLQuery              rpSQLQuery     RO  The query the table belongs to.
    /// cTable                 ANSI string    RW  Name on the server, with its owner ("dbo.orders").
    /// cAbsName               ANSI string    RO  Name used in expressions and for its columns.
    /// cAlias                 ANSI string    RW  Alias in the SQL text.
    /// cParentExp             ANSI string    RW  Join columns of the parent table ("NAMES;labels").
    /// cRelationExp           ANSI string    RW  Join columns of this table ("NAMES;labels").
    /// cRelOp                 ANSI string    RW  Operators between them ("=,&lt;").
    /// cJoinType              ANSI string    RW  "1" inner, "2" full outer, "3" right outer, "4" left outer.
    ///
    /// Its columns are read from the query's connection once, as rpSQLField objects.
    /// </remarks>
    public class rpSQLTable : rpRDDTable
    {
        /// <summary>
        /// The owner of this table; it supplies the connection and the add, delete and rebuild
        /// operations that the menu entries call.
        /// </summary>
        public rpSQLQuery oSQLQuery;
        public string cAlias;
        /// <summary>
        /// Comma-separated operators, one per column pair of the join; AutoSelectRelation always
        /// sets a single "=".
        /// </summary>
        public string cRelOp;
        /// <summary>
        /// Cached columns as rpSQLField objects. _ReadColumns fills it only while it is empty, so a
        /// table's columns are read once.
        /// </summary>
        protected __Array aFields;

        /// <summary>
        /// The first argument must be the owning rpSQLQuery. The base gets its data source, empty
        /// driver and table names, and the parent, or NIL when only one argument is passed. The
        /// join type starts as inner.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oSQLQuery", "oParent" })]
        public rpSQLTable(params __Usual[] args)
            : base(((rpSQLQuery)__Usual.ToObject(args[0])).oDataSource, "", "", args.Length >= 2 ? args[1] : __Usual._NIL)
        {
            oSQLQuery = (rpSQLQuery)__Usual.ToObject(args[0]);
            cAlias = "";
            cRelOp = "";
            cJoinType = SqlFunctions.JOIN_INNER;
            aFields = new __Array();
        }

        /// <summary>
        /// Reads the table's columns from the query's connection into aFields, once it is connected.
        /// </summary>
        protected virtual bool _ReadColumns()
        {
            rpSQLListColumns oColumns;
            rpSQLField oFld;
            string cColumn;
            uint nPos;
            __Usual cOwner;
            int nType;
            int nLength;

            // After an earlier read this returns true at once. With nothing read and no connection
            // it returns false. An empty result leaves aFields empty, so the next call queries
            // again.
            if (RT.ALen(aFields) != 0u || !oSQLQuery.Connected)
            {
                return RT.ALen(aFields) != 0u;
            }
            cOwner = __Usual._NIL;
            // The owner is everything before the last dot: "dbo.orders" gives nPos 4, owner "dbo"
            // and table "orders". With no dot, nPos is 0, the owner stays NIL and the whole name
            // is the table.
            if ((nPos = Core.RAt(".", cTable)) != 0u)
            {
                cOwner = Core.Left(cTable, nPos - 1u);
            }
            oColumns = new rpSQLListColumns(oSQLQuery.oConnection);
            oColumns.NullAsDefault = true;
            // As this loop reads the catalog rows, position 4 is the column name, 5 its type, 7
            // its length and 9 its decimals.
            if (oColumns.Execute(__Usual._NIL, cOwner, Core.SubStr2(cTable, nPos + 1u), __Usual._NIL))
            {
                while (!oColumns.Eof)
                {
                    cColumn = Core.AllTrim((string)oColumns.FieldGet(4u));
                    // A field's cAbsName is the table's cAbsName, a dot and the column in proper
                    // case: "Orders" and "CUSTID" give "Orders.Custid".
                    oFld = new rpSQLField(this, cColumn, cAbsName + "." + Core.Proper(cColumn));
                    nType = (int)oColumns.FieldGet(5u);
                    nLength = (int)oColumns.FieldGet(7u);
                    oFld.nODBCType = (short)nType;
                    oFld.nDecimals = (int)oColumns.FieldGet(9u);
                    // The buffer lengths BindColumns gives a user column of the same type.
                    if (nLength > 32767 || nLength <= 0)
                    {
                        // Unknown or oversized lengths are capped first, so 0 or 100000 becomes
                        // 32767. The type groups below then override that value, and any other
                        // type keeps its capped reported length, so 50 stays 50.
                        nLength = 32767;
                    }
                    if (nType == 3 || nType == 2 || nType == 6 || nType == 7 || nType == 8 || nType == -5)
                    {
                        nLength = 26;
                    }
                    else if (nType == -6 || nType == 5 || nType == 4)
                    {
                        nLength = 4;
                    }
                    else if (nType == 9)
                    {
                        nLength = 11;
                    }
                    else if (nType == 10 || nType == 11)
                    {
                        nLength = 26;
                    }
                    oFld.nLength = nLength;
                    RT.AAdd(aFields, oFld);
                    oColumns.Skip(1);
                }
            }
            // Close runs whether Execute succeeded or not, and the result is true only when at
            // least one column was found.
            oColumns.Close();
            return RT.ALen(aFields) != 0u;
        }

        /// <summary>
        /// Appends this table's cached rpSQLField objects to aList, reading them first if needed.
        /// It returns true even when none could be read, and adds nothing while lRejectAddInfo2List
        /// is set.
        /// </summary>
        public override bool AddFields2List(__Array aList)
        {
            uint nFlds;
            if (lRejectAddInfo2List)
            {
                return true;
            }
            _ReadColumns();
            nFlds = RT.ALen(aFields);
            for (uint x = 1u; x <= nFlds; x++)
            {
                RT.AAdd(aList, aFields[(int)x - 1]);
            }
            return true;
        }

        /// <summary>Adds the upper-case names of the table and its joined tables to aNames.</summary>
        public virtual bool AllAddName2List(__Array aNames)
        {
            uint nChildren;
            rpSQLTable oChild;
            RT.AAdd(aNames, Core.Upper(cAbsName));
            // Children are visited depth-first after the table itself, so Orders joined to Items
            // joined to Parts yields ORDERS, ITEMS, PARTS. Every child must be an rpSQLTable.
            nChildren = RT.ALen(aChildTables);
            for (uint x = 1u; x <= nChildren; x++)
            {
                oChild = (rpSQLTable)__Usual.ToObject(aChildTables[(int)x - 1]);
                oChild.AllAddName2List(aNames);
            }
            return true;
        }

        /// <summary>
        /// Joins the table to its parent on the first column both have, compared without case, with
        /// "=". With none in common the first columns are joined and false is returned.
        /// </summary>
        public override bool AutoSelectRelation()
        {
            __Array aParentFlds;
            __Array aChildFlds;
            rpSQLField oFld;
            rpSQLField oParentFld;
            uint nParentPrefix;
            uint nPrefix;

            // The root table has nothing to join to, so it reports success and changes nothing.
            if (oParent == null)
            {
                return true;
            }
            aParentFlds = new __Array();
            aChildFlds = new __Array();
            oParent.AddFields2List(aParentFlds);
            AddFields2List(aChildFlds);
            // With no columns on either side, the join expressions are left as they were.
            if (RT.ALen(aParentFlds) == 0u || RT.ALen(aChildFlds) == 0u)
            {
                return false;
            }
            // Each prefix covers the table name and its dot. For "Orders" it is 7, so the label
            // starts at 8: "Orders.Custid" gives "Custid" and cParentExp becomes "CUSTID;Custid".
            nParentPrefix = Core.SLen(oParent.cAbsName) + 1u;
            nPrefix = Core.SLen(cAbsName) + 1u;
            // Child columns drive the outer loop, so the first child column with any match wins.
            // For example, child ID, CUSTID against parent CUSTID, ID joins on ID.
            foreach (__Usual uFld in aChildFlds)
            {
                oFld = (rpSQLField)__Usual.ToObject(uFld);
                foreach (__Usual uParentFld in aParentFlds)
                {
                    oParentFld = (rpSQLField)__Usual.ToObject(uParentFld);
                    if (Core.Upper(oParentFld.cName) == Core.Upper(oFld.cName))
                    {
                        cParentExp = oParentFld.cName + ";" + Core.SubStr2(oParentFld.cAbsName, nParentPrefix + 1u);
                        cRelationExp = oFld.cName + ";" + Core.SubStr2(oFld.cAbsName, nPrefix + 1u);
                        cRelOp = "=";
                        return true;
                    }
                }
            }
            // With no common name, the first column of each side is joined anyway, and the false
            // result reports that no match was found.
            oParentFld = (rpSQLField)__Usual.ToObject(aParentFlds[0]);
            oFld = (rpSQLField)__Usual.ToObject(aChildFlds[0]);
            cParentExp = oParentFld.cName + ";" + Core.SubStr2(oParentFld.cAbsName, nParentPrefix + 1u);
            cRelationExp = oFld.cName + ";" + Core.SubStr2(oFld.cAbsName, nPrefix + 1u);
            cRelOp = "=";
            return false;
        }

        public override bool ExportCfg(rpFileIO oFileIO)
        {
            string cData;
            uint nChildren;
            rpSQLTable oChild;

            cData = "rpSQLTable";
            oFileIO.Write(RT.Str(Core.SLen(cData), 5, 0));
            oFileIO.Write(cData);
            // ImportCfg reads the values in this same order, so changing the order on one side
            // alone shifts every later value.
            cData = cTable + "\u0001";
            cData += cAbsName + "\u0001";
            cData += cOrgName + "\u0001";
            cData += cAlias + "\u0001";
            cData += cRelationExp + "\u0001";
            cData += cParentExp + "\u0001";
            cData += cRelOp + "\u0001";
            cData += cJoinType + "\u0001";
            oFileIO.Write("01");
            oFileIO.Write(RT.Str(Core.SLen(cData), 10, 0));
            oFileIO.Write(cData);
            nChildren = RT.ALen(aChildTables);
            oFileIO.Write(RT.Str(nChildren, 5, 0));
            for (uint x = 1u; x <= nChildren; x++)
            {
                oChild = (rpSQLTable)__Usual.ToObject(aChildTables[(int)x - 1]);
                oChild.ExportCfg(oFileIO);
            }
            return true;
        }

        /// <summary>Reads what ExportCfg wrote after the class name; the joined tables are created by their class names.</summary>
        public override bool ImportCfg(rpFileIO oFileIO)
        {
            uint nLen;
            uint nChildren;
            string cData;
            rpSQLTable oChild;

            // The class-name header has already been read by the caller, as the child loop below
            // shows, so reading starts at the two-character tag, which is skipped.
            oFileIO.Read(2);
            nLen = (uint)RT.Val(oFileIO.Read(10));
            cData = oFileIO.Read((int)nLen);
            RddFunctions.TokenInit(ref cData, "\u0001", false);
            cTable = RddFunctions.TokenNext(ref cData);
            cAbsName = RddFunctions.TokenNext(ref cData);
            cOrgName = RddFunctions.TokenNext(ref cData);
            cAlias = RddFunctions.TokenNext(ref cData);
            cRelationExp = RddFunctions.TokenNext(ref cData);
            cParentExp = RddFunctions.TokenNext(ref cData);
            cRelOp = RddFunctions.TokenNext(ref cData);
            cJoinType = RddFunctions.TokenNext(ref cData);
            nChildren = (uint)RT.Val(oFileIO.Read(5));
            for (uint x = 1u; x <= nChildren; x++)
            {
                // The child's class is "ReportPro3." followed by the name read here. The new
                // instance gets the query and this table as its query and parent, then reads its
                // own data.
                nLen = (uint)RT.Val(oFileIO.Read(5));
                cData = oFileIO.Read((int)nLen);
                oChild = (rpSQLTable)RT.CreateInstance(RT.String2Symbol("ReportPro3." + cData), new __Usual((object)oSQLQuery), new __Usual((object)this));
                oChild.ImportCfg(oFileIO);
                RT.AAdd(aChildTables, new __Usual((object)oChild));
            }
            return true;
        }

        /// <summary>Adds a table joined to this one.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public virtual __Usual Menu_AddSQLTable(params __Usual[] args)
        {
            int nArgs = args != null ? args.Length : 0;
            __Usual oWindow = nArgs >= 1 ? args[0] : __Usual._NIL;
            __Usual aNames = nArgs >= 2 ? args[1] : __Usual._NIL;
            // This table is passed as the new table's parent, with empty driver and table names.
            oSQLQuery.AddSQLTable((cWindow)__Usual.ToObject(oWindow), this, "", "", (__Array)aNames);
            return __Usual._NIL;
        }

        /// <summary>
        /// Asks the owning query to remove this table, passing the window and the name list
        /// through.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public virtual __Usual Menu_DeleteSQLTable(params __Usual[] args)
        {
            int nArgs = args != null ? args.Length : 0;
            __Usual oWindow = nArgs >= 1 ? args[0] : __Usual._NIL;
            __Usual aNames = nArgs >= 2 ? args[1] : __Usual._NIL;
            oSQLQuery.DeleteSQLTable((cWindow)__Usual.ToObject(oWindow), this, (__Array)aNames);
            return __Usual._NIL;
        }

        /// <summary>Opens the join editor on the table and its parent, and rebuilds the query's FROM and WHERE.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public override void Menu_SetRelationship(params __Usual[] args)
        {
            int nArgs = args != null ? args.Length : 0;
            __Usual oWindow = nArgs >= 1 ? args[0] : __Usual._NIL;
            rpSQLRelationshipDlg oRel;

            oRel = new rpSQLRelationshipDlg(oWindow);
            // The parent is cast to rpSQLTable; the menu offers this entry only when a parent
            // exists. When InitParams returns false, nothing changes.
            if (oRel.InitParams((rpSQLTable)oParent, this))
            {
                cParentExp = oRel.ParentRelationExpression;
                cRelationExp = oRel.ChildRelationExpression;
                cRelOp = oRel.RelationOperators;
                cJoinType = oRel.RelationType;
                // The query's statement is rebuilt only after all four join values are set.
                oSQLQuery.UpdateSQLStatement();
            }
        }

        /// <summary>
        /// Picks the table on the query's connection (in the table picker when none is given),
        /// names it in aNames and reads its columns.
        /// </summary>
        public override bool SelectSource(cWindow oWindow, string cDriver, string cTable, string cName, __Array aNames)
        {
            rpSQLTablesDlg oDlg;
            uint nPos;

            // With no table given, the picker chooses one. False is returned, with nothing
            // changed, when the picker cannot start or no table is picked.
            if (RT.Empty(cTable))
            {
                oDlg = new rpSQLTablesDlg(oWindow);
                if (!oDlg.InitParams(oSQLQuery.oConnection))
                {
                    return false;
                }
                cTable = oDlg.Table;
                cName = oDlg.TableName;
                if (RT.Empty(cTable))
                {
                    return false;
                }
            }
            if (RT.Empty(cName))
            {
                // Without a name, the part after the last dot is used, so "dbo.orders" gives
                // "orders".
                nPos = Core.RAt(".", cTable);
                cName = Core.SubStr2(cTable, nPos + 1u);
            }
            this.cDriver = cDriver;
            this.cTable = cTable;
            cOrgName = cName;
            // cAbsName is what AddEntityName returns for this name against aNames, while cOrgName
            // keeps the name as given.
            cAbsName = RddFunctions.AddEntityName(aNames, cName);
            return _ReadColumns();
        }

        /// <summary>
        /// Each entry holds the language string for its text, this table as the target, a toolbar
        /// symbol and false.
        /// </summary>
        private __Array GetMenuOptions()
        {
            __Array aMenu;
            aMenu = new __Array();
            RT.AAdd(aMenu, new __Array(new __Usual[] { RddFunctions.rpLangString(4899u), new __Usual((object)this), ToolbarSymbols._menu_addsqltable, false }));
            if (oParent != null)
            {
                // The relationship entry appears only when there is a parent to join to.
                RT.AAdd(aMenu, new __Array(new __Usual[] { RddFunctions.rpLangString(4776u), new __Usual((object)this), ToolbarSymbols._menu_setrelationship, false }));
            }
            // A NIL entry sits between the add and relationship entries and the delete entry.
            RT.AAdd(aMenu, __Usual._NIL);
            RT.AAdd(aMenu, new __Array(new __Usual[] { RddFunctions.rpLangString(4774u), new __Usual((object)this), ToolbarSymbols._menu_deletesqltable, false }));
            return aMenu;
        }

        public override __Array MenuOptions => GetMenuOptions();
    }
}
