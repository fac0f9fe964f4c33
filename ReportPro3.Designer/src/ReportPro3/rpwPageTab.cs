using Classmate;
using XSharp;
using ReportPro3_Rdd;
using Classmate_Function;
using VOWin32APILibrary;
namespace ReportPro3
{
	/*
	Gather the following information:
	Page size
	Page margins
	Default paper supply
	Orientation
	*/
	public class rpwPageTab : rpwBaseTab
	{
		protected cGroupBox oDCPageSizeGroup;

		protected cComboBox oDCPaperSizes;

		// Paper size - drop down combo
		protected cRadioButton oCCPortraitBtn;

		// Orientation
		protected cRadioButton oCCLandscapeBtn;

		// Use custom size
		protected cCheckBox oDCCustomSizeBtn;

		protected cTextControl oDCPageWidthText;

		// Numbers of the form and page size (orientation matters)
		protected cMaskedEdit oDCPaperWidthEdit;

		protected cTextControl oDCPageLengthText;

		protected cMaskedEdit oDCPaperLengthEdit;

		protected cGroupBox oDCPaperSourceGroup;

		protected cComboBox oDCPaperSource;

		// Page supplies
		protected cGroupBox oDCMarginsGroup;

		protected cTextControl oDCLeftMarginText;

		// Margins from each side
		protected cMaskedEdit oDCLeftMarginEdit;

		protected cTextControl oDCTopMarginText;

		protected cMaskedEdit oDCTopMarginEdit;

		protected cTextControl oDCRightMarginText;

		protected cMaskedEdit oDCRightMarginEdit;

		protected cTextControl oDCBottomMarginText;

		protected cMaskedEdit oDCBottomMarginEdit;
		protected rpPrinter oPrinter;
		/// <summary>
		/// Flag on the page settings; it is set by code not shown here.
		/// </summary>
		protected bool lStable;
		protected __Array aPapers;

		// Gets the report print form size from the printer attributes.
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}

		// Handle control states.  Called from both 'nState' and a virtual method.
		// Must be overridden to do specific stuff in subclasses
		public override void EnableControls()
		{
		}

		// Sets the paper size as indicated by the diver and our sizes
		public virtual void GetPaperSize()
		{
		}
		public override int OnControlClick(cControlClickEvent oEvent)
		{
			return default(int);
		}
		public override int OnListBoxSelect(cControlEvent oEvent)
		{
			return default(int);
		}
		public override cWindow PostInit(cWindow oParent, __Usual uExtra)
		{
			return default(cWindow);
		}
		/// <summary>
		/// Checks that the size and margins leave room to print before the wizard moves on.
		/// </summary>
		public override bool Validate()
		{
			return default(bool);
		}
	}
}
