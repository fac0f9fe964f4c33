using Classmate;
using XSharp;
using ReportPro3_Rdd;
using Classmate_Function;
using VOWin32APILibrary;
namespace ReportPro3
{
	/// <summary>
	/// Collects the label stock: label count per row and column, size, gaps and fill order.
	/// </summary>
	public class rpwLabelTab : rpwBaseTab
	{
		protected cComboBox oDCLabelNameList;

		protected cGroupBox oDCLabelInfoGroup;

		// Arrange labels from left to right, then top to bottom
		protected cRadioButton oCCLeft2RightBtn;

		// Arrange labels from top to bottom, then left to right
		protected cRadioButton oCCTop2BottomBtn;

		protected cTextControl oDCLabelsText;

		// Column information
		protected cMaskedEdit oDCColsPerRecEdit;

		protected cTextControl oDCColumnsText;

		protected cMaskedEdit oDCColsEdit;

		protected cTextControl oDCColWidthText;

		protected cMaskedEdit oDCWidthEdit;

		protected cTextControl oDCColHeightText;

		protected cMaskedEdit oDCHeightEdit;

		protected cTextControl oDCHGapText;

		// labels along each row
		protected cMaskedEdit oDCHGapEdit;

		protected cTextControl oDCVGapText;

		// labels in each column
		protected cMaskedEdit oDCVGapEdit;
		/// <summary>
		/// Column information for each label stock in the name list.
		/// </summary>
		protected __Array aColInfo;

		/// <summary>
		/// Adds the label columns, size, gaps and fill order to the report.
		/// </summary>
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}
		/// <summary>
		/// Choosing a label stock fills in the size and gap edits from its entry.
		/// </summary>
		public override int OnListBoxSelect(cControlEvent oEvent)
		{
			return default(int);
		}
		public override cWindow PostInit(cWindow oParent, __Usual uExtra)
		{
			return default(cWindow);
		}
	}
}
