/*
 * Looks up parcel rows with their owners (vl) and users (uz) for the current record and fills two
 * list views in an info window. It also links a record to owner codes in kataster_ico and the
 * vl/uz tables. ObjektKataster reads the record from evidpopl, then calls SelectPA and SelectUZ,
 * or SelectCS, each of which tries a chain of ever wider queries and hands back an open SQLSelect
 * or NIL. ZapisKatasterIco writes the kataster_ico row and calls ZapisKatasterCRC, which stamps
 * the crc and crc1 columns that those select methods later filter on. ZapisKatasterIco then sends
 * Commit or Rollback to the shell window. The Napln_ methods turn small code tables into lookup
 * arrays, the last two methods open dialogs, and all of them share the connection, windows and
 * globals in Global.Functions.
 */
using System;
using XSharp;
using Core = XSharp.Core.Functions;
using Rt = XSharp.RT.Functions;

namespace Kataster06
{
    /// <summary>
    /// Static holder for shared fields and functions. Every public method takes a params __Usual
    /// array and reads its positional arguments through ArgAt, so missing trailing arguments arrive
    /// as NIL.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// These string fields start as empty strings rather than null, while the __Array fields
        /// below have no initializer and stay null until something assigns them.
        /// </summary>
        public static string ElCodeText = "";
        public static string LvCodeText = "";
        public static string G_UZIVATEL = "";
        public static string OwnerName = "";
        public static string nadpisOBJEKTY = "";
        public static string KpvStatement = "";
        public static string ObjectsStatement = "";
        public static string PravFyzStatement = "";
        public static string ChangesStatement = "";
        public static __Array CelTable;
        public static __Array CisBytTable;
        public static __Array ClvTable;
        public static __Array aICO;
        public static __Array aKataster;
        public static __Array aParcelaCS;
        public static __Array aParcelaPA;
        public static __Array PcsTable;
        public static __Array RciTable;
        public static __Array aSupisByt;
        public static __Array aUICO;
        public static __Array aUKataster;
        public static __Array UziTable;
        public static __Array VlaTable;
        public static __Array aVymeraByt;
        public static __Array aVymeraCS;
        public static __Array aVymeraPA;
        public static __Array PkkTable;
        public static __Array CsTable;
        public static __Array PaTable;

        /// <summary>
        /// Positional argument reader: a null array or an index past the end yields NIL instead of
        /// throwing, e.g. ArgAt(args, 6) on a three-element array gives NIL.
        /// </summary>
        private static __Usual ArgAt(__Usual[] args, int index)
        {
            return args != null && args.Length > index ? args[index] : __Usual._NIL;
        }

        /// <summary>
        /// Late-bound call: wraps the target in a __Usual and lets the runtime dispatch the method
        /// by name, so the name is resolved only when the call runs.
        /// </summary>
        private static __Usual Send(object target, string method, params __Usual[] args)
        {
            return Rt.Send(new __Usual(target), method, args);
        }

        /// <summary>
        /// Runs a statement through the shell window's StmtExec and casts the reply to bool;
        /// callers such as ZapisKatasterIco send Commit or Rollback afterwards.
        /// </summary>
        private static bool ExecStatement(string cStmt)
        {
            return (bool)Send(Global.Functions.oShellOkno, "StmtExec", cStmt);
        }

        /// <summary>
        /// Builds a select on the shared connection oSpojenie1 and executes it at once; the
        /// returned select is open and the caller is expected to Close it.
        /// </summary>
        private static VO.SQLSelect OpenSelect(string cStmt)
        {
            VO.SQLSelect oSel = new VO.SQLSelect(cStmt, new __Usual(Global.Functions.oSpojenie1));
            oSel.Execute();
            return oSel;
        }

        /// <summary>
        /// True when ShowSelError_xide returns false for the select; every query in this file is
        /// checked this way right after OpenSelect.
        /// </summary>
        private static bool SelectFailed(VO.SQLSelect oSel)
        {
            return !Utilities.Functions.ShowSelError_xide(false, false, new __Usual(oSel));
        }

        /// <summary>
        /// Str pads numbers to a fixed width, so AllTrim is needed before the text is spliced into
        /// SQL, e.g. 42 becomes "42" instead of a space-padded string.
        /// </summary>
        private static string TrimmedStr(__Usual value)
        {
            return Core.AllTrim(Rt.Str(value));
        }

