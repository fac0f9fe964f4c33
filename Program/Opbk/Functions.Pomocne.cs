/*
 * Helper routines for the Opbk module, each exposed with the Clipper calling convention: arguments
 * arrive as a __Usual array and any missing trailing argument becomes NIL. One group queries the
 * database through the shared connection G.oSpojenie1 or the Util select helpers. This group
 * re-reads freshly inserted rows, maps a TYP_WS value to a format or constant symbol, and finds
 * the highest address id or a free variable symbol. Another group builds text: street-and-number
 * strings, an identifier cut from a sender string, and values taken from between XML-like tags.
 * Global state in G, such as G_ROK, G_TLAC_MIESTO and aHeader, is read and written along the way.
 */
using System;
using XSharp;
using XSharp.Internal;
using Core = XSharp.Core.Functions;
using RT = XSharp.RT.Functions;
using Util = UTILDZN.Functions;
using G = Global.Functions;

namespace Opbk
{
    public static partial class Functions
    {
        /// <summary>
        /// <para>Position insert after window open</para>
        /// <para> 	Nootify windows about true position after BrowseDatabase </para>
        /// </summary>
        [ClipperCallingConvention(new string[] { "pFile", "pTimeStamp" })]
        public static __Usual PrepocetPoInsert(params __Usual[] args)
        {
            // Same unpacking pattern in every function below: a null or short args array gives NIL
            // for each absent parameter instead of an index error.
            int count = args != null ? args.Length : 0;
            __Usual pFile = count >= 1 ? args[0] : __Usual._NIL;
            __Usual pTimeStamp = count >= 2 ? args[1] : __Usual._NIL;
            string sQ = "";
            __Usual oWindow = __Usual._NIL;
            // The wait window stays open while the inserted rows are read again and closes at the
            // end.
            oWindow = new TestOznam();
            // The window is shown before the query runs and closed afterwards, so it stays visible
            // for the whole select.
            RT.__InternalSend(oWindow, "Show", new __Usual[0]);
            __Usual timeStamp = pTimeStamp;
            if (RT.IsString(pTimeStamp))
            {
                // Single quotes are doubled so the timestamp stays inside the quoted literal of
                // the WHERE clause; non-string values are concatenated as they are.
                timeStamp = ((string)pTimeStamp).Replace("'", "''");
            }
            // Both "stavbyviac" and "stavbyjeden" read from the same yearly stavby table, not from
            // a table named after pFile.
            if (__Usual.__InexactEquals(pFile, "stavbyviac") || __Usual.__InexactEquals(pFile, "stavbyjeden"))
            {
                sQ = (string)((__Usual)("select * from stavby" + G.G_ROK + " where tmst='") + timeStamp + "'");
            }
            else
            {
                // For any other pFile, the table name is pFile plus the year in G.G_ROK, e.g.
                // "abc" with year 2023 gives "abc2023".
                string tabulka = (string)((__Usual)"" + pFile + G.G_ROK);
                // Doubling "]" keeps the table name inside the bracketed identifier; the rows are
                // filtered by the tmst column.
                sQ = (string)((__Usual)("select * from [" + tabulka.Replace("]", "]]") + "] where tmst='") + timeStamp + "'");
            }
            // The select runs on the shared connection G.oSpojenie1, and ShowSelError_xide then
            // reports any error from it.
            VO.SQLSelect oSel = new VO.SQLSelect(sQ, new __Usual((object)G.oSpojenie1));
            oSel.Execute();
            Util.ShowSelError_xide(false, false, new __Usual((object)oSel));
            // The window is closed with the argument true after the select, whether or not an
            // error was shown; the function itself always returns NIL.
            RT.__InternalSend(oWindow, "EndWindow", new __Usual[] { true });
            return __Usual._NIL;
        }

