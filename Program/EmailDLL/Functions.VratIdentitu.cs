/*
 * Two Clipper-convention entry points drive late-bound COM automation objects. Vizualizacia picks
 * a SQL server name and initializes a database-list object, a login object and a file helper. It
 * then asks a form service object to render pSubor and saves the response as a PDF, returning true
 * or false. VratIdentitu looks up an eDesk identity and returns a 2x2 array holding a URI and a
 * delivery status. Through its finally block it also writes the resolved name, street and
 * corporate body back into the caller's argument array. Both read service credentials from the
 * paramsam table and report failures through OZT.
 */
using Global;
using UTILDZN;
using XSharp;
using XSharp.Internal;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

namespace EmailDLL
{
    public static partial class Functions
    {

        /// <summary>
        /// Maps the single positional argument to pSubor. A null or empty argument array leaves it
        /// NIL, and NIL is then passed straight to the rendering call.
        /// </summary>
        [ClipperCallingConvention(new string[] { "pSubor" })]
        public static __Usual Vizualizacia(params __Usual[] q)
        {
            var pSubor = q == null || q.Length < 1 ? __Usual._NIL : q[0];
            object oTucs;
            object oUfo;
            object oExceptM;
            object oFToGet;
            object oError;
            var cServer = "";
            // cServer starts as the configured server name, and the two checks below may replace
            // it. Its final value decides which login branch runs further down.
            cServer = Global.Functions.GServerName;
            if ((Global.Functions.G_THINK))
            {
                // Under G_THINK, this one server name is swapped for a fixed network form. Upper
                // is applied only to cServer, so the match ignores the case of the configured
                // name.
                if ((Upper(cServer) == "SERVER\\SQL2014"))
                {
                    cServer = "10.10.10.101\\SQL2014";
                }
            }
            // This check runs after the G_THINK mapping, so when both apply, the fixed name set
            // here wins.
            if ((Global.Functions.G_VERSION == "Ružinov"))
            {
                cServer = "RUZINOV";
            }
            // Each automation object exposes fInit. A false value shows a message and returns
            // false, so later objects are never created. The database-list object gets two logical
            // names mapped to configured databases and is then handed to the login object.
            oExceptM = new OleAutoObject("vs2012lib.trimel.sql.databazy");
            if (((bool)IVarGet(oExceptM, "fInit")))
            {
                Send(oExceptM, "Pridaj", "Samoneur", Global.Functions.SQL_UCTZDROJ);
                Send(oExceptM, "Pridaj", "Posta", Global.Functions.G_POSTA_DATABAZA);
            }
            else {
                UTILDZN.Functions.OZT("vs2012lib.trimel.sql.databazy", "Chyba pri inicializácii (FInit) ");
                return false;
            }
            oUfo = new OleAutoObject("vs2012lib.trimel.trimel");
            if (((bool)IVarGet(oUfo, "fInit")))
            {
                // The three named local server instances each get their own login. Any other
                // server, and every server when G_THINK is off, uses the shared login.
                if ((Global.Functions.G_THINK))
                {
                    if ((cServer == "THINKPAD\\SQLEXPRESS"))
                    {
                        Send(oUfo, "NastavPrihlasovacieUdaje", "THINKPAD\\SQLEXPRESS", "sa", "<password>", oExceptM);
                    }
                    else if ((cServer == "THINKPAD\\THINK2016"))
                    {
                        Send(oUfo, "NastavPrihlasovacieUdaje", "THINKPAD\\THINK2016", "sa", "<password>", oExceptM);
                    }
                    else if ((cServer == "THINKPAD"))
                    {
                        Send(oUfo, "NastavPrihlasovacieUdaje", "THINKPAD", "sa", "<password>", oExceptM);
                    }
                    else {
                        Send(oUfo, "NastavPrihlasovacieUdaje", cServer, "dbuser", "<password>", oExceptM);
                    }
                }
                else {
                    Send(oUfo, "NastavPrihlasovacieUdaje", cServer, "dbuser", "<password>", oExceptM);
                }
            }
            else {
                UTILDZN.Functions.OZT("vs2012lib.trimel.trimel", "Chyba pri inicializácii (FInit),pravdepodeobne neplatná registrácia vs2012.lib.");
                return false;
            }
            // The file helper only needs a successful fInit here. It is used after rendering to
            // write the PDF.
            oFToGet = new OleAutoObject("vs2012lib.General.tfile");
            if (((bool)IVarGet(oFToGet, "fInit")))
            {
            }
            else {
                UTILDZN.Functions.OZT("vs2012lib.general.tfile", "Chyba pri inicializácii (FInit),pravdepodeobne neplatná registrácia vs2012.lib.");
                return false;
            }
            // Every call targets the same file name in the G_TlacVzor folder.
            var pVizualizacia = Global.Functions.G_TlacVzor + "\\vizualizácia.PDF";
            // The service class depends on two flags. With G_RB_TEAM set, G_IRSP2 chooses between
            // two variants; without it, a third class is used.
            if ((Global.Functions.G_RB_TEAM))
            {
                oTucs = Global.Functions.G_IRSP2 ? new OleAutoObject("vs2012lib.trimel.IRSP.IRSP2") : new OleAutoObject("vs2012lib.trimel.tucs.tucs");
            }
            else {
                oTucs = new OleAutoObject("vs2012lib.trimel.irsp.irsp");
            }
            if (((bool)IVarGet(oTucs, "fInit")))
            {
                Send(oTucs, "VytvorKlienta", Global.Functions.GHttp_OPBK);
                // Credentials are the trimmed HODNOTA values of the paramsam rows with codes
                // IRSP_DAP_MENO and IRSP_DAP_HESLO. They are set after the client is created.
                Send(oTucs, "NastavPrihlasovacieUdaje", AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'")), AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'")));
                // Each call returns a status object, and a nonzero ErrorCode stops the function
                // with false after showing errorMessage.
                oError = __Usual.ToObject(Send(oTucs, "VizualizaciaFormulara", pSubor));
                if ((IVarGet(oError, "ErrorCode") != 0))
                {
                    UTILDZN.Functions.OZT("VizualizaciaFormulara(eform)", IVarGet(oError, "errorMessage"));
                    return false;
                }
                // Element 0 of the render result is written to pVizualizacia. oError is reused for
                // the file helper's own status object.
                oError = __Usual.ToObject(Send(oFToGet, "create_file_from_response", pVizualizacia, Send(IVarGet(oError, "result"), "get", 0)));
                if ((IVarGet(oError, "ErrorCode") != 0))
                {
                    UTILDZN.Functions.OZT("create_file_from_response", IVarGet(oError, "errorMessage"));
                    return false;
                }
            }
            else {
                UTILDZN.Functions.OZT("Vizualizacia", "Pravdepodobne neplatná registrácia vs2012lib.dll");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Missing trailing arguments become NIL. count is kept so the finally block writes back
        /// only into positions the caller actually passed.
        /// </summary>
        [ClipperCallingConvention(new string[] { "eDeskID", "givenName", "familyName", "personalID", "corporateBodyID", "prodcis", "pOpakTlac", "pEdesk_NazovFirmy", "peDesk_ulica" })]
        public static __Usual VratIdentitu(params __Usual[] q)
        {
            var count = q == null ? 0 : q.Length;
            var eDeskID = count < 1 ? __Usual._NIL : q[0];
            var givenName = count < 2 ? __Usual._NIL : q[1];
            var familyName = count < 3 ? __Usual._NIL : q[2];
            var personalID = count < 4 ? __Usual._NIL : q[3];
            var corporateBodyID = count < 5 ? __Usual._NIL : q[4];
            var prodcis = count < 6 ? __Usual._NIL : q[5];
            var pOpakTlac = count < 7 ? __Usual._NIL : q[6];
            var pEdesk_NazovFirmy = count < 8 ? __Usual._NIL : q[7];
            var peDesk_ulica = count < 9 ? __Usual._NIL : q[8];
            object oTucs;
            object oError;
            object oDesk = null;
            try
            {
                var msg = "";
                var pStreet = "";
                var pName = "";
                var pFname = "";
                // Row 0 holds the URI and row 1 the delivery status. The status ends as Ano or Nie
                // on success, and as XXX or ERR on the failure paths below.
                var aResult = ArrayNew(2, 2);
                aResult[0, 0] = "URI";
                aResult[0, 1] = "";
                aResult[1, 0] = "EdeskDeliveryLimited";
                aResult[1, 1] = "";
                if ((Global.Functions.G_RB_TEAM))
                {
                    // With G_RB_TEAM set, the whole lookup is delegated and its array returned.
                    // The finally block still runs and writes back the unchanged corporateBodyID,
                    // pEdesk_NazovFirmy and peDesk_ulica.
                    aResult = (__Array)VratIdentitu_RB_TEAM(eDeskID, givenName, familyName, personalID, corporateBodyID, prodcis, pOpakTlac);
                    return aResult;
                }
                if ((Global.Functions.G_RB_TEAM))
                {
                    oTucs = new OleAutoObject("vs2012lib.Trimel.TUCS.TUCS");
                }
                else {
                    oTucs = new OleAutoObject("vs2012lib.Trimel.IRSP.IRSP");
                }
                // When all five identifying arguments are empty there is nothing to look up, so
                // status XXX is returned with an empty URI.
                if ((Empty(eDeskID) && Empty(givenName) && Empty(familyName) && Empty(personalID) && Empty(corporateBodyID)))
                {
                    UTILDZN.Functions.OZT("Upozornenie", "Nemalo by nastať - prázdne meno aj IČO - nie je možné zistiť URI pre IČO/RČ");
                    aResult[1, 1] = "XXX";
                    return aResult;
                }
                if (((bool)IVarGet(oTucs, "fInit")))
                {
                    Send(oTucs, "VytvorKlienta", Global.Functions.GHttp_OPBK);
                    Send(oTucs, "NastavPrihlasovacieudaje", AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'")), AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'")));
                    oError = __Usual.ToObject(Send(oTucs, "VratIdentitu", eDeskID, givenName, familyName, personalID, corporateBodyID));
                    if ((IVarGet(oError, "ErrorCode") != 0))
                    {
                        // Errors are sorted in order. A code of 300 or more, or a message
                        // containing no endpoint, gives ERR and shows the code. A message
                        // containing chyba pri komunikacii gives XXX with no message. Any other
                        // error gives XXX and is logged unless pOpakTlac is set. For example, code
                        // 404 yields ERR, while code 200 with an unrelated message yields XXX.
                        if (((IVarGet(oError, "ErrorCode") >= 300) || (At("no endpoint", Lower((string)IVarGet(oError, "ErrorMessage"))) > 0)))
                        {
                            aResult[1, 1] = "ERR";
                            UTILDZN.Functions.OZT(AllTrim(Str(IVarGet(oError, "ErrorCode"))) + " - systémová chyba volania", IVarGet(oError, "ErrorMessage"));
                            return aResult;
                        }
                        if ((At("chyba pri komunikacii", Lower((string)IVarGet(oError, "ErrorMessage"))) > 0))
                        {
                            aResult[1, 1] = "XXX";
                            return aResult;
                        }
                        if ((!pOpakTlac))
                        {
                            msg = (string)IVarGet(oError, "ErrorMessage");
                            if ((!Empty(eDeskID)))
                            {
                                // The log text names the lookup by the first identifier present,
                                // checked in the order eDeskID, corporateBodyID, then name plus
                                // personal ID. Each is prefixed with the trimmed prodcis.
                                UTILDZN.Functions.OztWrite(3, "OZT_GETIDENTITY", pOpakTlac, ((__Usual)("VS:" + AllTrim(Str(prodcis)) + " eDesk:") + eDeskID), msg);
                            }
                            else if ((!Empty(corporateBodyID)))
                            {
                                UTILDZN.Functions.OztWrite(3, "OZT_GETIDENTITY", pOpakTlac, ((__Usual)(AllTrim(Str(prodcis)) + " IČO:") + corporateBodyID), msg);
                            }
                            else {
                                UTILDZN.Functions.OztWrite(3, "OZT_GETIDENTITY", pOpakTlac, ((__Usual)(AllTrim(Str(prodcis)) + " RČ:") + familyName + "_" + givenName + "/" + personalID), msg);
                            }
                        }
                        aResult[1, 1] = "XXX";
                        return aResult;
                    }
                    oDesk = __Usual.ToObject(IVarGet(oError, "result"));
                    // The raw result is converted by preloz_identitydata before any field is read.
                    oDesk = __Usual.ToObject(Send(oTucs, "preloz_identitydata", oDesk));
                    // Property names differ by flag: the G_RB_TEAM branch reads the Field-suffixed
                    // names. An EdeskStatus of 3 maps to Ano and any other value to Nie.
                    if ((Global.Functions.G_RB_TEAM))
                    {
                        aResult[0, 1] = IVarGet(__Usual.ToObject(IVarGet(oDesk, "GeneralDataField")), "URIFIELD");
                        aResult[1, 1] = (IVarGet(__Usual.ToObject(IVarGet(oDesk, "UPVSAttributesField")), "EdeskStatusField") == 3 ? "Ano" : "Nie");
                    }
                    else {
                        aResult[0, 1] = IVarGet(__Usual.ToObject(IVarGet(oDesk, "GeneralData")), "URI");
                        aResult[1, 1] = (IVarGet(__Usual.ToObject(IVarGet(oDesk, "UPVSAttributes")), "EdeskStatus") == 3 ? "Ano" : "Nie");
                    }
                    // A NIL URI becomes an empty string and forces status XXX even if a status was
                    // read. A NIL status on its own also becomes XXX.
                    if ((aResult[0, 1] == __Usual._NIL))
                    {
                        aResult[0, 1] = "";
                        aResult[1, 1] = "XXX";
                    }
                    if ((aResult[1, 1] == __Usual._NIL))
                    {
                        aResult[1, 1] = "XXX";
                    }
                }
                else {
                    UTILDZN.Functions.OZT("VratIdentitu", "Pravdepodobne neplatná registrácia vs2012lib.dll");
                    aResult[1, 1] = "ERR";
                    return aResult;
                }
                // At() returns a 1-based position, so any nonzero value means eDeskID contains
                // "ico:" and the reply is read as a corporate body; otherwise it is read as a
                // physical person. Only a successful lookup reaches this point, so oDesk holds
                // its reply here.
                if ((At("ico:", (string)eDeskID) != 0))
                {
                    // For a corporate body, the full name overwrites corporateBodyID itself, so
                    // the caller's fifth argument receives the name through the finally block.
                    corporateBodyID = IVarGet(__Usual.ToObject(IVarGet(oDesk, "CorporateBody")), "CorporateBodyFullName");
                    pEdesk_NazovFirmy = AllTrim((string)corporateBodyID);
                }
                else {
                    // For a person, element 0 of the family names and of the given names are
                    // trimmed and joined with no separator. For example, family X and given Y give
                    // XY.
                    pFname = AllTrim((string)Send(IVarGet(__Usual.ToObject(IVarGet(oDesk, "PhysicalPerson")), "PersonName"), "FamilyNames", 0));
                    pName = AllTrim((string)Send(IVarGet(__Usual.ToObject(IVarGet(oDesk, "PhysicalPerson")), "PersonName"), "GivenNames", 0));
                    pEdesk_NazovFirmy = pFname + pName;
                }
                // Only the first physical address is used. The street is the street name, a space,
                // then the building number, so Main and 12 give Main 12.
                if (((int)Send(oDesk, "PhysicalAddresses_count") > 0))
                {
                    pStreet = AllTrim((string)IVarGet(__Usual.ToObject(Send(oDesk, "PhysicalAddresses", 0)), "StreetName")) + " " + AllTrim((string)IVarGet(__Usual.ToObject(Send(oDesk, "PhysicalAddresses", 0)), "BuildingNumber"));
                    peDesk_ulica = pStreet;
                }
                return aResult;
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, and copies the
                // possibly updated locals back into the argument array. The nested count checks
                // keep every write inside the array the caller supplied.
                if (count >= 5)
                {
                    q[4] = corporateBodyID;
                    if (count >= 8)
                    {
                        q[7] = pEdesk_NazovFirmy;
                        if (count >= 9)
                        {
                            q[8] = peDesk_ulica;
                        }
                    }
                }
            }
        }

    }

}
