using XSharp;
using VO;

namespace EmailDLL
{
    /// <summary>The e-mail window MyRozneEmail shows before sending when the caller asks for it (pZobraz).</summary>
    public class EmailOkno : DialogWindow
    {
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public EmailOkno(params __Usual[] x) : base(x)
        {
            Caption = "E-mail";
            PostInit(x);
        }
    }
}