        /// <summary>
        /// <para>Transfer criterion type ws on format type, whare can by found in treeview map Source of data / Table system / Form / Format</para>
        /// </summary>
        [ClipperCallingConvention(new string[] { "ptyp" })]
        public static __Usual PrevodTypNaFormat(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual ptyp = count >= 1 ? args[0] : __Usual._NIL;
            string res = "";
            string oldSet = "";
            // G_TLAC_MIESTO is saved and set to this function's name for the duration of the call,
            // and restored before returning. Other code logs this value, for example the debug
            // write in SpracujXmlHeader_Pars.
            oldSet = G.G_TLAC_MIESTO;
            G.G_TLAC_MIESTO = "PrevodTypNaFormat";
            if (G.G_RB_TEAM && !G.G_IRSP2)
            {
                // Only when G_RB_TEAM is set and G_IRSP2 is not is the incoming type first
                // converted by TransformTypWS with mode 2.
                ptyp = EmailDLL.Functions.TransformTypWS(ptyp, 2);
            }
            __Usual typFilter = ptyp;
            if (RT.IsString(ptyp))
            {
                // Quotes are doubled for the SQL literal. The '%' and '_' characters are not
                // escaped, so they keep their LIKE wildcard meaning.
                typFilter = ((string)ptyp).Replace("'", "''");
            }
            // The year-scoped row of the CISPRISTUP table is looked up whose typ_ws contains the
            // type anywhere, because of the surrounding %; the trimmed Format column is returned.
            res = Core.AllTrim((string)Util.SelectValueString(G.GCISPRISTUP, "Format", (__Usual)("A_ROK='" + G.G_ROK + "' and typ_ws like '%") + typFilter + "%'"));
            // An empty result is reported with the original type in the message and is still
            // returned as the empty string.
            if (RT.Empty(res))
            {
                Util.OZT("PrevodTypNaFormat", (__Usual)"Neexistujúce TYP_WS " + ptyp + " v CISPRISTUP ");
            }
            G.G_TLAC_MIESTO = oldSet;
            return res;
        }

        /// <summary>
        /// <para>Convert criterion type ws in window TreeView formy- folder Format on criterion in folder Systemtable type type nformat cispristup on database MSSQL</para>
        /// <para>Previously need select correct table row in old evidence and criterion type opinion</para>
        /// </summary>
        [ClipperCallingConvention(new string[] { "ptyp" })]
        public static __Usual PrevodTypNaKS(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual ptyp = count >= 1 ? args[0] : __Usual._NIL;
            string res = "";
            string oldSet = "";
            oldSet = G.G_TLAC_MIESTO;
            G.G_TLAC_MIESTO = "PrevodTypNaKS";
            if (G.G_RB_TEAM && !G.G_IRSP2)
            {
                ptyp = EmailDLL.Functions.TransformTypWS(ptyp, 2);
            }
            __Usual typFilter = ptyp;
            if (RT.IsString(ptyp))
            {
                typFilter = ((string)ptyp).Replace("'", "''");
            }
            // Same lookup as PrevodTypNaFormat, but returns the KSymbol column instead of Format.
            res = Core.AllTrim((string)Util.SelectValueString(G.GCISPRISTUP, "KSymbol", (__Usual)("A_ROK='" + G.G_ROK + "' and typ_ws like '%") + typFilter + "%'"));
            if (RT.Empty(res))
            {
                Util.OZT("PrevodTypNaKS", (__Usual)"Neexistujúce TYP_WS " + ptyp + " v CISPRISTUP ");
            }
            G.G_TLAC_MIESTO = oldSet;
            return res;
        }

