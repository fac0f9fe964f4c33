/*
 * Builds the DZN reports from one window page: on OK, the checkboxes and radio buttons are turned
 * into SQL filter fragments and report titles, which are kept in shared App and Globals fields.
 * One of three builders then runs: DzN_ICO, DZN_Byty or DZN_Parcely. Each builder queries the
 * database and writes fixed-width text lines into the single 200-character column "aaa" of a table
 * made by Util.CreateGENRPT. It then passes a .rpt path to oShellOkno's PrezeranieZostavy.
 * btnOKDZN must fill App.PravFyzStatement and App.ObjectsStatement before any builder runs.
 * DZN_Parcely must load App.PaTable before it calls DZN1_Parcely.
 */
using XSharp;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Globals = Global.Functions;
using Util = UTILDZN.Functions;
using App = Kataster06.Functions;

/// <summary>
/// Page class over ZalozkaDzN; it uses the oDC/oCC controls defined by that base, and every handler
/// reads their Value cast to bool at the moment it runs.
/// </summary>
public class ZalozkaDZN_external_class : ZalozkaDzN
{
    /// <summary>
    /// Handler for the OK button. It validates the checkbox groups, builds the shared filter and
    /// title strings, and then dispatches to exactly one builder based on the first checked radio
    /// button. It returns NIL both when validation fails and after dispatch; the builders' false
    /// results are not inspected here.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual __Usual btnOKDZN(params __Usual[] args)
    {
        // At least one of chkPrav and chkFyz must be checked. Every later query joins
        // PravFyzStatement with "and", so an empty choice would leave nothing meaningful to filter
        // by.
        if (!(bool)oDCchkPrav.Value && !(bool)oDCchkFyz.Value)
        {
            Util.OZT("Varovanie", "Aspoň jeden zaškrtávací box z Právn.osoby alebo Fyzické osoby musí byť zaškrtnutý");
            return __Usual._NIL;
        }

        // Here chkAll counts as a valid choice on its own. ButtonClick keeps chkAll set whenever
        // none of the three specific boxes is set, so this check normally passes.
        if (!(bool)oDCchkStavby.Value && !(bool)oDCchkPozemky.Value && !(bool)oDCchkByt.Value && !(bool)oDCchkAll.Value)
        {
            Util.OZT("Varovanie", "Aspoň jeden zaškrtávací box objektu dane z nehnuteľností musí byť zaškrtnutý");
            return __Usual._NIL;
        }

        // Both boxes checked yields the always-true "1=1"; one box alone yields a comparison on
        // column prav. The builders later rewrite "prav" to "E.prav" with StrTran where the query
        // uses the alias E. The "neither" case cannot reach this point, because of the earlier
        // check.
        if (((bool)oDCchkPrav.Value && (bool)oDCchkFyz.Value) || (!(bool)oDCchkPrav.Value && !(bool)oDCchkFyz.Value))
            App.PravFyzStatement = "1=1";
        else if ((bool)oDCchkPrav.Value && !(bool)oDCchkFyz.Value)
            App.PravFyzStatement = " prav='.T.'  ";
        else if (!(bool)oDCchkPrav.Value && (bool)oDCchkFyz.Value)
            App.PravFyzStatement = " prav='.F.'  ";

        // l_ok records whether a subquery has already been written, so the next one is prefixed
        // with " or". nadpisOBJEKTY collects the matching comma-separated label used in summary
        // lines.
        bool l_ok = false;
        App.nadpisOBJEKTY = "";
        // When chkAll is checked, no object filter is built and the statement stays empty. The
        // check below then replaces the empty statement with "1=1".
        if ((bool)oDCchkAll.Value)
        {
            App.ObjectsStatement = "";
        }
        else
        {
            // Example: with Stavby and Byt checked, the fragment becomes "  ( rodcis in (select
            // rodcis from stavby…) or rodcis in (select rodcis from byt…))". nadpisOBJEKTY becomes
            // "Stavby,Byty".
            App.ObjectsStatement = "  (";
            if ((bool)oDCchkStavby.Value)
            {
                // Each table name is suffixed with Globals.G_ROK, so the same suffix must exist on
                // the stavby, pozemky and byt tables. DZN_Parcely relies on the same naming.
                App.ObjectsStatement += " rodcis in (select rodcis from stavby" + Globals.G_ROK + ")";
                l_ok = true;
                App.nadpisOBJEKTY += "Stavby";
            }
            // Pozemky is written without " or" when it is the first selected object, and with "
            // or" plus a comma label otherwise.
            if ((bool)oDCchkPozemky.Value)
            {
                if (l_ok)
                {
                    App.ObjectsStatement += " or rodcis in (select rodcis from pozemky" + Globals.G_ROK + ")";
                    App.nadpisOBJEKTY += ",Pozemky";
                }
                else
                {
                    App.ObjectsStatement += " rodcis in (select rodcis from pozemky" + Globals.G_ROK + ")";
                    App.nadpisOBJEKTY += "Pozemky";
                }
                l_ok = true;
            }
            // Byt is last, so l_ok does not need updating after it.
            if ((bool)oDCchkByt.Value)
            {
                if (l_ok)
                {
                    App.ObjectsStatement += " or rodcis in (select rodcis from byt" + Globals.G_ROK + ")";
                    App.nadpisOBJEKTY += ",Byty";
                }
                else
                {
                    App.ObjectsStatement += " rodcis in (select rodcis from byt" + Globals.G_ROK + ")";
                    App.nadpisOBJEKTY += "Byty";
                }
            }
            // The closing parenthesis groups the OR-ed subqueries. They then combine as a single
            // term with the "and" conditions that DzN_ICO adds.
            App.ObjectsStatement += ")";
        }
        // Normalises an empty object filter to "1=1", so that DzN_ICO can always write "where
        // <PravFyz> and <Objects>" as valid SQL.
        if (RT.Empty(App.ObjectsStatement) || App.ObjectsStatement == "()")
        {
            App.ObjectsStatement = "1=1";
        }

        // The report title G_TLAC_RP2NADPIS is chosen by the first checked radio in this fixed
        // order. The dispatch below uses the same order, so the title and the report agree.
        Globals.G_TLAC_RP2ORDER = "";
        if ((bool)oCCradICODZNExist.Value)
            Globals.G_TLAC_RP2NADPIS = "Poplatníci z DZN existujúci v KN - ";
        else if ((bool)oCCradICODZNNOExist.Value)
            Globals.G_TLAC_RP2NADPIS = "Poplatníci z DZN neexistujúci v KN - ";
        else if ((bool)oCCradParcelyDZNExist.Value)
            Globals.G_TLAC_RP2NADPIS = "Parcely z DZN existujúce v KN - ";
        else if ((bool)oCCradParcelyDZNNOExist.Value)
            Globals.G_TLAC_RP2NADPIS = "Parcely z DZN neexistujúce v KN - ";
        else if ((bool)oCCradBytyDZNExist.Value)
            Globals.G_TLAC_RP2NADPIS = "Byty z DZN existujúce v KN VL,BP - ";
        else if ((bool)oCCradBytyDZNNOExist.Value)
            Globals.G_TLAC_RP2NADPIS = "Byty z DZN  neexistujúce v KN VL - ";
        else if ((bool)oCCradBytyDZNBPNOExist.Value)
            Globals.G_TLAC_RP2NADPIS = "Byty z DZN  neexistujúce v KN BP - ";
        else if ((bool)oCCradNeBytyDZNExist.Value)
            Globals.G_TLAC_RP2NADPIS = "Nebyt.priestory z DZN existujúce v KN VL,BP - ";
        else if ((bool)oCCradNeBytyDZNNOExist.Value)
            Globals.G_TLAC_RP2NADPIS = "Nebyt.priestory z DZN  neexistujúce v KN VL - ";
        else if ((bool)oCCradNeBytyDZNBPNOExist.Value)
            Globals.G_TLAC_RP2NADPIS = "Nebyt.priestory z DZN  neexistujúce v KN BP - ";

        // Appends the person-type suffix to the title. With both boxes checked it adds "
        // Právn.os.,Fyz.os."; with only chkFyz it adds "  Fyz.os.".
        if ((bool)oDCchkPrav.Value)
            Globals.G_TLAC_RP2NADPIS += "   Právn.os.";
        if ((bool)oDCchkFyz.Value)
        {
            if ((bool)oDCchkPrav.Value)
                Globals.G_TLAC_RP2NADPIS += ",Fyz.os.";
            else
                Globals.G_TLAC_RP2NADPIS += "  Fyz.os.";
        }

        // The parcel modes skip Util.NastavObecp1 and its progress messages. The ICO and byty
        // modes call it first, and their queries then filter on the obecp column.
        if ((bool)oCCradParcelyDZNExist.Value || (bool)oCCradParcelyDZNNOExist.Value)
        {
        }
        else
        {
            Globals.oInfoOkno.info("Zostavy", "DZN");
            Util.NastavObecp1();
            Globals.oInfoOkno.info("Zostavy", "DZN Tlač");
        }

        // Both ICO radios go to DzN_ICO, which reads the radios again to pick its variant. The
        // byty and nebyty radios pass DZN_Byty a SQL fragment: druh starting with 'a' for byty,
        // greater than 'a' for nebyty. bnp='1' or '2' is added only in the "Exist" variants.
        if ((bool)oCCradICODZNNOExist.Value)
            DzN_ICO();
        else if ((bool)oCCradICODZNExist.Value)
            DzN_ICO();
        else if ((bool)oCCradParcelyDZNExist.Value)
            DZN_Parcely();
        else if ((bool)oCCradParcelyDZNNOExist.Value)
            DZN_Parcely();
        else if ((bool)oCCradBytyDZNExist.Value)
            DZN_Byty(" and bnp='1' and substring(druh,1,1)='a'");
        else if ((bool)oCCradBytyDZNNOExist.Value)
            DZN_Byty("and substring(druh,1,1)='a'");
        else if ((bool)oCCradBytyDZNBPNOExist.Value)
            DZN_Byty(" and substring(druh,1,1)='a'");
        else if ((bool)oCCradNeBytyDZNExist.Value)
            DZN_Byty(" and bnp='2' and substring(druh,1,1)>'a'");
        else if ((bool)oCCradNeBytyDZNNOExist.Value)
            DZN_Byty(" and substring(druh,1,1)>'a'");
        else if ((bool)oCCradNeBytyDZNBPNOExist.Value)
            DZN_Byty(" and substring(druh,1,1)>'a'");
        // If no radio is checked, no builder runs and only the title globals have changed.
        return __Usual._NIL;
    }

