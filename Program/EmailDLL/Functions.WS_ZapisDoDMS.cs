/*
 * Registers documents with an external document-management service through OLE automation objects,
 * and includes a helper for barcode sizes and a setup routine for a shared login object.
 * WS_ZapisDoDMS chooses a working year and builds a database list. It then sets up login data,
 * fills a metadata object in one of three ways depending on the kind of record, and passes the
 * metadata and a file to the DMS writer. The new DMS id is returned on success. A SQL database
 * list object is always created before the login object that receives it. Failures are reported
 * through OZT and return NIL, -1 or "false", depending on the routine.
 */
using System;
using VO;
using XSharp;
using XSharp.Internal;

using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static Global.Functions;
using static UTILDZN.Functions;

namespace EmailDLL
{
    public static partial class Functions
    {
        /// <summary>
        /// Arguments arrive positionally in a Clipper-style array, and any that are missing become
        /// NIL. Returns NIL if the mail record query fails or finds no row, and -1 if an OLE object
        /// fails to initialise or the DMS write reports an error. Otherwise it returns the integer
        /// id of the stored document.
        /// </summary>
        [ClipperCallingConvention(new[] { "pDruh", "pID_ZAZNAM", "pEvcZaznamRok", "pKodPosta", "pSubor", "pTmstDoklad", "pOdkialVolane" })]
        public static __Usual WS_ZapisDoDMS(params __Usual[] args)
        {
            // A null args array counts as zero arguments, so every parameter falls back to NIL
            // instead of indexing past the end.
            int argCount = args == null ? 0 : args.Length;
            __Usual pDruh = argCount < 1 ? __Usual._NIL : args[0];
            __Usual pID_ZAZNAM = argCount < 2 ? __Usual._NIL : args[1];
            __Usual pEvcZaznamRok = argCount < 3 ? __Usual._NIL : args[2];
            __Usual pKodPosta = argCount < 4 ? __Usual._NIL : args[3];
            __Usual pSubor = argCount < 5 ? __Usual._NIL : args[4];
            __Usual pTmstDoklad = argCount < 6 ? __Usual._NIL : args[5];
            __Usual pOdkialVolane = argCount < 7 ? __Usual._NIL : args[6];

            try {
                __Usual oResult;
                Object o;
                OleAutoObject GOLEAutoObjectFenrevia, GOLEAutoObjectSQLdatabazy, GOLEAutoObjectDms_Metadata, GOLEAutoObjectDms;
                int id;
                SQLSelect oV;
                String cSQL, TYP, NAZOV, POPIS, DETAIL1, DETAIL2, EVC, EVCZAZNAM, POZN,cSQLPDF,cRok;
                int iA, iRok, iEvcZaznamRok;


                cSQL = "";TYP=""; NAZOV=""; POPIS=""; DETAIL1=""; DETAIL2=""; EVC=""; EVCZAZNAM=""; POZN=""; cSQLPDF=""; cRok="";
                // A NIL caller tag becomes an empty string so that the string concatenation in the
                // debug log below works.
                if (IsNil(pOdkialVolane))
                    pOdkialVolane = "";

                // Without a mail database there is nothing to count, so the last year is used as
                // it is. Otherwise, if r_zaznam has no rows for the last year, the previous year
                // is used instead. The chosen cRok feeds the record query and the ROK field of the
                // two non-mail branches.
                if(Empty(G_POSTA_DATABAZA))
                { 
                    cRok = G_ROK_LAST;
                    iA =0;
                }
                else
                { 
                    cRok = G_ROK_LAST;
                    iA = (int)SelectPocet(G_POSTA_DATABAZA+".dbo.r_zaznam", "rok_dennik="+cRok);
                    if(iA == 0)
                        cRok = G_ROK_PREDCH;
                }

                cSQL = GServerName;
                // On a G_THINK setup, a server name matching "SERVER\SQL2014" in any letter case
                // is swapped for a fixed host before the name is used for login.
                if (G_THINK && (Upper(cSQL) =="SERVER\\SQL2014") )
                    cSQL = "10.10.10.101\\SQL2014";


                // The database list is built first because the login call below takes it as an
                // argument. "Samoneur" is always added, and "Posta" only when a mail database is
                // configured.
                GOLEAutoObjectSQLdatabazy = new OleAutoObject("vs2012lib.fenrevia.sql.databazy");
                if (GOLEAutoObjectSQLdatabazy.fInit)
                {
                    Send(GOLEAutoObjectSQLdatabazy, "Pridaj", "Samoneur", SQL_UCTZDROJ);
                    if (!Empty(G_POSTA_DATABAZA))
                        Send(GOLEAutoObjectSQLdatabazy, "Pridaj", "Posta", G_POSTA_DATABAZA);
                }
                else
                    OZT("vs2012lib.fenrevia.sql.databazy", "Chyba pri inicializácii (FInit) ");


                GOLEAutoObjectFenrevia = new OleAutoObject("vs2012lib.fenrevia.fenrevia");
                // The credential set is picked by cSQL, which is the possibly rewritten server
                // name. The object is a local declared above, not the shared one set up by
                // CreateOleObjectFenreVia.
                if (GOLEAutoObjectFenrevia.fInit)
                {
                    if (G_THINK && (cSQL == "THINKPAD\\SQLEXPRESS" || cSQL == "THINKPAD\\THINK2016" || cSQL == "THINKPAD"))
                        Send(GOLEAutoObjectFenrevia, "NastavPrihlasovacieUdaje", cSQL, "sa", "<sa-password>", GOLEAutoObjectSQLdatabazy);
                    else
                        Send(GOLEAutoObjectFenrevia, "NastavPrihlasovacieUdaje", cSQL, "tl", "<db-password>", GOLEAutoObjectSQLdatabazy);
                }
                else
                    OZT("vs2012lib.fenrevia.fenrevia", "Chyba pri inicializácii (FInit),pravdepodeobne neplatná registrácia vs2012.lib.");


                GOLEAutoObjectDms_Metadata = new OleAutoObject("vs2012lib.fenrevia.dms.tabulky.dms_metadata");
                
                if (GOLEAutoObjectDms_Metadata.fInit)
                {
                    if (pDruh == "pošta")
                    {
                        // rok_dennik is inserted as raw text from cRok, while the record id is
                        // escaped through SqlTextLiteral.
                        cSQLPDF = "select * from "+G_POSTA_DATABAZA+".dbo.r_zaznam where rok_dennik="+cRok+" and id_zaznam='" + SqlTextLiteral(pID_ZAZNAM) + "'";
                        oV = new SQLSelect(cSQLPDF, oSpojenie1);
                        oV.Execute();
                        // A query error and an empty result both log the SQL text and return NIL
                        // before any metadata is written. Only the empty-result path closes oV.
                        if (!(bool)ShowSelError_xide(false, false, oV))
                        {
                            OZT("WS_ZapisDoDMS", cSQLPDF);
                            return __Usual._NIL;
                        }
                        if (oV.EoF)
                        {
                            OZT("WS_ZapisDoDMS", cSQLPDF);
                            oV.Close();
                            return __Usual._NIL;
                        }
                        IVarPut(GOLEAutoObjectDms_Metadata, "id_ext_app", pID_ZAZNAM);
                        IVarPut(GOLEAutoObjectDms_Metadata, "VZNIK", "Vlastný");
                        IVarPut(GOLEAutoObjectDms_Metadata, "DRUH", "Pošta");
                        
                        TYP = (String) oV.FIELDGET(MailItemNames._smer_posty);
                        NAZOV = (String)oV.FIELDGET(MailItemNames._vec);
                        POPIS = (String)oV.FIELDGET(MailItemNames._cislo_konania);
                        // Both kind fields are cut to their first 20 characters; for example, a
                        // 30-character value keeps characters 1 to 20.
                        DETAIL1 = SubStr(oV.FIELDGET(MailItemNames._druh_posty1)
                          , 1
                          , 20);
                        DETAIL2 = SubStr(oV.FIELDGET(MailItemNames._druh_posty2), 1, 20);
                        iEvcZaznamRok = (int)oV.FIELDGET(MailItemNames._evc_zaznam_rok);
                        // The direction field picks the author source. For any value other than
                        // "O", the sent-by description and sender are used; for "O", the assigned
                        // description and recipient are used. The description is cut to 100
                        // characters.
                        EVCZAZNAM = SubStr((oV.FIELDGET(MailItemNames._smer_posty) != "O") ? oV.FIELDGET(MailItemNames._odoslane_popis) : oV.FIELDGET(MailItemNames._pridelene_popis), 1, 100);
                        EVC     = (String)((oV.FIELDGET(MailItemNames._smer_posty) != "O") ? oV.FIELDGET(MailItemNames._odoslane_kto) : oV.FIELDGET(MailItemNames._pridelene_komu));
                        POZN = (String)oV.FIELDGET(MailItemNames._druh_media);
                        iRok = (int)oV.FIELDGET(MailItemNames._rok_dennik);

                        IVarPut(GOLEAutoObjectDms_Metadata, "TYP", TYP);
                        IVarPut(GOLEAutoObjectDms_Metadata, "NAZOV", AllTrim(NAZOV));
                        IVarPut(GOLEAutoObjectDms_Metadata, "POPIS", AllTrim(POPIS));
                        IVarPut(GOLEAutoObjectDms_Metadata, "DETAIL1", AllTrim(DETAIL1));
                        IVarPut(GOLEAutoObjectDms_Metadata, "DETAIL2", AllTrim(DETAIL2));
                        // Str pads the number, so AllTrim is needed to turn a record number such
                        // as 125 into "125".
                        IVarPut(GOLEAutoObjectDms_Metadata, "EVC", AllTrim(Str(iEvcZaznamRok)));
                        IVarPut(GOLEAutoObjectDms_Metadata, "AUTOR_NAZ", AllTrim(EVCZAZNAM));
                        // The author address id is set only when the interna field is "N". For
                        // other records AUTOR_IDADR is left untouched.
                        if(oV.FIELDGET(MailItemNames._interna) == "N")
                            IVarPut(GOLEAutoObjectDms_Metadata, "AUTOR_IDADR", AllTrim(EVC));
                        IVarPut(GOLEAutoObjectDms_Metadata, "POZN", AllTrim(POZN));
                        IVarPut(GOLEAutoObjectDms_Metadata, "ROK", iRok);
                        IVarPut(GOLEAutoObjectDms_Metadata, "PRISTUP", "xxxx");
                        oV.Close();   
                    }
                    else if (pDruh == "iba DMS")
                    {    if(G_DANZNEHN)
                        {
                            // With G_DANZNEHN set, TYP comes from G_ROZDEL. Any value other than
                            // the four listed leaves TYP as the empty string set at the start.
                            if (G_ROZDEL == 2)
                                TYP = "DZN";
                            else if (G_ROZDEL == 31)
                                TYP = "PES";
                            else if (G_ROZDEL == 23)
                                TYP = "AUTPRED";
                            else if (G_ROZDEL == 24)
                                TYP = "AUTNEVYH";
                        }
                        else
                            TYP = (String)G_FORMAT[0];
                        
                        IVarPut(GOLEAutoObjectDms_Metadata, "id_ext_app", pID_ZAZNAM);
                        IVarPut(GOLEAutoObjectDms_Metadata, "VZNIK", "Vlastný");
                        IVarPut(GOLEAutoObjectDms_Metadata, "DRUH", "Pošta");
                        IVarPut(GOLEAutoObjectDms_Metadata, "TYP", TYP);
                        IVarPut(GOLEAutoObjectDms_Metadata, "NAZOV", SelectValueString("doklady","popis" ,"a_rok="+cRok+" and tmst='"+SqlTextLiteral(pTmstDoklad)+"'"));
                        IVarPut(GOLEAutoObjectDms_Metadata, "POPIS", G_PRIEZV);
                        IVarPut(GOLEAutoObjectDms_Metadata, "DETAIL1", "");
                        IVarPut(GOLEAutoObjectDms_Metadata, "DETAIL2", "");
                        // EVC joins three numbers with slashes: G_RODCIS, G_RODCIS1 and the
                        // rodcis1 column of the doklady row matched by year and timestamp. For
                        // example, 12, 3 and 7 give "12/3/7".
                        IVarPut(GOLEAutoObjectDms_Metadata, "EVC", AllTrim(Str(G_RODCIS))+"/"+AllTrim(Str(G_RODCIS1))+"/"+AllTrim(Str(SelectValueNumeric("doklady","rodcis1","a_rok="+cRok+" and tmst='"+SqlTextLiteral(pTmstDoklad)+"'"))));
                        IVarPut(GOLEAutoObjectDms_Metadata, "AUTOR_NAZ", G_PRIEZV);
                        IVarPut(GOLEAutoObjectDms_Metadata, "POZN", "");
                        IVarPut(GOLEAutoObjectDms_Metadata, "ROK", Val(cRok));
                        IVarPut(GOLEAutoObjectDms_Metadata, "SUMA", G_TLAC_SUMA);
                        IVarPut(GOLEAutoObjectDms_Metadata, "PRISTUP", "xxxx");
                    }
                    else if (pDruh == "notifikácia")
                    { 
                        // Notifications use the first G_FORMAT entry as TYP and a zero amount.
                        // Their EVC has only the first two numbers, so 12 and 3 give "12/3".
                        TYP = (String)G_FORMAT[0];
                        IVarPut(GOLEAutoObjectDms_Metadata, "id_ext_app", pID_ZAZNAM);
                        IVarPut(GOLEAutoObjectDms_Metadata, "VZNIK", "Vlastný");
                        IVarPut(GOLEAutoObjectDms_Metadata, "DRUH", "Notifikácia");
                        IVarPut(GOLEAutoObjectDms_Metadata, "TYP", TYP);
                        IVarPut(GOLEAutoObjectDms_Metadata, "NAZOV", "Notifikácia");
                        IVarPut(GOLEAutoObjectDms_Metadata, "POPIS", G_PRIEZV);
                        IVarPut(GOLEAutoObjectDms_Metadata, "DETAIL1", "");
                        IVarPut(GOLEAutoObjectDms_Metadata, "DETAIL2", "");
                        IVarPut(GOLEAutoObjectDms_Metadata, "EVC", AllTrim(Str(G_RODCIS))+"/"+AllTrim(Str(G_RODCIS1)));
                        IVarPut(GOLEAutoObjectDms_Metadata, "AUTOR_NAZ", G_PRIEZV);
                        IVarPut(GOLEAutoObjectDms_Metadata, "POZN", "");
                        IVarPut(GOLEAutoObjectDms_Metadata, "ROK", Val(cRok));
                        IVarPut(GOLEAutoObjectDms_Metadata, "SUMA", 0);
                        IVarPut(GOLEAutoObjectDms_Metadata, "PRISTUP", "xxxx");
                    }
                    else 
                    { 
                        // After logging the unknown kind, execution still continues to the DMS
                        // write below with no metadata fields set here.
                        OZT("WS_ZapisDoDMS","Neznámy druh "+pDruh);
                    }
                   
                }
                else
                {
                    OZT("vs2012lib.fenrevia.dms.tabulky.dms_metadata","false");
                    return -1;
                }
     
                // The debug line records the caller chain with "/WS_ZapisDoDMS" appended, plus the
                // kind and file name, under the DEBUG_TLAČ tag.
                debugwrite( __Usual._NIL , "DEBUG_TLAČ", G_TLAC_MIESTO , pOdkialVolane+"/WS_ZapisDoDMS", "Druh:"+pDruh+" Súbor:"+pSubor );

                GOLEAutoObjectDms = new OleAutoObject("vs2012lib.fenrevia.dms.dms");
                if (GOLEAutoObjectDms.fInit)
                {
                    // The posting code is set as the DMS user before the write.
                    IVarPut(GOLEAutoObjectDms, "Uzivatel", pKodPosta);
                    // The call returns a result object whose errorCode is checked. Any non-zero
                    // code logs errorMessage and returns -1.
                    o = __Usual.ToObject(Send(GOLEAutoObjectDms, "ZapisSuborSMetadata", GOLEAutoObjectDms_Metadata, pSubor));
                    if(IVarGet(o, "errorCode") != 0)
                    {
                        OZT("WS_ZapisDoDMS",IVarGet(o, "errorMessage"));
                        return -1;
                    }
                    // The document id is read from the metadata object only after a successful
                    // write, and it becomes the return value.
                    id = (int)IVarGet(GOLEAutoObjectDms_Metadata, "id");
                }
                else
                {
                    OZT("vs2012lib.fenrevia.dms","false");
                    return -1;
                }

                oResult = id;

                return oResult;
            }
            finally {if (argCount >= 7)                         args[6] = pOdkialVolane;}
        }

