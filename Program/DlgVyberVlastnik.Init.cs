/*
 * Creates the owner and user search dialog's controls, each on its id from KatasterDialogIds and
 * in the order of those ids: two list views, the search edit fields, fixed texts, group boxes and
 * the buttons. Each button's HyperLabel gives the handler name and the caption, while each edit
 * field's gives only a name. Nothing but control creation happens here before PostInit.
 */
using Ids = Kataster06.KatasterDialogIds;

public partial class DlgVyberVlastnik : VO.DialogWindow
{
    /// <summary>The owner and user search dialog (DLGVYBERVLASTNIK); its controls in the order of their ids.</summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public DlgVyberVlastnik(params XSharp.__Usual[] x) : base(x.Length > 0 ? x[0] : XSharp.__Usual._NIL, "DLGVYBERVLASTNIK")
    {
        // Both lists, oDClistVlastnik and oDCListUzivatel, are LISTVIEW_external_class rather than
        // a plain ListView.
        oDClistVlastnik = new LISTVIEW_external_class(this, Ids.DLGVYBERVLASTNIK_LISTVLASTNIK);
        oCCbtnPohlad = new VO.PushButton(this, Ids.DLGVYBERVLASTNIK_BTNPOHLAD) { HyperLabel = new VO.HyperLabel("btnPohlad", "Pohlad") };
        oCCbtnNavrat = new VO.PushButton(this, Ids.DLGVYBERVLASTNIK_BTNNAVRAT) { HyperLabel = new VO.HyperLabel("btnNavrat", "Navrat") };
        oCCbtnOKZapis = new VO.PushButton(this, Ids.DLGVYBERVLASTNIK_BTNOKZAPIS) { HyperLabel = new VO.HyperLabel("btnOKZapis", "OKZapis") };
        // These fields get a HyperLabel with a name only (PRIEZVISKO, MENO, ULICA and later ICO,
        // ICO_RC, LV, VS), so they carry no caption text.
        oDCpriezvisko = new VO.SingleLineEdit(this, Ids.DLGVYBERVLASTNIK_PRIEZVISKO) { HyperLabel = new VO.HyperLabel("PRIEZVISKO") };
        oDCmeno = new VO.SingleLineEdit(this, Ids.DLGVYBERVLASTNIK_MENO) { HyperLabel = new VO.HyperLabel("MENO") };
        oDCulica = new VO.SingleLineEdit(this, Ids.DLGVYBERVLASTNIK_ULICA) { HyperLabel = new VO.HyperLabel("ULICA") };
        oDCFixedText1 = new VO.FixedText(this, Ids.DLGVYBERVLASTNIK_FIXEDTEXT1, null, null, "FixedText1");
        oCCbtnHladaj = new VO.PushButton(this, Ids.DLGVYBERVLASTNIK_BTNHLADAJ) { HyperLabel = new VO.HyperLabel("btnHladaj", "Hladaj") };
        oDCico = new VO.SingleLineEdit(this, Ids.DLGVYBERVLASTNIK_ICO) { HyperLabel = new VO.HyperLabel("ICO") };
        oDCTxtZapis = new VO.FixedText(this, Ids.DLGVYBERVLASTNIK_TXTZAPIS, null, null, "TxtZapis");
        oDCGroupBox1 = new VO.GroupBox(this, Ids.DLGVYBERVLASTNIK_GROUPBOX1, null, null, "GroupBox1");
        oDCGroupBox2 = new VO.GroupBox(this, Ids.DLGVYBERVLASTNIK_GROUPBOX2, null, null, "GroupBox2");
        // The caption "Clear All" differs from the name ClearAll by its space.
        oCCClearAll = new VO.PushButton(this, Ids.DLGVYBERVLASTNIK_CLEARALL) { HyperLabel = new VO.HyperLabel("ClearAll", "Clear All") };
        oDCListUzivatel = new LISTVIEW_external_class(this, Ids.DLGVYBERVLASTNIK_LISTUZIVATEL);
        oDCico_rc = new VO.SingleLineEdit(this, Ids.DLGVYBERVLASTNIK_ICO_RC) { HyperLabel = new VO.HyperLabel("ICO_RC") };
        oDClv = new VO.SingleLineEdit(this, Ids.DLGVYBERVLASTNIK_LV) { HyperLabel = new VO.HyperLabel("LV") };
        oCCbtnOslobod = new VO.PushButton(this, Ids.DLGVYBERVLASTNIK_BTNOSLOBOD) { HyperLabel = new VO.HyperLabel("btnOslobod", "Oslobod") };
        oDCFixedText2 = new VO.FixedText(this, Ids.DLGVYBERVLASTNIK_FIXEDTEXT2, null, null, "FixedText2");
        oDCFixedText3 = new VO.FixedText(this, Ids.DLGVYBERVLASTNIK_FIXEDTEXT3, null, null, "FixedText3");
        oDCFixedText4 = new VO.FixedText(this, Ids.DLGVYBERVLASTNIK_FIXEDTEXT4, null, null, "FixedText4");
        oDCFixedText5 = new VO.FixedText(this, Ids.DLGVYBERVLASTNIK_FIXEDTEXT5, null, null, "FixedText5");
        oDCVS = new VO.SingleLineEdit(this, Ids.DLGVYBERVLASTNIK_VS) { HyperLabel = new VO.HyperLabel("VS") };
        oCCbtnZapisRodcis = new VO.PushButton(this, Ids.DLGVYBERVLASTNIK_BTNZAPISRODCIS) { HyperLabel = new VO.HyperLabel("btnZapisRodcis", "ZapisRodcis") };
        oDCFixedText6 = new VO.FixedText(this, Ids.DLGVYBERVLASTNIK_FIXEDTEXT6, null, null, "FixedText6");
        // btnZapisRodcis1 is a separate button with its own id and handler name, next to
        // btnZapisRodcis.
        oCCbtnZapisRodcis1 = new VO.PushButton(this, Ids.DLGVYBERVLASTNIK_BTNZAPISRODCIS1) { HyperLabel = new VO.HyperLabel("btnZapisRodcis1", "ZapisRodcis1") };
        oCCbtnHladajVS = new VO.PushButton(this, Ids.DLGVYBERVLASTNIK_BTNHLADAJVS) { HyperLabel = new VO.HyperLabel("btnHladajVS", "HladajVS") };
        // PostInit runs only once every control field above has been assigned.
        PostInit(x);
    }
}
