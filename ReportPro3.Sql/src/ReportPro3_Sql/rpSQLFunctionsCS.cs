/*
 * Provides helpers for building SQL from ReportPro table and field objects. RelationDialogHelpers
 * fills combo boxes and list boxes with a table's columns and turns list box selections back into
 * a relationship expression. SqlClauseBuilder walks a tree of rpSQLTable objects, starting at the
 * primary table and recursing through aChildTables, to produce a quoted column list, and either a
 * comma-separated FROM list with WHERE join conditions or a FROM clause with explicit JOIN ... ON
 * syntax. It also swaps %name% markers in a WHERE text for "?" placeholders and collects the
 * matching parameters in order. SqlConnectionRegistry holds one static array of connections.
 */
namespace ReportPro3_Sql {
	using System;
	using XSharp;
	using Classmate;
	using ReportPro3;
	using Core = XSharp.Core.Functions;
	using RT = XSharp.RT.Functions;
	using ClassmateFunctions = Classmate_Function.Functions;

	/// <summary>
	/// Control IDs of the relationship dialog's buttons, lists, combo boxes and text fields.
	/// </summary>
	internal static class RelationDialogHelpers {
		internal const int RPSQLRELATIONSHIPDLG_ADDBTN = 118;
		internal const int RPSQLRELATIONSHIPDLG_CANCELBTN = 121;
		internal const int RPSQLRELATIONSHIPDLG_CHILDCOMBO = 116;
		internal const int RPSQLRELATIONSHIPDLG_CHILDLISTBOX = 105;
		internal const int RPSQLRELATIONSHIPDLG_CHILDTEXT = 102;
		internal const int RPSQLRELATIONSHIPDLG_DELETEBTN = 119;
		internal const int RPSQLRELATIONSHIPDLG_EBTN = 112;
		internal const int RPSQLRELATIONSHIPDLG_GTBTN = 115;
		internal const int RPSQLRELATIONSHIPDLG_GTEBTN = 114;
		internal const int RPSQLRELATIONSHIPDLG_INNERBTN = 106;
		internal const int RPSQLRELATIONSHIPDLG_JOINGROUP = 100;
		internal const int RPSQLRELATIONSHIPDLG_LOUTERBTN = 108;
		internal const int RPSQLRELATIONSHIPDLG_LTBTN = 110;
		internal const int RPSQLRELATIONSHIPDLG_LTEBTN = 111;
		internal const int RPSQLRELATIONSHIPDLG_NEBTN = 113;
		internal const int RPSQLRELATIONSHIPDLG_OKBTN = 120;
		internal const int RPSQLRELATIONSHIPDLG_OPLISTBOX = 104;
		internal const int RPSQLRELATIONSHIPDLG_OUTERBTN = 107;
		internal const int RPSQLRELATIONSHIPDLG_PARENTCOMBO = 117;
		internal const int RPSQLRELATIONSHIPDLG_PARENTLISTBOX = 103;
		internal const int RPSQLRELATIONSHIPDLG_PARENTTEXT = 101;
		internal const int RPSQLRELATIONSHIPDLG_ROUTERBTN = 109;

		internal static void LoadComboWithTableCols(cComboBox oCB, string cTableName, __Array aFlds) {
			uint nPrefix;
			uint nFlds;
			uint nIndex;
			rpSQLField oField;
			string cLabel;

			// Remove table prefix from cName
			nPrefix = Core.SLen(cTableName) + 1u;

			// Determine items for listbox
			nFlds = RT.ALen(aFlds);
			for (nIndex = 1u; nIndex <= nFlds; nIndex++) {
				oField = (rpSQLField)__Usual.ToObject(aFlds[(int)nIndex - 1]);
				cLabel = oField.cAbsName;
				// The item value is the field's 1-based position in aFlds, which RelExpFromListBox
				// later uses to find the field again.
				oCB.AddItem(Core.Right(cLabel, Core.SLen(cLabel) - nPrefix), nIndex);
			}
		}


