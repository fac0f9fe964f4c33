/*
 * Shows the parts of a SQL query's SELECT statement in editable boxes, reaching the query through
 * the parent rpSQLSelectDlg. Each clause button opens an expression builder on the box's current
 * text, the report section, the query and a freshly built field list. It writes the result back
 * only when the builder returns true. InitParams loads the boxes from the query. After that,
 * editing the delimiter box rebuilds the FROM and WHERE boxes from the query's primary table.
 */
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static Classmate_Gui.Functions;
using static ReportPro3_Rdd.Functions;
using static ReportPro3_Sql.Functions;
using Classmate;
using ReportPro3_Rdd;
using ReportPro3_Sql;

namespace ReportPro3
{
public unsafe partial class rpSQLSelectTab : rpDialog
{
	public cPushButton oCCSelectBtn;
	public cMultiLineEdit oDCColEdit;
	public cTextControl oDCCommaStarText;
	public cTextControl oDCFromText;
	public cSingleLineEdit oDCTablesEdit;
	public cTextControl oDCWhereText;
	public cMultiLineEdit oDCRelEdit;
	public cPushButton oCCFilterBtn;
	public cMultiLineEdit oDCFilterEdit;
	public cPushButton oCCGroupBtn;
	public cSingleLineEdit oDCGroupByEdit;
	public cPushButton oCCHavingBtn;
	public cSingleLineEdit oDCHavingEdit;
	public cPushButton oCCSortBtn;
	public cSingleLineEdit oDCSortEdit;
	public cPushButton oCCUnionBtn;
	public cMultiLineEdit oDCUnionEdit;
	public cCheckBox oDCDistinctBtn;
	public cCheckBox oDCNullAsDefault;
	public cTextControl oDCDelimText;
	public cSingleLineEdit oDCDelimiterEdit;
	/// <summary>
	/// False while InitParams fills the boxes, so OnEditChange does not rebuild FROM and WHERE
	/// while the stored values are being loaded.
	/// </summary>
	protected bool lStable;

	public virtual object Section 
	{
		get
		{
			var oSQLQuery = SQLQuery;
			var oDataSource = oSQLQuery.oDataSource;
			return oDataSource.oSection;
		}
	}

	/// <summary>
	/// The parent must be an rpSQLSelectDlg; any other parent makes the cast throw.
	/// </summary>
	public virtual rpSQLQuery SQLQuery 
	{
		get
		{
			var oSQLSelectDlg = (rpSQLSelectDlg)oParent;
			return oSQLSelectDlg.SQLQuery;
		}
	}

	/// <summary>
	/// Builds a new array on every read, one clone per query field, with cAbsName set to a
	/// delimited, qualified name for the expression builder.
	/// </summary>
	public virtual __Array SQLQueryFields 
	{
		get
		{
			rpSQLQuery oSQLQuery;
			var cSQLColDelim = "";
			var cNotDelim = "";
			var cField = "";
			__Array aFields = null;
			__Array aFlds = null;
			int nFields = 0;
			int i = 0;
			__Array aOrigFlds = null;
			aOrigFlds = ArrayNew(0);
			oSQLQuery = (rpSQLQuery)SQLQuery;
			cSQLColDelim = oSQLQuery.cSQLColDelim;
			// Delimiter, dot, delimiter: replacing each dot with this closes one name part and
			// opens the next.
			cNotDelim = cSQLColDelim + "." + cSQLColDelim;
			aFlds = oSQLQuery.aFlds;
			// Query fields are walked 1-based up to ALen, indexing the array with i - 1.
			nFields = (int)ALen(aFlds);
			for (i = 1; i <= nFields; i += 1)
			{
				var oSQLFld = (rpSQLField)(object)aFlds[i - 1];
				oSQLFld = (rpSQLField)oSQLFld.Clone();
				var oSQLTable = oSQLFld.oSQLTable;
				// A non-empty alias takes the place of the table name as the qualifier.
				if (Empty(oSQLTable.cAlias))
				{
					cField = oSQLTable.cTable;
				}
				else
				{
					cField = oSQLTable.cAlias;
				}
				cField = cField + "." + oSQLFld.cName;
				// E.g. with delimiter " and alias c, field name gives "c.name", which becomes
				// c"."name and then "c"."name" after wrapping. An empty delimiter leaves c.name
				// unchanged.
				oSQLFld.cAbsName = cSQLColDelim + StrTran(cField, ".", cNotDelim) + cSQLColDelim;
				AAdd(aOrigFlds, oSQLFld);
			}
			aFields = aOrigFlds;
			return aFields;
		}
	}
	public virtual void FilterBtn() 
	{
		var oSQLSelectDlg = (rpSQLSelectDlg)oParent;
		// Only the filter builder gets the parent dialog's SQL parameters; the other clause
		// builders pass null in that place.
		var aParams = oSQLSelectDlg.SQLParams;
		var oExpBuilderDlg = new rpExpBuilderDlg(this);
		bool lOk = oExpBuilderDlg.InitParams(rpLangString(4650), 
                     (rpBaseSection)Section, 
                     oDCFilterEdit.TextValue, 
                     false, 
                     true, 
                     0, 
                     true, 
                     new __Array(new object[] { SQLQuery }), 
                     SQLQueryFields, 
                     null, 
                     null, 
                     aParams, 
                     false);
		if (lOk)
		{
			// A cancelled builder leaves the box's text as it was.
			oDCFilterEdit.TextValue = oExpBuilderDlg.Expression;
		}
	}

