/*
 * Builds a printable report of parcels from the parcel table, filtered by the owner, LV and KU
 * fields of the tab, and marks each parcel by whether its number appears in the stavby, pozemky
 * and byt tables suffixed with G_ROK. One SQL select yields three aligned lookup arrays (parcel
 * and LV, area and pec, cel). Three further selects collect distinct parcel numbers per table. A
 * radio choice then keeps either the parcels found in those tables or the ones not found, writes
 * each as a fixed-width text line into a generated one-column report table, and hands the .rpt
 * path to the shell window for viewing.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using XSharp;

public partial class ZalozkaKAT_external_class : ZalozkaKat
// ***************************************************************************
{
    /// <summary>
    /// Arguments in x are not read. Returns false on a query error, an empty parcel select, a
    /// declined confirmation or a failed report table, and NIL after the report is opened.
    /// </summary>
    [XSharp.Internal.ClipperCallingConventionAttribute(new string[] {})]
    public virtual XSharp.__Usual KN_Parcely([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] x)
    {
        // PARCELY - vsetky, existujuce, neexistujuce v EL
        // podla filtrov - vlastnik, lv, ku
        XSharp.__Array aStavbyBud = default, aBytBud = default, aPozBud = default;
        // Report table returned by CreateGENRPT; each Append plus FIELDPUT on field aaa adds one
        // printed line.
        VO.DbServer dbfPrc;
        XSharp.__Usual aStruct = (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[] {});
        string cDb = "";
        VO.SQLSelect ssp;
        XSharp.__Array aPc;
        XSharp.__Array aVymera;
        XSharp.__Array aCislaParciel;
        string cVla = "";
        string cLV = "";
        string cKu = "";
        int nPocVos, nPocVosA, nPocVosN;
        XSharp.__Float nPc;
        string cPrcT = "";
        string cRpt = "";
        
        // Names are checked later by their prefixes (stavby, byt, pozemky), so the suffix from
        // G_ROK does not affect which array a table fills.
        XSharp.__Usual[] aTabNames = {
            "stavby" + Global.Functions.G_ROK, 
            "pozemky" + Global.Functions.G_ROK, 
            "byt" + Global.Functions.G_ROK};
        var /* XSharp.__Array */ aTabStruct = new XSharp.__Array(aTabNames);
        // A NIL or empty field turns the owner filter off (empty string); only a non-NIL,
        // non-empty value is trimmed and used.
        if (!XSharp.__Usual.__InexactEquals(this.oDCfilterVlastnik.Value, XSharp.__Usual._NIL) ? XSharp.RT.Functions.Empty(this.oDCfilterVlastnik.Value) : true)
        {
            cVla = "";
        }
        else
        {
            {
                cVla = XSharp.Core.Functions.AllTrim((string)this.oDCfilterVlastnik.Value);
                XSharp.__Usual[] aArg = {
                    (XSharp.__Usual)cVla};
                // The owner text goes through BezDiakrit so it can be compared with the
                // vlabezdiakritiky column in the subquery below.
                cVla = (string)Utilities.Functions.BezDiakrit(aArg);
            }
        }
        // ak bolo nieco zadane vyfiltruj
        if (!XSharp.__Usual.__InexactEquals(this.oDCfilterLV.Value, XSharp.__Usual._NIL) ? XSharp.RT.Functions.Empty(this.oDCfilterLV.Value) : true)
        {
            cLV = "";
        }
        else
        {
            // Only digits are kept, e.g. " 12a3 " becomes "123", because the value is concatenated
            // into SQL unquoted; input without digits yields an empty string and disables the LV
            // filter.
            cLV = new string(XSharp.Core.Functions.AllTrim((string)this.oDCfilterLV.Value).Where(char.IsDigit).ToArray());
        }
        // ak bolo nieco zadane vyfiltruj
        if (!XSharp.__Usual.__InexactEquals(this.oDCfilterKU.Value, XSharp.__Usual._NIL) ? XSharp.RT.Functions.Empty(this.oDCfilterKU.Value) : true)
        {
            cKu = "";
        }
        else
        {
            // Same digit-only rule as for LV; cKu is used unquoted against kataster and quoted
            // against cisku.
            cKu = new string(XSharp.Core.Functions.AllTrim((string)this.oDCfilterKU.Value).Where(char.IsDigit).ToArray());
        }
        // tabulky
        Global.Functions.oInfoOkno.info(new XSharp.__Usual[] {"Zostavy", "KN - PARCELY"});  // start info ***************
        // Parcels passing ChangesStatement (and KU if set) qualify when their LV appears among
        // owner records matching the filters, or their cel appears in the uz table; rows are
        // sorted by parcel number.
        cDb = "select cpa,P.clv,vym,pec,cel";
        cDb += " from " + Global.Functions.G_IKNtext + "pa P";
        cDb += " where " + Kataster06.Functions.ChangesStatement;
        if (!XSharp.RT.Functions.Empty(cKu))
        {
            cDb += " and kataster=" + cKu;
        }
        cDb += " and (P.clv IN (select clv from " + Global.Functions.G_IKNtext + "vl where " + Kataster06.Functions.KpvStatement;
        if (!XSharp.RT.Functions.Empty(cVla))
        {
            // Single quotes are doubled for the SQL literal, and the surrounding % makes it a
            // substring match on the owner name.
            cDb += " and vlabezdiakritiky like '%" + cVla.Replace("'", "''") + "%'";
        }
        if (!XSharp.RT.Functions.Empty(cLV))
        {
            // This condition sits inside the owner subquery only; the uz branch below has no LV or
            // owner condition, just KU.
            cDb += " and P.clv=" + cLV;
        }
        if (!XSharp.RT.Functions.Empty(cKu))
        {
            cDb += " and kataster=" + cKu;
        }
        cDb += " )";
        cDb += " or P.cel IN (select cel from " + Global.Functions.G_IKNtext + "uz where " + Kataster06.Functions.KpvStatement;
        if (!XSharp.RT.Functions.Empty(cKu))
        {
            cDb += " and kataster=" + cKu;
        }
        cDb += "))";
        cDb += " order by P.cpa";
        ssp = new VO.SQLSelect(cDb, Global.Functions.oSpojenie1);
        ssp.Execute();
        // On a reported select error the progress window is hidden before returning false.
        if (!(bool)Utilities.Functions.ShowSelError_xide((XSharp.__Usual)false, (XSharp.__Usual)false, ssp))
        {
            ((VO.Window)Global.Functions.oInfoOkno).Hide();  // koniec info ********
            return (XSharp.__Usual)false;
        }
        // EoF and BoF together mean no rows; the message shows the SQL text that produced the
        // empty result.
        if (((VO.DataServer)ssp).EoF && ((VO.DataServer)ssp).BoF)
        {
            ((VO.Window)Global.Functions.oInfoOkno).Hide();  // koniec info ********
            ((VO.DataServer)ssp).Close();
            Utilities.Functions.OZT((XSharp.__Usual)"Prázdny výber", (XSharp.__Usual)cDb);
            return (XSharp.__Usual)false;
        }
        nPocVos = (int)((VO.DataServer)ssp).RecCount;
        {
            // The record count is shown for confirmation; any answer other than 6 hides the
            // progress window and stops.
            var textBox = new VO.TextBox((XSharp.__Usual)this.Owner, (XSharp.__Usual)("Počet viet:" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str((XSharp.__Usual)nPocVos))), (XSharp.__Usual)"Chceš pokračovať?");
            textBox.Type = (XSharp.__Usual)36;
            if (textBox.Show() == (XSharp.__Usual)6)
            {
            }
            else
            {
                ((VO.Window)Global.Functions.oInfoOkno).Hide();  // koniec info ********
                return (XSharp.__Usual)false;
            }
        }
        // ************************************************
        aPc = (XSharp.__Array)ssp.GetLookupTable(nPocVos, ControlSymbols.CpaSymbol, ControlSymbols.ClvSymbol);
        Global.Functions.oInfoOkno.info(new XSharp.__Usual[] {"Zostavy", "KN - PARCELY."});  // aktualizacia info *********************
        ((VO.DataServer)ssp).GoTop();
        aVymera = (XSharp.__Array)ssp.GetLookupTable(nPocVos, ControlSymbols.VymSymbol, ControlSymbols.PecSymbol);
        Global.Functions.oInfoOkno.info(new XSharp.__Usual[] {"Zostavy", "KN - PARCELY.."});  // aktualizacia info *********************
        ((VO.DataServer)ssp).GoTop();
        aCislaParciel = (XSharp.__Array)ssp.GetLookupTable(nPocVos, ControlSymbols.CelSymbol, ControlSymbols.CelSymbol);
        Global.Functions.oInfoOkno.info(new XSharp.__Usual[] {"Zostavy", "KN - PARCELY..."});  // aktualizacia info *********************
        ((VO.DataServer)ssp).GoTop();
        ((VO.DataServer)ssp).Close();
        // One distinct-parcel select per table; the parcel list is already in memory, so the first
        // cursor could be closed.
        for (var i = 1; i <= XSharp.RT.Functions.Len((XSharp.__Usual)aTabStruct); i++)
        {
            Global.Functions.oInfoOkno.info(new XSharp.__Usual[] {"Zostavy", aTabStruct[i - 1]});  // aktualizacia info *********************
            cDb = "select distinct(parcela)";
            cDb += " AS parcc from " + aTabStruct[i - 1];
            cDb += " where 1=1";
            if (!XSharp.RT.Functions.Empty(cKu))
            {
                // Here KU is compared as a quoted string against cisku, unlike kataster in the
                // first query.
                cDb += " and cisku='" + cKu + "'";
            }
            // In the "existing" mode only parcels tied to rodcis values from EvidStmt count as
            // present.
            if ((bool)this.oCCradParcelyKNExist.Value)  // ak su vybrane parcely existujuce v EL
            {
                cDb += " and rodcis IN (" + Global.Functions.EvidStmt + ")";
            }
            ssp = new VO.SQLSelect(cDb, Global.Functions.oSpojenie1);
            ssp.Execute();
            if (!(bool)Utilities.Functions.ShowSelError_xide((XSharp.__Usual)false, (XSharp.__Usual)false, ssp))
            {
                ((VO.Window)Global.Functions.oInfoOkno).Hide();  // koniec info ********
                return (XSharp.__Usual)false;
            }
            // An empty table shows a message but the loop continues; that table's array stays
            // unassigned.
            if (((VO.DataServer)ssp).EoF && ((VO.DataServer)ssp).BoF)
            {
                ((VO.Window)Global.Functions.oInfoOkno).Hide();  // koniec info ********
                ((VO.DataServer)ssp).Close();
                Utilities.Functions.OZT((XSharp.__Usual)"Prázdny výber", (XSharp.__Usual)cDb);
            }
            else
            {
                // The table name prefix chooses the target array; each array is rebuilt from
                // scratch with every parcc value in cursor order.
                if ((bool)XSharp.RT.Functions.__StringEquals(XSharp.Core.Functions.Left((string)aTabStruct[i - 1], (uint)6), "stavby"))
                {
                    aStavbyBud = new XSharp.__Array(new XSharp.__Usual[] {});
                    while (!((VO.DataServer)ssp).EoF)
                    {
                        XSharp.RT.Functions.AAdd(aStavbyBud, ((VO.DataServer)ssp).FIELDGET(ControlSymbols.ParccSymbol));
                        ((VO.DataServer)ssp).Skip();
                    }
                }
                if ((bool)XSharp.RT.Functions.__StringEquals(XSharp.Core.Functions.Left((string)aTabStruct[i - 1], (uint)3), "byt"))
                {
                    aBytBud = new XSharp.__Array(new XSharp.__Usual[] {});
                    while (!((VO.DataServer)ssp).EoF)
                    {
                        XSharp.RT.Functions.AAdd(aBytBud, ((VO.DataServer)ssp).FIELDGET(ControlSymbols.ParccSymbol));
                        ((VO.DataServer)ssp).Skip();
                    }
                }
                if ((bool)XSharp.RT.Functions.__StringEquals(XSharp.Core.Functions.Left((string)aTabStruct[i - 1], (uint)7), "pozemky"))
                {
                    aPozBud = new XSharp.__Array(new XSharp.__Usual[] {});
                    while (!((VO.DataServer)ssp).EoF)
                    {
                        XSharp.RT.Functions.AAdd(aPozBud, ((VO.DataServer)ssp).FIELDGET(ControlSymbols.ParccSymbol));
                        ((VO.DataServer)ssp).Skip();
                    }
                }
                ((VO.DataServer)ssp).Close();
            }
        }  // zostavy
        // The report table has one character column, aaa, 200 wide, holding whole preformatted
        // lines.
        XSharp.RT.Functions.AAdd((XSharp.__Array)aStruct, new XSharp.__Array(new XSharp.__Usual[] {"aaa", "C", (XSharp.__Usual)200, (XSharp.__Usual)0}));  // dbServer, nazov v okne - ak je grid davat 4. polozku {4, 20}
        // If the table cannot be created, the method returns false and nothing is written.
        if ((dbfPrc = (VO.DbServer)XSharp.__Usual.ToObject(Utilities.Functions.CreateGENRPT((XSharp.__Usual)aStruct))) == null)
        {
            return (XSharp.__Usual)false;
        }
        Global.Functions.oInfoOkno.info(new XSharp.__Usual[] {"Zostavy", "Čakaj - pracujem"});
        // =================================================
        if ((bool)this.oCCradParcelyKNNOExist.Value)
        {
            // The header matches the column layout built below; if neither radio is set, the
            // previous header value stays.
            Global.Functions.G_TLAC_RP2HLAV = "Parcela   LV      Výmera Súp.č. EL   Popis";
        }
        else if ((bool)this.oCCradParcelyKNExist.Value)
        {
            Global.Functions.G_TLAC_RP2HLAV = "Parcela   LV      Výmera Súp.č. EL   Popis                                    Objekt  VS";
        }
        cRpt = Global.Functions.G_TlacVzor + "\\kataster\\KNParcely.rpt";
        nPocVosN = 0;
        nPocVosA = 0;
        // Walks the parcels in query order; lcpa is the parcel number and nPc its LV.
        for (var v = 1; v <= XSharp.RT.Functions.Len((XSharp.__Usual)aPc); v++)
        {
            nPc = (XSharp.__Float)((XSharp.IIndexer)aPc[v - 1])[1];
            var lcpa = (XSharp.__Float)((XSharp.IIndexer)aPc[v - 1])[0];
            cPrcT = "";
            // AScan returns 0 when no element equals lcpa; tags accumulate, so a parcel in stavby
            // and pozemky gets "Stavby Pozemky ".
            if (XSharp.RT.Functions.AScan(aStavbyBud, (XSharp.__Usual)new CodeBlock(new Transformer<XSharp.__Usual, XSharp.__Usual>((x0) => x0 == lcpa), "{|x|x==lcpa}")) != 0)
            {
                cPrcT += "Stavby ";
            }
            if (XSharp.RT.Functions.AScan(aBytBud, (XSharp.__Usual)new CodeBlock(new Transformer<XSharp.__Usual, XSharp.__Usual>((x1) => x1 == lcpa), "{|x|x==lcpa}")) != 0)
            {
                cPrcT += "Byt ";
            }
            if (XSharp.RT.Functions.AScan(aPozBud, (XSharp.__Usual)new CodeBlock(new Transformer<XSharp.__Usual, XSharp.__Usual>((x2) => x2 == lcpa), "{|x|x==lcpa}")) != 0)
            {
                cPrcT += "Pozemky ";
            }
            // A non-empty tag list means the parcel was found in at least one table; found parcels
            // are written only in existing mode, unfound ones only in the non-existing mode.
            if (!XSharp.RT.Functions.Empty(cPrcT))
            {
                // existujuca parcela
                if ((bool)this.oCCradParcelyKNExist.Value)  // ak su vybrane parcely existujuce v EL
                {
                    nPocVosA++;
                    // Columns: parcel left in 9, LV left in 5, area right in 8, pec left in 5, cel
                    // left in 5, single spaces between; the tag list follows.
                    cDb = (string)(Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str((XSharp.__Usual)lcpa)), 9) + " " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str((XSharp.__Usual)nPc)), 5) + " " + Utilities.Functions.rightJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((XSharp.IIndexer)aVymera[v - 1])[0])), 8) + " " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((XSharp.IIndexer)aVymera[v - 1])[1])), 5) + " " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((XSharp.IIndexer)aCislaParciel[v - 1])[0])), 5));
                    cDb += " " + cPrcT;
                    dbfPrc.Append();
                    dbfPrc.FIELDPUT(ControlSymbols.AaaSymbol, cDb);
                    if ((bool)this.oDCchkVlastnik.Value)
                    {
                        // DoplnVlastnik receives the trimmed LV text and the report table, right
                        // after the parcel line has been appended.
                        this.DoplnVlastnik(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str((XSharp.__Usual)nPc)), dbfPrc);
                    }
                }
            }
            else
            {
                if ((bool)this.oCCradParcelyKNNOExist.Value)
                {
                    nPocVosN++;
                    // Progress shows position v against the total record count, each padded to
                    // width 5.
                    Global.Functions.oInfoOkno.info(new XSharp.__Usual[] {"Neexistuje", XSharp.RT.Functions.Str((XSharp.__Usual)v, (XSharp.__Usual)5) + "/" + XSharp.RT.Functions.Str((XSharp.__Usual)nPocVos, (XSharp.__Usual)5)});
                    cDb = (string)(Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str((XSharp.__Usual)lcpa)), 9) + " " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str((XSharp.__Usual)nPc)), 5) + " " + Utilities.Functions.rightJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((XSharp.IIndexer)aVymera[v - 1])[0])), 8) + " " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((XSharp.IIndexer)aVymera[v - 1])[1])), 5) + " " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((XSharp.IIndexer)aCislaParciel[v - 1])[0])), 5));
                    dbfPrc.Append();
                    dbfPrc.FIELDPUT(ControlSymbols.AaaSymbol, cDb);
                    if ((bool)this.oDCchkVlastnik.Value)
                    {
                        this.DoplnVlastnik(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str((XSharp.__Usual)nPc)), dbfPrc);
                    }
                }
            }
        }  // for each aPc
        // ============================================
        cDb = " ";
        // A single space line is appended before and after the summary, which goes into
        // G_TLAC_RP2SUCET rather than the table.
        dbfPrc.Append();
        dbfPrc.FIELDPUT(ControlSymbols.AaaSymbol, cDb);;  // prazdny riadok
        // The existing count uses nPocVosA; any other selection reports nPocVosN.
        if ((bool)this.oCCradParcelyKNExist.Value)
        {
            Global.Functions.G_TLAC_RP2SUCET = "Počet existujúcich:" + XSharp.RT.Functions.Str((XSharp.__Usual)nPocVosA, (XSharp.__Usual)5);
            Global.Functions.G_TLAC_RP2SUCET += "    " + Global.Functions.CCODE;
        }
        else
        {
            Global.Functions.G_TLAC_RP2SUCET = "Počet neexistujúcich:" + XSharp.RT.Functions.Str((XSharp.__Usual)nPocVosN, (XSharp.__Usual)5);
            Global.Functions.G_TLAC_RP2SUCET += "    KN,EvidPopl";
        }
        dbfPrc.Append();
        dbfPrc.FIELDPUT(ControlSymbols.AaaSymbol, cDb);;  // prazdny riadok
        // The table is closed before the viewer is asked to open the report file.
        dbfPrc.Close();
        ((VO.Window)Global.Functions.oInfoOkno).Hide();  // koniec info ********
        // ============================================
        XSharp.RT.Functions.__InternalSend(Global.Functions.oShellOkno, "PrezeranieZostavy", cRpt);
        return XSharp.__Usual._NIL;
    }

}