        /// <summary>
        /// <para>Sender convert sender on address</para>	
        /// </summary>
        [ClipperCallingConvention(new string[] { "pSender" })]
        public static __Usual SenderNaRC(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual pSender = count >= 1 ? args[0] : __Usual._NIL;
            string cres = "";
            string theSender = "";
            // The prefix of the trimmed sender decides the result; the checks are tried in the
            // order rc:, mailto:, ico:.
            theSender = Core.AllTrim((string)pSender);
            if (RT.__StringEquals(Core.Left(theSender, 3u), "rc:"))
            {
                // For "rc:" senders, characters from position 9 up to just before the first
                // underscore are taken; an underscore at 20 gives length 11, i.e. characters 9 to
                // 19. With no underscore, or one before position 9, the checked subtraction throws
                // OverflowException.
                uint underscorePos = Core.At("_", theSender);
                cres = RT.SubStr(theSender, 9, checked(underscorePos - 9u));
                if (G.G_RC_LOMITKO)
                {
                    // With G_RC_LOMITKO set, a slash goes after the sixth character, e.g.
                    // "1234567890" becomes "123456/7890".
                    cres = Core.Left(cres, 6u) + "/" + RT.SubStr(cres, 7);
                }
            }
            else if (RT.__StringEquals(Core.Left(theSender, 7u), "mailto:"))
            {
                cres = "mailto";
            }
            else if (RT.__StringEquals(Core.Left(theSender, 4u), "ico:"))
            {
                // For "ico:" senders, everything from character 10 to the end is returned.
                cres = RT.SubStr(theSender, 10);
            }
            else
            {
                // Any other sender yields the fixed placeholder "000000/0000".
                cres = "000000/0000";
            }
            return cres;
        }

        /// <summary>
        /// <para>Get max id in table addresss for new address, because in old evidence there was new address within send. </para>	
        /// <para>In new evidence id created manually.</para>
        /// <para>Primary keyi in table addresss is id.</para>
        /// </summary>
        [ClipperCallingConvention(new string[] { })]
        public static __Usual SQLMAX_ID_ADR(params __Usual[] args)
        {
            object oServer;
            string cSprava = "";
            int nhodn;
            // The database name comes from G.SQL_UCTZDROJ. The result is the current maximum
            // ID_ADR, not the next free id, so the caller has to add to it.
            cSprava = "Select hodn=max(ID_ADR) from " + G.SQL_UCTZDROJ + ".dbo.ADRESAR";
            oServer = __Usual.ToObject(Util.SQLSel(cSprava));
            RT.__InternalSend(new __Usual(oServer), "Execute", new __Usual[0]);
            // A non-NIL Status means the select failed; its Description is shown and 0 is returned
            // without closing the server.
            if (__Usual.__InexactNotEquals(RT.IVarGet(oServer, "Status"), __Usual._NIL))
            {
                Util.OZT("ERROR", RT.IVarGet(__Usual.ToObject(RT.IVarGet(oServer, "Status")), "Description"));
                return 0;
            }
            // EOF and BOF both true means no row came back, which is treated like an empty table
            // and returns 0.
            if ((bool)RT.IVarGet(oServer, "EOF") && (bool)RT.IVarGet(oServer, "BOF"))
            {
                RT.__InternalSend(new __Usual(oServer), "close", new __Usual[0]);
                return 0;
            }
            else
            {
                // The value is read from the column aliased hodn in the query, and the server is
                // closed before returning.
                nhodn = (int)RT.IVarGet(oServer, "hodn");
                RT.__InternalSend(new __Usual(oServer), "close", new __Usual[0]);
                return nhodn;
            }
        }

