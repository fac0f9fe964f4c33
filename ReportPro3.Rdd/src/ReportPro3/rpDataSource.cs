/*
 * Serves as a report section's data source. It owns a tree of RDD tables rooted at oPrimary, a
 * filter expression compiled into a code block, and a list of sort orders, and it gives the report
 * engine a record cursor (GoTop, SkipNext, SkipPrior with BOF/EOF flags) to walk while printing.
 * PrepareData first asks the primary table for an index-based sort. If that comes back empty while
 * a sort is configured, CreateForeignSort copies each filtered row's record numbers and sort
 * values into a temporary DBFCDX table, and the cursor then walks that table and repositions the
 * source tables through ForeignPos. Successful table additions and deletions finish with
 * RebuildTableList, and ExportCfg/ImportCfg round-trip the settings in a length-prefixed text
 * format.
 */
using Classmate;
using XSharp;
using XSharp.Internal;
using Core = XSharp.Core.Functions;
using Functions = ReportPro3_Rdd.Functions;
using RT = XSharp.RT.Functions;

namespace ReportPro3
{
    /// <summary>
    /// The BOF/EOF flags are shared cursor state. GoTop, SkipNext, SkipPrior, PrepareData and
    /// RefreshDataOnTrigger set them, and callers such as CreateForeignSort loop on EOF.
    /// </summary>
    public class rpDataSource : rpBaseDataSourceItem
    {
        /// <summary>
        /// Owning section. FilterExpression and InitExpressions compile the filter through its
        /// ExpBlk, and SetFilter takes the table, field and variable lists for the expression
        /// dialog from it. Close sets it to null.
        /// </summary>
        public rpBaseSection oSection;

        /// <summary>
        /// Root of the table tree. Child tables hang off each table's aChildTables, and a null
        /// value means no source has been chosen yet.
        /// </summary>
        public rpRDDTable oPrimary;

        /// <summary>
        /// Flat list of every table in the tree. RebuildTableList rebuilds it from oPrimary, and
        /// CreateForeignSort stores one record-number column per entry.
        /// </summary>
        public __Array aTables;

        /// <summary>
        /// Flat list of the fields of all tables, rebuilt together with aTables. FindSortField
        /// resolves sort-order names against it.
        /// </summary>
        public __Array FieldList;

        /// <summary>
        /// Ordered rpSortOrder objects, each holding a name and a descending flag. Index 0 is the
        /// most significant key.
        /// </summary>
        public __Array aSortOrder;

        /// <summary>
        /// Passed to BuildOptimizedSort, PrepareData, RefreshDataOnTrigger and rpCreateBinaryIndex
        /// so that the sort can keep only unique keys.
        /// </summary>
        public bool lUniqueSort;

        /// <summary>
        /// Source text of the filter. It is kept even when compiling it fails, in which case
        /// bFilterBlk falls back to an always-true block.
        /// </summary>
        public string cFilterExp;

        /// <summary>
        /// Compiled filter that GoTop and SkipNext evaluate at each record to decide whether to
        /// stop there. It is never left unset: the constructor, the FilterExpression setter and
        /// InitExpressions all start from {|| TRUE}.
        /// </summary>
        public __Usual bFilterBlk;

        public bool EOF;

        public bool BOF;

        /// <summary>
        /// Temporary sort table built by CreateForeignSort. While it is non-null, navigation moves
        /// through it instead of oPrimary. PrepareData, RefreshDataOnTrigger and Close delete it
        /// and reset the two fields below.
        /// </summary>
        protected rpRDDTable oForeign;
        /// <summary>
        /// Tables whose record numbers fill the first nForeign columns of oForeign, in column
        /// order. ForeignPos reads column i and moves entry i-1 to that record.
        /// </summary>
        protected __Array aForeign;
        protected uint nForeign;

        public string cDataDict;

        public override string AbstractName
        {
            get
            {
                return Functions.rpLangString(4933u);
            }
        }

        /// <summary>
        /// Holds zero or one element, because only the primary table is exposed as a child. Deeper
        /// tables are reached through the primary's own children.
        /// </summary>
        public override __Array Children
        {
            get
            {
                __Array result;
                if (this.oPrimary == null)
                {
                    result = new __Array(new __Usual[0]);
                }
                else
                {
                    result = new __Array(new __Usual[]
                    {
                        this.oPrimary
                    });
                }
                return result;
            }
        }

        public virtual __Array Fields
        {
            get
            {
                return this.FieldList;
            }
        }

