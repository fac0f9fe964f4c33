/*
 * Wizard tab for cross-tab reports, derived from rpwBaseTab. It overrides the shared tab hooks
 * (BuildReport, EnableControls, Validate, PostInit) and the list-box selection event. Its controls
 * fall into three group boxes, column, row and function. Each group holds single-line edits for
 * expressions and pictures, with a speed button beside each expression edit.
 */
using Classmate;
using XSharp;
using ReportPro3_Rdd;
using Classmate_Function;
namespace ReportPro3
{
	public class rpwCrossTab : rpwBaseTab
	{
		/// <summary>
		/// Column group: a data expression, a display expression and a display picture, with a
		/// speed button for each of the two expressions.
		/// </summary>
		protected cGroupBox oDCColumnGroup;

		protected cTextControl oDCColDataText;

		protected cSingleLineEdit oDCColDataExpEdit;

		protected cSpeedButton oCCColDataExpBtn;

		protected cTextControl oDCColDisplayText;

		protected cSingleLineEdit oDCColDisplayExpEdit;

		protected cSpeedButton oCCColDisplayExpBtn;

		protected cTextControl oDCColDisplayPictureText;

		protected cSingleLineEdit oDCColDisplayPictureEdit;

		protected cGroupBox oDCRowGroup;

		protected cTextControl oDCRowDataText;

		protected cSingleLineEdit oDCRowDataExpEdit;

		protected cSpeedButton oCCRowDataExpBtn;

		protected cTextControl oDCRowDisplayText;

		protected cSingleLineEdit oDCRowDisplayExpEdit;

		protected cSpeedButton oCCRowDisplayExpBtn;

		protected cTextControl oDCRowDisplayPictureText;

		protected cSingleLineEdit oDCRowDisplayPictureEdit;

		/// <summary>
		/// Function group: a combo box for the function, then an expression edit with its speed
		/// button and a picture edit.
		/// </summary>
		protected cGroupBox oDCFunctionGroup;

		protected cTextControl oDCFunctionText;

		protected cComboBox oDCFunctionCombo;

		protected cTextControl oDCFunctionDataText;

		protected cSingleLineEdit oDCFunctionExpEdit;

		protected cSpeedButton oCCFunctionExpBtn;

		protected cTextControl oDCFunctionPictureText;

		protected cSingleLineEdit oDCFunctionPictureEdit;
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}

		/// <summary>
		/// ColDataExpBtn, ColDisplayExpBtn, FunctionExpBtn, RowDataExpBtn and RowDisplayExpBtn are
		/// each named to match one of the five speed buttons declared above, one handler per
		/// button.
		/// </summary>
		public virtual void ColDataExpBtn()
		{
		}

		public virtual void ColDisplayExpBtn()
		{
		}

		public override void EnableControls()
		{
		}

		public virtual void FunctionExpBtn()
		{
		}
		public override int OnListBoxSelect(cControlEvent oEvent)
		{
			return default(int);
		}

		public override cWindow PostInit(cWindow oParent, __Usual uExtra)
		{
			return default(cWindow);
		}

		public virtual void RowDataExpBtn()
		{
		}

		public virtual void RowDisplayExpBtn()
		{
		}
		public override bool Validate()
		{
			return default(bool);
		}
	}
}
