/*
 * Holds the control ids of four dialogs as constants, one static class per dialog, so code can
 * name a control instead of writing its number.
 */
namespace ReportPro3_Designer
{
    // Control ids of the dialogs whose resources are not in the library, numbered in the order
    // the dialogs declare their controls.

    internal static class ExportDlgIds
    {
        /// <summary>
        /// Each class starts at 100 and counts up by one, so adding a control in the middle of a
        /// dialog shifts every id after it.
        /// </summary>
        internal const int RPEXPORTDLG_USERTEXT = 100;
        internal const int RPEXPORTDLG_PAGENO = 101;
        internal const int RPEXPORTDLG_ABORTBTN = 102;
    }

    internal static class ExportTypeDlgIds
    {
        internal const int RPEXPORTTYPEDLG_MESSAGE = 100;
        internal const int RPEXPORTTYPEDLG_EXPORTTYPE = 101;
        internal const int RPEXPORTTYPEDLG_ADVANCEDBTN = 102;
        internal const int RPEXPORTTYPEDLG_OKBTN = 103;
        internal const int RPEXPORTTYPEDLG_CANCELBTN = 104;
    }

    internal static class ReportLogDlgIds
    {
        internal const int RPREPORTLOGDLG_PASSWORDTEXT = 100;
        internal const int RPREPORTLOGDLG_PASSWORD = 101;
        internal const int RPREPORTLOGDLG_OKBTN = 102;
        internal const int RPREPORTLOGDLG_CANCELBTN = 103;
    }

    internal static class SplashIds
    {
        internal const int RPSPLASH_VERSIONTEXT = 100;
        internal const int RPSPLASH_OKBTN = 101;
    }
}