		/// <summary>New function for ReportPro_Sql class.</summary>
		internal static void LoadListboxWithRelCols(cListBox oLB, string cExp, __Array aFlds, string cTableName) {
			__Array aSrc;
			uint nRelFlds, nFlds;
			uint nIndex, nIndex2;
			rpSQLField oField;
			string cName, cLabel;
			uint nPrefix;

			// Build array of fields from table relationship
			aSrc = Functions.SQLTableRelation2SQLArray(cExp);

			// Cycle through array of fields from table relationships and
			// select corresponding fields from groups.aFields
			nRelFlds = RT.ALen(aSrc);
			nFlds = RT.ALen(aFlds);
			nPrefix = Core.SLen(cTableName) + 1u;
			for (nIndex = 1u; nIndex <= nRelFlds; nIndex++) {
				cName = (string)aSrc[(int)nIndex - 1];
				for (nIndex2 = 1u; nIndex2 <= nFlds; nIndex2++) {
					oField = (rpSQLField)__Usual.ToObject(aFlds[(int)nIndex2 - 1]);
					// Every field whose name matches is added, so a duplicated name in the
					// expression or in aFlds adds more than one item.
					if (oField.cName == cName) {
						cLabel = oField.cAbsName;
						oLB.AddItem(Core.Right(cLabel, Core.SLen(cLabel) - nPrefix), nIndex2);
					}
				}
			}
		}


		/// <summary>New function for ReportPro_Sql class.</summary>
		internal static string RelExpFromListBox(cListBox oLB, string cTableName, __Array aFlds) {
			int nPrefix, nFlds;
			int nItems, nIndex;
			string cExp1, cExp2;
			int uValue;
			rpSQLField oField;

			// Construct parent relationship expression
			nPrefix = (int)Core.SLen(cTableName) + 1;
			nFlds = (int)RT.ALen(aFlds);
			cExp1 = "";
			cExp2 = "";
			nItems = oLB.ItemCount - 1;
			for (nIndex = 0; nIndex <= nItems; nIndex++) {
				// Values outside 1..nFlds are skipped, so items without a valid field index
				// contribute nothing.
				uValue = (int)oLB.GetItemValue((uint)nIndex);
				if (uValue > 0 && uValue <= nFlds) {
					oField = (rpSQLField)__Usual.ToObject(aFlds[uValue - 1]);
					cExp1 += oField.cName + ",";
					cExp2 += Core.Right(oField.cAbsName, (uint)(Core.SLen(oField.cAbsName) - nPrefix)) + ", ";
				}
			}
			// Drops the trailing comma, so fields ID and NAME give "ID,NAME".
			if (Core.SLen(cExp1) > 1u) {
				cExp1 = Core.Left(cExp1, Core.SLen(cExp1) - 1u);
			}
			if (Core.SLen(cExp2) > 1u) {
				cExp2 = Core.Left(cExp2, Core.SLen(cExp2) - 1u);
			}
			// The result is the field-name list and the display list joined by ";".
			return cExp1 + ";" + cExp2;
		}
	}

	internal static class SqlClauseBuilder {
		internal static string CreateColClause(__Array aFlds, string cDelimiter) {
			string cRetVal;
			string cOldDelim, cNewDelim;
			cRetVal = "";
			// Every dot in a qualified name becomes delimiter-dot-delimiter, so each part is
			// quoted separately: with delimiter " and table dbo.ORDERS, field ID becomes
			// "dbo"."ORDERS"."ID".
			cOldDelim = cDelimiter + "." + cDelimiter;
			uint nFlds;
			nFlds = RT.ALen(aFlds);
			rpSQLField oField;
			rpSQLTable oTable;
			uint nIndex;
			for (nIndex = 1u; nIndex <= nFlds; nIndex++) {
				oField = (rpSQLField)__Usual.ToObject(aFlds[(int)nIndex - 1]);
				if (oField.lUsed) {
					oTable = oField.oSQLTable;
					// An alias, when set, replaces the table name as qualifier.
					if (RT.Empty(oTable.cAlias)) {
						cNewDelim = oTable.cTable + "." + oField.cName;
					} else {
						cNewDelim = oTable.cAlias + "." + oField.cName;
					}
					cRetVal += cDelimiter + RT.StrTran(cNewDelim, ".", cOldDelim) + cDelimiter + ", ";
				}
			}
			if (Core.SLen(cRetVal) > 1u) {
				// Removes the final ", "; with no used fields the result is "".
				cRetVal = Core.Left(cRetVal, Core.SLen(cRetVal) - 2u);
			}
			return Core.AllTrim(cRetVal);
		}


