/*
 * Dialog base type holding a reference to an rpExpBuilderDlg.
 */
using Microsoft.Win32;
using XSharp;

using Classmate;

namespace ReportPro3
{
    public partial class rpExpBldrBaseTab : cDialog
    {
        protected rpExpBuilderDlg oExpBldr ;

    }

}