    /// <summary>
    /// Click handler for every button on the page. After the base handling, it keeps chkAll
    /// mutually exclusive with chkByt, chkStavby and chkPozemky.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oControlEvent" })]
    public override __Usual ButtonClick(params __Usual[] args)
    {
        // The event argument is optional in the Clipper calling convention; a missing one becomes
        // NIL before it is forwarded to the base.
        __Usual oControlEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

        // The base handler runs first, so the checkbox values tested below already reflect the
        // click.
        base.ButtonClick(oControlEvent);
        // Any specific object box set clears chkAll. For example, ticking chkByt unticks chkAll.
        if ((bool)oDCchkByt.Value || (bool)oDCchkStavby.Value || (bool)oDCchkPozemky.Value)
        {
            oDCchkAll.Value = false;
        }
        // When the last specific box is cleared, chkAll is set again, so the object group is never
        // left empty.
        if (!(bool)oDCchkByt.Value && !(bool)oDCchkStavby.Value && !(bool)oDCchkPozemky.Value)
        {
            oDCchkAll.Value = true;
        }
        return __Usual._NIL;
    }

    /// <summary>
    /// Builds the byty/nebyty report. pobjekt is a raw SQL fragment beginning with "and", spliced
    /// into the WHERE clause right after the join condition. Returns false on query or table
    /// failure, and NIL after the report is shown.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "pobjekt" })]
    public virtual __Usual DZN_Byty(params __Usual[] args)
    {
        // A missing argument gives NIL, and the (string) casts below expect a string fragment.
        __Usual pobjekt = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        __Array aObjekt = new __Array(new __Usual[0]);
        string cVstup = "";
        string nazov = "";
        VO.SQLSelect sele2, sele3;
        int nPocRecNo;
        int pocOK;
        __Array aRodcis, aCisbytu, aparcela;
        string stmt = "";
        string cisbytu = "";
        string supis = "";
        string parcela = "";
        __Float ico = default;
        bool lll;
        VO.DbServer dbf2;

        // Forces the object checkboxes to byt-only. The filters were already built in btnOKDZN, so
        // this changes only what the page shows afterwards.
        oDCchkStavby.Value = false;
        oDCchkPozemky.Value = false;
        oDCchkByt.Value = true;
        pocOK = 0;
        Globals.oInfoOkno.info("Zostavy", "DZN - BYTY");
        // Three query shapes share one result layout. The Exist radios join VL, BP and CS on the
        // clv, pcs, cib, pec and cpa columns and keep obecp>0. The NOExist radios keep E.obecp=0.
        // The BP radios keep obecp>0 and check each row against BP and CS later in the loop.
        if ((bool)oCCradBytyDZNExist.Value || (bool)oCCradNeBytyDZNExist.Value)
        {
            stmt = "select E.ico,Y.rodcis,(RTrim(E.priezvisko)+' '+RTrim(E.meno)+','+RTrim(E.ulica)) as priezv";
            stmt += " ,Y.cisbytu,Y.supis,E.rc,V.clv ";
            stmt += " from " + Globals.G_DBBYT + " Y,EvidPopl E, " + Globals.G_IKNtext + "VL V, " + Globals.G_IKNtext + "BP B ," + Globals.G_IKNtext + "CS C ";
            // The cast to string and plain concatenation put pobjekt into the statement exactly as
            // passed.
            stmt += " where Y.rodcis=E.rodcis " + (string)pobjekt + " and obecp>0 and C.clv=V.clv ";
            stmt += " and (E.rodcis=V.crc or E.rodcis=V.crc1)";
            stmt += " and Len(ltrim(rtrim(Y.cisbytu)))>0 and Len(ltrim(rtrim(Y.supis)))>0";
            stmt += " and B.clv=V.clv and B.pcs=V.pcs";
            stmt += " and LTrim(Str(B.cib))=RTrim(ltrim(Y.cisbytu)) and LTrim(Str(C.pec))=LTrim(RTrim(Y.supis))";
            stmt += " and C.cpa=Y.parcela ";
            stmt += " and " + RT.StrTran(App.PravFyzStatement, "prav", "E.prav");
            stmt += " and Y.rodcis IN (" + Globals.EvidStmt + ")";
            stmt += " order by Y.priezvisko";
        }
        else
        {
            // In the NOExist shape, parcela is selected so that aparcela can carry it; clv is not
            // selected.
            if ((bool)oCCradBytyDZNNOExist.Value || (bool)oCCradNeBytyDZNNOExist.Value)
            {
                stmt = " select E.ico,Y.rodcis,(RTrim(E.priezvisko)+' '+RTrim(E.meno)+','+RTrim(E.ulica)) as priezv";
                stmt += " ,parcela ";
                stmt += "   ,Y.cisbytu,Y.supis,E.rc from " + Globals.G_DBBYT + " Y,EvidPopl E ";
                stmt += " where Y.rodcis=E.rodcis " + (string)pobjekt;
                stmt += " and E.obecp=0 ";
                stmt += " and " + RT.StrTran(App.PravFyzStatement, "prav", "E.prav");
                stmt += " and Y.rodcis IN (" + Globals.EvidStmt + ")";
                stmt += " order by Y.priezvisko";
            }
            else
            {
                // The BP shape selects E.rodcis first and also E.ico, because the loop needs ico
                // to query VL later. If none of the six byty radios is checked, stmt stays empty.
                if ((bool)oCCradBytyDZNBPNOExist.Value || (bool)oCCradNeBytyDZNBPNOExist.Value)
                {
                    stmt = " select E.rodcis,E.ico,(RTrim(E.priezvisko)+' '+RTrim(E.meno)+','+RTrim(E.ulica)) as priezv";
                    stmt += " ,parcela ";
                    stmt += " ,Y.cisbytu,Y.supis,E.rc from " + Globals.G_DBBYT + " Y,EvidPopl E ";
                    stmt += " where Y.rodcis=E.rodcis " + (string)pobjekt + " and obecp>0";
                    stmt += " and " + RT.StrTran(App.PravFyzStatement, "prav", "E.prav");
                    stmt += " and E.rodcis IN (" + Globals.EvidStmt + ")";
                    stmt += " order by E.priezvisko";
                }
            }
        }
        // A null result from Util.SQLSel counts as a failed query; the statement text is shown in
        // the warning.
        sele2 = (VO.SQLSelect)__Usual.ToObject(Util.SQLSel(stmt));
        if (sele2 == null)
        {
            Util.OZT("DzN-byty chyba pri SQLSel", stmt);
            return false;
        }
        // EoF and BoF both true means the result has no rows. The cursor is closed and the method
        // stops before any report table is created.
        if ((bool)sele2.EoF && (bool)sele2.BoF)
        {
            Globals.oInfoOkno.Hide();
            sele2.Close();
            Util.OZT("Prázdny výber", stmt);
            return false;
        }
        Globals.oInfoOkno.info("Zostavy", "DZN - BYTY.");
        // RecCount fixes how many rows each lookup table reads, so all three tables have the same
        // length.
        nPocRecNo = (int)sele2.RecCount;
        // aRodcis holds {rodcis, priezv} pairs. Its first element becomes the VS column, and its
        // length drives the loop.
        aRodcis = (__Array)sele2.GetLookupTable(nPocRecNo, "rodcis", "priezv");
        Globals.oInfoOkno.info("Zostavy", "DZN - BYTY..");
        // Each GoTop rewinds the cursor before the next GetLookupTable. Without it, the tables
        // would not start at the same row, and index iii would pair values from different rows.
        sele2.GoTop();
        aCisbytu = (__Array)sele2.GetLookupTable(nPocRecNo, "cisbytu", "supis");
        Globals.oInfoOkno.info("Zostavy", "DZN - BYTY...");
        // aparcela's columns depend on the mode: {rc, parcela} for NOExist, {ico, parcela} for BP,
        // and {rc, clv} for Exist. The loop reads them with the same branching.
        if ((bool)oCCradBytyDZNNOExist.Value || (bool)oCCradNeBytyDZNNOExist.Value)
        {
            sele2.GoTop();
            aparcela = (__Array)sele2.GetLookupTable(nPocRecNo, "rc", "parcela");
        }
        else if ((bool)oCCradBytyDZNBPNOExist.Value || (bool)oCCradNeBytyDZNBPNOExist.Value)
        {
            sele2.GoTop();
            aparcela = (__Array)sele2.GetLookupTable(nPocRecNo, "ico", "parcela");
        }
        else
        {
            // The Exist case, where the second column is the LV number clv printed at the end of
            // each line.
            sele2.GoTop();
            aparcela = (__Array)sele2.GetLookupTable(nPocRecNo, "rc", "clv");
        }
        sele2.Close();
        // The report table has one character column "aaa" of width 200, and each report line is
        // one record.
        RT.AAdd(aObjekt, new __Array(new __Usual[] { "aaa", "C", 200, 0 }));
        // A null table from Util.CreateGENRPT ends the method without clearing the info window.
        dbf2 = (VO.DbServer)__Usual.ToObject(Util.CreateGENRPT(aObjekt));
        if (dbf2 == null)
        {
            return false;
        }
        Globals.oInfoOkno.info("Zostavy", "Čakaj - pracujem");
        // The column header depends on the mode: Exist lines end with LV, the other modes end with
        // Parcela.
        if ((bool)oCCradBytyDZNExist.Value || (bool)oCCradNeBytyDZNExist.Value)
        {
            Globals.G_TLAC_RP2HLAV = "VS    IČO        Názov/Priezvisko" + Core.Space(15) + "               Č.bytu   Súp.č.  LV";
        }
        else
        {
            if ((bool)oCCradBytyDZNNOExist.Value || (bool)oCCradBytyDZNBPNOExist.Value || (bool)oCCradNeBytyDZNNOExist.Value || (bool)oCCradNeBytyDZNBPNOExist.Value)
            {
                Globals.G_TLAC_RP2HLAV = "VS    IČO        Názov/Priezvisko" + Core.Space(15) + "               Č.bytu   Súp.č.     Parcela";
            }
        }
        // The path of the report layout that is passed to PrezeranieZostavy at the end.
        nazov = Globals.G_TlacVzor + "\\kataster\\DZNByty.rpt";
        // The loop is 1-based, Clipper style, so every array access subtracts one.
        for (int iii = 1; iii <= (int)RT.Len(aRodcis); iii++)
        {
            // rodcis is cast to int and printed as the VS column.
            int vs11 = (int)((__Array)aRodcis[iii - 1])[0];
            cisbytu = Core.AllTrim((string)((__Array)aCisbytu[iii - 1])[0]);
            supis = Core.AllTrim((string)((__Array)aCisbytu[iii - 1])[1]);
            // For BP radios, parcela and ico come from aparcela. ico is kept as a float, so that
            // Str can print it into the follow-up SQL.
            if ((bool)oCCradBytyDZNBPNOExist.Value || (bool)oCCradNeBytyDZNBPNOExist.Value)
            {
                parcela = Core.AllTrim(RT.Str(((__Array)aparcela[iii - 1])[1]));
                ico = (__Float)((__Array)aparcela[iii - 1])[0];
            }
            else
            {
                if ((bool)oCCradBytyDZNNOExist.Value || (bool)oCCradNeBytyDZNNOExist.Value)
                {
                    parcela = Core.AllTrim(RT.Str(((__Array)aparcela[iii - 1])[1]));
                }
            }
            Globals.oInfoOkno.info("Byty", RT.Str(iii, 5) + "/" + RT.Str(nPocRecNo, 5));
            // The BP branch writes a line only for apartments it cannot confirm, and pocOK counts
            // those unconfirmed rows. An empty cisbytu, supis or parcela counts immediately,
            // without any query.
            if ((bool)oCCradBytyDZNBPNOExist.Value || (bool)oCCradNeBytyDZNBPNOExist.Value)
            {
                lll = false;
                // lll marks a row as already counted, so the later checks and queries are skipped
                // and the row is counted only once.
                if (RT.Empty(cisbytu) || RT.Empty(supis) || RT.Empty(parcela))
                {
                    pocOK++;
                    lll = true;
                }
                if (!lll)
                {
                    // Each character must lie between "0" and "9", because cisbytu, supis and
                    // parcela go into the SQL below as unquoted numeric literals. For example,
                    // cisbytu "12A" fails on "A", is counted and printed, and no query runs.
                    for (int iiii = 1; iiii <= cisbytu.Length; iiii++)
                    {
                        string znak = RT.SubStr(cisbytu, iiii, 1);
                        if (RT.__StringCompare(znak, "0") < 0 || RT.__StringCompare(znak, "9") > 0)
                        {
                            pocOK++;
                            lll = true;
                            break;
                        }
                    }
                }
                if (!lll)
                {
                    for (int iiii = 1; iiii <= supis.Length; iiii++)
                    {
                        string znak = RT.SubStr(supis, iiii, 1);
                        if (RT.__StringCompare(znak, "0") < 0 || RT.__StringCompare(znak, "9") > 0)
                        {
                            pocOK++;
                            lll = true;
                            break;
                        }
                    }
                }
                if (!lll)
                {
                    for (int iiii = 1; iiii <= parcela.Length; iiii++)
                    {
                        string znak = RT.SubStr(parcela, iiii, 1);
                        if (RT.__StringCompare(znak, "0") < 0 || RT.__StringCompare(znak, "9") > 0)
                        {
                            pocOK++;
                            lll = true;
                            break;
                        }
                    }
                }
                // A row that passes every check is looked up in two steps: first BP for an
                // apartment number under an LV owned by this ico (as ico or rci), then CS for the
                // matching súpisné číslo and parcel.
                if (!lll)
                {
                    stmt = "select cib from " + Globals.G_IKNtext + "BP ";
                    stmt += " where clv IN (select clv from " + Globals.G_IKNtext + "VL where (ico=" + Core.AllTrim(RT.Str(ico));
                    stmt += " or rci=" + Core.AllTrim(RT.Str(ico)) + ") and pcs=" + Globals.G_IKNtext + "BP.pcs )";
                    stmt += " and cib=" + cisbytu;
                    // Core.At returns 0 when the byty fragment "substring(druh,1,1)='a'" is
                    // absent. The nebyty fragment uses ">'a'", so it gets bnp='2'.
                    if (Core.At("substring(druh,1,1)='a'", (string)pobjekt) != 0)
                    {
                        stmt += " and bnp='1'";
                    }
                    else
                    {
                        stmt += " and bnp='2'";
                    }
                    // Follow-up queries run directly on Globals.oSpojenie1 rather than through
                    // Util.SQLSel, and each is closed before the next is created.
                    sele3 = new VO.SQLSelect(stmt, new __Usual((object)Globals.oSpojenie1));
                    sele3.Execute();
                    // When Util.ShowSelError_xide reports a failure, the whole report is abandoned
                    // mid-way and returns false.
                    if (!(bool)Util.ShowSelError_xide(false, false, new __Usual((object)sele3)))
                    {
                        Util.OZT("Chyba pri select", stmt);
                        Globals.oInfoOkno.Hide();
                        return false;
                    }
                    // No BP match means the apartment is counted as unconfirmed, and the CS query
                    // is skipped.
                    if ((bool)sele3.EoF && (bool)sele3.BoF)
                    {
                        sele3.Close();
                        pocOK++;
                    }
                    else
                    {
                        sele3.Close();
                        // Only when both the BP and CS queries return rows does the row count as
                        // confirmed.
                        stmt = "select cpa from " + Globals.G_IKNtext + "CS ";
                        stmt += " where clv IN (select clv from " + Globals.G_IKNtext + "VL where (ico=" + Core.AllTrim(RT.Str(ico));
                        stmt += " or rci=" + Core.AllTrim(RT.Str(ico)) + "))";
                        stmt += " and pec=" + supis;
                        stmt += " and cpa=" + parcela;
                        sele3 = new VO.SQLSelect(stmt, new __Usual((object)Globals.oSpojenie1));
                        sele3.Execute();
                        if (!(bool)Util.ShowSelError_xide(false, false, new __Usual((object)sele3)))
                        {
                            Globals.oInfoOkno.Hide();
                            Util.OZT("Chyba pri select", stmt);
                            return false;
                        }
                        if ((bool)sele3.EoF && (bool)sele3.BoF)
                        {
                            sele3.Close();
                            pocOK++;
                        }
                        else
                        {
                            sele3.Close();
                            // A confirmed row writes no report line and does not increase pocOK.
                            continue;
                        }
                    }
                }
            }
            // The line layout is VS (6), a space, ico or rc (11), a space, name (45), cisbytu (10)
            // and supis (10), followed by LV (5) in Exist mode or parcela (9) in the other modes.
            cVstup = (string)Util.leftJustify(Core.AllTrim(RT.Str(vs11)), 6);
            if ((bool)oCCradBytyDZNBPNOExist.Value || (bool)oCCradNeBytyDZNBPNOExist.Value)
            {
                cVstup = cVstup + " " + (string)Util.leftJustify(Core.AllTrim(RT.Str(ico)), 11);
            }
            else
            {
                // In the non-BP modes, the first column of aparcela is rc, cast to string here.
                cVstup = cVstup + " " + (string)Util.leftJustify(Core.AllTrim((string)((__Array)aparcela[iii - 1])[0]), 11);
            }
            cVstup = cVstup + " " + (string)Util.leftJustify(Core.AllTrim((string)((__Array)aRodcis[iii - 1])[1]), 45);
            cVstup = cVstup + (string)Util.leftJustify(Core.AllTrim((string)((__Array)aCisbytu[iii - 1])[0]), 10);
            cVstup = cVstup + (string)Util.leftJustify(Core.AllTrim((string)((__Array)aCisbytu[iii - 1])[1]), 10);
            // Exist lines end with clv, the second column of aparcela in that mode.
            if ((bool)oCCradBytyDZNExist.Value || (bool)oCCradNeBytyDZNExist.Value)
            {
                cVstup = cVstup + (string)Util.leftJustify(Core.AllTrim(RT.Str(((__Array)aparcela[iii - 1])[1])), 5);
            }
            // The parcela variable was set earlier in the loop only for the BP and NOExist radios;
            // these are the same radios tested here.
            if ((bool)oCCradBytyDZNBPNOExist.Value || (bool)oCCradNeBytyDZNBPNOExist.Value || (bool)oCCradBytyDZNNOExist.Value || (bool)oCCradNeBytyDZNNOExist.Value)
            {
                cVstup = cVstup + (string)Util.leftJustify(parcela, 9);
            }
            dbf2.Append();
            dbf2.FIELDPUT("aaa", cVstup);
        }
        // A blank line separates the data lines from the end of the report.
        cVstup = " ";
        dbf2.Append();
        dbf2.FIELDPUT("aaa", cVstup);
        if ((bool)oCCradBytyDZNExist.Value || (bool)oCCradNeBytyDZNExist.Value)
        {
            // The Exist and NOExist counts are the number of query rows, because every fetched row
            // was printed.
            Globals.G_TLAC_RP2SUCET = "Počet existujúcich:" + RT.Str(nPocRecNo, 5);
        }
        else if ((bool)oCCradBytyDZNNOExist.Value || (bool)oCCradNeBytyDZNNOExist.Value)
        {
            Globals.G_TLAC_RP2SUCET = "Počet neexistujúcich:" + RT.Str(nPocRecNo, 5);
        }
        else if ((bool)oCCradBytyDZNBPNOExist.Value || (bool)oCCradNeBytyDZNBPNOExist.Value)
        {
            // The BP count is pocOK, the unconfirmed rows only, since confirmed rows were skipped.
            Globals.G_TLAC_RP2SUCET = "Počet neexistujúcich:" + RT.Str(pocOK, 5);
        }
        // The summary ends with Globals.CCODE after four spaces.
        Globals.G_TLAC_RP2SUCET = Globals.G_TLAC_RP2SUCET + "    " + Globals.CCODE;
        // cVstup is still " ", so this appends a second blank record after the summary is set.
        dbf2.Append();
        dbf2.FIELDPUT("aaa", cVstup);
        dbf2.Close();
        Globals.oInfoOkno.Hide();
        // Late-bound call to oShellOkno's PrezeranieZostavy with the layout path; the header and
        // summary globals are already set by this point.
        RT.Send(new __Usual((object)Globals.oShellOkno), "PrezeranieZostavy", nazov);
        return __Usual._NIL;
    }

