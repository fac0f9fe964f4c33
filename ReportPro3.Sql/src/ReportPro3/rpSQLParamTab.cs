using XSharp;
using static XSharp.RT.Functions;
using Classmate;
using Ids = ReportPro3_Sql.ParamTabIds;

namespace ReportPro3
{
/// <summary>
/// Parameters tab of the SQL select dialog: the query's parameters, each a name written as %NAME%
/// in the filter and the expression that gives its value. It edits copies, so the query keeps its
/// own until the dialog ends with OK.
/// </summary>
public class rpSQLParamTab : rpDialog
{
	public cListBox oDCParamListBox;
	public cTextControl oDCNameText;
	public cSingleLineEdit oDCNameEdit;
	public cTextControl oDCExpText;
	public cSingleLineEdit oDCExpEdit;
	public cPushButton oCCAddBtn;
	public cPushButton oCCDeleteBtn;
	protected __Array aParams;
	/// <summary>False while a parameter is shown in the edits, so their change events do not write it back.</summary>
	protected bool lStable;

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
	public rpSQLParamTab(params __Usual[] args) : base(args)
	{
		oDCParamListBox = new cListBox(this, Ids.RPSQLPARAMTAB_PARAMLISTBOX);
		oDCNameText = new cTextControl(this, Ids.RPSQLPARAMTAB_NAMETEXT, __Usual._NIL, __Usual._NIL, "Name");
		oDCNameEdit = new cSingleLineEdit(this, Ids.RPSQLPARAMTAB_NAMEEDIT);
		oDCExpText = new cTextControl(this, Ids.RPSQLPARAMTAB_EXPTEXT, __Usual._NIL, __Usual._NIL, "Expression");
		oDCExpEdit = new cSingleLineEdit(this, Ids.RPSQLPARAMTAB_EXPEDIT, __Usual._NIL, new cDimension(600, 22));
		oCCAddBtn = new cPushButton(this, Ids.RPSQLPARAMTAB_ADDBTN, __Usual._NIL, __Usual._NIL, "Add") { NameSym = "AddBtn" };
		oCCDeleteBtn = new cPushButton(this, Ids.RPSQLPARAMTAB_DELETEBTN, __Usual._NIL, __Usual._NIL, "Delete") { NameSym = "DeleteBtn" };
		aParams = new __Array();
		lStable = true;
		PostInit(Parent, __Usual._NIL);
	}

	/// <summary>The parameters as edited.</summary>
	public virtual __Array SQLParams
	{
		get
		{
			return aParams;
		}
	}

	/// <summary>Adds a parameter of the name and expression in the edits.</summary>
	public virtual void AddBtn()
	{
		rpSQLParameter oParam;
		oParam = new rpSQLParameter(oDCNameEdit.TextValue, oDCExpEdit.TextValue);
		AAdd(aParams, oParam);
		oDCParamListBox.AddItem(oParam.cName, __Usual._NIL);
		oDCParamListBox.CurrentItemNo = oDCParamListBox.ItemCount - 1;
	}

	/// <summary>Removes the selected parameter and shows the one that takes its place.</summary>
	public virtual void DeleteBtn()
	{
		int i;
		if ((i = oDCParamListBox.CurrentItemNo) >= 0)
		{
			ADel(aParams, (uint)i + 1);
			ASize(aParams, ALen(aParams) - 1);
			oDCParamListBox.DeleteItem((uint)i);
			oDCParamListBox.CurrentItemNo = i < oDCParamListBox.ItemCount ? i : i - 1;
			ShowParam();
		}
	}

	public virtual bool InitParams(rpSQLQuery oSQLQuery)
	{
		rpSQLParameter oParam;
		uint nParams;
		nParams = ALen(oSQLQuery.aSQLParams);
		for (uint x = 1u; x <= nParams; x++)
		{
			oParam = (rpSQLParameter)__Usual.ToObject(oSQLQuery.aSQLParams[(int)x - 1]);
			AAdd(aParams, new rpSQLParameter(oParam.cName, oParam.cExpression));
			oDCParamListBox.AddItem(oParam.cName, __Usual._NIL);
		}
		oDCParamListBox.CurrentItemNo = 0;
		ShowParam();
		return true;
	}

	/// <summary>The edits write the name and expression of the selected parameter.</summary>
	public override int OnEditChange(cControlEvent oEvent)
	{
		rpSQLParameter oParam;
		int i;
		if (lStable && (i = oDCParamListBox.CurrentItemNo) >= 0)
		{
			oParam = (rpSQLParameter)__Usual.ToObject(aParams[i]);
			if ((object)oEvent.Control == (object)oDCNameEdit)
			{
				oParam.cName = oDCNameEdit.TextValue;
				oDCParamListBox.DeleteItem((uint)i);
				oDCParamListBox.InsertItem(oParam.cName, i, __Usual._NIL);
				oDCParamListBox.CurrentItemNo = i;
			}
			else if ((object)oEvent.Control == (object)oDCExpEdit)
			{
				oParam.cExpression = oDCExpEdit.TextValue;
			}
		}
		return base.OnEditChange(oEvent);
	}

	public override int OnListBoxSelect(cControlEvent oEvent)
	{
		ShowParam();
		return base.OnListBoxSelect(oEvent);
	}

	/// <summary>Shows the selected parameter in the edits (empty edits when none is selected).</summary>
	protected virtual void ShowParam()
	{
		rpSQLParameter oParam;
		int i;
		lStable = false;
		if ((i = oDCParamListBox.CurrentItemNo) >= 0)
		{
			oParam = (rpSQLParameter)__Usual.ToObject(aParams[i]);
			oDCNameEdit.TextValue = oParam.cName;
			oDCExpEdit.TextValue = oParam.cExpression;
		}
		else
		{
			oDCNameEdit.TextValue = "";
			oDCExpEdit.TextValue = "";
		}
		lStable = true;
	}
}
}
