public partial class DlgKataster : VO.DialogWindow
{
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual XSharp.__Usual btnVlastnik(params XSharp.__Usual[] args)
    {
        string odla, oodl, otit, ozup2;
        string xCmd;
        XSharp.__Usual odpoved;
        VO.SQLSelect oTabInd;
        object oSel;
        XSharp.__Usual uSel;
        bool lVlastnik, lUzivatel;

        Kataster06.Functions.OwnerName = "";

        Kataster06.Functions.LvCodeText = "";
        Kataster06.Functions.G_UZIVATEL = "";
        Kataster06.Functions.ElCodeText = "";

        // The record is looked up by the number in G_RODCIS, formatted with Str and trimmed, and
        // read through the oSpojenie1 connection.
        xCmd = "select rc,priezvisko,meno,ulica from evidpopl where rodcis=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(Global.Functions.G_RODCIS));

        oTabInd = new VO.SQLSelect(xCmd, new XSharp.__Usual(Global.Functions.oSpojenie1));

        // When ShowSelError_xide reports false for the select, the method returns false without
        // touching the shared values any further.
        odpoved = Utilities.Functions.ShowSelError_xide(false, false, new XSharp.__Usual(oTabInd));
        if (odpoved == false)
        {
            return false;
        }

        // EoF and BoF both true means the select returned no rows, so the cursor is closed and the
        // missing number is reported before returning false.
        if ((bool)oTabInd.EoF && (bool)oTabInd.BoF)
        {
            oTabInd.Close();
            Utilities.Functions.OZT("Evidencia poplatníkov", "VS " + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(Global.Functions.G_RODCIS)) + " sa nenašiel");
            return false;
        }

        // Each of the surname, first name and street fields is trimmed and passed through
        // BezDiakrit before it goes to the selection dialog.
        odla = XSharp.Core.Functions.AllTrim((string)oTabInd.FIELDGET(ControlSymbols._priezvisko));
        odla = (string)Utilities.Functions.BezDiakrit(odla);
        oodl = XSharp.Core.Functions.AllTrim((string)oTabInd.FIELDGET(ControlSymbols._meno));
        oodl = (string)Utilities.Functions.BezDiakrit(oodl);
        otit = XSharp.Core.Functions.AllTrim((string)oTabInd.FIELDGET(ControlSymbols._ulica));
        otit = (string)Utilities.Functions.BezDiakrit(otit);
        ozup2 = XSharp.Core.Functions.AllTrim((string)oTabInd.FIELDGET(ControlSymbols.RcSymbol));
        // Appending "/" and then replacing every "/" with nothing removes all slashes, so
        // "123456/7890" becomes "1234567890".
        ozup2 = XSharp.RT.Functions.StrTran(ozup2 + "/", "/", "");
        oTabInd.Close();

        // The selection dialog is created with this window as its owner.
        oSel = new DlgVyberVlastnik_external_class(new XSharp.__Usual(this));
        uSel = new XSharp.__Usual(oSel);

        XSharp.RT.Functions.IVarPut(oSel, "Caption", "Výber vlastníka: " + odla + " " + oodl + ", " + otit);
        XSharp.RT.Functions.Send(uSel, "NaplnPreHladaj", odla, ozup2, oodl, otit);
        lVlastnik = (bool)XSharp.RT.Functions.Send(uSel, "NaplnListVlastnik", odla, ozup2, oodl, otit);
        lUzivatel = (bool)XSharp.RT.Functions.Send(uSel, "NaplnListUzivatel", odla, ozup2, oodl, otit);
        // When neither NaplnListVlastnik nor NaplnListUzivatel returns true, HideBtn is sent to
        // the dialog.
        if (!lVlastnik && !lUzivatel)
        {
            XSharp.RT.Functions.Send(uSel, "HideBtn");
        }

        XSharp.RT.Functions.Send(uSel, "show", 3);

        // OwnerName was cleared at the start of the method, so a non-empty value here can only
        // have been set after the earlier steps, and it triggers the new caption and the refill of
        // all five lists.
        if (!XSharp.RT.Functions.Empty(Kataster06.Functions.OwnerName))
        {
            this.Caption = Kataster06.Functions.OwnerName;

            XSharp.RT.Functions.Send(new XSharp.__Usual(Global.Functions.oShellOkno), "Napln_aCLV_cez_Vlastnik");

            Napln_CTRLT_PA();

            Napln_CTRLT_CS();

            Napln_CTRLT_BP();

            Napln_CTRLT_DzN();

            Napln_CTRLT_DzNByty();
        }
        return XSharp.__Usual._NIL;
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oListViewClickEvent" })]
    public override XSharp.__Usual ListViewColumnClick(params XSharp.__Usual[] args)
    {
        // A missing or empty argument array gives NIL.
        XSharp.__Usual oListViewClickEvent = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;

        base.ListViewColumnClick(oListViewClickEvent);

        // The clicked column's NameSym becomes the shared sort key that the five list views are
        // sorted by below.
        Global.Functions.G_SORT_POLOZKA = (XSharp.__Symbol)XSharp.RT.Functions.IVarGet(
            XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oListViewClickEvent), "ListViewColumn")),
            "NameSym");

        // A second click on the same column sorts descending and resets the remembered column to
        // IdSymbol, so a third click sorts ascending again, unless that column's symbol is
        // IdSymbol itself.
        if (Global.Functions.G_SORT_POLOZKA == Global.Functions.G_SORT_POLOZKA_OLD)
        {
            Global.Functions.G_SORT_DESCEND = true;
            Global.Functions.G_SORT_POLOZKA_OLD = ControlSymbols.IdSymbol;
        }
        else
        {
            Global.Functions.G_SORT_DESCEND = false;
            Global.Functions.G_SORT_POLOZKA_OLD = Global.Functions.G_SORT_POLOZKA;
        }

        // The same global key and direction apply to all five views, so each is re-sorted on every
        // column click.
        oDCkatviewPA.EnableSort(ControlSymbols._sortbypolozky);
        oDCkatviewPA.SortItems();

        oDCkatviewCS.EnableSort(ControlSymbols._sortbypolozky);
        oDCkatviewCS.SortItems();

        oDCkatviewBP.EnableSort(ControlSymbols._sortbypolozky);
        oDCkatviewBP.SortItems();

        oDCKatView_DzN.EnableSort(ControlSymbols._sortbypolozky);
        oDCKatView_DzN.SortItems();

        oDCKatView_byty.EnableSort(ControlSymbols._sortbypolozky);
        oDCKatView_byty.SortItems();

        return XSharp.__Usual._NIL;
    }
}
