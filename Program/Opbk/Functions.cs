/*
 * Builds the global auData1 list of incoming filings, one row per filing ID fetched from a web
 * service. Type codes from G_TYP_WS are filtered by G_ROZDEL and split into three-character codes.
 * Each code is sent to one of the WS_R1 lookups, and every returned ID is paired with its code.
 * Each pair then has its header loaded into the shared aHeader and is checked against the queried
 * types and the current year. Surviving filings get a status code and text from the referent
 * check, existing-record counts and the sender lookup. Once the wait window is opened, it is
 * closed before every return.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using XSharp;
using global::XSharp.Internal;

namespace Opbk
{
    public static partial class Functions
    {
        /// <summary>
        /// The result is true on every path. The real outcome is Global.Functions.auData1, which is
        /// emptied first, so callers see an empty list when the work flag is off or nothing is
        /// found.
        /// </summary>
        [ClipperCallingConvention(new string[] { })]
        public static __Usual NaplnauData1Upvs(params __Usual[] args)
        {
            string lID = "";
            string lDoporuceny = "";
            string lInterny = "", lKonecny = "", cTyp = "";
            string lPravna = "", cRefer;
            string cZtyp;
            string lVyraz;
            int i, j;
            __Array aTyp;
            __Array aTypUpvs;
            __Array aIDx;
            __Array a_ID;
            string itmp = "";
            string lOrgDesc = "";
            int nPertypv;
            HodinyOkno oWait;

            UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "NaplnauData1Upvs", "Call from " + Global.Functions.G_TLAC_MIESTO, "Tlačítko ÚPVS alebo refresh zoznamu neprevzatých  podaní");
            Global.Functions.auData1 = new __Array(new __Usual[] {});

            if (!Global.Functions.G_IR_Work)    // testovaci rezim
            {
                return true;
            }
            oWait = new HodinyOkno(new __Usual((object)Global.Functions.oShellOkno));
            XSharp.RT.Functions.__InternalSend(new __Usual((object)oWait), "Info", "Hľadanie podaní ÚPVS", "Čakaj");

            aTyp = (__Array)Napln_aKod();
            aTypUpvs = new __Array(new __Usual[] {});
            // nPertypv first holds the G_ROZDEL split. With 0 all types are kept; 2 keeps only
            // entries containing "024"; 31 keeps entries containing "016" or "036"; 24 keeps
            // entries starting with "014"; 23 keeps entries starting with "015". Entries matching
            // none of these patterns always pass. Later the same variable holds a record count.
            nPertypv = Global.Functions.G_ROZDEL;
            for (i = 1; i <= XSharp.RT.Functions.Len(Global.Functions.G_TYP_WS); i += 1)            // v decku su strednicky
            {
                cZtyp = XSharp.Core.Functions.AllTrim((string)Global.Functions.G_TYP_WS[ i - 1]);
                if (XSharp.RT.Functions.Empty(cZtyp))
                {
                    continue;
                }

                // This is a contains check, not a prefix check. It runs before the 016/036 test,
                // so an entry holding both "024" and "016" follows the rule for 2.
                if (XSharp.Core.Functions.At("024", cZtyp) != 0)
                {
                    if (nPertypv != 0 && nPertypv != 2)
                    {
                        continue;
                    }
                }
                else if (XSharp.Core.Functions.At("016", cZtyp) != 0 || XSharp.Core.Functions.At("036", cZtyp) != 0)
                {
                    if (nPertypv != 0 && nPertypv != 31)
                    {
                        continue;
                    }
                }
                else if (XSharp.RT.Functions.__StringEquals(XSharp.Core.Functions.Left(cZtyp, 3), "014"))
                {
                    if (nPertypv != 0 && nPertypv != 24)
                    {
                        continue;
                    }
                }
                else if (XSharp.RT.Functions.__StringEquals(XSharp.Core.Functions.Left(cZtyp, 3), "015"))
                {
                    if (nPertypv != 0 && nPertypv != 23)
                    {
                        continue;
                    }
                }

                if (XSharp.RT.Functions.Len(cZtyp) == 3)                // ak je v zozname iba typ uloz ho a koniec
                {
                    XSharp.RT.Functions.AAdd(aTypUpvs, cZtyp);
                }
                else
                {
                    for (j = 1; j <= 5; j += 1)                        // 5 v zozname pre create je 015+60104
                    {
                        XSharp.RT.Functions.AAdd(aTypUpvs, XSharp.Core.Functions.Left(cZtyp, 3));
                        if (XSharp.RT.Functions.Len(cZtyp) > 3)                // ak este v zozname je orezeme a praca
                        {
                            // Drops the code and its one-character separator. For "015;016", "015"
                            // is added, cZtyp becomes "016", that code is added on the next pass,
                            // and the loop ends because its length is 3. At most five codes come
                            // from one entry.
                            cZtyp = XSharp.RT.Functions.SubStr(cZtyp, 5);
                        }
                        else
                        {
                            break;
                        }
                    }

                }
            }
            aIDx = new __Array(new __Usual[] {});
            cRefer = "";
            for (j = 1; j <= XSharp.RT.Functions.Len(aTypUpvs); j += 1)
            {
                // cRefer collects the queried codes, separated by spaces, for the debug line after
                // the loop.
                cRefer = (string)(cRefer + aTypUpvs[ j - 1] + " ");
                // The RB_TEAM portal lists its filings through IRSP2 or tucs.
                if (Global.Functions.G_RB_TEAM)
                {
                    a_ID = (__Array)(Global.Functions.G_IRSP2 ? EmailDLL.Functions.WS_R1_IRSP2(aTypUpvs[ j - 1]) : EmailDLL.Functions.WS_R1_RB_TEAM(aTypUpvs[ j - 1]));
                }
                else
                {
                    a_ID = (__Array)EmailDLL.Functions.WS_R1(aTypUpvs[ j - 1]);
                }
                // The work flag is tested again after each web-service call. If it is now off, the
                // window is closed and the method ends with auData1 still empty.
                if (!Global.Functions.G_IR_Work)    // testovaci rezim
                {
                    XSharp.RT.Functions.__InternalSend(new __Usual((object)oWait), "EndDialog");
                    return true;
                }

                for (i = 1; i <= XSharp.RT.Functions.Len(a_ID); i += 1)
                {
                    lID = (string)a_ID[ i - 1];
                    // A three-character ID already in aIDx is skipped only when G_THINK is set,
                    // matched on the first element of each stored pair. Otherwise duplicates are
                    // kept, one pair per type that returned them.
                    if (XSharp.RT.Functions.Len(lID) == 3 && Global.Functions.G_THINK && XSharp.RT.Functions.AScanExact(aIDx, new __Usual((object)new CodeBlock(new ItemMapper<__Usual, __Usual>(x => x[0] == lID), "{|x|x[1]=lID}"))) != 0)
                    {
                        continue;
                    }

                    // Each entry is a pair {ID, type code}. The next loop reads element 0 as the
                    // ID and element 1 as the type.
                    XSharp.RT.Functions.AAdd(aIDx, new __Array(new __Usual[] {lID, aTypUpvs[ j - 1]}));
                }

            }
            UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "NaplnauData1Upvs", "Call from " + Global.Functions.G_TLAC_MIESTO, "Typy WS:" + cRefer + "   len(aID)=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(XSharp.RT.Functions.Len(aIDx))));
            // No type returned any ID, so the window closes and auData1 stays empty.
            if (XSharp.RT.Functions.Len(aIDx) == 0)
            {
                XSharp.RT.Functions.__InternalSend(new __Usual((object)oWait), "EndDialog");
                return true;
            }

            for (i = 1; i <= XSharp.RT.Functions.Len(aIDx); i += 1)
            {
                lID = (string)aIDx[ i - 1][0];
                lOrgDesc = (string)aIDx[ i - 1][1];

                // Only for the Velrifen version and type 016, filings are kept when their content
                // contains the dog-tax element.
                if (XSharp.RT.Functions.__StringEquals( Global.Functions.G_VERSION, "Velrifen") && XSharp.RT.Functions.__StringEquals( lOrgDesc, "016"))
                {
                    // In G_THINK mode the content comes from WS_R2Test, keyed by the type code
                    // instead of the filing ID.
                    if (Global.Functions.G_THINK)
                    {
                        lVyraz = (string)EmailDLL.Functions.WS_R2Test(lOrgDesc, true);
                    }
                    else
                    {
                        lVyraz = (string)EmailDLL.Functions.WS_R2(lID, true);
                    }
                    if (XSharp.Core.Functions.At("<PriznanieKDaniZaPsa>", lVyraz) == 0)
                    {
                        continue;
                    }
                }
                Global.Functions.G_TLAC_MIESTO = "NaplnauData1Upvs";
                // Loading the header fills Global.Functions.aHeader, which the rest of this pass
                // reads. A false result skips the filing.
                if (!(Global.Functions.G_RB_TEAM ? Napln_aHeader_RB_TEAM(lID, lOrgDesc) : Napln_aHeader(lID, lOrgDesc, false)))
                {
                    continue;
                }
                // Also drops filings whose type code is empty or is not among the codes queried in
                // this run.
                if (XSharp.RT.Functions.Empty(lOrgDesc) || XSharp.RT.Functions.AScan(aTypUpvs, lOrgDesc) == 0)
                {
                    continue;
                }
                itmp = (string)Global.Functions.aHeader[ 0 ][ 1 ];
                // A filing is listed only when the last four characters of header field 0 equal
                // G_ROK.
                if (XSharp.RT.Functions.__StringEquals( Global.Functions.G_ROK , XSharp.Core.Functions.Right(itmp, 4)))
                {
                }
                else
                {
                    XSharp.RT.Functions.__InternalSend(new __Usual((object)oWait), "EndDialog");
                    continue;
                }

                // With a single configured format, every filing uses the first G_INDKS and
                // G_FORMAT entries. Otherwise both values are derived from the type code, and the
                // internal name gets G_ROK appended.
                if (XSharp.RT.Functions.Len(Global.Functions.G_FORMAT) == 1)
                {
                    lKonecny = (string)Global.Functions.G_INDKS[ 0 ];
                    lInterny = (string)Global.Functions.G_FORMAT[ 0 ];
                }
                else
                {
                    lKonecny = (string)PrevodTypNaKS(lOrgDesc);
                    lInterny = XSharp.Core.Functions.Upper((string)PrevodTypNaFormat(lOrgDesc) ) + Global.Functions.G_ROK;
                }

                if (XSharp.RT.Functions.__StringEquals( lInterny , "PES") || XSharp.RT.Functions.__StringEquals( lInterny , "AUTNEVYH") || XSharp.RT.Functions.__StringEquals( lInterny , "AUTPRED"))
                {
                    lInterny = "sub_" + lInterny;
                }

                // lPravna is header field 3 in lower case. It is compared below against the codes
                // returned by Napln_aKod.
                lPravna = XSharp.Core.Functions.Lower((string)Global.Functions.aHeader[ 3 ][ 1 ]);            // ci je potrebne vystavit novu alebo nesuvisiacu

                j = 0;
                lDoporuceny = "";
                // The third argument is built as a by-reference usual, so HladajEvidpoplSender can
                // write a recommendation text into senderArgs[2]. The next line reads it back. The
                // returned number j is stored in the row.
                __Usual[] senderArgs = new __Usual[] { Global.Functions.aHeader[ 6 ][ 1 ], aIDx[ i - 1][0], new __Usual(lDoporuceny, true) };
                j = (int)HladajEvidpoplSender(senderArgs);
                lDoporuceny = (string)senderArgs[2];

                cTyp = (string)UTILDZN.Functions.PopisSluzby(lOrgDesc);
                // Status precedence follows the order of the checks below. N is the default, B
                // applies when lPravna is empty or not in aTyp, E when a record with this ID
                // already exists, and X, carrying the recommendation text, is set last and
                // overrides the rest.
                cZtyp = "N";
                lVyraz = "Nové podanie";
                if (!XSharp.RT.Functions.Empty(lPravna) && XSharp.RT.Functions.AScan(aTyp, lPravna) != 0)
                {
                }
                else
                {
                    cZtyp = "B";
                    lVyraz = "Nesprávny referent";
                }

                if (XSharp.RT.Functions.__StringEquals( lOrgDesc , "024"))
                {
                    // Type 024 records may sit in any of three tables, so their counts are summed.
                    // The ID is quoted with each single quote doubled, so a'b becomes 'a''b'.
                    nPertypv = (int)(UTILDZN.Functions.SelectPocet(Global.Functions.G_DBBYT, "id_upvs='" + (lID ?? "").Replace("'", "''") + "'" ) +
                        UTILDZN.Functions.SelectPocet(Global.Functions.G_DBSTAVBY, "id_upvs='" + (lID ?? "").Replace("'", "''") + "'" )
                        + UTILDZN.Functions.SelectPocet(Global.Functions.G_DBPOZEMKY, "id_upvs='" + (lID ?? "").Replace("'", "''") + "'" ) );
                }
                else
                {
                    // Other types are counted in the table named by lInterny, using the same
                    // quoting.
                    nPertypv = (int)UTILDZN.Functions.SelectPocet(lInterny, "id_upvs='" + (lID ?? "").Replace("'", "''") + "'" );
                }

                if (nPertypv > 0)
                {
                    cZtyp = "E";
                    lVyraz = "Podanie už existuje";
                }

                if (j == 0 && XSharp.RT.Functions.__StringEquals( cZtyp , "O"))
                {
                    cZtyp = "B";
                    lVyraz = "Pre opravu musí existovať";
                }

                if (!XSharp.RT.Functions.Empty(lDoporuceny))
                {
                    cZtyp = "X";
                    lVyraz = lDoporuceny;
                }

                cRefer = "";
                // Row layout: position in aIDx (numbers skip dropped filings), ID, sender result
                // j, service description, header field 6, status text, type code, lKonecny,
                // lPravna, status code, header field 0.
                XSharp.RT.Functions.AAdd(Global.Functions.auData1, new __Array(new __Usual[] {i, aIDx[ i - 1][0], j, cTyp, Global.Functions.aHeader[ 6 ][ 1 ], lVyraz, lOrgDesc, lKonecny, lPravna, cZtyp, itmp}));
            }

            // Normal end: the wait window opened before the lookups is closed once all IDs have
            // been processed.
            XSharp.RT.Functions.__InternalSend(new __Usual((object)oWait), "EndDialog");
            return true;
        }
    }
}
