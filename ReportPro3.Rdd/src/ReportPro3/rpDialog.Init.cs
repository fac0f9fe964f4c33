/*
 * rpDialog's constructor only passes its arguments to the base class.
 */
using XSharp;
using Classmate;

namespace ReportPro3
{
    public partial class rpDialog
    {
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpDialog(params __Usual[] args) : base(args)
        {
        }
    }
}