    /// <summary>
    /// Builds the ICO report from evidpopl using the shared PravFyz and Objects filters. With the
    /// Exist radio it lists rows with obecp&gt;0; otherwise it lists rows with obecp=0 that have at
    /// least one object. Returns false on failure.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual __Usual DzN_ICO(params __Usual[] args)
    {
        VO.DbServer dbf2;
        __Array aObjekt = new __Array(new __Usual[0]);
        string cVstup = "";
        VO.SQLSelect sele2;
        int nPocRecNo, pocICOchyba, pocICOok;
        __Array aRodcis, aPriezvisko, aPsc;
        string vs = "";
        string priezv = "";
        string bydlis = "";
        string IC = "";
        string vypis1 = "";
        string stmt = "";

        // The second info call replaces the first message straight away.
        Globals.oInfoOkno.info("Zostavy", "KN - VLASTNÍCI");
        Globals.oInfoOkno.info("Zostavy", "Evidpopl ");
        // The computed priezvisko column already joins surname, first name and ulica. ulica is
        // also selected separately, for the address column.
        stmt = "select rc,rodcis,(RTrim(priezvisko)+' '+RTrim(meno)+','+RTrim(ulica)) as priezvisko,ulica,psc,nazov from evidpopl ";
        stmt = stmt + " where " + App.PravFyzStatement + " and " + App.ObjectsStatement;
        stmt += " and rodcis IN (" + Globals.EvidStmt + ")";
        // Without either ICO radio checked, neither obecp condition is added.
        if ((bool)oCCradICODZNExist.Value)
        {
            stmt += " and obecp>0";
        }
        else if ((bool)oCCradICODZNNOExist.Value)
        {
            // The NOExist variant also requires a record in any of the three object tables. It
            // excludes rodcis that appear in kataster_ico with ico<0.
            stmt += " and obecp=0";
            stmt = stmt + " and (rodcis in (select rodcis from stavby" + Globals.G_ROK + ") or rodcis in (select rodcis from byt" + Globals.G_ROK + ") or rodcis in (select rodcis from pozemky" + Globals.G_ROK + "))";
            stmt += " and rodcis not in (select rodcis from kataster_ico where ico<0)";
        }
        stmt += " order by priezvisko,meno";
        // The query runs directly on Globals.oSpojenie1, and failure is detected through
        // Util.ShowSelError_xide.
        sele2 = new VO.SQLSelect(stmt, new __Usual((object)Globals.oSpojenie1));
        sele2.Execute();
        // This failure path hides the info window but does not close sele2.
        if (!(bool)Util.ShowSelError_xide(false, false, new __Usual((object)sele2)))
        {
            Globals.oInfoOkno.Hide();
            return false;
        }
        if ((bool)sele2.EoF && (bool)sele2.BoF)
        {
            Globals.oInfoOkno.Hide();
            sele2.Close();
            Util.OZT("Prázdny výber", stmt);
            return false;
        }
        // Three lookup tables are read over the same rows. Each GoTop rewinds the cursor so that
        // index iii refers to the same record in all three.
        nPocRecNo = (int)sele2.RecCount;
        // aRodcis holds {rc, rodcis}: rc becomes the IČO column and rodcis the VS column.
        aRodcis = (__Array)sele2.GetLookupTable(nPocRecNo, "rc", "rodcis");
        sele2.GoTop();
        aPriezvisko = (__Array)sele2.GetLookupTable(nPocRecNo, "priezvisko", "ulica");
        sele2.GoTop();
        // aPsc holds {psc, nazov}, used to build the address.
        aPsc = (__Array)sele2.GetLookupTable(nPocRecNo, "psc", "nazov");
        sele2.Close();
        // Same one-column "aaa" report table as in DZN_Byty.
        RT.AAdd(aObjekt, new __Array(new __Usual[] { "aaa", "C", 200, 0 }));
        dbf2 = (VO.DbServer)__Usual.ToObject(Util.CreateGENRPT(aObjekt));
        if (dbf2 == null)
        {
            return false;
        }
        Globals.oInfoOkno.info("Zostavy", "Čakaj - pracujem");
        // The line layout is IČO (11), a space, VS (6), a space, name (30), a space, address (40).
        Globals.G_TLAC_RP2HLAV = "IČO         VS    Priezvisko/Názov               Bydlisko";
        vypis1 = Globals.G_TlacVzor + "\\kataster\\DZNICO.rpt";
        pocICOchyba = 0;
        pocICOok = 0;
        // Both branches write the same line; they differ only in which counter they increase. That
        // counter gives the summary count.
        for (int iii = 1; iii <= (int)RT.Len(aRodcis); iii++)
        {
            IC = (string)((__Array)aRodcis[iii - 1])[0];
            vs = Core.AllTrim(RT.Str(((__Array)aRodcis[iii - 1])[1]));
            priezv = Core.AllTrim((string)((__Array)aPriezvisko[iii - 1])[0]);
            // Example: ulica "Hlavna 1", psc 12345 and nazov "Obec" give "Hlavna 1, 12345 Obec".
            // psc goes through Str and is then trimmed.
            bydlis = Core.AllTrim((string)((__Array)aPriezvisko[iii - 1])[1]) + ", " + Core.AllTrim(RT.Str(((__Array)aPsc[iii - 1])[0])) + " " + Core.AllTrim((string)((__Array)aPsc[iii - 1])[1]);
            // Any mode other than ICO-exist increases pocICOchyba, so the count matches the
            // "neexistujúcich" summary chosen below.
            if ((bool)oCCradICODZNExist.Value)
            {
                pocICOok++;
                Globals.oInfoOkno.info("Zostavy", RT.Str(iii, 5) + "/" + RT.Str(nPocRecNo, 5));
                cVstup = (string)Util.leftJustify(Core.AllTrim(IC), 11) + " " + (string)Util.leftJustify(vs, 6) + " " + (string)Util.leftJustify(priezv, 30) + " " + (string)Util.leftJustify(bydlis, 40);
                dbf2.Append();
                dbf2.FIELDPUT("aaa", cVstup);
            }
            else
            {
                // Counts rows for the NOExist summary.
                pocICOchyba++;
                Globals.oInfoOkno.info("Zostavy", RT.Str(iii, 5) + "/" + RT.Str(nPocRecNo, 5));
                cVstup = (string)Util.leftJustify(Core.AllTrim(IC), 11) + " " + (string)Util.leftJustify(vs, 6) + " " + (string)Util.leftJustify(priezv, 30) + " " + (string)Util.leftJustify(bydlis, 40);
                dbf2.Append();
                dbf2.FIELDPUT("aaa", cVstup);
            }
        }
        // A blank separator record follows the data lines.
        cVstup = " ";
        dbf2.Append();
        dbf2.FIELDPUT("aaa", cVstup);
        // The summary starts with the object labels from btnOKDZN. It is empty when chkAll was
        // used, so the text then begins with " - počet".
        Globals.G_TLAC_RP2SUCET = App.nadpisOBJEKTY;
        // The count printed matches the radio that chose the query variant.
        if ((bool)oCCradICODZNExist.Value)
        {
            Globals.G_TLAC_RP2SUCET = Globals.G_TLAC_RP2SUCET + " - počet existujúcich:" + RT.Str(pocICOok, 5);
        }
        else
        {
            Globals.G_TLAC_RP2SUCET = Globals.G_TLAC_RP2SUCET + " - počet neexistujúcich:" + RT.Str(pocICOchyba, 5);
        }
        // Globals.CCODE is appended after four spaces, as in the other reports.
        Globals.G_TLAC_RP2SUCET = Globals.G_TLAC_RP2SUCET + "    " + Globals.CCODE;
        // A second blank record follows; cVstup still holds " ".
        dbf2.Append();
        dbf2.FIELDPUT("aaa", cVstup);
        dbf2.Close();
        Globals.oInfoOkno.Hide();
        // Late-bound call showing the DZNICO layout with the globals set above.
        RT.Send(new __Usual((object)Globals.oShellOkno), "PrezeranieZostavy", vypis1);
        return __Usual._NIL;
    }

