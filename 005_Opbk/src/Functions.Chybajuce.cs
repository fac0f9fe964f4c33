using System.Linq;
using XSharp;
using VO;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static Global.Functions;

namespace Opbk
{
    public static partial class Functions
    {
        /// <summary>
        /// The RB_TEAM variant of NaplnauData1Upvs, which InfoUPVSInit calls when G_RB_TEAM is set:
        /// auData1 gets the same rows (and statuses N, B, E, X), from the messages that the RB_TEAM
        /// portal (IRSP2 when G_IRSP2, else tucs) lists for the types of G_TYP_WS, each with the
        /// header Napln_aHeader_RB_TEAM reads. Returns true; the list stays empty in test mode
        /// (G_IR_Work off).
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public static __Usual NaplnauData1Upvs_RB_TEAM(params __Usual[] x)
        {
            auData1 = new __Array();
            if (!G_IR_Work) return true;
            var oWait = new HodinyOkno(oShellOkno);
            oWait.info("Hľadanie podaní ÚPVS", "Čakaj");
            __Array aTyp = (__Array)Napln_aKod();
            foreach (string cTyp in G_TYP_WS.SelectMany(u => ((string)u).Split(';')).Select(c => AllTrim(c)).Where(c => c.Length > 0))
            {
                // The same division filter as NaplnauData1Upvs (G_ROZDEL 0 keeps every type).
                if (G_ROZDEL != 0 && (cTyp == "024" ? G_ROZDEL != 2 : cTyp == "016" || cTyp == "036" ? G_ROZDEL != 31 : cTyp == "014" ? G_ROZDEL != 24 : cTyp == "015" && G_ROZDEL != 23))
                    continue;
                __Array aID = (__Array)(G_IRSP2 ? EmailDLL.Functions.WS_R1_IRSP2(cTyp) : EmailDLL.Functions.WS_R1_RB_TEAM(cTyp));
                foreach (__Usual lID in aID ?? new __Array())
                {
                    if (!(bool)Napln_aHeader_RB_TEAM(lID, cTyp)) continue;
                    string cKs = Len(G_FORMAT) == 1 ? (string)G_INDKS[0] : (string)PrevodTypNaKS(cTyp);
                    string cTabulka = Len(G_FORMAT) == 1 ? (string)G_FORMAT[0] : Upper((string)PrevodTypNaFormat(cTyp)) + G_ROK;
                    if (__StringEquals(cTabulka, "PES") || __StringEquals(cTabulka, "AUTNEVYH") || __StringEquals(cTabulka, "AUTPRED")) cTabulka = "sub_" + cTabulka;
                    string cReferent = Lower((string)aHeader[3][1]);
                    __Usual[] aSender = { aHeader[6][1], lID, "" };
                    int nRodcis = (int)HladajEvidpoplSender(aSender);
                    string cStav = "N", cText = "Nové podanie";
                    if (Empty(cReferent) || AScan(aTyp, cReferent) == 0) { cStav = "B"; cText = "Nesprávny referent"; }
                    if ((cTyp == "024" ? new[] { G_DBBYT, G_DBSTAVBY, G_DBPOZEMKY } : new[] { cTabulka }).Any(t => MaPodanie(t, (string)lID))) { cStav = "E"; cText = "Podanie už existuje"; }
                    if (!Empty(aSender[2])) { cStav = "X"; cText = (string)aSender[2]; }
                    AAdd(auData1, new __Array(new __Usual[] { Len(auData1) + 1, lID, nRodcis, UTILDZN.Functions.PopisSluzby(cTyp), aHeader[6][1], cText, cTyp, cKs, cReferent, cStav, aHeader[0][1] }));
                }
            }
            oWait.EndDialog();
            return true;
        }

        /// <summary>Whether a filing (id_upvs) is already in the table.</summary>
        private static bool MaPodanie(string cTabulka, string cID)
        {
            var oSel = new SQLSelect("select count(*) from " + cTabulka + " where ltrim(rtrim(id_upvs))=?", oSpojenie1);
            oSel.Execute(cID);
            return (int)oSel.FIELDGET(1) > 0;
        }

        /// <summary>
        /// Empties the form arrays that a filing's form fills and InsEvidPopl reads: {name, value}
        /// rows, as many as InsEvidPopl reads of each; the attachments' list is emptied too.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public static __Usual NulujGlobalArray(params __Usual[] x)
        {
            aUserValues = Prazdne(22);
            aUserAdresa = Prazdne(6);
            aUserPrechAdresa = Prazdne(6);
            aUserFaktAdresa = Prazdne(7);
            aContactValues = Prazdne(5);
            aBankaValues = Prazdne(3);
            aZastupcaValues = Prazdne(10);
            aPrilohy = new __Array();
            return __Usual._NIL;
        }

        private static __Array Prazdne(int n) => new __Array(Enumerable.Range(0, n).Select(i => (__Usual)new __Array(new __Usual[] { "", "" })));
    }

    /// <summary>The names (VO symbols) of the tax tables' and the taxpayer register's columns that the intake reads.</summary>
    internal static class AddressColumns
    {
        internal static readonly __Symbol _rodcis = new __Symbol("RODCIS");
        internal static readonly __Symbol _pov_rodcis = new __Symbol("POV_RODCIS");
        internal static readonly __Symbol _rodcis1 = new __Symbol("RODCIS1");
        internal static readonly __Symbol _id_upvs = new __Symbol("ID_UPVS");
        internal static readonly __Symbol _priezvisko = new __Symbol("PRIEZVISKO");
        internal static readonly __Symbol _typ_ws = new __Symbol("TYP_WS");
        internal static readonly __Symbol _popis_ws = new __Symbol("POPIS_WS");
        internal static readonly __Symbol _ks = new __Symbol("KS");
        internal static readonly __Symbol _rc = new __Symbol("RC");
        internal static readonly __Symbol _idgovis = new __Symbol("IDGOVIS");
        internal static readonly __Symbol _datum_podania = new __Symbol("DATUM_PODANIA");
    }
}
