using Classmate;
using XSharp;
using ReportPro3_Rdd;
using Classmate_Function;
using Classmate_Gui;
using VOWin32APILibrary;
using Classmate_Util;
using ReportPro3;
using System.Runtime.CompilerServices;
using ReportPro3_Compression;
namespace ReportPro3
{
	/// <summary>
	/// Field tab for labels: fields go into the label layout, not table columns.
	/// </summary>
	public class rpwLabelFieldsTab : rpwFieldsTab
	{
		// Adds fields to the array of fields in the report--but the report must be a labels report.
		public override void AddFieldsToReportForm(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars, rpwStyleTab oTab)
		{
		}
		/// <summary>
		/// Builds label fields only; the columnar layout of the base tab is not used.
		/// </summary>
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}
	}
}
