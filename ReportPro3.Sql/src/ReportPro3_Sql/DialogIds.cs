/*
 * Holds the control ids of several SQL dialogs and tab pages as integer constants, one static
 * class per dialog. Each class numbers its controls from 100 upward by one, so the same value
 * recurs across classes. A control receives its id as the second constructor argument, and
 * cControl stores it as ControlID.
 */
namespace ReportPro3_Sql
{
    // Control ids of the SQL dialogs whose resources are not in the library, numbered in the
    // order the dialogs declare their controls (the relationship dialog's are in RelationDialogHelpers).

    internal static class SelectDlgIds
    {
        internal const int RPSQLSELECTDLG_TABCONTROL = 100;
        internal const int RPSQLSELECTDLG_TESTBTN = 101;
        internal const int RPSQLSELECTDLG_OKBTN = 102;
        internal const int RPSQLSELECTDLG_CANCELBTN = 103;
    }

    /// <summary>
    /// Ids for the select tab's controls, numbered again from 100 and kept apart from SelectDlgIds.
    /// </summary>
    internal static class SelectTabIds
    {
        internal const int RPSQLSELECTTAB_SELECTBTN = 100;
        internal const int RPSQLSELECTTAB_COLEDIT = 101;
        internal const int RPSQLSELECTTAB_COMMASTARTEXT = 102;
        internal const int RPSQLSELECTTAB_FROMTEXT = 103;
        internal const int RPSQLSELECTTAB_TABLESEDIT = 104;
        internal const int RPSQLSELECTTAB_WHERETEXT = 105;
        internal const int RPSQLSELECTTAB_RELEDIT = 106;
        internal const int RPSQLSELECTTAB_FILTERBTN = 107;
        internal const int RPSQLSELECTTAB_FILTEREDIT = 108;
        internal const int RPSQLSELECTTAB_GROUPBTN = 109;
        internal const int RPSQLSELECTTAB_GROUPBYEDIT = 110;
        internal const int RPSQLSELECTTAB_HAVINGBTN = 111;
        internal const int RPSQLSELECTTAB_HAVINGEDIT = 112;
        internal const int RPSQLSELECTTAB_SORTBTN = 113;
        internal const int RPSQLSELECTTAB_SORTEDIT = 114;
        internal const int RPSQLSELECTTAB_UNIONBTN = 115;
        internal const int RPSQLSELECTTAB_UNIONEDIT = 116;
        internal const int RPSQLSELECTTAB_DISTINCTBTN = 117;
        internal const int RPSQLSELECTTAB_NULLASDEFAULT = 118;
        internal const int RPSQLSELECTTAB_DELIMTEXT = 119;
        internal const int RPSQLSELECTTAB_DELIMITEREDIT = 120;
    }

    /// <summary>
    /// Ids of the parameter tab: the list of parameters, the name and expression fields with their
    /// labels, and the add and delete buttons.
    /// </summary>
    internal static class ParamTabIds
    {
        internal const int RPSQLPARAMTAB_PARAMLISTBOX = 100;
        internal const int RPSQLPARAMTAB_NAMETEXT = 101;
        internal const int RPSQLPARAMTAB_NAMEEDIT = 102;
        internal const int RPSQLPARAMTAB_EXPTEXT = 103;
        internal const int RPSQLPARAMTAB_EXPEDIT = 104;
        internal const int RPSQLPARAMTAB_ADDBTN = 105;
        internal const int RPSQLPARAMTAB_DELETEBTN = 106;
    }

    internal static class ShowSQLTabIds
    {
        internal const int RPSQLSHOWSQLTAB_SQLEDIT = 100;
    }

    /// <summary>
    /// Used by rpSQLTablesDlg through the alias Ids; its constructor creates the controls in this
    /// same order, 100 to 105.
    /// </summary>
    internal static class TablesDlgIds
    {
        internal const int RPSQLTABLESDLG_CONNECTIONTEXT = 100;
        internal const int RPSQLTABLESDLG_CONNECTIONNAMETEXT = 101;
        internal const int RPSQLTABLESDLG_TABLETEXT = 102;
        /// <summary>
        /// Becomes the list box's ControlID, which cListBox.DrawItem copies into CtlID of the
        /// draw-item structure when the list is owner-drawn.
        /// </summary>
        internal const int RPSQLTABLESDLG_TABLESLISTBOX = 103;
        internal const int RPSQLTABLESDLG_OKBTN = 104;
        internal const int RPSQLTABLESDLG_CANCELBTN = 105;
    }

    /// <summary>
    /// Each entry field, USERID and PASSWORD, is followed by the id of its label.
    /// </summary>
    internal static class LoginDlgIds
    {
        internal const int RPSQLLOGINDLG_USERID = 100;
        internal const int RPSQLLOGINDLG_USERIDTEXT = 101;
        internal const int RPSQLLOGINDLG_PASSWORD = 102;
        internal const int RPSQLLOGINDLG_PASSWORDTEXT = 103;
        internal const int RPSQLLOGINDLG_OKBTN = 104;
        internal const int RPSQLLOGINDLG_CANCELBTN = 105;
    }

    internal static class ExecWaitDlgIds
    {
        internal const int RPSQLEXECWAITDLG_MESSAGE = 100;
        internal const int RPSQLEXECWAITDLG_CANCELBTN = 101;
    }
}
