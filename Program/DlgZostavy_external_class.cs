/*
 * Dialog subclass whose navigation button closes the dialog through EndDialog. PostInit only
 * returns NIL, and the constructor passes its arguments unchanged to the base dialog.
 */
using XSharp;
using VO;

public class DlgZostavy_external_class : DlgZostavy
{
    [XSharp.Internal.ClipperCallingConventionAttribute(new string[] { })]
    public virtual __Usual btnNavrat(params __Usual[] x)
    {
        EndDialog();
        return __Usual._NIL;
    }

    [XSharp.Internal.ClipperCallingConventionAttribute(new string[] { "oParent", "uExtra" })]
    public override __Usual PostInit(params __Usual[] x)
    {
        return __Usual._NIL;
    }

    [XSharp.Internal.ClipperCallingConventionAttribute(new string[] { "oParent", "uExtra" })]
    public DlgZostavy_external_class(params __Usual[] x) : base(x)
    {
    }
}
