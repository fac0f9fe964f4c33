using XSharp;
using VO;

/// <summary>
/// The dialog for two values (DIALOG2): two boxes holding the values setValue1 and setValue2 put
/// in, OK and Zrušiť. P_DIALOG1 and P_DIALOG2 give the values, those put in until OK takes what the
/// user typed; Zrušiť sets P_DIALOG1 to "_NAVRAT".
/// </summary>
public class DIALOG2 : DialogWindow
{
    protected SingleLineEdit oDCHodnota1;
    protected SingleLineEdit oDCHodnota2;
    protected PushButton oCCOK;
    protected PushButton oCCZrus;
    public __Usual P_DIALOG1 = "";
    public __Usual P_DIALOG2 = "";

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public DIALOG2(params __Usual[] x) : base(x.Length > 0 ? x[0] : __Usual._NIL)
    {
        Caption = "DIALOG2";
        oDCHodnota1 = new SingleLineEdit(this, 100);
        oDCHodnota2 = new SingleLineEdit(this, 101);
        oCCOK = new PushButton(this, 102) { HyperLabel = new HyperLabel("OKButton", "OK") };
        oCCZrus = new PushButton(this, 103) { HyperLabel = new HyperLabel("Zrusit", "Zrušiť") };
        Form.Width = 360;
        Form.Height = 120;
    }

    public virtual __Usual setValue1(params __Usual[] x)
    {
        oDCHodnota1.Value = x[0];
        P_DIALOG1 = x[0];
        return __Usual._NIL;
    }

    public virtual __Usual setValue2(params __Usual[] x)
    {
        oDCHodnota2.Value = x[0];
        P_DIALOG2 = x[0];
        return __Usual._NIL;
    }

    public virtual __Usual OKButton(params __Usual[] x)
    {
        P_DIALOG1 = oDCHodnota1.TextValue;
        P_DIALOG2 = oDCHodnota2.TextValue;
        EndDialog(1);
        return __Usual._NIL;
    }

    public virtual __Usual Zrusit(params __Usual[] x)
    {
        P_DIALOG1 = "_NAVRAT";
        EndDialog(0);
        return __Usual._NIL;
    }
}
