/*
 * Button handler and helpers for a cadastre comparison report. ConfirmButtonClick reads the
 * checkboxes and radio buttons and turns them into shared filter strings and a report heading. It
 * stores these in static members of Kataster06.Functions and Global.Functions, then calls the KN_*
 * routine for the selected radio, so those values must be set before that call. DoplnByty,
 * DoplnBytyA and DoplnParcely each format fixed-layout text lines for flats, non-residential units
 * or parcels. They append each line as a new record to the report object passed to them, writing
 * the text into its Aaa field.
 */
using XSharp;
using VO;
using CoreFn = XSharp.Core.Functions;
using RtFn = XSharp.RT.Functions;

public partial class ZalozkaKAT_external_class : ZalozkaKat
{
    /// <summary>
    /// Returns the argument at the given position, or NIL when the array is null or too short, so
    /// callers can omit trailing arguments.
    /// </summary>
    private static __Usual Arg(__Usual[] args, int index)
    {
        return args != null && index < args.Length ? args[index] : __Usual._NIL;
    }

    /// <summary>
    /// Validates the KPV checkboxes, builds the shared filter and heading strings, then runs one
    /// report routine chosen by the first selected radio button.
    /// </summary>
    public virtual __Usual ConfirmButtonClick(params __Usual[] args)
    {
        // With no KPV box ticked the handler warns and stops, leaving the shared filter strings
        // and heading as they were.
        if (!(bool)oDCchkKPV1.Value && !(bool)oDCchkKPV2.Value && !(bool)oDCchkKPV3.Value && !(bool)oDCchkKPV0.Value)
        {
            Utilities.Functions.OZT("Varovanie", "Aspoň jeden zaškrtávací box musí byť zaškrtnutý");
            return __Usual._NIL;
        }
        // Builds an OR list of the ticked KPV values. A value is prefixed with "or" only when an
        // earlier box in the order 1, 2, 3, 0 is also ticked. For example, boxes 1 and 3 give " (
        // kpv=1  or kpv=3  )".
        Kataster06.Functions.KpvStatement = " (";
        if ((bool)oDCchkKPV1.Value)
        {
            Kataster06.Functions.KpvStatement += " kpv=1 ";
        }
        if ((bool)oDCchkKPV2.Value)
        {
            if ((bool)oDCchkKPV1.Value)
            {
                Kataster06.Functions.KpvStatement += " or kpv=2 ";
            }
            else
            {
                Kataster06.Functions.KpvStatement += " kpv=2 ";
            }
        }
        if ((bool)oDCchkKPV3.Value)
        {
            if ((bool)oDCchkKPV1.Value ||
                (bool)oDCchkKPV2.Value)
            {
                Kataster06.Functions.KpvStatement += " or kpv=3 ";
            }
            else
            {
                Kataster06.Functions.KpvStatement += " kpv=3 ";
            }
        }
        if ((bool)oDCchkKPV0.Value)
        {
            if ((bool)oDCchkKPV1.Value ||
                (bool)oDCchkKPV2.Value ||
                (bool)oDCchkKPV3.Value)
            {
                Kataster06.Functions.KpvStatement += " or kpv=0 ";
            }
            else
            {
                Kataster06.Functions.KpvStatement += " kpv=0 ";
            }
        }
        Kataster06.Functions.KpvStatement += " )";
        if (Kataster06.Functions.KpvStatement == "()")
        {
            Kataster06.Functions.KpvStatement = "(1=1)";
        }
        // Resets the changes filter on every click, so it is the always-true "1=1" unless only
        // changes are requested.
        Kataster06.Functions.ChangesStatement = "1=1";
        if ((bool)oDCchkIbaZmeny.Value)
        {
            Kataster06.Functions.ChangesStatement = " zmena='Z' ";
        }
        // The ordering global is cleared before the report routine runs.
        Global.Functions.G_TLAC_RP2ORDER = "";
        // The heading comes from the first ticked radio in this chain. If none is ticked, the
        // heading is not reassigned here, and the suffixes below are appended to whatever value it
        // already held.
        if ((bool)oCCradIcoKNNOExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Vlastníci z VL neexistujúci v DzN-";
        }
        else if ((bool)oCCradIcoKNExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Vlastníci z VL existujúci v DzN-";
        }
        else if ((bool)oCCradParcelyKNNOExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Parcely z PA neexistujúce v DzN-";
        }
        else if ((bool)oCCradParcelyKNExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Parcely z PA existujúce v DzN-";
        }
        else if ((bool)oCCradStavbyKNExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Stavby z CS existujúce v DzN-";
        }
        else if ((bool)oCCradStavbyKNNOExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Stavby z CS neexistujúce v DzN-";
        }
        else if ((bool)oCCradBytyKNExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Byty z BP-vlastník aj byt existujúce v DzN-";
        }
        else if ((bool)oCCradBytyKNNOExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Byty z BP-vlastníci neexistujúci v Evid.popl.-";
        }
        else if ((bool)oCCradBytyKNBPNOExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Byty z BP-byty neexistujúce v DzN-";
        }
        else if ((bool)oCCradNebytyKNExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Nebyt.priestory z BP-vlastník aj byt existujúce v DzN-";
        }
        else if ((bool)oCCradNebytyKNNOExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Nebyt.priestory z BP-vlastníci neexistujúci v Evid.popl.-";
        }
        else if ((bool)oCCradNebytyKNBPNOExist.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS = "Nebyt.priestory z BP-nebyt.pr. neexistujúce v bytoch DzN-";
        }

        // Appends the KPV labels in the same order as the filter, separated by commas after the
        // first. For example, boxes 1 and 3 add "   Právn.os.,KPV=3".
        if ((bool)oDCchkKPV1.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS += "   Právn.os.";
        }
        if ((bool)oDCchkKPV2.Value)
        {
            if ((bool)oDCchkKPV1.Value)
            {
                Global.Functions.G_TLAC_RP2NADPIS += ",Fyz.os.";
            }
            else
            {
                Global.Functions.G_TLAC_RP2NADPIS += "  Fyz.os.";
            }
        }
        if ((bool)oDCchkKPV3.Value)
        {
            if ((bool)oDCchkKPV1.Value || (bool)oDCchkKPV2.Value)
            {
                Global.Functions.G_TLAC_RP2NADPIS += ",KPV=3";
            }
            else
            {
                Global.Functions.G_TLAC_RP2NADPIS += "   KPV=3";
            }
        }
        if ((bool)oDCchkKPV0.Value)
        {
            if ((bool)oDCchkKPV1.Value || (bool)oDCchkKPV2.Value || (bool)oDCchkKPV3.Value)
            {
                Global.Functions.G_TLAC_RP2NADPIS += ",KPV=0";
            }
            else
            {
                Global.Functions.G_TLAC_RP2NADPIS += "   KPV=0";
            }
        }
        if ((bool)oDCchkIbaZmeny.Value)
        {
            Global.Functions.G_TLAC_RP2NADPIS += ",iba zmeny v Katastri";
        }
        // Both parcel radios call the same routine, and so do both building radios. The routine
        // receives no mode argument, so any difference between these pairs must come from the
        // shared state set above.
        if ((bool)oCCradIcoKNNOExist.Value)
        {
            KN_ICO_NoExist();
        }
        else if ((bool)oCCradIcoKNExist.Value)
        {
            KN_ICO_Exist();
        }
        else if ((bool)oCCradParcelyKNExist.Value)
        {
            KN_Parcely();
        }
        else if ((bool)oCCradParcelyKNNOExist.Value)
        {
            KN_Parcely();
        }
        else if ((bool)oCCradStavbyKNExist.Value)
        {
            KN_Stavby();
        }
        else if ((bool)oCCradStavbyKNNOExist.Value)
        {
            KN_Stavby();
        }
        else if ((bool)oCCradBytyKNExist.Value)
        {
            // Flat and non-residential variants pass extra SQL conditions on bnp and on the first
            // character of druh. These conditions are appended to the query built inside the
            // called routine.
            KN_Byty(" and bnp='1' and substring(druh,1,1)='a'");
        }
        else if ((bool)oCCradBytyKNNOExist.Value)
        {
            KN_Byty(" and bnp='1'");
        }
        else if ((bool)oCCradBytyKNBPNOExist.Value)
        {
            KN_Byty1(" and bnp='1'");
        }
        else if ((bool)oCCradNebytyKNExist.Value)
        {
            KN_Byty(" and bnp='2' and substring(druh,1,1)>'a'");
        }
        else if ((bool)oCCradNebytyKNNOExist.Value)
        {
            KN_Byty(" and bnp='2'");
        }
        else if ((bool)oCCradNebytyKNBPNOExist.Value)
        {
            KN_Byty1(" and bnp='2'");
        }
        return __Usual._NIL;
    }

