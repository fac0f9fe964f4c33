/*
 * CmError subclass whose constructor presets SubSystem to "ReportPro" and Gencode to 7.
 */
using Microsoft.Win32;
using XSharp;

using Classmate;

namespace ReportPro3
{
    public class RpError : CmError
    {
        public RpError() : base()
        {
            this.SubSystem = "ReportPro" ;
            this.Gencode = 7u;
        }
    }

}