		/// <summary>New function for ReportPro_Sql class.</summary>
		internal static bool CreateSQL1FromClause(rpSQLTable oPrimary, string cDelimiter, ref string cFrom) {
			// Tables are listed depth-first with a trailing ", " after each, which is left for the
			// caller to trim.
			cFrom += cDelimiter + RT.StrTran(oPrimary.cTable, ".", cDelimiter + "." + cDelimiter) + cDelimiter;
			if (!RT.Empty(oPrimary.cAlias)) {
				cFrom += " " + cDelimiter + oPrimary.cAlias + cDelimiter;
			}
			cFrom += ", ";
			uint nChild;
			nChild = RT.ALen(oPrimary.aChildTables);
			rpSQLTable oChild;
			uint nIndex;
			for (nIndex = 1u; nIndex <= nChild; nIndex++) {
				oChild = (rpSQLTable)__Usual.ToObject(oPrimary.aChildTables[(int)nIndex - 1]);
				// This comma-join form handles only join type "1"; any other child returns false,
				// leaving cFrom partly built.
				if (oChild.cJoinType != "1") {
					return false;
				}
				if (!CreateSQL1FromClause(oChild, cDelimiter, ref cFrom)) {
					return false;
				}
			}

			return true;
		}


		/// <summary>New function for ReportPro_Sql class.</summary>
		internal static bool CreateSQL1TableWhereClause(rpSQLTable oPrimary, string cDelimiter, ref string cWhere) {
			uint nChild;
			nChild = RT.ALen(oPrimary.aChildTables);
			rpSQLTable oChild;
			uint nIndex;
			uint nJoin, nJoinIndex;
			string cChildTable, cTable;
			__Array aChildRel = __Array.__ArrayNew(0);
			__Array aParentRel = __Array.__ArrayNew(0);
			__Array aChildOp = __Array.__ArrayNew(0);
			for (nIndex = 1u; nIndex <= nChild; nIndex++) {
				oChild = (rpSQLTable)__Usual.ToObject(oPrimary.aChildTables[(int)nIndex - 1]);
				if (oChild.cJoinType != "1") {
					return false;
				}

				// Convert table relationships to arrays
				aChildRel = Functions.SQLTableRelation2SQLArray(oChild.cRelationExp);
				aParentRel = Functions.SQLTableRelation2SQLArray(oChild.cParentExp);
				aChildOp = Functions.SQLTableRelation2SQLArray(oChild.cRelOp);

				if (RT.Empty(oChild.cAlias)) {
					cChildTable = cDelimiter + RT.StrTran(oChild.cTable, ".", cDelimiter + "." + cDelimiter) + cDelimiter;
				} else {
					cChildTable = cDelimiter + oChild.cAlias + cDelimiter;
				}
				if (RT.Empty(oPrimary.cAlias)) {
					cTable = cDelimiter + RT.StrTran(oPrimary.cTable, ".", cDelimiter + "." + cDelimiter) + cDelimiter;
				} else {
					cTable = cDelimiter + oPrimary.cAlias + cDelimiter;
				}

				// Only as many conditions are written as the shortest of the child columns, parent
				// columns and operators; extra entries in the longer lists are ignored.
				nJoin = (uint)RT.Min(RT.ALen(aChildRel), RT.Min(RT.ALen(aParentRel), RT.ALen(aChildOp)));
				for (nJoinIndex = 1u; nJoinIndex <= nJoin; nJoinIndex++) {
					// Each condition ends with " and ", so the caller must trim the last one; for
					// example ORDERS.CUSTID = CUST.ID.
					cWhere += cTable + "." + cDelimiter + (string)aParentRel[(int)nJoinIndex - 1] + cDelimiter + " " +
						(string)aChildOp[(int)nJoinIndex - 1] + " " + cChildTable + "." + cDelimiter +
						(string)aChildRel[(int)nJoinIndex - 1] + cDelimiter + " and ";
				}

				// Recurse for child tables of oChild
				if (!CreateSQL1TableWhereClause(oChild, cDelimiter, ref cWhere)) {
					return false;
				}
			}

			return true;
		}