        /// <summary>
        /// Doubles each single quote so that the value can sit inside a '...' SQL literal; for
        /// example, a'b becomes a''b.
        /// </summary>
        private static string SqlTextLiteral(__Usual value)
        {
            return AsString(value).Replace("'", "''");
        }

        /// <summary>
        /// Reads the size settings from a "width,height,margin" string. For failure it returns the
        /// string "false" rather than a logical value.
        /// </summary>
        [ClipperCallingConvention(new[] { "pRozhodnutie", "pRozmery" })]
        public static __Usual Code128C_post_iban(params __Usual[] args)
        {
            int argCount = args == null ? 0 : args.Length;
            __Usual pRozhodnutie = argCount < 1 ? __Usual._NIL : args[0];
            __Usual pRozmery = argCount < 2 ? __Usual._NIL : args[1];

            OleAutoObject oref;
            string cQRC = "";
            string cRozmery = "";
            int iSirka = 0;
            int iVyska = 0;
            int iOkraj = 0;
            int iT=0;

            cRozmery = (string)pRozmery;
            // "200,50,5" traces as follows. The first comma is at position 4, which gives a width
            // of 200 and leaves "50,5". The next comma is at position 3, which gives a height of
            // 50 and a margin of 5. With fewer than two commas, the height stays 0.
            iT = (int)At(",", cRozmery);
            if(iT != 0)
            { 
                iSirka=(int) Val(SubStr(cRozmery,1,iT-1));
                cRozmery = SubStr(cRozmery,iT+1);
                iT = (int)At(",", cRozmery);
                    if(iT != 0)
                    { 
                        iVyska=(int) Val(SubStr(cRozmery,1,iT-1));
                        cRozmery = SubStr(cRozmery,iT+1);
                        iOkraj = (int)Val(cRozmery);
                    }
            }

            // A zero width or height, from a missing comma or a non-numeric part, shows all three
            // parsed values and stops before any OLE object is created.
            if((iSirka == 0) || (iVyska == 0))
            {
                OZT("Nesprávne rozmery","Šírka:"+AllTrim(Str(iSirka))+"\r\n"+"Výška:"+AllTrim(Str(iVyska))+"\r\n"+"Okraj:"+AllTrim(Str(iOkraj))+"\r\n");
                return "false";
            }

            oref = new OleAutoObject("vs2012lib.zxinglib.codegenerator");
            if (oref.fInit)
            {
                cQRC = "";
                return cQRC;
            }
            else
            {
                OZT("SaveQRCode - chyba","Pravdepodobne neplatná registrácia vs2012lib.zxinglib.codegenerator");
                return "false";
            }
        }


