/*
 * Finds the taxpayer (rodcis in evidpopl) for an electronic-mailbox sender. It first matches the
 * sender against the stored sender column, which is datum_podania for the Obsanor and ElmeTia
 * versions and idgovis otherwise. If nothing matches, it tries the RČ/IČO that SenderNaRC derives
 * from the sender, and fills an empty stored sender with this one. It returns -1 on a query error,
 * 0 when no single taxpayer is found, and otherwise the rodcis, with any warning passed back
 * through the third argument.
 */
using System;
using XSharp;
using VO;
using static Global.Functions;
using static UTILDZN.Functions;
using Core = XSharp.Core.Functions;
using RT = XSharp.RT.Functions;

namespace Opbk
{
    public static partial class Functions
    {
        [XSharp.Internal.ClipperCallingConvention(new string[] { "pSender", "pIDpodania", "lstatus_hladaj" })]
        public static __Usual HladajEvidpoplSender(params __Usual[] args)
        {
            // A null or short argument array gives NIL for the missing parameters instead of an
            // index error.
            int nArgs = args == null ? 0 : args.Length;
            __Usual pSender = nArgs < 1 ? __Usual._NIL : args[0];
            // lstatus_hladaj keeps its incoming value unless an error or mismatch below overwrites
            // it.
            __Usual lstatus_hladaj = nArgs < 3 ? __Usual._NIL : args[2];
            string s;
            string xrc;
            string xedesk;
            string xSender;
            string xidgovis;
            SQLSelect oServer;
            int x1RODCIS;
            try
            {
                s = "";
                xrc = "";
                xedesk = "";
                xSender = "";
                xidgovis = "";
                x1RODCIS = 0;
                xSender = (string)pSender;
                // xedesk is the expected RČ/IČO; the literal "mailto" means none was found, which
                // skips both the fallback lookup and the RČ comparison.
                xedesk = (string)SenderNaRC(xSender);

                debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "HladajEvidpoplSender",
                    "Call from " + G_TLAC_MIESTO, "RC_evidpopl=" + xrc + "  RC_edesk=" + xedesk + " Sender:" + xSender + "  IdGovis=" + xidgovis);

                // Only these two versions leave out the e_skratka restriction added below.
                if (G_VERSION == "Obsanor" || G_VERSION == "ElmeTia") // hl.je,nodával IČO do DATUM-PODANIA,aby hľadanie zbytočne nekončilo
                {
                    // When "rcico" occurs in G_DAP_GDPR, rc is selected through the Crypt function
                    // of the GCryptZdroj database.
                    if (Core.At("rcico", G_DAP_GDPR) != 0) // je zapnutý príznak kryptovania  TAK =)
                        s = "select rodcis,[" + GCryptZdroj + "].[dbo].[Crypt](RTrim(rc),31) as rc from evidpopl where  RTrim(LTrim(datum_podania))='" + SqlQuote(xSender) + "'";
                    else
                        s = "select rodcis,rc from evidpopl where  RTrim(LTrim(datum_podania))='" + SqlQuote(xSender) + "'";
                }
                else
                {
                    if (Core.At("rcico", G_DAP_GDPR) != 0) // je zapnutý príznak kryptovania  TAK =)
                        s = "select rodcis,[" + GCryptZdroj + "].[dbo].[Crypt](RTrim(rc),31) as rc from evidpopl where  RTrim(LTrim(idgovis))='" + SqlQuote(xSender) + "'";
                    else
                        s = "select rodcis,rc from evidpopl where  RTrim(LTrim(idgovis))='" + SqlQuote(xSender) + "'";
                    // Restricts matches to taxpayers in the current year's e_skratka table for the
                    // active ks; for ks "02" with G_ROZDEL 3, " and rozdel=3" is also appended.
                    s += (string)(" and rodcis in (select rodcis from e_skratka" + G_ROK + " where ks='" + G_INDKS[0] + "'");
                    if (__Usual.__InexactEquals(G_INDKS[0], "02"))
                        s += " and rozdel=" + Core.AllTrim(RT.Str(G_ROZDEL));
                    s += ")";
                }
                oServer = (SQLSelect)__Usual.ToObject(SQLSel(s));
                oServer.Execute();
                // A non-NIL Status holds the error object; returning -1 keeps a failure distinct
                // from not found (0).
                if (oServer.Status != __Usual._NIL)
                {
                    OZT("ERROR", RT.IVarGet(__Usual.ToObject(oServer.Status), "Description"));
                    lstatus_hladaj = "ERROR HladajEvidpoplSender ";
                    return -1;
                }
                // BoF and EoF together mean an empty result, so the derived RČ/IČO is tried next.
                if ((bool)oServer.BoF && (bool)oServer.EoF)
                {
                    if (xedesk == "mailto")
                        return x1RODCIS;
                    // This lookup also returns both sender columns, so the stored sender can be
                    // checked.
                    if (Core.At("rcico", G_DAP_GDPR) != 0) // je zapnutý príznak kryptovania  TAK =)
                        s = "select rodcis,idgovis,datum_podania,[" + GCryptZdroj + "].[dbo].[Crypt](RTrim(rc),31) as rc from evidpopl where  rc='" + SqlQuote(xedesk) + "'";
                    else
                        s = "select rodcis,idgovis,datum_podania,rc from evidpopl where  rc='" + SqlQuote(xedesk) + "'";
                    oServer = (SQLSelect)__Usual.ToObject(SQLSel(s));
                    oServer.Execute();
                    if (oServer.Status != __Usual._NIL)
                    {
                        OZT("ERROR", RT.IVarGet(__Usual.ToObject(oServer.Status), "Description"));
                        lstatus_hladaj = "ERROR HladajEvidpoplSender ";
                        return -1;
                    }
                    if ((bool)oServer.BoF && (bool)oServer.EoF)
                        return 0;
                    x1RODCIS = (int)oServer.FIELDGET(AddressColumns._rodcis);
                    if (G_VERSION == "Obsanor" || G_VERSION == "ElmeTia")
                        xidgovis = (string)oServer.FIELDGET(AddressColumns._datum_podania);
                    else
                        xidgovis = (string)oServer.FIELDGET(AddressColumns._idgovis);

                    oServer.Close();

                    // With no sender stored, this one is written to the row (sender X and rodcis
                    // 125 set idgovis='X' where rodcis=125), so the next call matches in the first
                    // query.
                    if (RT.Empty(xidgovis)) // online alebo store
                    {
                        if (G_VERSION == "Obsanor" || G_VERSION == "ElmeTia")
                            UpdateTable("evidpopl", "datum_podania='" + SqlQuote(xSender) + "'", "rodcis=" + Core.AllTrim(RT.Str(x1RODCIS)), true);
                        else
                            UpdateTable("evidpopl", "idgovis='" + SqlQuote(xSender) + "'", "rodcis=" + Core.AllTrim(RT.Str(x1RODCIS)), true);
                        return x1RODCIS;
                    }
                    // A different sender is already stored; the rodcis is still returned, but with
                    // a warning.
                    if (xidgovis != xSender)
                        lstatus_hladaj = "Adresa Edesk v Evidpopl\r\n sa nerovná adrese odosielateľa";
                    return x1RODCIS;
                }
                // An ambiguous sender is reported and gives 0 rather than picking one taxpayer.
                if (oServer.RecCount > 1)
                {
                    OZT("Upozornenie-zatiaľ,neskoršie zoznam", "V evidencii poplatníkov existuje viac adries elektronickej schránky :" + xSender + " (" + Core.AllTrim(RT.Str(oServer.RecCount)) + " krát)");
                    return 0;
                }

                x1RODCIS = (int)oServer.FIELDGET(AddressColumns._rodcis);
                if (xedesk == "mailto") // nájdený sender ale v tele nie je očakávané RC alebo IČO
                    return x1RODCIS;

                // Trimming keeps padding from causing a false mismatch.
                xrc = Core.AllTrim((string)oServer.FIELDGET(AddressColumns._rc));
                oServer.Close();
                // A differing RČ/IČO only sets a warning; the found rodcis is returned either way.
                if (xrc != xedesk)
                {
                    lstatus_hladaj = "RČ/IČO:" + xrc + " Evidpopl\r\n sa nerovná RČ/IČO:" + xedesk + " odosielateľa";
                    return x1RODCIS;
                }
                return x1RODCIS;
            }
            finally
            {
                // This runs on every return; writing back only when a third argument exists avoids
                // indexing past a shorter array.
                if (nArgs >= 3)
                    args[2] = lstatus_hladaj;
            }
        }

        private static string SqlQuote(string value)
        {
            // Doubles single quotes so the value fits inside a SQL string literal, e.g. O'Neil
            // becomes O''Neil; null is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
