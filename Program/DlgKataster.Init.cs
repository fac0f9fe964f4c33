/*
 * Builds the cadastre data window's controls, each on its id from KatasterDialogIds, and fills its
 * flats list from one query on the flats table. Napln_CTRLT_DzNByty filters that query by
 * whichever of the parcel field and the taxpayer argument is given and turns each row into a list
 * item. It reads oDCparcela and writes oDCKatView_byty, so the constructor must have run first.
 */
using System.Collections.Generic;
using XSharp;
using VO;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using Ids = Kataster06.KatasterDialogIds;

public partial class DlgKataster : DialogWindow
{
    /// <summary>The cadastre data window (DLGKATASTER); its controls in the order of their ids.</summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public DlgKataster(params __Usual[] x) : base(x.Length > 0 ? x[0] : __Usual._NIL, "DLGKATASTER")
    {
        oDCkatviewPA = new LISTVIEW_external_class(this, Ids.DLGKATASTER_KATVIEWPA);
        oDCparcela = new SingleLineEdit(this, Ids.DLGKATASTER_PARCELA) { HyperLabel = new HyperLabel("PARCELA") };
        FlatNumberEdit = new SingleLineEdit(this, Ids.DLGKATASTER_CISBYTU) { HyperLabel = new HyperLabel("CISBYTU") };
        oDCrodcis = new SingleLineEdit(this, Ids.DLGKATASTER_RODCIS) { HyperLabel = new HyperLabel("RODCIS") };
        oDCico1 = new SingleLineEdit(this, Ids.DLGKATASTER_ICO1) { HyperLabel = new HyperLabel("ICO1") };
        LvEdit = new SingleLineEdit(this, Ids.DLGKATASTER_LV) { HyperLabel = new HyperLabel("LV") };
        oDCEL = new SingleLineEdit(this, Ids.DLGKATASTER_EL) { HyperLabel = new HyperLabel("EL") };
        oDCFixedText1 = new FixedText(this, Ids.DLGKATASTER_FIXEDTEXT1, null, null, "FixedText1");
        oDCFixedText2 = new FixedText(this, Ids.DLGKATASTER_FIXEDTEXT2, null, null, "FixedText2");
        SearchButton = new PushButton(this, Ids.DLGKATASTER_BTNHLADAJ) { HyperLabel = new HyperLabel("Search", "Hladaj") };
        BackButton = new PushButton(this, Ids.DLGKATASTER_BTNNAVRAT) { HyperLabel = new HyperLabel("GoBack", "Navrat") };
        oDCkatviewBP = new LISTVIEW_external_class(this, Ids.DLGKATASTER_KATVIEWBP);
        oDCKatView_DzN = new LISTVIEW_external_class(this, Ids.DLGKATASTER_KATVIEW_DZN);
        oDCKatView_byty = new LISTVIEW_external_class(this, Ids.DLGKATASTER_KATVIEW_BYTY);
        oDCGroupBox1 = new GroupBox(this, Ids.DLGKATASTER_GROUPBOX1, null, null, "GroupBox1");
        oDCGroupBox2 = new GroupBox(this, Ids.DLGKATASTER_GROUPBOX2, null, null, "GroupBox2");
        oDCGroupBox3 = new GroupBox(this, Ids.DLGKATASTER_GROUPBOX3, null, null, "GroupBox3");
        oDCFixedText7 = new FixedText(this, Ids.DLGKATASTER_FIXEDTEXT7, null, null, "FixedText7");
        oDCFixedText4 = new FixedText(this, Ids.DLGKATASTER_FIXEDTEXT4, null, null, "FixedText4");
        oDCkatviewCS = new LISTVIEW_external_class(this, Ids.DLGKATASTER_KATVIEWCS);
        oDCFixedText5 = new FixedText(this, Ids.DLGKATASTER_FIXEDTEXT5, null, null, "FixedText5");
        oCCbtnTlacKN = new PushButton(this, Ids.DLGKATASTER_BTNTLACKN) { HyperLabel = new HyperLabel("btnTlacKN", "TlacKN") };
        PrintPlotReportButton = new PushButton(this, Ids.DLGKATASTER_BTNTLACDZN) { HyperLabel = new HyperLabel("PrintPlotReport", "TlacDzN") };
        OwnerButton = new PushButton(this, Ids.DLGKATASTER_BTNVLASTNIK) { HyperLabel = new HyperLabel("btnVlastnik", "Vlastnik") };
        oDCFixedText6 = new FixedText(this, Ids.DLGKATASTER_FIXEDTEXT6, null, null, "FixedText6");
        oDCFixedText8 = new FixedText(this, Ids.DLGKATASTER_FIXEDTEXT8, null, null, "FixedText8");
        oDCFixedText9 = new FixedText(this, Ids.DLGKATASTER_FIXEDTEXT9, null, null, "FixedText9");
        oDCFixedText10 = new FixedText(this, Ids.DLGKATASTER_FIXEDTEXT10, null, null, "FixedText10");
        // PostInit comes last, after every control field is set, so whatever it does with these
        // fields finds them created.
        PostInit(x);
    }

