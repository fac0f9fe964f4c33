/*
 * Wizard tab that collects the report title in a single-line edit and a comment in a multi-line
 * edit, shown beside a bitmap control. It overrides BuildReport and PostInit from rpwBaseTab.
 */
using Classmate;
using XSharp;
using ReportPro3_Rdd;
using Classmate_Function;
namespace ReportPro3
{
	/*
	rpwTitleTab
	Collect titles from the developer.
	*/
	public class rpwTitleTab : rpwBaseTab
	{
		protected cTextControl oDCTitleText;

		protected cSingleLineEdit oDCReportTitle;

		protected cTextControl oDCDescText;

		protected cMultiLineEdit oDCReportComment;

		protected cBitmapControl oDCBM;
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}
		public override cWindow PostInit(cWindow oParent, __Usual uExtra)
		{
			return default(cWindow);
		}
	}
}
