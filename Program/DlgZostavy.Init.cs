using Ids = Kataster06.KatasterDialogIds;

public partial class DlgZostavy : VO.DialogWindow
{
    /// <summary>The DLGZOSTAVY dialog; its controls in the order of their ids.</summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public DlgZostavy(params XSharp.__Usual[] x) : base(x.Length > 0 ? x[0] : XSharp.__Usual._NIL, "DLGZOSTAVY")
    {
        oCCbtnNavrat = new VO.PushButton(this, Ids.DLGZOSTAVY_BTNNAVRAT) { HyperLabel = new VO.HyperLabel("btnNavrat", "Navrat") };
        oDCZalozkyZost = new VO.TabControl(this, Ids.DLGZOSTAVY_ZALOZKYZOST);
        // The pages are the classes that hold their handlers.
        oTPZALOZKAKAT = new ZalozkaKAT_external_class(this);
        oTPZALOZKADZN = new ZalozkaDZN_external_class(this);
        oDCZalozkyZost.AppendTab(ControlSymbols._zalozkakat, "ZalozkaKat", oTPZALOZKAKAT);
        oDCZalozkyZost.AppendTab("ZALOZKADZN", "ZalozkaDzN", oTPZALOZKADZN);
        PostInit(x);
    }
}