        [ClipperCallingConvention(new string[] { })]
        public static __Usual CreateOleObjectFenreVia(params __Usual[] args)
        {
            // This assigns the shared GOLEAutoObjectFenrevia, not a local, so later code reuses
            // this login.
            GOLEAutoObjectFenrevia = new OleAutoObject("vs2012lib.fenrevia.fenrevia");
            // The login call below is still sent when initialisation fails, after the error has
            // been shown.
            if (!GOLEAutoObjectFenrevia.fInit)
                OZT("vs2012lib.fenrevia.fenrevia", "Chyba pri inicializácii GOLEAutoObjectFenrevia");

            OleAutoObject GOLEAutoObjectSQLdatabazy;
            GOLEAutoObjectSQLdatabazy = new OleAutoObject("vs2012lib.fenrevia.sql.databazy");
            if (GOLEAutoObjectSQLdatabazy.fInit)
            {
                // Only the DaP database, registered under SQL_DATABAZA, is added, and the login
                // uses GServerName without the server rewrite done in WS_ZapisDoDMS.
                Send(GOLEAutoObjectSQLdatabazy, "Pridaj", "DaP", SQL_DATABAZA);
            }
            else
                OZT("vs2012lib.fenrevia.sql.databazy", "Chyba pri inicializácii (FInit) ");

            Send(GOLEAutoObjectFenrevia, "NastavPrihlasovacieUdaje", GServerName, "tl", "<db-password>", GOLEAutoObjectSQLdatabazy);

            return __Usual._NIL;
        }
    }
}
