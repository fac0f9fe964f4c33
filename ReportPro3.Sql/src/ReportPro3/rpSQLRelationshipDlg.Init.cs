/*
 * Builds the join editor from the ids in RelationDialogHelpers. In order, it creates a join-type
 * group of four radio buttons, labels and combo boxes for parent and child, and list boxes for
 * parent columns, operators and child columns. Six operator speed buttons follow, then Add,
 * Delete, OK and Cancel, and the two field arrays are set empty before PostInit.
 * rpSQLTable.Menu_SetRelationship opens this dialog. When InitParams returns true, it reads back
 * the parent and child expressions, the operators and the join type.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Sql.RelationDialogHelpers;

namespace ReportPro3
{
    public partial class rpSQLRelationshipDlg
    {
        /// <summary>
        /// The join editor: the join type, the parent's and the child's columns, the operators
        /// between them and the buttons that edit the rows. The field arrays start empty.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpSQLRelationshipDlg(params __Usual[] args) : base(args)
        {
            oDCJoinGroup = new cGroupBox(this, Ids.RPSQLRELATIONSHIPDLG_JOINGROUP, __Usual._NIL, __Usual._NIL, "Join");
            oCCInnerBtn = new cRadioButton(this, Ids.RPSQLRELATIONSHIPDLG_INNERBTN, __Usual._NIL, __Usual._NIL, "Inner");
            oCCOuterBtn = new cRadioButton(this, Ids.RPSQLRELATIONSHIPDLG_OUTERBTN, __Usual._NIL, __Usual._NIL, "Outer");
            oCCLOuterBtn = new cRadioButton(this, Ids.RPSQLRELATIONSHIPDLG_LOUTERBTN, __Usual._NIL, __Usual._NIL, "Left outer");
            oCCROuterBtn = new cRadioButton(this, Ids.RPSQLRELATIONSHIPDLG_ROUTERBTN, __Usual._NIL, __Usual._NIL, "Right outer");
            oDCParentText = new cTextControl(this, Ids.RPSQLRELATIONSHIPDLG_PARENTTEXT, __Usual._NIL, __Usual._NIL, "Parent");
            oDCParentCombo = new cComboBox(this, Ids.RPSQLRELATIONSHIPDLG_PARENTCOMBO);
            oDCChildText = new cTextControl(this, Ids.RPSQLRELATIONSHIPDLG_CHILDTEXT, __Usual._NIL, __Usual._NIL, "Child");
            oDCChildCombo = new cComboBox(this, Ids.RPSQLRELATIONSHIPDLG_CHILDCOMBO);
            // The three lists share a height of 160, with the 60-wide operator list between two
            // 200-wide column lists.
            oDCParentListBox = new cListBox(this, Ids.RPSQLRELATIONSHIPDLG_PARENTLISTBOX, __Usual._NIL, new cDimension(200, 160));
            oDCOpListBox = new cListBox(this, Ids.RPSQLRELATIONSHIPDLG_OPLISTBOX, __Usual._NIL, new cDimension(60, 160));
            oDCChildListBox = new cListBox(this, Ids.RPSQLRELATIONSHIPDLG_CHILDLISTBOX, __Usual._NIL, new cDimension(200, 160));
            oCCLTBtn = new cSpeedButton(this, Ids.RPSQLRELATIONSHIPDLG_LTBTN, __Usual._NIL, __Usual._NIL, "<") { NameSym = "LTBtn" };
            oCCLTEBtn = new cSpeedButton(this, Ids.RPSQLRELATIONSHIPDLG_LTEBTN, __Usual._NIL, __Usual._NIL, "<=") { NameSym = "LTEBtn" };
            oCCEBtn = new cSpeedButton(this, Ids.RPSQLRELATIONSHIPDLG_EBTN, __Usual._NIL, __Usual._NIL, "=") { NameSym = "EBtn" };
            // The last three operator buttons are held in NotEqualButton, GreaterThanOrEqualButton
            // and GreaterThanButton instead of oCC fields.
            NotEqualButton = new cSpeedButton(this, Ids.RPSQLRELATIONSHIPDLG_NEBTN, __Usual._NIL, __Usual._NIL, "<>") { NameSym = "NEBtn" };
            // These two buttons carry the symbols GreaterThanOrEqualClick and GreaterThanClick,
            // not ...Btn symbols like the other operator buttons.
            GreaterThanOrEqualButton = new cSpeedButton(this, Ids.RPSQLRELATIONSHIPDLG_GTEBTN, __Usual._NIL, __Usual._NIL, ">=") { NameSym = "GreaterThanOrEqualClick" };
            GreaterThanButton = new cSpeedButton(this, Ids.RPSQLRELATIONSHIPDLG_GTBTN, __Usual._NIL, __Usual._NIL, ">") { NameSym = "GreaterThanClick" };
            // Add and Delete are push buttons, unlike the speed buttons above.
            oCCAddBtn = new cPushButton(this, Ids.RPSQLRELATIONSHIPDLG_ADDBTN, __Usual._NIL, __Usual._NIL, "Add") { NameSym = "AddBtn" };
            oCCDeleteBtn = new cPushButton(this, Ids.RPSQLRELATIONSHIPDLG_DELETEBTN, __Usual._NIL, __Usual._NIL, "Delete") { NameSym = "DeleteBtn" };
            oCCOKBtn = new cPushButton(this, Ids.RPSQLRELATIONSHIPDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPSQLRELATIONSHIPDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            // Both arrays are empty, not unset, by the time PostInit runs.
            aParentFlds = new __Array();
            aChildFlds = new __Array();
            PostInit(Parent, __Usual._NIL);
        }
    }
}