        /// <summary>
        /// Accepts a value only if its trimmed text is all ASCII digits; a blank or empty value
        /// passes because the loop never runs, and " 123 " passes because of the trim.
        /// </summary>
        private static bool IsDigitText(__Usual value)
        {
            foreach (char ch in Core.AllTrim(Rt.AsString(value)))
            {
                if (ch < '0' || ch > '9')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stamps a code (first argument) onto vl and uz rows whose identifier equals the second
        /// argument, claiming only rows whose column still holds 0, so rows already stamped with
        /// another code keep it. Returns false on a non-digit identifier or on the first failed
        /// update, leaving earlier updates for the caller's Rollback. The crc and crc1 values set
        /// here are what SelectPA, SelectCS and SelectUZ match against pRodcis.
        /// </summary>
        public static __Usual ZapisKatasterCRC(params __Usual[] args)
        {
            __Usual pProdcis = ArgAt(args, 0);
            __Usual pIco = ArgAt(args, 1);
            string cStmt;

            // The identifier is concatenated into the SQL text unquoted, so only digit-only values
            // are let through.
            if (!IsDigitText(pIco))
            {
                return false;
            }

            cStmt = "update " + Global.Functions.G_IKNtext + "vl set crc=" + TrimmedStr(pProdcis) + " where crc=0 and  ico=";
            cStmt = (string)((__Usual)cStmt + pIco);
            if (!ExecStatement(cStmt))
            {
                return false;
            }
            // The same code goes into crc1 for rows whose rci matches the identifier, so an owner
            // row can be tied to the code through either its ico or its rci column.
            cStmt = "update " + Global.Functions.G_IKNtext + "vl set crc1=" + TrimmedStr(pProdcis) + " where crc1=0 and  rci=";
            cStmt = (string)((__Usual)cStmt + pIco);
            if (!ExecStatement(cStmt))
            {
                return false;
            }

            // The users table uz only gets crc, matched on ico; SelectUZ filters on U.CRC alone.
            cStmt = "update " + Global.Functions.G_IKNtext + "uz set crc=" + TrimmedStr(pProdcis) + " where crc=0 and  ico=";
            cStmt = (string)((__Usual)cStmt + pIco);
            if (!ExecStatement(cStmt))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Records the identifier from the first argument for the current G_RODCIS in kataster_ico,
        /// stamps matching vl/uz rows through ZapisKatasterCRC, then commits. When G_KATASTER is
        /// off it returns true without touching anything, and a non-digit identifier returns false
        /// before any SQL runs. Any failed write sends Rollback to the shell window and returns
        /// false.
        /// </summary>
        public static __Usual ZapisKatasterIco(params __Usual[] args)
        {
            __Usual lico = ArgAt(args, 0);
            VO.SQLSelect oSel;
            string cT, cStmt, tmst, cICO, cIcoU;
            int nRodcis = Global.Functions.G_RODCIS;

            if (!Global.Functions.G_KATASTER)
            {
                return true;
            }

            if (!IsDigitText(lico))
            {
                return false;
            }

            // When the record's _prav field reads .T., the identifier is stored unchanged as icoU;
            // otherwise icoU is derived from its first six characters.
            if (__Usual.__InexactEquals(Send(Global.Functions.dbevidpopl, "FIELDGET", ControlSymbols._prav), ".T."))
            {
                cIcoU = (string)lico;
            }
            else
            {
                cIcoU = Core.Left((string)lico, 6);

                // A third digit above 1 is reduced by 5, e.g. "855123" has third digit 5, which
                // becomes 0, giving "850123"; third digits 0 and 1 leave the six characters as
                // they are.
                if (Rt.Val(Rt.SubStr(cIcoU, 3, 1)) > 1)
                {
                    cIcoU = Rt.SubStr(cIcoU, 1, 2) + TrimmedStr(Rt.Val(Rt.SubStr(cIcoU, 3, 1)) - 5) + Rt.SubStr(cIcoU, 4, 3);
                }
            }

            // Looks up the existing kataster_ico row for this record, further narrowed by the
            // G_KSPodmienka condition text.
            cStmt = "select ico,tmst from kataster_ico where rodcis=" + TrimmedStr(nRodcis);

            cStmt = cStmt + " and " + Global.Functions.G_KSPodmienka;

            oSel = OpenSelect(cStmt);

            if (SelectFailed(oSel))
            {
                // The message title combines the record number and the first G_INDKS entry.
                Utilities.Functions.OZT((__Usual)(TrimmedStr(nRodcis) + "/") + Global.Functions.G_INDKS[0], "Chyba pri hľadaní IČA pre kataster");
                return false;
            }

            // BoF and EoF both true means the select returned no rows; the same test marks empty
            // results throughout this file.
            if ((bool)oSel.BoF && (bool)oSel.EoF)
            {
                oSel.Close();

                // The new row is keyed by a fresh timestamp; the update branch below finds the row
                // again by this tmst value.
                tmst = (string)Utilities.Functions.ZistiTimeStamp();
                // Values go in table column order: timestamp, record number, quoted G_KSYMBOL,
                // identifier, derived icoU, record number again and a closing 0.
                cT = "insert into kataster_ico values ('" + tmst + "'," + TrimmedStr(nRodcis) + ",'";
                cT = (string)((__Usual)cT + ((__Usual)(Global.Functions.G_KSYMBOL + "',") + lico + "," + cIcoU + "," + TrimmedStr(nRodcis) + ",0)"));

                if (!ExecStatement(cT))   // ulozenie KS
                {
                    Send(Global.Functions.oShellOkno, "Rollback");
                    return false;
                }

                // The record number is the code stamped into vl/uz, so later selects for this
                // record find rows whose ico or rci equals the identifier.
                if (!ZapisKatasterCRC(nRodcis, lico))   // ulozenie nazvu katasterskeho zosuboru
                {
                    Send(Global.Functions.oShellOkno, "Rollback");
                    return false;
                }
            }
            else
            {
                // Existing row: keep its timestamp as the key and compare its stored ico with the
                // new identifier.
                tmst = (string)oSel.FIELDGET(ControlSymbols.TmstSymbol);
                cICO = TrimmedStr(oSel.FIELDGET(ControlSymbols._ico));
                oSel.Close();
                // Only a changed identifier triggers the update and the stamping; an equal one
                // falls straight through to Commit.
                if (!(lico == (__Usual)cICO))
                {
                    cStmt = (string)((__Usual)"update kataster_ico set ico=" + lico + ", icoU=" + cIcoU);
                    cStmt = cStmt + " where tmst='" + tmst + "'";

                    if (!ExecStatement(cStmt))   // ulozenie KS
                    {
                        Send(Global.Functions.oShellOkno, "Rollback");
                        return false;
                    }

                    if (!ZapisKatasterCRC(nRodcis, lico))   // ulozenie nazvu katasterskeho zosuboru
                    {
                        Send(Global.Functions.oShellOkno, "Rollback");
                        return false;
                    }
                }
            }

            // Reached on every successful path, including the case where nothing was written.
            Send(Global.Functions.oShellOkno, "Commit");

            return true;
        }

        /// <summary>
        /// Returns the drp table as a lookup array built by GetLookupTable from its DrpSymbol and
        /// _popis columns, at most RecCount rows. It returns null both when the select fails and
        /// when the table is empty, so callers cannot tell the two apart.
        /// </summary>
        public static __Usual Napln_aDRP(params __Usual[] args)
        {
            VO.SQLSelect oSel;
            string stmt;
            __Array aDRP = null;
            stmt = "select * from " + Global.Functions.G_IKNtext + "drp";

            oSel = OpenSelect(stmt);

            if (SelectFailed(oSel))
            {
                return (__Array)null;
            }

            if (!((bool)oSel.EoF && (bool)oSel.BoF))
            {
                aDRP = (__Array)oSel.GetLookupTable(oSel.RecCount, ControlSymbols.DrpSymbol, ControlSymbols._popis);
            }

            oSel.Close();
            return aDRP;
        }

        /// <summary>
        /// Same pattern as Napln_aDRP for the DRS table, keyed on KodSymbol.
        /// </summary>
        public static __Usual Napln_aDRS(params __Usual[] args)
        {
            VO.SQLSelect oSel;
            string stmt;
            __Array aDRS = null;
            stmt = "select * from " + Global.Functions.G_IKNtext + "DRS";

            oSel = OpenSelect(stmt);

            if (SelectFailed(oSel))
            {
                return (__Array)null;
            }

            if (!((bool)oSel.EoF && (bool)oSel.BoF))
            {
                aDRS = (__Array)oSel.GetLookupTable(oSel.RecCount, ControlSymbols.KodSymbol, ControlSymbols._popis);
            }

            oSel.Close();
            return aDRS;
        }

        /// <summary>
        /// Same pattern as Napln_aDRP for the pkk table, keyed on IdSymbol.
        /// </summary>
        public static __Usual Napln_aPKK(params __Usual[] args)
        {
            VO.SQLSelect oSel;
            string stmt;
            __Array aPKK = null;

            stmt = "select * from " + Global.Functions.G_IKNtext + "pkk";

            oSel = OpenSelect(stmt);

            if (SelectFailed(oSel))
            {
                return (__Array)null;
            }

            if (!((bool)oSel.EoF && (bool)oSel.BoF))
            {
                aPKK = (__Array)oSel.GetLookupTable(oSel.RecCount, ControlSymbols.IdSymbol, ControlSymbols._popis);
            }

            oSel.Close();
            return aPKK;
        }

        /// <summary>
        /// Fills the info window for one parcel (first argument) and the current record. It reads
        /// the record's identifiers and address, picks SelectPA/SelectUZ or SelectCS by FORMATNAME,
        /// and adds one list item per returned row. The clock window oHodinyOkno is hidden again on
        /// every exit after the parcel check. Returns true when the window is shown or toggled
        /// closed, and false when the parcel is empty, the record is missing, a select fails, or a
        /// UZ step finds nothing.
        /// </summary>
        public static __Usual ObjektKataster(params __Usual[] args)
        {
            __Usual pParcela = ArgAt(args, 0);
            __Usual pBlokujHide = ArgAt(args, 1);
            __Usual pPec = ArgAt(args, 2);
            __Usual pCib = ArgAt(args, 3);
            __Usual pdruh = ArgAt(args, 4);
            __Usual pZoznamy = ArgAt(args, 5);
            __Usual pRodcis = ArgAt(args, 6);

            string cStmt, cIco0, cIcou0, cBPParams, cCIB, cT, cBP, cTemp;
            string cText, cYY, cMM, cDD, cDD2, cPsc, cPrav, cZoznamP, cClv, cPcs;
            string cZapis = "";
            VO.SQLSelect oSel, oSel1;
            VO.ListViewItem oItem;
            uint nBP;

            // Val of an empty or non-numeric parcel text is 0, so "", "0" and "abc" stop here;
            // "12/3" passes, since Val reads the leading 12.
            if (__Usual.__InexactEquals(Rt.Val((string)pParcela), 0))
            {
                Utilities.Functions.OZT("Upozornenie", "Nezadaná parcela");
                return false;
            }

            oItem = new VO.ListViewItem();
            // Both list views are emptied before any query, so an early return leaves them empty.
            Send(Global.Functions.oRichKataster, "deleteAll");
            Send(Global.Functions.oRichKataster1, "deleteAll");
            Send(Global.Functions.oHodinyOkno, "Info", pParcela);
            // The info window is created once, owned by the shell window, and kept in a global for
            // later calls.
            if (Global.Functions.oInfoKataster == null)
            {
                Global.Functions.oInfoKataster = new InfoKataster(new __Usual(Global.Functions.oShellOkno));
            }

            // Toggle: if the window is already open and the second argument is NIL or false, this
            // call only hides it and the clock window; passing true refills an open window
            // instead.
            if ((bool)Send(Global.Functions.oInfoKataster, "IsVisible"))
            {
                if (Rt.IsNil(pBlokujHide) || !(bool)pBlokujHide)
                {
                    Send(Global.Functions.oHodinyOkno, "hide");
                    Send(Global.Functions.oInfoKataster, "hide");
                    return true;
                }
            }

            // cBPParams keeps the typed text for messages, while cT is what goes into the SQL
            // filter.
            cT = Core.AllTrim((string)pParcela);
            cBPParams = cT;

            // parcela musi obsahovat iba cislice
            for (nBP = 1; nBP <= Rt.Len(cT); nBP++)
            {
                // Any non-digit character turns the filter value into -1, e.g. "12/3" is queried
                // as cpa=-1; the loop is 1-based because SubStr counts from 1.
                if (string.CompareOrdinal(Rt.SubStr(cT, nBP, 1), "0") < 0 || string.CompareOrdinal(Rt.SubStr(cT, nBP, 1), "9") > 0)
                {
                    cT = "-1";
                    break;
                }
            }

            // The record is read with Abs(G_RODCIS), while kataster_ico below is read with
            // G_RODCIS as it is.
            cStmt = "select rc,priezvisko,meno,titul,prav,ulica,psc,nazov,ico from evidpopl where rodcis=" +
                    TrimmedStr(Rt.Abs(Global.Functions.G_RODCIS));
            oSel = OpenSelect(cStmt);

            if (SelectFailed(oSel))
            {
                Send(Global.Functions.oHodinyOkno, "hide");
                return false;
            }

            if ((bool)oSel.EoF && (bool)oSel.BoF)
            {
                oSel.Close();
                Send(Global.Functions.oHodinyOkno, "hide");
                Utilities.Functions.OZT("VS:" + TrimmedStr(Global.Functions.G_RODCIS), "VS neexistuje");
                return false;
            }

            // rc with its slashes removed, e.g. "123456/7890" gives "1234567890".
            cIco0 = Rt.StrTran(Core.AllTrim((string)oSel.FIELDGET(ControlSymbols.RcSymbol)), "/", "");
            cIcou0 = TrimmedStr(oSel.FIELDGET(ControlSymbols._ico));
            cText = Core.AllTrim((string)oSel.FIELDGET(ControlSymbols._priezvisko));
            cYY = Core.AllTrim((string)oSel.FIELDGET(ControlSymbols._meno));
            cMM = Core.AllTrim((string)oSel.FIELDGET(ControlSymbols._titul));
            cDD = Core.AllTrim((string)oSel.FIELDGET(ControlSymbols._ulica));

            cPsc = TrimmedStr(oSel.FIELDGET(ControlSymbols.PscSymbol));
            // The postcode shown is G_PSC left-padded with zeros to five characters, e.g. "1001"
            // gives "01001"; Math.Max keeps the count at zero when G_PSC already has five or more
            // characters, and the psc read from the row is replaced.
            cPsc = Core.Replicate("0", (uint)Math.Max(0, 5 - (int)Rt.Len(Global.Functions.G_PSC))) + Global.Functions.G_PSC;

            cDD2 = Core.AllTrim((string)oSel.FIELDGET(ControlSymbols.NazovSymbol));
            cPrav = Core.AllTrim(Rt.AsString(oSel.FIELDGET(ControlSymbols._prav)));

            // When _prav is .T. the G_PRIEZV global is used as the name; otherwise surname and
            // first name, plus a title when present, giving e.g. "<surname> <name> <title>,
            // <street>, 01001 <town>".
            if (cPrav == ".T.")
            {
                cZoznamP = Global.Functions.G_PRIEZV;
            }
            else if (Rt.Len(cMM) != 0)
            {
                cZoznamP = cText + " " + cYY + " " + cMM;
            }
            else
            {
                cZoznamP = cText + " " + cYY;
            }
            cZoznamP = cZoznamP + ", " + cDD + ", " + cPsc + " " + cDD2;

            oSel.Close();

            cCIB = "";
            // cCIB stays empty when the record has no kataster_ico row yet.
            cStmt = "select icoU from kataster_ico where rodcis=" + TrimmedStr(Global.Functions.G_RODCIS);

            oSel = OpenSelect(cStmt);

            if (SelectFailed(oSel))
            {
                Send(Global.Functions.oHodinyOkno, "hide");
                return false;
            }

            if (!((bool)oSel.EoF && (bool)oSel.BoF))
            {
                cCIB = TrimmedStr(oSel.FIELDGET(ControlSymbols._icou));
            }

            oSel.Close();
            Rt.IVarPut(Global.Functions.oInfoKataster, "Caption", cZoznamP);

            // The pozemky format shows PA rows and then UZ rows in oRichKataster; every other
            // format uses oRichKataster1 and starts from SelectCS.
            if (Core.Lower(Global.Functions.FORMATNAME) == "pozemky")
            {
                cBP = "PA";

                // Arguments are positional: SelectPA reads the parcel filter at 0, cIcou0 at 1,
                // pZoznamy at 3, the typed parcel at 4 and pRodcis at 6.
                oSel = (VO.SQLSelect)__Usual.ToObject(SelectPA(cT, cIcou0, cCIB, pZoznamy, cBPParams, cIco0, pRodcis));

                Send(Global.Functions.oRichKataster, "show");
                Send(Global.Functions.oRichKataster1, "hide");

                if (oSel != null)
                {
                    // Outside list mode, an empty PA result ends the call here with true, and no
                    // UZ rows are queried.
                    if (!pZoznamy)
                    {
                        if ((bool)oSel.BoF && (bool)oSel.EoF)
                        {
                            oSel.Close();
                            Send(Global.Functions.oHodinyOkno, "hide");
                            Send(Global.Functions.oInfoKataster, "show");
                            return true;
                        }
                    }

                    // Every column of the item is set on each row before addItem.
                    while (!(bool)oSel.EoF)
                    {
                        oItem.SetValue(cBP, ControlSymbols.DruhSymbol);
                        oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.CpaSymbol)), ControlSymbols._parcela);
                        oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.ClvSymbol)), ControlSymbols.LvSymbol);
                        oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.PecSymbol)), ControlSymbols.PecSymbol);
                        oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols._ico)), ControlSymbols._ico);
                        oItem.SetValue(Core.AllTrim((string)oSel.FIELDGET(ControlSymbols.VlaSymbol)), ControlSymbols.VlaSymbol);
                        oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.VymSymbol)), ControlSymbols.VymSymbol);
                        oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols._kataster)), ControlSymbols._kataster);
                        oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.RciSymbol)), ControlSymbols.RciSymbol);
                        Send(Global.Functions.oRichKataster, "addItem", new __Usual(oItem));
                        oSel.Skip();
                    }

                    oSel.Close();
                }

                cBP = "UZ";
                // A fresh item is used for UZ rows, so the PA-only columns such as LvSymbol and
                // RciSymbol are not set on it.
                oItem = new VO.ListViewItem();
                oSel = (VO.SQLSelect)__Usual.ToObject(SelectUZ(cT, cIcou0, cCIB, pZoznamy, cBPParams, cIco0, pRodcis));
                // SelectUZ returns NIL both on error and when no user rows exist, so a parcel with
                // PA rows but no UZ rows still returns false here, after the PA rows were added.
                if (oSel == null)
                {
                    Send(Global.Functions.oHodinyOkno, "hide");
                    Send(Global.Functions.oInfoKataster, "show");
                    return false;
                }
                while (!(bool)oSel.EoF)
                {
                    oItem.SetValue(cBP, ControlSymbols.DruhSymbol);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.CpaSymbol)), ControlSymbols._parcela);
                    // UZ rows put cel in the ElSymbol column and the user name uzi in the
                    // VlaSymbol column that owner rows use.
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.CelSymbol)), ControlSymbols.ElSymbol);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.PecSymbol)), ControlSymbols.PecSymbol);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols._ico)), ControlSymbols._ico);
                    oItem.SetValue(Core.AllTrim((string)oSel.FIELDGET(ControlSymbols.UziSymbol)), ControlSymbols.VlaSymbol);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.VymSymbol)), ControlSymbols.VymSymbol);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols._kataster)), ControlSymbols._kataster);
                    Send(Global.Functions.oRichKataster, "addItem", new __Usual(oItem));
                    oSel.Skip();
                }
                oSel.Close();
            }
            else
            {
                Send(Global.Functions.oRichKataster1, "show");
                Send(Global.Functions.oRichKataster, "hide");

                cBP = "CS";
                // SelectCS writes its result kind back into slot 5, so the array is kept and read
                // after the call; cZapis becomes "PA" when SelectCS fell back to the PA query.
                __Usual[] aCsArgs = { cT, cIcou0, cCIB, pZoznamy, cBPParams, cZapis, cIco0, pRodcis };
                __Usual uResult = SelectCS(aCsArgs);
                cZapis = (string)aCsArgs[5];
                oSel = (VO.SQLSelect)__Usual.ToObject(uResult);

                // NIL means a failed select; an empty result comes back as an open select instead.
                if (oSel == null)
                {
                    Send(Global.Functions.oHodinyOkno, "hide");
                    return false;
                }

                // Empty CS result: try SelectPA with the same arguments, and when that yields NIL
                // too, list UZ rows instead.
                if ((bool)oSel.BoF && (bool)oSel.EoF)
                {
                    oSel.Close();
                    cBP = "PA";
                    oSel = (VO.SQLSelect)__Usual.ToObject(SelectPA(cT, cIcou0, cCIB, pZoznamy, cBPParams, cIco0, pRodcis));
                    if (oSel == null)
                    {
                        // This last fallback lists user rows into oRichKataster1 and returns false
                        // even when rows were added.
                        cBP = "UZ";
                        oItem = new VO.ListViewItem();
                        oSel = (VO.SQLSelect)__Usual.ToObject(SelectUZ(cT, cIcou0, cCIB, pZoznamy, cBPParams, cIco0, pRodcis));
                        if (oSel == null)
                        {
                            Send(Global.Functions.oHodinyOkno, "hide");
                            Send(Global.Functions.oInfoKataster, "show");
                            return false;
                        }
                        while (!(bool)oSel.EoF)
                        {
                            oItem.SetValue(cBP, ControlSymbols.DruhSymbol);
                            oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.CpaSymbol)), ControlSymbols._parcela);
                            oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.CelSymbol)), ControlSymbols.ElSymbol);
                            oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.PecSymbol)), ControlSymbols.PecSymbol);
                            oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols._ico)), ControlSymbols._ico);
                            oItem.SetValue(Core.AllTrim((string)oSel.FIELDGET(ControlSymbols.UziSymbol)), ControlSymbols.VlaSymbol);
                            oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.VymSymbol)), ControlSymbols.VymSymbol);
                            oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols._kataster)), ControlSymbols._kataster);
                            Send(Global.Functions.oRichKataster1, "addItem", new __Usual(oItem));
                            oSel.Skip();
                        }
                        oSel.Close();
                        Send(Global.Functions.oHodinyOkno, "hide");
                        Send(Global.Functions.oInfoKataster, "show");
                        return false;
                    }
                }

                // Outside list mode, an empty result shows the info window with the text the
                // select set and returns true.
                if (!pZoznamy)
                {
                    if ((bool)oSel.BoF && (bool)oSel.EoF)
                    {
                        Send(Global.Functions.oHodinyOkno, "hide");
                        Send(Global.Functions.oInfoKataster, "show");
                        return true;
                    }
                }

                // cTemp remembers the kind from the query, so a row without a bp match reverts cBP
                // after an earlier row set it to BP.
                cTemp = cBP;
                while (!(bool)oSel.EoF)
                {
                    // For the byt format each row is matched against the bp table by its clv and
                    // pcs; a pdruh starting with "a" asks for bnp '1', anything else for bnp '2'.
                    if (Core.Lower(Global.Functions.FORMATNAME) == "byt")
                    {
                        cClv = TrimmedStr(oSel.FIELDGET(ControlSymbols.ClvSymbol));
                        cPcs = TrimmedStr(oSel.FIELDGET(ControlSymbols.PcsSymbol));
                        cStmt = "select cib,civ,bnp,cit,men,pec,vym from " + Global.Functions.G_IKNtext + "bp";
                        cStmt = cStmt + " where clv=" + cClv + " and pcs=" + cPcs;
                        cStmt = cStmt + (Rt.SubStr(pdruh, 1, 1) != "a" ? " and bnp='2'" : " and bnp='1'");

                        oSel1 = OpenSelect(cStmt);

                        if (SelectFailed(oSel1))
                        {
                            Send(Global.Functions.oHodinyOkno, "hide");
                            return false;
                        }

                        // No bp row: the item keeps the query kind and gets a single space in the
                        // Cib and Civ columns.
                        if ((bool)oSel1.EoF && (bool)oSel1.BoF)
                        {
                            oSel1.Close();
                            cBP = cTemp;
                            oItem.SetValue(" ", ControlSymbols.CibSymbol);
                            oItem.SetValue(" ", ControlSymbols.CivSymbol);
                        }
                        else
                        {
                            // When both pPec and pCib are given, a row whose pec or first bp cib
                            // differs is skipped without being listed; rows with no bp match are
                            // not filtered this way.
                            if (!Rt.IsNil(pPec) && !Rt.IsNil(pCib))
                            {
                                if (!(pPec == (__Usual)TrimmedStr(oSel.FIELDGET(ControlSymbols.PecSymbol)) &&
                                      pCib == (__Usual)TrimmedStr(oSel1.FIELDGET(ControlSymbols.CibSymbol))))
                                {
                                    oSel1.Close();
                                    oSel.Skip();
                                    continue;
                                }
                            }
                            // Only the first bp row is read before the select is closed.
                            cBP = "BP";
                            oItem.SetValue(TrimmedStr(oSel1.FIELDGET(ControlSymbols.CibSymbol)), ControlSymbols.CibSymbol);
                            oItem.SetValue(TrimmedStr(oSel1.FIELDGET(ControlSymbols.BnpSymbol)), ControlSymbols.BnpSymbol);
                            oItem.SetValue(Core.AllTrim((string)oSel1.FIELDGET(ControlSymbols.CivSymbol)), ControlSymbols.CivSymbol);
                            oSel1.Close();
                        }
                    }
                    // A non-empty cZapis ("PA" from SelectCS) labels every row; otherwise the
                    // label is cBP, which can be CS, PA or BP.
                    if (!Rt.Empty(cZapis))
                    {
                        oItem.SetValue(cZapis, ControlSymbols.DruhSymbol);
                    }
                    else
                    {
                        oItem.SetValue(cBP, ControlSymbols.DruhSymbol);
                    }

                    // The columns read here exist in both the CS and the PA column lists, so rows
                    // from either query fill the same fields.
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.CpaSymbol)), ControlSymbols._parcela);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.ClvSymbol)), ControlSymbols.LvSymbol);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols._ico)), ControlSymbols._ico);
                    oItem.SetValue(Core.AllTrim((string)oSel.FIELDGET(ControlSymbols.VlaSymbol)), ControlSymbols.VlaSymbol);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.PecSymbol)), ControlSymbols.PecSymbol);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.VymSymbol)), ControlSymbols.VymSymbol);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols._kataster)), ControlSymbols._kataster);
                    oItem.SetValue(TrimmedStr(oSel.FIELDGET(ControlSymbols.RciSymbol)), ControlSymbols.RciSymbol);
                    Send(Global.Functions.oRichKataster1, "addItem", new __Usual(oItem));
                    oSel.Skip();
                }
                oSel.Close();
            }

            // Normal end: clock hidden, info window shown, true returned.
            Send(Global.Functions.oHodinyOkno, "hide");

            Send(Global.Functions.oInfoKataster, "show");

            return true;
        }

        /// <summary>
        /// The SELECTPA routine.
        /// </summary>
        public static __Usual SelectPA(params __Usual[] args)
        {
            // Returns an open select of parcel (pa) rows joined to owners (vl) on clv and
            // kataster, or NIL. Outside list mode it stops after the first query; in list mode it
            // widens step by step to all owners of the parcel, then to all parcels of the owner.
            // Each step sets the info window text to say which part was not found. The owner is
            // matched by pRodcis in V.CRC or V.CRC1, the columns ZapisKatasterCRC fills.
            __Usual lcpa = ArgAt(args, 0);
            __Usual lico = ArgAt(args, 1);
            __Usual pZoznam = ArgAt(args, 3);
            __Usual lcpapov = ArgAt(args, 4);
            __Usual pRodcis = ArgAt(args, 6);
            VO.SQLSelect oSel;
            string cStmt, cText, cOwnerCond;

            cOwnerCond = " (V.CRC=" + TrimmedStr(pRodcis) + " or V.CRC1=" + TrimmedStr(pRodcis) + ")";

            // Text used when the first query has rows.
            cText = (string)((__Usual)"Parcela : " + lcpapov + "    IČO/RČ : " + lico);
            cStmt = "select P.cpa,P.pec,P.miv,P.kataster,V.cit,V.men,V.vla,V.ico,V.rci,V.clv,V.pcs,P.vym,P.cel";
            cStmt += " from " + Global.Functions.G_IKNtext + "pa P," + Global.Functions.G_IKNtext + "vl V ";
            cStmt = cStmt + " where P.clv=V.clv and P.kataster=V.kataster ";
            cStmt = cStmt + " and P.kataster=V.kataster ";
            cStmt = cStmt + " and " + cOwnerCond;
            // lcpa is appended unquoted; ObjektKataster passes either digits or -1.
            cStmt = (string)((__Usual)cStmt + ((__Usual)" and P.cpa=" + lcpa));

            cStmt = cStmt + " order by V.vla";
            oSel = OpenSelect(cStmt);

            if (SelectFailed(oSel))
            {
                return __Usual._NIL;
            }

            if ((bool)oSel.EoF && (bool)oSel.BoF)
            {
                // Not in list mode: the empty select is returned open with a not-found text, and
                // the caller decides what to show.
                if (!pZoznam)
                {
                    cText = (string)((__Usual)"IČO/RČ : " + lico + " alebo parcela " + lcpapov + " sa nenašli");
                    Send(Global.Functions.oInfoKataster, "NastavTxt", cText);
                    return new __Usual(oSel);
                }

                oSel.Close();
                cText = (string)((__Usual)"Zoznam vlastníkov parcely:" + lcpapov + " (IČO/RČ : " + lico + " sa nenašlo)");
                cStmt = "select P.cpa,P.pec,P.miv,P.kataster,V.cit,V.men,V.vla,V.ico,V.rci,V.clv,V.pcs,P.vym,P.cel";
                cStmt += " from " + Global.Functions.G_IKNtext + "pa P," + Global.Functions.G_IKNtext + "vl V";
                // Second step drops the owner condition: all owners of the parcel.
                cStmt = cStmt + " where P.clv=V.clv";
                cStmt = cStmt + " and P.kataster=V.kataster ";
                cStmt = (string)((__Usual)cStmt + ((__Usual)" and P.cpa=" + lcpa));
                cStmt = cStmt + " order by V.vla";
                oSel = OpenSelect(cStmt);

                if (SelectFailed(oSel))
                {
                    return __Usual._NIL;
                }

                if ((bool)oSel.EoF && (bool)oSel.BoF)
                {
                    oSel.Close();
                    cText = (string)((__Usual)"Zoznam parciel pre vlastníka " + lico + "  (Parcela:" + lcpapov + " sa nenašla)");
                    cStmt = "select P.cpa,P.pec,P.miv,P.kataster,V.cit,V.men,V.vla,V.ico,V.rci,V.clv,V.pcs,P.vym,P.cel";
                    cStmt += " from " + Global.Functions.G_IKNtext + "pa P," + Global.Functions.G_IKNtext + "vl V ";
                    // Third step drops the parcel filter: all parcels stamped with this owner
                    // code.
                    cStmt = cStmt + " where P.clv=V.clv ";
                    cStmt = cStmt + " and P.kataster=V.kataster ";
                    cStmt = cStmt + " and " + cOwnerCond;
                    cStmt = cStmt + " order by V.vla";
                    oSel = OpenSelect(cStmt);

                    if (SelectFailed(oSel))
                    {
                        return __Usual._NIL;
                    }

                    // Nothing found at any step: the window is shown with the text and NIL is
                    // returned, the same value as for a failed select.
                    if ((bool)oSel.EoF && (bool)oSel.BoF)
                    {
                        oSel.Close();
                        cText = (string)((__Usual)"Parcela:" + lcpapov + " sa nenašla   IČO/RČ : " + lico + " sa nenašlo");
                        Send(Global.Functions.oInfoKataster, "NastavTxt", cText);
                        Send(Global.Functions.oInfoKataster, "show");
                        return __Usual._NIL;
                    }
                }
            }
            Send(Global.Functions.oInfoKataster, "NastavTxt", cText);

            return new __Usual(oSel);
        }

        /// <summary>
        /// The SELECTUZ routine.
        /// </summary>
        public static __Usual SelectUZ(params __Usual[] args)
        {
            // Returns an open select of parcel rows joined to users (uz) on cel and kataster,
            // filtered by parcel and by U.CRC equal to pRodcis. It returns NIL when the select
            // fails or finds nothing, and there is no widening step.
            __Usual lcpa = ArgAt(args, 0);
            __Usual lico = ArgAt(args, 1);
            __Usual pRodcis = ArgAt(args, 6);
            VO.SQLSelect oSel;
            string cStmt, cText, cUserCond;

            cUserCond = " (U.CRC=" + TrimmedStr(pRodcis) + ")";

            // Appends to the text already in the info window, so it runs after SelectPA or
            // SelectCS has set it; the text is replaced only when rows are found.
            cText = (string)Send(Global.Functions.oInfoKataster, "ZistiTxt");
            cText = (string)((__Usual)cText + ((__Usual)"  Užívateľ IČO/RČ: " + lico));

            cStmt = "select P.cpa,P.pec,P.miv,P.kataster,U.uzi,U.ico,P.vym,P.cel";
            cStmt += " from " + Global.Functions.G_IKNtext + "pa P," + Global.Functions.G_IKNtext + "uz U";
            cStmt = cStmt + " where P.cel=U.cel ";
            cStmt = cStmt + " and P.kataster=U.kataster ";

            cStmt = cStmt + " and " + cUserCond;
            cStmt = (string)((__Usual)cStmt + ((__Usual)" and P.cpa=" + lcpa));

            cStmt = cStmt + " order by U.uzi";
            oSel = OpenSelect(cStmt);
            if (SelectFailed(oSel))
            {
                return __Usual._NIL;
            }

            if ((bool)oSel.EoF && (bool)oSel.BoF)
            {
                oSel.Close();
                return __Usual._NIL;
            }
            Send(Global.Functions.oInfoKataster, "NastavTxt", cText);
            return new __Usual(oSel);
        }

        /// <summary>
        /// The SELECTCS routine.
        /// </summary>
        public static __Usual SelectCS(params __Usual[] args)
        {
            // Like SelectPA but starts from the cs table joined to owners, and in its second step
            // tries the PA owner query; it returns an open select or NIL. Slot 5 acts as an out
            // parameter: it receives "PA" when the PA step supplied the rows and otherwise keeps
            // the value passed in. pRodcis sits at index 7 here, not 6, and nCount lets the
            // finally block write slot 5 only when the caller supplied it.
            int nCount = args == null ? 0 : args.Length;
            __Usual lcpa = ArgAt(args, 0);
            __Usual lico = ArgAt(args, 1);
            __Usual pZoznam = ArgAt(args, 3);
            __Usual lcpapov = ArgAt(args, 4);
            // lIN is written back to args[5] by the finally block on every return path, including
            // NIL returns.
            __Usual lIN = ArgAt(args, 5);
            __Usual pRodcis = ArgAt(args, 7);
            VO.SQLSelect oSel;
            string cStmt, cInp, cOwnerCond;

            try
            {
                cOwnerCond = " (V.CRC=" + TrimmedStr(pRodcis) + " or V.CRC1=" + TrimmedStr(pRodcis) + ")";

                cInp = (string)((__Usual)"Parcela:" + lcpapov + "    IČO/RČ:" + lico);

                cStmt = "select C.cpa,C.cel,C.pec,C.pkk,C.kataster,V.vla,C.vym,V.ico,V.rci,V.clv,V.pcs ";
                cStmt += " from " + Global.Functions.G_IKNtext + "vl V," + Global.Functions.G_IKNtext + "cs C";
                cStmt = cStmt + " where C.clv=V.clv ";
                cStmt = cStmt + " and C.kataster=V.kataster ";

                cStmt = cStmt + " and " + cOwnerCond;
                cStmt = (string)((__Usual)cStmt + ((__Usual)" and C.cpa=" + lcpa));

                cStmt = cStmt + " order by V.vla";
                oSel = OpenSelect(cStmt);

                if (SelectFailed(oSel))
                {
                    return __Usual._NIL;
                }
                // CS step empty: try the PA join with the same owner and parcel conditions.
                if ((bool)oSel.EoF && (bool)oSel.BoF)
                {
                    oSel.Close();

                    cStmt = "select P.cpa,P.pec,P.miv,P.kataster,V.cit,V.men,V.vla,V.ico,V.rci,V.clv,V.pcs,P.vym,P.cel";
                    cStmt += " from " + Global.Functions.G_IKNtext + "pa P," + Global.Functions.G_IKNtext + "vl V ";
                    cStmt = cStmt + " where P.clv=V.clv and P.kataster=V.kataster ";

                    cStmt = cStmt + " and " + cOwnerCond;

                    cStmt = (string)((__Usual)cStmt + ((__Usual)" and P.cpa=" + lcpa));
                    cStmt = cStmt + " order by V.vla";
                    oSel = OpenSelect(cStmt);

                    if (SelectFailed(oSel))
                    {
                        return __Usual._NIL;
                    }
                    // PA rows found: mark the result as PA for the caller.
                    if (!((bool)oSel.EoF && (bool)oSel.BoF))
                    {
                        Send(Global.Functions.oInfoKataster, "NastavTxt", cInp);
                        lIN = "PA";
                        return new __Usual(oSel);
                    }

                    // Outside list mode, the empty PA select goes back open with a not-found text,
                    // and lIN stays unchanged.
                    if (!pZoznam)
                    {
                        cInp = (string)((__Usual)"IČO/RČ : " + lico + " alebo parcela " + lcpapov + " sa nenašli");
                        Send(Global.Functions.oInfoKataster, "NastavTxt", cInp);
                        return new __Usual(oSel);
                    }

                    oSel.Close();

                    // List mode: all owners of the parcel from cs, then all cs parcels of the
                    // owner.
                    cInp = (string)((__Usual)"Zoznam vlastníkov parcely:" + lcpapov + " (IČO/RČ : " + lico + " sa nenašlo)");
                    cStmt = "select C.cpa,C.cel,C.pec,C.pkk,C.kataster,V.vla,C.vym,V.ico,V.rci,V.clv,V.pcs ";
                    cStmt += " from " + Global.Functions.G_IKNtext + "vl V," + Global.Functions.G_IKNtext + "cs C";
                    cStmt = cStmt + " where  C.clv=V.clv ";
                    cStmt = cStmt + " and C.kataster=V.kataster ";
                    cStmt = (string)((__Usual)cStmt + ((__Usual)" and C.cpa=" + lcpa));
                    cStmt = cStmt + " order by V.vla";
                    oSel = OpenSelect(cStmt);

                    if (SelectFailed(oSel))
                    {
                        return __Usual._NIL;
                    }

                    if ((bool)oSel.EoF && (bool)oSel.BoF)
                    {
                        oSel.Close();

                        cInp = (string)((__Usual)"Zoznam parciel pre vlastníka " + lico + "  (Parcela:" + lcpapov + " sa nenašla)");
                        cStmt = "select C.cpa,C.cel,C.pec,C.pkk,C.kataster,V.vla,C.vym,V.ico,V.rci,V.clv,V.pcs ";

                        cStmt += " from " + Global.Functions.G_IKNtext + "vl V," + Global.Functions.G_IKNtext + "cs C";
                        cStmt = cStmt + " where  C.clv=V.clv ";
                        cStmt = cStmt + " and C.kataster=V.kataster ";
                        cStmt = cStmt + " and " + cOwnerCond;
                        cStmt = cStmt + " order by V.vla";
                        oSel = OpenSelect(cStmt);

                        if (SelectFailed(oSel))
                        {
                            return __Usual._NIL;
                        }

                        // Last step also empty: the empty select is returned without changing the
                        // window text.
                        if ((bool)oSel.EoF && (bool)oSel.BoF)
                        {
                            return new __Usual(oSel);
                        }
                    }
                }
                // Reached when the first CS query or one of the list-mode steps has rows; cInp
                // names the step that succeeded.
                Send(Global.Functions.oInfoKataster, "NastavTxt", cInp);
                return new __Usual(oSel);
            }
            finally
            {
                if (nCount >= 6)
                {
                    args[5] = lIN;
                }
            }
        }

        public static __Usual EvidZostavy(params __Usual[] args)
        {
            // Opens the report dialog owned by the shell window with a fixed caption; the result
            // is always NIL.
            object oDlgZvu = new DlgZostavy_external_class(new __Usual(Global.Functions.oShellOkno));
            Rt.IVarPut(oDlgZvu, "Caption", "Zostavy pre Kataster");
            Send(oDlgZvu, "show");
            return __Usual._NIL;
        }

        public static __Usual ZmenyKatastra(params __Usual[] args)
        {
            // Opens the DlgZmeny dialog owned by the shell window; the result is always NIL.
            object oDlgZM = new DlgZmeny(new __Usual(Global.Functions.oShellOkno));
            Send(oDlgZM, "show");
            return __Usual._NIL;
        }
    }
}
