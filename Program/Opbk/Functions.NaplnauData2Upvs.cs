/*
 * Builds the global list auData2 of submissions that have a ÚPVS id but no notification date. It
 * walks the entries of G_FORMAT, reads the table for each entry over oSpojenie1, and adds one
 * small array per row. Each array holds the entry's 1-based position, the id, the person fields,
 * the payment symbol, the format, the type and the number of attachments returned by NaplnPrilohy.
 * G_ROZDEL decides which groups of formats are read. A progress window stays open while the tables
 * are read and is closed at the end.
 */
using XSharp;
using XSharp.Internal;
using VO;

#pragma warning disable 1591


namespace Opbk
{
    public static partial class Functions
    {
        [ClipperCallingConvention(new string[] { })]
        public static __Usual NaplnauData2Upvs(params __Usual[] args)
        {
            SQLSelect ms;
            string dotaz = "";
            string ks = "";
            string cisloWS = "";
            string popis_ws = "";
            int odved;
            int nuic;
            uint pocetPriloh;
            __Array aPrilohy;
            object oChrono;
            bool majetokNacitany = false;

            // In G_RB_TEAM mode the work goes to NaplnauData2Upvs_RB_TEAM, and its result is
            // returned before auData2 is cleared.
            if (Global.Functions.G_RB_TEAM)
            {
                return (bool)NaplnauData2Upvs_RB_TEAM();
            }

            // Vynuluj pole
            Global.Functions.auData2 = new __Array(new __Usual[0]);

            // When G_OPBK is empty, the function returns true and leaves auData2 as the empty
            // array set just above. No progress window has been opened yet on this path.
            if (XSharp.RT.Functions.Empty(Global.Functions.G_OPBK))
            {
                return true;
            }

            oChrono = new HodinyOkno(Global.Functions.oShellOkno);
            XSharp.RT.Functions.Send(oChrono, "Info", "Nespracované podania ÚPVS", "Čakaj");

            UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "NaplnauData2Upvs", "Call from " + Global.Functions.G_TLAC_MIESTO, "Tlačítko ÚPVS alebo refresh zoznamu prevzatých podaní");

            aPrilohy = new __Array(new __Usual[0]);
            // odved filters the groups that are read. 0 reads every group, 2 reads only the
            // property tables, 31 reads PES, 24 reads AUTNEVYH and 23 reads AUTPRED. Other formats
            // are read whatever its value.
            odved = Global.Functions.G_ROZDEL;
            // For this CCODE the G_ROZDEL split is ignored and every group is read.
            if (Global.Functions.CCODE == "taltefen")
            {
                odved = 0;
            }

            // j is 1-based and is stored as the first element of every row. idx is the 0-based
            // index into G_TYP_WS, G_FORMAT_BEZ_ROK and G_FORMAT, so j = 1 reads the arrays at
            // index 0.
            for (uint j = 1; j <= XSharp.RT.Functions.Len((__Usual)Global.Functions.G_FORMAT); j++)
            {
                int idx = (int)j - 1;
                // Entries without a G_TYP_WS value add no rows.
                if (XSharp.RT.Functions.Empty(Global.Functions.G_TYP_WS[idx]))
                {
                    continue;
                }

                __Usual format = Global.Functions.G_FORMAT_BEZ_ROK[idx];

                // The first property format reads all three property tables for the year at once.
                // Later property formats are skipped, and the loop goes on with the other entries
                // in G_FORMAT.
                if (__Usual.__InexactEquals(format, "BYT") || __Usual.__InexactEquals(format, "STAVBY") || __Usual.__InexactEquals(format, "POZEMKY"))
                {
                    if (odved != 0 && odved != 2)
                    {
                        continue;
                    }
                    if (majetokNacitany)
                    {
                        continue;
                    }
                    majetokNacitany = true;

                    // All property rows get the payment symbol "02" and the table name in the
                    // format slot.
                    ks = "02";
                    string[] aForm = { "BYT", "STAVBY", "POZEMKY" };
                    for (int nrok = 0; nrok < aForm.Length; nrok++)
                    {
                        // The table name is the format joined directly to G_ROK, so each year has
                        // its own table.
                        dotaz = "select rodcis,pov_rodcis,ks,id_upvs,priezvisko,typ_ws,popis_ws  from " + aForm[nrok] + Global.Functions.G_ROK;
                        dotaz = dotaz + " where len(id_upvs)>0 and len(DatumNotifikacie)=0";
                        // When GHttp_OPBK is empty, only ids exactly three characters long are
                        // picked up.
                        if (XSharp.RT.Functions.Empty(Global.Functions.GHttp_OPBK))
                        {
                            dotaz = dotaz + " and len(id_upvs)=3";
                        }
                        ms = new SQLSelect(dotaz, Global.Functions.oSpojenie1);
                        ms.Execute();
                        if (!(bool)UTILDZN.Functions.ShowSelError_xide(false, false, ms))
                        {
                            UTILDZN.Functions.OZT("Chyba ", dotaz);
                            continue;
                        }
                        // EoF and BoF both true means the query returned no rows, so the cursor is
                        // closed and the next table is tried.
                        if ((bool)ms.EoF && (bool)ms.BoF)
                        {
                            ms.Close();
                            continue;
                        }
                        while (!(bool)ms.EoF)
                        {
                            nuic = (int)ms.FIELDGET(AddressColumns._pov_rodcis);
                            cisloWS = XSharp.Core.Functions.AllTrim((string)ms.FIELDGET(AddressColumns._id_upvs));

                            // Only the count of attachments is stored. aPrilohy is replaced for
                            // every row.
                            aPrilohy = (__Array)UTILDZN.Functions.NaplnPrilohy(cisloWS);
                            pocetPriloh = XSharp.RT.Functions.Len((__Usual)aPrilohy);

                            // Property rows have nine elements and carry no popis_ws. Rows from
                            // the other branch have ten elements, with popis_ws in the ninth
                            // place.
                            XSharp.RT.Functions.AAdd(Global.Functions.auData2, new __Array(new __Usual[] {
                                j,
                                cisloWS,
                                ms.FIELDGET(AddressColumns._rodcis),
                                nuic,
                                XSharp.Core.Functions.AllTrim((string)ms.FIELDGET(AddressColumns._priezvisko)),
                                ks,
                                aForm[nrok],
                                XSharp.Core.Functions.AllTrim((string)ms.FIELDGET(AddressColumns._typ_ws)),
                                pocetPriloh }));

                            ms.Skip();
                        }
                        ms.Close();
                    }
                    // This skips the general query below, which would otherwise run again for the
                    // same format.
                    continue;
                }

                if (__Usual.__InexactEquals(format, "PES"))
                {
                    if (odved != 0 && odved != 31)
                    {
                        continue;
                    }
                    dotaz = "select * from sub_" + Global.Functions.G_DBPES;
                    ks = "02";
                }
                else if (__Usual.__InexactEquals(format, "AUTNEVYH"))
                {
                    if (odved != 0 && odved != 24)
                    {
                        continue;
                    }
                    dotaz = "select * from sub_" + Global.Functions.G_DBAUTNEVYH;
                    ks = "02";
                }
                else if (__Usual.__InexactEquals(format, "AUTPRED"))
                {
                    if (odved != 0 && odved != 23)
                    {
                        continue;
                    }
                    dotaz = "select * from sub_" + Global.Functions.G_DBAUTPRED;
                    ks = "02";
                }
                else
                {
                    // Other formats read the table named by G_FORMAT, and their payment symbol
                    // comes from GCISPRISTUP. The lookup matches on the year G_ROK and the format
                    // without the year.
                    dotaz = (string)((__Usual)"select * from " + Global.Functions.G_FORMAT[idx]);
                    ks = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.GCISPRISTUP, "KSymbol",
                        (__Usual)("A_ROK='" + Global.Functions.G_ROK + "' and format='") + format + "'"));
                }

