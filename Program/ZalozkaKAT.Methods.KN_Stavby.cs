/*
 * Builds a text report of parcels taken from a cadastral table, marking each one by whether its
 * parcel value also appears in the year-specific stavby, byt and pozemky tables. The method reads
 * the owner, LV and KU filter controls, runs one SQL query for the parcel rows and asks the user
 * to confirm the row count. It then loads distinct parcel values from each of the three tables and
 * writes one fixed-width line per matching parcel into a temporary report table. The report is
 * opened through the shell window, whose header and summary text are set in globals first. It
 * returns false on a query error, an empty first query, a declined prompt or a failed report
 * table, and NIL on success.
 */
using System.Linq;
using XSharp;
using CoreFunctions = XSharp.Core.Functions;
using RtFunctions = XSharp.RT.Functions;

public partial class ZalozkaKAT_external_class : ZalozkaKat
{
    public virtual __Usual KN_Stavby(params __Usual[] args)
    {
        const int ButtonYesNo = 4;
        const int BoxIconQuestionMark = 32;
        const int BoxReplyYes = 6;
        __Array cpc = null;
        __Array cpb = null;
        __Array cpd = null;
        __Array aReport = new __Array(new __Usual[0]);
        VO.DbServer oGENRPT;
        VO.SQLSelect oSQLSelect;
        string cRIADOK = "";
        string cRodCis;
        string nfilterLV;
        string nfilterKU;
        string cVlastVyskol;
        string cWhere;
        string cRpt;
        int nocet;
        int mSUCETP1;
        int mSUCETP2;
        __Float nLV;
        __Float HouseNumber = default;
        __Array aCpaClv;
        __Array aVymPec;
        __Array aCel;

        // Each name ends with G_ROK, so the lookups below read that year's tables; the loop
        // identifies each table only by its prefix.
        __Array StavbyArray = new __Array(new __Usual[] { "stavby" + Global.Functions.G_ROK, "pozemky" + Global.Functions.G_ROK, "byt" + Global.Functions.G_ROK });
        if (RtFunctions.IsNil(oDCfilterVlastnik.Value) || RtFunctions.Empty(oDCfilterVlastnik.Value))
        {
            cRodCis = "";
        }
        else
        {
            // The owner text is trimmed, stripped of diacritics and has apostrophes doubled, so
            // "O'Neil" becomes "O''Neil" inside the quoted LIKE pattern below.
            cRodCis = (string)oDCfilterVlastnik.Value;
            cRodCis = CoreFunctions.AllTrim(cRodCis);
            cRodCis = (string)Utilities.Functions.BezDiakrit(cRodCis);
            cRodCis = cRodCis.Replace("'", "''");
        }
        if (RtFunctions.IsNil(oDCfilterLV.Value) || RtFunctions.Empty(oDCfilterLV.Value))
        {
            nfilterLV = "";
        }
        else
        {
            nfilterLV = (string)oDCfilterLV.Value;
            nfilterLV = CoreFunctions.AllTrim(nfilterLV);
            // Only digits are kept, so " 12-34 " becomes "1234"; the value is then used as an
            // unquoted number in the SQL.
            nfilterLV = new string(nfilterLV.Where(char.IsDigit).ToArray());
        }
        if (RtFunctions.IsNil(oDCfilterKU.Value) || RtFunctions.Empty(oDCfilterKU.Value))
        {
            nfilterKU = "";
        }
        else
        {
            nfilterKU = (string)oDCfilterKU.Value;
            nfilterKU = CoreFunctions.AllTrim(nfilterKU);
            nfilterKU = new string(nfilterKU.Where(char.IsDigit).ToArray());
        }
        Global.Functions.oInfoOkno.info("Zostavy", "KN - STAVBY");
        // The selected columns fix the pair order in the lookup tables: cpa/clv, vym/pec and
        // cel/pkk.
        cWhere = "select cpa,clv,vym,pec,cel,C.pkk ";
        cWhere += " from " + Global.Functions.G_IKNtext + "cs C";
        cWhere += " where " + Kataster06.Functions.ChangesStatement;
        // The KU filter is applied both to the outer parcel table and to the owner subquery.
        if (!RtFunctions.Empty(nfilterKU))
        {
            cWhere += " and kataster=" + nfilterKU;
        }
        // Parcels are limited to LVs whose owner rows pass KpvStatement and the optional
        // owner-name, LV and KU filters; the subquery is closed after the optional conditions.
        cWhere += " and clv IN (select clv from " + Global.Functions.G_IKNtext + "vl where " + Kataster06.Functions.KpvStatement;
        if (!RtFunctions.Empty(cRodCis))
        {
            cWhere += " and vlabezdiakritiky like '%" + cRodCis + "%'";
        }
        if (!RtFunctions.Empty(nfilterLV))
        {
            cWhere += " and C.clv=" + nfilterLV;
        }
        if (!RtFunctions.Empty(nfilterKU))
        {
            cWhere += " and kataster=" + nfilterKU;
        }
        cWhere += " )";

        cWhere += " order by C.cpa";
        oSQLSelect = new VO.SQLSelect(cWhere, Global.Functions.oSpojenie1);
        oSQLSelect.Execute();
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oSQLSelect))
        {
            Global.Functions.oInfoOkno.Hide();
            return false;
        }
        // EoF and BoF both true means the query returned no rows. The method then shows the SQL
        // text and stops.
        if ((bool)oSQLSelect.EoF && (bool)oSQLSelect.BoF)
        {
            Global.Functions.oInfoOkno.Hide();
            oSQLSelect.Close();
            Utilities.Functions.OZT("Prázdny výber", cWhere);
            return false;
        }
        Global.Functions.oInfoOkno.info("Zostavy", "KN - STAVBY.");
        // RecCount is read once and used both as the row limit for every lookup table and as the
        // count shown to the user.
        nocet = (int)oSQLSelect.RecCount;
        aCpaClv = (__Array)oSQLSelect.GetLookupTable(nocet, ControlSymbols.CpaSymbol, ControlSymbols.ClvSymbol);
        Global.Functions.oInfoOkno.info("Zostavy", "KN - STAVBY..");
        // Each lookup reads forward through the cursor, so it is rewound before the next one. The
        // three arrays then line up by index: entry k in each comes from the same query row.
        oSQLSelect.GoTop();
        aVymPec = (__Array)oSQLSelect.GetLookupTable(nocet, ControlSymbols.VymSymbol, ControlSymbols.PecSymbol);
        Global.Functions.oInfoOkno.info("Zostavy", "KN - STAVBY...");
        oSQLSelect.GoTop();
        aCel = (__Array)oSQLSelect.GetLookupTable(nocet, ControlSymbols.CelSymbol, ControlSymbols.PkkSymbol);
        Global.Functions.oInfoOkno.info("Zostavy", "KN - STAVBY....");
        oSQLSelect.GoTop();
        oSQLSelect.Close();
        Global.Functions.oInfoOkno.info("Zostavy", "KN - STAVBY.....");
        VO.TextBox oTextBox = new VO.TextBox(this.Owner, "Počet záznamov:" + CoreFunctions.AllTrim(RtFunctions.Str(nocet)), "Chceš pokračovať?");
        oTextBox.Type = ButtonYesNo + BoxIconQuestionMark;
        if ((int)oTextBox.Show() != BoxReplyYes)
        {
            Global.Functions.oInfoOkno.Hide();
            return false;
        }
        // Unlike the first query, an empty result here only shows a message and the loop moves on.
        // The list for that table keeps its earlier value, which is null if it was never filled.
        for (int l = 1; l <= (int)RtFunctions.Len(StavbyArray); l++)
        {
            Global.Functions.oInfoOkno.info("Zostavy", StavbyArray[l - 1]);
            cWhere = "select distinct(parcela)";
            cWhere += " AS parcc from " + (string)StavbyArray[l - 1];
            cWhere += " where 1=1";
            if (!RtFunctions.Empty(nfilterKU))
            {
                cWhere += " and cisku='" + nfilterKU + "'";
            }
            if ((bool)oCCradStavbyKNExist.Value)
            {
                cWhere += " and rodcis IN (" + Global.Functions.EvidStmt + ")";
            }
            oSQLSelect = new VO.SQLSelect(cWhere, Global.Functions.oSpojenie1);
            oSQLSelect.Execute();
            if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oSQLSelect))
            {
                Global.Functions.oInfoOkno.Hide();
                return false;
            }
            if ((bool)oSQLSelect.EoF && (bool)oSQLSelect.BoF)
            {
                Global.Functions.oInfoOkno.Hide();
                oSQLSelect.Close();
                Utilities.Functions.OZT("Prázdny výber", cWhere);
            }
            else
            {
                // The table is identified by its name prefix, so the year suffix does not matter.
                // Its distinct parcel values go into cpc (stavby), cpb (byt) or cpd (pozemky).
                if (CoreFunctions.Left((string)StavbyArray[l - 1], 6u) == "stavby")
                {
                    cpc = new __Array(new __Usual[0]);
                    while (!(bool)oSQLSelect.EoF)
                    {
                        RtFunctions.AAdd(cpc, oSQLSelect.FIELDGET(ControlSymbols.ParccSymbol));
                        oSQLSelect.Skip();
                    }
                }
                else if (CoreFunctions.Left((string)StavbyArray[l - 1], 3u) == "byt")
                {
                    cpb = new __Array(new __Usual[0]);
                    while (!(bool)oSQLSelect.EoF)
                    {
                        RtFunctions.AAdd(cpb, oSQLSelect.FIELDGET(ControlSymbols.ParccSymbol));
                        oSQLSelect.Skip();
                    }
                }
                else if (CoreFunctions.Left((string)StavbyArray[l - 1], 7u) == "pozemky")
                {
                    cpd = new __Array(new __Usual[0]);
                    while (!(bool)oSQLSelect.EoF)
                    {
                        RtFunctions.AAdd(cpd, oSQLSelect.FIELDGET(ControlSymbols.ParccSymbol));
                        oSQLSelect.Skip();
                    }
                }
                oSQLSelect.Close();
            }
        }
        // The report table has one character column named aaa, 200 wide, and every report line is
        // stored in it.
        RtFunctions.AAdd(aReport, new __Array(new __Usual[] { "aaa", "C", 200, 0 }));
        oGENRPT = (VO.DbServer)__Usual.ToObject(Utilities.Functions.CreateGENRPT(aReport));
        if (oGENRPT == null)
        {
            return false;
        }
        Global.Functions.oInfoOkno.info("Zostavy", "Čakaj - pracujem");
        // The header columns match the widths used for each line below. Parcela takes 9 characters
        // plus a space, and Výmera is right-aligned in 8 characters so it ends under the header
        // word.
        if ((bool)oCCradStavbyKNNOExist.Value)
        {
            Global.Functions.G_TLAC_RP2HLAV = "Parcela   LV      Výmera Súp.č. EL   Popis";
        }
        else if ((bool)oCCradStavbyKNExist.Value)
        {
            Global.Functions.G_TLAC_RP2HLAV = "Parcela   LV      Výmera Súp.č. EL   Popis                                    Objekt";
        }
        cRpt = Global.Functions.G_TlacVzor + "\\kataster\\KNParcely.rpt";
        mSUCETP2 = 0;
        mSUCETP1 = 0;
        for (int k = 1; k <= (int)RtFunctions.Len(aCpaClv); k++)
        {
            // Column 0 of the cpa/clv pair is the parcel value matched against the three lists,
            // and column 1 is the LV.
            nLV = (__Float)((__Array)aCpaClv[k - 1])[1];
            HouseNumber = (__Float)((__Array)aCpaClv[k - 1])[0];
            cVlastVyskol = "";
            // A non-zero AScan result means the parcel appears in that list. Several lists can
            // match, giving text such as "Stavby Pozemky ".
            if (RtFunctions.AScan(cpc, new CodeBlock(new Transformer<__Usual, __Usual>(x => x == (__Usual)HouseNumber), "{|x|x==lcpa}")) != 0u)
            {
                cVlastVyskol += "Stavby ";
            }
            if (RtFunctions.AScan(cpb, new CodeBlock(new Transformer<__Usual, __Usual>(x => x == (__Usual)HouseNumber), "{|x|x==lcpa}")) != 0u)
            {
                cVlastVyskol += "Byt ";
            }
            if (RtFunctions.AScan(cpd, new CodeBlock(new Transformer<__Usual, __Usual>(x => x == (__Usual)HouseNumber), "{|x|x==lcpa}")) != 0u)
            {
                cVlastVyskol += "Pozemky ";
            }
            // Each parcel lands in exactly one branch. Matched parcels are written only when the
            // "exist" option is selected, and unmatched ones only when the "not exist" option is
            // selected, so the chosen option decides which set appears.
            if (!RtFunctions.Empty(cVlastVyskol))
            {
                if ((bool)oCCradStavbyKNExist.Value)
                {
                    mSUCETP1 += 1;
                    // The progress window shows the current row number and the total so the user
                    // can follow the loop.
                    Global.Functions.oInfoOkno.info(RtFunctions.Str(k, 5), RtFunctions.Str(nocet, 5));
                    cRIADOK = (string)Utilities.Functions.leftJustify(CoreFunctions.AllTrim(RtFunctions.Str(HouseNumber)), 9);
                    cRIADOK += " " + (string)Utilities.Functions.leftJustify(CoreFunctions.AllTrim(RtFunctions.Str(nLV)), 5);
                    cRIADOK += " " + (string)Utilities.Functions.rightJustify(CoreFunctions.AllTrim(RtFunctions.Str(((__Array)aVymPec[k - 1])[0])), 8);
                    cRIADOK += " " + (string)Utilities.Functions.leftJustify(CoreFunctions.AllTrim(RtFunctions.Str(((__Array)aVymPec[k - 1])[1])), 5);
                    cRIADOK += " " + (string)Utilities.Functions.leftJustify(CoreFunctions.AllTrim(RtFunctions.Str(((__Array)aCel[k - 1])[0])), 5);
                    // The matched-table names are appended as the last column, under the Objekt
                    // heading used for this option.
                    cRIADOK += " " + cVlastVyskol;
                    oGENRPT.Append();
                    oGENRPT.FIELDPUT(ControlSymbols.AaaSymbol, cRIADOK);
                    // When the owner checkbox is set, DoplnVlastnik receives the trimmed LV text
                    // and the open report table, right after the parcel line is written.
                    if ((bool)oDCchkVlastnik.Value)
                    {
                        DoplnVlastnik(CoreFunctions.AllTrim(RtFunctions.Str(nLV)), oGENRPT);
                    }
                }
            }
            else
            {
                if ((bool)oCCradStavbyKNNOExist.Value)
                {
                    mSUCETP2 += 1;
                    Global.Functions.oInfoOkno.info("Neexistuje", RtFunctions.Str(k, 5) + "/" + RtFunctions.Str(nocet, 5));
                    // This line has the same layout as the matched case but ends after the EL
                    // column, matching the shorter header.
                    cRIADOK = (string)Utilities.Functions.leftJustify(CoreFunctions.AllTrim(RtFunctions.Str(HouseNumber)), 9);
                    cRIADOK += " " + (string)Utilities.Functions.leftJustify(CoreFunctions.AllTrim(RtFunctions.Str(nLV)), 5);
                    cRIADOK += " " + (string)Utilities.Functions.rightJustify(CoreFunctions.AllTrim(RtFunctions.Str(((__Array)aVymPec[k - 1])[0])), 8);
                    cRIADOK += " " + (string)Utilities.Functions.leftJustify(CoreFunctions.AllTrim(RtFunctions.Str(((__Array)aVymPec[k - 1])[1])), 5);
                    cRIADOK += " " + (string)Utilities.Functions.leftJustify(CoreFunctions.AllTrim(RtFunctions.Str(((__Array)aCel[k - 1])[0])), 5);
                    oGENRPT.Append();
                    oGENRPT.FIELDPUT(ControlSymbols.AaaSymbol, cRIADOK);
                    if ((bool)oDCchkVlastnik.Value)
                    {
                        DoplnVlastnik(CoreFunctions.AllTrim(RtFunctions.Str(nLV)), oGENRPT);
                    }
                }
            }
        }
        // A blank line is appended to the report to separate the parcel lines from what follows.
        cRIADOK = " ";
        oGENRPT.Append();
        oGENRPT.FIELDPUT(ControlSymbols.AaaSymbol, cRIADOK);
        // The summary text is stored in a global rather than in the table. It reports the count
        // for whichever option is active: existing parcels with CCODE, or non-existing parcels
        // with a fixed source label.
        if ((bool)oCCradStavbyKNExist.Value)
        {
            Global.Functions.G_TLAC_RP2SUCET = "Počet existujúcich:" + RtFunctions.Str(mSUCETP1, 5);
            Global.Functions.G_TLAC_RP2SUCET = Global.Functions.G_TLAC_RP2SUCET + "     " + Global.Functions.CCODE;
        }
        else
        {
            Global.Functions.G_TLAC_RP2SUCET = "Počet neexistujúcich:" + RtFunctions.Str(mSUCETP2, 5);
            Global.Functions.G_TLAC_RP2SUCET = Global.Functions.G_TLAC_RP2SUCET + "     " + "KN,EvidPopl";
        }
        // This second append still writes the blank text from above, so the report ends with two
        // blank lines.
        oGENRPT.Append();
        oGENRPT.FIELDPUT(ControlSymbols.AaaSymbol, cRIADOK);
        // The report table is closed before PrezeranieZostavy is called, and that call receives
        // only the KNParcely.rpt layout path.
        oGENRPT.Close();
        Global.Functions.oInfoOkno.Hide();
        RtFunctions.Send(Global.Functions.oShellOkno, "PrezeranieZostavy", cRpt);
        return __Usual._NIL;
    }
}
