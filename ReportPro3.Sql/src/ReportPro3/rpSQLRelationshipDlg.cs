/*
 * Edits how a child SQL table joins its parent, one join condition per row. Three list boxes hold
 * each row's parent column, operator and child column, and every handler keeps their selections on
 * the same index. The combos replace the selected row's column, the operator buttons replace its
 * operator, and the radio buttons pick a join type code. InitParams loads the rows from the child
 * table. OnClose, on an OK result, turns the rows into the strings the properties return.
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
public unsafe partial class rpSQLRelationshipDlg : rpDialog
{
	protected cGroupBox oDCJoinGroup;
	protected cTextControl oDCParentText;
	protected cTextControl oDCChildText;
	protected cListBox oDCParentListBox;
	protected cListBox oDCOpListBox;
	protected cListBox oDCChildListBox;
	protected cRadioButton oCCInnerBtn;
	protected cRadioButton oCCOuterBtn;
	protected cRadioButton oCCLOuterBtn;
	protected cRadioButton oCCROuterBtn;
	protected cSpeedButton oCCLTBtn;
	protected cSpeedButton oCCLTEBtn;
	protected cSpeedButton oCCEBtn;
	protected cSpeedButton NotEqualButton;
	protected cSpeedButton GreaterThanOrEqualButton;
	protected cSpeedButton GreaterThanButton;
	protected cComboBox oDCChildCombo;
	protected cComboBox oDCParentCombo;
	protected cPushButton oCCAddBtn;
	protected cPushButton oCCDeleteBtn;
	protected cPushButton oCCOKBtn;
	protected cPushButton oCCCancelBtn;
	protected bool lChanged;
	protected rpSQLTable oParentTable;
	protected rpSQLTable oChildTable;
	/// <summary>
	/// Field lists of each table, passed to AddFields2List and to the helpers that map list rows to
	/// and from relation expressions; cleared in OnClose.
	/// </summary>
	protected __Array aParentFlds;
	protected __Array aChildFlds;
	protected string cParentExp;
	protected string cChildExp;
	/// <summary>
	/// Operators joined by commas in row order, e.g. rows with = and &lt; give "=,&lt;".
	/// </summary>
	protected string cRelExp;

	public virtual string ChildRelationExpression 
	{
		get
		{
			return cChildExp;
		}
	}

	public virtual string ParentRelationExpression 
	{
		get
		{
			return cParentExp;
		}
	}

	public virtual string RelationOperators 
	{
		get
		{
			return cRelExp;
		}
	}

	/// <summary>
	/// These are the same codes InitParams reads from cJoinType: outer 2, left outer 4, right outer
	/// 3, and 1 for inner or when no button is pressed.
	/// </summary>
	public virtual string RelationType 
	{
		get
		{
			if (oCCOuterBtn.Pressed)
			{
				return "2";
			}
			else if (oCCLOuterBtn.Pressed)
			{
				return "4";
			}
			else if (oCCROuterBtn.Pressed)
			{
				return "3";
			}
			else
			{
				return "1";
			}
		}
	}
	/// <summary>
	/// Both combos are reset first, so a new row always starts with each table's first column and
	/// "=", not the combos' current choices. The new last row is then selected in all three lists
	/// so they stay aligned.
	/// </summary>
	public virtual void AddBtn() 
	{
		oDCParentCombo.CurrentItemNo = 0;
		oDCChildCombo.CurrentItemNo = 0;
		oDCParentListBox.AddItem(oDCParentCombo.CurrentItem, oDCParentCombo.CurrentItemValue);
		oDCOpListBox.AddItem("=", __Usual._NIL);
		oDCChildListBox.AddItem(oDCChildCombo.CurrentItem, oDCChildCombo.CurrentItemValue);
		int nItem = oDCParentListBox.ItemCount - 1;
		oDCParentListBox.CurrentItemNo = nItem;
		oDCOpListBox.CurrentItemNo = nItem;
		oDCChildListBox.CurrentItemNo = nItem;
	}

	public virtual void AssignOp(string cOp) 
	{
		int i = 0;
		// Nothing happens with no selection (-1). The new operator is inserted at i, pushing the
		// old one to i+1, which is then deleted; e.g. i=2 inserts at 2 and deletes 3.
		if ((i = oDCOpListBox.CurrentItemNo) >= 0)
		{
			oDCOpListBox.InsertItem(cOp, i, __Usual._NIL);
			oDCOpListBox.DeleteItem((uint)(i + 1));
			oDCOpListBox.CurrentItemNo = i;
		}
	}

	public virtual void DeleteBtn() 
	{
		int i = 0;
		if ((i = oDCParentListBox.CurrentItemNo) >= 0)
		{
			oDCParentListBox.DeleteItem((uint)i);
			oDCOpListBox.DeleteItem((uint)i);
			oDCChildListBox.DeleteItem((uint)i);
			int j = oDCParentListBox.ItemCount;
			uint k = (uint)j;
			// An emptied list gets a default row back through AddBtn, so at least one condition
			// row remains.
			if (j == 0)
			{
				AddBtn();
			}
			else
			{
				// Deleting the last row moves the selection up: with 3 rows, deleting index 2
				// leaves a count of 2, so i becomes 1. Otherwise the row that slid into index i is
				// selected.
				if (i >= k)
				{
					i = i - 1;
				}
				oDCParentListBox.CurrentItemNo = i;
				oDCOpListBox.CurrentItemNo = i;
				oDCChildListBox.CurrentItemNo = i;
			}
		}
	}

	public virtual void EBtn() 
	{
		AssignOp("=");
	}

	public virtual void GreaterThanClick() 
	{
		AssignOp(">");
	}

	public virtual void GreaterThanOrEqualClick() 
	{
		AssignOp(">=");
	}

	public virtual bool InitParams(rpSQLTable oParentTable, rpSQLTable oChildTable) 
	{
		cHelpTopic = "SQL Table Relationship";
		lChanged = false;
		Caption = rpLangString(4883);
		oDCJoinGroup.Caption = rpLangString(4886);
		oDCJoinGroup.Caption = rpLangString(4885);
		oCCInnerBtn.Caption = rpLangString(4685);
		oCCLOuterBtn.Caption = rpLangString(4686);
		oCCOuterBtn.Caption = rpLangString(4687);
		oCCROuterBtn.Caption = rpLangString(4688);
		oCCAddBtn.Caption = rpLangString(4532);
		oCCDeleteBtn.Caption = rpLangString(4536);
		oCCOKBtn.Caption = rpLangString(4005);
		oCCCancelBtn.Caption = rpLangString(4002);
		this.oParentTable = (rpSQLTable)oParentTable;
		this.oChildTable = (rpSQLTable)oChildTable;
		oDCParentText.Caption = rpLangString(4887) + "  (" + oParentTable.cAbsName + ")";
		oDCChildText.Caption = rpLangString(4884) + "  (" + oChildTable.cAbsName + ")";
		oParentTable.AddFields2List(aParentFlds);
		oChildTable.AddFields2List(aChildFlds);
		RelationDialogHelpers.LoadComboWithTableCols(oDCParentCombo, oParentTable.cAbsName, aParentFlds);
		RelationDialogHelpers.LoadComboWithTableCols(oDCChildCombo, oChildTable.cAbsName, aChildFlds);
		// Both column lists are filled from expressions stored on the child table: cParentExp for
		// the parent side and cRelationExp for the child side.
		RelationDialogHelpers.LoadListboxWithRelCols(oDCParentListBox, oChildTable.cParentExp, aParentFlds, oParentTable.cAbsName);
		RelationDialogHelpers.LoadListboxWithRelCols(oDCChildListBox, oChildTable.cRelationExp, aChildFlds, oChildTable.cAbsName);
		oDCOpListBox.FillUsing(SQLTableRelation2SQLArray(oChildTable.cRelOp));
		// Row 0 is selected and its column text copied into each combo, so the combos start on the
		// first condition.
		oDCParentListBox.CurrentItemNo = 0;
		oDCParentCombo.TextValue = oDCParentListBox.TextValue;
		oDCChildListBox.CurrentItemNo = 0;
		oDCChildCombo.TextValue = oDCChildListBox.TextValue;
		oDCOpListBox.CurrentItemNo = 0;
		// A code outside 1 to 4 leaves every join button unpressed, which RelationType then
		// reports as "1".
		if (oChildTable.cJoinType == "1")
		{
			oCCInnerBtn.Pressed = true; 
		}
		else if (oChildTable.cJoinType == "2")
		{
			oCCOuterBtn.Pressed = true; 
		}
		else if (oChildTable.cJoinType == "4")
		{
			oCCLOuterBtn.Pressed = true; 
		}
		else if (oChildTable.cJoinType == "3")
		{
			oCCROuterBtn.Pressed = true; 
		}
		Show(1);
		return Result == 1;
	}

	public virtual void LTBtn() 
	{
		AssignOp("<");
	}

	public virtual void LTEBtn() 
	{
		AssignOp("<=");
	}

	public virtual void NEBtn() 
	{
		AssignOp("<>");
	}

	public override int OnClose(cEvent oEvent) 
	{
		// Only an OK result rebuilds the three strings; otherwise they keep what they held. The
		// table and field references are released either way.
		if (Result == 1)
		{
			cParentExp = RelationDialogHelpers.RelExpFromListBox(oDCParentListBox, oParentTable.cAbsName, aParentFlds);
			cChildExp = RelationDialogHelpers.RelExpFromListBox(oDCChildListBox, oChildTable.cAbsName, aChildFlds);
			cRelExp = "";
			for (uint i = 0; i <= oDCOpListBox.ItemCount - 1; i += 1)
			{
				cRelExp = cRelExp + oDCOpListBox.GetItemText((int)i) + ",";
			}
			uint j;
			// Drops the trailing comma; e.g. "=,<," becomes "=,<".
			if ((j = SLen(cRelExp)) > 1)
			{
				cRelExp = Left(cRelExp, j - 1);
			}
		}
		oParentTable = null;
		oChildTable = null;
		aParentFlds = null;
		aChildFlds = null;
		return base.OnClose(oEvent);
	}

	/// <summary>
	/// Selecting a row in any of the three lists moves the other two to the same index. A combo
	/// pick replaces the selected row's column in its list by the same insert-then-delete as
	/// AssignOp. A combo with no item chosen (-1) changes nothing.
	/// </summary>
	public override int OnListBoxSelect(cControlEvent oEvent) 
	{
		cControl oCtrl;
		oCtrl = (cControl)oEvent.Control;
		int i;
		if ((object)oCtrl == (object)oDCParentListBox)
		{
			i = oDCParentListBox.CurrentItemNo;
			oDCOpListBox.CurrentItemNo = i;
			oDCChildListBox.CurrentItemNo = i;
		}
		else if ((object)oCtrl == (object)oDCOpListBox)
		{
			i = oDCOpListBox.CurrentItemNo;
			oDCParentListBox.CurrentItemNo = i;
			oDCChildListBox.CurrentItemNo = i;
		}
		else if ((object)oCtrl == (object)oDCChildListBox)
		{
			i = oDCChildListBox.CurrentItemNo;
			oDCParentListBox.CurrentItemNo = i;
			oDCOpListBox.CurrentItemNo = i;
		}
		else if ((object)oCtrl == (object)oDCParentCombo)
		{
			if (oDCParentCombo.CurrentItemNo >= 0)
			{
				i = oDCParentListBox.CurrentItemNo;
				oDCParentListBox.InsertItem(oDCParentCombo.CurrentItem, i, oDCParentCombo.CurrentItemValue);
				oDCParentListBox.DeleteItem((uint)(i + 1));
				oDCParentListBox.CurrentItemNo = i;
			}
		}
		else if ((object)oCtrl == (object)oDCChildCombo)
		{
			if (oDCChildCombo.CurrentItemNo >= 0)
			{
				i = oDCChildListBox.CurrentItemNo;
				oDCChildListBox.InsertItem(oDCChildCombo.CurrentItem, i, oDCChildCombo.CurrentItemValue);
				oDCChildListBox.DeleteItem((uint)(i + 1));
				oDCChildListBox.CurrentItemNo = i;
			}
		}
		return base.OnListBoxSelect(oEvent);
	}

}
}
