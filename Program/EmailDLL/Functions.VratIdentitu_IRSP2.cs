/*
 * Looks up a person's or organisation's eDesk address and delivery status through a late-bound OLE
 * automation library and returns it as a 2x2 array. The array's rows pair "URI" with the address
 * and "EdeskDeliveryLimited" with "Ano"/"Nie", or with "XXX" when the input is blank, the lookup
 * fails or no choice is made. Both methods build a client with the global HTTP setting, set
 * credentials read from the paramsam table, query the eDesk list and, when several matches come
 * back, let the user pick one in a ZoznameDesk window. VratIdentitu_ZENMENEX forwards to
 * VratIdentitu_IRSP2 when G_IRSP2 is set and otherwise runs the same steps against the TUCS class.
 */
using System;
using XSharp;
using static XSharp.RT.Functions;

namespace EmailDLL
{
    /// <summary>
    /// The Functions class.
    /// </summary>
    public static partial class Functions
    {
        /// <summary>
        /// Looks up the eDesk URI and delivery status through the IRSP2 library.
        /// </summary>
        /// <param name="args">eDeskID, givenName, familyName, personalID, corporateBodyID, prodcis, pOpakTlac.</param>
        /// <returns>The __Usual value.</returns>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "eDeskID", "givenName", "familyName", "personalID", "corporateBodyID", "prodcis", "pOpakTlac" })]
        public static __Usual VratIdentitu_IRSP2(params __Usual[] args)
        {
            // A null or short args array is allowed; every missing position becomes NIL, which
            // Empty() treats as blank below. Only the first five arguments are read here.
            int argCount = args == null ? 0 : args.Length;
            __Usual eDeskID = argCount > 0 ? args[0] : __Usual._NIL;
            __Usual givenName = argCount > 1 ? args[1] : __Usual._NIL;
            __Usual familyName = argCount > 2 ? args[2] : __Usual._NIL;
            __Usual personalID = argCount > 3 ? args[3] : __Usual._NIL;
            __Usual corporateBodyID = argCount > 4 ? args[4] : __Usual._NIL;

            object oIRSP;
            object oIdentity;
            object oKlient;
            __Array aEdesk;
            __Array aZoznam;
            int nPocet;
            int nj;
            __Array aUdaje;
            object oItem;
            Boolean lFo;
            String m6ReturnValue=String.Empty;
            // Column 0 holds fixed keys and column 1 the values, so callers read aEdesk[0,1] for
            // the address and aEdesk[1,1] for the status.
            aEdesk = ArrayNew(2, 2);
            aEdesk[0, 0] = "URI";
            aEdesk[0, 1] = String.Empty;
            aEdesk[1, 0] = "EdeskDeliveryLimited";
            aEdesk[1, 1] = String.Empty;
            aZoznam = new __Array(new __Usual[0]);
            // lFo is true when personalID is empty, and that selects the "PO" code in the query; a
            // filled personalID selects "FO".
            lFo = Empty(personalID);

            // Properties and methods of this object are reached by name only, through IVarGet,
            // IVarPut and Send.
            oIRSP = new OleAutoObject("vs2012lib.Fenrevia.IRSP.IRSP2");
            // With nothing to search by, the method returns at once with an empty address and
            // "XXX" status.
            if (Empty(eDeskID) && Empty(givenName) && Empty(familyName) && Empty(personalID) && Empty(corporateBodyID)) {
                UTILDZN.Functions.OZT("Upozornenie", "Nemalo by nastať - prázdne meno aj IČO - nie je možné zistiť URI pre IČO/RČ");
                aEdesk[1, 1] = "XXX";
                return aEdesk;
            }
            // When fInit is false, the else branch only reports the error, and the values set at
            // the start stay in the array.
            if ((bool)IVarGet(oIRSP, "fInit")) {
                // A non-zero ErrorCode from client creation only shows a message; the credential
                // and query calls still run.
                oKlient = __Usual.ToObject(Send(new __Usual(oIRSP), "VytvorKlienta", Global.Functions.GHttp_OPBK));
                if (IVarGet(oKlient, "ErrorCode") != 0) {
                    UTILDZN.Functions.OZT("VytvorKlienta", IVarGet(oKlient, "ErrorMessage"));
                }
                // User name and password come from the paramsam table in the database named by
                // SQL_UCTZDROJ (kod IRSP_DAP_MENO and IRSP_DAP_HESLO), trimmed, and are set before
                // the query.
                Send(new __Usual(oIRSP), "NastavPrihlasovacieudaje",
                    XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(String.Format("{0}.dbo.paramsam", Global.Functions.SQL_UCTZDROJ), "HODNOTA", "kod='IRSP_DAP_MENO'")),
                    XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(String.Format("{0}.dbo.paramsam", Global.Functions.SQL_UCTZDROJ), "HODNOTA", "kod='IRSP_DAP_HESLO'")));
                m6ReturnValue=String.Empty;
                if (lFo) {
                    // Library builds dated before the cut-off take the shorter argument list;
                    // newer ones expect an extra empty string right after personalID, so givenName
                    // moves from the fifth to the sixth argument.
                    if (Global.Functions.GDatumVS2012lib < CToD("14.09.2022")) {
                        oIdentity = __Usual.ToObject(Send(new __Usual(oIRSP), "VratZoznamEDesk", "PO", eDeskID, "", personalID, givenName, familyName, corporateBodyID,
                                             m6ReturnValue));
                    } else {
                        oIdentity = __Usual.ToObject(Send(new __Usual(oIRSP), "VratZoznamEDesk", "PO", eDeskID, "", personalID, "", givenName, familyName, corporateBodyID,
                                             m6ReturnValue));
                    }
                } else {
                    if (Global.Functions.GDatumVS2012lib < CToD("14.09.2022")) {
                        oIdentity = __Usual.ToObject(Send(new __Usual(oIRSP), "VratZoznamEDesk", "FO", eDeskID, "", personalID, givenName, familyName, corporateBodyID,
                                             m6ReturnValue));
                    } else {
                        oIdentity = __Usual.ToObject(Send(new __Usual(oIRSP), "VratZoznamEDesk", "FO", eDeskID, "", personalID, "", givenName, familyName, corporateBodyID,
                                             m6ReturnValue));
                    }
                }
                // A query error is logged through OztWrite with the personalID/corporateBodyID
                // pair as its key and the library's message, then the failure pair is returned.
                if (IVarGet(oIdentity, "ErrorCode") != 0) {
                    UTILDZN.Functions.OztWrite(3, "OZT_GETIDENTITY", IVarGet((object)Global.Functions.oEvidOkno, "CheckBox2"), personalID + "/" + corporateBodyID, IVarGet(oIdentity, "ErrorMessage"));
                    aEdesk[0, 1] = String.Empty;
                    aEdesk[1, 1] = "XXX";
                    return aEdesk;
                }
                // Zero matches give the same failure pair as an error.
                nPocet = (int)Send(IVarGet(oIdentity, "result"), "Count");
                if (nPocet == 0) {
                    aEdesk[0, 1] = String.Empty;
                    aEdesk[1, 1] = "XXX";
                    return aEdesk;
                }
                // Each match adds a row of name, URI and "Áno"/"Nie" (EdeskStatusField equal to 3)
                // to aZoznam for the picker. It also overwrites aEdesk, so one match leaves that
                // match in the result, and several leave the last one until the picker replaces
                // it.
                for (nj = 0; nj <= nPocet - 1; nj++) {
                    oItem = __Usual.ToObject(Send(IVarGet(oIdentity, "result"), "Get", nj));
                    aUdaje = new __Array(new __Usual[] {
                        IVarGet(__Usual.ToObject(IVarGet(oItem, "GeneralDataField")), "FormattedNameField"),
                        IVarGet(__Usual.ToObject(IVarGet(oItem, "GeneralDataField")), "URIFIELD"),
                        IVarGet(__Usual.ToObject(IVarGet(oItem, "UPVSAttributesField")), "EdeskStatusField") == 3 ? "Áno" : "Nie" });
                    AAdd(aZoznam, aUdaje);
                    aEdesk[0, 1] = IVarGet(__Usual.ToObject(IVarGet(oItem, "GeneralDataField")), "URIFIELD");
                    // The result uses the unaccented "Ano", while the picker rows use "Áno".
                    aEdesk[1, 1] = IVarGet(__Usual.ToObject(IVarGet(oItem, "UPVSAttributesField")), "EdeskStatusField") == 3 ? "Ano" : "Nie";
                }
                // The picker is owned by oShellOkno, filled from aZoznam and placed at 5,20.
                // E_eDesk and E_Status are read as soon as show returns.
                if (nPocet > 1) {
                    oIdentity = new ZoznameDesk(new __Usual((object)Global.Functions.oShellOkno), "eDesk");
                    Send(new __Usual(oIdentity), "PridajListBoxyZoznamOkno", aZoznam);
                    IVarPut(oIdentity, "Origin", new __Usual((object)new VO.Point(5, 20)));
                    Send(new __Usual(oIdentity), "show");
                    // An empty selection drops the last-match values the loop left in aEdesk and
                    // returns the failure pair.
                    if (Empty(IVarGet(oIdentity, "E_eDesk"))) {
                        aEdesk[0, 1] = String.Empty;
                        aEdesk[1, 1] = "XXX";
                        return aEdesk;
                    }
                    aEdesk[0, 1] = IVarGet(oIdentity, "E_eDesk");
                    aEdesk[1, 1] = IVarGet(oIdentity, "E_Status");
                    // A status picked from the list arrives as "Áno". The lower-case compare turns
                    // it into "Ano", so the caller gets the same spelling as on the single-match
                    // path, and "Nie" passes unchanged.
                    if (XSharp.Core.Functions.Lower((string)aEdesk[1, 1]) == "áno") {
                        aEdesk[1, 1] = "Ano";
                    }
                }
            } else {
                // Only a message is shown here; unlike the query failures, this path does not set
                // "XXX".
                UTILDZN.Functions.OZT("Chyba ", "Chyba IRSP:finit - oIRSP := OLEAutoObject{vs2012lib.Fenrevia.TUCS.TUCS");
                if (IsNil(aEdesk[0, 1])) {
                    aEdesk[0, 1] = String.Empty;
                    aEdesk[1, 1] = "XXX";
                }
                if (IsNil(aEdesk[1, 1])) {
                    aEdesk[1, 1] = "XXX";
                }
            }