        /// <summary>
        /// The setter does more than store the text. It resets the block to always-true and, only
        /// when a connected primary exists and the text is non-empty, compiles the text through
        /// oSection.ExpBlk.
        /// </summary>
        public virtual string FilterExpression
        {
            get
            {
                return this.cFilterExp;
            }
            set
            {
                string cFilterExp = value;
                Functions.SetReportProErrorSuppression(false);
                Functions.SetReportProState(4132u);
                this.cFilterExp = cFilterExp;
                // The reset happens before any check, so an empty expression or a disconnected
                // primary leaves a filter that accepts every record.
                this.bFilterBlk = (__Usual)new CodeBlock(() => true, "{|| TRUE}");
                if (this.oPrimary != null && this.oPrimary.Connected)
                {
                    if (!RT.Empty(this.cFilterExp))
                    {
                        this.bFilterBlk = this.oSection.ExpBlk(null, 0u, null, 0u, this.cFilterExp);
                        // The compiled block is evaluated once, at the current record, as a trial
                        // run. A NIL block, or a result whose usual type is not 8, is replaced by
                        // the always-true block and reported in an error dialog, while cFilterExp
                        // keeps the rejected text.
                        if (this.bFilterBlk == __Usual._NIL || RT.UsualType(Functions.ExecuteCodeBlock(this.bFilterBlk)) != 8u)
                        {
                            this.bFilterBlk = (__Usual)new CodeBlock(() => true, "{|| TRUE}");
                            XSharp.Error oError = new RpError
                            {
                                Description = Functions.rpLangString(4023u) + this.cFilterExp
                            };
                            Functions.ShowErrorDlg(oError, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each entry is an array of caption, target object, menu symbol and a flag. Without a
        /// primary there is a single add-table entry. Otherwise there are two entries, whose flags
        /// are true when a sort order exists or when a filter expression is set.
        /// </summary>
        public override __Array MenuOptions
        {
            get
            {
                __Array result = __Array.__ArrayNew(new int[]
                {
                    0
                });
                if (this.oPrimary == null)
                {
                    RT.AAdd(result, (__Usual)new __Array(new __Usual[]
                    {
                        Functions.rpLangString(4773u),
                        this,
                        ReportSymbols._menu_addtable,
                        false
                    }));
                }
                else
                {
                    RT.AAdd(result, (__Usual)new __Array(new __Usual[]
                    {
                        Functions.rpLangString(4634u),
                        this,
                        ReportSymbols._menu_setsortorder,
                        RT.ALen(this.aSortOrder) != 0u
                    }));
                    RT.AAdd(result, (__Usual)new __Array(new __Usual[]
                    {
                        Functions.rpLangString(4636u),
                        this,
                        ReportSymbols._menu_setfilter,
                        !RT.Empty(this.cFilterExp)
                    }));
                }
                return result;
            }
        }

        /// <summary>
        /// The getter joins each order as name plus ASC or DESC, separated by commas. For example,
        /// orders NAME ascending and DATE descending give "NAME ASC, DATE DESC".
        /// </summary>
        public virtual string SortOrderText
        {
            get
            {
                string result = "";
                result = "";
                uint nCount = RT.ALen(this.aSortOrder);
                for (uint i = 1u; i <= nCount; i++)
                {
                    rpSortOrder oOrder = (rpSortOrder)__Usual.ToObject(this.aSortOrder[(int)i - 1]);
                    result = result + oOrder.cName + (oOrder.lDescending ? " DESC" : " ASC");
                    if (i < nCount)
                    {
                        result += ", ";
                    }
                }
                return result;
            }
            // The setter is the inverse parse: it splits on commas, upper-cases and trims each
            // token, and treats a word after the first space as the direction. The result replaces
            // aSortOrder completely.
            set
            {
                string cValue = value;
                string cStr = "";
                string cTag = "";
                __Array aOrder = __Array.__ArrayNew(new int[]
                {
                    0
                });
                cStr = Core.SClone(cValue);
                Functions.TokenInit(ref cStr, ",", false);
                // The loop ends at the first token that trims to empty, so nothing after such a
                // token is read.
                while (!RT.Empty(cTag = Core.Upper(Core.AllTrim(Functions.TokenNext(ref cStr)))))
                {
                    bool lDescending = false;
                    uint nPos = Core.At(" ", cTag);
                    if (nPos != 0u)
                    {
                        // For "DATE DESC", nPos is 5 and the length is 9, so Right takes 4
                        // characters, giving "DESC". Left(cTag, 4) leaves "DATE". Any suffix other
                        // than DESC, including ASC or a typo, gives ascending.
                        lDescending = (Core.AllTrim(Core.Right(cTag, Core.SLen(cTag) - nPos)) == "DESC");
                        cTag = Core.AllTrim(Core.Left(cTag, nPos - 1u));
                    }
                    if (!RT.Empty(cTag))
                    {
                        RT.AAdd(aOrder, (__Usual)new rpSortOrder(new __Usual[]
                        {
                            cTag,
                            lDescending
                        }));
                    }
                }
                this.aSortOrder = aOrder;
            }
        }

        public virtual bool SortOrderUnique
        {
            get
            {
                return this.lUniqueSort;
            }
            set
            {
                bool lValue = value;
                this.lUniqueSort = lValue;
            }
        }

        /// <summary>
        /// Builds three carriage-return separated lines: a fixed heading, the sort names joined
        /// with " + " (no direction shown), and the filter text.
        /// </summary>
        public override string StatusInfo
        {
            get
            {
                string str = "";
                str = Functions.rpLangString(4704u) + Functions.rpLangString(4847u) + "\r";
                str += Functions.rpLangString(4639u);
                uint nCount = RT.ALen(this.aSortOrder);
                for (uint i = 1u; i <= nCount; i++)
                {
                    if (i > 1u)
                    {
                        str += " + ";
                    }
                    rpSortOrder oOrder = (rpSortOrder)__Usual.ToObject(this.aSortOrder[(int)i - 1]);
                    str += oOrder.cName;
                }
                str = str + "\r" + Functions.rpLangString(4638u) + this.cFilterExp;
                return str;
            }
        }

        /// <summary>
        /// Returns a new array holding the cAbsName of each entry in aTables, in tree-flattening
        /// order.
        /// </summary>
        public virtual __Array TableNames
        {
            get
            {
                __Array result = __Array.__ArrayNew(new int[]
                {
                    0
                });
                uint nCount = RT.ALen(this.aTables);
                for (uint i = 1u; i <= nCount; i++)
                {
                    rpRDDTable oTable = (rpRDDTable)__Usual.ToObject(this.aTables[(int)i - 1]);
                    RT.AAdd(result, oTable.cAbsName);
                }
                return result;
            }
        }

        public virtual __Array Tables
        {
            get
            {
                return this.aTables;
            }
        }

        /// <summary>
        /// Clipper-style constructor. A missing argument becomes NIL, so calling it with no
        /// arguments leaves oSection null and cDataDict empty.
        /// </summary>
        [ClipperCallingConvention(new string[] { "oSection", "cDataDictionary" })]
        public rpDataSource(params __Usual[] args)
        {
            this.aTables = __Array.__ArrayNew(new int[]
            {
                0
            });
            this.FieldList = __Array.__ArrayNew(new int[]
            {
                0
            });
            this.aSortOrder = __Array.__ArrayNew(new int[]
            {
                0
            });
            // These null checks run before any argument is read, so both string fields start as ""
            // rather than null.
            string text = this.cFilterExp;
            if (text == null)
            {
                text = "";
            }
            this.cFilterExp = text;
            text = this.cDataDict;
            if (text == null)
            {
                text = "";
            }
            this.cDataDict = text;
            int nArgs = (args != null) ? args.Length : 0;
            __Usual uSection;
            if (nArgs < 1)
            {
                uSection = __Usual._NIL;
            }
            else
            {
                uSection = args[0];
            }
            __Usual uDataDictionary;
            if (nArgs < 2)
            {
                uDataDictionary = __Usual._NIL;
            }
            else
            {
                uDataDictionary = args[1];
            }
            this.oSection = (rpBaseSection)__Usual.ToObject(uSection);
            this.bFilterBlk = (__Usual)new CodeBlock(() => true, "{|| TRUE}");
            // Both flags start as true, so a cursor that was never positioned reads as empty until
            // PrepareData or GoTop runs.
            this.BOF = true;
            this.EOF = true;
            // Only a non-empty string selects a data dictionary. Any other value leaves cDataDict
            // as "", and AddTable then takes the driver-dialog path.
            if (RT.IsString(uDataDictionary) && !RT.Empty(uDataDictionary))
            {
                this.cDataDict = (string)uDataDictionary;
            }
            else
            {
                this.cDataDict = "";
            }
        }

        /// <summary>
        /// Lets the user choose a driver, or a data-dictionary table, through a dialog. It then
        /// instantiates the matching table class by name, lets the table pick its source, and
        /// attaches it either as the new root (oParent null) or as a child of oParent. It returns
        /// null if a dialog is cancelled, the class cannot be created, or SelectSource fails.
        /// </summary>
        public virtual rpRDDTable AddTable(cWindow oWindow, string cDriver, rpRDDTable oParent, __Array aNames)
        {
            rpRDDTable oTable = null;
            string cClassName;
            string cTable;
            string cTableName;
            // An empty cDataDict means table and table name are left blank for the driver dialog
            // path. Only the dictionary dialog supplies them up front.
            if (this.cDataDict == "")
            {
                rpDBDriverDlg oDriverDlg = new rpDBDriverDlg((__Usual)oWindow);
                if (!oDriverDlg.InitParams(cDriver, null))
                {
                    return null;
                }
                cClassName = oDriverDlg.ClassName;
                cDriver = oDriverDlg.Driver;
                cTable = "";
                cTableName = "";
            }
            else
            {
                rpDDTableSelectDlg oSelectDlg = new rpDDTableSelectDlg((__Usual)oWindow);
                if (!oSelectDlg.InitParams(this.cDataDict, "", ""))
                {
                    return null;
                }
                cClassName = oSelectDlg.ClassName;
                cDriver = oSelectDlg.Driver;
                cTable = oSelectDlg.Table;
                cTableName = oSelectDlg.TableName;
            }
            // The class DLL has to be loaded before CreateInstance can resolve the symbol
            // "ReportPro3." plus the class name.
            Functions.LoadDataSourceClassDLL(cClassName);
            // The error-trap count is raised only around the dynamic creation. A failure there is
            // caught and shown, leaving oTable null so that the method falls through to return
            // null.
            Functions.IncErrorTrapCount();
            try
            {
                oTable = (rpRDDTable)RT.CreateInstance(RT.String2Symbol("ReportPro3." + cClassName), this, "", "", oParent);
            }
            catch
            {
                XSharp.Error oError = new RpError
                {
                    Description = Functions.rpLangString(4035u) + cClassName
                };
                Functions.ShowErrorDlg(oError, true);
            }
            Functions.DecErrorTrapCount();
            if (oTable != null && oTable.SelectSource(oWindow, cDriver, cTable, cTableName, aNames))
            {
                if (oParent == null)
                {
                    // A new root replaces the old one, so the previous primary and its subtree are
                    // closed first.
                    if (this.oPrimary != null)
                    {
                        this.oPrimary.Close(aNames, true);
                    }
                    this.oPrimary = oTable;
                }
                else
                {
                    RT.AAdd(oParent.aChildTables, oTable);
                }
                // The flat lists are rebuilt before AutoSelectRelation runs, so the new table
                // already appears in aTables and FieldList by then.
                this.RebuildTableList();
                oTable.AutoSelectRelation();
                return oTable;
            }
            return null;
        }

        /// <summary>
        /// Tears down all state: it deletes the temporary sort table, closes the table tree, drops
        /// the section and primary references, and truncates the three arrays in place. It always
        /// returns true.
        /// </summary>
        public virtual bool Close(__Array aNames)
        {
            if (this.oForeign != null)
            {
                this.oForeign.DeleteTable();
                this.oForeign = null;
                this.aForeign = null;
                this.nForeign = 0u;
            }
            if (this.oPrimary != null)
            {
                this.oPrimary.Close(aNames, true);
            }
            this.oSection = null;
            this.oPrimary = null;
            RT.ASize(this.aTables, 0u);
            RT.ASize(this.FieldList, 0u);
            RT.ASize(this.aSortOrder, 0u);
            return true;
        }

        /// <summary>
        /// Delegates to the primary table tree and then rebuilds the flat lists whether or not that
        /// succeeded. With no primary it returns true and leaves both lists empty.
        /// </summary>
        public virtual bool Connect2Source(cWindow oWindow, string cDataPath, string cRptPath, __Array aNames)
        {
            bool result = true;
            Functions.SetReportProState(4106u);
            if (this.oPrimary != null)
            {
                result = this.oPrimary.Connect2Source(oWindow, cDataPath, cRptPath, aNames);
            }
            this.RebuildTableList();
            return result;
        }

        /// <summary>
        /// Fallback sort for when the primary cannot build an index order. It walks the filtered
        /// cursor once and writes one row per record into a new temporary DBFCDX table. Each row
        /// holds one numeric record-number column per table (Table1..TableN) followed by one column
        /// per resolvable sort field (Sort1..), and an index on the sort columns then orders the
        /// rows. On success it stores the table in oForeign so that navigation follows it.
        /// </summary>
        public virtual bool CreateForeignSort(cPrinter oPrinter)
        {
            string cAlias = "";
            string cFieldName = "";
            __Array aStruct = __Array.__ArrayNew(new int[]
            {
                0
            });
            __Array aForeignTables = __Array.__ArrayNew(new int[]
            {
                0
            });
            __Array aSortFields = __Array.__ArrayNew(new int[]
            {
                0
            });
            Functions.SetReportProState(4283u);
            uint nCount = RT.ALen(this.aTables);
            for (uint i = 1u; i <= nCount; i++)
            {
                rpRDDTable oTable = (rpRDDTable)__Usual.ToObject(this.aTables[(int)i - 1]);
                // The record number stored is the one from each table's ResultSetTable, which is
                // the table that ForeignPos will later reposition.
                oTable = oTable.ResultSetTable;
                cAlias = "Table" + Classmate_Function.Functions.Int2Str((int)i);
                if (RT.AScan(aStruct, (__Usual)new CodeBlock2(x => (__Usual)(((IIndexer)x)[0] == (__Usual)cAlias), "{|x| x[1]==cAlias}")) == 0u)
                {
                    RT.AAdd(aStruct, (__Usual)new __Array(new __Usual[]
                    {
                        cAlias,
                        "N",
                        10,
                        0
                    }));
                    RT.AAdd(aForeignTables, oTable);
                }
            }
            string cKey = "";
            // When any order is descending, each key part is wrapped as _rpSKA(...) or
            // _rpSKD(...). For example, NAME ascending plus DATE descending gives
            // "_rpSKA(x1)+_rpSKD(x2)"; with no descending order it is just "x1+x2". Here x stands
            // for the xFld2String text of each column.
            bool lHasDescending = Functions.HasDescendingSort(this.aSortOrder);
            nCount = RT.ALen(this.aSortOrder);
            for (uint i = 1u; i <= nCount; i++)
            {
                rpSortOrder oOrder = (rpSortOrder)__Usual.ToObject(this.aSortOrder[(int)i - 1]);
                // Sort orders whose name FindSortField cannot match are skipped, so they add
                // neither a column nor a key part.
                rpRDDField oField = (rpRDDField)Functions.FindSortField(oOrder, this.FieldList);
                if (oField != null)
                {
                    cFieldName = "Sort" + Classmate_Function.Functions.Int2Str((int)i);
                    string fieldType = oField.FieldType;
                    int nLength = oField.FieldLength;
                    int nDecimals = oField.FieldDecimals;
                    __Array aField = new __Array(new __Usual[]
                    {
                        cFieldName,
                        fieldType,
                        nLength,
                        nDecimals
                    });
                    RT.AAdd(aStruct, (__Usual)aField);
                    RT.AAdd(aSortFields, oField);
                    if (lHasDescending)
                    {
                        cKey = cKey + "_rpSK" + (oOrder.lDescending ? "D" : "A");
                        cKey = cKey + "(" + Functions.xFld2String((string)aField[0], (string)aField[1], (ushort)aField[2], (ushort)aField[3]) + ")";
                    }
                    else
                    {
                        cKey += Functions.xFld2String((string)aField[0], (string)aField[1], (ushort)aField[2], (ushort)aField[3]);
                    }
                    cKey += "+";
                }
            }
            // Strips the trailing "+" added after the last part. An empty key means no sort field
            // resolved, and that is raised as an error instead of creating an unsorted table.
            if (Core.SLen(cKey) != 0u)
            {
                cKey = Core.AllTrim(Core.Left(cKey, Core.SLen(cKey) - 1u));
            }
            else
            {
                XSharp.Error oError = new RpError
                {
                    Description = Functions.rpLangString(4145u)
                };
                throw new WrappedException(oError);
            }
            // Opening the new table changes the selected work area, so the current selection is
            // saved here and restored once the index is set up.
            int nSelect = (int)RT.VoDbGetSelect();
            rpRDDTable oSortTable = new rpRDDTable(new __Usual[]
            {
                this,
                "DBFCDX",
                Functions.TempFile("DBF"),
                (rpRDDTable)null
            });
            RT.DbCreate(oSortTable.cTable, aStruct, "DBFCDX");
            oSortTable.Use(__Usual._NIL, __Usual._NIL, false, false, false);
            oSortTable.cTempNtx = Functions.TempFile((string)RT.DbOrderInfo(8));
            // The index is created for unique keys when lUniqueSort is set. Its return value
            // decides whether the dictionary and ANSI settings are switched off while rows are
            // written.
            oSortTable.lBinCollation = Functions.rpCreateBinaryIndex(oSortTable.nArea, oSortTable.cTempNtx, cKey, this.lUniqueSort);
            oSortTable.SetIndexTag(Classmate_Function.Functions.cmParseWoExt(oSortTable.cTempNtx), oSortTable.cTempNtx);
            RT.VoDbSetSelect(nSelect);
            int nYield = 0;
            uint nTables = RT.ALen(aForeignTables);
            uint nFields = RT.ALen(aSortFields);
            bool lDict = Core._SetDict();
            bool lAnsi = Core.SetAnsi();
            // This calls GoTop and SkipNext while oForeign is still null (both internal callers
            // clear it first), so the rows walked come from oPrimary with the filter applied. The
            // sort table therefore holds only records that pass the filter.
            this.GoTop(oPrinter);
            while (!this.EOF)
            {
                if (oSortTable.lBinCollation)
                {
                    Core._SetDict(false);
                    Core.SetAnsi(false);
                }
                // Only the append and each FieldPut run in the sort table's work area. Values are
                // read from the source tables (FieldGet(0), oField.Value) outside that push/pop.
                RT.__pushWorkarea((__Usual)oSortTable.nArea);
                RT.VoDbAppend(true);
                RT.__popWorkarea();
                for (uint i = 1u; i <= nTables; i++)
                {
                    rpRDDTable oTable = (rpRDDTable)__Usual.ToObject(aForeignTables[(int)i - 1]);
                    RT.__pushWorkarea((__Usual)oSortTable.nArea);
                    // Columns 1..nTables receive each table's FieldGet(0), and ForeignPos later
                    // passes that value to GoTo.
                    RT.VoDbFieldPut(i, oTable.FieldGet(0));
                    RT.__popWorkarea();
                }
                for (uint i = 1u; i <= nFields; i++)
                {
                    rpRDDField oField = (rpRDDField)__Usual.ToObject(aSortFields[(int)i - 1]);
                    RT.__pushWorkarea((__Usual)oSortTable.nArea);
                    // Sort values go into the columns right after the record-number columns, in
                    // the same order as aSortFields.
                    RT.VoDbFieldPut(nTables + i, oField.Value);
                    RT.__popWorkarea();
                }
                if (oSortTable.lBinCollation)
                {
                    Core._SetDict(lDict);
                    Core.SetAnsi(lAnsi);
                }
                this.SkipNext(oPrinter);
                // Checks for a user cancel every nYieldRate+1 records. A cancel aborts by throwing
                // a WrappedException of NIL, which leaves oForeign unassigned.
                if (++nYield > Functions.nYieldRate)
                {
                    if (oPrinter.Quit)
                    {
                        throw new WrappedException(__Usual.ToObject(__Usual._NIL));
                    }
                    nYield = 0;
                }
            }
            this.oForeign = oSortTable;
            this.aForeign = aForeignTables;
            this.nForeign = nTables;
            return true;
        }

        /// <summary>
        /// Asks for confirmation first and returns false if the user declines. Removing the root
        /// clears oPrimary; removing a child drops it from its parent's aChildTables. Either way
        /// the table is closed, the flat lists are rebuilt and a config dialog is told about the
        /// change.
        /// </summary>
        public virtual bool DeleteItem(cWindow oWindow, rpRDDTable oTable, __Array aNames)
        {
            if (!Functions.YesNo((__Usual)oWindow, Functions.rpLangString(4631u), Functions.rpLangString(4632u) + oTable.cAbsName + Functions.rpLangString(4633u)))
            {
                return false;
            }
            rpRDDTable oParent = oTable.oParent;
            if (oParent == null)
            {
                this.oPrimary = null;
                oTable.Close(aNames, true);
                this.RebuildTableList();
                if (oWindow is rpBaseSectionCFGDlg)
                {
                    rpBaseSectionCFGDlg oCfgDlg = (rpBaseSectionCFGDlg)oWindow;
                    oCfgDlg.DeleteChild(this.oSection, 0, true);
                }
            }
            else
            {
                // AScan returns a 1-based position, and 0 means the table is not among its
                // parent's children. In that case nothing is removed, but the method still returns
                // true.
                uint nPos = RT.AScan(oParent.aChildTables, oTable);
                if (nPos != 0u)
                {
                    RT.ADel(oParent.aChildTables, nPos);
                    RT.ASize(oParent.aChildTables, RT.ALen(oParent.aChildTables) - 1u);
                    oTable.Close(aNames, true);
                    this.RebuildTableList();
                    if (oWindow is rpBaseSectionCFGDlg)
                    {
                        rpBaseSectionCFGDlg oCfgDlg = (rpBaseSectionCFGDlg)oWindow;
                        // The dialog expects a zero-based index, so for a child found at position
                        // 3, index 2 is passed.
                        oCfgDlg.DeleteChild(oParent, (int)nPos - 1, false);
                    }
                }
            }
            return true;
        }

        public virtual bool ExportCfg(rpFileIO oFileIO, string cClassName = "rpDataSource")
        {
            string value = "";
            Functions.SetReportProState(4107u);
            value = cClassName;
            // RT.Str pads numbers to fixed widths. For example, "rpDataSource" is 12 characters,
            // written as "   12" and then the name.
            oFileIO.Write(RT.Str(Core.SLen(value), 5, 0));
            oFileIO.Write(value);
            oFileIO.Write("02");
            value = this.cFilterExp + "\u0001" + (this.lUniqueSort ? "Y" : "N") + "\u0001";
            oFileIO.Write(RT.Str(Core.SLen(value), 10, 0));
            oFileIO.Write(value);
            uint nCount = RT.ALen(this.aSortOrder);
            oFileIO.Write(RT.Str(nCount, 5, 0));
            for (uint i = 1u; i <= nCount; i++)
            {
                rpSortOrder oOrder = (rpSortOrder)__Usual.ToObject(this.aSortOrder[(int)i - 1]);
                value = oOrder.cName + "\u0001";
                value = value + (oOrder.lDescending ? "Y" : "N") + "\u0001";
                oFileIO.Write(RT.Str(Core.SLen(value), 10, 0));
                oFileIO.Write(value);
            }
            if (this.oPrimary == null)
            {
                oFileIO.Write(RT.Str(0, 5, 0));
            }
            else
            {
                oFileIO.Write(RT.Str(1, 5, 0));
                this.oPrimary.ExportCfg(oFileIO);
            }
            return true;
        }

        public virtual rpRDDTable FindTable(string cName)
        {
            rpRDDTable result;
            if (this.oPrimary == null)
            {
                result = null;
            }
            else
            {
                result = this.oPrimary.FindTable(cName);
            }
            return result;
        }

        /// <summary>
        /// Restores the source tables to the record of the current foreign-sort row. Column i of
        /// that row holds the record number for aForeign entry i-1. With nForeign at 0 the loop
        /// does nothing.
        /// </summary>
        public virtual bool ForeignPos()
        {
            for (uint i = 1u; i <= this.nForeign; i++)
            {
                rpRDDTable oTable = (rpRDDTable)__Usual.ToObject(this.aForeign[(int)i - 1]);
                __Usual uRecNo = default(__Usual);
                RT.__pushWorkarea((__Usual)this.oForeign.nArea);
                RT.VoDbFieldGet(i, ref uRecNo);
                RT.__popWorkarea();
                oTable.GoTo((int)uRecNo);
            }
            return true;
        }

        /// <summary>
        /// Moves to the first record that passes the filter and returns true if one exists. With a
        /// foreign sort it starts from the top of the sort table and repositions the sources;
        /// otherwise it starts from the primary. It returns false with both flags set when there is
        /// no primary.
        /// </summary>
        public virtual bool GoTop(cPrinter oPrinter)
        {
            Functions.SetReportProState(4110u);
            this.BOF = true;
            this.EOF = false;
            if (this.oForeign != null)
            {
                this.oForeign.GoTop();
                this.ForeignPos();
                this.EOF = this.oForeign.EOF;
            }
            else
            {
                if (this.oPrimary == null)
                {
                    this.BOF = true;
                    this.EOF = true;
                    return false;
                }
                this.oPrimary.GoTop();
                this.EOF = this.oPrimary.EOF;
            }
            int nYield = 0;
            // Skips ahead until the filter block accepts a record or the primary runs out. Every
            // nYieldRate+1 skips it checks oPrinter.Quit, and a cancel ends the scan as EOF.
            while (!this.EOF && !(bool)Functions.ExecuteCodeBlock(this.bFilterBlk))
            {
                if (this.oPrimary.SkipNext(false))
                {
                    if (++nYield > Functions.nYieldRate)
                    {
                        if (oPrinter.Quit)
                        {
                            this.EOF = true;
                            break;
                        }
                        nYield = 0;
                    }
                }
                else
                {
                    this.EOF = true;
                    break;
                }
            }
            return !this.EOF;
        }

        /// <summary>
        /// Reads the stream starting at the two-character version field, so the class-name header
        /// written by ExportCfg must already have been read before this is called.
        /// </summary>
        public virtual bool ImportCfg(rpFileIO oFileIO)
        {
            Functions.SetReportProState(4118u);
            uint nVersion = (uint)RT.Val(oFileIO.Read(2));
            uint nLen = (uint)RT.Val(oFileIO.Read(10));
            string text = oFileIO.Read((int)nLen);
            Functions.TokenInit(ref text, "\u0001", false);
            // Versions above 1 store two tokens (filter, unique flag). Version 1 stores four, with
            // the unique flag second of the middle pair, and the other two are read and discarded.
            if (nVersion > 1u)
            {
                this.cFilterExp = Functions.TokenNext(ref text);
                this.lUniqueSort = (Functions.TokenNext(ref text) == "Y");
            }
            else
            {
                this.cFilterExp = Functions.TokenNext(ref text);
                Functions.TokenNext(ref text);
                this.lUniqueSort = (Functions.TokenNext(ref text) == "Y");
                Functions.TokenNext(ref text);
            }
            // Sort orders are replaced, not appended, so importing into an existing instance does
            // not duplicate them.
            RT.ASize(this.aSortOrder, 0u);
            uint nCount = (uint)RT.Val(oFileIO.Read(5));
            for (uint i = 1u; i <= nCount; i++)
            {
                nLen = (uint)RT.Val(oFileIO.Read(10));
                text = oFileIO.Read((int)nLen);
                Functions.TokenInit(ref text, "\u0001", false);
                rpSortOrder oOrder = new rpSortOrder(new __Usual[0]);
                oOrder.cName = Functions.TokenNext(ref text);
                oOrder.lDescending = (Functions.TokenNext(ref text) == "Y");
                RT.AAdd(this.aSortOrder, (__Usual)oOrder);
            }
            // A non-zero flag means a primary follows as a 5-character class-name length and the
            // name. The class is created with no parent and then reads the rest of its own config
            // from the same stream.
            if ((nCount = (uint)RT.Val(oFileIO.Read(5))) != 0u)
            {
                nLen = (uint)RT.Val(oFileIO.Read(5));
                text = oFileIO.Read((int)nLen);
                Functions.LoadDataSourceClassDLL(text);
                rpRDDTable oTable;
                // Unlike AddTable, a failure to create the class here is thrown rather than only
                // shown, so the import stops instead of leaving a partly loaded source.
                try
                {
                    oTable = (rpRDDTable)RT.CreateInstance(RT.String2Symbol("ReportPro3." + text), this, "", "", (rpRDDTable)null);
                }
                catch
                {
                    XSharp.Error oError = new RpError
                    {
                        Description = Functions.rpLangString(4035u) + text
                    };
                    throw new WrappedException(oError);
                }
                this.oPrimary = oTable;
                oTable.ImportCfg(oFileIO);
            }
            return true;
        }

        /// <summary>
        /// Compiles the filter with the section's field and variable arrays and then passes the
        /// same arrays to the primary tree. The filter block resets to always-true first, so with
        /// no primary, or an empty or invalid filter, every record passes. Unlike the
        /// FilterExpression setter, this does not require the primary to be connected.
        /// </summary>
        public virtual bool InitExpressions(rpBaseSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
        {
            Functions.SetReportProState(4132u);
            this.bFilterBlk = (__Usual)new CodeBlock(() => true, "{|| TRUE}");
            if (this.oPrimary == null)
            {
                return true;
            }
            if (!RT.Empty(this.cFilterExp))
            {
                this.bFilterBlk = this.oSection.ExpBlk(aFlds, nFlds, aVars, nVars, this.cFilterExp);
                if (this.bFilterBlk == __Usual._NIL || RT.UsualType(Functions.ExecuteCodeBlock(this.bFilterBlk)) != 8u)
                {
                    this.bFilterBlk = (__Usual)new CodeBlock(() => true, "{|| TRUE}");
                    XSharp.Error oError = new RpError
                    {
                        Description = Functions.rpLangString(4023u) + this.cFilterExp
                    };
                    Functions.ShowErrorDlg(oError, true);
                }
            }
            this.oPrimary.InitExpressions(oSection, aFlds, nFlds, aVars, nVars);
            return true;
        }

        /// <summary>
        /// Menu handler reached through the MenuOptions symbols. It adds a new root table, and when
        /// the window is a section config dialog it shows the table under oSection there.
        /// </summary>
        [ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public virtual __Usual Menu_AddTable(params __Usual[] args)
        {
            int nArgs = (args != null) ? args.Length : 0;
            __Usual oWindow;
            if (nArgs < 1)
            {
                oWindow = __Usual._NIL;
            }
            else
            {
                oWindow = args[0];
            }
            __Usual aNames;
            if (nArgs < 2)
            {
                aNames = __Usual._NIL;
            }
            else
            {
                aNames = args[1];
            }
            rpRDDTable oTable = this.AddTable((cWindow)__Usual.ToObject(oWindow), "", null, (__Array)aNames);
            if (oTable != null && __Usual.ToObject(oWindow) is rpBaseSectionCFGDlg)
            {
                rpBaseSectionCFGDlg oCfgDlg = (rpBaseSectionCFGDlg)__Usual.ToObject(oWindow);
                oCfgDlg.AddChild(this.oSection, oTable, -1, true);
            }
            return __Usual._NIL;
        }

        /// <summary>
        /// Only the first argument is read; an aNames value is accepted but ignored.
        /// </summary>
        [ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public virtual __Usual Menu_SetFilter(params __Usual[] args)
        {
            int nArgs = (args != null) ? args.Length : 0;
            __Usual oWindow;
            if (nArgs < 1)
            {
                oWindow = __Usual._NIL;
            }
            else
            {
                oWindow = args[0];
            }
            this.SetFilter((cWindow)__Usual.ToObject(oWindow));
            return __Usual._NIL;
        }

        [ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
        public virtual __Usual Menu_SetSortOrder(params __Usual[] args)
        {
            int nArgs = (args != null) ? args.Length : 0;
            __Usual oWindow;
            if (nArgs < 1)
            {
                oWindow = __Usual._NIL;
            }
            else
            {
                oWindow = args[0];
            }
            this.SetSortOrder((cWindow)__Usual.ToObject(oWindow));
            return __Usual._NIL;
        }

        /// <summary>
        /// Gets the cursor ready for a print run. Any earlier foreign sort is discarded first. In
        /// sample mode the primary is prepared without an order and the method returns true without
        /// positioning. Otherwise it tries an index-based sort and, if that comes back empty while
        /// orders exist, builds a foreign sort before moving to the first filtered record.
        /// </summary>
        public virtual bool PrepareData(bool lSample, cPrinter oPrinter)
        {
            string cOrder = "";
            Functions.SetReportProState(4109u);
            // Clearing oForeign before anything else is required: CreateForeignSort navigates with
            // GoTop and SkipNext, which would otherwise walk the old sort table.
            if (this.oForeign != null)
            {
                this.oForeign.DeleteTable();
                this.oForeign = null;
                this.aForeign = null;
                this.nForeign = 0u;
            }
            if (this.oPrimary == null)
            {
                this.BOF = true;
                this.EOF = true;
                return false;
            }
            if (lSample)
            {
                this.oPrimary.PrepareData(lSample, "", false);
                this.BOF = true;
                this.EOF = false;
            }
            else
            {
                if (RT.ALen(this.aSortOrder) != 0u)
                {
                    cOrder = this.oPrimary.BuildOptimizedSort(this.aSortOrder, this.lUniqueSort);
                }
                else
                {
                    cOrder = "";
                }
                this.oPrimary.PrepareData(lSample, cOrder, this.lUniqueSort);
                // An empty order string from BuildOptimizedSort while sort orders exist means the
                // primary could not express the sort itself.
                if (RT.Empty(cOrder) && RT.ALen(this.aSortOrder) != 0u)
                {
                    this.CreateForeignSort(oPrinter);
                }
                this.BOF = false;
                this.EOF = false;
                return this.GoTop(oPrinter);
            }
            return true;
        }

        /// <summary>
        /// Replaces aTables and FieldList with new arrays instead of emptying the old ones, so an
        /// array obtained earlier from Tables or Fields stops tracking changes after this runs.
        /// </summary>
        public virtual bool RebuildTableList()
        {
            this.aTables = new __Array(new __Usual[0]);
            this.FieldList = new __Array(new __Usual[0]);
            if (this.oPrimary == null)
            {
                return true;
            }
            this.oPrimary.AllAddTables2List(this.aTables);
            this.oPrimary.AllAddFields2List(this.FieldList);
            return true;
        }

        /// <summary>
        /// Same flow as PrepareData's non-sample path, but driven by the primary's own refresh
        /// test. When the primary reports no refresh, it returns true and leaves the cursor and any
        /// foreign sort as they were.
        /// </summary>
        public virtual bool RefreshDataOnTrigger(cPrinter oPrinter)
        {
            string text = "";
            Functions.SetReportProState(4109u);
            if (this.oPrimary == null)
            {
                this.BOF = true;
                this.EOF = true;
                return false;
            }
            if (RT.ALen(this.aSortOrder) != 0u)
            {
                text = this.oPrimary.BuildOptimizedSort(this.aSortOrder, this.lUniqueSort);
            }
            else
            {
                text = "";
            }
            bool result;
            if (this.oPrimary.RefreshDataOnTrigger(text, this.lUniqueSort))
            {
                // The old foreign sort is dropped only after the primary confirms a refresh. This
                // keeps it from being discarded when nothing changed, and it is still cleared
                // before CreateForeignSort walks the data.
                if (this.oForeign != null)
                {
                    this.oForeign.DeleteTable();
                    this.oForeign = null;
                    this.aForeign = null;
                    this.nForeign = 0u;
                }
                if (RT.Empty(text) && RT.ALen(this.aSortOrder) != 0u)
                {
                    this.CreateForeignSort(oPrinter);
                }
                this.BOF = false;
                this.EOF = false;
                result = this.GoTop(oPrinter);
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Adds a root table with no preset driver and reports only whether one was attached.
        /// </summary>
        public virtual bool SelectSource(cWindow oWindow, __Array aNames)
        {
            rpRDDTable oTable = this.AddTable(oWindow, "", null, aNames);
            return oTable != null;
        }

        /// <summary>
        /// Opens the expression builder on the current filter with the section's tables, fields and
        /// variables. An accepted expression goes through the FilterExpression setter, so it is
        /// compiled and validated there.
        /// </summary>
        public virtual bool SetFilter(cWindow oWindow)
        {
            rpExpBuilderDlg oExpDlg = new rpExpBuilderDlg((__Usual)oWindow);
            bool result;
            if (oExpDlg.InitParams(Functions.rpLangString(4650u), this.oSection, this.cFilterExp, true, true, 1, true, this.oSection.Tables, this.oSection.Fields, Functions.GenFunctions(), this.oSection.Variables, null, true))
            {
                this.FilterExpression = oExpDlg.Expression;
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Replaces the sort orders and the unique flag with the dialog's values when it is
        /// accepted. The data is not re-sorted until PrepareData or RefreshDataOnTrigger runs.
        /// </summary>
        public virtual bool SetSortOrder(cWindow oWindow)
        {
            rpSortOrderDlg oSortDlg = new rpSortOrderDlg((__Usual)oWindow);
            bool result;
            if (oSortDlg.InitParams(this))
            {
                this.aSortOrder = oSortDlg.Order;
                this.lUniqueSort = oSortDlg.Unique;
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Advances to the next record that passes the filter and returns false at the end. Any
        /// move clears BOF, and an EOF cursor stays put.
        /// </summary>
        public virtual bool SkipNext(cPrinter oPrinter)
        {
            this.BOF = false;
            if (this.EOF)
            {
                return false;
            }
            Functions.SetReportProState(4112u);
            // The foreign-sort path does not evaluate the filter, because CreateForeignSort only
            // wrote rows that had already passed it.
            if (this.oForeign != null)
            {
                this.oForeign.SkipNext(true);
                this.EOF = this.oForeign.EOF;
                this.ForeignPos();
            }
            else
            {
                if (!this.oPrimary.SkipNext(true))
                {
                    this.EOF = true;
                    return false;
                }
                // The common case of the next record passing the filter returns at once, so the
                // yield counter and the loop are only set up when records have to be skipped.
                if ((bool)Functions.ExecuteCodeBlock(this.bFilterBlk))
                {
                    return !this.EOF;
                }
                int nYield = 0;
                while (!this.EOF && !(bool)Functions.ExecuteCodeBlock(this.bFilterBlk))
                {
                    if (this.oPrimary.SkipNext(false))
                    {
                        if (++nYield > Functions.nYieldRate)
                        {
                            if (oPrinter.Quit)
                            {
                                this.EOF = true;
                                break;
                            }
                            nYield = 0;
                        }
                    }
                    else
                    {
                        this.EOF = true;
                    }
                }
            }
            return !this.EOF;
        }

        /// <summary>
        /// Returns false only when BOF is set. Otherwise it clears both flags, steps back one row
        /// in the foreign sort table (repositioning the sources) or in the primary, and returns
        /// true without evaluating the filter.
        /// </summary>
        public virtual bool SkipPrior()
        {
            if (this.BOF)
            {
                return false;
            }
            Functions.SetReportProState(4113u);
            this.BOF = false;
            this.EOF = false;
            if (this.oForeign != null)
            {
                this.oForeign.SkipPrior();
                this.ForeignPos();
            }
            else
            {
                this.oPrimary.SkipPrior();
            }
            return true;
        }

        /// <summary>
        /// Marks as used every field named in a sort order or in the filter text, then lets the
        /// primary tree tag its own fields. Nothing is tagged when there is no primary.
        /// </summary>
        public virtual void TagUsedFields(__Array aFlds, uint nFlds)
        {
            if (this.oPrimary != null)
            {
                uint nCount = RT.ALen(this.aSortOrder);
                for (uint i = 1u; i <= nCount; i++)
                {
                    rpSortOrder oOrder = (rpSortOrder)__Usual.ToObject(this.aSortOrder[(int)i - 1]);
                    Functions.TagUsedFields(aFlds, nFlds, oOrder.cName);
                }
                Functions.TagUsedFields(aFlds, nFlds, this.cFilterExp);
                this.oPrimary.TagUsedFields(aFlds, nFlds);
            }
        }
    }
}
