/*
 * Extracts marked fragments from a text, and rebuilds the dbo.ZostavaUpvs table from a set of
 * year-suffixed tables. The three Vytvor...PreXML functions handle input the same way: pRange
 * decides whether pnametxt is the text itself or a file name to read. Each then finds start and
 * end markers by their 1-based At/At3 positions and cuts out the text between them with SubStr.
 * CreateZostavaUpvs gathers the source table names, drops and recreates dbo.ZostavaUpvs through
 * the shell object, then inserts one row per qualifying source record, passing text values through
 * SqlText.
 */
using XSharp;
using Core = XSharp.Core.Functions;
using RT = XSharp.RT.Functions;
using Util = UTILDZN.Functions;

namespace TLAC
{
    public static partial class Functions
    {
        [XSharp.Internal.ClipperCallingConvention(new string[] { "pnametxt", "pOdkialVolane", "pRange" })]
        public static __Usual VytvorPouceniePreXML(params __Usual[] args)
        {
            // Arguments are positional Clipper-style parameters; any that are missing become NIL.
            int count = args != null ? args.Length : 0;
            __Usual pnametxt = count >= 1 ? args[0] : __Usual._NIL;
            __Usual pOdkialVolane = count >= 2 ? args[1] : __Usual._NIL;
            __Usual pRange = count >= 3 ? args[2] : __Usual._NIL;
            string hel;
            string hpred;
            uint po, pk;

            // The caller tag defaults to an empty string, so the debug line always has a value in
            // that slot.
            if (RT.IsNil(pOdkialVolane))
                pOdkialVolane = "";
            hpred = "";
            // When pRange is true, pnametxt is the text itself and BEL characters are stripped.
            // Otherwise pnametxt is read as a file name through MemoRead.
            if (!RT.IsNil(pRange) && (bool)pRange)
            {
                hel = (string)pnametxt;
                hel = RT.StrTran(hel, "\u0007", "");
            }
            else
            {
                hel = Core.MemoRead((string)pnametxt);
            }
            // The keyword is searched in a lowercased copy, so its case does not matter. At
            // returns 0 when the keyword is absent, and the result is then empty.
            po = Core.At("poučenie", Core.Lower(hel));
            if (po != 0)
            {
                // Trace: if the keyword starts at position 1, po becomes 8 and the slice starts at
                // po + 2 = 10. The end marker is searched in the original, non-lowercased text, so
                // its case must match exactly.
                po = checked(po + 7);
                pk = Core.At3("30 dní", hel, po);
                if (pk != 0)
                {
                    // If "30 dní" starts at position p, pk = p + 7 and the length is p - po - 5.
                    // The slice therefore ends on the character just after the marker.
                    pk = checked(pk + 7);
                    hpred = RT.SubStr(hel, checked(po + 2), checked(pk - po - 2));
                }
            }
            // The Range/Save label comes from the global G_TXTPREXML_RANGE, not from pRange.
            Util.debugwrite(__Usual._NIL, "DEBUG_TLAČ", pOdkialVolane, "VytvorPouceniePreXML", "/" + (Global.Functions.G_TXTPREXML_RANGE ? "Range " : "Save ") + pnametxt + " Poučenie pre xml=" + hpred);

            return hpred;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { "pnametxt", "pOdkialVolane", "pRange" })]
        public static __Usual VytvorTxtPreXML(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual pnametxt = count >= 1 ? args[0] : __Usual._NIL;
            __Usual pOdkialVolane = count >= 2 ? args[1] : __Usual._NIL;
            __Usual pRange = count >= 3 ? args[2] : __Usual._NIL;
            string hel;
            string hpred;
            // Positions are kept as int here; At/At3 results are cast with checked conversions.
            int po, pk;

            hpred = "";
            if (RT.IsNil(pOdkialVolane))
                pOdkialVolane = "";
            if (!RT.IsNil(pRange) && (bool)pRange)
            {
                hel = (string)pnametxt;
                hel = RT.StrTran(hel, "\u0007", "");
            }
            else
            {
                hel = Core.MemoRead((string)pnametxt);
            }
            // Only the first "<<" ... ">>" pair is used. Trace: in "ab<<xyz>>", po = 3 and pk = 8,
            // so SubStr(hel, 5, 3) yields "xyz".
            po = checked((int)Core.At("<<", Core.Lower(hel)));
            if (po > 0)
            {
                pk = checked((int)Core.At3(">>", hel, (uint)po));
                // If no closing marker follows, nothing is appended, but the diagnostic call below
                // still runs.
                if (pk > 0)
                    hpred += RT.SubStr(hel, checked(po + 2), checked(pk - po - 2));
                // When either login code equals the shown value, the marker and both positions are
                // passed to OZT.
                if (Core.Lower(Global.Functions.SQL_KOD_LOGIN) == "welnozo" || Core.Lower(Global.Functions.SQL_KOD_Z_INI) == "welnozo")
                    Util.OZT("<<", Core.AllTrim(RT.Str(po)), Core.AllTrim(RT.Str(pk)));
            }
            // These replacements act only on text gathered from the "<<" block. The "[[" and "(("
            // blocks are appended afterwards and are left unchanged.
            hpred = RT.StrTran(hpred, "PayBySquare", "");
            hpred = RT.StrTran(hpred, "A. dan", "dan");
            hpred = RT.StrTran(hpred, "B. dan", "dan");
            hpred = RT.StrTran(hpred, "C. dan", "dan");
            hpred = RT.StrTran(hpred, "D. dan", "dan");
            Util.debugwrite(__Usual._NIL, "DEBUG_TLAČ", pOdkialVolane, " VytvorTxtPreXML " + (Global.Functions.G_TXTPREXML_RANGE ? "/Range " : "/Save "), pnametxt + " buf1 pre xml=" + hpred);
            // The second fragment comes from the first "[[" ... "]]" pair and is appended after
            // the first fragment with no separator.
            po = checked((int)Core.At("[[", Core.Lower(hel)));
            if (po > 0)
            {
                pk = checked((int)Core.At3("]]", hel, (uint)po));
                if (pk > 0)
                    hpred += RT.SubStr(hel, checked(po + 2), checked(pk - po - 2));
                if (Core.Lower(Global.Functions.SQL_KOD_LOGIN) == "welnozo" || Core.Lower(Global.Functions.SQL_KOD_Z_INI) == "welnozo")
                    Util.OZT("[[", Core.AllTrim(RT.Str(po)), Core.AllTrim(RT.Str(pk)));
            }
            // The third fragment comes from the first "((" ... "))" pair and uses the same start +
            // 2, length pk - po - 2 arithmetic.
            po = checked((int)Core.At("((", Core.Lower(hel)));
            if (po > 0)
            {
                pk = checked((int)Core.At3("))", hel, (uint)po));
                if (pk > 0)
                    hpred += RT.SubStr(hel, checked(po + 2), checked(pk - po - 2));
                if (Core.Lower(Global.Functions.SQL_KOD_LOGIN) == "welnozo" || Core.Lower(Global.Functions.SQL_KOD_Z_INI) == "welnozo")
                    Util.OZT("((", Core.AllTrim(RT.Str(po)), Core.AllTrim(RT.Str(pk)));
            }

            // With G_THINKPAD set, the combined result is also written to one of two fixed local
            // files, chosen by pRange.
            if (Global.Functions.G_THINKPAD)
            {
                if (!RT.IsNil(pRange) && (bool)pRange)
                    Core.MemoWrit("c:\\aaaa\\range_lbuf1.txt", hpred);
                else
                    Core.MemoWrit("c:\\aaaa\\save_lbuf1.txt", hpred);
            }

            return hpred;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { "pnametxt", "pOdkialVolane", "pRange" })]
        public static __Usual VytvorVecPreXML(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual pnametxt = count >= 1 ? args[0] : __Usual._NIL;
            __Usual pOdkialVolane = count >= 2 ? args[1] : __Usual._NIL;
            __Usual pRange = count >= 3 ? args[2] : __Usual._NIL;
            string hel;
            string hpred;
            uint po, pk;

            hpred = "";
            if (RT.IsNil(pOdkialVolane))
                pOdkialVolane = "";
            if (!RT.IsNil(pRange) && (bool)pRange)
            {
                hel = (string)pnametxt;
                hel = RT.StrTran(hel, "\u0007", "");
            }
            else
            {
                hel = Core.MemoRead((string)pnametxt);
            }
            // Trace: if "vec:" starts at 1, po becomes 5, the first character after the colon. The
            // end is the next "<<", found case-sensitively.
            po = Core.At("vec:", Core.Lower(hel));
            if (po != 0)
            {
                po = checked(po + 4);
                pk = Core.At3("<<", hel, po);
                // The length pk - po - 2 stops the slice two characters before "<<". Without an
                // opening "vec:" or a closing "<<", the result is empty.
                if (pk != 0)
                    hpred = RT.SubStr(hel, po, checked(pk - po - 2));
            }
            Util.debugwrite(__Usual._NIL, "DEBUG_TLAČ", pOdkialVolane, "VytvorVecPreXML", "/" + (Global.Functions.G_TXTPREXML_RANGE ? "Range " : "Save ") + pnametxt + " Vec pre xml=" + hpred);

            return hpred;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public static __Usual CreateZostavaUpvs(params __Usual[] args)
        {
            // vzetabka holds each DDL/DML statement sent to the shell. izz holds each SELECT, cp
            // the RC value and gj4 the last inserted column.
            string vzetabka = "";
            string izz = "";
            string cp = "";
            string gj4 = "";
            int x1, rodcis;
            // p1 collects the source table names, each suffixed with G_ROK, in the order they are
            // processed.
            __Array p1 = new __Array(new __Usual[0]);
            VO.SQLSelect oSel;
            __Usual oConnection = (__Usual)Global.Functions.oSpojenie1;
            __Usual oShell = (__Usual)Global.Functions.oShellOkno;

            RT.AAdd(p1, "verej" + Global.Functions.G_ROK);
            RT.AAdd(p1, "sub_pes" + Global.Functions.G_ROK);
            RT.AAdd(p1, "sub_autpred" + Global.Functions.G_ROK);
            RT.AAdd(p1, "sub_autnevyh" + Global.Functions.G_ROK);
            // Extra source tables are added depending on G_VERSION; any unlisted version gets one
            // extra table.
            if (Global.Functions.G_VERSION == "Staré Mesto")
            {
                RT.AAdd(p1, "rybarske" + Global.Functions.G_ROK);
                RT.AAdd(p1, "vjazd" + Global.Functions.G_ROK);
                RT.AAdd(p1, "vjazd4444" + Global.Functions.G_ROK);
                RT.AAdd(p1, "firmy" + Global.Functions.G_ROK);
                RT.AAdd(p1, "parkkarty" + Global.Functions.G_ROK);
                RT.AAdd(p1, "parkovanie" + Global.Functions.G_ROK);
                RT.AAdd(p1, "verej1" + Global.Functions.G_ROK);
                RT.AAdd(p1, "verej2" + Global.Functions.G_ROK);
            }
            else if (Global.Functions.G_VERSION == "Velrifen")
            {
                RT.AAdd(p1, "byt" + Global.Functions.G_ROK);
                RT.AAdd(p1, "stavby" + Global.Functions.G_ROK);
                RT.AAdd(p1, "pozemky" + Global.Functions.G_ROK);
            }
            else
            {
                RT.AAdd(p1, "rybarsky" + Global.Functions.G_ROK);
            }

            // Each FORMAT value stored for the current year adds another table name, trimmed and
            // suffixed with the year.
            izz = "select format from cispristup_opbk where a_rok='" + Global.Functions.G_ROK + "'";
            oSel = new VO.SQLSelect(izz, oConnection);
            oSel.Execute();
            // A failed SELECT stops the function before the target table is touched.
            if (!(bool)Util.ShowSelError_xide(false, false, (__Usual)oSel))
                return __Usual._NIL;
            // BoF and EoF both true means the result set is empty.
            if ((bool)oSel.BoF && (bool)oSel.EoF)
            {
                oSel.Close();
            }
            else
            {
                while (!(bool)oSel.EoF)
                {
                    RT.AAdd(p1, Core.AllTrim((string)oSel.FIELDGET(new __Symbol("FORMAT"))) + Global.Functions.G_ROK);
                    oSel.Skip();
                }
            }
            oSel.Close();

            // The drop result is not checked, so a missing table does not stop the rebuild.
            vzetabka = "drop table dbo.ZostavaUpvs";
            RT.Send(oShell, "StmtExec", vzetabka, false);
            vzetabka = "create table dbo.ZostavaUpvs(";
            vzetabka += "rodcis int,rodcis1 int,priezvisko char(150),format char(20),typ_ws char(3), id_upvs char(30),popis_ws char(150)";
            vzetabka += ",DatumPodania char(10),CasPodania char(8),DatumPrevzatia char(10),DatumNotifikacie char(10)";
            vzetabka += ",RC char(12)";
            vzetabka += ",id_edesk char(50)";
            vzetabka += ")";
            // A failed CREATE is rolled back and ends the function. A successful one is committed
            // before any inserts.
            if (!(bool)RT.Send(oShell, "StmtExec", vzetabka))
            {
                RT.Send(oShell, "Rollback");
                return __Usual._NIL;
            }
            RT.Send(oShell, "Commit");
            // x1 runs 1-based up to RT.Len(p1), so p1 is indexed with x1 - 1.
            for (x1 = 1; x1 <= RT.Len(p1); x1++)
            {
                izz = "select rodcis,priezvisko,typ_ws,id_upvs,popis_ws,DatumPodania,CasPodania,DatumPrevzatia,DatumNotifikacie";
                // For these three tables the second id comes from pov_rodcis, aliased to rodcis1
                // so the row can be read the same way as the rest.
                if (__Usual.__InexactEquals(p1[x1 - 1], "byt" + Global.Functions.G_ROK) || __Usual.__InexactEquals(p1[x1 - 1], "stavby" + Global.Functions.G_ROK) || __Usual.__InexactEquals(p1[x1 - 1], "pozemky" + Global.Functions.G_ROK))
                    izz += ",pov_rodcis as rodcis1";
                else
                    izz += ",rodcis1";
                izz = (string)(izz + ("  from " + p1[x1 - 1]));
                // Only rows with a non-empty typ_ws are copied.
                izz += " where len(typ_ws)>0";
                oSel = new VO.SQLSelect(izz, oConnection);
                oSel.Execute();
                // A table whose SELECT fails is logged with its query through OZT and skipped; the
                // remaining tables are still processed.
                if (!(bool)Util.ShowSelError_xide(false, false, (__Usual)oSel))
                {
                    Util.OZT(p1[x1 - 1], izz);
                    continue;
                }
                if ((bool)oSel.BoF && (bool)oSel.EoF)
                {
                    oSel.Close();
                }
                else
                {
                    while (!(bool)oSel.EoF)
                    {
                        rodcis = (int)oSel.FIELDGET(new __Symbol("RODCIS"));
                        // cp and gj4 are looked up per row in Evidpopl by rodcis. gj4 reads
                        // datum_podania for two versions and IdGovis otherwise, and it fills the
                        // id_edesk column.
                        cp = (string)Util.SelectValueString("Evidpopl", "RC", "rodcis=" + Core.AllTrim(RT.Str(rodcis)));
                        if (Global.Functions.G_VERSION == "Obsanor" || Global.Functions.G_VERSION == "Staré Mesto")
                            gj4 = (string)Util.SelectValueString("Evidpopl", "datum_podania", "rodcis=" + Core.AllTrim(RT.Str(rodcis)));
                        else
                            gj4 = (string)Util.SelectValueString("Evidpopl", "IdGovis", "rodcis=" + Core.AllTrim(RT.Str(rodcis)));
                        // Column order must match the CREATE TABLE: rodcis, rodcis1, priezvisko,
                        // format (the source table name), then the typ_ws, id_upvs, popis_ws and
                        // date fields, then RC and id_edesk.
                        vzetabka = "insert into dbo.ZostavaUpvs values (";
                        vzetabka += Core.AllTrim(RT.Str(rodcis));
                        vzetabka += "," + Core.AllTrim(RT.Str(oSel.FIELDGET(new __Symbol("RODCIS1"))));
                        vzetabka += ",'" + SqlText(Core.AllTrim((string)oSel.FIELDGET(new __Symbol("PRIEZVISKO")))) + "'";
                        vzetabka += ",'" + SqlText((string)p1[x1 - 1]) + "'";
                        vzetabka += ",'" + SqlText((string)oSel.FIELDGET(new __Symbol("TYP_WS"))) + "'";
                        vzetabka += ",'" + SqlText(Core.AllTrim((string)oSel.FIELDGET(new __Symbol("ID_UPVS")))) + "'";
                        vzetabka += ",'" + SqlText(Core.AllTrim((string)oSel.FIELDGET(new __Symbol("POPIS_WS")))) + "'";
                        vzetabka += ",'" + SqlText((string)oSel.FIELDGET(new __Symbol("DATUMPODANIA"))) + "'";
                        vzetabka += ",'" + SqlText(Core.AllTrim((string)oSel.FIELDGET(new __Symbol("CASPODANIA")))) + "'";
                        vzetabka += ",'" + SqlText((string)oSel.FIELDGET(new __Symbol("DATUMPREVZATIA"))) + "'";
                        vzetabka += ",'" + SqlText((string)oSel.FIELDGET(new __Symbol("DATUMNOTIFIKACIE"))) + "'";
                        vzetabka += ",'" + SqlText(Core.AllTrim(cp)) + "'";
                        vzetabka += ",'" + SqlText(Core.AllTrim(gj4)) + "'";
                        vzetabka += ")";
                        // Each insert is committed on its own. A failure rolls back only the
                        // current statement and returns, leaving earlier rows in place.
                        if (!(bool)RT.Send(oShell, "StmtExec", vzetabka))
                        {
                            RT.Send(oShell, "Rollback");
                            return __Usual._NIL;
                        }
                        RT.Send(oShell, "Commit");
                        oSel.Skip();
                    }
                    oSel.Close();
                }
            }
            return __Usual._NIL;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. a'b becomes
        /// a''b. Null is returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
