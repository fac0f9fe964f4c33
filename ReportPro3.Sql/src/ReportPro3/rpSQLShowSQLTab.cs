/*
 * Tab page with a multi-line edit for generated SQL; PostInit only sets its help topic and returns
 * the tab itself.
 */
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static Classmate_Gui.Functions;
using Classmate;
using ReportPro3_Rdd;
using ReportPro3_Sql;

namespace ReportPro3
{
public unsafe partial class rpSQLShowSQLTab : rpDialog
{
	public cMultiLineEdit oDCSQLEdit;

	public override cWindow PostInit(cWindow oParent, __Usual uExtra)
	{
		cHelpTopic = "SQL Select Statement - Generated SQL Tab";
		return this;
	}

}
}