	public virtual void GroupBtn() 
	{
		var oExpBuilderDlg = new rpExpBuilderDlg(this);
		bool lOk = oExpBuilderDlg.InitParams(rpLangString(4880), 
                     (rpBaseSection)Section, 
                     oDCGroupByEdit.TextValue, 
                     false, 
                     true, 
                     0, 
                     true, 
                     new __Array(new object[] { SQLQuery }), 
                     SQLQueryFields, 
                     null, 
                     null, 
                     null, 
                     false);
		if (lOk)
		{
			oDCGroupByEdit.TextValue = oExpBuilderDlg.Expression;
		}
	}

	public virtual void HavingBtn() 
	{
		var oExpBuilderDlg = new rpExpBuilderDlg(this);
		bool lOk = oExpBuilderDlg.InitParams(rpLangString(4881), 
                     (rpBaseSection)Section, 
                     oDCHavingEdit.TextValue, 
                     false, 
                     true, 
                     0, 
                     true, 
                     new __Array(new object[] { SQLQuery }), 
                     SQLQueryFields, 
                     null, 
                     null, 
                     null, 
                     false);
		if (lOk)
		{
			oDCHavingEdit.TextValue = oExpBuilderDlg.Expression;
		}
	}

	/// <summary>
	/// Only reads from the query into the boxes and always returns true.
	/// </summary>
	public virtual bool InitParams(rpSQLQuery oSQLQuery) 
	{
		cHelpTopic = "SQL Select Statement - Query Tab";
		oCCSelectBtn.Caption = rpLangString(4888);
		oDCFromText.Caption = rpLangString(4878);
		oDCWhereText.Caption = rpLangString(4892);
		oCCFilterBtn.Caption = rpLangString(4877);
		oCCGroupBtn.Caption = rpLangString(4880);
		oCCHavingBtn.Caption = rpLangString(4881);
		oCCSortBtn.Caption = rpLangString(4882);
		oCCUnionBtn.Caption = rpLangString(4891);
		oDCDistinctBtn.Caption = rpLangString(4875);
		oDCNullAsDefault.Caption = rpLangString(4872);
		oDCDelimText.Caption = rpLangString(4874);
		lStable = false;
		oDCDistinctBtn.Checked = oSQLQuery.lSQLDistinct;
		oDCColEdit.TextValue = oSQLQuery.cSQLUserCols;
		oDCNullAsDefault.Checked = oSQLQuery.lNullAsDefault;
		oDCTablesEdit.TextValue = oSQLQuery.cSQLFrom;
		oDCRelEdit.TextValue = oSQLQuery.cSQLWhere;
		oDCFilterEdit.TextValue = oSQLQuery.cSQLFilter;
		oDCGroupByEdit.TextValue = oSQLQuery.cSQLGroupBy;
		oDCHavingEdit.TextValue = oSQLQuery.cSQLHaving;
		oDCSortEdit.TextValue = oSQLQuery.cSQLOrderBy;
		oDCUnionEdit.TextValue = oSQLQuery.cSQLUnion;
		// The delimiter is set before lStable turns true, so loading it never triggers the FROM
		// and WHERE rebuild.
		oDCDelimiterEdit.TextValue = oSQLQuery.cSQLColDelim;
		lStable = true;
		return true;
	}

	/// <summary>
	/// Once loading is done, each change to the delimiter box replaces the FROM and WHERE boxes
	/// with clauses regenerated for the primary table and the new delimiter, so hand edits to those
	/// two boxes are lost. The primary table is read on every edit change, whichever box changed.
	/// </summary>
	public override int OnEditChange(cControlEvent oEvent) 
	{
		var oSQLTable = SQLQuery.oPrimary;
		if (lStable && (object)oEvent.Control == (object)oDCDelimiterEdit)
		{
			oDCTablesEdit.TextValue = CreateFromClause(oSQLTable, oDCDelimiterEdit.TextValue);
			oDCRelEdit.TextValue = CreateTableWhereClause(oSQLTable, oDCDelimiterEdit.TextValue);
		}
		return base.OnEditChange(oEvent);
	}

	/// <summary>
	/// Follows the same pattern as the other clause buttons: only the title and the box read and
	/// written differ.
	/// </summary>
	public virtual void SelectBtn() 
	{
		var oExpBuilderDlg = new rpExpBuilderDlg(this);
		bool lOk = oExpBuilderDlg.InitParams(rpLangString(4888), 
                     (rpBaseSection)Section, 
                     oDCColEdit.TextValue, 
                     false, 
                     true, 
                     0, 
                     true, 
                     new __Array(new object[] { SQLQuery }), 
                     SQLQueryFields, 
                     null, 
                     null, 
                     null, 
                     false);
		if (lOk)
		{
			oDCColEdit.TextValue = oExpBuilderDlg.Expression;
		}
	}

	public virtual void SortBtn() 
	{
		var oExpBuilderDlg = new rpExpBuilderDlg(this);
		bool lOk = oExpBuilderDlg.InitParams(rpLangString(4709), 
                     (rpBaseSection)Section, 
                     oDCSortEdit.TextValue, 
                     false, 
                     true, 
                     0, 
                     true, 
                     new __Array(new object[] { SQLQuery }), 
                     SQLQueryFields, 
                     null, 
                     null, 
                     null, 
                     false);
		if (lOk)
		{
			oDCSortEdit.TextValue = oExpBuilderDlg.Expression;
		}
	}

	public virtual void UnionBtn() 
	{
		var oExpBuilderDlg = new rpExpBuilderDlg(this);
		bool lOk = oExpBuilderDlg.InitParams(rpLangString(4891), 
                     (rpBaseSection)Section, 
                     oDCUnionEdit.TextValue, 
                     false, 
                     true, 
                     0, 
                     true, 
                     new __Array(new object[] { SQLQuery }), 
                     SQLQueryFields, 
                     null, 
                     null, 
                     null, 
                     false);
		if (lOk)
		{
			oDCUnionEdit.TextValue = oExpBuilderDlg.Expression;
		}
	}

}
}
