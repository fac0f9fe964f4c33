/*
 * Modal editor for a report expression. Operator buttons replace the edit box's selection with
 * fixed text, or with the button caption for and/or/not. Optional field, function, variable and
 * parameter tabs are created from the arrays given to InitParams. InitParams must store the
 * validation settings and register the drag format before Show, because OkBtn, TestBtn and the
 * drop handlers read them while the dialog runs. Validation compiles the text through the
 * section's ExpBlk, runs the resulting block, and checks its type against nEnforceType.
 */
using System;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using Classmate;
using static Classmate_Function.Functions;
using static Classmate_Gui.Functions;
using static ReportPro3_Rdd.Functions;


namespace ReportPro3
{
	public partial class rpExpBuilderDlg : rpDialog
	{
		protected cTabControl oDCTabControl;
		protected cMultiLineEdit oDCExpEditBox;
		protected cPushButton oCCTestBtn;
		protected cPushButton oCCClearBtn;
		protected cPushButton oCCOkBtn;
		protected cPushButton oCCCancelBtn;
		protected cSpeedButton EqualButton2;
		protected cSpeedButton oCCLTBtn;
		protected cSpeedButton GreaterThanButton2;
		protected cSpeedButton PlusButton;
		protected cSpeedButton MinusButton;
		protected cSpeedButton MultiplyButton2;
		protected cSpeedButton DivideButton2;
		protected cSpeedButton oCCOPBtn;
		protected cSpeedButton CloseParenButton2;
		protected cSpeedButton oCCAndBtn;
		protected cSpeedButton oCCOrBtn;
		protected cSpeedButton NotButton;
		protected rpExpBldrFieldTab oExpBldrFieldTab;
		protected rpExpBldrFunctionTab oExpBldrFunctionTab;
		protected rpExpBldrVariablesTab oExpBldrVariablesTab;
		protected rpExpBldrParamsTab oExpBldrParamsTab;
		protected rpBaseSection oSection;
		/// <summary>
		/// When false, OK accepts any text unchecked and the Test button is hidden.
		/// </summary>
		protected bool lValidate;
		/// <summary>
		/// When true, OK accepts an empty expression without compiling it.
		/// </summary>
		protected bool lAllowNull;
		protected uint nEnforceType;
		/// <summary>
		/// When true, a compile failure on OK asks a question instead of showing an error.
		/// </summary>
		protected bool lDeferCheck;
		/// <summary>
		/// Returns the format id registered in InitParams, or 0 before that.
		/// </summary>
		public virtual int CBFormat
		{
			get
			{
				return (this.nCBFormat);
			}
		}
		public virtual cMultiLineEdit ExpEdit
		{
			get
			{
				return (this.oDCExpEditBox);
			}
		}
		public virtual string Expression
		{
			get
			{
				return (AllTrim(oDCExpEditBox.TextValue));
			}
		}
		public virtual void AndBtn()
		{
			// Inserts whatever the caption is: "and" in non-xBase mode, otherwise the caption set
			// on the button.
			oDCExpEditBox.SelectedText = oCCAndBtn.Caption;
		}
		public virtual void ClearBtn()
		{
			oDCExpEditBox.TextValue = "";
		}
		public virtual void CloseParenButton()
		{
			oDCExpEditBox.SelectedText = ")";
		}
		public virtual void DivideButton()
		{
			oDCExpEditBox.SelectedText = "/";
		}
		public virtual void EqualButton()
		{
			oDCExpEditBox.SelectedText = "=";
		}
		public virtual void GreaterThanButton()
		{
			oDCExpEditBox.SelectedText = ">";
		}
		public virtual bool InitParams(string cTitle, rpBaseSection oSection, string cExp, bool lValidate, bool lAllowNull, int nEnforce, bool lDeferCheck, __Array aTables, __Array aFlds, __Array aFunctions, __Array aVariables, __Array aParams, bool lXBase)
		{
			cHelpTopic = "Expression Builder";
			this.oSection = oSection;
			this.lValidate = lValidate;
			this.lAllowNull = lAllowNull;
			nEnforceType = (uint)(nEnforce);
			this.lDeferCheck = lDeferCheck;
			this.Caption = (rpLangString(4043u) + (Empty(cTitle) ? "" : " - " + cTitle));
			oCCTestBtn.Caption = rpLangString(4006u);
			oCCClearBtn.Caption = rpLangString(4003u);
			oCCOkBtn.Caption = rpLangString(4005u);
			oCCCancelBtn.Caption = rpLangString(4002u);
			// The field tab is built when either the tables array or the fields array is given.
			// Each other tab needs its own array.
			if (((object)aTables != null) | ((object)aFlds != null))
			{
				oExpBldrFieldTab = new rpExpBldrFieldTab(this);
				oExpBldrFieldTab.InitParams(aTables, aFlds);
				oDCTabControl.AddTab(rpLangString(4049u), oExpBldrFieldTab, 0);
			}
			if ((object)aFunctions != null)
			{
				oExpBldrFunctionTab = new rpExpBldrFunctionTab(this);
				oExpBldrFunctionTab.InitParams(aFunctions);
				oDCTabControl.AddTab(rpLangString(4050u), oExpBldrFunctionTab, 0);
			}
			if ((object)aVariables != null)
			{
				oExpBldrVariablesTab = new rpExpBldrVariablesTab(this);
				oExpBldrVariablesTab.InitParams(aVariables);
				oDCTabControl.AddTab(rpLangString(4052u), oExpBldrVariablesTab, 0);
			}
			if ((object)aParams != null)
			{
				oExpBldrParamsTab = new rpExpBldrParamsTab(this);
				oExpBldrParamsTab.InitParams(aParams);
				oDCTabControl.AddTab(rpLangString(4278u), oExpBldrParamsTab, 0);
			}
			oDCExpEditBox.InsertModeOverride = 1;
			oDCExpEditBox.TextValue = cExp;
			// The selection collapses to one past the text length, for example 4 and 4 for "A+B",
			// so no text is selected.
			oDCExpEditBox.Selection = new cSelection((SLen(cExp) + 1), (SLen(cExp) + 1));
			if (!lValidate)
			{
				oCCTestBtn.Hide();
			}
			if (!lXBase)
			{
				oCCAndBtn.Caption = "and";
				oCCOrBtn.Caption = "or";
				NotButton.Caption = "not";
			}
			// Registering the name gives the id that the drag handlers use with GetBinData to read
			// STDDragStructure payloads.
			this.nCBFormat = (int)(cmRegisterClipboardFormat("RPEXPBUILDERDLGFORMAT"));
			this.EnableDragDrop(true);
			this.Show(1);
			return (this.Result == 1);
		}
		public virtual void LTBtn()
		{
			oDCExpEditBox.SelectedText = "<";
		}
		public virtual void MnBtn()
		{
			oDCExpEditBox.SelectedText = "-";
		}
		public virtual void MultiplyButton()
		{
			oDCExpEditBox.SelectedText = "*";
		}
		public virtual void NotBtn()
		{
			oDCExpEditBox.SelectedText = NotButton.Caption;
		}
		public override void OkBtn()
		{
			__Usual xCheck;
			__Usual xRetVal;
			// Checks run in this order: optional empty text, then compile, then execute and
			// type-check. Only the first passing path closes with 1.
			if (lValidate)
			{
				if (lAllowNull && Empty(Expression))
				{
					this.EndDialog(1);
				}
				else
				{
					// A NIL result means the expression did not compile.
					xCheck = oSection.ExpBlk(null, 0u, null, 0u, Expression);
					if (xCheck == __Usual._NIL)
					{
						if (lDeferCheck)
						{
							// The dialog closes with 1, keeping the uncompiled text, only when
							// YesNo returns false. Otherwise it stays open.
							if (!YesNo(this, rpLangString(4043u), rpLangString(4046u)))
							{
								this.EndDialog(1);
							}
						}
						else
						{
							ErrorMsg(this, rpLangString(4043u), rpLangString(4044u));
						}
					}
					else
					{
						xRetVal = ExecuteCodeBlock(xCheck);
						// The value from running the block must match the type enforced through
						// nEnforceType. Otherwise the validator's message is shown and the dialog
						// stays open.
						if (ReportPro3_Rdd.ExpressionTypeValidator.CheckValueType((int)(nEnforceType), xRetVal))
						{
							this.EndDialog(1);
						}
						else
						{
							ErrorMsg(this, rpLangString(4043u), ReportPro3_Rdd.ExpressionTypeValidator.TypeErrorMsg((int)(nEnforceType), xRetVal));
						}
					}
				}
			}
			else
			{
				this.EndDialog(1);
			}
		}
		unsafe public override int OnIDropTarget_DragOver(cDropTargetEvent oEvent)
		{
			STDDragStructure sDStruct;
			// The copy effect is offered only for a drag accepted in DragEnter, with readable
			// data, while the mouse is over the edit box.
			if (this.lGoodDrag && oEvent.GetBinData((ushort)this.nCBFormat, (void*)(&sDStruct), (uint)sizeof(STDDragStructure)) && (oEvent.WindowUnderMouse == this.oDCExpEditBox))
			{
				oEvent.Effect = 1u;
			}
			else
			{
				oEvent.Effect = 0u;
			}
			return (0);
		}
		unsafe public override int OnIDropTarget_Drop(cDropTargetEvent oEvent)
		{
			STDDragStructure sDStruct;
			if (this.lGoodDrag && (oEvent.WindowUnderMouse == this.oDCExpEditBox))
			{
				if (oEvent.GetBinData((ushort)this.nCBFormat, (void*)(&sDStruct), (uint)sizeof(STDDragStructure)))
				{
					// The dropped text replaces the current selection in the edit box.
					oDCExpEditBox.SelectedText = Psz2String(sDStruct.pszText);
				}
			}
			return (0);
		}
		public virtual void OPBtn()
		{
			oDCExpEditBox.SelectedText = "(";
		}
		public virtual void OrBtn()
		{
			oDCExpEditBox.SelectedText = oCCOrBtn.Caption;
		}
		public virtual void PLBtn()
		{
			oDCExpEditBox.SelectedText = "+";
		}
		public virtual void TestBtn()
		{
			__Usual xCheck;
			__Usual xRetVal;
			Exception oError;
			string cMacro;
			string cText;
			// Unlike OkBtn, the test treats empty text as an error even when lAllowNull is set.
			if (Empty(Expression))
			{
				InfoMsg(this, rpLangString(4043u), rpLangString(4044u));
			}
			else
			{
				xCheck = oSection.ExpBlk(null, 0u, null, 0u, Expression);
				if (xCheck == __Usual._NIL)
				{
					oError = ExpBlkGetLastError();
					cMacro = ExpBlkGetLastMacro();
					cText = (rpLangString(4044u) + "\r\n\r\n" + "Compiling macro: " + cMacro + "\r\n\r\n");
					// The exact type comparison means subclasses of Error fall to the Message
					// branch.
					if (oError.GetType() == typeof(Error))
					{
						cText = (cText + ((Error)oError).Description);
					}
					else
					{
						cText = (cText + oError.Message);
					}
					InfoMsg(this, rpLangString(4043u), cText);
				}
				else
				{
					// The block is executed only to get a value for the type check, and success
					// reports a fixed message.
					xRetVal = ExecuteCodeBlock(xCheck);
					if (!ReportPro3_Rdd.ExpressionTypeValidator.CheckValueType((int)(nEnforceType), xRetVal))
					{
						InfoMsg(this, rpLangString(4043u), ReportPro3_Rdd.ExpressionTypeValidator.TypeErrorMsg((int)(nEnforceType), xRetVal));
					}
					else
					{
						InfoMsg(this, rpLangString(4043u), rpLangString(4048u));
					}
				}
			}
		}
	}
}