        /// <summary>
        /// <para>Function for create one item about naddress and housenumber</para>
        /// </summary>
        /// <param name="pulica">
        /// <para>Street</para>
        /// </param>
        /// <param name="lorientcislo">
        /// <para>Orientation number</para>
        /// </param>
        /// <param name="lsupisnecislo">
        /// <para>Conscription(supisne) number</para>
        /// </param>
        [ClipperCallingConvention(new string[] { "pulica", "lorientcislo", "lsupisnecislo" })]
        public static __Usual UlicaACislo(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual pulica = count >= 1 ? args[0] : __Usual._NIL;
            __Usual lorientcislo = count >= 2 ? args[1] : __Usual._NIL;
            __Usual lsupisnecislo = count >= 3 ? args[2] : __Usual._NIL;
            string cres = "";

            // Only a NIL street takes this branch. An empty string street falls to the else
            // branch, so "" with conscription number 12 gives " 12".
            if (__Usual.__InexactEquals(pulica, __Usual._NIL))
            {
                if (RT.Empty(lorientcislo) && RT.Empty(lsupisnecislo))
                {
                    cres = "";
                }
                else if (RT.Empty(lorientcislo))
                {
                    cres = (string)lsupisnecislo;
                }
                else if (RT.Empty(lsupisnecislo))
                {
                    cres = (string)lorientcislo;
                }
                else
                {
                    // Both numbers give conscription/orientation, e.g. 12 and 3 give "12/3".
                    cres = (string)(lsupisnecislo + (__Usual)"/" + lorientcislo);
                }
                return cres;
            }
            else
            {
                if (RT.Empty(lorientcislo) && RT.Empty(lsupisnecislo))
                {
                    cres = (string)pulica;
                }
                else if (RT.Empty(lorientcislo))
                {
                    cres = (string)(pulica + (__Usual)" " + lsupisnecislo);
                }
                else if (RT.Empty(lsupisnecislo))
                {
                    cres = (string)(pulica + (__Usual)" " + lorientcislo);
                }
                else
                {
                    // Street first, then the numbers after one space, e.g. "Hlavná", 12 and 3 give
                    // "Hlavná 12/3".
                    cres = (string)(pulica + (__Usual)" " + lsupisnecislo + (__Usual)"/" + lorientcislo);
                }
                return cres;
            }
        }

        /// <summary>
        /// <para>Create new payer, if not available previously</para>
        /// </summary>
        [ClipperCallingConvention(new string[] { "pks", "prcmanzel" })]
        public static __Usual VytvorEvidpopl(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual pks = count >= 1 ? args[0] : __Usual._NIL;
            __Usual prcmanzel = count >= 2 ? args[1] : __Usual._NIL;
            int nrodcis;
            // The result of InsEvidPopl is cast to int and becomes this function's return value
            // when it is positive.
            nrodcis = (int)InsEvidPopl(pks, prcmanzel);
            // InsEvidPopl returning 0 or -1 means the payer was not created, and 0 is passed on
            // to the caller.
            if (nrodcis <= 0)
            {
                // The error message takes its name from aUserValues[2][1], so that entry must be
                // filled before this call.
                Util.OZT("Error", (__Usual)"Chyba pri zaradení poplatníka " + ((IIndexer)aUserValues[2])[1]);
                return 0;
            }
            return nrodcis;
        }

