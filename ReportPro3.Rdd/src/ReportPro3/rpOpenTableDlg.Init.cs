using XSharp;
using Classmate;

namespace ReportPro3
{
    public partial class rpOpenTableDlg
    {
        /// <summary>The open-file dialog for a table of the window.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpOpenTableDlg(params __Usual[] args) : base(args)
        {
            cDriver = "";
        }
    }
}
