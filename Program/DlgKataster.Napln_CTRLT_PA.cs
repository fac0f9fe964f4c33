/*
 * Fills the oDCkatviewPA list view with parcel rows read by SQL from the PA table named by
 * G_IKNtext, filtered by the parcel, CLV and EL values typed in the dialog. When ClvTable or
 * CelTable hold entries, one query runs per entry: the CLV pass takes owner columns from arrays at
 * the same index, and the CEL pass skips parcels already listed. Otherwise a single join of the pa
 * and vl tables supplies the owner columns. As rows are added, each parcel number and its vym
 * value are appended to the shared arrays aParcelaPA and aVymeraPA, which are emptied on every
 * call. The method returns false when there is nothing to filter by or a query fails, and true
 * otherwise.
 */
using XSharp;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;

public partial class DlgKataster : VO.DialogWindow
{
    public virtual __Usual Napln_CTRLT_PA(params __Usual[] args)
    {
        uint lnPos;
        string cKatuze, cCPA, cCLV, cCEL, cQuery, cKluc;
        VO.SQLSelect sqselect = null;
        // One list item object is filled column by column and passed to AddItem for each row. All
        // three loops set the same eleven columns on every row, so no value from the previous row
        // is left on it when it is added.
        VO.ListViewItem oLVitem = new VO.ListViewItem();
        uint nPos;
        // aKlucPA holds a "|kataster|cpa|" key for each parcel listed by the CLV and CEL passes.
        // The join branch does not use it.
        __Array aPKK, aDRP, aKlucPA;

        // An unset parcel control gives an empty filter. The LV and EL controls are cast to string
        // without this NIL check.
        cKatuze = !__Usual.__InexactEquals(oDCparcela.Value, __Usual._NIL) ? Core.AllTrim((string)oDCparcela.Value) : "";
        cCPA = cKatuze;
        cCLV = Core.AllTrim((string)LvEdit.Value);
        cCEL = Core.AllTrim((string)oDCEL.Value);

        // nacitaj polia na prepocitanie do CTRL+T.....
        aPKK = (__Array)Kataster06.Functions.Napln_aPKK();
        aDRP = (__Array)Kataster06.Functions.Napln_aDRP();
        // Both shared arrays are replaced before the early return below. A call that stops there
        // therefore leaves them empty rather than holding the previous results.
        Kataster06.Functions.aParcelaPA = new __Array(new __Usual[0]);
        Kataster06.Functions.aVymeraPA = new __Array(new __Usual[0]);
        aKlucPA = new __Array(new __Usual[0]);
        // The previous rows are cleared before the early return as well, so an empty filter set
        // leaves an empty list.
        oDCkatviewPA.DeleteAll();
        // With no typed filter and no CLV or CEL entries, the join below would have no condition
        // beyond the table link, so the method returns false instead.
        if (RT.Len(cCPA) == 0 && RT.Len(Kataster06.Functions.ClvTable) == 0 && RT.Len(Kataster06.Functions.CelTable) == 0 && RT.Len(cCLV) == 0 && RT.Len(cCEL) == 0)
        {
            return false;
        }

        // Either table being non-empty selects the per-entry passes. The join branch runs only
        // when both tables are empty.
        if (RT.Len(Kataster06.Functions.ClvTable) > 0 || RT.Len(Kataster06.Functions.CelTable) > 0)       // ak je projekt s KN
        {
            // ak je zoznam parieli
            for (lnPos = 1; lnPos <= RT.Len(Kataster06.Functions.ClvTable); lnPos++)
            {
                // lnPos is one-based and is shifted to zero-based indexes. Each CLV entry is
                // paired with aKataster, aICO, RciTable and VlaTable at the same index, so those
                // arrays must be at least as long as ClvTable.
                cQuery = "select cpa,kataster,pec,vym,cel,PKK,DRP";
                cQuery += " from " + Global.Functions.G_IKNtext + "PA";
                // Entry values go into the SQL as they are, while typed filters pass through
                // SqlNumber. All conditions are joined with AND, so a typed CLV that differs from
                // the entry's clv returns no rows for that entry.
                cQuery = (string)(cQuery + (" where clv=" + Kataster06.Functions.ClvTable[(int)lnPos - 1]));
                cQuery = (string)(cQuery + (" and kataster=" + Kataster06.Functions.aKataster[(int)lnPos - 1]));
                if (RT.Len(cCPA) > 0)
                {
                    cQuery += " and cpa=" + SqlNumber(cCPA);
                }
                if (RT.Len(cCLV) > 0)
                {
                    cQuery += " and clv=" + SqlNumber(cCLV);
                }
                if (RT.Len(cCEL) > 0)
                {
                    cQuery += " and cel=" + SqlNumber(cCEL);
                }
                cQuery += " order by cpa";
                sqselect = new VO.SQLSelect(cQuery, Global.Functions.oSpojenie1);
                sqselect.Execute();
                // On a query error the method returns false at once. Rows added for earlier
                // entries stay in the list, and the shared arrays keep what was appended so far.
                if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, sqselect))
                {
                    return false;
                }
                // EoF and BoF both true marks an empty result, so the loop is skipped and only
                // Close runs.
                if (!((bool)sqselect.EoF && (bool)sqselect.BoF))
                {
                    while (!(bool)sqselect.EoF)
                    {
                        oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.CpaSymbol))), ControlSymbols.ParcelaSymbol);
                        oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.KatasterSymbol))), ControlSymbols.KatasterSymbol);
                        // aParcelaPA and aVymeraPA grow together, one element per listed row, so
                        // position n in both describes the same parcel.
                        RT.AAdd(Kataster06.Functions.aParcelaPA, Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.CpaSymbol))));
                        RT.AAdd(Kataster06.Functions.aVymeraPA, sqselect.FIELDGET(ControlSymbols.VymSymbol));
                        // For example, kataster 805 with parcel 1234 gives "|805|1234|". The bars
                        // keep this distinct from kataster 80 with parcel 51234, since both would
                        // read 8051234 without them. This pass records keys but never checks them,
                        // so repeated rows within it are all listed.
                        RT.AAdd(aKlucPA, "|" + Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.KatasterSymbol))) + "|" + Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.CpaSymbol))) + "|");
                        oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.CelSymbol))), ControlSymbols.ElSymbol);
                        oLVitem.SetValue(sqselect.FIELDGET(ControlSymbols.VymSymbol), ControlSymbols.VymeraSymbol);
                        oLVitem.SetValue(sqselect.FIELDGET(ControlSymbols.PecSymbol), ControlSymbols.PecSymbol);
                        // AScan walks the pairs in aPKK and returns the one-based position of the
                        // first pair whose first element equals the row's PKK value, or 0 if none
                        // matches. The lambda reads [0] while the code-block text shows x[1]
                        // because the C# indexer is zero-based and the text is one-based.
                        nPos = RT.AScan(aPKK, new CodeBlock(new Transformer<__Usual, __Usual>(x => __Usual.__InexactEquals(((IIndexer)x)[0], sqselect.FIELDGET(ControlSymbols.PkkSymbol))), "{|x|x[1]=sqselect:FIELDGET(#pkk)}"));
                        if (nPos > 0)
                        {
                            // For a matching pair the second element is shown. Otherwise the raw
                            // PKK value is shown as trimmed text, so unmatched codes still appear.
                            oLVitem.SetValue(((IIndexer)aPKK[(int)nPos - 1])[1], ControlSymbols.PkkSymbol);
                        }
                        else
                        {
                            oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.PkkSymbol))), ControlSymbols.PkkSymbol);
                        }
                        // DRP is resolved the same way as PKK, but against the pairs in aDRP.
                        nPos = RT.AScan(aDRP, new CodeBlock(new Transformer<__Usual, __Usual>(x => __Usual.__InexactEquals(((IIndexer)x)[0], sqselect.FIELDGET(ControlSymbols.DrpSymbol))), "{|x|x[1]=sqselect:FIELDGET(#drp)}"));
                        if (nPos > 0)
                        {
                            oLVitem.SetValue(((IIndexer)aDRP[(int)nPos - 1])[1], ControlSymbols.DrpSymbol);
                        }
                        else
                        {
                            oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.DrpSymbol))), ControlSymbols.DrpSymbol);
                        }
                        // VLASTNICTVO
                        oLVitem.SetValue(Kataster06.Functions.ClvTable[(int)lnPos - 1], ControlSymbols.LvSymbol);
                        // The owner columns come from the arrays at the entry's index, not from
                        // the query. Every row of one CLV entry therefore shows the same Lv, Ico,
                        // Rci and Vlastnik values.
                        oLVitem.SetValue(Kataster06.Functions.aICO[(int)lnPos - 1], ControlSymbols.IcoSymbol);
                        oLVitem.SetValue(Kataster06.Functions.RciTable[(int)lnPos - 1], ControlSymbols.RciSymbol);
                        oLVitem.SetValue(Kataster06.Functions.VlaTable[(int)lnPos - 1], ControlSymbols.VlastnikSymbol);

                        oDCkatviewPA.AddItem(oLVitem);
                        sqselect.Skip();
                    }
                }
                // Each entry's select is closed before the next entry's query is built.
                sqselect.Close();
            }

            // The CEL pass queries by cel with aUKataster at the same index. It selects clv
            // instead of cel, and reads owner data from aUICO and UziTable.
            for (lnPos = 1; lnPos <= RT.Len(Kataster06.Functions.CelTable); lnPos++)
            {
                cQuery = "select cpa,kataster,pec,vym,clv,PKK,DRP";
                cQuery += " from " + Global.Functions.G_IKNtext + "PA";
                cQuery = (string)(cQuery + (" where cel=" + Kataster06.Functions.CelTable[(int)lnPos - 1]));
                cQuery = (string)(cQuery + (" and kataster=" + Kataster06.Functions.aUKataster[(int)lnPos - 1]));
                if (RT.Len(cCPA) > 0)
                {
                    cQuery += " and cpa=" + SqlNumber(cCPA);
                }
                if (RT.Len(cCLV) > 0)
                {
                    cQuery += " and clv=" + SqlNumber(cCLV);
                }
                if (RT.Len(cCEL) > 0)
                {
                    cQuery += " and cel=" + SqlNumber(cCEL);
                }
                cQuery += " order by cpa";
                sqselect = new VO.SQLSelect(cQuery, Global.Functions.oSpojenie1);
                sqselect.Execute();
                if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, sqselect))
                {
                    return false;
                }
                if (!((bool)sqselect.EoF && (bool)sqselect.BoF))
                {
                    while (!(bool)sqselect.EoF)
                    {
                        // A parcel already listed in the same cadastral area is skipped, so each
                        // parcel appears only once per area and aParcelaPA and aVymeraPA stay in
                        // step, one area per parcel.
                        cKluc = "|" + Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.KatasterSymbol))) + "|" + Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.CpaSymbol))) + "|";
                        // aKlucPA already holds the keys from the CLV pass and from earlier CEL
                        // rows. A parcel found by both passes is therefore listed once, with the
                        // columns from the CLV pass.
                        if (RT.AScan(aKlucPA, cKluc) > 0)
                        {
                            sqselect.Skip();
                            continue;
                        }
                        oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.CpaSymbol))), ControlSymbols.ParcelaSymbol);
                        oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.KatasterSymbol))), ControlSymbols.KatasterSymbol);
                        RT.AAdd(Kataster06.Functions.aParcelaPA, Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.CpaSymbol))));
                        RT.AAdd(Kataster06.Functions.aVymeraPA, sqselect.FIELDGET(ControlSymbols.VymSymbol));
                        RT.AAdd(aKlucPA, cKluc);
                        // The El column shows the CEL entry itself because this query selects no
                        // cel column.
                        oLVitem.SetValue(Kataster06.Functions.CelTable[(int)lnPos - 1], ControlSymbols.ElSymbol);
                        oLVitem.SetValue(sqselect.FIELDGET(ControlSymbols.VymSymbol), ControlSymbols.VymeraSymbol);
                        oLVitem.SetValue(sqselect.FIELDGET(ControlSymbols.PecSymbol), ControlSymbols.PecSymbol);
                        nPos = RT.AScan(aPKK, new CodeBlock(new Transformer<__Usual, __Usual>(x => __Usual.__InexactEquals(((IIndexer)x)[0], sqselect.FIELDGET(ControlSymbols.PkkSymbol))), "{|x|x[1]=sqselect:FIELDGET(#pkk)}"));
                        if (nPos > 0)
                        {
                            oLVitem.SetValue(((IIndexer)aPKK[(int)nPos - 1])[1], ControlSymbols.PkkSymbol);
                        }
                        else
                        {
                            oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.PkkSymbol))), ControlSymbols.PkkSymbol);
                        }
                        nPos = RT.AScan(aDRP, new CodeBlock(new Transformer<__Usual, __Usual>(x => __Usual.__InexactEquals(((IIndexer)x)[0], sqselect.FIELDGET(ControlSymbols.DrpSymbol))), "{|x|x[1]=sqselect:FIELDGET(#drp)}"));
                        if (nPos > 0)
                        {
                            oLVitem.SetValue(((IIndexer)aDRP[(int)nPos - 1])[1], ControlSymbols.DrpSymbol);
                        }
                        else
                        {
                            oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.DrpSymbol))), ControlSymbols.DrpSymbol);
                        }
                        // VLASTNICTVO
                        oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.ClvSymbol))), ControlSymbols.LvSymbol);
                        oLVitem.SetValue(Kataster06.Functions.aUICO[(int)lnPos - 1], ControlSymbols.IcoSymbol);
                        // No per-entry Rci array exists for this pass. The column is set to an
                        // empty string so the reused item does not carry the previous row's value.
                        oLVitem.SetValue("", ControlSymbols.RciSymbol);
                        oLVitem.SetValue(Kataster06.Functions.UziTable[(int)lnPos - 1], ControlSymbols.VlastnikSymbol);

                        oDCkatviewPA.AddItem(oLVitem);
                        sqselect.Skip();
                    }
                }
                sqselect.Close();
            }
        }
        else  // ak je projektit iba v PKN
        {
            // ak je zoznam parieli
            cQuery = "select P.cpa,P.kataster,P.vym,P.cel,P.pec,P.pkk,P.drp,V.vla,V.ico,V.rci,V.clv,V.kpv";
            // The join on clv and kataster supplies the owner columns per parcel. A parcel with no
            // matching vl row is not listed, and one with several matching vl rows appears once
            // per match.
            cQuery += " from " + Global.Functions.G_IKNtext + "pa P," + Global.Functions.G_IKNtext + "vl V";
            cQuery += " where P.clv=V.clv ";
            cQuery += " and P.kataster=V.kataster ";
            if (RT.Len(cCPA) > 0)
            {
                cQuery += " and P.cpa=" + SqlNumber(cCPA);
            }
            if (RT.Len(cCLV) > 0)
            {
                // The CLV filter is applied to V.clv, which the join makes equal to P.clv.
                cQuery += " and V.clv=" + SqlNumber(cCLV);
            }
            if (RT.Len(cCEL) > 0)
            {
                cQuery += " and P.cel=" + SqlNumber(cCEL);
            }
            cQuery += " order by P.cpa";

            sqselect = new VO.SQLSelect(cQuery, Global.Functions.oSpojenie1);
            sqselect.Execute();
            if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, sqselect))
            {
                return false;
            }
            // No EoF/BoF test is needed here because the while condition alone ends an empty
            // result. This branch adds nothing to aKlucPA.
            while (!(bool)sqselect.EoF)
            {
                oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.CpaSymbol))), ControlSymbols.ParcelaSymbol);
                oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.KatasterSymbol))), ControlSymbols.KatasterSymbol);
                RT.AAdd(Kataster06.Functions.aParcelaPA, Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.CpaSymbol))));
                RT.AAdd(Kataster06.Functions.aVymeraPA, sqselect.FIELDGET(ControlSymbols.VymSymbol));
                oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.CelSymbol))), ControlSymbols.ElSymbol);
                oLVitem.SetValue(sqselect.FIELDGET(ControlSymbols.VymSymbol), ControlSymbols.VymeraSymbol);
                oLVitem.SetValue(sqselect.FIELDGET(ControlSymbols.PecSymbol), ControlSymbols.PecSymbol);

                nPos = RT.AScan(aPKK, new CodeBlock(new Transformer<__Usual, __Usual>(x => __Usual.__InexactEquals(((IIndexer)x)[0], sqselect.FIELDGET(ControlSymbols.PkkSymbol))), "{|x|x[1]=sqselect:FIELDGET(#pkk)}"));
                if (nPos > 0)
                {
                    oLVitem.SetValue(((IIndexer)aPKK[(int)nPos - 1])[1], ControlSymbols.PkkSymbol);
                }
                else
                {
                    oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.PkkSymbol))), ControlSymbols.PkkSymbol);
                }

                nPos = RT.AScan(aDRP, new CodeBlock(new Transformer<__Usual, __Usual>(x => __Usual.__InexactEquals(((IIndexer)x)[0], sqselect.FIELDGET(ControlSymbols.DrpSymbol))), "{|x|x[1]=sqselect:FIELDGET(#drp)}"));
                if (nPos > 0)
                {
                    oLVitem.SetValue(((IIndexer)aDRP[(int)nPos - 1])[1], ControlSymbols.DrpSymbol);
                }
                else
                {
                    oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.DrpSymbol))), ControlSymbols.DrpSymbol);
                }

                // VLASTNICTVO
                oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.ClvSymbol))), ControlSymbols.LvSymbol);
                oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.IcoSymbol))), ControlSymbols.IcoSymbol);
                oLVitem.SetValue(Core.AllTrim(RT.Str(sqselect.FIELDGET(ControlSymbols.RciSymbol))), ControlSymbols.RciSymbol);
                // vla is cast straight to string instead of passing through Str like the other
                // columns, so its text is shown as the database returns it, only trimmed.
                oLVitem.SetValue(Core.AllTrim((string)sqselect.FIELDGET(ControlSymbols.VlaSymbol)), ControlSymbols.VlastnikSymbol);

                oDCkatviewPA.AddItem(oLVitem);
                sqselect.Skip();
            }
            sqselect.Close();
        }
        // Reaching this point means every query ran without error. It does not mean any rows were
        // found, so true does not imply a non-empty list.
        return true;
    }
}
