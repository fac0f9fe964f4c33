/*
 * Control ids for the list box and OK and Cancel buttons of the driver dialog.
 */
namespace ReportPro3_Rdd
{
    internal static class DriverDialogIds
    {
        internal const int RPDBDRIVERDLG_RDDLISTBOX = 100;
        internal const int RPDBDRIVERDLG_OKBTN = 101;
        internal const int RPDBDRIVERDLG_CANCELBTN = 102;
    }
}
