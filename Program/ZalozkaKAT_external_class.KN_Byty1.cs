/*
 * Lists cadastral unit rows (BP joined with VL) that have no matching record in the G_DBBYT table,
 * and opens that list as a report. One SQL query is built from the caller's condition text and the
 * form's owner and LV filters. Its result is read into four parallel two-column lookup tables. For
 * each row, a second query searches G_DBBYT by crc/crc1, cib and pec. Matched rows are only
 * counted; unmatched rows, and rows whose lookup failed when the user chose to continue, become
 * fixed-width lines in a one-field report.
 */
using System.Linq;
using XSharp;
using VO;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static Global.Functions;
using static UTILDZN.Functions;
using static Kataster06.Functions;

public partial class ZalozkaKAT_external_class : ZalozkaKat
{
    /// <summary>
    /// pobjekt is joined straight after the join condition with no connecting keyword, so it must
    /// be empty or start with its own conjunction. It also chooses the druh filter in the per-row
    /// query.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[]
    {
       "pobjekt"
    })]
    public virtual __Usual KN_Byty1(params __Usual[] x)
    {
        // These match the Win32 values for a Yes/No box with a question icon and for the Yes
        // result.
        const int MessageBoxYesNoQuestion = 36;
        const int DialogResultYes = 6;

        // A missing or empty argument list leaves pobjekt as NIL.
        __Usual pobjekt = (x?.Length ?? 0) < 1 ? __Usual._NIL : x[0];
        __Array aLen = new __Array(new __Usual[0]);
        string cRiadok = "";
        string cVlastnik;
        string cLV;
        string zstav;
        string cString;
        string cIC;
        string castka;
        string cfirma;
        string cIDsid;
        string ctlac;
        SQLSelect qdzn;
        __Array oDZN;
        __Array aBP;
        __Array aIC;
        __Array aBC;
        uint RecCnt;
        uint n;
        uint i;
        uint j;
        int naktu;
        int npreskoc;
        bool lNespravne;
        TextBox oBox;
        object oRpt;

        // The row index is 1-based like the loop counters and the column is 0-based, so Prvok(aBP,
        // 1, 0) is the first row's cib.
        __Usual Prvok(__Array pole, uint riadok, int stlpec) => ((IIndexer)pole[(int)riadok - 1])[stlpec];

        if (!Empty(oDCfilterVlastnik.Value)) cVlastnik = (string)BezDiakrit(AllTrim((string)oDCfilterVlastnik.Value)); else cVlastnik = "";
        if (!Empty(oDCfilterLV.Value)) cLV = AllTrim((string)oDCfilterLV.Value); else cLV = "";
        // Any non-digit turns the filter into -1, which is then used as the LV number. An empty
        // filter passes All and the clause at 64 is skipped.
        if (!cLV.All(ch => ch >= '0' && ch <= '9')) cLV = "-1";
        npreskoc = 0;
        naktu = 0;
        oInfoOkno.info("Zostavy", "KN - Byty,Nebyt.priestory.");
        zstav = "select B.clv,B.cib,B.pcs,B.pec,V.ico,V.vla,V.crc,V.crc1 ";
        zstav = zstav + " from " + G_IKNtext + "BP B," + G_IKNtext + "VL V";
        zstav = (string)((__Usual)zstav + ((__Usual)" where B.clv=V.clv and B.pcs=V.pcs " + pobjekt));
        zstav = zstav + " and (V.crc>0 or V.crc1>0) ";
        zstav = zstav + " and " + StrTran(KpvStatement, "kpv", "V.kpv");
        zstav = zstav + " and " + StrTran(ChangesStatement, "zmena", "B.zmena");
        // Doubling single quotes keeps the name inside the LIKE literal. The name had its
        // diacritics removed at 51 to match vlabezdiakritiky.
        if (!Empty(cVlastnik)) zstav = zstav + " and vlabezdiakritiky like '%" + cVlastnik.Replace("'", "''") + "%'";
        if (!Empty(cLV)) zstav = zstav + " and V.clv=" + cLV;
        zstav = zstav + " order by V.vla";
        qdzn = new SQLSelect(zstav, oSpojenie1);
        qdzn.Execute();
        if (!(bool)ShowSelError_xide(false, false, qdzn))
        {
            oInfoOkno.Hide();
            return false;
        }
        // EoF and BoF both true means no rows. OZT shows the query text with the message.
        if ((bool)qdzn.EoF && (bool)qdzn.BoF)
        {
            oInfoOkno.Hide();
            qdzn.Close();
            OZT("Prázdny výber", zstav);
            return false;
        }
        RecCnt = (uint)qdzn.RecCount;
        oInfoOkno.info("Zostavy", "DZN - BYTY,Nebyt.priestory.");
        // Each GetLookupTable call reads from the current cursor position, so GoTop before each
        // later call restarts at the first row and keeps all four arrays aligned by row. RecCnt is
        // reset to the real length of oDZN, which then limits the other three tables.
        oDZN = (__Array)qdzn.GetLookupTable(RecCnt, ControlSymbols.ClvSymbol, ControlSymbols.PcsSymbol);
        RecCnt = Len(oDZN);
        oInfoOkno.info("Zostavy", "DZN - BYTY,Nebyt.priestory..");
        qdzn.GoTop();
        aBP = (__Array)qdzn.GetLookupTable(RecCnt, ControlSymbols.CibSymbol, ControlSymbols.PecSymbol);
        oInfoOkno.info("Zostavy", "DZN - BYTY,Nebyt.priestory...");
        qdzn.GoTop();
        aIC = (__Array)qdzn.GetLookupTable(RecCnt, ControlSymbols.IcoSymbol, ControlSymbols.VlaSymbol);
        qdzn.GoTop();
        aBC = (__Array)qdzn.GetLookupTable(RecCnt, ControlSymbols.CrcSymbol, ControlSymbols.Crc1Symbol);
        qdzn.Close();
        // The report has a single 200-character field, and each output line is one record in it.
        AAdd(aLen, new __Array(new __Usual[]
        {
            "aaa",
            "C",
            200,
            0
        }));
        oRpt = __Usual.ToObject(CreateGENRPT(aLen));
        if (oRpt == null)
        {
            return false;
        }
        oInfoOkno.info("Zostavy", "Čakaj - pracujem");
        G_TLAC_RP2HLAV = "VS     LV  Č.b.   Súp.č. Por.č.  IČO      Vlastník                                 ";
        ctlac = G_TlacVzor + "\\kataster\\DZNByty.rpt";
        for (n = 1; n <= Len(oDZN); n++)
        {
            cIC = AllTrim(Str(Prvok(aBP, n, 0)));
            castka = AllTrim(Str(Prvok(aBP, n, 1)));
            cfirma = AllTrim(Str(Prvok(aBC, n, 0)));
            cIDsid = AllTrim(Str(Prvok(aBC, n, 1)));
            // A value with a sign or decimal point becomes -1 rather than a malformed number in
            // the SQL. An empty value stays empty.
            for (i = 1; i <= Len(cIC); i++)
            {
                if (__StringCompare(SubStr(cIC, i, 1), "0") < 0 || __StringCompare(SubStr(cIC, i, 1), "9") > 0)
                {
                    cIC = "-1";
                    break;
                }
            }
            for (j = 1; j <= Len(castka); j++)
            {
                if (__StringCompare(SubStr(castka, j, 1), "0") < 0 || __StringCompare(SubStr(castka, j, 1), "9") > 0)
                {
                    castka = "-1";
                    break;
                }
            }
            oInfoOkno.info("Byty", Str(n, 5) + "/" + Str(RecCnt, 5));
            lNespravne = false;
            cString = "select rodcis,priezvisko from " + G_DBBYT + " where (rodcis=" + cfirma + " or rodcis=" + cIDsid + ") and LTrim(RTrim(cisbytu))=" + cIC + " and LTrim(RTrim(supis))=" + castka;
            // The druh filter is chosen by whether the caller's condition contains bnp='1'.
            if (At("bnp='1'", (string)pobjekt) != 0) cString = cString + " and substring(druh,1,1)='a'"; else cString = cString + " and substring(druh,1,1)>'a'";
            qdzn = new SQLSelect(cString, oSpojenie1);
            qdzn.Execute();
            // After a failed lookup, Yes counts the row as missing and lets it print. No abandons
            // the whole report.
            if (!(bool)ShowSelError_xide(false, false, qdzn))
            {
                oBox = new TextBox(oShellOkno, "Varovanie", "Chceš pokračovať ?");
                oBox.Type = MessageBoxYesNoQuestion;
                if (oBox.Show() == DialogResultYes)
                {
                    npreskoc++;
                    lNespravne = true;
                }
                else
                {
                    oInfoOkno.Hide();
                    return false;
                }
            }
            if (!lNespravne)
            {
                // An empty result counts the row as missing. A match is counted in naktu and
                // writes no line.
                if ((bool)qdzn.EoF && (bool)qdzn.BoF)
                {
                    qdzn.Close();
                    npreskoc++;
                }
                else
                {
                    naktu++;
                    qdzn.Close();
                    continue;
                }
            }
            // Columns are crc, clv, cib, pec, pcs, ico and vla, padded to the widths of the header
            // set at 106.
            cRiadok = " " + (string)leftJustify(AllTrim(Str(Prvok(aBC, n, 0))), 6);
            cRiadok = cRiadok + " " + (string)leftJustify(AllTrim(Str(Prvok(oDZN, n, 0))), 5);
            cRiadok = cRiadok + " " + (string)leftJustify(AllTrim(Str(Prvok(aBP, n, 0))), 5);
            cRiadok = cRiadok + " " + (string)leftJustify(AllTrim(Str(Prvok(aBP, n, 1))), 5);
            cRiadok = cRiadok + " " + (string)leftJustify(AllTrim(Str(Prvok(oDZN, n, 1))), 5);
            cRiadok = cRiadok + " " + (string)leftJustify(AllTrim(Str(Prvok(aIC, n, 0))), 10);
            cRiadok = cRiadok + " " + (string)leftJustify(AllTrim((string)Prvok(aIC, n, 1)), 45);
            Send(oRpt, "Append");
            Send(oRpt, "FIELDPUT", ControlSymbols.AaaSymbol, cRiadok);
        }
        // Two blank records close the detail lines.
        cRiadok = " ";
        Send(oRpt, "Append");
        Send(oRpt, "FIELDPUT", ControlSymbols.AaaSymbol, cRiadok);
        // The missing-row count is padded to five characters.
        G_TLAC_RP2SUCET = "Počet neexistujúcich:" + Str(npreskoc, 5) + "   " + CCODE;
        Send(oRpt, "Append");
        Send(oRpt, "FIELDPUT", ControlSymbols.AaaSymbol, cRiadok);
        // The report is closed before the template path is handed to PrezeranieZostavy.
        Send(oRpt, "close");
        oInfoOkno.Hide();
        Send(oShellOkno, "PrezeranieZostavy", ctlac);
        // Success returns NIL, while every early exit returns false.
        return __Usual._NIL;
    }
}
