/*
 * Builds the global auData2 list of unprocessed ÚPVS submissions, meaning rows that have an
 * id_upvs but no DatumNotifikacie, from the current year's tax tables. It walks the formats in
 * G_FORMAT, and G_ROZDEL limits which groups are read: 0 reads everything, 2 the property tables,
 * 31 dogs, 24 AUTNEVYH and 23 AUTPRED, while other formats are read regardless. Each matching row
 * becomes an array holding the format index, ÚPVS id, personal numbers, surname, symbol, table or
 * format name, typ_ws and the attachment count from NaplnPrilohy. Tables without a typ_ws column
 * are skipped, failed queries are reported through OZT, and a wait window stays open during the
 * reads.
 */
using System.Linq;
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
        public static XSharp.__Usual NaplnauData2Upvs_RB_TEAM(params XSharp.__Usual[] x)
        {
            VO.SQLSelect oSelect;
            string cSQL = (string)"";
            string cKS = (string)"";
            string cID_UPVS = (string)"";
            string cPredmet = (string)"";
            // auData2 is cleared before any check. Even the early return on an empty G_OPBK
            // therefore leaves callers with an empty list, not the previous one.
            Global.Functions.auData2 = new XSharp.__Array(new XSharp.__Usual[] { });
            int cPOV_RODCIS;
            uint nFormatBytesData;
            XSharp.__Array aPRILOHY;
            if (Empty(Global.Functions.G_OPBK)) { return true; }
            // The wait window opened here is closed by EndDialog at the end, and the early return
            // above happens before it exists.
            object oHodiny = new HodinyOkno(Global.Functions.oShellOkno);
            Send(oHodiny, "Info", "Nespracované podania ÚPVS", "Čakaj");
            // The logged caller comes from G_TLAC_MIESTO, which the calling routine sets before
            // this call.
            debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "NaplnauData2Upvs_RB_TEAM", "Call from " + Global.Functions.G_TLAC_MIESTO, "Tlačítko ÚPVS alebo refresh zoznamu prevzatých podaní");
            aPRILOHY = new XSharp.__Array(new XSharp.__Usual[] { });
            int nRozdel = Global.Functions.G_ROZDEL;
            // This flag makes the three property tables load only once, by whichever of BYT,
            // STAVBY or POZEMKY comes first in G_FORMAT.
            bool lMajetokNacitany = false;
            for (int nFormat = 1; nFormat <= Len(Global.Functions.G_FORMAT); nFormat++)
            {
                if (Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1] == "BYT" || Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1] == "STAVBY" || Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1] == "POZEMKY")
                {
                    // Property submissions are read only when G_ROZDEL is 0 or 2. Every row is
                    // stored with the index of the first property format met. With
                    // G_FORMAT_BEZ_ROK = {DAN, POZEMKY, BYT}, rows from BYT, STAVBY and POZEMKY
                    // all get format 2, and index 3 is passed over.
                    if ((nRozdel == 0 || nRozdel == 2) && !lMajetokNacitany)
                    {
                        // All property rows carry the fixed symbol 02 instead of a GCISPRISTUP
                        // lookup.
                        cKS = "02";
                        foreach (string cTabulka in new string[] {
                            "BYT",
                            "STAVBY",
                            "POZEMKY",
                        })
                        {
                            // Each table name is the property name followed by G_ROK. A year table
                            // without a typ_ws column has no ÚPVS fields, so the loop moves on to
                            // the next table.
                            cSQL = "select rodcis,pov_rodcis,ks,id_upvs,priezvisko,typ_ws,popis_ws  from " + cTabulka + Global.Functions.G_ROK;
                            if (ExistujeVTabulke(cTabulka + Global.Functions.G_ROK, "typ_ws"))
                            {
                                // Only submissions that have an ÚPVS id and no notification date
                                // yet are counted as unprocessed.
                                cSQL += " where len(id_upvs)>0 and len(DatumNotifikacie)=0";
                            }
                            else
                            {
                                continue;
                            }
                            oSelect = new VO.SQLSelect(cSQL, Global.Functions.oSpojenie1);
                            oSelect.Execute();
                            // When the select reports an error, the SQL text is shown through OZT
                            // and the loop continues with the next table.
                            if (!ShowSelError_xide(false, false, oSelect))
                            {
                                OZT("Chyba ", cSQL);
                            }
                            else
                            {
                                // EoF and BoF together mean an empty result, so the cursor is only
                                // closed.
                                if ((bool)oSelect.EoF && (bool)oSelect.BoF)
                                {
                                    oSelect.Close();
                                }
                                else
                                {
                                    while (!(bool)oSelect.EoF)
                                    {
                                        // pov_rodcis is cast to int, so each row must hold an
                                        // integer value in that column.
                                        cPOV_RODCIS = (int)oSelect.FIELDGET(AddressColumns._pov_rodcis);
                                        cID_UPVS = AllTrim((string)oSelect.FIELDGET(AddressColumns._id_upvs));

                                        // NaplnPrilohy gathers the attachments for this ÚPVS id,
                                        // and only their count is kept in the row.
                                        aPRILOHY = (XSharp.__Array)NaplnPrilohy(cID_UPVS);
                                        nFormatBytesData = Len(aPRILOHY);

                                        // Property rows have nine elements: format index, ÚPVS id,
                                        // rodcis, pov_rodcis, surname, symbol, table name, typ_ws
                                        // and attachment count. Rows built for other formats have
                                        // ten, with the popis_ws subject placed before the count.
                                        // Code that reads these rows by position has to allow for
                                        // both shapes.
                                        AAdd(Global.Functions.auData2, new XSharp.__Array(new XSharp.__Usual[] {
                                            (uint)nFormat,
                                            cID_UPVS,
                                            oSelect.FIELDGET(AddressColumns._rodcis),
                                            cPOV_RODCIS,
                                            AllTrim((string)oSelect.FIELDGET(AddressColumns._priezvisko)),
                                            cKS,
                                            cTabulka,
                                            AllTrim((string)oSelect.FIELDGET(AddressColumns._typ_ws)),
                                            nFormatBytesData
                                        }));
                                        oSelect.Skip();
                                    }
                                    oSelect.Close();
                                }
                            }
                        }
                        // The other property formats are skipped from here on, so their rows are
                        // not added twice. Formats listed after this one in G_FORMAT are still read.
                        lMajetokNacitany = true;
                    }
                }
                else
                {
                    if (Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1] == "PES")
                    {
                        // Dog submissions come from the sub_ table named by G_DBPES and are read
                        // only when G_ROZDEL is 0 or 31. Any other value skips this format.
                        if (nRozdel == 0 || nRozdel == 31)
                        {
                            cSQL = "select * from " + "sub_" + Global.Functions.G_DBPES;
                            if (ExistujeVTabulke("sub_" + Global.Functions.G_DBPES, "typ_ws"))
                            {
                                cSQL += " where len(id_upvs)>0 and len(DatumNotifikacie)=0";
                            }
                            else
                            {
                                continue;
                            }
                            cKS = "02";
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1] == "AUTNEVYH")
                    {
                        // The same pattern applies to the sub_ table named by G_DBAUTNEVYH when
                        // G_ROZDEL is 0 or 24.
                        if (nRozdel == 0 || nRozdel == 24)
                        {
                            cSQL = "select * from " + "sub_" + Global.Functions.G_DBAUTNEVYH;
                            if (ExistujeVTabulke("sub_" + Global.Functions.G_DBAUTNEVYH, "typ_ws"))
                            {
                                cSQL += " where len(id_upvs)>0 and len(DatumNotifikacie)=0";
                            }
                            else
                            {
                                continue;
                            }
                            cKS = "02";
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if (Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1] == "AUTPRED")
                    {
                        // The same pattern applies to the sub_ table named by G_DBAUTPRED when
                        // G_ROZDEL is 0 or 23.
                        if (nRozdel == 0 || nRozdel == 23)
                        {
                            cSQL = "select * from " + "sub_" + Global.Functions.G_DBAUTPRED;
                            if (ExistujeVTabulke("sub_" + Global.Functions.G_DBAUTPRED, "typ_ws"))
                            {
                                cSQL += " where len(id_upvs)>0 and len(DatumNotifikacie)=0";
                            }
                            else
                            {
                                continue;
                            }
                            cKS = "02";
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Any other format is read from its table in G_FORMAT with no G_ROZDEL
                        // restriction. Its symbol is looked up in GCISPRISTUP by year and format
                        // name.
                        cSQL = "select * from " + (string)Global.Functions.G_FORMAT[nFormat - 1];
                        cKS = AllTrim((string)SelectValueString(Global.Functions.GCISPRISTUP, "KSymbol", "A_ROK='" + Global.Functions.G_ROK + "' and format='" + (string)Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1] + "'"));
                        if (ExistujeVTabulke(Global.Functions.G_FORMAT[nFormat - 1], "typ_ws"))
                        {
                            cSQL += " where len(id_upvs)>0 and len(DatumNotifikacie)=0";
                        }
                        else
                        {
                            continue;
                        }
                    }
                    oSelect = new VO.SQLSelect(cSQL, Global.Functions.oSpojenie1);
                    oSelect.Execute();
                    if (!ShowSelError_xide(false, false, oSelect))
                    {
                        OZT("Chyba ", cSQL);
                    }
                    else
                    {
                        if ((bool)oSelect.EoF && (bool)oSelect.BoF)
                        {
                            oSelect.Close();
                        }
                        else
                        {
                            while (!(bool)oSelect.EoF)
                            {
                                if (Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1] == "STAVBY" || Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1] == "POZEMKY" || Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1] == "BYT")
                                {
                                    cPOV_RODCIS = (int)oSelect.FIELDGET(AddressColumns._pov_rodcis);
                                }
                                else
                                {
                                    // Tables outside the property group supply the linked personal
                                    // number in the rodcis1 column.
                                    cPOV_RODCIS = (int)oSelect.FIELDGET(AddressColumns._rodcis1);
                                }
                                // If the lookup returned no symbol, the ks column of the first row
                                // supplies it, and that value stays for the rest of the format.
                                // For example, a first row with ks 05 and a second with 07 both
                                // get 05.
                                if (Empty(cKS))
                                {
                                    cKS = AllTrim((string)oSelect.FIELDGET(AddressColumns._ks));
                                }
                                if (At("id_upvs", cSQL) != 0)
                                {
                                    cID_UPVS = AllTrim((string)oSelect.FIELDGET(AddressColumns._id_upvs));
                                    // The popis_ws subject is stored as the ninth element, ahead
                                    // of the attachment count.
                                    cPredmet = AllTrim((string)oSelect.FIELDGET(AddressColumns._popis_ws));
                                    aPRILOHY = (XSharp.__Array)NaplnPrilohy(cID_UPVS);
                                    nFormatBytesData = Len(aPRILOHY);
                                    AAdd(Global.Functions.auData2, new XSharp.__Array(new XSharp.__Usual[] {
                                    (uint)nFormat,
                                    cID_UPVS,
                                    oSelect.FIELDGET(AddressColumns._rodcis),
                                    cPOV_RODCIS,
                                    AllTrim((string)oSelect.FIELDGET(AddressColumns._priezvisko)),
                                    cKS,
                                    Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1],
                                    AllTrim((string)oSelect.FIELDGET(AddressColumns._typ_ws)),
                                    cPredmet,
                                    nFormatBytesData
                                    }));
                                }
                                else
                                {
                                    cID_UPVS = "";
                                    cPredmet = "";
                                    aPRILOHY = new XSharp.__Array(new XSharp.__Usual[] { });
                                    nFormatBytesData = 0;
                                    AAdd(Global.Functions.auData2, new XSharp.__Array(new XSharp.__Usual[] {
                                    (uint)nFormat,
                                    cID_UPVS,
                                    oSelect.FIELDGET(AddressColumns._rodcis),
                                    cPOV_RODCIS,
                                    AllTrim((string)oSelect.FIELDGET(AddressColumns._priezvisko)),
                                    cKS,
                                    Global.Functions.G_FORMAT_BEZ_ROK[nFormat - 1],
                                    "",
                                    cPredmet,
                                    nFormatBytesData
                                    }));
                                }
                                oSelect.Skip();
                            }
                            oSelect.Close();
                        }
                    }
                }
            }
            // Both exits return true. Query errors are only reported through OZT and never change
            // the result.
            Send(oHodiny, "EndDialog");
            return true;
        }
    }
}