    /// <summary>
    /// Builds the parcel report. It loads every distinct (cpa, clv) pair from the IKN "pa" table
    /// into App.PaTable, then goes through stavby, pozemky and byt in that order. Stavby and
    /// pozemky parcels are checked through DZN1_Parcely; byt parcels are filtered in SQL.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual __Usual DZN_Parcely(params __Usual[] args)
    {
        ParcelLookup lookup = new ParcelLookup();
        __Array aObjekt = new __Array(new __Usual[0]);
        string cVstup = "";
        string stmt = "";
        string nazov = "";
        // The names carry the G_ROK suffix, so the loop below recognises each table by its prefix,
        // not by the full name.
        __Array aKNobjekty = new __Array(new __Usual[] { "stavby" + Globals.G_ROK, "pozemky" + Globals.G_ROK, "byt" + Globals.G_ROK });
        VO.SQLSelect sele2;
        int nPocRecNo, pocOK;
        uint nPos;
        __Array aPopl;
        VO.DbServer dbf2;

        // PaTable and CsTable are reset on each run, so no earlier report leaves stale rows
        // behind.
        App.PaTable = new __Array(new __Usual[0]);
        App.CsTable = new __Array(new __Usual[0]);
        Globals.oInfoOkno.info("Zostavy", "DZN - PARCELY");
        // "distinct cpa,clv" keeps one entry per parcel and LV pair. A parcel on several LVs
        // therefore has several entries, and AScan finds only the first.
        stmt = "select distinct cpa,clv from " + Globals.G_IKNtext + "pa order by cpa";
        sele2 = new VO.SQLSelect(stmt, new __Usual((object)Globals.oSpojenie1));
        sele2.Execute();
        if (!(bool)Util.ShowSelError_xide(false, false, new __Usual((object)sele2)))
        {
            Globals.oInfoOkno.Hide();
            return false;
        }
        if ((bool)sele2.EoF && (bool)sele2.BoF)
        {
            Globals.oInfoOkno.Hide();
            sele2.Close();
            Util.OZT("Prázdny výber", stmt);
            return false;
        }
        // PaTable rows are {cpa, clv}. The MatchesParcel delegates compare element 0 of a row with
        // the parcel being looked up.
        App.PaTable = (__Array)sele2.GetLookupTable((int)sele2.RecCount, "cpa", "clv");
        sele2.Close();
        // One-column "aaa" report table, as in the other builders.
        RT.AAdd(aObjekt, new __Array(new __Usual[] { "aaa", "C", 200, 0 }));
        dbf2 = (VO.DbServer)__Usual.ToObject(Util.CreateGENRPT(aObjekt));
        if (dbf2 == null)
        {
            return false;
        }
        Globals.oInfoOkno.info("Zostavy", "Čakaj - pracujem");
        Globals.G_TLAC_RP2HLAV = "Parcela     Objekt    VS    LV";
        nazov = Globals.G_TlacVzor + "\\kataster\\DZNParcely.rpt";
        // Running totals across all three objects. pocOK counts existing parcels; nPocRecNo counts
        // non-existing ones for stavby and pozemky, and every row for byt.
        nPocRecNo = 0;
        pocOK = 0;
        // The index runs from 1 to 3 over stavby, pozemky and byt, so the report lists object
        // groups in that order.
        for (int nCount = 1; nCount <= (int)RT.Len(aKNobjekty); nCount++)
        {
            string objektTable = (string)aKNobjekty[nCount - 1];
            Globals.oInfoOkno.info("Zostavy", aKNobjekty[nCount - 1]);
            // An object is processed only when its own checkbox or chkAll is set, so unchecked
            // objects add no lines and no counts.
            if (Core.Left(objektTable, 7) == "pozemky")
            {
                if ((bool)oDCchkPozemky.Value || (bool)oDCchkAll.Value)
                {
                    // Stavby and pozemky send the same query against their own table. It returns
                    // distinct parcels with their rodcis, limited by PravFyzStatement, EvidStmt
                    // and the G_DBESKRATKA rows with ks='02' and rozdel=2.
                    stmt = "select distinct parcela";
                    stmt += " AS parcc,rodcis from " + objektTable;
                    stmt += " where rodcis in (select rodcis from evidpopl where " + App.PravFyzStatement + ")";
                    // Only the name G_DBESKRATKA comes from Globals; the ks and rozdel values are
                    // fixed in the statement.
                    stmt += " and rodcis in (select rodcis from " + Globals.G_DBESKRATKA + " where ks='02' and rozdel=2) ";
                    stmt += " and rodcis IN (" + Globals.EvidStmt + ")";
                    stmt += " order by rodcis ";
                    sele2 = new VO.SQLSelect(stmt, new __Usual((object)Globals.oSpojenie1));
                    sele2.Execute();
                    if (!(bool)Util.ShowSelError_xide(false, false, new __Usual((object)sele2)))
                    {
                        Globals.oInfoOkno.Hide();
                        return false;
                    }
                    // An empty result shows a message and moves on to the next object, so the
                    // report continues with the remaining tables.
                    if ((bool)sele2.EoF && (bool)sele2.BoF)
                    {
                        Globals.oInfoOkno.Hide();
                        sele2.Close();
                        Util.OZT("Prázdny výber", stmt);
                        continue;
                    }
                    // aPopl rows are {parcc, rodcis}, the shape that DZN1_Parcely reads.
                    aPopl = (__Array)sele2.GetLookupTable(sele2.RecCount, "parcc", "rodcis");
                    // The counters travel in the args array. DZN1_Parcely writes the updated
                    // values back into slots 2 and 3 in its finally block.
                    __Usual[] parcelArgs = new __Usual[] { aPopl, "Pozemky", pocOK, nPocRecNo, new __Usual((object)dbf2) };
                    DZN1_Parcely(parcelArgs);
                    // The totals are read back from the array; without this, counts added by
                    // DZN1_Parcely would be lost.
                    pocOK = (int)parcelArgs[2];
                    nPocRecNo = (int)parcelArgs[3];
                }
            }
            else if (Core.Left(objektTable, 6) == "stavby")
            {
                if ((bool)oDCchkStavby.Value || (bool)oDCchkAll.Value)
                {
                    stmt = "select distinct parcela";
                    stmt += " AS parcc,rodcis from " + objektTable;
                    stmt += " where rodcis in (select rodcis from evidpopl where " + App.PravFyzStatement + ")";
                    stmt += " and rodcis in (select rodcis from " + Globals.G_DBESKRATKA + " where ks='02' and rozdel=2) ";
                    stmt += " and rodcis IN (" + Globals.EvidStmt + ")";
                    stmt += " order by rodcis ";
                    sele2 = new VO.SQLSelect(stmt, new __Usual((object)Globals.oSpojenie1));
                    sele2.Execute();
                    if (!(bool)Util.ShowSelError_xide(false, false, new __Usual((object)sele2)))
                    {
                        Globals.oInfoOkno.Hide();
                        return false;
                    }
                    if ((bool)sele2.EoF && (bool)sele2.BoF)
                    {
                        Globals.oInfoOkno.Hide();
                        sele2.Close();
                        Util.OZT("Prázdny výber", stmt);
                        continue;
                    }
                    aPopl = (__Array)sele2.GetLookupTable(sele2.RecCount, "parcc", "rodcis");
                    __Usual[] parcelArgs = new __Usual[] { aPopl, "Stavby", pocOK, nPocRecNo, new __Usual((object)dbf2) };
                    DZN1_Parcely(parcelArgs);
                    pocOK = (int)parcelArgs[2];
                    nPocRecNo = (int)parcelArgs[3];
                }
            }
            else if (Core.Left(objektTable, 3) == "byt")
            {
                if ((bool)oDCchkByt.Value || (bool)oDCchkAll.Value)
                {
                    // The byt branch reads the whole G_DBBYT table rather than objektTable. It
                    // applies the existence test in SQL with IN or NOT IN against the pa table, so
                    // every fetched row belongs in the report.
                    stmt = "select * from " + Globals.G_DBBYT;
                    stmt += " where rodcis in (select rodcis from evidpopl where " + App.PravFyzStatement + ")";
                    stmt += " and rodcis in (select rodcis from " + Globals.G_DBESKRATKA + " where ks='02' and rozdel=2) ";
                    stmt += " and rodcis IN (" + Globals.EvidStmt + ")";
                    // The Exist radio keeps parcels found in pa; otherwise only parcels missing
                    // from pa are kept.
                    if ((bool)oCCradParcelyDZNExist.Value)
                    {
                        stmt += " and parcela IN (select cpa from " + Globals.G_IKNtext + "pa)";
                    }
                    else
                    {
                        stmt += " and parcela NOT IN (select cpa from " + Globals.G_IKNtext + "pa)";
                    }
                    stmt += " order by parcela ";
                    sele2 = new VO.SQLSelect(stmt, new __Usual((object)Globals.oSpojenie1));
                    sele2.Execute();
                    if (!(bool)Util.ShowSelError_xide(false, false, new __Usual((object)sele2)))
                    {
                        Globals.oInfoOkno.Hide();
                        return false;
                    }
                    if ((bool)sele2.EoF && (bool)sele2.BoF)
                    {
                        Globals.oInfoOkno.Hide();
                        sele2.Close();
                        Util.OZT("Prázdny výber", stmt);
                        continue;
                    }
                    // Each byt row increases both counters, since it already passed the SQL
                    // existence test. In either mode, the summary counter grows by one per printed
                    // row.
                    while (!(bool)sele2.EoF)
                    {
                        pocOK++;
                        nPocRecNo++;
                        // lcpa is stored on the lookup object, which changes what the
                        // MatchesParcel delegate in AScan compares against.
                        lookup.lcpa = (__Float)sele2.FIELDGET("parcela");
                        Globals.oInfoOkno.info("Byt", RT.Str(pocOK, 5) + "/" + RT.Str(sele2.RecCount, 5));
                        cVstup = (string)Util.leftJustify(Core.AllTrim(RT.Str(lookup.lcpa)), 9);
                        cVstup = cVstup + "   " + (string)Util.leftJustify("byt", 8) + "  " + RT.Str(sele2.FIELDGET("rodcis"), 6);
                        if ((bool)oCCradParcelyDZNExist.Value)
                        {
                            // AScan returns the 1-based index of the first PaTable row whose cpa
                            // equals lcpa, or 0. The LV column is added only when a match is
                            // found.
                            nPos = RT.AScan(App.PaTable, new __Usual((object)new CodeBlock(new Transformer<__Usual, __Usual>(lookup.MatchesParcel), "{|x|x[1]==lcpa}")));
                            if (nPos != 0)
                            {
                                cVstup = cVstup + "  " + (string)Util.leftJustify(Core.AllTrim(RT.Str(((__Array)App.PaTable[(int)nPos - 1])[1])), 5);
                            }
                        }
                        dbf2.Append();
                        dbf2.FIELDPUT("aaa", cVstup);
                        sele2.Skip();
                    }
                }
            }
            // Closes the cursor opened for this object's query before the loop moves on to the
            // next object.
            sele2.Close();
        }
        cVstup = " ";
        dbf2.Append();
        dbf2.FIELDPUT("aaa", cVstup);
        // Exist mode reports pocOK; the other mode reports nPocRecNo. Each total includes its
        // matching stavby and pozemky rows plus all byt rows.
        if ((bool)oCCradParcelyDZNExist.Value)
        {
            Globals.G_TLAC_RP2SUCET = "Počet existujúcich:" + RT.Str(pocOK, 5);
        }
        else
        {
            // For example, 3 stavby parcels missing from pa and 2 byt rows give a total of 5.
            Globals.G_TLAC_RP2SUCET = "Počet neexistujúcich:" + RT.Str(nPocRecNo, 5);
        }
        Globals.G_TLAC_RP2SUCET = Globals.G_TLAC_RP2SUCET + "   " + Globals.CCODE;
        dbf2.Append();
        dbf2.FIELDPUT("aaa", cVstup);
        dbf2.Close();
        Globals.oInfoOkno.Hide();
        RT.Send(new __Usual((object)Globals.oShellOkno), "PrezeranieZostavy", nazov);
        return __Usual._NIL;
    }

