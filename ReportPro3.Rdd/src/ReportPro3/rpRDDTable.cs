/*
 * Models one xBase table, opened in its own workarea, as a node in a parent/child tree that a
 * report data source walks; child tables follow their parent through relationship expressions. The
 * usual sequence is ImportCfg or SelectSource to define the node, Connect2Source to open workareas
 * and indexes down the tree, InitExpressions to compile seek, while and relation blocks, and
 * PrepareData to build temporary indexes, filters and the cached child count. GoTop, SkipNext,
 * Seek and SkipPrior then move through the records, and Close tears the tree down. Shared state
 * includes nArea, the lBinCollation flag that switches dictionary and ANSI ordering off around
 * record moves, and lEnvSaved, which makes Close restore an adopted workarea instead of closing
 * it. Most workarea calls are wrapped in push/pop or a save-and-restore of the current selection,
 * so the caller's selected area is kept.
 */
using System;
using XSharp;
using Xs = global::XSharp.Internal;
using RT = global::XSharp.RT;
using Core = global::XSharp.Core;
using Classmate;

namespace ReportPro3
{
	public partial class rpRDDTable : rpBaseDataSourceItem
	{
		/// <summary>
		/// Passed to UnRegisterObject when the table is closed.
		/// </summary>
		public UInt32 nID;                     // Unique item identifier
		public rpDataSource oDataSource;       // Reference to data source
		public string cDriver;                 // RDD driver
		public string cTable;                  // String casesensitive as used in open query
		public string cOrgName;                // The name given to the table by the user
		public string cAbsName;                // Name, unique within data source, used when dot notation, 
											   // field names, workarea names in expressions are resolved
		public string cNtx;
		/// <summary>
		/// Tag within cNtx; empty means natural record order.
		/// </summary>
		public string cNtxTag;
		/// <summary>
		/// When greater than zero, GoTop jumps straight to this record number and ignores the seek
		/// expression.
		/// </summary>
		public int nStartRec;
		/// <summary>
		/// Seek key source text; bSeekBlk is its compiled block, NIL when empty or not compiled,
		/// which makes GoTop fall back to the first record.
		/// </summary>
		public string cSeekExp;
		public __Usual bSeekBlk;
		/// <summary>
		/// Scope condition; bWhileBlk becomes an always-true block when this is empty or invalid,
		/// and EOF reports true once the block yields false.
		/// </summary>
		public string cWhileExp;
		public __Usual bWhileBlk;
		/// <summary>
		/// Installed as a workarea filter by PrepareData, unless the environment was saved.
		/// </summary>
		public string cFilterExp;
		/// <summary>
		/// Child-side relation expression; InitExpressions qualifies its bare field names with
		/// cAbsName before comparing it with cParentExp.
		/// </summary>
		public string cRelationExp;
		protected __Usual bSeek;               // To position a child table using one table expressions
		protected __Usual bRelEval;            // To determine if the child record still matches the parent record
		public rpRDDTable oParent;             // Reference to parent table object
		public string cParentExp;              // Parent expression part of cRelationExp
		public string cJoinType;               // "0" = parent-children join, "1" = left join execpt for the main table  
		public string cTempNtx;                // Full path to the temporary index built for this table
		public bool lBinCollation;             // Set when the temporary index was built in binary collation order
		/// <summary>
		/// Child rpRDDTable objects; the recursive methods walk them in array order.
		/// </summary>
		public __Array aChildTables;
		protected uint nChildTables;           // Number of child tables
		public int nArea;                      // Area number
		protected int nLastRec;                // Used to save record position for report and label skip
		protected bool lEnvSaved;              // Set to TRUE in SaveTableEnv
		protected uint nRecNo;                 // Area parameter saved before report has been started
		/// <summary>
		/// Order number captured by SaveTableEnv and restored by RestTableEnv.
		/// </summary>
		protected uint nIndexOrd;
		/// <summary>
		/// Relations captured by SaveTableEnv as pairs of relation expression text and target
		/// alias.
		/// </summary>
		protected __Array aRel;
		/// <summary>
		/// While set, AddFields2List, AllAddFields2List and AllAddTables2List report success
		/// without adding anything, which hides this table and its subtree from rebuilt lists.
		/// </summary>
		public bool lRejectAddInfo2List;
		// 
		// RDDB Methods
		//
		public virtual bool GetIntAttribute(uint nAttribute, ref int nResult)
		{
			// Only IDs 1006 and 1009 write nResult; other IDs leave it untouched, and the return
			// value is false for all IDs.
			switch (nAttribute)
			{
				case 1006:
					nResult = this.nStartRec;
					break;
				case 1009:
					nResult = this.nArea;
					break;
			};
			return false;
		}
		public virtual bool GetStringAttribute(uint nAttribute, ref string cResult)
		{
			// Each recognised ID copies one field into cResult and returns true; unknown IDs
			// return false and leave cResult as it was.
			switch (nAttribute)
			{
				case 1011:
					cResult = "rpRDDTable";
					return true;
				case 1001:
					cResult = this.cDriver;
					return true;
				case 1007:
					cResult = this.cTable;
					return true;
				case 1003:
					cResult = this.cNtx;
					return true;
				case 1004:
					cResult = this.cNtxTag;
					return true;
				case 1005:
					cResult = this.cSeekExp;
					return true;
				case 1008:
					cResult = this.cWhileExp;
					return true;
				case 1002:
					cResult = this.cFilterExp;
					return true;
				// Joins the children's cAbsName values with commas. For example, children Orders
				// and Items give "Orders, Items, " (15 characters), which is cut by two to
				// "Orders, Items"; with no children the result stays empty.
				case 1012:
					{
						cResult = "";
						uint nChild = RT.Functions.ALen(this.aChildTables);
						for (uint nLp = 1; nLp <= nChild; nLp += 1)
						{
							rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
							cResult = cResult + oChild.cAbsName + ", ";
						}
						// nChild is reused here for the string length, so the trim only happens
						// when at least one name was appended.
						if ((nChild = Core.Functions.SLen(cResult)) > 2)
						{
							cResult = Core.Functions.Left(cResult, nChild - 2);
						}
						return true;
					}
			};
			return false;
		}