        /// <summary>
        /// <para>Search biggest variable symbol in table evidpopl, for create new variable symbol for new taxpayer</para>
        /// </summary>
        [ClipperCallingConvention(new string[] { "pprav" })]
        public static __Usual ZistiMaxRodcis(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual pprav = count >= 1 ? args[0] : __Usual._NIL;
            int nres = 0;
            string cSprava = "";
            // Base query: the largest rodcis+1 below G_NEZNAMY_0 that is itself not yet a rodcis.
            // With rodcis 1, 2, 3, 7 and a limit of 100, the candidates 2, 3, 4, 8 shrink to 4 and
            // 8, so the result is 8.
            cSprava = "select SelectInt=Max(rodcis+1) from evidpopl where rodcis+1 < " + G.G_NEZNAMY_0;
            // Only the first matching branch adds a range. The EkoPodnik version adds none. The
            // G_DANZNEHN ranges are reached only when the branch for the current pprav value has
            // an empty limit.
            if (RT.__StringEquals(G.G_VERSION, "Dunajská Streda") && RT.__StringEquals(Core.Upper((string)G.G_FORMAT_BEZ_ROK[0]), "JASLE"))
            {
                cSprava += " and rodcis<200";
            }
            else if (RT.__StringEquals(G.G_VERSION, "Staré Mesto") && RT.__StringEquals(Core.Upper((string)G.G_FORMAT_BEZ_ROK[0]), "VEREJ"))
            {
                // This branch replaces the query with min, so with the example values above it
                // returns 4, the lowest gap.
                cSprava = "select SelectInt=min(rodcis+1) from evidpopl where rodcis < " + G.G_NEZNAMY_0;
            }
            else if (RT.__StringEquals(G.G_VERSION, "EkoPodnik"))
            {
            }
            else if (RT.__StringEquals(G.G_VERSION, "Nové Mesto") && RT.__StringEquals(Core.Upper((string)G.G_FORMAT_BEZ_ROK[0]), "JASLE"))
            {
                cSprava += " and rodcis<40001";
            }
            else if ((bool)pprav && !RT.Empty(G.G_MAXPRAV))
            {
                // G_MAXPRAV, G_MAXFYZ, G_MAXDZN and G_MAXPOPL are appended right after "rodcis+1
                // ", so each must hold the comparison operator together with its operand.
                cSprava += " and rodcis+1 " + G.G_MAXPRAV;
            }
            else if ((bool)(!pprav) && !RT.Empty(G.G_MAXFYZ))
            {
                cSprava += " and rodcis+1 " + G.G_MAXFYZ;
            }
            else if (G.G_DANZNEHN && !RT.Empty(G.G_MAXDZN))
            {
                cSprava += " and rodcis+1 " + G.G_MAXDZN;
            }
            else if (!G.G_DANZNEHN && !RT.Empty(G.G_MAXPOPL))
            {
                cSprava += " and rodcis+1 " + G.G_MAXPOPL;
            }
            // This exclusion is appended in every case and keeps the result from matching an
            // existing rodcis.
            cSprava += " and rodcis+1 not IN (select rodcis from evidpopl)";
            VO.SQLSelect slocopko;
            slocopko = new VO.SQLSelect(cSprava, new __Usual((object)G.oSpojenie1));
            // A select error, as reported by ShowSelError_xide, makes the function return NIL
            // instead of a number.
            if (!(bool)Util.ShowSelError_xide(false, false, new __Usual((object)slocopko)))
            {
                return __Usual._NIL;
            }
            // A NIL SELECTINT means no value met the chosen condition, so the else branch falls
            // back to the lowest free value in the whole range.
            if (__Usual.__InexactNotEquals(((VO.DataServer)slocopko).FIELDGET(new __Symbol("SELECTINT")), __Usual._NIL))
            {
                nres = (int)((VO.DataServer)slocopko).FIELDGET(new __Symbol("SELECTINT"));
                ((VO.DataServer)slocopko).Close();
                return nres;
            }
            else
            {
                ((VO.DataServer)slocopko).Close();
                Util.OZT("Upozornenie", "Žiadny voľný variabilný symbol pre nastavenú podmienku, bude použitý prvý voľný variabilný symbol.");
                // The fallback compares rodcis, not rodcis+1, with G_NEZNAMY_0, so it can return
                // G_NEZNAMY_0 itself.
                cSprava = "select SelectInt=min(rodcis+1) from evidpopl where rodcis+1 not in(select rodcis from evidpopl)";
                cSprava += " and rodcis < " + G.G_NEZNAMY_0;
                slocopko = new VO.SQLSelect(cSprava, new __Usual((object)G.oSpojenie1));
                if (!(bool)Util.ShowSelError_xide(false, false, new __Usual((object)slocopko)))
                {
                    return __Usual._NIL;
                }
                if (__Usual.__InexactNotEquals(((VO.DataServer)slocopko).FIELDGET(new __Symbol("SELECTINT")), __Usual._NIL))
                {
                    nres = (int)((VO.DataServer)slocopko).FIELDGET(new __Symbol("SELECTINT"));
                    ((VO.DataServer)slocopko).Close();
                    return nres;
                }
                else
                {
                    ((VO.DataServer)slocopko).Close();
                    Util.OZT("Nie je možné vytvoriť rodcis,všetky pozície 0-" + G.G_NEZNAMY_0 + " sú obsadené");
                    // -1 means no free value exists at all; VytvorEvidpopl treats any result of 0
                    // or less as a failed insert.
                    return -1;
                }
            }
        }