            // On success aEdesk[0,1] holds the URI and aEdesk[1,1] holds "Ano" or "Nie".
            return aEdesk;
        }

        /// <summary>
        /// Looks up the eDesk URI and delivery status through the IRSP2 or the TUCS library.
        /// </summary>
        /// <param name="args">eDeskID, givenName, familyName, personalID, corporateBodyID, prodcis, pOpakTlac.</param>
        /// <returns>The __Usual value.</returns>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "eDeskID", "givenName", "familyName", "personalID", "corporateBodyID", "prodcis", "pOpakTlac" })]
        public static __Usual VratIdentitu_ZENMENEX(params __Usual[] args)
        {
            // All seven arguments are read, but prodcis and pOpakTlac are only passed on to
            // VratIdentitu_IRSP2.
            int argCount = args == null ? 0 : args.Length;
            __Usual eDeskID = argCount > 0 ? args[0] : __Usual._NIL;
            __Usual givenName = argCount > 1 ? args[1] : __Usual._NIL;
            __Usual familyName = argCount > 2 ? args[2] : __Usual._NIL;
            __Usual personalID = argCount > 3 ? args[3] : __Usual._NIL;
            __Usual corporateBodyID = argCount > 4 ? args[4] : __Usual._NIL;
            __Usual prodcis = argCount > 5 ? args[5] : __Usual._NIL;
            __Usual pOpakTlac = argCount > 6 ? args[6] : __Usual._NIL;

            object oIRSP;
            object oIdentity;
            __Array aEdesk;
            __Array aZoznam;
            int nPocet;
            int nj;
            __Array aUdaje;
            object oItem;
            Boolean lFo;
            String m6ReturnValue=String.Empty;

            // The global G_IRSP2 flag sends the whole call to VratIdentitu_IRSP2, and its result
            // is cast back to __Array unchanged.
            if (Global.Functions.G_IRSP2) {
                aEdesk = (__Array)VratIdentitu_IRSP2(eDeskID, givenName, familyName, personalID, corporateBodyID, prodcis, pOpakTlac);
                return aEdesk;
            }
            // This builds the same key/value layout and blank-input rule as VratIdentitu_IRSP2, so
            // callers handle both paths alike.
            aEdesk = ArrayNew(2, 2);
            aEdesk[0, 0] = "URI";
            aEdesk[0, 1] = String.Empty;
            aEdesk[1, 0] = "EdeskDeliveryLimited";
            aEdesk[1, 1] = String.Empty;
            aZoznam = new __Array(new __Usual[0]);
            lFo = Empty(personalID);

            // The TUCS class is driven through the same member names as IRSP2: fInit,
            // VytvorKlienta, NastavPrihlasovacieudaje and VratZoznamEDesk.
            oIRSP = new OleAutoObject("vs2012lib.Fenrevia.TUCS.TUCS");
            if (Empty(eDeskID) && Empty(givenName) && Empty(familyName) && Empty(personalID) && Empty(corporateBodyID)) {
                UTILDZN.Functions.OZT("Upozornenie", "Nemalo by nastať - prázdne meno aj IČO - nie je možné zistiť URI pre IČO/RČ");
                aEdesk[1, 1] = "XXX";
                return aEdesk;
            }
            if ((bool)IVarGet(oIRSP, "fInit")) {
                // The client object returned here is not kept, so no ErrorCode check follows,
                // unlike the IRSP2 path.
                Send(new __Usual(oIRSP), "VytvorKlienta", Global.Functions.GHttp_OPBK);
                Send(new __Usual(oIRSP), "NastavPrihlasovacieudaje",
                    XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(String.Format("{0}.dbo.paramsam", Global.Functions.SQL_UCTZDROJ), "HODNOTA", "kod='IRSP_DAP_MENO'")),
                    XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(String.Format("{0}.dbo.paramsam", Global.Functions.SQL_UCTZDROJ), "HODNOTA", "kod='IRSP_DAP_HESLO'")));
                m6ReturnValue=String.Empty;
                // The PO/FO choice and the two argument layouts match VratIdentitu_IRSP2, keyed on
                // lFo and GDatumVS2012lib.
                if (lFo) {
                    if (Global.Functions.GDatumVS2012lib < CToD("14.09.2022")) {
                        oIdentity = __Usual.ToObject(Send(new __Usual(oIRSP), "VratZoznamEDesk", "PO", eDeskID, "", personalID, givenName, familyName, corporateBodyID,
                                             m6ReturnValue));
                    } else {
                        oIdentity = __Usual.ToObject(Send(new __Usual(oIRSP), "VratZoznamEDesk", "PO", eDeskID, "", personalID, "", givenName, familyName, corporateBodyID,
                                             m6ReturnValue));
                    }
                } else {
                    if (Global.Functions.GDatumVS2012lib < CToD("14.09.2022")) {
                        oIdentity = __Usual.ToObject(Send(new __Usual(oIRSP), "VratZoznamEDesk", "FO", eDeskID, "", personalID, givenName, familyName, corporateBodyID,
                                             m6ReturnValue));
                    } else {
                        oIdentity = __Usual.ToObject(Send(new __Usual(oIRSP), "VratZoznamEDesk", "FO", eDeskID, "", personalID, "", givenName, familyName, corporateBodyID,
                                             m6ReturnValue));
                    }
                }
                // A query error returns the failure pair with nothing logged.
                if (IVarGet(oIdentity, "ErrorCode") != 0) {
                    aEdesk[0, 1] = String.Empty;
                    aEdesk[1, 1] = "XXX";
                    return aEdesk;
                }

                // As in the IRSP2 path, a match count of zero ends the lookup with an empty URI
                // and "XXX".
                nPocet = (int)Send(IVarGet(oIdentity, "result"), "Count");
                if (nPocet == 0) {
                    aEdesk[0, 1] = String.Empty;
                    aEdesk[1, 1] = "XXX";
                    return aEdesk;
                }
                // Rows for the picker use "Áno" and the result uses "Ano"; the last match stays in
                // aEdesk if there is no picker.
                for (nj = 0; nj <= nPocet - 1; nj++) {
                    oItem = __Usual.ToObject(Send(IVarGet(oIdentity, "result"), "Get", nj));
                    aUdaje = new __Array(new __Usual[] {
                        IVarGet(__Usual.ToObject(IVarGet(oItem, "GeneralDataField")), "FormattedNameField"),
                        IVarGet(__Usual.ToObject(IVarGet(oItem, "GeneralDataField")), "URIFIELD"),
                        IVarGet(__Usual.ToObject(IVarGet(oItem, "UPVSAttributesField")), "EdeskStatusField") == 3 ? "Áno" : "Nie" });

                    AAdd(aZoznam, aUdaje);
                    aEdesk[0, 1] = IVarGet(__Usual.ToObject(IVarGet(oItem, "GeneralDataField")), "URIFIELD");
                    aEdesk[1, 1] = IVarGet(__Usual.ToObject(IVarGet(oItem, "UPVSAttributesField")), "EdeskStatusField") == 3 ? "Ano" : "Nie";
                }

                // With two or more matches the user's choice replaces the last-match values; an
                // empty choice returns the failure pair.
                if (nPocet > 1) {
                    oIdentity = new ZoznameDesk(new __Usual((object)Global.Functions.oShellOkno), "eDesk");
                    Send(new __Usual(oIdentity), "PridajListBoxyZoznamOkno", aZoznam);
                    IVarPut(oIdentity, "Origin", new __Usual((object)new VO.Point(5, 20)));
                    Send(new __Usual(oIdentity), "show");
                    if (Empty(IVarGet(oIdentity, "E_eDesk"))) {
                        aEdesk[0, 1] = String.Empty;
                        aEdesk[1, 1] = "XXX";
                        return aEdesk;
                    }
                    aEdesk[0, 1] = IVarGet(oIdentity, "E_eDesk");
                    aEdesk[1, 1] = IVarGet(oIdentity, "E_Status");
                    // This maps the accented list value to "Ano" so both result paths spell the
                    // status the same way.
                    if (XSharp.Core.Functions.Lower((string)aEdesk[1, 1]) == "áno") {
                        aEdesk[1, 1] = "Ano";
                    }
                }
            } else {
                // The initialization failure is reported by message only, and the initial values
                // are returned.
                UTILDZN.Functions.OZT("Chyba ", "Chyba IRSP:finit - oIRSP := OLEAutoObject{vs2012lib.Fenrevia.TUCS.TUCS");
                if (IsNil(aEdesk[0, 1])) {
                    aEdesk[0, 1] = String.Empty;
                    aEdesk[1, 1] = "XXX";
                }
                if (IsNil(aEdesk[1, 1])) {
                    aEdesk[1, 1] = "XXX";
                }
            }
            // The array has the same shape on every path, so callers can always index [0,1] and
            // [1,1].
            return aEdesk;
        }
    }
}
