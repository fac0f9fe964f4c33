/*
 * Decides whether to show the window that lists ÚPVS submissions, then opens or refreshes it.
 * After a series of configuration and login gates, it fills the global auData1 list (through the
 * RB_TEAM variant when G_RB_TEAM is set) and then auData2. The window appears only when at least
 * one of the two lists has rows. The window object is kept in the global oInfoUPVS, so it is
 * created once and later calls only rebuild its two browsers. The optional first argument marks a
 * button press, and the second is written back into the caller's array on exit.
 */
using XSharp;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using VO;
using Global;
using static Global.Functions;
using Opbk;
using static Opbk.Functions;
using Obrazovky1024;
using static UTILDZN.Functions;
#pragma warning disable RECS0165
namespace Opbk
{
    public static partial class Functions
    {
        public static XSharp.__Usual InfoUPVSInit(params XSharp.__Usual[] x)
        {
            // Arguments arrive as an untyped params array, and missing trailing ones read as NIL.
            // A call with no arguments therefore behaves like an automatic refresh, not a button
            // press.
            int nPCount = x == null ? 0 : x.Length;
            XSharp.__Usual pBtn = nPCount < 1 ? __Usual._NIL : x[0];
            XSharp.__Usual pBezDebugWrite_1 = nPCount < 2 ? __Usual._NIL : x[1];
            bool lZIST_FORMAT, lZIST_FORMATPRED;
            try
            {
                if (Empty(Global.Functions.G_OPBK)) { return __Usual._NIL; }
                if (!(Val(Global.Functions.G_ROK) >= 2021)) { return __Usual._NIL; }
                // Outside Bratislava, only the Senec, Sekule and Cífer versions get through. Cífer
                // also needs the admin01 login, compared in lower case, so a login typed as
                // ADMIN01 passes too.
                if(!(Global.Functions.G_Bratislava)) { if(!(Global.Functions.G_VERSION=="Senec")) { if(!(Global.Functions.G_VERSION=="Sekule")) { if(!(Global.Functions.G_VERSION=="Cífer")) { return __Usual._NIL; } else {if(!(Lower(SQL_KOD_LOGIN)=="admin01")) { return __Usual._NIL; }}}}}
                if(Global.Functions.G_OPBK_NEZOBRAZOVAT) { return __Usual._NIL; }
                if(pBezDebugWrite_1.IsNil) { pBezDebugWrite_1=false; }
                // In read-only mode the list is still offered to the admin01 login or to the opbk
                // code, and everyone else stops here.
                if (Global.Functions.G_IbaCitanie)
                {
                    if (Lower(SQL_KOD_LOGIN) == "admin01" || Lower(CCODE) == "opbk")
                    {
                    }
                    else
                    {
                        return __Usual._NIL;
                    }
                }
                if (pBezDebugWrite_1)
                {
                    debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "InfoUPVSInit", !pBtn.IsNil ? "Tlačítko ÚPVS-zoznam neprevzatých a prevzatých podaní" : "OpenEvidOkno alebo refresh zoznamu neprevzatých a prevzatých podaní");
                }
                else
                {
                    debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "InfoUPVSInit", !pBtn.IsNil ? "Tlačítko ÚPVS-zoznam neprevzatých a prevzatých podaní" : "OpenEvidOkno alebo refresh zoznamu neprevzatých a prevzatých podaní");
                }
                lZIST_FORMAT = false;
                lZIST_FORMATPRED = false;
                // G_TLAC_MIESTO is set before each fill so that the called routines can log where
                // they were invoked from.
                G_TLAC_MIESTO = "InfoUPVSInit";
                if (Global.Functions.G_RB_TEAM)
                {
                    // A failed fill is reported through OZT and the call ends, so the window is
                    // never opened with only one list filled.
                    if (!NaplnauData1Upvs_RB_TEAM())
                    {
                        OZT("InfoUPVSInit", "Chyba v NaplnauData1_RB_TEAM");
                        return __Usual._NIL;
                    }
                }
                else
                {
                    if (!NaplnauData1Upvs())
                    {
                        OZT("InfoUPVSInit", "Chyba v NaplnauData1");
                        return __Usual._NIL;
                    }
                }
                if (Len(Global.Functions.auData1) != 0)
                {
                    lZIST_FORMAT = true;
                }
                G_TLAC_MIESTO = "InfoUPVSInit";
                if (!NaplnauData2Upvs())
                {
                    OZT("InfoUPVSInit", "Chyba v NaplnauData2");
                    return __Usual._NIL;
                }
                if (Len(Global.Functions.auData2) != 0)
                {
                    lZIST_FORMATPRED = true;
                }
                if (lZIST_FORMAT || lZIST_FORMATPRED)
                {
                    if (Global.Functions.oInfoUPVS == null)
                    {
                        // The window is created only when oInfoUPVS is null, so it opens once at
                        // (30,30). Later calls reuse it and only rebuild both browsers from the
                        // fresh lists.
                        Global.Functions.oInfoUPVS = new InfoUPVS(Global.Functions.oShellOkno, (object)null);
                        IVarPut(Global.Functions.oInfoUPVS, "Origin", new VO.Point(30, 30));
                        Send(Global.Functions.oInfoUPVS, "show");
                    }
                    Send(Global.Functions.oInfoUPVS, "ZadefinujbBrowser1");

                    Send(Global.Functions.oInfoUPVS, "ZadefinujbBrowser2");
                }
                else
                {
                    // The empty-list notice is shown only for a button press whose first argument
                    // is true, so automatic refreshes stay silent.
                    if (!pBtn.IsNil && pBtn)
                    {
                        OZT("Oznam", "Žiadne podanie cez ÚPVS ani žiadne nespracované podanie");
                    }
                }
            }
            finally
            {
                // The finally block copies the defaulted flag back into x[1], so a caller that
                // passed NIL as the second argument sees false afterwards. This runs on every
                // exit, including the early returns.
                if (nPCount >= 2)
                {
                    x[1] = pBezDebugWrite_1;
                }
            }
            return __Usual._NIL;
        }
    }
}