        /// <summary>
        /// <para>Processing of the header of an email or a web service</para>
        /// </summary>
        [ClipperCallingConvention(new string[] { "pxml" })]
        public static __Usual SpracujXmlHeader_Pars(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual pxml = count >= 1 ? args[0] : __Usual._NIL;
            string typFormulara = "";
            string formTyp = "";
            string typForm = "";
            string xmlCelkovo = "";
            object retdata;
            if (G.G_RB_TEAM)
            {
                // With G_RB_TEAM set, nothing is parsed and aHeader is left untouched.
                return false;
            }
            xmlCelkovo = (string)pxml;
            retdata = __Usual.ToObject(EmailDLL.Functions.WS_Pars(xmlCelkovo));
            // The delivery form is read from the parsed object along body, Dorucenie,
            // FormaDoruceniaRozhodnutia, TypSposobuDorucenia and stored as a label/value pair in
            // aHeader[2].
            typForm = (string)RT.IVarGet(__Usual.ToObject(RT.IVarGet(__Usual.ToObject(RT.IVarGet(__Usual.ToObject(RT.IVarGet(retdata, "body")), "Dorucenie")), "FormaDoruceniaRozhodnutia")), "TypSposobuDorucenia");
            ((IIndexer)G.aHeader[2])[0] = "Forma výstupu";
            ((IIndexer)G.aHeader[2])[1] = typForm;
            // aHeader[4][1] is read and logged before NulujGlobalArray is called, so the logged
            // form type is the value present on entry.
            formTyp = (string)((IIndexer)G.aHeader[4])[1];
            Util.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "spracujXmlHeader_Pars", "Call from " + G.G_TLAC_MIESTO, "typ podania=" + formTyp);
            NulujGlobalArray();
            // The person type comes from body, Ziadatel, TypOsoby, pCode.
            typFormulara = (string)RT.IVarGet(__Usual.ToObject(RT.IVarGet(__Usual.ToObject(RT.IVarGet(__Usual.ToObject(RT.IVarGet(retdata, "body")), "Ziadatel")), "TypOsoby")), "pCode");
            if (!(RT.__StringEquals(typFormulara, "FO") || RT.__StringEquals(typFormulara, "FOP") || RT.__StringEquals(typFormulara, "PO")))
            {
                // Any code other than FO, FOP or PO, including an empty one, is stored as FO.
                typFormulara = "FO";
            }
            ((IIndexer)G.aHeader[5])[0] = "Typ osoby";
            ((IIndexer)G.aHeader[5])[1] = typFormulara;
            return true;
        }

        /// <summary>
        /// function get value from text - find between first opening and first closing catches
        /// pdefault - value returned if the opening catch is not found
        /// </summary>
        [ClipperCallingConvention(new string[] { "pdata", "pNazov", "plen", "pDefault" })]
        public static __Usual XmlData(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual pdata = count >= 1 ? args[0] : __Usual._NIL;
            __Usual pNazov = count >= 2 ? args[1] : __Usual._NIL;
            __Usual plen = count >= 3 ? args[2] : __Usual._NIL;
            __Usual pDefault = count >= 4 ? args[3] : __Usual._NIL;
            uint posOd, posDo, len;
            string cHod = "";
            string cPlus = "";
            // pNazov is the full opening tag, e.g. "<b>". Its length is skipped to reach the
            // value, and the closing tag is made by replacing every "<" with "</".
            len = RT.Len(pNazov);
            cPlus = RT.StrTran(pNazov, "<", "</");
            // At returns 1-based positions, or 0 when the text is not found.
            posOd = Core.At((string)pNazov, (string)pdata);
            // A missing opening tag gives pDefault if it was passed, otherwise an empty string.
            if (posOd == 0u)
            {
                if (__Usual.__InexactNotEquals(pDefault, __Usual._NIL))
                {
                    cHod = (string)pDefault;
                    return cHod;
                }
                return "";
            }
            // The closing tag is searched from the start of pdata, not after the opening tag; a
            // closing tag that comes first makes the checked subtraction below throw
            // OverflowException.
            posDo = Core.At(cPlus, (string)pdata);
            if (posDo == 0u)
            {
                // A missing closing tag returns this fixed text instead of a value, so callers
                // cannot tell it apart from data by type.
                return "Chyba </ ";
            }
            // Example: pdata "<a><b> 5 </b></a>" with "<b>" gives posOd 4, posDo 10 and length
            // 10-4-3 = 3, i.e. " 5 ", trimmed to "5".
            cHod = Core.AllTrim(RT.SubStr(pdata, checked(posOd + len), checked(posDo - posOd - len)));
            return cHod;
        }