		/// <summary>New function for ReportPro_Sql class.</summary>
		internal static bool CreateSQL2FromClause(rpSQLTable oPrimary, string cDelimiter, ref string cFrom, bool lFirst) {
			uint nChild;
			nChild = RT.ALen(oPrimary.aChildTables);
			rpSQLTable oChild;
			uint nIndex;
			uint nJoin, nJoinIndex;
			string cChildTable, cTable;
			__Array aChildRel = __Array.__ArrayNew(0);
			__Array aParentRel = __Array.__ArrayNew(0);
			__Array aChildOp = __Array.__ArrayNew(0);

			// Builds "primary JOIN child ON (...)" text depth-first; lFirst is true only for the
			// outermost call so the primary table is written once.
			for (nIndex = 1u; nIndex <= nChild; nIndex++) {
				oChild = (rpSQLTable)__Usual.ToObject(oPrimary.aChildTables[(int)nIndex - 1]);

				// Convert table relationships to arrays
				aChildRel = Functions.SQLTableRelation2SQLArray(oChild.cRelationExp);
				aParentRel = Functions.SQLTableRelation2SQLArray(oChild.cParentExp);
				aChildOp = Functions.SQLTableRelation2SQLArray(oChild.cRelOp);

				// Verify join relationships
				if ((nJoin = (uint)RT.Min(RT.ALen(aChildRel), RT.Min(RT.ALen(aParentRel), RT.ALen(aChildOp)))) != 0u) {
					cTable = cDelimiter + RT.StrTran(oPrimary.cTable, ".", cDelimiter + "." + cDelimiter) + cDelimiter;
					if (lFirst) {
						cFrom += cTable + " ";
					}
					if (!RT.Empty(oPrimary.cAlias)) {
						cTable = cDelimiter + oPrimary.cAlias + cDelimiter;
						if (lFirst) {
							cFrom += cTable + " ";
						}
					}
					// After the first JOIN only the join text is added; cTable keeps the alias if
					// one was set, so ON conditions use it.
					lFirst = false;
					// "2" gives FULL OUTER, "3" RIGHT OUTER and "4" LEFT OUTER; any other value,
					// including "1", gives INNER JOIN.
					switch (oChild.cJoinType) {
						case "2":
							cFrom += "FULL OUTER JOIN ";
							break;
						case "4":
							cFrom += "LEFT OUTER JOIN ";
							break;
						case "3":
							cFrom += "RIGHT OUTER JOIN ";
							break;
						default:
							cFrom += "INNER JOIN ";
							break;
					}
					cChildTable = cDelimiter + RT.StrTran(oChild.cTable, ".", cDelimiter + "." + cDelimiter) + cDelimiter;
					cFrom += cChildTable + " ";
					if (!RT.Empty(oChild.cAlias)) {
						cChildTable = cDelimiter + oChild.cAlias + cDelimiter;
						cFrom += cChildTable + " ";
					}
					cFrom += "ON (";
					for (nJoinIndex = 1u; nJoinIndex <= nJoin; nJoinIndex++) {
						cFrom += cTable + "." + cDelimiter + (string)aParentRel[(int)nJoinIndex - 1] + cDelimiter + " " +
							(string)aChildOp[(int)nJoinIndex - 1] + " " + cChildTable + "." + cDelimiter +
							(string)aChildRel[(int)nJoinIndex - 1] + cDelimiter + " and ";
					}
					// Cuts the last " and " (5 characters) and closes the ON list.
					cFrom = Core.Left(cFrom, Core.SLen(cFrom) - 5u) + ") " +
						" ";
				}

				// Recurse for child tables of oChild
				if (!CreateSQL2FromClause(oChild, cDelimiter, ref cFrom, false)) {
					return false;
				}
			}

			return true;
		}


