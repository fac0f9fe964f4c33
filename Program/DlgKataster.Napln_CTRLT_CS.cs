/*
 * Fills the oDCkatviewCS list view with parcel rows from the table named G_IKNtext plus "CS", and
 * rebuilds the shared aParcelaCS and aVymeraCS arrays with one entry per listed row. The dialog's
 * parcel, LV and EL fields narrow every query, each passed through SqlNumber first. When ClvTable
 * or CelTable hold entries, one query runs per entry, first by sheet and then by user, and the
 * owner columns come from arrays kept at the same index as those tables. Otherwise a single join
 * of the CS and VL tables supplies every column. Returns false when no filter at all is given or a
 * select reports an error, true otherwise.
 */
using XSharp;

public partial class DlgKataster : VO.DialogWindow
{
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual __Usual Napln_CTRLT_CS(params __Usual[] args)
    {
        // oFilter carries the current select so the DRS match delegates used with AScan can read
        // the row being listed.
        DlgKataster.DrsFilter oFilter = new DlgKataster.DrsFilter();
        string cSQL = "";
        string cCPA = "";
        string cCLV = "";
        string cCEL = "";
        string cKluc;
        // One item object serves every row; each branch writes the same set of columns on every
        // row before AddItem.
        VO.ListViewItem oLVI = new VO.ListViewItem();
        VO.SQLSelect oSel;
        // A NIL parcel field counts as no parcel filter.
        if (!XSharp.RT.Functions.IsNil(oDCparcela.Value))
            cCPA = XSharp.Core.Functions.AllTrim((string)oDCparcela.Value);
        else
            cCPA = "";
        cCLV = XSharp.Core.Functions.AllTrim((string)LvEdit.Value);
        cCEL = XSharp.Core.Functions.AllTrim((string)oDCEL.Value);
        uint i;
        uint nFound;
        // Cadastre and parcel pairs already listed, for the duplicate check in the user loop.
        __Array aKlucCS = new __Array(new __Usual[0]);
        // Searched once per row in the two table loops to replace the row's DRS code with the
        // matching entry's text.
        __Array aVLA = (__Array)Kataster06.Functions.Napln_aDRS();
        // Both shared arrays are reset before the early return, so a call with no filter leaves
        // them empty along with the cleared list.
        Kataster06.Functions.aParcelaCS = new __Array(new __Usual[0]);
        Kataster06.Functions.aVymeraCS = new __Array(new __Usual[0]);
        oDCkatviewCS.DeleteAll();
        bool lRet = true;
        // Only all five being empty stops the method; a parcel, LV or EL value with both tables
        // empty goes on to the join branch.
        if (string.IsNullOrEmpty(cCPA) && XSharp.RT.Functions.Len(Kataster06.Functions.ClvTable) == 0 && XSharp.RT.Functions.Len(Kataster06.Functions.CelTable) == 0 && string.IsNullOrEmpty(cCLV) && string.IsNullOrEmpty(cCEL))
            lRet = false;
        if (!lRet)
            return lRet;

        // Either table being non-empty selects the per-entry queries; the join branch runs only
        // when both are empty.
        if (XSharp.RT.Functions.Len(Kataster06.Functions.ClvTable) > 0 || XSharp.RT.Functions.Len(Kataster06.Functions.CelTable) > 0)
        {
            // ClvTable[i-1] is used with aKataster, aICO, RciTable and VlaTable at the same index,
            // so those arrays need at least as many entries as ClvTable.
            for (i = 1; i <= XSharp.RT.Functions.Len(Kataster06.Functions.ClvTable); i++)
            {
                cSQL = "select cpa,kataster,pkk,vym,drs,cel,pec ";
                cSQL = cSQL + " from " + Global.Functions.G_IKNtext + "CS";
                cSQL = (string)((__Usual)cSQL + ((__Usual)" where clv=" + Kataster06.Functions.ClvTable[(int)i - 1]));
                cSQL = (string)((__Usual)cSQL + ((__Usual)" and kataster=" + Kataster06.Functions.aKataster[(int)i - 1]));
                if (!string.IsNullOrEmpty(cCPA))
                    cSQL = cSQL + " and cpa=" + SqlNumber(cCPA);
                if (!string.IsNullOrEmpty(cCLV))
                    cSQL = cSQL + " and clv=" + SqlNumber(cCLV);
                if (!string.IsNullOrEmpty(cCEL))
                    cSQL = cSQL + " and cel=" + SqlNumber(cCEL);
                cSQL = cSQL + " order by cpa";
                oSel = new VO.SQLSelect(cSQL, new __Usual((object)Global.Functions.oSpojenie1));
                // Must be set before the AScan below, because the delegate reads the row through
                // this select.
                oFilter.sqselect = oSel;
                oSel.Execute();
                // On error the method stops with false; rows added in earlier iterations stay in
                // the list and in the shared arrays.
                if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, new __Usual((object)oSel)))
                    return false;
                // EoF and BoF both true means the select returned no rows, so the loop is skipped.
                if (!((bool)oSel.EoF && (bool)oSel.BoF))
                {
                    while (!(bool)oSel.EoF)
                    {
                        // Str pads numbers with leading spaces, which AllTrim removes so the
                        // column and the keys hold bare digits.
                        oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.CpaSymbol))), ControlSymbols._parcela);
                        oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols._kataster))), ControlSymbols._kataster);
                        XSharp.RT.Functions.AAdd(Kataster06.Functions.aParcelaCS, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.CpaSymbol))));
                        // For cadastre 805 and parcel 1234 the key is "|805|1234|"; the bars keep
                        // pairs such as 1 and 23 apart from 12 and 3.
                        XSharp.RT.Functions.AAdd(aKlucCS, "|" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols._kataster))) + "|" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.CpaSymbol))) + "|");
                        XSharp.RT.Functions.AAdd(Kataster06.Functions.aVymeraCS, oSel.FIELDGET(ControlSymbols.VymSymbol));
                        oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.CelSymbol))), ControlSymbols.ElSymbol);
                        oLVI.SetValue(oSel.FIELDGET(ControlSymbols.VymSymbol), ControlSymbols._vymera);
                        oLVI.SetValue(oSel.FIELDGET(ControlSymbols.PecSymbol), ControlSymbols.PecSymbol);
                        oLVI.SetValue(XSharp.Core.Functions.AllTrim((string)oSel.FIELDGET(ControlSymbols.PkkSymbol)), ControlSymbols.PkkSymbol);
                        // AScan gives the 1-based position of the first entry the delegate
                        // accepts, or 0; aVLA[nFound - 1] converts back to the zero-based indexer,
                        // and [1] takes that entry's second element.
                        nFound = XSharp.RT.Functions.AScan(aVLA, new __Usual((object)new CodeBlock(new Transformer<__Usual, __Usual>(oFilter.MatchDrs), "{|x|x[1]=sqselect:FIELDGET(#DRS)}")));
                        if (nFound != 0)
                            oLVI.SetValue(((__Array)aVLA[(int)nFound - 1])[1], ControlSymbols.DrsSymbol);
                        else
                            oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.DrsSymbol))), ControlSymbols.DrsSymbol);
                        // LV, ICO, RCI and owner come from the sheet tables at index i-1, not from
                        // the row, so every row of one sheet shows the same owner data.
                        oLVI.SetValue(Kataster06.Functions.ClvTable[(int)i - 1], ControlSymbols.LvSymbol);
                        oLVI.SetValue(Kataster06.Functions.aICO[(int)i - 1], ControlSymbols._ico);
                        oLVI.SetValue(Kataster06.Functions.RciTable[(int)i - 1], ControlSymbols.RciSymbol);
                        oLVI.SetValue(Kataster06.Functions.VlaTable[(int)i - 1], ControlSymbols.VlastnikSymbol);
                        oDCkatviewCS.AddItem(new __Usual((object)oLVI));
                        oSel.Skip();
                    }
                }
                oSel.Close();
            }
            // CelTable[i-1] is used with aUKataster, aUICO and UziTable at the same index, so
            // those arrays need at least as many entries as CelTable.
            for (i = 1; i <= XSharp.RT.Functions.Len(Kataster06.Functions.CelTable); i++)
            {
                cSQL = "select cpa,kataster,pec,vym,clv,PKK,DRS";
                cSQL = cSQL + " from " + Global.Functions.G_IKNtext + "CS";
                cSQL = (string)((__Usual)cSQL + ((__Usual)" where cel=" + Kataster06.Functions.CelTable[(int)i - 1]));
                cSQL = (string)((__Usual)cSQL + ((__Usual)" and kataster=" + Kataster06.Functions.aUKataster[(int)i - 1]));
                if (!string.IsNullOrEmpty(cCPA))
                    cSQL = cSQL + " and cpa=" + SqlNumber(cCPA);
                if (!string.IsNullOrEmpty(cCLV))
                    cSQL = cSQL + " and clv=" + SqlNumber(cCLV);
                if (!string.IsNullOrEmpty(cCEL))
                    cSQL = cSQL + " and cel=" + SqlNumber(cCEL);
                cSQL = cSQL + " order by cpa";
                oSel = new VO.SQLSelect(cSQL, new __Usual((object)Global.Functions.oSpojenie1));
                oFilter.sqselect = oSel;
                oSel.Execute();
                if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, new __Usual((object)oSel)))
                    return false;
                if (!((bool)oSel.EoF && (bool)oSel.BoF))
                {
                    while (!(bool)oSel.EoF)
                    {
                        // aKlucCS works as the duplicate check. A parcel already listed in the same
                        // cadastre by the sheet loop or an earlier user row is skipped. The sheet
                        // loop does no such check, so it can list a parcel twice.
                        cKluc = "|" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols._kataster))) + "|" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.CpaSymbol))) + "|";
                        nFound = XSharp.RT.Functions.AScan(aKlucCS, cKluc);
                        if (nFound != 0)
                        {
                            // A skipped row only advances the cursor; nothing is added to the list
                            // or the shared arrays.
                            oSel.Skip();
                        }
                        else
                        {
                            oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.CpaSymbol))), ControlSymbols._parcela);
                            oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols._kataster))), ControlSymbols._kataster);
                            XSharp.RT.Functions.AAdd(Kataster06.Functions.aParcelaCS, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.CpaSymbol))));
                            XSharp.RT.Functions.AAdd(aKlucCS, cKluc);
                            XSharp.RT.Functions.AAdd(Kataster06.Functions.aVymeraCS, oSel.FIELDGET(ControlSymbols.VymSymbol));
                            // The EL column takes the CelTable entry the query filtered on, since
                            // cel is not in this select's column list.
                            oLVI.SetValue(Kataster06.Functions.CelTable[(int)i - 1], ControlSymbols.ElSymbol);
                            oLVI.SetValue(oSel.FIELDGET(ControlSymbols.VymSymbol), ControlSymbols._vymera);
                            oLVI.SetValue(oSel.FIELDGET(ControlSymbols.PecSymbol), ControlSymbols.PecSymbol);
                            oLVI.SetValue(XSharp.Core.Functions.AllTrim((string)oSel.FIELDGET(ControlSymbols.PkkSymbol)), ControlSymbols.PkkSymbol);
                            nFound = XSharp.RT.Functions.AScan(aVLA, new __Usual((object)new CodeBlock(new Transformer<__Usual, __Usual>(oFilter.MatchDrsAgain), "{|x|x[1]=sqselect:FIELDGET(#DRS)}")));
                            if (nFound != 0)
                                oLVI.SetValue(((__Array)aVLA[(int)nFound - 1])[1], ControlSymbols.DrsSymbol);
                            else
                                oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.DrsSymbol))), ControlSymbols.DrsSymbol);
                            // Unlike the sheet loop, LV comes from the row's own clv, because a
                            // user's parcels can lie on different sheets.
                            oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.ClvSymbol))), ControlSymbols.LvSymbol);
                            oLVI.SetValue(Kataster06.Functions.aUICO[(int)i - 1], ControlSymbols._ico);
                            // RCI is left blank; this branch has no source for it.
                            oLVI.SetValue("", ControlSymbols.RciSymbol);
                            oLVI.SetValue(Kataster06.Functions.UziTable[(int)i - 1], ControlSymbols.VlastnikSymbol);
                            oDCkatviewCS.AddItem(new __Usual((object)oLVI));
                            oSel.Skip();
                        }
                    }
                }
                oSel.Close();
            }
        }
        else
        {
            // The join pairs each parcel with its sheet by both clv and kataster, so owner data
            // comes straight from VL for every row.
            cSQL = "select C.cpa,C.pkk,C.kataster,C.DRS,V.ico,V.rci,V.clv,V.vla,C.vym,C.cel,C.pec ";
            cSQL = cSQL + " from " + Global.Functions.G_IKNtext + "cs C," + Global.Functions.G_IKNtext + "vl V";
            cSQL = cSQL + " where C.clv=V.clv ";
            cSQL = cSQL + " and C.kataster=V.kataster ";
            if (!string.IsNullOrEmpty(cCPA))
                cSQL = cSQL + " and C.cpa=" + SqlNumber(cCPA);
            if (!string.IsNullOrEmpty(cCLV))
                cSQL = cSQL + " and V.clv=" + SqlNumber(cCLV);
            if (!string.IsNullOrEmpty(cCEL))
                cSQL = cSQL + " and C.cel=" + SqlNumber(cCEL);
            cSQL = cSQL + " order by C.cpa";
            oSel = new VO.SQLSelect(cSQL, new __Usual((object)Global.Functions.oSpojenie1));
            oFilter.sqselect = oSel;
            oSel.Execute();
            if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, new __Usual((object)oSel)))
                return false;
            // No empty-result check is needed here; on an empty select EoF is already true and the
            // loop does not run.
            while (!(bool)oSel.EoF)
            {
                // cpa,pkk,kataster,drs,ico,rci,clv,vla,vym,cel,pec from cs,vl
                oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.CpaSymbol))), ControlSymbols._parcela);
                oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols._kataster))), ControlSymbols._kataster);
                XSharp.RT.Functions.AAdd(Kataster06.Functions.aParcelaCS, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.CpaSymbol))));
                XSharp.RT.Functions.AAdd(Kataster06.Functions.aVymeraCS, oSel.FIELDGET(ControlSymbols.VymSymbol));
                oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.CelSymbol))), ControlSymbols.ElSymbol);
                oLVI.SetValue(oSel.FIELDGET(ControlSymbols.VymSymbol), ControlSymbols._vymera);
                oLVI.SetValue(oSel.FIELDGET(ControlSymbols.PecSymbol), ControlSymbols.PecSymbol);
                oLVI.SetValue(XSharp.Core.Functions.AllTrim((string)oSel.FIELDGET(ControlSymbols.PkkSymbol)), ControlSymbols.PkkSymbol);
                // Here the raw DRS code goes to the _popis column with no aVLA lookup, and the Drs
                // column is not written.
                oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.DrsSymbol))), ControlSymbols._popis);
                oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.ClvSymbol))), ControlSymbols.LvSymbol);
                oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols._ico))), ControlSymbols._ico);
                oLVI.SetValue(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET(ControlSymbols.RciSymbol))), ControlSymbols.RciSymbol);
                // The owner name is read as a string and trimmed, not passed through Str like the
                // numeric columns.
                oLVI.SetValue(XSharp.Core.Functions.AllTrim((string)oSel.FIELDGET(ControlSymbols.VlaSymbol)), ControlSymbols.VlastnikSymbol);
                oDCkatviewCS.AddItem(new __Usual((object)oLVI));
                oSel.Skip();
            }
            oSel.Close();
        }
        // True also when the queries found no rows; the list is then empty.
        return true;
    }

    /// <summary>
    /// Returns the value unchanged when it is non-empty and made only of digits and dots, otherwise
    /// the text NULL; "12.5" stays "12.5", while "" and "-5" both become "NULL".
    /// </summary>
    private static string SqlNumber(string cValue)
    {
        if (string.IsNullOrEmpty(cValue))
            return "NULL";
        foreach (char ch in cValue)
        {
            if ((ch < '0' || ch > '9') && ch != '.')
                return "NULL";
        }
        return cValue;
    }
}