    /// <summary>
    /// Writes report lines for an array of {parcel, rodcis} rows. Each parcel is looked up in
    /// App.PaTable: matches are written when the Exist radio is set, misses when the NOExist radio
    /// is set, and other rows are skipped. Counters come in and go out through args slots 2 and 3.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "aObjekt", "nazov", "pocOK", "pocBAD", "dbfgenrpt" })]
    public virtual __Usual DZN1_Parcely(params __Usual[] args)
    {
        // All five parameters are optional. Missing ones become NIL, and only the slots the caller
        // actually passed are written back.
        int argCount = args != null ? args.Length : 0;
        __Usual aObjekt = argCount >= 1 ? args[0] : __Usual._NIL;
        __Usual nazov = argCount >= 2 ? args[1] : __Usual._NIL;
        __Usual pocOK = argCount >= 3 ? args[2] : __Usual._NIL;
        __Usual pocBAD = argCount >= 4 ? args[3] : __Usual._NIL;
        __Usual dbfgenrpt = argCount >= 5 ? args[4] : __Usual._NIL;
        try
        {
            ParcelFilter filter = new ParcelFilter();
            string cVstup = "";
            // nazov is both the title of the info-window progress message and the object label in
            // column two.
            for (int iii = 1; iii <= (int)RT.Len(aObjekt); iii++)
            {
                // Each row is {parcel number, rodcis}; the parcel is cast to float for the
                // comparison.
                __Array row = (__Array)((__Array)aObjekt)[iii - 1];
                filter.lcpa = (__Float)row[0];
                // The ParcelFilter instance holds lcpa for the delegate, so one instance serves
                // every row of the loop.
                uint nPos = RT.AScan(App.PaTable, new __Usual((object)new CodeBlock(new Transformer<__Usual, __Usual>(filter.MatchesParcel), "{|x|x[1]==lcpa}")));
                if (nPos != 0)
                {
                    // A found parcel is written only in Exist mode. In NOExist mode it is dropped
                    // without a line or a count.
                    if ((bool)oCCradParcelyDZNExist.Value)
                    {
                        pocOK = pocOK + 1;
                        Globals.oInfoOkno.info(nazov, RT.Str(iii, 5) + "/" + RT.Str(RT.Len(aObjekt), 5));
                        cVstup = (string)Util.leftJustify(Core.AllTrim(RT.Str(filter.lcpa)), 9);
                        cVstup = cVstup + "   " + (string)Util.leftJustify(nazov, 8) + "  " + Core.AllTrim(RT.Str(row[1]));
                        cVstup = cVstup + "  " + (string)Util.leftJustify(Core.AllTrim(RT.Str(((__Array)App.PaTable[(int)nPos - 1])[1])), 5);
                        RT.Send(dbfgenrpt, "Append");
                        RT.Send(dbfgenrpt, "FIELDPUT", "aaa", cVstup);
                    }
                }
                else
                {
                    // A missing parcel is written only in NOExist mode, with five spaces where the
                    // LV column would be.
                    if ((bool)oCCradParcelyDZNNOExist.Value)
                    {
                        pocBAD = pocBAD + 1;
                        Globals.oInfoOkno.info("Neexistuje", RT.Str(iii, 5) + "/" + RT.Str(RT.Len(aObjekt), 5));
                        cVstup = (string)Util.leftJustify(Core.AllTrim(RT.Str(filter.lcpa)), 9);
                        cVstup = cVstup + "   " + (string)Util.leftJustify(nazov, 8) + "  " + Core.AllTrim(RT.Str(row[1]));
                        // The line layout is parcel (9), three spaces, label (8), two spaces,
                        // rodcis, two spaces, then LV (5) or blanks.
                        cVstup = cVstup + "  " + Core.Space(5);
                        RT.Send(dbfgenrpt, "Append");
                        RT.Send(dbfgenrpt, "FIELDPUT", "aaa", cVstup);
                    }
                }
            }
            return __Usual._NIL;
        }
        finally
        {
            // The finally block copies the local counters back into the caller's args array, even
            // when the loop throws. DZN_Parcely reads the totals from there.
            if (argCount >= 3)
            {
                args[2] = pocOK;
                if (argCount >= 4)
                {
                    args[3] = pocBAD;
                }
            }
        }
    }

