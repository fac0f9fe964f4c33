using XSharp;
using VO;

/// <summary>
/// The wait window ("hodiny", the clock) shown while a long job runs; oHodinyOkno and the
/// progress window oInfoOkno are both of this class.
/// </summary>
public class HodinyOkno : DialogWindow
{
    protected FixedText oDCText;

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public HodinyOkno(params __Usual[] x) : base(x.Length > 0 ? x[0] : __Usual._NIL, __Usual._NIL, false)
    {
        oDCText = new FixedText(this, 100);
        Form.Width = 360;
        Form.Height = 120;
    }

    /// <summary>Shows the window with a title and a text (the job's current step).</summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "cTitle", "cText" })]
    public virtual __Usual info(params __Usual[] x)
    {
        Caption = x.Length > 0 ? (string)x[0] : "";
        oDCText.Caption = x.Length > 1 ? (string)x[1] : "";
        Show();
        Form.Refresh();
        return __Usual._NIL;
    }
}
