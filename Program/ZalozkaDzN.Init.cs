/*
 * Builds the ZALOZKADZN dialog. The constructor passes the owner to the base dialog along with
 * that resource name, or NIL when called without arguments. It creates one control per id from
 * KatasterDialogIds and stores each in its field. Only then does it call PostInit with the
 * constructor's own arguments.
 */
using Ids = Kataster06.KatasterDialogIds;

public partial class ZalozkaDzN : VO.DialogWindow
{
    /// <summary>The ZALOZKADZN dialog; its controls in the order of their ids.</summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public ZalozkaDzN(params XSharp.__Usual[] x) : base(x.Length > 0 ? x[0] : XSharp.__Usual._NIL, "ZALOZKADZN", false)
    {
        // The button's HyperLabel name is btnOKDZN, with a lower-case prefix, unlike the
        // upper-case id names that the check boxes and radio buttons carry.
        oCCbtnOKDzN = new VO.PushButton(this, Ids.ZALOZKADZN_BTNOKDZN) { HyperLabel = new VO.HyperLabel("btnOKDZN", "OKDzN") };
        oDCchkPrav = new VO.CheckBox(this, Ids.ZALOZKADZN_CHKPRAV) { HyperLabel = new VO.HyperLabel("CHKPRAV", "Prav") };
        oDCchkFyz = new VO.CheckBox(this, Ids.ZALOZKADZN_CHKFYZ) { HyperLabel = new VO.HyperLabel("CHKFYZ", "Fyz") };
        oDCchkByt = new VO.CheckBox(this, Ids.ZALOZKADZN_CHKBYT) { HyperLabel = new VO.HyperLabel("CHKBYT", "Byt") };
        oDCchkStavby = new VO.CheckBox(this, Ids.ZALOZKADZN_CHKSTAVBY) { HyperLabel = new VO.HyperLabel("CHKSTAVBY", "Stavby") };
        // Group boxes, fixed texts and the radio button group get no HyperLabel: their name is the
        // last argument, and both middle arguments are null.
        oDCGroupBox5 = new VO.GroupBox(this, Ids.ZALOZKADZN_GROUPBOX5, null, null, "GroupBox5");
        oDCchkPozemky = new VO.CheckBox(this, Ids.ZALOZKADZN_CHKPOZEMKY) { HyperLabel = new VO.HyperLabel("CHKPOZEMKY", "Pozemky") };
        oDCFixedText5 = new VO.FixedText(this, Ids.ZALOZKADZN_FIXEDTEXT5, null, null, "FixedText5");
        // The radio button group is created before the ten radio buttons that follow it, which
        // come as Exist, NOExist and BPNOExist variants.
        oDCRadioButtonGroup1 = new VO.RadioButtonGroup(this, Ids.ZALOZKADZN_RADIOBUTTONGROUP1, null, null, "RadioButtonGroup1");
        oCCradNeBytyDZNExist = new VO.RadioButton(this, Ids.ZALOZKADZN_RADNEBYTYDZNEXIST) { HyperLabel = new VO.HyperLabel("RADNEBYTYDZNEXIST", "NeBytyDZNExist") };
        oCCradNeBytyDZNBPNOExist = new VO.RadioButton(this, Ids.ZALOZKADZN_RADNEBYTYDZNBPNOEXIST) { HyperLabel = new VO.HyperLabel("RADNEBYTYDZNBPNOEXIST", "NeBytyDZNBPNOExist") };
        oCCradNeBytyDZNNOExist = new VO.RadioButton(this, Ids.ZALOZKADZN_RADNEBYTYDZNNOEXIST) { HyperLabel = new VO.HyperLabel("RADNEBYTYDZNNOEXIST", "NeBytyDZNNOExist") };
        oCCradBytyDZNExist = new VO.RadioButton(this, Ids.ZALOZKADZN_RADBYTYDZNEXIST) { HyperLabel = new VO.HyperLabel("RADBYTYDZNEXIST", "BytyDZNExist") };
        oCCradBytyDZNBPNOExist = new VO.RadioButton(this, Ids.ZALOZKADZN_RADBYTYDZNBPNOEXIST) { HyperLabel = new VO.HyperLabel("RADBYTYDZNBPNOEXIST", "BytyDZNBPNOExist") };
        oCCradBytyDZNNOExist = new VO.RadioButton(this, Ids.ZALOZKADZN_RADBYTYDZNNOEXIST) { HyperLabel = new VO.HyperLabel("RADBYTYDZNNOEXIST", "BytyDZNNOExist") };
        oCCradParcelyDZNExist = new VO.RadioButton(this, Ids.ZALOZKADZN_RADPARCELYDZNEXIST) { HyperLabel = new VO.HyperLabel("RADPARCELYDZNEXIST", "ParcelyDZNExist") };
        oCCradParcelyDZNNOExist = new VO.RadioButton(this, Ids.ZALOZKADZN_RADPARCELYDZNNOEXIST) { HyperLabel = new VO.HyperLabel("RADPARCELYDZNNOEXIST", "ParcelyDZNNOExist") };
        oCCradICODZNExist = new VO.RadioButton(this, Ids.ZALOZKADZN_RADICODZNEXIST) { HyperLabel = new VO.HyperLabel("RADICODZNEXIST", "ICODZNExist") };
        oCCradICODZNNOExist = new VO.RadioButton(this, Ids.ZALOZKADZN_RADICODZNNOEXIST) { HyperLabel = new VO.HyperLabel("RADICODZNNOEXIST", "ICODZNNOExist") };
        // CHKALL is created after the radio buttons, apart from the other five check boxes at the
        // top.
        oDCchkAll = new VO.CheckBox(this, Ids.ZALOZKADZN_CHKALL) { HyperLabel = new VO.HyperLabel("CHKALL", "All") };
        oDCGroupBox1 = new VO.GroupBox(this, Ids.ZALOZKADZN_GROUPBOX1, null, null, "GroupBox1");
        oDCFixedText6 = new VO.FixedText(this, Ids.ZALOZKADZN_FIXEDTEXT6, null, null, "FixedText6");
        oDCFixedText7 = new VO.FixedText(this, Ids.ZALOZKADZN_FIXEDTEXT7, null, null, "FixedText7");
        // PostInit runs last and receives the same argument array, so every control field above is
        // already assigned when it runs. Calling it earlier would leave the fields it reaches
        // still null.
        PostInit(x);
    }
}
