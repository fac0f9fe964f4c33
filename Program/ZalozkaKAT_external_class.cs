/*
 * Builds text lines for a report about a record identified by clv and kataster, and checks whether
 * any of its parcels or buildings has a match in yearly lookup tables. DoplnStavby and
 * DoplnVlastnik each run a query through the shared Global.Functions.oSpojenie1 connection. They
 * write one line per result row into the report object passed as the second argument.
 * ExistujePlaticParcely, ExistujePlaticStavby and DoplnStavby each pass a row's cpa value to
 * HladajPlaticaParcely. That method searches up to three tables in turn and returns the rodcis of
 * the first match. On a failed query, every method except HladajPlaticaParcely hides
 * Global.Functions.oInfoOkno and returns false.
 */
using XSharp;

public partial class ZalozkaKAT_external_class : ZalozkaKat
{
    [XSharp.Internal.ClipperCallingConvention(new string[] { "pclv", "dbfgenrpt", "platic", "pkataster" })]
    public virtual __Usual DoplnStavby(params __Usual[] x)
    {
        // Arguments are read by position under the Clipper calling convention. A caller that
        // passes fewer values gets NIL for each missing one, so every parameter is optional as far
        // as the signature goes.
        int       nCount     = x == null ? 0 : x.Length;
        __Usual   _pclv      = nCount < 1 ? __Usual._NIL : x[0];
        __Usual   _DBFgenRpt = nCount < 2 ? __Usual._NIL : x[1];
        __Usual   _pPlatic   = nCount < 3 ? __Usual._NIL : x[2];
        __Usual   _pKataster = nCount < 4 ? __Usual._NIL : x[3];
        string    cSql       = "";
        VO.SQLSelect oQry;
        string    cStavba    = "";
        string    cSupCis    = "";

        // The cs rows are selected by clv and kataster. Both are turned into numeric strings by
        // Str and AllTrim.
        cSql = "select C.cpa,C.cel,C.pkk,C.vym,C.pec from " + Global.Functions.G_IKNtext + "cs C" + " where C.clv=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(_pclv)) + "  and C.kataster=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(_pKataster));
        oQry = new VO.SQLSelect(cSql, Global.Functions.oSpojenie1);
        oQry.Execute();
        // A false result from ShowSelError_xide is taken as a failed query. The info window is
        // then hidden and false is returned before any line is written.
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oQry))
        {
            ((VO.Window)Global.Functions.oInfoOkno).Hide();
            return false;
        }
        // EoF and BoF both true means the result set is empty, so no lines are added and the
        // method still returns true.
        if (!((bool)oQry.EoF && (bool)oQry.BoF))
        {
            while (!(bool)oQry.EoF)
            {
                cStavba = "";
                cSupCis = "";
                // The lookup runs only when the third argument is true. Otherwise cSupCis stays
                // empty and the line gets the blank prefix.
                if ((bool)_pPlatic)
                {
                    cSupCis = (string)HladajPlaticaParcely(oQry.FIELDGET(ControlSymbols.CpaSymbol), _pKataster);
                }
                if (!XSharp.RT.Functions.Empty(cSupCis))
                {
                    // The "  (" + value + ")" prefix is 9 characters wide when leftJustify yields
                    // 5 characters. Space(9) in the other branch then keeps the columns of all
                    // lines aligned.
                    cStavba = cStavba + "  (" + (string)Utilities.Functions.leftJustify(cSupCis, 5) + ")";
                }
                else
                {
                    cStavba = cStavba + XSharp.Core.Functions.Space(9);
                }
                // Each field is trimmed and then left-justified to a fixed width (10, 5, 40, 5,
                // 5). This lines up the columns across report lines.
                cStavba = cStavba + "STAVBA : " + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oQry.FIELDGET(ControlSymbols.CpaSymbol))), 10);
                cStavba = cStavba + " EL:" + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oQry.FIELDGET(ControlSymbols.CelSymbol))), 5);
                cStavba = cStavba + " " + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim((string)oQry.FIELDGET(ControlSymbols.PkkSymbol)), 40);
                cStavba = cStavba + " Súp.č.:" + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oQry.FIELDGET(ControlSymbols.PecSymbol))), 5);
                cStavba = cStavba + " Výmera:" + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oQry.FIELDGET(ControlSymbols.VymSymbol))), 5);
                // The record is appended before FIELDPUT, so the text goes into the new record.
                // Both calls are late-bound Send calls, so _DBFgenRpt can be any object with
                // Append and FIELDPUT methods.
                XSharp.RT.Functions.Send(_DBFgenRpt, "Append");
                XSharp.RT.Functions.Send(_DBFgenRpt, "FIELDPUT", ControlSymbols.AaaSymbol, cStavba);
                // Skip advances to the next row. The loop ends when EoF becomes true after the
                // last row.
                oQry.Skip();
            }
        }
        oQry.Close();
        return true;
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "pclv", "dbfgenrpt" })]
    public virtual __Usual DoplnVlastnik(params __Usual[] x)
    {
        int       nCount     = x == null ? 0 : x.Length;
        __Usual   _pclv      = nCount < 1 ? __Usual._NIL : x[0];
        __Usual   _DBFgenRpt = nCount < 2 ? __Usual._NIL : x[1];
        string    cSql       = "";
        VO.SQLSelect oQry;
        string    cKupujuci  = "";

        // clv may arrive as a string or a number. A string is converted with Val first, so Str
        // receives a number in both cases.
        __Usual nClv = XSharp.RT.Functions.IsString(_pclv) ? XSharp.RT.Functions.Val((string)_pclv) : _pclv;
        cSql = "select ico,vla,kpv from " + Global.Functions.G_IKNtext + "vl" + " where clv=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(nClv));
        oQry = new VO.SQLSelect(cSql, Global.Functions.oSpojenie1);
        oQry.Execute();
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oQry))
        {
            ((VO.Window)Global.Functions.oInfoOkno).Hide();
            return false;
        }
        if (!((bool)oQry.EoF && (bool)oQry.BoF))
        {
            while (!(bool)oQry.EoF)
            {
                // The ico field chooses the label: a value of 2 gives "RČ:", anything else "IČO:".
                // The same ico value is then printed after the label, followed by the trimmed vla
                // field.
                cKupujuci = (oQry.FIELDGET(ControlSymbols._ico) == 2 ? "       RČ:" : "      IČO:") + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oQry.FIELDGET(ControlSymbols._ico))), 10)
                    + " Vlastník:" + XSharp.Core.Functions.AllTrim((string)oQry.FIELDGET(ControlSymbols.VlaSymbol));
                XSharp.RT.Functions.Send(_DBFgenRpt, "Append");
                XSharp.RT.Functions.Send(_DBFgenRpt, "FIELDPUT", ControlSymbols.AaaSymbol, cKupujuci);
                oQry.Skip();
            }
        }
        oQry.Close();
        // Returns NIL on success, unlike the false returned on a query failure.
        return __Usual._NIL;
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "pclv", "pkataster" })]
    public virtual __Usual ExistujePlaticParcely(params __Usual[] x)
    {
        int       nCount     = x == null ? 0 : x.Length;
        __Usual   _pclv      = nCount < 1 ? __Usual._NIL : x[0];
        __Usual   _pKataster = nCount < 2 ? __Usual._NIL : x[1];
        string    cSql       = "";
        VO.SQLSelect oQry;
        string    cPPa       = "";

        // Same pattern as ExistujePlaticStavby, but it queries the pa table instead of cs.
        cSql = "select P.cpa,P.vym,P.pec,P.cel from " + Global.Functions.G_IKNtext + "pa P" + " where P.clv=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(_pclv)) + " and P.kataster=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(_pKataster));
        oQry = new VO.SQLSelect(cSql, Global.Functions.oSpojenie1);
        oQry.Execute();
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oQry))
        {
            ((VO.Window)Global.Functions.oInfoOkno).Hide();
            return false;
        }
        if (!((bool)oQry.EoF && (bool)oQry.BoF))
        {
            while (!(bool)oQry.EoF)
            {
                // The query is closed before the early return, because the loop is left as soon as
                // one row has a match.
                cPPa = (string)HladajPlaticaParcely(oQry.FIELDGET(ControlSymbols.CpaSymbol), _pKataster);
                if (!XSharp.RT.Functions.Empty(cPPa))
                {
                    oQry.Close();
                    return true;
                }
                oQry.Skip();
            }
        }
        oQry.Close();
        // Reached when no row matched or the result set was empty; both give false.
        return false;
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "pclv", "pkataster" })]
    public virtual __Usual ExistujePlaticStavby(params __Usual[] x)
    {
        int       nCount     = x == null ? 0 : x.Length;
        __Usual   _pclv      = nCount < 1 ? __Usual._NIL : x[0];
        __Usual   _pKataster = nCount < 2 ? __Usual._NIL : x[1];
        string    cSql       = "";
        VO.SQLSelect oQry;
        string    cSupCis    = "";

        cSql = "select C.cpa,C.cel,C.pkk,C.vym,C.pec from " + Global.Functions.G_IKNtext + "cs C " + " where C.clv=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(_pclv)) + "  and C.kataster=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(_pKataster));
        oQry = new VO.SQLSelect(cSql, Global.Functions.oSpojenie1);
        oQry.Execute();
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oQry))
        {
            ((VO.Window)Global.Functions.oInfoOkno).Hide();
            return false;
        }
        if (!((bool)oQry.EoF && (bool)oQry.BoF))
        {
            while (!(bool)oQry.EoF)
            {
                // Only whether the lookup result is non-empty matters here; the value itself is
                // discarded.
                cSupCis = (string)HladajPlaticaParcely(oQry.FIELDGET(ControlSymbols.CpaSymbol), _pKataster);
                if (!XSharp.RT.Functions.Empty(cSupCis))
                {
                    oQry.Close();
                    return true;
                }
                oQry.Skip();
            }
        }
        oQry.Close();
        return false;
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "pcpa", "pkataster" })]
    public virtual __Usual HladajPlaticaParcely(params __Usual[] x)
    {
        int       nCount  = x == null ? 0 : x.Length;
        __Usual   _pCpa   = nCount < 1 ? __Usual._NIL : x[0];
        __Usual   _pKataster = nCount < 2 ? __Usual._NIL : x[1];
        string    cSupCis = "";
        string    cCpa    = "";
        string    cSql    = "";
        string[]  aCity   = { "Pozemky", "Stavby", "Byt" };
        // G_ROK is compared numerically through Val. For G_ROK "2015", the tables become
        // stavby2015, pozemky2015 and byt2015, searched in that order. For 2011 or earlier, the
        // unsuffixed Pozemky, Stavby and Byt tables are used instead.
        if (XSharp.RT.Functions.Val(Global.Functions.G_ROK) > 2011)
        {
            aCity = new string[] { "stavby" + Global.Functions.G_ROK, "pozemky" + Global.Functions.G_ROK, "byt" + Global.Functions.G_ROK };
        }
        // n is 1-based, so each table is addressed as aCity[n - 1].
        uint      n       = 1;

        VO.SQLSelect oQry;

        cSupCis = "";
        cCpa = XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(_pCpa));
        while (n <= aCity.Length)
        {
            cSql = "select parcela,rodcis ";
            cSql = cSql + " from " + aCity[n - 1];
            // The parcel number is inserted into the SQL text as a trimmed numeric string.
            cSql = cSql + " where  parcela=" + cCpa;
            // The same parcel number is used in other cadastral areas, so only rows of the given
            // area count.
            cSql = cSql + " and cisku=?";
            oQry = new VO.SQLSelect(cSql, Global.Functions.oSpojenie1);
            // The trimmed kataster string is the value bound to the single ? placeholder.
            oQry.Execute(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(_pKataster)));
            if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oQry))
            {
                // A failed query ends the search at once with "". Callers cannot tell this apart
                // from a search that found nothing.
                return "";
            }
            if ((bool)oQry.EoF && (bool)oQry.BoF)
            {
                oQry.Close();
            }
            else
            {
                // The first table with at least one matching row decides the result. Only that
                // table's first row is read, and later tables are not queried.
                cSupCis = XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oQry.FIELDGET(ControlSymbols._rodcis)));
                oQry.Close();
                return cSupCis;
            }
            n += 1;
        } // while
        // An empty string means none of the tables had a row for this parcel and kataster.
        return "";
    }
}
