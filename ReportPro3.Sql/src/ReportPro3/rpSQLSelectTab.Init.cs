/*
 * Builds the query page of the SELECT editor from the ids in SelectTabIds. Each clause gets a
 * button or label and an edit, followed by the Distinct and NULL as default check boxes, the
 * delimiter label and edit, and finally PostInit.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Sql.SelectTabIds;

namespace ReportPro3
{
    public partial class rpSQLSelectTab
    {
        /// <summary>The query tab of the SELECT editor: an edit for each clause, with the button that builds it.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpSQLSelectTab(params __Usual[] args) : base(args)
        {
            oCCSelectBtn = new cPushButton(this, Ids.RPSQLSELECTTAB_SELECTBTN, __Usual._NIL, __Usual._NIL, "Select") { NameSym = "SelectBtn" };
            // A static label whose text is ", *"; it takes no input.
            oDCCommaStarText = new cTextControl(this, Ids.RPSQLSELECTTAB_COMMASTARTEXT, __Usual._NIL, __Usual._NIL, ", *");
            // The column, WHERE, filter and UNION text use multi-line edits; FROM, GROUP BY,
            // HAVING, sort and delimiter use single-line ones.
            oDCColEdit = new cMultiLineEdit(this, Ids.RPSQLSELECTTAB_COLEDIT);
            oDCFromText = new cTextControl(this, Ids.RPSQLSELECTTAB_FROMTEXT, __Usual._NIL, __Usual._NIL, "From");
            // The FROM edit is the only one on this page given an explicit size, 600 by 22.
            oDCTablesEdit = new cSingleLineEdit(this, Ids.RPSQLSELECTTAB_TABLESEDIT, __Usual._NIL, new cDimension(600, 22));
            // FROM and WHERE have only labels, while the column, filter, group, having, sort and
            // union edits each come with a button that has its own symbol.
            oDCWhereText = new cTextControl(this, Ids.RPSQLSELECTTAB_WHERETEXT, __Usual._NIL, __Usual._NIL, "Where");
            oDCRelEdit = new cMultiLineEdit(this, Ids.RPSQLSELECTTAB_RELEDIT);
            oCCFilterBtn = new cPushButton(this, Ids.RPSQLSELECTTAB_FILTERBTN, __Usual._NIL, __Usual._NIL, "Filter") { NameSym = "FilterBtn" };
            oDCFilterEdit = new cMultiLineEdit(this, Ids.RPSQLSELECTTAB_FILTEREDIT);
            oCCGroupBtn = new cPushButton(this, Ids.RPSQLSELECTTAB_GROUPBTN, __Usual._NIL, __Usual._NIL, "Group") { NameSym = "GroupBtn" };
            oDCGroupByEdit = new cSingleLineEdit(this, Ids.RPSQLSELECTTAB_GROUPBYEDIT);
            oCCHavingBtn = new cPushButton(this, Ids.RPSQLSELECTTAB_HAVINGBTN, __Usual._NIL, __Usual._NIL, "Having") { NameSym = "HavingBtn" };
            oDCHavingEdit = new cSingleLineEdit(this, Ids.RPSQLSELECTTAB_HAVINGEDIT);
            oCCSortBtn = new cPushButton(this, Ids.RPSQLSELECTTAB_SORTBTN, __Usual._NIL, __Usual._NIL, "Sort") { NameSym = "SortBtn" };
            oDCSortEdit = new cSingleLineEdit(this, Ids.RPSQLSELECTTAB_SORTEDIT);
            oCCUnionBtn = new cPushButton(this, Ids.RPSQLSELECTTAB_UNIONBTN, __Usual._NIL, __Usual._NIL, "Union") { NameSym = "UnionBtn" };
            oDCUnionEdit = new cMultiLineEdit(this, Ids.RPSQLSELECTTAB_UNIONEDIT);
            // The two check boxes are kept in oDC fields like the edits, not in oCC fields like
            // the buttons.
            oDCDistinctBtn = new cCheckBox(this, Ids.RPSQLSELECTTAB_DISTINCTBTN, __Usual._NIL, __Usual._NIL, "Distinct");
            oDCNullAsDefault = new cCheckBox(this, Ids.RPSQLSELECTTAB_NULLASDEFAULT, __Usual._NIL, __Usual._NIL, "NULL as default");
            oDCDelimText = new cTextControl(this, Ids.RPSQLSELECTTAB_DELIMTEXT, __Usual._NIL, __Usual._NIL, "Delimiter");
            oDCDelimiterEdit = new cSingleLineEdit(this, Ids.RPSQLSELECTTAB_DELIMITEREDIT);
            PostInit(Parent, __Usual._NIL);
        }
    }
}