    /// <summary>
    /// Fills the flats list from the tax year's flats (G_DBBYT) of the parcel in the parcel field
    /// and of the taxpayer prodcis, as Napln_CTRLT_DzN fills the tax objects (the same columns
    /// the same way); the cadastre area (V.kat.) is that of the BP flat of the same number and
    /// house number (Napln_CTRLT_BP).
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "prodcis" })]
    public virtual __Usual Napln_CTRLT_DzNByty(params __Usual[] args)
    {
        // A missing or null argument list leaves prodcis NIL, the same as calling with no
        // taxpayer.
        __Usual prodcis = args != null && args.Length > 0 ? args[0] : __Usual._NIL;
        // A NIL field gives "", otherwise the trimmed text, so " 125 " is searched as "125".
        string parcela = oDCparcela.Value.IsNil ? "" : AllTrim((string)oDCparcela.Value);
        var values = new List<__Usual>();
        // The list is cleared before any early return, so after a call with neither filter, or
        // after a failed query, the list is empty.
        oDCKatView_byty.DeleteAll();
        // Empty also holds for a prodcis of 0, which counts as no taxpayer here. But when a parcel
        // is given, a non-NIL 0 still adds the rodcis filter below.
        if (Empty(parcela) && Empty(prodcis))
            return true;
        // The "1=1" lets each filter be appended with " and ...". The placeholders are positional,
        // so values must be filled in the same order as the filters.
        string query = "select rodcis,parcela,supis,cisbytu,druh,popis,cisku,lv,el,p_dan,r15a from " + Global.Functions.G_DBBYT + " where 1=1";
        // The parcel column is compared as the trimmed text of str(parcela), so the field text
        // "125" matches a stored 125.
        if (parcela.Length != 0) { query += " and ltrim(rtrim(str(parcela)))=?"; values.Add(parcela); }
        if (!prodcis.IsNil) { query += " and rodcis=?"; values.Add(Val(prodcis)); }
        SQLSelect oSel = new SQLSelect(query + " order by parcela", Global.Functions.oSpojenie1);
        oSel.Execute(values.ToArray());
        // A false result ends the method with false and no rows added.
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oSel))
            return false;
        ListViewItem item = new ListViewItem();
        for (; !oSel.EoF; oSel.Skip())
        {
            string cib = AllTrim((string)oSel.FIELDGET("cisbytu")), pec = AllTrim((string)oSel.FIELDGET("supis"));
            item.SetValue(AllTrim(Str(oSel.FIELDGET(ControlSymbols._parcela))), ControlSymbols._parcela);
            item.SetValue(pec, ControlSymbols.PecSymbol);
            item.SetValue(cib, ControlSymbols.CibSymbol);
            item.SetValue(AllTrim((string)oSel.FIELDGET(ControlSymbols.DruhSymbol)), ControlSymbols.DruhSymbol);
            item.SetValue(AllTrim(Str(oSel.FIELDGET(ControlSymbols.R15aSymbol))), ControlSymbols._vymera);
            // Resetting this column keeps a flat that has no match in the loop below from showing
            // the previous row's value.
            item.SetValue("", ControlSymbols._vymera1);
            // CisBytTable, aSupisByt and aVymeraByt are read at the same index k. The first k
            // whose flat number and house number, both as trimmed text, equal cib and pec gives
            // the area: for cib "12" and pec "305", the k holding 12 and 305 shows aVymeraByt[k].
            for (int k = 0; k < Len(Kataster06.Functions.CisBytTable); k++)
            {
                if (AllTrim(Str(Kataster06.Functions.CisBytTable[k])) == cib && AllTrim(Str(Kataster06.Functions.aSupisByt[k])) == pec)
                {
                    item.SetValue(AllTrim(Str(Kataster06.Functions.aVymeraByt[k])), ControlSymbols._vymera1);
                    break;
                }
            }
            item.SetValue(AllTrim((string)oSel.FIELDGET(ControlSymbols._popis)), ControlSymbols._popis);
            // A false result stops the loop and returns false, and the rows added before it stay
            // in the list.
            if (!NaplnPoplatnikaAObjekt(item, oSel, AllTrim(Str(oSel.FIELDGET(ControlSymbols._rodcis)))))
                return false;
            oDCKatView_byty.AddItem(item);
        }
        oSel.Close();
        return true;
    }
}
