/*
 * Error handler signature taking an XSharp.Error and two suppression flags.
 */
using Microsoft.Win32;
using XSharp;

namespace ReportPro3
{
    public delegate int RpErrorHandlerDelegate(XSharp.Error oError, bool lHonorSuppress, bool lGlobalSuppress);
}
