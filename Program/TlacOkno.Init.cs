using XSharp;
using VO;
using static XSharp.Core.Functions;
using Ids = TLAC.Functions;

/// <summary>
/// The template library window: the rows of the template table it is given, the number of copies
/// of the print, and its menu (KNIZNICAMENU): the record items, Oprava (the selected template in
/// Word), the payment analysis and the ErasDataPro exports, and Návrat, which closes it.
/// </summary>
public partial class TlacOkno : DataWindow
{
    protected ListView oDCBrowse;
    protected FixedText oDCPocetKopiiText;
    protected SingleLineEdit oDCPocetKopii;
    /// <summary>The window shows the number of copies (ZrusButton removes it).</summary>
    public bool P_T_POCET_KOPII = true;
    /// <summary>The control text (HRM) of the template last opened for editing.</summary>
    public string cHrmbuf = "";

    /// <summary>
    /// TlacOkno(oOwner, NIL, NIL, uExtra): uExtra is the caller's pointer or, in the library, the
    /// select; the rows come with UseDBTLAC.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oSource", "nResourceID", "uExtra" })]
    public TlacOkno(params __Usual[] x) : base(x.Length > 0 ? x[0] : __Usual._NIL)
    {
        Caption = Global.Functions.G_TLACKNIZNICA ? "Knižnica tlačív" : "Výber tlačiva";
        oDCBrowse = new ListView(this, 100);
        oDCPocetKopiiText = new FixedText(this, 101, null, null, "Počet kópií");
        oDCPocetKopii = new SingleLineEdit(this, 102) { HyperLabel = new HyperLabel("T_POCETKOPII") };
        var oMenu = new Menu();
        oMenu.RegisterItem(Ids.IDM_KNIZNICAMENU_Rôzne_Nová_veta_ID, new HyperLabel("NovaVeta", "Nová veta"), "Rôzne");
        oMenu.RegisterItem(Ids.IDM_KNIZNICAMENU_Rôzne_Vymaž_vetu_ID, new HyperLabel("VymazVetu", "Vymaž vetu"), "Rôzne");
        oMenu.RegisterItem(0, new HyperLabel("Analyza", "Analýza úhrad"), "Rôzne");
        oMenu.RegisterItem(0, new HyperLabel("UliceErasDataPro", "Ulice - ErasDataPro"), "Rôzne");
        oMenu.RegisterItem(0, new HyperLabel("AdresyDapErasDataPro", "Adresy DaP - ErasDataPro"), "Rôzne");
        oMenu.RegisterItem(0, new HyperLabel("AdresyEOErasDataPro", "Adresy EO - ErasDataPro"), "Rôzne");
        oMenu.RegisterItem(0, new HyperLabel("DznErasDataPro", "DzN - ErasDataPro"), "Rôzne");
        oMenu.RegisterItem(0, new HyperLabel("TKOErasDataPro", "TKO - ErasDataPro"), "Rôzne");
        oMenu.RegisterItem(Ids.IDM_KNIZNICAMENU_Oprava_ID, new HyperLabel("btnEditVzor", "Oprava"));
        // OpenTlacSQL takes the window's system menu (and its close box) away: it closes from here.
        oMenu.RegisterItem(0, new HyperLabel("EndWindow", "Návrat"));
        Menu = oMenu;
    }

    /// <summary>
    /// Shows the rows of the select, a column for each of its fields, and selects the row the
    /// select stands on; in the form view (lBrowse false) that row alone.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oSelect", "lBrowse" })]
    public virtual __Usual UseDBTLAC(params __Usual[] x)
    {
        var oSelect = (SQLSelect)__Usual.ToObject(x[0]);
        bool lBrowse = x.Length < 2 || x[1].IsNil || (bool)x[1];
        int nRiadok = oSelect.RecNo;
        for (int n = 1; n <= oSelect.FCount; n++)
            oDCBrowse.AddColumn(new ListViewColumn(16, Lower(oSelect.FieldName(n))) { NameSym = oSelect.FieldName(n) });
        var oItem = new ListViewItem();
        for (oSelect.GoTop(); !oSelect.EoF; oSelect.Skip())
        {
            if (!lBrowse && oSelect.RecNo != nRiadok)
                continue;
            for (int n = 1; n <= oSelect.FCount; n++)
                oItem.SetValue(oSelect.FIELDGET(n), oSelect.FieldName(n));
            oDCBrowse.AddItem(oItem);
        }
        oSelect.GoTo(nRiadok);
        if (!oSelect.EoF)
            oDCBrowse.SelectItem(lBrowse ? nRiadok : 1);
        return __Usual._NIL;
    }

    /// <summary>Puts the template's number of copies into its box.</summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "nPocet" })]
    public virtual __Usual NastavPocetKopii(params __Usual[] x)
    {
        oDCPocetKopii.Value = x[0];
        return __Usual._NIL;
    }

    /// <summary>Removes the number of copies, which the library (nothing is printed there) does not use.</summary>
    public virtual __Usual ZrusButton(params __Usual[] x)
    {
        oDCPocetKopiiText.Hide();
        oDCPocetKopii.Hide();
        return __Usual._NIL;
    }

    /// <summary>
    /// Oprava: opens the selected template (t_vzor in the folder G_TlacVzor) in Word for editing
    /// and reads its control text (HRM) into cHrmbuf. False when no template is selected or Word
    /// could not open it.
    /// </summary>
    public virtual __Usual btnEditVzor(params __Usual[] x)
    {
        if (!(__Usual.ToObject(oDCBrowse.GetSelectedItem()) is ListViewItem oItem))
            return false;
        string cVzor = Global.Functions.G_TlacVzor + "\\" + AllTrim((string)oItem.GetValue("T_VZOR"));
        if (!(bool)TLAC.Functions.WordAplication(__Usual._NIL, __Usual._NIL, __Usual._NIL, "", "", false, cVzor, __Usual._NIL, "btnEditVzor"))
            return false;
        cHrmbuf = (string)TLAC.Functions.ZistiHrmbuf(cVzor);
        return true;
    }
}
