/*
 * Attaches a serialized XML form to a registry record through COM components, and separately
 * resolves which electronic form a type code refers to. WS_PripojPrilohuSerialize gets a result
 * array from CreateSerialize and reads three fields of the record's r_zaznam row. It fills two
 * metadata objects, registers two database aliases and sets the DMS login, then calls
 * PripojPrilohu_EXT_XML. It returns the new metadata ID, or 0 at the first failed step. WS_R1
 * returns either a one-element array read from a local test file or a null array after a form
 * query. Both functions write their possibly changed parameter back into uArgs, so callers see it
 * as if passed by reference.
 */
using System;
using System.IO;
namespace EmailDLL
{
    public static partial class Functions
    {
        public static XSharp.__Usual WS_PripojPrilohuSerialize([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] uArgs)
        {
            // A null uArgs counts as zero arguments, and any missing trailing argument becomes NIL
            // rather than raising an index error.
            int nArgs = uArgs == null ? 0 : uArgs.Length;
            XSharp.__Usual pSenderID = nArgs < 1 ? XSharp.__Usual._NIL : uArgs[0];
            XSharp.__Usual pVec = nArgs < 2 ? XSharp.__Usual._NIL : uArgs[1];
            XSharp.__Usual pKodPosta = nArgs < 3 ? XSharp.__Usual._NIL : uArgs[2];
            XSharp.__Usual pID_ZAZNAM = nArgs < 4 ? XSharp.__Usual._NIL : uArgs[3];
            XSharp.__Usual pTxtPreXML = nArgs < 5 ? XSharp.__Usual._NIL : uArgs[4];
            XSharp.__Usual pPouceniePreXML = nArgs < 6 ? XSharp.__Usual._NIL : uArgs[5];
            XSharp.__Usual pOdkialVolane = nArgs < 7 ? XSharp.__Usual._NIL : uArgs[6];
            XSharp.__Array aPrilohy = null;
            try
            {
                object oMetaRoot, oMetaDMS_EXT, oSerializeRoot, oFuncRoot;
                string cPopis = "";
                string cAutor = "";
                string cNazov = "";
                // A NIL caller label is replaced by an empty string so the call-path labels below
                // concatenate cleanly. The finally block hands that value back to the caller.
                if (XSharp.RT.Functions.IsNil(pOdkialVolane))
                {
                    pOdkialVolane = "";
                }
                UTILDZN.Functions.debugwrite(XSharp.__Usual._NIL, "DEBUG_TLAČ", Global.Functions.G_TLAC_MIESTO, pOdkialVolane + "/WS_PripojPrilohuSerialize",
                    pSenderID + "  Vec:" + pVec);
                // The code reads these elements of the result: [0] form type, [1] form version,
                // [2] the attachment passed to PripojPrilohu_EXT_XML, and [3] a name used only for
                // official letters. An empty result returns 0 before any database or COM work.
                aPrilohy = (XSharp.__Array)CreateSerialize(pSenderID, pVec, pTxtPreXML, XSharp.__Usual._NIL, pPouceniePreXML, pOdkialVolane + "/WS_PripojPrilohuSerialize");
                if (XSharp.RT.Functions.Empty(aPrilohy))
                {
                    return (XSharp.__Usual)0;
                }
                // The description, author and EVC number come from the same row, one query each,
                // filtered by G_ROK and the record ID. SqlEscape doubles any quotes, so an ID of
                // A'1 appears in the filter as 'A''1'.
                cPopis = (string)UTILDZN.Functions.SelectValueString(Global.Functions.G_POSTA_DATABAZA + ".dbo.r_zaznam", "Cislo_Konania", "ROK_DENNIK=" + Global.Functions.G_ROK + " and id_zaznam='" + SqlEscape(pID_ZAZNAM) + "'");
                cAutor= (string)UTILDZN.Functions.SelectValueString(Global.Functions.G_POSTA_DATABAZA + ".dbo.r_zaznam", "Odoslane_popis", "ROK_DENNIK=" + Global.Functions.G_ROK + " and id_zaznam='" + SqlEscape(pID_ZAZNAM) + "'");
                int nEVCZaznamRok=(int)UTILDZN.Functions.SelectValueNumeric(Global.Functions.G_POSTA_DATABAZA + ".dbo.r_zaznam", "EVC_ZAZNAM_ROK", "ROK_DENNIK=" + Global.Functions.G_ROK + " and id_zaznam='" + SqlEscape(pID_ZAZNAM) + "'");

                // cNazov is taken from aPrilohy[3] only in official-letter mode. Otherwise
                // SUBOR_FS becomes just ".xml".
                if (Global.Functions.GFormular_UradnyList || Global.Functions.G_T_FORMULAR == "UradnyList")
                {
                    cNazov = (string)aPrilohy[3];
                }
                else
                {
                    cNazov = "";
                }

                // Each COM object reports readiness through fInit. On false, OZT reports the
                // component name and the function returns 0, so later steps never run with an
                // uninitialised object.
                oMetaRoot = new XSharp.OleAutoObject("vs2012lib.trimel.dms.tabulky.dms_metadata");
                if ((bool)XSharp.RT.Functions.IVarGet(oMetaRoot, "fInit"))
                {
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "id_ext_app", pID_ZAZNAM);
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "VZNIK", "Vlastný");
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "DRUH", "Pošta");
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "TYP", "Odoslaná");
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "NAZOV", pVec);
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "POPIS", cPopis);
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "DETAIL1", "Automaty predajné");
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "DETAIL2", "");
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "EVC", nEVCZaznamRok);
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "AUTOR_NAZ", cAutor);
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "POZN", "Elektronická pošta");
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "ROK", Global.Functions.G_ROK);

                    // Example: a name of "UL_2020" gives SUBOR_FS "UL_2020.xml".
                    XSharp.RT.Functions.IVarPut(oMetaRoot, "SUBOR_FS", cNazov + ".xml");
                }
                else
                {
                    UTILDZN.Functions.OZT("vs2012lib.trimel.dms.tabulky.dms_metadata", "false");
                    return (XSharp.__Usual)0;
                }
                //vytvorenie metaDMS_EXT
                oMetaDMS_EXT = new XSharp.OleAutoObject("vs2012lib.trimel.dms.tabulky.dms_metadata_ext");
                if ((bool)XSharp.RT.Functions.IVarGet(oMetaDMS_EXT, "fInit"))
                {
                    // The extension marks the attachment as an unsigned form intended for sending,
                    // tagged with the form type and version from the serialize result.
                    XSharp.RT.Functions.IVarPut(oMetaDMS_EXT, "JePodpis", false);
                    XSharp.RT.Functions.IVarPut(oMetaDMS_EXT, "JeFormular", true);
                    XSharp.RT.Functions.IVarPut(oMetaDMS_EXT, "NaOdoslanie", true);
                    XSharp.RT.Functions.IVarPut(oMetaDMS_EXT, "TypFormulara", aPrilohy[0]);
                    XSharp.RT.Functions.IVarPut(oMetaDMS_EXT, "VerziaFormulara", aPrilohy[1]);
                }
                else
                {
                    UTILDZN.Functions.OZT("vs2012lib.trimel.dms.tabulky.dms_metadata_ext", "false");
                    return (XSharp.__Usual)0;
                }


                string cServerName;
                cServerName = Global.Functions.GServerName;
                // This object holds two named database aliases, and it is handed to the DMS login
                // call below.
                oSerializeRoot= new XSharp.OleAutoObject("vs2012lib.trimel.sql.databazy");
                if ((bool)XSharp.RT.Functions.IVarGet(oSerializeRoot, "fInit"))
                {
                    XSharp.RT.Functions.Send(oSerializeRoot, "Pridaj", "Samoneur", Global.Functions.SQL_UCTZDROJ);
                    XSharp.RT.Functions.Send(oSerializeRoot, "Pridaj", "Posta", Global.Functions.G_POSTA_DATABAZA);
                }
                else
                {
                    UTILDZN.Functions.OZT("vs2012lib.trimel.sql.databazy", "Chyba pri inicializácii (FInit) ");
                    return (XSharp.__Usual)0;
                }





                //spojenie s DMS
                oFuncRoot = new XSharp.OleAutoObject("vs2012lib.trimel.trimel");
                if ((bool)XSharp.RT.Functions.IVarGet(oFuncRoot, "fInit"))
                {
                    // The server name comes from GServerName, and the database list built above is
                    // passed along with the user name and password.
                    XSharp.RT.Functions.Send(oFuncRoot, "NastavPrihlasovacieUdaje", cServerName, "YOUR_DMS_USER", "YOUR_DMS_PASSWORD", oSerializeRoot);

                }
                else
                {
                    UTILDZN.Functions.OZT("vs2012lib.trimel.trimel", "Chyba pri inicializácii (FInit),pravdepodeobne neplatná registrácia vs2012.lib.");
                    return (XSharp.__Usual)0;
                }
                object oRegistRoot = new XSharp.OleAutoObject("vs2012lib.trimel.registratura.registratura");
                if ((bool)XSharp.RT.Functions.IVarGet(oRegistRoot, "fInit"))
                {
                    // The user is set to pKodPosta before the attach call. A nonzero ErrorCode in
                    // the returned object shows its ErrorMessage, logs the record ID for a later
                    // manual attach, and returns 0.
                    XSharp.RT.Functions.IVarPut(oRegistRoot, "Uzivatel", pKodPosta);
                    object oRet = XSharp.__Usual.ToObject(XSharp.RT.Functions.Send(oRegistRoot, "PripojPrilohu_EXT_XML", oMetaRoot, oMetaDMS_EXT, aPrilohy[2]));
                    if (XSharp.RT.Functions.IVarGet(oRet, "ErrorCode") != 0)
                    {
                        ((VO.TextBox)new VO.InfoBox(XSharp.__Usual._NIL, "PripojPrilohu_EXT_XML", XSharp.RT.Functions.IVarGet(oRet, "ErrorMessage"))).Show();
                        UTILDZN.Functions.OZT("Upozornenie ID_ZAZNAM:" + pID_ZAZNAM, "Pripojenie prílohy " + Global.Functions.G_TEMP_TXT + "\\serialize.xml sa nepodarilo, je nutné vykonať pripojenie prílohy a zaslanie do ÚPVS dodatočne ");

                        return (XSharp.__Usual)0;
                    }

                }
                else
                {
                    UTILDZN.Functions.OZT("vs2012lib.trimel.dms","false");
                    return (XSharp.__Usual)0;
                }

                // On success the result is the ID property read from the metadata object after the
                // attach call.
                return XSharp.RT.Functions.IVarGet(oMetaRoot, "ID");
            }//end try
            finally
            {
                // The value is written back only when the caller passed a seventh argument, so the
                // array is never indexed past its length.
                if (nArgs >= 7)
                    uArgs[6] = pOdkialVolane;
            }
        }//END Function

        /// <summary>
        /// Only string values are altered, by doubling each single quote. Any other value, such as
        /// a number, is returned unchanged and concatenated as it stands.
        /// </summary>
        private static XSharp.__Usual SqlEscape(XSharp.__Usual uValue)
        {
            if (XSharp.RT.Functions.IsString(uValue))
            {
                return ((string)uValue).Replace("'", "''");
            }
            return uValue;
        }

        /// <summary>
        /// The result is a null array on every path except a readable test file, where it is a
        /// one-element array.
        /// </summary>
        public static XSharp.__Usual WS_R1([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] uArgs)
        {
            int nArgs = uArgs == null ? 0 : uArgs.Length;
            XSharp.__Usual pTyp = nArgs < 1 ? XSharp.__Usual._NIL : uArgs[0];


            object oRoot;
            string cCommandText, cOX;
            string pFile = "";
            try
            {
                // Test mode means SQL_DATABAZA, lowercased, contains "_test", or G_THINK is set.
                // Outside test mode, years before 2016 return null: "ucto" with G_ROK "2015" stops
                // here, while "ucto_test" continues.
                if (!(XSharp.Core.Functions.At("_test", XSharp.Core.Functions.Lower(Global.Functions.SQL_DATABAZA)) > 0 || Global.Functions.G_THINK)
                    && XSharp.RT.Functions.Val(Global.Functions.G_ROK) < 2016)
                {
                    return (XSharp.__Usual)(XSharp.__Array) null;
                }
                // The program-name comparison ignores case, so "Bez OPBK" also returns null.
                if (XSharp.Core.Functions.Lower(Global.Functions.G_NazovProgramu) == "bez opbk")
                {
                    return (XSharp.__Usual)(XSharp.__Array) null;
                }
                if (XSharp.Core.Functions.At("_test", XSharp.Core.Functions.Lower(Global.Functions.SQL_DATABAZA)) > 0 || Global.Functions.G_THINK)
                {
                    pFile = (string)HladajTestFile(pTyp);
                    UTILDZN.Functions.debugwrite(XSharp.__Usual._NIL, "DEBUG_GET_FORMULAR", "WS_R1 -  za HladajTestFile", "Typ:" + pTyp + "  testfile=" + pFile);
                    if (XSharp.Core.Functions.File(pFile))
                    {
                        UTILDZN.Functions.OZT("Existuje testovací súbor pre pTyp:" + pTyp, pFile);
                        cCommandText = XSharp.Core.Functions.MemoRead(pFile);
                        // At positions are 1-based, and the opening tag is 11 characters long.
                        // With the tag at 1, content "abc-123" and the closing tag at 19, SubStr
                        // reads 7 characters from 12 and Right returns "123". If the closing tag
                        // is absent, At returns 0 and the checked subtraction throws
                        // OverflowException.
                        uint cOIDstart = XSharp.Core.Functions.At("<EformUuid>", cCommandText);
                        uint cOIDEnd = XSharp.Core.Functions.At("</EformUuid>", cCommandText);
                        cOX = XSharp.RT.Functions.SubStr(cCommandText, checked(cOIDstart + 11), checked(cOIDEnd - cOIDstart - 11));
                        cOX = XSharp.Core.Functions.Right(cOX, 3);
                        return new XSharp.__Array(new XSharp.__Usual[] { cOX });
                    }
                    else
                    {
                        return (XSharp.__Usual)(XSharp.__Array) null;
                    }
                }
                // The form query runs only when an OPBK address is configured and G_IR_Work is
                // set.
                if (!XSharp.RT.Functions.Empty(Global.Functions.GHttp_OPBK))
                {
                    if(!Global.Functions.G_IR_Work)
                    {
                        return (XSharp.__Usual)(XSharp.__Array) null;
                    }
                    // Under the "Velrifen" version only the four listed codes are mapped, and 024
                    // and 016 share one form. Any other code passes through unchanged.
                    if (Global.Functions.G_VERSION == "Velrifen")
                    {
                        if (pTyp == "018")
                            pTyp = "esmao.eforms.form_3300";
                        else if (pTyp == "015")
                            pTyp = "esmao.eforms.form_1134";
                        else if (pTyp == "024")
                            pTyp = "esmao.eforms.form_1200";
                        else if (pTyp == "016")
                            pTyp = "esmao.eforms.form_1200";
                    }
                    else
                    {
                        // Other versions prefix the code, so "012" becomes
                        // "esmao.eforms.bratislava.obec_012", while "027" gets the special suffix
                        // "027p1".
                        if (pTyp == "027")
                            pTyp = "esmao.eforms.bratislava.obec_027p1";
                        else
                            pTyp = "esmao.eforms.bratislava.obec_" + pTyp;
                    }




                    UTILDZN.Functions.debugwrite(XSharp.__Usual._NIL, "DEBUG_GET_FORMULAR","WS_R1 -  o:ZistiPodania(pTyp)", "Typ:" + pTyp);
                    oRoot = new XSharp.OleAutoObject("vs2012lib.trimel.irsp.irsp");
                    if ((bool)XSharp.RT.Functions.IVarGet(oRoot, "fInit"))
                    {
                        XSharp.RT.Functions.Send(oRoot, "VytvorKlienta", Global.Functions.GHttp_OPBK);
                        // The login name and password are read, trimmed, from the paramsam rows
                        // with codes IRSP_DAP_MENO and IRSP_DAP_HESLO.
                        XSharp.RT.Functions.Send(oRoot, "NastavPrihlasovacieUdaje", XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam","HODNOTA","kod='IRSP_DAP_MENO'")),XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam","HODNOTA","kod='IRSP_DAP_HESLO'")));
                        object oInfo= XSharp.__Usual.ToObject(XSharp.RT.Functions.Send(oRoot, "ZistiPodania", pTyp));
                    }
                    else
                    {
                        UTILDZN.Functions.OZT("WS_R1 - Chyba", "Pravdepodobne neplatná registrácia vs2012lib.vsclass");
                    }
                    // This path returns a null array whether the component initialised or not.
                    return (XSharp.__Usual)(XSharp.__Array) null;

                }
                return (XSharp.__Usual)(XSharp.__Array) null;
            }
            finally
            {
                // The caller receives the mapped identifier, for example "esmao.eforms.form_3300"
                // in place of "018" under Velrifen.
                if (nArgs >= 1)
                    uArgs[0] = pTyp;
            }
        }//Function
    }
}