        /// <summary>
        /// function get value from text - find between first opening and first closing catches
        /// pdefault - value returned if the opening catch is not found
        /// pOdPozicie - From which position to start
        /// ppocNazov1 - find optional in text before text ppocN
        /// example: XmlData_lomtec(pData,"<palda>","<dat:palda>",,"<dat:zoznamPrilohNKU",len(pData)+1)
        /// </summary>
        [ClipperCallingConvention(new string[] { "pdata", "ppocNazov", "pNazov", "pDefault", "ppocNazov1", "pOdPozicie" })]
        public static __Usual XmlData_lomtec(params __Usual[] args)
        {
            int count = args != null ? args.Length : 0;
            __Usual pdata = count >= 1 ? args[0] : __Usual._NIL;
            __Usual ppocNazov = count >= 2 ? args[1] : __Usual._NIL;
            __Usual pNazov = count >= 3 ? args[2] : __Usual._NIL;
            __Usual pDefault = count >= 4 ? args[3] : __Usual._NIL;
            __Usual ppocNazov1 = count >= 5 ? args[4] : __Usual._NIL;
            __Usual pOdPozicie = count >= 6 ? args[5] : __Usual._NIL;
            uint posOd, posPoc, posDo, len;
            string cHod = "";
            string cPlus = "";
            len = RT.Len(pNazov);
            cPlus = RT.StrTran(pNazov, "<", "</");
            // With pOdPozicie given, the search for the starting tag begins there, which lets a
            // caller step through repeated blocks.
            if (RT.Empty(pOdPozicie))
            {
                posOd = Core.At((string)ppocNazov, (string)pdata);
            }
            else
            {
                posOd = Core.At3((string)ppocNazov, (string)pdata, (uint)pOdPozicie);
            }
            // Unlike XmlData, a missing starting tag returns an empty string even when pDefault is
            // given; pDefault applies only when pNazov is missing.
            if (posOd == 0u)
            {
                return "";
            }
            if (__Usual.__InexactEquals(ppocNazov, pNazov))
            {
                posOd = checked(posOd + 1u);    // pri rovnakom nazve musime posunut aspon o jednu poziciu, aby sme nasli datoz ...
            }
            if (!RT.Empty(ppocNazov1)) // opcionalny typ / vyselektovanie skupiny prakov rovnakeho nazvu
            {
                posOd = Core.At3((string)ppocNazov1, (string)pdata, posOd); // hladat od pozicie posOd
                if (posOd == 0u)
                {
                    return "";
                }
            }
            // The value tag is searched only from posOd on. For "<x><v>1</v></x><y><v>2</v></y>"
            // with ppocNazov "<y>" and pNazov "<v>", the "<v>" inside y is found and "2" is
            // returned.
            posPoc = Core.At3((string)pNazov, (string)pdata, posOd);
            if (posPoc == 0u)
            {
                if (__Usual.__InexactNotEquals(pDefault, __Usual._NIL))
                {
                    cHod = (string)pDefault;
                    return cHod;
                }
                return "";
            }
            // The closing tag is searched from the value tag's position, so an earlier closing tag
            // of the same name is skipped.
            posDo = Core.At3(cPlus, (string)pdata, posPoc);
            if (posDo == 0u)
            {
                return "Chyba </";
            }
            // The length is the distance from the end of the opening tag to the closing tag, and
            // the value is trimmed as in XmlData.
            cHod = Core.AllTrim(RT.SubStr(pdata, checked(posPoc + len), checked(posDo - (posPoc + len))));
            return cHod;
        }
    }
}
