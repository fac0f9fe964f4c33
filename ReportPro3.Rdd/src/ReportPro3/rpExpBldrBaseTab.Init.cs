using XSharp;
using Classmate;

namespace ReportPro3
{
    public partial class rpExpBldrBaseTab
    {
        /// <summary>A tab page of the expression builder, which owns it.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oExpBldr" })]
        public rpExpBldrBaseTab(params __Usual[] args) : base(args)
        {
            oExpBldr = (rpExpBuilderDlg)__Usual.ToObject(args[0]);
        }
    }
}