		/// <summary>New function for ReportPro_Sql class.</summary>
		internal static object FindSQLParameter(string cName, __Array aParams) {
			// Matching ignores case and surrounding blanks, and the first match wins; null means
			// no parameter has that name.
			cName = ClassmateFunctions.UpperTrim(cName);
			uint nParams;
			nParams = RT.ALen(aParams);
			rpSQLParameter oParam;
			uint nIndex;
			for (nIndex = 1u; nIndex <= nParams; nIndex++) {
				oParam = (rpSQLParameter)__Usual.ToObject(aParams[(int)nIndex - 1]);
				if (cName == ClassmateFunctions.UpperTrim(oParam.cName)) {
					return oParam;
				}
			}

			return null;
		}


		/// <summary>New function for ReportPro_Sql class.</summary>
		internal static unsafe string InsertSQLParameters(string cWhere, __Array aParamsIn, __Array aParamsOut) {
			string cRetVal;

			uint nLen;
			nLen = Core.SLen(cWhere);
			byte* pString;
			if (nLen != 0u) {
				pString = (byte*)(void*)RT.MemAlloc(nLen);
				if (pString == null) {
					ClassmateFunctions.ThrowOutOfMemoryError("ReportPro");
				}
				// The text is copied to a native buffer so NextTokenPos can scan it by 1-based
				// byte positions.
				RT.MemCopyString((IntPtr)pString, cWhere, nLen);
				cRetVal = "";
				uint nToken, nLastToken, nSegmentStart;
				nLastToken = 1u;
				nSegmentStart = 1u;
				// Each pass looks for a pair of % signs; the text between them is a candidate
				// parameter name.
				while ((nToken = ReportPro3_Rdd.Functions.NextTokenPos(pString, nLastToken, nLen, "%")) < nLen &&
						(nLastToken = ReportPro3_Rdd.Functions.NextTokenPos(pString, nToken + 1u, nLen, "%")) <= nLen) {
					string cParam;
					rpSQLParameter oParam;
					// Adjacent %% signs give an empty name and are left in the text.
					if (nLastToken > nToken + 1u) {
						cParam = RT.Mem2String((IntPtr)pString + (int)(nToken + 1u - 1u), nLastToken - nToken - 1u);
						oParam = (rpSQLParameter)FindSQLParameter(cParam, aParamsIn);
						if (oParam != null) {
							// Text from the last copied position up to the opening % is kept and
							// the marker becomes "?", so aParamsOut lists parameters in
							// placeholder order; for "ID = %CUST%" with parameter CUST the result
							// is "ID = ?". An unknown name leaves its %name% text in place.
							cRetVal += RT.Mem2String((IntPtr)pString + (int)(nSegmentStart - 1u), nToken - nSegmentStart) + "?";
							nSegmentStart = nLastToken + 1u;
							RT.AAdd(aParamsOut, new __Usual((object)oParam));
						}
					}
				}
				// Appends whatever follows the last replaced marker.
				if (nSegmentStart <= nLen) {
					cRetVal += RT.Mem2String((IntPtr)pString + (int)(nSegmentStart - 1u), nLen - nSegmentStart + 1u);
				}
				RT.MemFree((IntPtr)pString);
			} else {
				// An empty WHERE text is returned unchanged and aParamsOut gets nothing.
				cRetVal = cWhere;
			}
			return cRetVal;
		}
	}

	internal static class SqlConnectionRegistry {
		// Global variable for SQL connections.
		internal static __Array aSQLConnections = __Array.__ArrayNew(0);
	}
}
