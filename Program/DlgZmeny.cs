/*
 * Builds the cadastre changes dialog by walking a table of (id, symbol) pairs and creating one
 * control for each pair. The kind of control is chosen from the symbol's name: a BTN prefix gives
 * a button, CHK a check box, GROUPBOX a group box, the exact name SRDD a horizontal scroll bar,
 * and any other name fixed text. None of these controls is kept in a field, and PostInit runs once
 * all of them exist.
 */
using XSharp;
using VO;
using Ids = KatasterInstall.ChangeDialogIds;

/// <summary>
/// The cadastre changes dialog (DLGZMENY) that ZmenyKatastra shows: the controls its ids in
/// KatasterInstall.Constants.cs name, in the order of their ids, each of the kind its name tells (BTN a
/// button, CHK a check box, GROUPBOX a group, SRDD a scroll bar, others a text).
/// </summary>
public class DlgZmeny : DialogWindow
{
    /// <summary>
    /// The calling convention names the single parameter oOwner. The base gets x[0], or NIL when
    /// the constructor is called with no arguments.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public DlgZmeny(params __Usual[] x) : base(x.Length > 0 ? x[0] : __Usual._NIL, "DLGZMENY")
    {
        // Each pair binds a control id to the symbol whose text both names the control and picks
        // its kind. The table's order is the order in which the controls are created.
        foreach (var (nId, oSym) in new (int, __Symbol)[] {
            (Ids.ChangeDialogButtonPrintChangeVl, ControlSymbols.ButtonPrintChangeVl), (Ids.ChangeDialogButtonBack, ControlSymbols.ButtonBack),
            (Ids.ChangeDialogButtonMarkChanges, ControlSymbols.ButtonMarkChanges), (Ids.DLGZMENY_GROUPBOX1, ControlSymbols.GroupBox1),
            (Ids.ChangeDialogCheckVl, ControlSymbols.CheckVl), (Ids.DLGZMENY_CHKPA, ControlSymbols.CheckPa),
            (Ids.ChangeDialogButtonPrintChangePa, ControlSymbols.ButtonPrintChangePa), (Ids.ChangeDialogCheckCs, ControlSymbols.CheckCs),
            (Ids.ChangeDialogCheckBp, ControlSymbols.CheckBp), (Ids.ChangeDialogCheckUz, ControlSymbols.CheckUz),
            (Ids.ChangeDialogButtonPrintChangeCs, ControlSymbols.ButtonPrintChangeCs),
            (Ids.ChangeDialogButtonPrintChangeBp, ControlSymbols.ButtonPrintChangeBp),
            (Ids.ChangeDialogButtonPrintChangeUz, ControlSymbols.ButtonPrintChangeUz), (Ids.DLGZMENY_BTNOLDTABULKY, ControlSymbols.ButtonOldTables),
            (Ids.ChangeDialogButtonUnlock, ControlSymbols.ButtonUnlock), (Ids.DLGZMENY_BTNNOVYKATASTER, ControlSymbols.ButtonNewCadastre),
            (Ids.DLGZMENY_BTNKATASTERICO, ControlSymbols.ButtonCadastreIco), (Ids.DLGZMENY_BTNCREATECISELNIKY, ControlSymbols.ButtonCreateCodeLists),
            (Ids.DLGZMENY_BTNKONTROLACISELNIKOV, ControlSymbols.ButtonCheckCodeLists),
            (Ids.ChangeDialogButtonPrintChangeVlOld, ControlSymbols.ButtonPrintChangeVlOld),
            (Ids.ChangeDialogButtonPrintChangePaOld, ControlSymbols.ButtonPrintChangePaOld),
            (Ids.ChangeDialogButtonPrintChangeCsOld, ControlSymbols.ButtonPrintChangeCsOld),
            (Ids.ChangeDialogButtonPrintChangeBpOld, ControlSymbols.ButtonPrintChangeBpOld),
            (Ids.ChangeDialogButtonPrintChangeUzOld, ControlSymbols.ButtonPrintChangeUzOld), (Ids.DLGZMENY_FIXEDTEXT1, ControlSymbols.FixedText1),
            (Ids.DLGZMENY_FIXEDTEXT2, ControlSymbols.FixedText2), (Ids.DLGZMENY_GROUPBOX2, ControlSymbols.GroupBox2),
            (Ids.DLGZMENY_BTNPOVICO, ControlSymbols.ButtonPovIco), (Ids.DLGZMENY_BTNIND, ControlSymbols.ButtonInd),
            (Ids.DLGZMENY_BTNEVIDPOPLICO, ControlSymbols.ButtonEvidPoplIco), (Ids.ChangeDialogButtonBuildingVl, ControlSymbols.ButtonBuildingVl),
            (Ids.DLGZMENY_BTNDIAKRITIKA, ControlSymbols.ButtonDiacritics), (Ids.ChangeDialogButtonFillVlCrc, ControlSymbols.ButtonFillVlCrc),
            (Ids.ChangeDialogButtonFillUzCrc, ControlSymbols.ButtonFillUzCrc), (Ids.DLGZMENY_TXTPOVICO, ControlSymbols.TextPovIco),
            (Ids.DLGZMENY_TXTIND, ControlSymbols.TextInd), (Ids.ChangeDialogButtonManualFillVlCrc, ControlSymbols.ButtonManualFillVlCrc),
            (Ids.ChangeDialogButtonManualFillVlCrc1, ControlSymbols.ButtonManualFillVlCrc1),
            (Ids.ChangeDialogButtonManualFillVlCrc2, ControlSymbols.ButtonManualFillVlCrc2),
            (Ids.DLGZMENY_BTNAUTOMATICKENAPLNENIEVLCRC, ControlSymbols.ButtonAutomaticFillVlCrc),
            (Ids.ChangeDialogButtonManualFillVlCrc3, ControlSymbols.ButtonManualFillVlCrc3), (Ids.DLGZMENY_TXT1, ControlSymbols.Text1),
            (Ids.DLGZMENY_TXT2, ControlSymbols.Text2), (Ids.DLGZMENY_TXT3, ControlSymbols.Text3), (Ids.DLGZMENY_TXT4, ControlSymbols.Text4),
            (Ids.DLGZMENY_TXT5, ControlSymbols.Text5), (Ids.ChangeDialogScrollRdd, ControlSymbols.ScrollRdd),
            (Ids.ChangeDialogTextRdd, ControlSymbols.TextRdd), (Ids.DLGZMENY_CHKICORODCIS, ControlSymbols.CheckIcoBirthNumber) })
        {
            // Converting the symbol gives its name as text. The prefix tests below are
            // case-sensitive, so a name starting with a lower-case "btn" would become fixed text.
            string cName = oSym;
            // A name such as "BTNABC" gives a button whose HyperLabel name is "BTNABC" and whose
            // caption is "ABC", the text after the three-letter prefix. CHK names are split the
            // same way for check boxes.
            if (cName.StartsWith("BTN"))
                new PushButton(this, nId) { HyperLabel = new HyperLabel(cName, cName.Substring(3)) };
            else if (cName.StartsWith("CHK"))
                new CheckBox(this, nId) { HyperLabel = new HyperLabel(cName, cName.Substring(3)) };
            else if (cName.StartsWith("GROUPBOX"))
                new GroupBox(this, nId, null, null, cName);
            else if (cName == "SRDD")
                new HorizontalScrollBar(this, nId) { HyperLabel = new HyperLabel(cName) };
            else
                new FixedText(this, nId, null, null, cName);
        }
        PostInit(x);
    }

    /// <summary>The back button (NAVRAT) closes the dialog, as in the other dialogs.</summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual __Usual btnNavrat(params __Usual[] x)
    {
        // The class is not partial and this is its only handler, so no button from the table above
        // has a method in this class to run.
        EndDialog();
        return __Usual._NIL;
    }
}