    /// <summary>
    /// Sets the page's starting state: both person types, all objects, and the ICO-NOExist report.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oParent", "uExtra" })]
    public override __Usual PostInit(params __Usual[] args)
    {
        oDCchkPrav.Value = true;
        oDCchkFyz.Value = true;
        oDCchkAll.Value = true;
        oCCradICODZNNOExist.Value = true;
        return __Usual._NIL;
    }

    /// <summary>
    /// Forwards the optional oParent and uExtra arguments to the ZalozkaDzN constructor.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oParent", "uExtra" })]
    public ZalozkaDZN_external_class(params __Usual[] args) : base(args)
    {
    }

    /// <summary>
    /// Holds the parcel number that the AScan delegate compares against. lcpa must be set before
    /// each scan.
    /// </summary>
    private sealed class ParcelLookup
    {
        public __Float lcpa;

        /// <summary>
        /// Treats x as a PaTable row and compares its element 0, cast to float, with lcpa. The
        /// CodeBlock text passed beside it is descriptive only; this delegate does the comparison.
        /// </summary>
        internal __Usual MatchesParcel(__Usual x) => (__Usual)((__Float)((__Array)x)[0] == lcpa);
    }

    /// <summary>
    /// Same shape and comparison as ParcelLookup; DZN1_Parcely uses it for its own scans.
    /// </summary>
    private sealed class ParcelFilter
    {
        public __Float lcpa;

        internal __Usual MatchesParcel(__Usual x) => (__Usual)((__Float)((__Array)x)[0] == lcpa);
    }
}
