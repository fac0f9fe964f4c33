/*
 * Fetches a received submission from a remote web service through a COM automation object. It
 * either returns the service's raw result or scans the submission's attachments for the first form
 * and returns just its E-form XML element. WS_R2Test produces the same kind of E-form text from a
 * local test file found by HladajTestFile, and ConfirmSubmissionReceipt tells the service that a
 * submission was taken over. Every service request first needs the object's fInit flag to be true,
 * then VytvorKlienta, then NastavPrihlasovacieUdaje. Failures are reported through OZT and give an
 * empty string, NIL or false instead of an exception.
 */
using XSharp;
using XSharp.Internal;


namespace EmailDLL
{
    public static partial class Functions
    {
        /// <summary>
        /// WS_R2
        /// </summary>
        /// <param name="pId"></param>
        /// <param name="pXml"></param>
        /// <returns>Vrati XML spravu daneho podania</returns>
        //@@comment=Vrati XML spravu podania
        [ClipperCallingConvention(new string[] { "pId", "pXml" })]
        static public __Usual WS_R2(params __Usual[] q)
        {
            // Under the Clipper calling convention, arguments the caller leaves out become NIL
            // rather than causing an index error.
            __Usual pId = q == null || q.Length < 1 ? __Usual._NIL : q[0]; //ID (v ISUF) prijateho podania
            __Usual pXml = q == null || q.Length < 2 ? __Usual._NIL : q[1]; //ak je .T. - vrati sa iba XML podania, cize EFORM a ekvivalentny text;

            string xml_message = "";
            // A NIL flag is treated as false, so a caller passing only the ID gets the raw-result
            // branch.
            if (__Usual.__InexactEquals(pXml, __Usual._NIL))
            {
                pXml = false;
            }
            // The object is created anew on every call; when its fInit property is false, only the
            // error is reported and control falls through to the empty-string return at the end.
            var o = new XSharp.OleAutoObject("vs2012lib.fenrevia.irsp.irsp");
            if ((bool)XSharp.RT.Functions.IVarGet(o, "fInit"))
            {
                object oRet_ws;
                object oPrilohaWs;

                // The client must be created with the endpoint in GHttp_OPBK and credentials set
                // before PrevezmiPodanie; both credential values are read from paramsam rows
                // selected by kod and trimmed of surrounding spaces.
                XSharp.RT.Functions.Send(new __Usual(o), "VytvorKlienta", Global.Functions.GHttp_OPBK);
                XSharp.RT.Functions.Send(new __Usual(o), "NastavPrihlasovacieUdaje",
                XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam",
                "HODNOTA", "kod='IRSP_DAP_MENO'")),
                XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam",
                "HODNOTA", "kod='IRSP_DAP_HESLO'")));
                // VERZIA pre .XML
                oRet_ws = __Usual.ToObject(XSharp.RT.Functions.Send(new __Usual(o), "PrevezmiPodanie", pId)); //vrati struct(x)
                if ((bool)pXml)
                {
                    // Any nonzero errorCode stops here: the service message goes to OZT and an
                    // empty string is returned, so attachments are never requested for a failed
                    // submission.
                    if (__Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(oRet_ws, "errorCode"), 0))
                    {
                        UTILDZN.Functions.OZT((__Usual)"WS_R2 (aj xml) (PrevezmiPodanie) ID:" + pId, XSharp.RT.Functions.IVarGet(oRet_ws, "errorMessage"));
                        return "";
                    }
                    // The result property of ZistiPrilohyKPodaniu holds the attachment identifiers
                    // that are passed one by one to PrevezmiPrilohu.
                    __Array aPrilohyKPodaniu = (__Array)XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.Send(new __Usual(o), "ZistiPrilohyKPodaniu", pId)), "result");
                    // 06/09/2017
                    if (XSharp.RT.Functions.Empty(aPrilohyKPodaniu))
                    {
                        UTILDZN.Functions.OZT("Chyba:", "Podanie neobsahuje žiadnu prílohu");
                        return "";
                    }

                    // nIndex counts from 1 like Len, so the array is indexed with nIndex - 1. Only
                    // the first attachment whose IsForm is true is used, because the loop body
                    // returns. When no attachment is a form, the loop ends and the method returns
                    // an empty string at the bottom.
                    for (var nIndex = 1u; nIndex <= XSharp.RT.Functions.Len((__Usual)aPrilohyKPodaniu); nIndex += 1u)
                    {
                        oPrilohaWs = __Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.Send(new __Usual(o), "PrevezmiPrilohu", aPrilohyKPodaniu[(int)nIndex - 1], pId)), "result"));
                        if (!(bool)XSharp.RT.Functions.IVarGet(oPrilohaWs, "IsForm"))
                        {
                            continue;
                        }

                        // The form attachment's text is fetched through a second service call that
                        // receives the attachment object itself.
                        xml_message = (string)XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.Send(new __Usual(o), "Get_Attachment_Content_As_String", new __Usual(oPrilohaWs))), "result_string");

                        // Text that already begins with the E-form element is kept whole;
                        // otherwise the element is cut out of its surrounding content.
                        if (XSharp.Core.Functions.Left(xml_message, 7u) == "<E-form")
                        {
                        }
                        else
                        {
                            // At returns a 1-based position, or 0 when the text is absent, so a
                            // nonzero value means the prefixed E-form:E-form root is present.
                            if (XSharp.Core.Functions.At("<E-form:E-form", xml_message) != 0u)
                            {
                                uint n_Od = XSharp.Core.Functions.At("<E-form", xml_message);
                                uint n_Do = XSharp.Core.Functions.At("</E-form:E-form>", xml_message);
                                // The length adds the 16 characters of the closing tag. With the
                                // element starting at 10 and the closing tag at 100, SubStr takes
                                // 106 characters, positions 10 through 115, ending on the tag's
                                // last character.
                                xml_message = XSharp.RT.Functions.SubStr(xml_message, n_Od, checked(n_Do + 16u - n_Od));
                            }
                            else
                            {
                                uint n_Od = XSharp.Core.Functions.At("<E-form", xml_message);
                                uint n_Do = XSharp.Core.Functions.At("</E-form>", xml_message);
                                // This is the same cut for the unprefixed root, adding the 9
                                // characters of </E-form>. For example, start 5 and closing tag at
                                // 40 give 44 characters.
                                xml_message = XSharp.RT.Functions.SubStr(xml_message, n_Od, checked(n_Do + 9u - n_Od));
                            }
                        }
                        // 06/09/2017
                        if (XSharp.RT.Functions.Empty(xml_message))
                        {
                            UTILDZN.Functions.OZT("Chyba:", "Podanie neobsahuje formulár (xml)");
                            return "";
                        }

                        // Only the first 50 characters of the XML are written to the debug log.
                        UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", ("Call from " +
                        Global.Functions.G_TLAC_MIESTO), ((__Usual)"WS_R2 - xml (PrevezmiPodanie) ID:" + pId), ("xml=" +
                        XSharp.Core.Functions.Left(xml_message, 50u)));
                        return xml_message;
                    }
                }
                else
                {
                    // Without pXml the same errorCode check applies, but a failure returns NIL
                    // instead of an empty string, so callers on this path must expect NIL.
                    if (__Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(oRet_ws, "errorCode"), 0))
                    {
                        UTILDZN.Functions.OZT((__Usual)"WS_R2 (bez xml) (PrevezmiPodanie) ID:" + pId, XSharp.RT.Functions.IVarGet(oRet_ws, "errorMessage"));
                        return __Usual._NIL;
                    }
                    UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", ("Call from " +
                    Global.Functions.G_TLAC_MIESTO), ((__Usual)"WS_R2 (bez xml) (PrevezmiPodanie) ID:" + pId), "return oRet_WS:result");
                    // The raw result of PrevezmiPodanie is returned as is, without looking at
                    // attachments.
                    return XSharp.RT.Functions.IVarGet(oRet_ws, "result");
                }
            }
            else
            {
                UTILDZN.Functions.OZT("WS_R2 - Chyba", "Pravdepodobne neplatná registrácia vs2012lib.vsclass");

            }
            return "";
        }


        [ClipperCallingConvention(new string[] { "pId", "pMessageContainer" })]
        static public __Usual WS_R2Test(params __Usual[] q)
        {
            __Usual pId = q == null || q.Length < 1 ? __Usual._NIL : q[0]; //ID (v ISUF) prijateho podania
            // Here a true flag means the whole test file content is returned without cutting out
            // the E-form element.
            __Usual pXml = q == null || q.Length < 2 ? __Usual._NIL : q[1]; //ak je .T. - vrati sa cely obsah testovacieho suboru
            string xml_message = "";
            string sFile = "";


            if (__Usual.__InexactEquals(pXml, __Usual._NIL))
            {
                pXml = false;
            }

            // HladajTestFile maps the ID to a path; a missing file is reported and yields an empty
            // string.
            sFile = (string)HladajTestFile(pId);
            if (!XSharp.Core.Functions.File(sFile))
            {
                UTILDZN.Functions.OZT("Testovací súbor neexistuje", sFile);
                return "";
            }

            xml_message = (string)Nacitaj_eForm(sFile);

            if (XSharp.RT.Functions.Empty(xml_message))
            {
                // An empty file is replaced by a small placeholder fragment carrying the ID, so
                // callers still receive non-empty text.
                xml_message = (string)((__Usual)"<id>" + pId + "</id> <meno></meno> <priezvisko>chyba XML</priezvisko> <nazov>chyba XML</nazov>");
            }
            else
            {
                if ((bool)pXml)
                {
                }
                else
                {
                    // This is the same E-form extraction as in WS_R2, applied only when the flag
                    // is false.
                    if (XSharp.Core.Functions.Left(xml_message, 7u) == "<E-form")
                    {
                    }
                    else
                    {
                        if (XSharp.Core.Functions.At("<E-form:E-form", xml_message) != 0u)
                        {
                            uint n_Od = XSharp.Core.Functions.At("<E-form", xml_message);
                            uint n_Do = XSharp.Core.Functions.At("</E-form:E-form>", xml_message);
                            xml_message = XSharp.RT.Functions.SubStr(xml_message, n_Od, checked(n_Do + 16u - n_Od));
                        }
                        else
                        {
                            uint n_Od = XSharp.Core.Functions.At("<E-form", xml_message);
                            uint n_Do = XSharp.Core.Functions.At("</E-form>", xml_message);
                            xml_message = XSharp.RT.Functions.SubStr(xml_message, n_Od, checked(n_Do + 9u - n_Od));
                        }
                    }
                    if (XSharp.RT.Functions.Empty(xml_message))
                    {
                        UTILDZN.Functions.OZT("Chyba:", "Podanie neobsahuje formulár (xml)");
                        return "";
                    }
                }
            }
            return xml_message;
        }


        /// <summary>
        /// ConfirmSubmissionReceipt
        /// </summary>
        /// <param name="pId"></param>
        /// <returns>Ak sa potvrdenie podari vrati true, inak false</returns>
        //@@comment=Potvrdi prevzatie podania
        [ClipperCallingConvention(new string[] { "pId" })]
        static public __Usual ConfirmSubmissionReceipt(params __Usual[] q)
        {
            __Usual pId = q == null || q.Length < 1 ? __Usual._NIL : q[0]; //ID (v ISUF) prijateho podania

            object oRet_ws;

            // 28/08/2017
            if (Global.Functions.GBlokujPotvrdeniePrevzatiaPodania)
            {
                // When the blocking flag is set, the confirmation is skipped with a notice, yet
                // true is returned, so callers proceed as if it had succeeded.
                UTILDZN.Functions.OZT("Upozornenie", "Potvrdenie prevzatia podania je blokované");
                return true;
            }

            // 06/10/2017 - vzdy vrati TRUE
            if (Global.Functions.G_THINK)
            {
                // With G_THINK set, true is returned without contacting the service at all.
                return true;
            }

            var o = new XSharp.OleAutoObject("vs2012lib.fenrevia.irsp.irsp");

            // Unlike WS_R2, an uninitialised object yields false here rather than an empty string.
            if (!(bool)XSharp.RT.Functions.IVarGet(o, "fInit"))
            {
                UTILDZN.Functions.OZT("WS_R2 - Chyba", "Pravdepodobne neplatná registrácia vs2012lib.vsclass");
                return false;
            }

            XSharp.RT.Functions.Send(new __Usual(o), "VytvorKlienta", Global.Functions.GHttp_OPBK);
            XSharp.RT.Functions.Send(new __Usual(o), "NastavPrihlasovacieUdaje",
            XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam",
            "HODNOTA", "kod='IRSP_DAP_MENO'")), XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam",
            "HODNOTA", "kod='IRSP_DAP_HESLO'")));
            // PotvrdPrevzatiePodania receives the ID and an empty second argument; only errorCode
            // decides the outcome.
            oRet_ws = __Usual.ToObject(XSharp.RT.Functions.Send(new __Usual(o), "PotvrdPrevzatiePodania", pId, ""));

            if (__Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(oRet_ws, "errorCode"), 0))
            {
                // The error is logged under the label WS_R5 and false is returned.
                UTILDZN.Functions.OZT("WS_R5", XSharp.RT.Functions.IVarGet(oRet_ws, "errorMessage")); return false;
            }

            return true;
        }
    }
}
