/*
 * Builds a text report from the vl table of the cadastral database for rows with crc and crc1 both
 * zero whose clv also appears in the pa or cs table of the same kataster, narrowed by the form's
 * filters and check boxes. The query result is read into three lookup arrays that stay aligned by
 * index. After the user confirms the row count, the loop writes one line per kept row into a
 * generated report table, adding flat, parcel and building details through the Dopln methods. The
 * finished table is then opened in the shell window with the KNICO template.
 */
using System;
using System.Globalization;
using XSharp;
using VO;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;

public partial class ZalozkaKAT_external_class : ZalozkaKat
{
    [XSharp.Internal.ClipperCallingConventionAttribute(new string[] { })]
    public virtual __Usual KN_ICO_NoExist(params __Usual[] args)
    {
        // Standard Windows message box values: 4 gives Yes/No buttons, 0x20 adds the question
        // icon, and 6 is the result when Yes is pressed.
        const int MB_YESNO = 4;
        const int MB_ICONQUESTION = 0x20;
        const int IDYES = 6;

        __Array aPoleListov = null;
        __Array lOslobodeny = new __Array(new __Usual[0]);
        __Array aStruct = new __Array(new __Usual[0]);
        __Array aPole, aPole2, aPole3;
        DbServer oRpt;
        SQLSelect oSqlSel;
        TextBox xOkno;
        string qry;
        string av = "";
        string cText, cText1;
        string cVLA, cIND;
        string cReport;
        // Holds the clv plus kataster key of the previous printed row; it starts as letters, so it
        // never matches a numeric key and the first row always prints its sheet and kataster.
        string aaa = "xxxxxxxxxxx";
        uint nrec;
        // mLV and cKataster are captured by the spoluvlastnik code block, so each must be set for
        // the current row before any AScan that uses the block.
        __Float mLV = 0;
        __Float xSumLV, cICO;
        int cKataster = 0;
        int mPCS;
        int lENoN = 0;
        bool lPlaticiParc, lPlaticiStav;

        //filtry
        if (RT.Empty(oDCfilterVlastnik.Value))
            cText = "";
        else
            cText = (string)Utilities.Functions.BezDiakrit(Core.AllTrim((string)oDCfilterVlastnik.Value));

        // cText is later compared with LIKE against vlabezdiakritiky, so diacritics are removed
        // above to match that column.
        if (RT.Empty(oDCfilterLV.Value))
            cText1 = "";
        else
            cText1 = Core.AllTrim((string)oDCfilterLV.Value);

        Global.Functions.oInfoOkno.info("Zostavy", "KN - VLASTNÍCI");

        qry = "select clv,pcs,ico,vla,ind,kataster from " + Global.Functions.G_IKNtext + "vl ";
        qry += " where (crc=0 and crc1=0) and " + Kataster06.Functions.KpvStatement + " and " + Kataster06.Functions.ChangesStatement;

        // The subqueries refer to vl.kataster with the prefixed table name, so only pa and cs rows
        // from the same kataster count.
        qry += " and (clv in (select clv from " + Global.Functions.G_IKNtext + "pa where kataster=" + Global.Functions.G_IKNtext + "vl.kataster )";
        qry += " or clv IN (select clv from " + Global.Functions.G_IKNtext + "cs  where kataster=" + Global.Functions.G_IKNtext + "vl.kataster ))";

        if ((bool)oDCchkBezOslobodenych.Value)
            qry += " and ind<>'A'";

        if (!RT.Empty(cText))
            qry += " and vlabezdiakritiky like '%" + cText.Replace("'", "''") + "%'";

        if (!RT.Empty(cText1))
        {
            decimal nFiltrLV;
            // The sheet filter must parse as an invariant decimal, such as "-12" or "12.0"; text
            // like "12a" adds "1=0", which returns no rows and leads to the "Prázdny výber"
            // message.
            if (decimal.TryParse(cText1, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out nFiltrLV))
                qry += " and clv=" + nFiltrLV.ToString(CultureInfo.InvariantCulture);
            else
                qry += " and 1=0";
        }

        // The loop depends on this order: rows of one clv and kataster are adjacent, which the
        // repeated-key check and the end-of-sheet test need.
        qry += " order by clv,kataster,pcs";
        oSqlSel = new SQLSelect(qry, new __Usual((object)Global.Functions.oSpojenie1));
        oSqlSel.Execute();

        // When this check returns false, the info window is hidden and the method returns false.
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, new __Usual((object)oSqlSel)))
        {
            Global.Functions.oInfoOkno.Hide();
            return false;
        }
        if ((bool)oSqlSel.EoF && (bool)oSqlSel.BoF)
        {
            Global.Functions.oInfoOkno.Hide();
            oSqlSel.Close();
            Utilities.Functions.OZT("Prázdny výber", qry);
            return false;
        }

        nrec = (uint)oSqlSel.RecCount;

        // More than 32000 rows only shows a warning; the report still continues.
        if (nrec > 32000)
            Utilities.Functions.OZT("UPOZORNENIE", "Počet načítaných záznamov prekračuje povolenú hodnotu 32000");

        // Each lookup table holds two columns, and GoTop rewinds before each following table so
        // that all three start at the first row and index n refers to the same record in each.
        aPole = (__Array)oSqlSel.GetLookupTable(nrec, ControlSymbols.ClvSymbol, ControlSymbols._kataster);
        oSqlSel.GoTop();
        aPole2 = (__Array)oSqlSel.GetLookupTable(nrec, ControlSymbols.PcsSymbol, ControlSymbols._ico);
        oSqlSel.GoTop();
        aPole3 = (__Array)oSqlSel.GetLookupTable(nrec, ControlSymbols.VlaSymbol, ControlSymbols.IndSymbol);

        oSqlSel.Close();

        if ((bool)oDCchkBezSpoluvl.Value)
        {
            // Collects every clv and kataster pair that has any row with crc or crc1 above zero;
            // rows whose pair is in this list are skipped in the loop.
            qry = "select distinct clv,kataster from " + Global.Functions.G_IKNtext + "vl where (crc>0 or crc1>0)";
            oSqlSel = new SQLSelect(qry, new __Usual((object)Global.Functions.oSpojenie1));
            oSqlSel.Execute();

            if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, new __Usual((object)oSqlSel)))
            {
                Global.Functions.oInfoOkno.Hide();
                return false;
            }
            if ((bool)oSqlSel.EoF && (bool)oSqlSel.BoF)
            {
                Global.Functions.oInfoOkno.Hide();
                oSqlSel.Close();
                Utilities.Functions.OZT("Prázdny výber", qry);
                return false;
            }

            aPoleListov = (__Array)oSqlSel.GetLookupTable(oSqlSel.RecCount, ControlSymbols.ClvSymbol, ControlSymbols._kataster);
            oSqlSel.Close();
        }

        // The loop bound is the length of aPole, not RecCount.
        nrec = RT.Len(aPole);

        xOkno = new TextBox(Owner, "Počet záznamov:" + Core.AllTrim(RT.Str(nrec)), "Chceš pokračovať?");
        xOkno.Type = MB_YESNO + MB_ICONQUESTION;
        if ((int)xOkno.Show() != IDYES)
        {
            Global.Functions.oInfoOkno.Hide();
            return false;
        }

        //vytvaranie RPT
        Global.Functions.oInfoOkno.info("Zostavy", "KN - VLASTNÍCI..");
        RT.AAdd(aStruct, new __Array(new __Usual[] { "aaa", "C", 200, 0 }));

        oRpt = (DbServer)__Usual.ToObject(Utilities.Functions.CreateGENRPT(aStruct));
        if (oRpt == null)
            return false;

        Global.Functions.oInfoOkno.info("Zostavy", "Čakaj - pracujem");

        Global.Functions.G_TLAC_RP2HLAV = "    LV KATASTER PCS IČO          Vlastník ";

        cReport = Global.Functions.G_TlacVzor + "\\kataster\\KNICO.rpt";

        // The block matches an array element whose first item equals mLV and whose second equals
        // cKataster; AScan returns its 1-based position, or 0 when nothing matches.
        CodeBlock spoluvlastnik = new CodeBlock(
            new Transformer<__Usual, __Usual>(row => __Usual.__InexactEquals(((IIndexer)row)[0], mLV) && __Usual.__InexactEquals(((IIndexer)row)[1], cKataster)),
            "{|x|x[1]=lclv  .AND. x[2]=lkataster}");

        for (uint nj = 1; nj <= nrec; nj++)
        {
            Global.Functions.oInfoOkno.info("Zostavy", RT.Str(nj, 5) + "/" + RT.Str(nrec, 5));
            mLV = (__Float)((IIndexer)aPole[(int)nj - 1])[0];
            // xSumLV holds the next row's sheet number, or -1 after the last row or when the next
            // row is in another kataster, so the sheet-level details are added only once, after
            // the last owner of that sheet.
            if (nj < nrec && (int)((IIndexer)aPole[(int)nj])[1] == (int)((IIndexer)aPole[(int)nj - 1])[1])
                xSumLV = (__Float)((IIndexer)aPole[(int)nj])[0];
            else
                xSumLV = -1;
            cKataster = (int)((IIndexer)aPole[(int)nj - 1])[1];
            mPCS = (int)((IIndexer)aPole2[(int)nj - 1])[0];
            cICO = (__Float)((IIndexer)aPole2[(int)nj - 1])[1];
            cVLA = (string)((IIndexer)aPole3[(int)nj - 1])[0];
            cIND = (string)((IIndexer)aPole3[(int)nj - 1])[1];

            if ((bool)oDCchkBezSpoluvl.Value && RT.AScan(aPoleListov, new __Usual((object)spoluvlastnik)) != 0)
                continue;   //nasledujuci

            if ((bool)oDCchkBezPlaticov.Value)
            {
                // lOslobodeny caches clv and kataster pairs already found to have a payer, so the
                // payer checks run once per sheet.
                if (RT.AScan(lOslobodeny, new __Usual((object)spoluvlastnik)) != 0)
                    continue;   //nasledujuci

                // If either payer check succeeds, the pair is cached in lOslobodeny and the row is
                // skipped; otherwise the row is printed.
                lPlaticiParc = (bool)ExistujePlaticParcely(mLV, cKataster);
                lPlaticiStav = (bool)ExistujePlaticStavby(mLV, cKataster);
                if (lPlaticiParc || lPlaticiStav)
                {
                    RT.AAdd(lOslobodeny, new __Array(new __Usual[] { mLV, cKataster }));
                    continue;
                }
            }

            // Counts only the rows that reach the report; the footer shows this number.
            lENoN++;

            av = "";
            av += cIND;

            // For mLV 12 and kataster 805 the key is "12805"; when it equals the previous key, 15
            // spaces fill the space that the " "+5 and " "+8 character sheet and kataster columns
            // would take.
            string cKluc = Core.AllTrim(RT.Str(mLV)) + Core.AllTrim(RT.Str(cKataster));
            if (__Usual.__InexactNotEquals(cKluc, aaa))
            {
                av += " " + (string)Utilities.Functions.leftJustify(Core.AllTrim(RT.Str(mLV)), 5);
                av += " " + (string)Utilities.Functions.leftJustify(Core.AllTrim(RT.Str(cKataster)), 8);
            }
            else
            {
                av += Core.Space(15);
            }
            aaa = cKluc;

            av += " " + (string)Utilities.Functions.leftJustify(Core.AllTrim(RT.Str(mPCS)), 3);
            av += " " + (string)Utilities.Functions.leftJustify(Core.AllTrim(RT.Str(cICO)), 12);
            av += " " + (string)Utilities.Functions.leftJustify(cVLA, 100);

            oRpt.Append();
            oRpt.FIELDPUT(ControlSymbols.AaaSymbol, av);
            // Flat details are added after each printed row, but parcels and buildings only once
            // per sheet, below.
            if ((bool)oDCchkStavby.Value)
                DoplnByty(mLV, mPCS, new __Usual((object)oRpt), true, cKataster);
            // xSumLV differs from mLV on the last row of a sheet in a kataster, so parcel and
            // building lines follow that sheet's final printed row.
            if (xSumLV != mLV)
            {
                if ((bool)oDCchkParc.Value)
                    DoplnParcely(mLV, new __Usual((object)oRpt), true, cKataster);
                if ((bool)oDCchkStavby.Value)
                    DoplnStavby(mLV, new __Usual((object)oRpt), true, cKataster);
            }
        }

        // Adds a blank line at the end of the data rows.
        av = " ";
        oRpt.Append();
        oRpt.FIELDPUT(ControlSymbols.AaaSymbol, av);

        // Footer text with the printed row count and each active filter or option.
        Global.Functions.G_TLAC_RP2SUCET = "Počet neexistujúcich:" + RT.Str(lENoN, 5) + " KN,Evidpopl";
        if (!RT.Empty(cText))
            Global.Functions.G_TLAC_RP2SUCET += " Filter:" + cText;

        if (!RT.Empty(cText1))
            Global.Functions.G_TLAC_RP2SUCET += " Filter:" + cText1;

        if ((bool)oDCchkBezOslobodenych.Value)
            Global.Functions.G_TLAC_RP2SUCET += " Bez oslobodených";

        if ((bool)oDCchkBezSpoluvl.Value)
            Global.Functions.G_TLAC_RP2SUCET += " Bez spoluvlastníka";

        if ((bool)oDCchkBezPlaticov.Value)
            Global.Functions.G_TLAC_RP2SUCET += " Bez platičov";

        // av is still a single space here, so this adds a second blank line.
        oRpt.Append();
        oRpt.FIELDPUT(ControlSymbols.AaaSymbol, av);

        // The table is closed before the preview is requested.
        oRpt.Close();

        Global.Functions.oInfoOkno.Hide();

        // Sends PrezeranieZostavy to the shell window with the template path to show the finished
        // report.
        RT.Send(new __Usual((object)Global.Functions.oShellOkno), "PrezeranieZostavy", cReport);

        // NIL marks a finished report, while each early exit above returns false.
        return __Usual._NIL;
    }
}
