/*
 * Builds the ZALOZKAKAT dialog in the same way. The owner, or NIL when there are no arguments,
 * goes to the base dialog with the resource name. Each control is created from its
 * KatasterDialogIds id and kept in its field. PostInit receives the constructor's arguments once
 * all of them exist. The dialog holds three single-line edits, eleven check boxes, a group of
 * twelve radio buttons, and the fixed texts and group box around them.
 */
using Ids = Kataster06.KatasterDialogIds;

public partial class ZalozkaKat : VO.DialogWindow
{
    /// <summary>The ZALOZKAKAT dialog; its controls in the order of their ids.</summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public ZalozkaKat(params XSharp.__Usual[] x) : base(x.Length > 0 ? x[0] : XSharp.__Usual._NIL, "ZALOZKAKAT", false)
    {
        oDCFixedText6 = new VO.FixedText(this, Ids.ZALOZKAKAT_FIXEDTEXT6, null, null, "FixedText6");
        // The three edits (FILTERVLASTNIK, FILTERLV, FILTERKU) get a HyperLabel with a name only
        // and no caption, unlike the check boxes and radio buttons.
        oDCfilterVlastnik = new VO.SingleLineEdit(this, Ids.ZALOZKAKAT_FILTERVLASTNIK) { HyperLabel = new VO.HyperLabel("FILTERVLASTNIK") };
        // This button's HyperLabel name is ConfirmButtonClick, not BTNOKKN, the id-based name that
        // every other control's HyperLabel follows.
        oCCbtnOKKN = new VO.PushButton(this, Ids.ZALOZKAKAT_BTNOKKN) { HyperLabel = new VO.HyperLabel("ConfirmButtonClick", "OKKN") };
        oDCchkKPV1 = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKKPV1) { HyperLabel = new VO.HyperLabel("CHKKPV1", "KPV1") };
        oDCchkKPV2 = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKKPV2) { HyperLabel = new VO.HyperLabel("CHKKPV2", "KPV2") };
        oDCchkKPV3 = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKKPV3) { HyperLabel = new VO.HyperLabel("CHKKPV3", "KPV3") };
        oDCchkParc = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKPARC) { HyperLabel = new VO.HyperLabel("CHKPARC", "Parc") };
        oDCFixedText3 = new VO.FixedText(this, Ids.ZALOZKAKAT_FIXEDTEXT3, null, null, "FixedText3");
        oDCFixedText4 = new VO.FixedText(this, Ids.ZALOZKAKAT_FIXEDTEXT4, null, null, "FixedText4");
        oDCchkVlastnik = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKVLASTNIK) { HyperLabel = new VO.HyperLabel("CHKVLASTNIK", "Vlastnik") };
        oDCchkStavby = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKSTAVBY) { HyperLabel = new VO.HyperLabel("CHKSTAVBY", "Stavby") };
        oDCFixedText7 = new VO.FixedText(this, Ids.ZALOZKAKAT_FIXEDTEXT7, null, null, "FixedText7");
        oDCFixedText8 = new VO.FixedText(this, Ids.ZALOZKAKAT_FIXEDTEXT8, null, null, "FixedText8");
        // The radio button group comes before the twelve radio buttons that follow it: an Exist
        // and a NOExist button for each kind, plus BPNOExist buttons for Byty and Nebyty.
        oDCRadioButtonGroup2 = new VO.RadioButtonGroup(this, Ids.ZALOZKAKAT_RADIOBUTTONGROUP2, null, null, "RadioButtonGroup2");
        oCCradBytyKNBPNOExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADBYTYKNBPNOEXIST) { HyperLabel = new VO.HyperLabel("RADBYTYKNBPNOEXIST", "BytyKNBPNOExist") };
        oCCradNebytyKNBPNOExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADNEBYTYKNBPNOEXIST) { HyperLabel = new VO.HyperLabel("RADNEBYTYKNBPNOEXIST", "NebytyKNBPNOExist") };
        oCCradNebytyKNExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADNEBYTYKNEXIST) { HyperLabel = new VO.HyperLabel("RADNEBYTYKNEXIST", "NebytyKNExist") };
        oCCradNebytyKNNOExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADNEBYTYKNNOEXIST) { HyperLabel = new VO.HyperLabel("RADNEBYTYKNNOEXIST", "NebytyKNNOExist") };
        oCCradBytyKNExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADBYTYKNEXIST) { HyperLabel = new VO.HyperLabel("RADBYTYKNEXIST", "BytyKNExist") };
        oCCradBytyKNNOExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADBYTYKNNOEXIST) { HyperLabel = new VO.HyperLabel("RADBYTYKNNOEXIST", "BytyKNNOExist") };
        oCCradStavbyKNExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADSTAVBYKNEXIST) { HyperLabel = new VO.HyperLabel("RADSTAVBYKNEXIST", "StavbyKNExist") };
        oCCradStavbyKNNOExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADSTAVBYKNNOEXIST) { HyperLabel = new VO.HyperLabel("RADSTAVBYKNNOEXIST", "StavbyKNNOExist") };
        oCCradParcelyKNExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADPARCELYKNEXIST) { HyperLabel = new VO.HyperLabel("RADPARCELYKNEXIST", "ParcelyKNExist") };
        oCCradParcelyKNNOExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADPARCELYKNNOEXIST) { HyperLabel = new VO.HyperLabel("RADPARCELYKNNOEXIST", "ParcelyKNNOExist") };
        oCCradIcoKNExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADICOKNEXIST) { HyperLabel = new VO.HyperLabel("RADICOKNEXIST", "IcoKNExist") };
        oCCradIcoKNNOExist = new VO.RadioButton(this, Ids.ZALOZKAKAT_RADICOKNNOEXIST) { HyperLabel = new VO.HyperLabel("RADICOKNNOEXIST", "IcoKNNOExist") };
        oDCGroupBox1 = new VO.GroupBox(this, Ids.ZALOZKAKAT_GROUPBOX1, null, null, "GroupBox1");
        // KPV0 is created here, after the group box, not beside KPV1 to KPV3 near the top; the
        // four are separate fields.
        oDCchkKPV0 = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKKPV0) { HyperLabel = new VO.HyperLabel("CHKKPV0", "KPV0") };
        oDCchkBezOslobodenych = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKBEZOSLOBODENYCH) { HyperLabel = new VO.HyperLabel("CHKBEZOSLOBODENYCH", "BezOslobodenych") };
        oDCchkBezPlaticov = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKBEZPLATICOV) { HyperLabel = new VO.HyperLabel("CHKBEZPLATICOV", "BezPlaticov") };
        oDCchkBezSpoluvl = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKBEZSPOLUVL) { HyperLabel = new VO.HyperLabel("CHKBEZSPOLUVL", "BezSpoluvl") };
        // FILTERLV and FILTERKU are created among the later check boxes, apart from FILTERVLASTNIK
        // at the top, each with its own fixed text created next to it.
        oDCfilterLV = new VO.SingleLineEdit(this, Ids.ZALOZKAKAT_FILTERLV) { HyperLabel = new VO.HyperLabel("FILTERLV") };
        oDCFixedText5 = new VO.FixedText(this, Ids.ZALOZKAKAT_FIXEDTEXT5, null, null, "FixedText5");
        oDCchkIbaZmeny = new VO.CheckBox(this, Ids.ZALOZKAKAT_CHKIBAZMENY) { HyperLabel = new VO.HyperLabel("CHKIBAZMENY", "IbaZmeny") };
        oDCfilterKU = new VO.SingleLineEdit(this, Ids.ZALOZKAKAT_FILTERKU) { HyperLabel = new VO.HyperLabel("FILTERKU") };
        oDCFixedText9 = new VO.FixedText(this, Ids.ZALOZKAKAT_FIXEDTEXT9, null, null, "FixedText9");
        // PostInit is the final step and receives the same arguments, so every field it may use
        // has already been assigned above.
        PostInit(x);
    }
}