    /// <summary>
    /// Expects args: 0 = clv, 1 = pcs, 2 = the report object that receives the lines. Writes one
    /// report line per matching row of the bp table and returns false if the query reports an
    /// error.
    /// </summary>
    public virtual __Usual DoplnByty(params __Usual[] args)
    {
        __Usual pclv = Arg(args, 0);
        __Usual ppcs = Arg(args, 1);
        __Usual dbfgenrpt = Arg(args, 2);
        string sqla;
        string cpom = "";
        // Numeric keys are converted with Str and trimmed before being joined into the SQL text.
        // G_IKNtext is prepended to the table name.
        sqla = "select bnp,cib,vym,pec,civ from " + Global.Functions.G_IKNtext + "bp" +
               " where clv=" + CoreFn.AllTrim(RtFn.Str(pclv)) + " and pcs=" + CoreFn.AllTrim(RtFn.Str(ppcs));
        var ddd = Global.Functions.oSpojenie1;
        SQLSelect oSQLSelect_test = new SQLSelect(sqla, ddd);
        oSQLSelect_test.Execute();
        oSQLSelect_test.Refresh();
        // On a query error the info window is hidden and false is returned before any record is
        // appended. In that case the select is not closed.
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oSQLSelect_test))
        {
            Global.Functions.oInfoOkno.Hide();
            return false;
        }
        // The loop stops when either EoF or BoF is true, so an empty result appends nothing.
        while (!(bool)oSQLSelect_test.EoF && !(bool)oSQLSelect_test.BoF)
        {
            cpom = "";
            int bnp = (int)oSQLSelect_test.FIELDGET(ControlSymbols.BnpSymbol);
            // A bnp of 1 labels the line as a flat numbered by cib, read as a number. A bnp of 2
            // labels it as a non-residential unit numbered by civ, read as a string.
            if (bnp == 1)
            {
                cpom += "         BYT č. ";
                cpom = cpom + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(RtFn.Str(oSQLSelect_test.FIELDGET(ControlSymbols.CibSymbol))), 5);
            }
            else if (bnp == 2)
            {
                cpom += "         NEBYT.PR. č. ";
                cpom = cpom + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim((string)oSQLSelect_test.FIELDGET(ControlSymbols.CivSymbol)), 5);
            }
            else
            {
                // Any other bnp value gets a fixed label with no unit number.
                cpom = "         BNP=0 č.      ";
            }
            cpom = cpom + " Súp.č.:" + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(RtFn.Str(oSQLSelect_test.FIELDGET(ControlSymbols.PecSymbol))), 5);
            cpom = cpom + " Výmera:" + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(RtFn.Str(oSQLSelect_test.FIELDGET(ControlSymbols.VymSymbol))), 5);
            // Append must come before FIELDPUT so the text lands in the newly added record.
            RtFn.Send(dbfgenrpt, "Append");
            RtFn.Send(dbfgenrpt, "FIELDPUT", ControlSymbols.AaaSymbol, cpom);
            oSQLSelect_test.Skip();
        }
        oSQLSelect_test.Close();
        return true;
    }

    /// <summary>
    /// Expects args: 0 = bnp, 1 = cib, 2 = vym, 3 = pec, 4 = civ, 5 = report object. Formats one
    /// line exactly as DoplnByty does, but from values already in hand, without a query. It appends
    /// that single line and always returns true.
    /// </summary>
    public virtual __Usual DoplnBytyA(params __Usual[] args)
    {
        __Usual pbnp = Arg(args, 0);
        __Usual pcib = Arg(args, 1);
        __Usual pvym = Arg(args, 2);
        __Usual ppec = Arg(args, 3);
        __Usual pciv = Arg(args, 4);
        __Usual dbfgenrpt = Arg(args, 5);
        string cpom;
        cpom = "";
        // bnp is compared as a usual value. The civ number is cast to string, while cib, pec and
        // vym go through Str.
        if (pbnp == 1)
        {
            cpom += "         BYT č. ";
            cpom = cpom + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(RtFn.Str(pcib)), 5);
        }
        else if (pbnp == 2)
        {
            cpom += "         NEBYT.PR. č. ";
            cpom = cpom + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim((string)pciv), 5);
        }
        else
        {
            cpom = "         BNP=0 č.      ";
        }
        cpom = cpom + " Súp.č.:" + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(RtFn.Str(ppec)), 5);
        cpom = cpom + " Výmera:" + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(RtFn.Str(pvym)), 5);
        RtFn.Send(dbfgenrpt, "Append");
        RtFn.Send(dbfgenrpt, "FIELDPUT", ControlSymbols.AaaSymbol, cpom);
        return true;
    }

    /// <summary>
    /// Expects args: 0 = clv, 1 = report object, 3 = cadastral area; index 2 is not read. Writes
    /// one line per parcel from the pa table and returns false on a query error.
    /// </summary>
    public virtual __Usual DoplnParcely(params __Usual[] args)
    {
        __Usual pclv = Arg(args, 0);
        __Usual dbfgenrpt = Arg(args, 1);
        __Usual pkataster = Arg(args, 3);
        string sqla;
        string cpom = "";
        string cplatc = "";

        // Filters parcels by both the ownership sheet number and the cadastral area, so the same
        // clv in another area is not matched.
        sqla = "select P.cpa,P.vym,P.pec,P.cel from ";
        sqla = sqla + Global.Functions.G_IKNtext + "pa P ";
        sqla = sqla + " where P.clv=" + CoreFn.AllTrim(RtFn.Str(pclv));
        sqla = sqla + " and P.kataster=" + CoreFn.AllTrim(RtFn.Str(pkataster));
        var ddd = Global.Functions.oSpojenie1;
        SQLSelect oSQLSelect_test = new SQLSelect(sqla, ddd);
        oSQLSelect_test.Execute();
        oSQLSelect_test.Refresh();
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oSQLSelect_test))
        {
            Global.Functions.oInfoOkno.Hide();
            return false;
        }

        while (!(bool)oSQLSelect_test.EoF && !(bool)oSQLSelect_test.BoF)
        {
            cpom = "";
            cplatc = "";
            // A payer is looked up only when the area value is greater than 1. Otherwise the payer
            // stays empty.
            if (pkataster > 1)
            {
                cplatc = (string)this.HladajPlaticaParcely(oSQLSelect_test.FIELDGET(ControlSymbols.CpaSymbol), pkataster);
            }
            else
            {
                cplatc = "";
            }
            // A found payer is shown in parentheses at the line start. Without one, ten spaces are
            // written instead, and the text that follows starts at a different column.
            if (!RtFn.Empty(cplatc))
            {
                cpom += "   (" + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(cplatc), 5) + ")";
            }
            else
            {
                cpom += CoreFn.Space(10);
            }
            // Parcel number, area, building number and EL follow in that order, using widths 10,
            // 8, 5 and 5 passed to leftJustify.
            cpom += "Parcela:  " + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(RtFn.Str(oSQLSelect_test.FIELDGET(ControlSymbols.CpaSymbol))), 10);
            cpom += " Vým.:" + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(RtFn.Str(oSQLSelect_test.FIELDGET(ControlSymbols.VymSymbol))), 8);
            cpom += " Súp.č.:" + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(RtFn.Str(oSQLSelect_test.FIELDGET(ControlSymbols.PecSymbol))), 5);
            cpom += " EL:" + (string)Utilities.Functions.leftJustify(CoreFn.AllTrim(RtFn.Str(oSQLSelect_test.FIELDGET(ControlSymbols.CelSymbol))), 5);
            // Each parcel becomes its own appended record, with the formatted text stored in the
            // Aaa field.
            RtFn.Send(dbfgenrpt, "Append");
            RtFn.Send(dbfgenrpt, "FIELDPUT", ControlSymbols.AaaSymbol, cpom);
            oSQLSelect_test.Skip();
        }
        oSQLSelect_test.Close();
        return true;
    }
}