                // Both conditions use len, so a row is listed only while id_upvs is filled and
                // DatumNotifikacie is still empty.
                dotaz = dotaz + " where len(id_upvs)>0 and len(DatumNotifikacie)=0";
                if (XSharp.RT.Functions.Empty(Global.Functions.GHttp_OPBK))
                {
                    dotaz = dotaz + " and len(id_upvs)=3";
                }
                ms = new SQLSelect(dotaz, Global.Functions.oSpojenie1);
                ms.Execute();
                if (!(bool)UTILDZN.Functions.ShowSelError_xide(false, false, ms))
                {
                    UTILDZN.Functions.OZT("Chyba ", dotaz);
                    continue;
                }
                if ((bool)ms.EoF && (bool)ms.BoF)
                {
                    ms.Close();
                    continue;
                }
                while (!(bool)ms.EoF)
                {
                    if (__Usual.__InexactEquals(format, "STAVBY") || __Usual.__InexactEquals(format, "POZEMKY") || __Usual.__InexactEquals(format, "BYT"))
                    {
                        nuic = (int)ms.FIELDGET(AddressColumns._pov_rodcis);
                    }
                    else
                    {
                        nuic = (int)ms.FIELDGET(AddressColumns._rodcis1);
                    }
                    // When the lookup gave no symbol, ks is taken from the first row that reaches
                    // this point. ks is not reset inside the loop, so later rows of the same table
                    // keep that value even if their own ks differs.
                    if (XSharp.RT.Functions.Empty(ks))
                    {
                        ks = XSharp.Core.Functions.AllTrim((string)ms.FIELDGET(AddressColumns._ks));
                    }
                    cisloWS = XSharp.Core.Functions.AllTrim((string)ms.FIELDGET(AddressColumns._id_upvs));
                    popis_ws = XSharp.Core.Functions.AllTrim((string)ms.FIELDGET(AddressColumns._popis_ws));

                    aPrilohy = (__Array)UTILDZN.Functions.NaplnPrilohy(cisloWS);
                    pocetPriloh = XSharp.RT.Functions.Len((__Usual)aPrilohy);

                    // The row layout is: position j, id, rodcis, nuic taken from rodcis1, surname,
                    // ks, format, typ_ws, popis_ws and attachment count.
                    XSharp.RT.Functions.AAdd(Global.Functions.auData2, new __Array(new __Usual[] {
                        j,
                        cisloWS,
                        ms.FIELDGET(AddressColumns._rodcis),
                        nuic,
                        XSharp.Core.Functions.AllTrim((string)ms.FIELDGET(AddressColumns._priezvisko)),
                        ks,
                        format,
                        XSharp.Core.Functions.AllTrim((string)ms.FIELDGET(AddressColumns._typ_ws)),
                        popis_ws,
                        pocetPriloh }));

                    ms.Skip();
                }
                ms.Close();
            }

            // The progress window is closed only here, after all entries have been walked.
            XSharp.RT.Functions.Send(oChrono, "EndDialog");

            return true;
        }
    }
}