		public virtual bool SetIntAttribute(uint nAttribute, int nValue)
		{
			// Setting the area through ID 1009 also snapshots that area's record, order and
			// relations through SaveTableEnv, so Close later restores the area instead of closing
			// it. The return value is false for all IDs.
			switch (nAttribute)
			{
				case 1006:
					this.nStartRec = nValue;
					break;
				case 1009:
					this.nArea = nValue;
					this.SaveTableEnv();
					break;
			};
			return false;
		}
		public virtual bool SetStringAttribute(uint nAttribute, string cValue)
		{
			switch (nAttribute)
			{
				case 1001:
					this.cDriver = cValue;
					return true;
				case 1007:
					this.cTable = cValue;
					return true;
				case 1003:
					this.cNtx = cValue;
					return true;
				case 1004:
					this.cNtxTag = cValue;
					return true;
				// Seek and while go through their property setters, which also recompile the code
				// blocks when the table is connected.
				case 1005:
					this.SeekExpression = cValue;
					return true;
				case 1008:
					this.WhileExpression = cValue;
					return true;
				case 1002:
					this.cFilterExp = cValue;
					return true;
			};
			return false;
		}
		//
		// Definition of public properties for RDD Table Object
		//
		// Property AbstractName : string Get 
		private string GetAbstractName()
		{
			return this.cAbsName;
		}
		// Property Children : array Get 
		private __Array GetChildren()
		{
			return this.aChildTables;
		}
		// Property Connected : bool Get 
		private bool GetConnected()
		{
			// A positive area number means a workarea has been opened by Use or assigned through
			// SetIntAttribute.
			return (this.nArea > 0);
		}
		// Property EOF : bool Get 
		private bool GetEOF()
		{
			bool lDict = false;
			bool lAnsi = false;
			// A false while condition counts as end of data before the workarea's own EOF is
			// checked, so the scope ends iteration.
			if (!(bool)ReportPro3_Rdd.Functions.ExecuteCodeBlock(this.bWhileBlk))
			{
				return true;
			}
			// Tables indexed in binary order need dictionary and ANSI ordering off while the area
			// is read; the previous settings are captured and put back afterwards.
			if (this.lBinCollation)
			{
				lDict = Core.Functions._SetDict(false);
				lAnsi = Core.Functions.SetAnsi(false);
			}
			bool vChk = RT.Functions.__AreaEval<bool>(this.nArea, () => RT.Functions.VoDbEof());
			if (this.lBinCollation)
			{
				Core.Functions._SetDict(lDict);
				Core.Functions.SetAnsi(lAnsi);
			}
			return vChk;
		}
		// Property MenuOptions : array Get 
		private __Array GetMenuOptions()
		{
			// Each entry is [caption, target object, menu symbol, checked flag], and NIL entries
			// are separators; the checked flags show whether an index, seek or while expression is
			// set.
			__Array aRet = __Array.__ArrayNew(0);
			RT.Functions.AAdd(aRet, new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4773), this,
												   ReportSymbols._menu_addtable, false }));

			RT.Functions.AAdd(aRet, __Usual._NIL); // Separator

			// Only the main table gets index, seek and while options; a child table gets the
			// relationship option instead, because its parent positions it.
			if (this.oParent == null)
			{
				// Adding items to primary index change submenu
				RT.Functions.AAdd(aRet, new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4775), this,
														   ReportSymbols._menu_setprimaryindex, !RT.Functions.Empty(this.cNtx) }));

				// Adding items to seek change submenu
				RT.Functions.AAdd(aRet, new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4778), this,
														   ReportSymbols._menu_setseek, !RT.Functions.Empty(this.cSeekExp) }));
				// Adding items to while change submenu
				RT.Functions.AAdd(aRet, new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4779), this,
														   ReportSymbols._menu_setwhile, !RT.Functions.Empty(this.cWhileExp) }));
			}
			else
			{
				RT.Functions.AAdd(aRet, new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4776), this,
														   ReportSymbols._menu_setrelationship, false }));
			}

			// The driver option is offered only when the data source uses no data dictionary.
			if (this.oDataSource.cDataDict == "")
			{
				// Adding items DBF file change submenu
				RT.Functions.AAdd(aRet, new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4777), this,
				ReportSymbols._menu_setrdd, false }));
			}
			// Adding items to table change submenu
			RT.Functions.AAdd(aRet, new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(5072), this,
																			ReportSymbols._menu_settable, false }));

			RT.Functions.AAdd(aRet, __Usual._NIL); // Separator
			RT.Functions.AAdd(aRet, new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4774), this,
				ReportSymbols._menu_delete, false }));
			return aRet;
		}
		// Property ResultSetTable : rpRDDTable Get 
		private rpRDDTable GetResultSetTable()
		{
			return this;
		}
		// Property SeekExpression : string Assign 
		private void SetSeekExpression(string cValue)
		{
			ReportPro3_Rdd.Functions.SetReportProErrorSuppression(false);
			ReportPro3_Rdd.Functions.SetReportProState(4132);
			// The old block is dropped first, so a skipped or failed compile leaves NIL and GoTop
			// then does a plain go-top.
			this.cSeekExp = cValue;
			this.bSeekBlk = __Usual._NIL;
			// Compiling needs an open workarea; when the table is disconnected only the text is
			// stored, and InitExpressions compiles it later.
			if (this.Connected && (!RT.Functions.Empty(this.cSeekExp)))
			{
				XSharp.Error oErr;
				if ((this.bSeekBlk = this.oDataSource.oSection.ExpBlk(null, 0, null, 0, this.cSeekExp)) == __Usual._NIL)
				{
					oErr = new RpError();
					oErr.Description = ReportPro3_Rdd.Functions.rpLangString(4029) + this.cSeekExp;
					ReportPro3_Rdd.Functions.ShowErrorDlg(oErr, true);
				}
			}
		}
		// Property StatusInfo : string Get 
		private string GetStatusInfo()
		{
			int nArea;
			string cStatus = "";
			nArea = this.nArea;
			// Builds a summary separated by carriage returns: a header, then driver, table and
			// record count, plus the parent and relation expressions for a child table.
			cStatus =
				(ReportPro3_Rdd.Functions.rpLangString(4704) + ReportPro3_Rdd.Functions.rpLangString(4755) + "\r");
			cStatus += (ReportPro3_Rdd.Functions.rpLangString(4769) + this.cDriver + "   " + ReportPro3_Rdd.Functions.rpLangString(4767) + this.cTable + "   "
				+ ReportPro3_Rdd.Functions.rpLangString(4770) + Core.Functions.AllTrim(RT.Functions.Transform((__Float)RT.Functions.__AreaEval<uint>(nArea, () => RT.Functions.LastRec()), "999,999,999")));
			if (this.oParent != null)
			{
				cStatus += ("\r" + ReportPro3_Rdd.Functions.rpLangString(4768) + this.cParentExp);
				cStatus += ("\r" + ReportPro3_Rdd.Functions.rpLangString(4766) + this.cRelationExp);
			}
			return cStatus;
		}
		// Property WhileExpression : string Assign 
		private void SetWhileExpression(string cValue)
		{
			ReportPro3_Rdd.Functions.SetReportProErrorSuppression(false);
			ReportPro3_Rdd.Functions.SetReportProState(4132);
			this.cWhileExp = cValue;
			// The always-true default lets EOF evaluate a while block even when no valid
			// expression exists.
			this.bWhileBlk = new CodeBlock(new ResultFunction<__Usual>(() => true), "{|| TRUE}");
			if (this.Connected && !RT.Functions.Empty(this.cWhileExp))
			{
				this.bWhileBlk = this.oDataSource.oSection.ExpBlk(null, 0, null, 0, this.cWhileExp);
				if (this.bWhileBlk == __Usual._NIL)
				{
					this.bWhileBlk = new CodeBlock(new ResultFunction<__Usual>(() => true), "{|| TRUE}");
					XSharp.Error oErr = new RpError();
					oErr.Description = (ReportPro3_Rdd.Functions.rpLangString(4030) + this.cWhileExp);
					ReportPro3_Rdd.Functions.ShowErrorDlg(oErr, true);
				}
			}
		}
		//
		// Methods shared by all integrate tables
		//
		public virtual bool AddFields2List(__Array aList)
		{
			__Array aFldList = null;
			uint nLp = 0;
			uint nFlds;
			__Usual cFld = __Usual._NIL;
			string cOrgName = "";

            // Returns false only when no workarea is open; a rejected table returns true without
            // adding anything.
            if (this.nArea == 0)
            {
                return false;
            }
            if (this.lRejectAddInfo2List)
            {
                return true;
            }
            nFlds = RT.Functions.__AreaEval<uint>(this.nArea, () => RT.Functions.FCount());
            // The local cOrgName first holds the data dictionary name; in the dictionary branch it
            // is reused to receive each field's dictionary name.
            cOrgName = this.oDataSource.cDataDict;
            // Without a dictionary, or when the dictionary has no field list for this table, every
            // readable field is added as cAbsName plus the field name in proper case, for example
            // Cust.Custno for CUSTNO.
            if ((cOrgName == "") || ((aFldList = ReportPro3_Rdd.Functions.DDGetFieldList(cOrgName, this.cOrgName, false)) == null))
            {
                for (nLp = 1; nLp <= nFlds; nLp += 1)
                {
                    // Field numbers start at 1, and fields whose name cannot be read are skipped.
                    if (RT.Functions.__AreaEval<bool>(this.nArea, () => RT.Functions.VoDbFieldInfo(1, nLp, ref cFld)))
                    {
                        RT.Functions.AAdd(aList, new rpRDDField(new __Usual[] { this, nLp, cFld, this.cAbsName + "." + Core.Functions.Proper(Core.Functions.AllTrim((string)cFld)) }));
                    }
                }
            }
            else
            {
                for (nLp = 1; nLp <= nFlds; nLp += 1)
                {
                    if (RT.Functions.__AreaEval<bool>(this.nArea, () => RT.Functions.VoDbFieldInfo(1, nLp, ref cFld)))
                    {
                        // With a dictionary, only fields the dictionary lists are added, and they
                        // are added under the dictionary's name.
                        if (ReportPro3_Rdd.Functions.DDFindFieldName((string)cFld, aFldList, false, ref cOrgName))
                        {
                            RT.Functions.AAdd(aList, new rpRDDField(new __Usual[] { this, nLp, cFld, this.cAbsName + "." + cOrgName }));
                        }
                    }
                }
            }
            return true;
        }

		public virtual bool AllAddFields2List(__Array aList)
		{
			if (this.lRejectAddInfo2List)
			{
				return true;
			}
			// This table's fields are added before the recursion, so the list is depth-first with
			// parents ahead of children.
			this.AddFields2List(aList);
			uint nLp;
			uint nChild = RT.Functions.ALen(this.aChildTables);
			for (nLp = 1; nLp <= nChild; nLp += 1)
			{
				rpRDDTable oTable = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				oTable.AllAddFields2List(aList);
			}
			return true;
		}
		public virtual bool AllAddTables2List(__Array aList)
		{
			uint nLp;
			uint nChild;
			rpRDDTable oTable;
			if (this.lRejectAddInfo2List)
			{
				return true;
			}
			// This table is added ahead of its children, giving a pre-order list of the whole
			// subtree.
			RT.Functions.AAdd(aList, this);
			nChild = RT.Functions.ALen(this.aChildTables);
			for (nLp = 1; nLp <= nChild; nLp += 1)
			{
				oTable = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				oTable.AllAddTables2List(aList);
			}
			return true;
		}
		public virtual bool AutoSelectRelation()
		{
			bool lFoundCommonFld;
			__Array aFldList2;
			__Array aFldList;
			uint nFlds2;
			uint nFlds;
			rpRDDField oFld;
			uint nLp;
			uint nLp2;
			rpRDDField oFld2;

			// The main table has no parent to relate to, so it reports success and changes
			// nothing.
			if (this.oParent == null)
			{
				// This is main table
				return true;
			}
			aFldList2 = __Array.__ArrayNew(0);
			aFldList = __Array.__ArrayNew(0);
			//  Collecting fields in workarea
			this.oParent.AddFields2List(aFldList2);
			this.AddFields2List(aFldList);
			nFlds2 = RT.Functions.ALen(aFldList2);
			nFlds = RT.Functions.ALen(aFldList);
			lFoundCommonFld = false;
			// The outer loop runs over the child's fields, so the first child field whose name
			// matches any parent field, ignoring case, decides the relation.
			for (nLp = 1; nLp <= nFlds; nLp += 1)
			{
				oFld = (rpRDDField)__Usual.ToObject(aFldList[(int)(nLp) - 1]);
				for (nLp2 = 1; nLp2 <= nFlds2; nLp2 += 1)
				{
					oFld2 = (rpRDDField)__Usual.ToObject(aFldList2[(int)(nLp2) - 1]);
					if (Core.Functions.Upper(oFld2.cName) == Core.Functions.Upper(oFld.cName))
					{
						this.cRelationExp = oFld.cAbsName;
						this.cParentExp = oFld2.cAbsName;
						lFoundCommonFld = true;
						break;
					}
				}
				if (lFoundCommonFld)
				{
					break;
				}
			}
			// Without a common name, the first field of each table is used and false is returned;
			// if either table has no fields, both expressions are cleared.
			if (!lFoundCommonFld)
			{
				if (((nFlds2 > 0) && (nFlds > 0)))
				{
					oFld = (rpRDDField)__Usual.ToObject(aFldList[0]);
					oFld2 = (rpRDDField)__Usual.ToObject(aFldList2[0]);
					this.cRelationExp = oFld.cAbsName;
					this.cParentExp = oFld2.cAbsName;
				}
				else
				{
					this.cRelationExp = "";
					this.cParentExp = "";
				}
			}
			return lFoundCommonFld;
		}
		public virtual string BuildOptimizedSort(__Array aOrder, bool lUnique)
		{
			uint nLp;
			uint nCount;
			ushort nLen;
			ushort nDec;
			bool lAnySortDesceding;

			__Array aFldList = __Array.__ArrayNew(0);
			string cExpression = "";
			string cType = "";
			// Returns empty when there is no sort order, or when any sort field is not a field of
			// this table.
			if ((nCount = RT.Functions.ALen(aOrder)) == 0)
			{
				return "";
			}
			// Once any order is descending, every key segment is wrapped in _rpSKD or _rpSKA, so
			// ascending and descending parts share one index key.
			lAnySortDesceding = ReportPro3_Rdd.Functions.HasDescendingSort(aOrder);
			this.AddFields2List(aFldList);
			for (nLp = 1; nLp <= nCount; nLp += 1)
			{
				rpSortOrder oOrd = (rpSortOrder)__Usual.ToObject(aOrder[(int)(nLp) - 1]);
				rpRDDField oFld;
				if ((oFld = ((rpRDDField)ReportPro3_Rdd.Functions.FindSortField(oOrd, aFldList))) == null)
				{
					return "";
				}
				cType = oFld.FieldType;
				nLen = ((ushort)oFld.FieldLength);
				nDec = ((ushort)oFld.FieldDecimals);
				// Fields without a type are converted as character.
				if (RT.Functions.Empty(cType))
				{
					cType = "C";
				}
				if (lAnySortDesceding)
				{
					cExpression += (oOrd.lDescending ? "_rpSKD" : "_rpSKA");
					cExpression = (cExpression + ("(" + ReportPro3_Rdd.Functions.xFld2String(oFld.cName, cType, nLen, nDec) + ")+"));
				}
				else{
					cExpression = (cExpression + (ReportPro3_Rdd.Functions.xFld2String(oFld.cName, cType, nLen, nDec) + "+"));
				}
			}
			// Strips the trailing plus. For NAME ascending and DATE descending the result is
			// _rpSKA(<converted NAME>)+_rpSKD(<converted DATE>).
			if (Core.Functions.SLen(cExpression) != 0)
			{
				cExpression = (Core.Functions.Left(cExpression, (Core.Functions.SLen(cExpression) - 1)));
			}
			return cExpression;
		}
		public virtual bool Close(__Array aNames, bool lCloseChildren)
		{
			uint nLp;
			uint nChild;
			// The temporary index is removed while nArea is still valid; nArea is cleared further
			// down.
			ReportPro3_Rdd.Functions.UnRegisterObject(this.nID);
			this.DeleteTempNtx();
			// A workarea that was already open when the table connected (lEnvSaved) gets its saved
			// record, order and relations back and is left open.
			if (this.lEnvSaved)
			{
				this.RestTableEnv();
			}
			else{
				if (this.nArea != 0)
				{
					RT.Functions.__pushWorkarea(this.nArea);
					RT.Functions.VoDbCloseArea();
					RT.Functions.__popWorkarea();
				}
			}
			ReportPro3_Rdd.Functions.DeleteEntityName(aNames, this.cAbsName);
			// Children are closed recursively with the same names list.
			if (lCloseChildren)
			{
				nChild = RT.Functions.ALen(this.aChildTables);
				for (nLp = 1;nLp <= nChild;nLp += 1)
				{
					rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
					oChild.Close(aNames, true);
				}
			}
			// References are dropped so the object holds no area, blocks or child links after
			// closing; the child and relation arrays are emptied in place.
			this.nArea = 0;
			this.oDataSource = null;
			this.oParent = null;
			this.bSeekBlk = __Usual._NIL;
			this.bWhileBlk = __Usual._NIL;
			this.bSeek = __Usual._NIL;
			this.bRelEval = __Usual._NIL;
			RT.Functions.ASize(this.aChildTables, 0);
			RT.Functions.ASize(this.aRel, 0);
			return true;
		}
		public virtual bool Connect2Source(cWindow oWindow, string cDataPath, string cRptPath, __Array aNames)
		{
			uint nLp;
			uint nChild;
			bool lRetVal;
			rpRDDTable oTable;
			string cTable;
			string cDriver;
			lRetVal = true;
			cTable = Classmate_Function.Functions.cmParseName(this.cTable);
			cDriver = this.cDriver;

			// A workarea that is already open is adopted: its environment is saved for Close, and
			// the configured tag is applied.
			if ((this.nArea > 0))
			{
				this.SaveTableEnv();
				this.SetIndexTag(__Usual._NIL, __Usual._NIL);
			}
			else{

				rpOpenTableDlg oDlg;
				// Tries four locations in order: the data path plus the bare file name, the stored
				// name as given, the report path plus the bare name, and the location recorded in
				// the data dictionary. The first two attempts show no message, and the third shows
				// one only when there is no dictionary.
				bool lOpened = (!RT.Functions.Empty(cDataPath) && this.Use(this.cDriver, cDataPath + cTable, true, true, true))
					|| this.Use(this.cDriver, this.cTable, true, true, true)
					|| this.Use(this.cDriver, cRptPath + cTable, true, true, !RT.Functions.Empty(this.oDataSource.cDataDict))
					|| (ReportPro3_Rdd.DataDictionaryLocator.DDGetRDDTableLocation(this.oDataSource.cDataDict, this.cOrgName, ref cTable, ref cDriver) && this.Use(cDriver, cTable, true, true, false));
				// Each failure asks the user for the file, and cancelling leaves the table
				// unopened. The result is false once the dialog was needed, even if the user then
				// picks a working file.
				while (!lOpened)
				{
					lRetVal = false;
					cDriver = this.cDriver;
					oDlg = new rpOpenTableDlg(oWindow);
					((cWindow)oDlg).Caption = (ReportPro3_Rdd.Functions.rpLangString(4015) + ": " + cTable);
					oDlg.InitialDirectory = cDataPath;
					oDlg.File = cTable;
					oDlg.Filters = new __Array(new __Usual[] { new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4017), ReportPro3_Rdd.Functions.rpLangString(4016) }), new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4053), "*.*" }) });
					oDlg.CBValid = new CodeBlock3(new BinaryFunction<__Usual, __Usual, __Usual>((x, d) => ReportPro3_Rdd.Functions.OpenRDDTableValid(oWindow, (string)x, (string)d)), "{|x,d| OpenRDDTableValid(oWindow,x,d)}");
					oDlg.Driver = cDriver;
					if (!((cWindow)oDlg).Show(1))
					{
						break;
					}
					this.cDriver = oDlg.Driver;
					lOpened = this.Use(this.cDriver, oDlg.File, true, true, false);
				}
			}
			// Indexes are opened only for workareas this object opened itself; an adopted area
			// keeps its own order.
			if ((this.nArea > 0) && (!this.lEnvSaved) && (!this.OpenIndex(cDataPath, cRptPath)))
			{
				lRetVal = false;
			}
			// Names are stored in upper case, which FindTable's comparison relies on.
			RT.Functions.AAdd(aNames, Core.Functions.Upper(this.cAbsName));
			nChild = RT.Functions.ALen(this.aChildTables);
			// Children are connected even when this table failed, and any failing child makes the
			// result false.
			for (nLp = 1; nLp <= nChild; nLp += 1)
			{
				oTable = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				if (!oTable.Connect2Source(oWindow, cDataPath, cRptPath, aNames))
				{
					lRetVal = false;
				}
			}
			return lRetVal;
		}

		public virtual unsafe bool CreateRelationshipNTX()
		{
			uint nFlds;
			uint nLen;
			uint nEnd;
			uint nPos;
			uint nTok;
			__Array aFldList = __Array.__ArrayNew(0);
			byte* pExpr;
			XSharp.Error oErr;
			string cExpr = "";
			string cExt = "";

			ReportPro3_Rdd.Functions.SetReportProState(4115);

			// A child with a configured tag uses it for relation seeks; only a child without one
			// gets a temporary index built from its relation expression.
			if (RT.Functions.Empty(this.cNtxTag))
			{
				if ((this.oParent != null) && ((nLen = Core.Functions.SLen(this.cRelationExp)) != 0))
				{
					this.AddFields2List(aFldList);
					nFlds = RT.Functions.ALen(aFldList);
					// The expression is copied to unmanaged memory with ten spaces of padding,
					// which gives the tokenizer room to read past the last character; the buffer
					// is freed after the loop.
					if ((pExpr = (byte*)RT.Functions.StringAlloc(this.cRelationExp + Core.Functions.Space(10))) == null)
					{
						oErr = new RpError();
						oErr.Description = ReportPro3_Rdd.Functions.rpLangString(4198);
						ReportPro3_Rdd.Functions.ShowErrorDlg(oErr, true);
						return false;
					}
					cExpr = "";
					nEnd = Core.Functions.SLen(this.cRelationExp);
					nPos = 1;
					nTok = 0;
					// Walks the expression token by token. ExpBlk_Search4LocalField rewrites
					// references to this table's fields and advances nPos; any other token is
					// copied unchanged up to and including its delimiter.
					while (nPos <= nEnd)
					{
						nTok = ReportPro3_Rdd.Functions.NextTokenPos(pExpr, nPos, nEnd, "$!&*()-+=[]{}<>,./@ ");
						if (!ReportPro3_Rdd.DataDictionaryLocator.ExpBlk_Search4LocalField(aFldList, nFlds, pExpr, nEnd, ref nPos, nTok, ref cExpr))
						{
							cExpr += RT.Functions.Mem2String((IntPtr)(pExpr + (nPos - 1)), nTok - nPos + 1);
							nPos = nTok + 1;
						}
					}
					RT.Functions.MemFree((IntPtr)pExpr);
					// The temporary file name takes the extension the workarea reports through
					// DbOrderInfo.
					cExt = (string)RT.Functions.__AreaEval<__Usual>(this.nArea, () => RT.Functions.DbOrderInfo(8));
					this.cTempNtx = ReportPro3_Rdd.Functions.TempFile(cExt);
					this.lBinCollation = false;
					cExpr = Core.Functions.AllTrim(cExpr);
					RT.Functions.__pushWorkarea(this.nArea);
					// The index is built on the child's own area and made current through
					// SetIndexTag, which does not store the temporary file in cNtx or cNtxTag.
					RT.Functions.DbCreateIndex(this.cTempNtx, cExpr, __Usual._NIL, false);
					RT.Functions.__popWorkarea();
					this.SetIndexTag(Classmate_Function.Functions.cmParseWoExt(this.cTempNtx), this.cTempNtx);
				}
			}
			else{
				// Use the primary index
				this.SetIndexTag(__Usual._NIL, __Usual._NIL);
			}
			// The area ends at the top in every case, including a main table or an empty relation,
			// where no index is built.
			RT.Functions.__pushWorkarea(this.nArea);
			RT.Functions.VoDbGoTop();
			RT.Functions.__popWorkarea();
			return true;
		}

		public virtual bool CreateSortNTX(string cSort, bool lUnique)
		{
			ReportPro3_Rdd.Functions.SetReportProState(4115);

			// An empty sort falls back to the configured tag; otherwise a temporary index is
			// built, and lBinCollation records what rpCreateBinaryIndex reported.
			if (RT.Functions.Empty(cSort))
			{
				this.cTempNtx = "";
				this.lBinCollation = false;
				this.SetIndexTag(__Usual._NIL, __Usual._NIL);
			}
			else{
				this.cTempNtx = ReportPro3_Rdd.Functions.TempFile((string)RT.Functions.__AreaEval<__Usual>(this.nArea, () => RT.Functions.DbOrderInfo(8)));
				this.lBinCollation = ReportPro3_Rdd.Functions.rpCreateBinaryIndex(this.nArea, this.cTempNtx, cSort, lUnique);
			}
			return true;
		}

		public virtual bool DeleteTable()
		{
			// The table and its children are closed first, so the files are no longer held open
			// when the table and primary index files are deleted.
			this.Close(null, true);
			if (!RT.Functions.Empty(this.cTable)){
				Classmate_Function.Functions.cmDeleteFile(this.cTable);
			}
			if (!RT.Functions.Empty(this.cNtx)){
				Classmate_Function.Functions.cmDeleteFile(this.cNtx);
			}
			return true;
		}
		public virtual bool DeleteTempNtx()
		{
			int nArea;
			// Acts only when a temporary index exists; the current selection is saved and restored
			// around clearing and deleting the file.
			if (!RT.Functions.Empty(this.cTempNtx))
			{
				nArea = ((int)RT.Functions.VoDbGetSelect());
				RT.Functions.VoDbSetSelect(this.nArea);
				RT.Functions.DbClearIndex(__Usual._NIL, this.cTempNtx);
				Classmate_Function.Functions.cmDeleteFile(this.cTempNtx);
				this.cTempNtx = "";
				this.lBinCollation = false;
				RT.Functions.VoDbSetSelect(nArea);
			}
			return true;
		}
		public virtual bool ExportCfg(rpFileIO oFileIO)
		{
			uint nLp;
			uint nChildren;
			string cData = "";
			{
				// Record layout: the class-name length in 5 characters, the class name, version
				// "02", the data length in 10 characters, the fields each ending in character 1,
				// the child count in 5 characters, and then each child written the same way.
				cData = "rpRDDTable";
				oFileIO.Write(RT.Functions.Str(Core.Functions.SLen(cData), 5, 0));
				oFileIO.Write(cData);
				cData = this.cDriver + "\u0001";
				cData += (this.cTable + "\u0001");
				cData += (this.cAbsName + "\u0001");
				cData += (this.cOrgName + "\u0001");
				cData += (this.cNtx + "\u0001");
				cData += (this.cNtxTag + "\u0001");
				cData += (RT.Functions.Str(this.nStartRec, 10, 0) + "\u0001");
				cData += (this.cSeekExp + "\u0001");
				cData += (this.cWhileExp + "\u0001");
				cData += (this.cFilterExp + "\u0001");
				cData += (this.cRelationExp + "\u0001");
				cData += (this.cParentExp + "\u0001");
				cData += (this.cJoinType + "\u0001");
				// The version lets ImportCfg skip cOrgName when it reads version-1 records.
				oFileIO.Write("02");
				oFileIO.Write(RT.Functions.Str(RT.Functions.Len(cData), 10, 0));
				oFileIO.Write(cData);
				nChildren = RT.Functions.ALen(this.aChildTables);
				oFileIO.Write(RT.Functions.Str(nChildren, 5, 0));
				for (nLp = 1; nLp <= nChildren; nLp += 1)
				{
					rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
					oChild.ExportCfg(oFileIO);
				}
			}
			return true;
		}

		public virtual __Usual FieldGet(int nFld)
		{
			__Usual xVal = __Usual._NIL;
			// Field number 0 asks for the current record number rather than a field value.
			if (nFld == 0)
			{
				return RT.Functions.__AreaEval<uint>(this.nArea, () => RT.Functions.VoDbRecno());
			}
			RT.Functions.__pushWorkarea(this.nArea);
			RT.Functions.VoDbFieldGet(((uint)nFld), ref xVal);
			RT.Functions.__popWorkarea();
			return xVal;
		}


		public virtual rpRDDTable FindTable(string cName)
		{
			uint nLp;
			uint nChild;
			// cName must already be in upper case; the search is depth-first and returns the first
			// match, or null if there is none.
			if (cName == Core.Functions.Upper(this.cAbsName))
			{
				return this;
			}
			nChild = RT.Functions.ALen(this.aChildTables);
			for (nLp = 1; nLp <= nChild; nLp += 1)
			{
				rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				rpRDDTable oTable;
				if ((oTable = oChild.FindTable(cName)) != null)
				{
					return oTable;
				}
			}
			return null;
		}

		public virtual bool GoTo(int nRecNo)
		{
			bool lDict = false;
			bool lAnsi = false;

			// Like every record move in this class, the move is bracketed by the dictionary/ANSI
			// switch while a binary-collated index is active.
			if (this.lBinCollation)
			{
				lDict = Core.Functions._SetDict(false);
				lAnsi = Core.Functions.SetAnsi(false);
			}

			bool vChk = RT.Functions.__AreaEval<bool>(this.nArea, () => RT.Functions.VoDbGoto(nRecNo));

			if (this.lBinCollation)
			{
				Core.Functions._SetDict(lDict);
				Core.Functions.SetAnsi(lAnsi);
			}

			return vChk;
		}

		public virtual bool GotoGhostRecord()
		{
			uint nLp;
			uint nChildren;
			bool lDict = false;
			bool lAnsi = false;
			if (this.lBinCollation)
			{
				lDict = Core.Functions._SetDict(false);
				lAnsi = Core.Functions.SetAnsi(false);
			}
			// Going to the bottom and skipping once leaves the area on the phantom record past the
			// end, where fields read as empty; children follow so none keeps a stale record.
			RT.Functions.__pushWorkarea(this.nArea);
			RT.Functions.VoDbGoBottom();
			RT.Functions.__popWorkarea();
			RT.Functions.__pushWorkarea(this.nArea);
			RT.Functions.VoDbSkip(1);
			RT.Functions.__popWorkarea();
			if (this.lBinCollation)
			{
				Core.Functions._SetDict(lDict);
				Core.Functions.SetAnsi(lAnsi);
			}
			nChildren = RT.Functions.ALen(this.aChildTables);
			for (nLp = 1; nLp <= nChildren; nLp += 1)
			{
				rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				oChild.GotoGhostRecord();
			}
			return true;
		}

		public virtual bool GoTop()
		{
			bool lDict = false;
			bool lAnsi = false;

			if (this.lBinCollation)
			{
				lDict = Core.Functions._SetDict(false);
				lAnsi = Core.Functions.SetAnsi(false);
			}


			// The start record takes priority over the seek block. The seek runs only when an
			// index key is active, and it is a soft seek, so it reaches the nearest following key.
			// With nStartRec 0, a seek block and no index, the area simply goes to the top.
			if ((this.nStartRec > 0))
			{
				RT.Functions.__pushWorkarea(this.nArea);
				RT.Functions.VoDbGoto(this.nStartRec);
				RT.Functions.__popWorkarea();
			}
			else if ((this.bSeekBlk != __Usual._NIL) && (RT.Functions.__AreaEval<string>(this.nArea, () => RT.Functions.IndexKey(1)) != ""))
			{
				RT.Functions.__pushWorkarea(this.nArea);
				RT.Functions.VoDbSeek(ReportPro3_Rdd.Functions.ExecuteCodeBlock(this.bSeekBlk), true);
				RT.Functions.__popWorkarea();
			}
			else{
				RT.Functions.__pushWorkarea(this.nArea);
				RT.Functions.VoDbGoTop();
				RT.Functions.__popWorkarea();
			}
			if (this.lBinCollation)
			{
				Core.Functions._SetDict(lDict);
				Core.Functions.SetAnsi(lAnsi);
			}
			// Children are re-sought to match the new parent record; the return value also
			// reflects the while condition through EOF.
			this.UpdateChildPos();
			return !this.EOF;
		}
		public virtual bool ImportCfg(rpFileIO oFileIO)
		{
			{
				uint nUseVer;
				uint nLp;
				uint nLen;
				uint nChild;
				string cData = "";
				string cClassName = "";
				XSharp.Error oErr;
				// The caller has already read the class-name header, so reading starts at the
				// two-character version.
				nUseVer = ((uint)RT.Functions.Val(oFileIO.Read(2)));
				nLen = ((uint)RT.Functions.Val(oFileIO.Read(10)));
				cData = oFileIO.Read(((int)nLen));
				// The data is split on character 1, and the fields are read in the order ExportCfg
				// wrote them.
				ReportPro3_Rdd.Functions.TokenInit(ref cData, "\u0001", false);
				this.cDriver = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				this.cTable = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				this.cAbsName = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				if ((nUseVer > 1))
				{
					this.cOrgName = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				}
				else{
					this.cOrgName = this.cAbsName;
				}
				this.cNtx = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				this.cNtxTag = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				this.nStartRec = ((int)RT.Functions.Val(ReportPro3_Rdd.Functions.TokenNext(ref cData)));
				this.cSeekExp = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				this.cWhileExp = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				this.cFilterExp = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				this.cRelationExp = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				this.cParentExp = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				this.cJoinType = ReportPro3_Rdd.Functions.TokenNext(ref cData);
				nChild = ((uint)RT.Functions.Val(oFileIO.Read(5)));
				// Children are appended to aChildTables, which is not cleared first. Each child's
				// class is loaded and created by name with this table as parent; a creation
				// failure is rethrown as an error naming the class.
				for (nLp = 1; nLp <= nChild; nLp += 1)
				{
					rpRDDTable oChild;
					nLen = ((uint)RT.Functions.Val(oFileIO.Read(5)));
					cClassName = oFileIO.Read(((int)nLen));
					ReportPro3_Rdd.Functions.LoadDataSourceClassDLL(cClassName);
					try
					{
						oChild = ((rpRDDTable)RT.Functions.CreateInstance(RT.Functions.String2Symbol("ReportPro3." + cClassName), this.oDataSource, "", "", this));
					}
					catch
					{
						oErr = new RpError();
						oErr.Description = (ReportPro3_Rdd.Functions.rpLangString(4035) + cClassName);
						throw new Xs.WrappedException(oErr);
					}
					oChild.ImportCfg(oFileIO);
					RT.Functions.AAdd(this.aChildTables, oChild);
				}
			}
			return true;
		}

		public virtual bool InitExpressions(rpBaseSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
			uint nLp;
			uint nChild;
			XSharp.Error oErr;
			string cExpr = "";
			string cRelExpr = "";
			string cPrefix = "";
			// The seek block is compiled against the section's fields and variables; a failure
			// only shows an error and leaves the block NIL.
			if (!RT.Functions.Empty(this.cSeekExp))
			{
				this.bSeekBlk = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, this.cSeekExp);
				if (this.bSeekBlk == __Usual._NIL)
				{
					oErr = new RpError();
					oErr.Description = ReportPro3_Rdd.Functions.rpLangString(4029) + this.cSeekExp;
					ReportPro3_Rdd.Functions.ShowErrorDlg(oErr, true);
				}
			}
			if (RT.Functions.Empty(this.cWhileExp))
			{
				this.bWhileBlk = new CodeBlock(new ResultFunction<__Usual>(() => true), "{|| TRUE}");
			}
			else{
				// The while block is also evaluated once now and must return usual type 8;
				// otherwise it is replaced by an always-true block and an error is shown.
				this.bWhileBlk = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, this.cWhileExp);
				if ((this.bWhileBlk == __Usual._NIL) || (RT.Functions.UsualType(ReportPro3_Rdd.Functions.ExecuteCodeBlock(this.bWhileBlk)) != 8))
				{
					this.bWhileBlk = new CodeBlock(new ResultFunction<__Usual>(() => true), "{|| TRUE}");
					oErr = new RpError();
					oErr.Description = ReportPro3_Rdd.Functions.rpLangString(4030) + this.cWhileExp;
					ReportPro3_Rdd.Functions.ShowErrorDlg(oErr, true);
				}
			}
			// For a child, bSeek evaluates the parent expression, and UpdateChildPos seeks with
			// it; bRelEval checks that the child's current record still matches the parent.
			if ((this.oParent != null))
			{
				cExpr = ("(" + this.cParentExp + ")");
				cRelExpr = this.cRelationExp;
				// Bare field names in the relation are qualified with the child's name. Spaces are
				// removed, the prefix is inserted after each opening parenthesis (or at the start
				// if there is none) and after each plus. With cAbsName Orders, STR(A)+B becomes
				// STR(Orders.A)+Orders.B.
				if (Core.Functions.At(".", cRelExpr) == 0)
				{
					cPrefix = (this.cAbsName + ".");
					cRelExpr = RT.Functions.StrTran(cRelExpr, " ", "");
					if (Core.Functions.At("(", cRelExpr) != 0)
					{
						cRelExpr = RT.Functions.StrTran(cRelExpr, "(", "(" + cPrefix);
					}
					else{
						cRelExpr = (cPrefix + cRelExpr);
					}
					if (Core.Functions.At("+", cRelExpr) != 0)
					{
						cRelExpr = RT.Functions.StrTran(cRelExpr, "+", "+" + cPrefix);
					}
				}
				// With parent expression Cust.No and relation Orders.A, this gives (Orders.A) =
				// (Cust.No).
				cRelExpr = (((("(" + cRelExpr) + ") = (") + this.cParentExp) + ")");
				this.bSeek = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cExpr);
				// bRelEval is compiled only when bSeek compiled. On any failure, the pair becomes
				// a NIL key and an always-true match, and an error naming both tables is shown.
				if ((this.bSeek == __Usual._NIL) || ((this.bRelEval = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cRelExpr)) == __Usual._NIL))
				{
					this.bSeek = new CodeBlock(new ResultFunction<__Usual>(() => __Usual._NIL), "{|| NIL }");
					this.bRelEval = new CodeBlock(new ResultFunction<__Usual>(() => true), "{|| TRUE}");
					oErr = new RpError();
					oErr.Description = ReportPro3_Rdd.Functions.rpLangString(4031) + this.oParent.cAbsName + " " + ReportPro3_Rdd.Functions.rpLangString(4001) + " " + this.cAbsName;
					ReportPro3_Rdd.Functions.ShowErrorDlg(oErr, true);
				}
			}
			nChild = RT.Functions.ALen(this.aChildTables);
			for (nLp = 1; nLp <= nChild; nLp += 1)
			{
				rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				oChild.InitExpressions(oSection, aFlds, nFlds, aVars, nVars);
			}
			return true;
		}

		[XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
		public virtual void Menu_AddTable(params __Usual[] args)
		{
			// Both arguments are optional; a missing oWindow or aNames becomes NIL.
			int nPCount = args == null ? 0 : args.Length;
			__Usual oWindow = nPCount < 1 ? __Usual._NIL : args[0];

			__Usual aNames = nPCount < 2 ? __Usual._NIL : args[1];

			{
				rpRDDTable oRes;
				// The new child is added through the data source with this table as parent; a
				// section configuration window is also handed the new child through AddChild.
				oRes = (this.oDataSource.AddTable((cWindow)__Usual.ToObject(oWindow), this.cDriver, this, (__Array)aNames));
				if ((oRes != null))
				{
					if (RT.Functions.IsInstanceOf(__Usual.ToObject(oWindow), (string)ReportSymbols._rpbasesectioncfgdlg))
					{
						rpBaseSectionCFGDlg oDlg;
						oDlg = ((rpBaseSectionCFGDlg)__Usual.ToObject(oWindow));
						oDlg.AddChild(this, oRes, -1, false);
					}
				}
			}
			return;
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
		public virtual void Menu_Delete(params __Usual[] args)
		{
			int nPCount = args == null ? 0 : args.Length;
			__Usual oWindow = nPCount < 1 ? __Usual._NIL : args[0];

			__Usual aNames = nPCount< 2 ? __Usual._NIL : args[1];

			this.oDataSource.DeleteItem((cWindow)__Usual.ToObject(oWindow), this, (__Array)aNames);
			return;
		}

		[XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
		public virtual void Menu_SetPrimaryIndex(params __Usual[] args)
		{
			int nPCount = args == null ? 0 : args.Length;
			__Usual oWindow = nPCount < 1 ? __Usual._NIL : args[0];

			__Usual aNames = nPCount < 2 ? __Usual._NIL : args[1];

			string cOrgName = "";
			cOrgName = this.oDataSource.cDataDict;
			// Without a dictionary the user picks any index file and tag; with one, the choice
			// comes from the dictionary's indexes for cOrgName.
			if ((cOrgName == ""))
			{
				rpIndexChangeDlg oDlg = new rpIndexChangeDlg(oWindow);
				if (oDlg.InitParams(this))
				{
					this.cNtx = oDlg.Index;
					this.cNtxTag = oDlg.Tag;
				}
			}
			else{
				rpDDIndexSelectDlg oDlg = new rpDDIndexSelectDlg(oWindow);
				if (oDlg.InitParams(cOrgName, this.cOrgName))
				{
					this.cNtx = oDlg.Index;
					this.cNtxTag = oDlg.Tag;
				}
			}
			// The index is reopened and the tag applied even when the dialog was cancelled, so the
			// area matches the current cNtx and cNtxTag.
			this.UseIndex(__Usual._NIL, false);
			this.SetIndexTag(__Usual._NIL, __Usual._NIL);
			return;
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
		public virtual void Menu_SetRDD(params __Usual[] args)
		{
			int nPCount = args == null ? 0 : args.Length;
			__Usual oWindow = nPCount < 1 ? __Usual._NIL : args[0];

			__Usual aNames = nPCount < 2 ? __Usual._NIL : args[1];

			__Array aRDD;
			uint nLp;
			rpDBDriverDlg oDlg;
			{
				// Works on a copy of the global driver list and drops entries whose second element
				// is empty; walking backwards keeps ADel's shifting from skipping an entry.
				aRDD = RT.Functions.AClone(ReportPro3_Rdd.Functions.aDataSourceList);
				nLp = RT.Functions.ALen(aRDD);
				while ((nLp >= 1))
				{
					if (RT.Functions.Empty(aRDD[(int)(nLp) - 1, 1]))
					{
						RT.Functions.ADel(aRDD, nLp);
						RT.Functions.ASize(aRDD, RT.Functions.ALen(aRDD) - 1);
					}
					nLp -= 1;
				}
				oDlg = new rpDBDriverDlg(oWindow);
				if (oDlg.InitParams(this.cDriver, aRDD))
				{
					string cDriver;
					string cCurSelect;
					int nCurArea;
					cDriver = oDlg.Driver;
					// The area is closed and reopened under the old alias with the table's area
					// selected; nArea is not reassigned, so the rest of the class keeps using the
					// same number.
					cCurSelect = RT.Functions.Alias(this.nArea);
					nCurArea = ((int)RT.Functions.VoDbGetSelect());
					RT.Functions.__pushWorkarea(this.nArea);
					RT.Functions.VoDbCloseArea();
					RT.Functions.__popWorkarea();
					RT.Functions.VoDbSetSelect(this.nArea);
					// The new driver is kept only if the open succeeds. Otherwise the old driver
					// is tried again with one message, or a different message is shown when
					// neither works.
					if (ReportPro3_Rdd.Functions.OpenRDDTable(false, cDriver, this.cTable, cCurSelect, true, true, false) != 0)
					{
						this.cDriver = cDriver;
					}
					else if (ReportPro3_Rdd.Functions.OpenRDDTable(false, this.cDriver, this.cTable, cCurSelect, true, true, false) != 0)
					{
						ReportPro3_Rdd.Functions.ErrorMsg(oWindow, Core.Functions.Proper(ReportPro3_Rdd.Functions.rpLangString(4054)), ReportPro3_Rdd.Functions.rpLangString(4754));
					}
					else{
						ReportPro3_Rdd.Functions.ErrorMsg(oWindow, Core.Functions.Proper(ReportPro3_Rdd.Functions.rpLangString(4054)), ReportPro3_Rdd.Functions.rpLangString(4756));
					}
					// The index is reset to the driver's default and its tag applied in every
					// outcome, then the caller's selection is restored.
					this.SetDfltIndex();
					this.SetIndexTag(__Usual._NIL, __Usual._NIL);
					RT.Functions.VoDbSetSelect(nCurArea);
				}
			}
			return;
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
		public virtual void Menu_SetRelationship(params __Usual[] args)
		{
			int nPCount = args == null ? 0 : args.Length;
			__Usual oWindow = nPCount < 1 ? __Usual._NIL : args[0];

			__Usual aNames = nPCount < 2 ? __Usual._NIL : args[1];

			rpRDDRelationshipDlg oDlg;
			oDlg = new rpRDDRelationshipDlg(oWindow);
			// The index, tag, both relation expressions and join type are taken only when the
			// dialog is confirmed; the index and tag are reapplied either way.
			if (oDlg.InitParams(this.oDataSource.oSection, this.oParent, this, true))
			{
				this.cNtx = oDlg.Index;
				this.cNtxTag = oDlg.Tag;
				this.cRelationExp = oDlg.ChildRelationExpression;
				this.cParentExp = oDlg.ParentRelationExpression;
				this.cJoinType = oDlg.RelationType;
			}
			this.UseIndex(__Usual._NIL, false);
			this.SetIndexTag(__Usual._NIL, __Usual._NIL);
			return;
		}

		[XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
		public virtual void Menu_SetSeek(params __Usual[] args)
		{
			int nPCount = args == null ? 0 : args.Length;
			__Usual oWindow = nPCount < 1 ? __Usual._NIL : args[0];

			__Usual aNames = nPCount < 2 ? __Usual._NIL : args[1];

			rpBaseSection oSect;
			rpExpBuilderDlg oDlg;
			__Array aTables;
			__Array aFields;
			{
				oSect = this.oDataSource.oSection;
				// A rebuild with this table rejected gives the seek dialog table and field lists
				// that leave out this table and its children. The flag is then cleared and the
				// lists are rebuilt in full.
				this.lRejectAddInfo2List = true;
				this.oDataSource.RebuildTableList();
				aTables = oSect.Tables;
				aFields = oSect.Fields;
				this.lRejectAddInfo2List = false;
				this.oDataSource.RebuildTableList();
				oDlg = new rpExpBuilderDlg(oWindow);
				if (oDlg.InitParams(ReportPro3_Rdd.Functions.rpLangString(4651), oSect, this.cSeekExp, true, true, 0, true, aTables, aFields, ReportPro3_Rdd.Functions.GenFunctions(), oSect.Variables, null, true))
				{
					this.SeekExpression = oDlg.Expression;
				}
			}
			return;
		}

		[XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
		public virtual void Menu_SetTable(params __Usual[] args)
		{
			int nPCount = args == null ? 0 : args.Length;
			__Usual oWindow = nPCount < 1 ? __Usual._NIL : args[0];

			__Usual aNames = nPCount < 2 ? __Usual._NIL : args[1];

			string cDataDict = "";
			string cDriver = "";
			string cTable = "";
			string cTableName = "";
			string cCurSelect = "";
			int nCurArea;
			cDataDict = this.oDataSource.cDataDict;
			if ((cDataDict == ""))              // If no data dictionary select define a DBF table
			{
				cDriver = this.cDriver;
				rpOpenTableDlg oDlg;
				oDlg = new rpOpenTableDlg(oWindow);
				((cWindow)oDlg).Caption = ReportPro3_Rdd.Functions.rpLangString(4707);
				oDlg.InitialDirectory = ReportPro3_Rdd.Functions.DefaultDataPath();
				oDlg.Filters = new __Array(new __Usual[] { new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4017), ReportPro3_Rdd.Functions.rpLangString(4016) }), new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4053), "*.*" }) });
				oDlg.CBValid = new CodeBlock3(new BinaryFunction<__Usual, __Usual, __Usual>((x, d) => ReportPro3_Rdd.Functions.OpenRDDTableValid((cWindow)__Usual.ToObject(oWindow), (string)x, (string)d)), "{|x,d| OpenRDDTableValid(oWindow,x,d)}");
				oDlg.Driver = cDriver;
				if (!((cWindow)oDlg).Show(1)){
					return;
				}
				cDriver = oDlg.Driver;
				cTable = oDlg.File;
				// The table name is the chosen file name without its extension.
				cTableName = Classmate_Function.Functions.cmParseWoExt(cTable);
			}
			else{
				rpDDTableSelectDlg oDlg;
				{
					oDlg = new rpDDTableSelectDlg(oWindow);
					if (!oDlg.InitParams(cDataDict, "", "RDD"))
					{
						return;
					}
					cDriver = oDlg.Driver;
					cTable = oDlg.Table;
					cTableName = oDlg.TableName;
				}
			}
			// Same close-and-reopen pattern as Menu_SetRDD: the table's area is selected, the old
			// alias is kept, and nArea is not reassigned.
			cCurSelect = RT.Functions.Alias(this.nArea);
			nCurArea = ((int)RT.Functions.VoDbGetSelect());
			RT.Functions.__pushWorkarea(this.nArea);
			RT.Functions.VoDbCloseArea();
			RT.Functions.__popWorkarea();
			RT.Functions.VoDbSetSelect(this.nArea);
			// On success the new driver, file and name are stored and the default index applied;
			// if only the old file reopens, the old settings remain and a message is shown.
			if (ReportPro3_Rdd.Functions.OpenRDDTable(false, cDriver, cTable, cCurSelect, true, true, false) != 0)
			{
				this.cDriver = cDriver;
				this.cTable = cTable;
				this.cOrgName = cTableName;
				this.SetDfltIndex();
				this.SetIndexTag(__Usual._NIL, __Usual._NIL);
			}
			else if (ReportPro3_Rdd.Functions.OpenRDDTable(false, this.cDriver, this.cTable, cCurSelect, true, true, false) != 0)
			{
				ReportPro3_Rdd.Functions.ErrorMsg(oWindow, Core.Functions.Proper(ReportPro3_Rdd.Functions.rpLangString(4054)), ReportPro3_Rdd.Functions.rpLangString(4754));
				this.SetDfltIndex();
				this.SetIndexTag(__Usual._NIL, __Usual._NIL);
			}
			else{
				ReportPro3_Rdd.Functions.ErrorMsg(oWindow, Core.Functions.Proper(ReportPro3_Rdd.Functions.rpLangString(4054)), ReportPro3_Rdd.Functions.rpLangString(4756));
			}
			RT.Functions.VoDbSetSelect(nCurArea);
			// After any reopen attempt the table lists are rebuilt and a section configuration
			// window is refreshed.
			this.oDataSource.RebuildTableList();
			if (__Usual.ToObject(oWindow) is rpBaseSectionCFGDlg){
				rpBaseSectionCFGDlg oDlg;
				oDlg = ((rpBaseSectionCFGDlg)__Usual.ToObject(oWindow));
				oDlg.Refresh();
			}
			return;
		}
		[XSharp.Internal.ClipperCallingConvention(new string[] { "oWindow", "aNames" })]
		public virtual bool Menu_SetWhile(params __Usual[] args)
		{
			int nPCount = args == null ? 0 : args.Length;
			__Usual oWindow = nPCount< 1 ? __Usual._NIL : args[0];

			__Usual aNames = nPCount < 2 ? __Usual._NIL : args[1];

			rpBaseSection oSect;
			rpExpBuilderDlg oDlg;
			{
				oSect = this.oDataSource.oSection;
				oDlg = new rpExpBuilderDlg(oWindow);
				// Returns true only when the dialog is confirmed and the new expression is
				// assigned.
				if (oDlg.InitParams(ReportPro3_Rdd.Functions.rpLangString(4652),oSect,this.cWhileExp,true,true,1,true,oSect.Tables,oSect.Fields,ReportPro3_Rdd.Functions.GenFunctions(),oSect.Variables,null,true)){
					this.WhileExpression = oDlg.Expression;
					return true;
				}
			}
			return false;
		}
		public virtual bool OpenIndex(string cDataPath, string cRptPath)
		{
			bool lSetDfltIndex;
			int nCurArea;
			string cNTX;
			// The result stays true unless the index cannot be opened or its tag cannot be set; in
			// those cases the default index is used instead.
			lSetDfltIndex = true;
			nCurArea = ((int)RT.Functions.VoDbGetSelect());
			RT.Functions.VoDbSetSelect(this.nArea);
			// Indexes already open on the area are cleared before the configured one is tried.
			RT.Functions.OrdListClear();
			cNTX = Classmate_Function.Functions.cmParseName(this.cNtx);
			// With no index configured the default index is used. Otherwise locations are tried in
			// the same order as in Connect2Source (data path, stored name, report path,
			// dictionary), and if none opens, the default index is applied.
			if (RT.Functions.Empty(this.cNtx)){
				this.SetDfltIndex();
			}
			else if (!((!RT.Functions.Empty(cDataPath) && this.UseIndex(cDataPath + cNTX, true))
				|| this.UseIndex(this.cNtx, true)
				|| this.UseIndex(cRptPath + cNTX, !RT.Functions.Empty(this.oDataSource.cDataDict))
				|| (ReportPro3_Rdd.DataDictionaryLocator.DDGetRDDIndexLocation(this.oDataSource.cDataDict, this.cOrgName, this.cNtx, ref cNTX) && this.UseIndex(cNTX, false))))
			{
				this.SetDfltIndex();
				lSetDfltIndex = false;
			}
			// cNtx may have just been filled by SetDfltIndex, in which case its tag is applied
			// here as well.
			if (!RT.Functions.Empty(this.cNtx)){
				if (!this.SetIndexTag(this.cNtxTag, this.cNtx)){
					// When the tag cannot be set, the area drops to natural order. A production
					// index, as IsProduction reports, stays open with an empty tag; any other
					// index is closed and the default index is tried.
					if (!RT.Functions.IsNil(RT.Functions.DbOrderInfo(6)) && (RT.Functions.DbOrderInfo(6) > 0)){
						RT.Functions.DbSetOrder(0,"");
					}
					if (ReportPro3_Rdd.Functions.IsProduction(this.cDriver, this.cTable, this.cNtx)){
						this.cNtxTag = "";
					}
					else{
						RT.Functions.DbClearIndex();
						this.SetDfltIndex();
					}
					lSetDfltIndex = false;
				}
			}
			RT.Functions.VoDbSetSelect(nCurArea);
			return lSetDfltIndex;
		}
		public virtual bool PrepareData(bool lSample, string cSort, bool lUnique)
		{
			uint nLp;
			// Any temporary index from an earlier run is deleted first.
			this.DeleteTempNtx();
			if ((lSample))
			{
				// Sample mode skips indexes and filters: the area is only unfiltered (when not
				// adopted) and moved to the top.
				if ((!this.lEnvSaved))
				{
					RT.Functions.__pushWorkarea(this.nArea);
					RT.Functions.VoDbClearFilter();
					RT.Functions.__popWorkarea();
				}
				RT.Functions.__pushWorkarea(this.nArea);
				RT.Functions.VoDbGoTop();
				RT.Functions.__popWorkarea();
			}
			else{
				// The main table gets the sort index, and child tables get their relationship
				// index.
				if ((this.oParent == null))
				{
					this.CreateSortNTX(cSort, lUnique);
				}
				else{
					this.CreateRelationshipNTX();
				}
				if ((!this.lEnvSaved))
				{
					if (RT.Functions.Empty(this.cFilterExp))
					{
						RT.Functions.__pushWorkarea(this.nArea);
						RT.Functions.VoDbClearFilter();
						RT.Functions.__popWorkarea();
					}
					else{
						RT.Functions.__pushWorkarea(this.nArea);
						// RddInfo is set from lBinCollation in this area before the filter is
						// installed.
						RT.Functions.RddInfo(111, !(this.lBinCollation));
						RT.Functions.__popWorkarea();
						RT.Functions.__pushWorkarea(this.nArea);
						// The filter text is macro-compiled into a block and installed together
						// with its text.
						RT.Functions.VoDbSetFilter(RT.Functions.Evaluate("{||" + this.cFilterExp + "}"), this.cFilterExp);
						RT.Functions.__popWorkarea();
					}
				}
			}
			this.nLastRec = 0;
			// nChildTables is cached here and used by SkipChildren, UpdateChildPos and
			// RefreshDataOnTrigger, so those methods see no children until PrepareData has run.
			// Children are prepared without a sort.
			this.nChildTables = RT.Functions.ALen(this.aChildTables);
			for (nLp = 1; nLp <= this.nChildTables; nLp += 1)
			{
				rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				oChild.PrepareData(lSample, "", false);
			}
			return true;
		}
		public virtual bool RefreshDataOnTrigger(string cSort, bool lUnique)
		{
			uint nLp;
			bool lTagged;
			lTagged = false;
			
			// Every child is visited, even after one returns true; the result is true if any child
			// returned true, and false with no children.
			for (nLp = 1;nLp <= nChildTables;nLp += 1)
			{
				rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				if (oChild.RefreshDataOnTrigger("", false))
				{
					lTagged = true;
				}
			}
			return lTagged;
		}
		public virtual bool RestTableEnv()
		{
			int nCurArea;
			uint nLp;
			string cExpr = "";
			string cAlias = "";
			nCurArea = ((int)RT.Functions.VoDbGetSelect());
			RT.Functions.VoDbSetSelect(this.nArea);
			// Relations set during the report are dropped, and the saved ones are rebuilt by
			// compiling each stored expression text; the saved order and record follow.
			RT.Functions.DbClearRelation();
			nLp = 1;
			while (nLp <= RT.Functions.ALen(this.aRel)){
				cExpr = ((string)this.aRel[(int)(nLp) - 1,0]);
				cAlias = ((string)this.aRel[(int)(nLp) - 1,1]);
				RT.Functions.DbSetRelation(cAlias, RT.Functions.Evaluate("{||" + cExpr + "}"), cExpr);
				nLp += 1;
			}
			RT.Functions.OrdSetFocus(this.nIndexOrd);
			RT.Functions.VoDbGoto(this.nRecNo);
			RT.Functions.VoDbSetSelect(nCurArea);
			return true;
		}
		public virtual bool SaveRecordPos()
		{
			uint nLp;
			uint nChildren;
			bool lDict = false;
			bool lAnsi = false;

			if (this.lBinCollation)
			{
				lDict = Core.Functions._SetDict(false);
				lAnsi = Core.Functions.SetAnsi(false);
			}
			// Stores the current record in nLastRec for SkipPrior, in this table and in every
			// child.
			this.nLastRec = (int)RT.Functions.__AreaEval<uint>(this.nArea, () => RT.Functions.VoDbRecno());
			if (this.lBinCollation)
			{
				Core.Functions._SetDict(lDict);
				Core.Functions.SetAnsi(lAnsi);
			}
			nChildren = RT.Functions.ALen(this.aChildTables);
			for (nLp = 1;nLp <= nChildren;nLp += 1)
			{
				rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				oChild.SaveRecordPos();
			}
			return true;
		}

		public virtual bool SaveTableEnv()
		{
			int nCurArea;
			uint nLp;
			nCurArea = ((int)RT.Functions.VoDbGetSelect());
			RT.Functions.VoDbSetSelect(this.nArea);
			// Captures the record, order and relations of an area this object did not open, so
			// RestTableEnv can put them back.
			this.nRecNo = RT.Functions.RecNo();
			this.nIndexOrd = ((uint)RT.Functions.IndexOrd());
			RT.Functions.ASize(this.aRel, 0);
			nLp = 1;
			// Relations are read by position until DbRelation returns empty; each is stored with
			// the alias of its target area.
			while (!RT.Functions.Empty(RT.Functions.DbRelation(nLp))){
				RT.Functions.AAdd(this.aRel, new __Array(new __Usual[] { RT.Functions.DbRelation(nLp), RT.Functions.Alias(RT.Functions.DbRSelect(nLp)) }));
				nLp += 1;
			}
			RT.Functions.VoDbSetSelect(nCurArea);
			// From here on, Close restores instead of closing, PrepareData leaves filters alone,
			// and Connect2Source does not reopen indexes.
			this.lEnvSaved = true;
			return true;
		}
		public virtual bool Seek(__Usual xSeek, bool lSoftSeek)
		{
			bool lDict = false;
			bool lAnsi = false;
			if ((this.lBinCollation))
			{
				lDict = Core.Functions._SetDict(false);
				lAnsi = Core.Functions.SetAnsi(false);
			}
			RT.Functions.__pushWorkarea(this.nArea);
			// Seeks in this table and then brings the children in line; returns true while a
			// record is in scope.
			RT.Functions.VoDbSeek(xSeek, lSoftSeek);
			RT.Functions.__popWorkarea();
			if ((this.lBinCollation))
			{
				Core.Functions._SetDict(lDict);
				Core.Functions.SetAnsi(lAnsi);
			}
			this.UpdateChildPos();
			return !this.EOF;
		}

		public virtual bool SelectSource(cWindow oWindow, string cDriver, string cTable, string cName, __Array aNames)
		{
			rpOpenTableDlg oDlg;
			{
				// With no table given, the user picks a file and driver, and cancelling returns
				// false.
				if (RT.Functions.Empty(cTable))
				{
					oDlg = new rpOpenTableDlg(oWindow);
					((cWindow)oDlg).Caption = ReportPro3_Rdd.Functions.rpLangString(4707);
					oDlg.InitialDirectory = ReportPro3_Rdd.Functions.DefaultDataPath();
					oDlg.Filters = new __Array(new __Usual[] { new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4017), ReportPro3_Rdd.Functions.rpLangString(4016) }), new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4053), "*.*" }) });
					oDlg.CBValid = new CodeBlock3(new BinaryFunction<__Usual, __Usual, __Usual>((x, d) => ReportPro3_Rdd.Functions.OpenRDDTableValid(oWindow, (string)x, (string)d)), "{|x,d| OpenRDDTableValid(oWindow,x,d)}");
					oDlg.Driver = cDriver;
					if (!((cWindow)oDlg).Show(1))
					{
						return false;
					}
					cDriver = oDlg.Driver;
					cTable = oDlg.File;
				}
				if (!this.Use(cDriver, cTable, true, true, false))
				{
					return false;
				}
				// cName defaults to the file name without extension; AddEntityName turns it into a
				// name unique within aNames, which becomes cAbsName.
				this.SetDfltIndex();
				if (cName == ""){
					cName = Classmate_Function.Functions.cmParseWoExt(cTable);
				}
				this.cOrgName = cName;
				this.cAbsName = ReportPro3_Rdd.Functions.AddEntityName(aNames, cName);
			}
			return true;
		}
		public virtual bool SetDfltIndex()
		{
			bool lRetVal;
			int nCurArea;
			string cDriver = "";
			string cNTX = "";
			lRetVal = true;
			cDriver = "";
			// Only drivers whose name contains CDX or MDX have a default index; DBFCDX, for
			// example, looks for the table name with .CDX appended. For other drivers cNtx and
			// cNtxTag are cleared and true is returned.
			if (Core.Functions.Instr("CDX", this.cDriver)) {
				cDriver = "CDX";
			}
			else if (Core.Functions.Instr("MDX", this.cDriver)) {
				cDriver = "MDX";
			}
			if (RT.Functions.Empty(cDriver)) {
				this.cNtx = "";
				this.cNtxTag = "";
			}
			else{
				nCurArea = ((int)RT.Functions.VoDbGetSelect());
				RT.Functions.VoDbSetSelect(this.nArea);
				cNTX = Classmate_Function.Functions.cmParseAllWoExt(this.cTable) + "." + cDriver;
				// The file must exist and the area must report a first order. If the stored tag
				// cannot be applied, order 1 gets focus and its name in proper case becomes
				// cNtxTag; the method returns false when a default index was adopted.
				if (Core.Functions.File(cNTX) && !RT.Functions.Empty(RT.Functions.OrdName(1)))
				{
					this.cNtx = cNTX;
					if (!this.SetIndexTag(__Usual._NIL, __Usual._NIL)){
						RT.Functions.OrdSetFocus(1);
						this.cNtxTag = Core.Functions.Proper(((string)RT.Functions.OrdName(1)));
					}
					lRetVal = false;
				}
				else{
					this.cNtx = "";
					this.cNtxTag = "";
				}
				RT.Functions.VoDbSetSelect(nCurArea);
			}

			return lRetVal;
		}
		public virtual bool SetIndexTag(__Usual cTag, __Usual cFile)
		{
			// NIL arguments take the stored tag and file.
			RT.Functions.Default(ref cTag, this.cNtxTag);
			RT.Functions.Default(ref cFile, this.cNtx);
			int nCurArea;
			bool RetVal;
			RetVal = false;
			nCurArea = ((int)RT.Functions.VoDbGetSelect());
			RT.Functions.VoDbSetSelect(this.nArea);
			// The error-trap counter is raised around the attempt and lowered afterwards, whether
			// or not an exception occurred.
			ReportPro3_Rdd.Functions.IncErrorTrapCount();
			try
			{
				// An empty tag switches to natural order, but only when an order is currently
				// active.
				if (RT.Functions.Empty(cTag))
				{
					if (!RT.Functions.IsNil(RT.Functions.DbOrderInfo(6)) && (RT.Functions.DbOrderInfo(6) > 0)){
						RT.Functions.DbSetOrder(0,"");
					}
				}
				else{
					// Errors here are caught below. A tag on the temporary index is applied but
					// not stored, so cNtx and cNtxTag keep the configured index for ExportCfg.
					RT.Functions.OrdNumber(cTag, cFile);
					RT.Functions.OrdSetFocus(cTag, cFile);
					if (!(Core.Functions.Upper(Core.Functions.AllTrim((string)cFile)) == Core.Functions.Upper(Core.Functions.AllTrim(this.cTempNtx))))
					{
						this.cNtxTag = ((string)cTag);
						this.cNtx = ((string)cFile);
					}
				}
				RetVal = true;
			}
			catch {
				RetVal = false;
			}
			ReportPro3_Rdd.Functions.DecErrorTrapCount();
			RT.Functions.VoDbSetSelect(nCurArea);
			return RetVal;
		}

		public virtual bool SkipChildren(bool lMarkLast)
		{
			uint nLp;
			// The first join-type "0" child that still has a matching record is advanced and true
			// is returned; the parent moves only when no such child does. Children of other join
			// types are not advanced here; when lMarkLast is set, they cause this table's
			// positions to be saved.
			for (nLp = 1;nLp <= nChildTables;nLp += 1)
			{
				rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				if ((oChild.cJoinType == "0"))
				{
					if (oChild.SkipNext(lMarkLast))
					{
						return true;
					}
				}
				else if (lMarkLast)
				{
					this.SaveRecordPos();
				}
			}
			return false;
		}

		public virtual bool SkipNext(bool lMarkLast)
		{
			bool lDict = false;
			bool lAnsi = false;

			if ((this.lBinCollation))
			{
				lDict = Core.Functions._SetDict(false);
				lAnsi = Core.Functions.SetAnsi(false);
			}
			// lMarkLast keeps the current record in nLastRec, so SkipPrior can return to it.
			if ((lMarkLast))
			{
				this.nLastRec = (int)RT.Functions.__AreaEval<uint>(this.nArea, () => RT.Functions.VoDbRecno());
			}
			// Children are tried first. The collation settings are put back before the call and
			// switched off again after it, because each child handles its own lBinCollation.
			if ((this.nChildTables != 0))
			{
				if ((this.lBinCollation))
				{
					Core.Functions._SetDict(lDict);
					Core.Functions.SetAnsi(lAnsi);
				}
				// A child that is still inside the current parent record means this table stays
				// where it is. For a customer with two orders and join "0", the first call moves
				// to the second order; the second call finds no further match, so the customer
				// advances and its orders are re-sought.
				if (this.SkipChildren(lMarkLast))
				{
					return true;
				}
				if ((this.lBinCollation))
				{
					Core.Functions._SetDict(false);
					Core.Functions.SetAnsi(false);
				}
			}
			RT.Functions.__pushWorkarea(this.nArea);
			RT.Functions.VoDbSkip(1);
			RT.Functions.__popWorkarea();
			if ((this.lBinCollation))
			{
				Core.Functions._SetDict(lDict);
				Core.Functions.SetAnsi(lAnsi);
			}
			if (this.EOF){
				return false;
			}
			// For a child, a record that no longer matches the parent ends the group: the table
			// and its children go to the phantom record, and false is returned.
			if ((this.oParent != null) && !(bool)ReportPro3_Rdd.Functions.ExecuteCodeBlock(this.bRelEval))
			{
				this.GotoGhostRecord();
				return false;
			}
			if ((this.nChildTables != 0))
			{
				this.UpdateChildPos();
			}
			return true;
		}

		public virtual bool SkipPrior()
		{
			uint nLp;
			uint nChildren;
			bool lDict = false;
			bool lAnsi = false;
			if ((this.lBinCollation))
			{
				lDict = Core.Functions._SetDict(false);
				lAnsi = Core.Functions.SetAnsi(false);
			}
			RT.Functions.__pushWorkarea(this.nArea);
			// Returns to nLastRec, as saved by SaveRecordPos or SkipNext, in this table and every
			// child.
			RT.Functions.VoDbGoto(this.nLastRec);

			RT.Functions.__popWorkarea();
			if ((this.lBinCollation))
			{
				Core.Functions._SetDict(lDict);
				Core.Functions.SetAnsi(lAnsi);
			}
			nChildren = RT.Functions.ALen(this.aChildTables);
			for (nLp = 1; nLp <= nChildren; nLp += 1)
			{
				rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				oChild.SkipPrior();
			}
			return true;
		}
		public virtual void TagUsedFields(__Array aFlds, uint nFlds)
		{
			uint nLp;
			uint nChild;
			// Marks the fields used by the seek and while expressions, plus the relation
			// expressions for a child, across this table's subtree.
			ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, this.cSeekExp);
			ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, this.cWhileExp);
			if ((this.oParent != null))
			{
				ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, this.cParentExp);
				ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, this.cRelationExp);
			}
			nChild = RT.Functions.ALen(this.aChildTables);
			for (nLp = 1; nLp <= nChild; nLp += 1)
			{
				rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				oChild.TagUsedFields(aFlds, nFlds);
			}
			return;
		}
		public virtual bool UpdateChildPos()
		{
			uint nLp;
			for (nLp = 1; nLp <= nChildTables; nLp += 1)
			{
				rpRDDTable oChild = (rpRDDTable)__Usual.ToObject(this.aChildTables[(int)(nLp) - 1]);
				// Each child's bSeek is evaluated against the parent's current record and sought
				// exactly; the child's Seek then updates its own children in turn.
				oChild.Seek(ReportPro3_Rdd.Functions.ExecuteCodeBlock(oChild.bSeek), false);
			}
			return true;
		}

		public virtual bool Use(__Usual cRDD, __Usual cFile, bool lShared, bool lReadOnly, bool lNoMsg)
		{
			// A NIL driver or file takes the stored value.
			if ((cRDD == __Usual._NIL))
			{
				cRDD = this.cDriver;
			}
			if ((cFile == __Usual._NIL))
			{
				cFile = this.cTable;
			}
			// The table opens in a new workarea, with lNoMsg inverted into the helper's
			// show-message flag. Driver and file are stored only on success, but nArea takes the
			// result either way.
			this.nArea = ((int)ReportPro3_Rdd.Functions.OpenRDDTable(true, (string)cRDD, (string)cFile, "", lShared, lReadOnly, !lNoMsg));
			if ((this.nArea > 0))
			{
				this.cDriver = (string)cRDD;
				this.cTable = (string)cFile;
			}
			return this.nArea > 0;
		}
		public virtual bool UseIndex(__Usual cNtx, bool lNoMsg)
		{
			bool nRetVal;
			uint nArea;
			__Usual x = __Usual._NIL;
			// NIL uses the stored index; an empty name clears all orders and falls back to the
			// default index.
			if (cNtx == __Usual._NIL)
			{
				cNtx = this.cNtx;
			}
			nRetVal = true;
			// VoDbSelect hands back the previously selected area, which is restored at the end.
			RT.Functions.VoDbSelect(((uint)(ushort)this.nArea), out nArea);
			ReportPro3_Rdd.Functions.IncErrorTrapCount();
			try
			{
				if (RT.Functions.Empty(cNtx))
				{
					RT.Functions.OrdListClear();
					this.SetDfltIndex();
				}
				else{
					// If the area already has an index file open with the same name, ignoring case
					// and surrounding spaces, it is not opened again.
					if (RT.Functions.VoDbOrderInfo(20, "", 0, ref x) && !RT.Functions.Empty(x))
					{
						if (Classmate_Function.Functions.UpperTrim((string)x) != Classmate_Function.Functions.UpperTrim((string)cNtx))
						{
							RT.Functions.DbSetIndex(cNtx);
						}
					}
					else
					{
						RT.Functions.DbSetIndex(cNtx);
					}
					this.cNtx = ((string)cNtx);
				}
			}
			catch
			{
				// Failures are caught; a message is shown unless lNoMsg is set, and false is
				// returned.
				if (!lNoMsg)
				{
					ReportPro3_Rdd.Functions.ErrorMsg(__Usual._NIL, ReportPro3_Rdd.Functions.rpLangString(4058), (string)((__Usual)ReportPro3_Rdd.Functions.rpLangString(4054) + cNtx));
				}
				nRetVal = false;
			}
			ReportPro3_Rdd.Functions.DecErrorTrapCount();
			RT.Functions.VoDbSelect(nArea, out nArea);
			return nRetVal;
		}

		public override string AbstractName => GetAbstractName();

		public override __Array Children => GetChildren();

		/// <summary>
		/// True while a workarea number above zero is held.
		/// </summary>
		public virtual bool Connected => GetConnected();

		/// <summary>
		/// The while block and the workarea EOF are evaluated on every read.
		/// </summary>
		public virtual bool EOF => GetEOF();

		public override __Array MenuOptions => GetMenuOptions();

		public virtual rpRDDTable ResultSetTable => GetResultSetTable();

		/// <summary>
		/// Write-only; assigning recompiles bSeekBlk when the table is connected.
		/// </summary>
		public virtual string SeekExpression
		{
			set { SetSeekExpression(value); }
		}

		public override string StatusInfo => GetStatusInfo();

		public virtual string WhileExpression
		{
			set { SetWhileExpression(value); }
		}
	}
}
