using System.Globalization;
using VO;
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

public partial class DlgKataster : DialogWindow
{
    /// <summary>
    /// Lists the tax objects for the parcel typed in the dialog, for the taxpayer number in
    /// prodcis, or both. Returns true with an empty list when neither is given, and false as soon
    /// as a row's taxpayer is missing from the register.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "prodcis" })]
    public virtual __Usual Napln_CTRLT_DzN(params __Usual[] args)
    {
        __Usual prodcis;
        if (args == null || args.Length < 1)
        {
            prodcis = __Usual._NIL;
        }
        else
        {
            prodcis = args[0];
        }
        string query = "";
        SQLSelect parcelSelect;
        string parcela = "";
        ListViewItem item;
        string parcelNo = "";
        string rodcis = "";
        uint pos;
        __Array tables = new __Array(new __Usual[] { "stavby", "pozemky" });
        // Shortcuts are picked by the same index as tables, so both lists must stay in the same
        // order.
        __Array shortcuts = new __Array(new __Usual[] { "STA", "POZ", "BYT" });
        // From 2012 on, the year's own tables are read and a third table for flats is added. With
        // G_ROK of 2013 they are stavby2013, pozemky2013 and byt2013.
        if (Val(Global.Functions.G_ROK) > 2011)
        {
            tables = new __Array(new __Usual[] { "stavby" + Global.Functions.G_ROK, "pozemky" + Global.Functions.G_ROK, "byt" + Global.Functions.G_ROK });
        }
        if (!__Usual.__InexactEquals(((Control)oDCparcela).Value, __Usual._NIL))
        {
            parcela = AllTrim((string)((Control)oDCparcela).Value);
        }
        else
        {
            parcela = "";
        }
        if (__Usual.__InexactEquals(prodcis, __Usual._NIL))
        {
            rodcis = "";
        }
        else
        {
            rodcis = (string)prodcis;
        }
        oDCKatView_DzN.DeleteAll();
        if (Empty(parcela) && Empty(rodcis))
        {
            return true;
        }
        // One item is refilled for each row and added again. A column set only on some rows keeps
        // the previous row's value unless it is cleared, as _vymera1 is below.
        item = new ListViewItem();
        for (uint i = 1; i <= Len(tables); i++)
        {
            __Usual table = tables[(int)i - 1];
            query = "select rodcis,parcela,popis,cisku,lv,el,rodcis,p_dan ";
            // With SetExact off, the inexact comparison lets a year-suffixed name still match, so
            // pozemky2013 selects r13. The byt tables fall through to r15a.
            if (__Usual.__InexactEquals(table, "pozemky"))
            {
                query += ",r13 ";
            }
            else if (__Usual.__InexactEquals(table, "stavby"))
            {
                query += ",r15 ";
            }
            else
            {
                query += ",r15a ";
            }
            query = query + " from " + (string)table;
            if (parcela.Length != 0)
            {
                // Quotes are doubled so the parcel text stays one string literal. The column is
                // compared as trimmed text, not as a number.
                query += " where ltrim(rtrim(str(parcela))) ='" + parcela.Replace("'", "''") + "'";
            }
            if (__Usual.__InexactNotEquals(prodcis, __Usual._NIL))
            {
                // Only the parcel condition can add a where before this point, so its presence
                // decides between and and where.
                if (At("where", query) != 0)
                {
                    query += " and ";
                }
                else
                {
                    query += " where ";
                }
                // A value that is not a plain number becomes NULL, and rodcis=NULL matches no row.
                query += " rodcis=" + NumericLiteral(rodcis);
            }
            query += " order by parcela";
            parcelSelect = new SQLSelect(query, new __Usual((object)Global.Functions.oSpojenie1));
            parcelSelect.Execute();
            // A failed query skips only this table, and the other tables are still read.
            if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, new __Usual((object)parcelSelect)))
            {
                continue;
            }
            if ((bool)parcelSelect.EoF && (bool)parcelSelect.BoF)
            {
                parcelSelect.Close();
                continue;
            }
            while (!(bool)parcelSelect.EoF)
            {
                parcelNo = AllTrim(Str(parcelSelect.FIELDGET(ControlSymbols._parcela)));
                item.SetValue(parcelNo, ControlSymbols._parcela);
                item.SetValue("", ControlSymbols._vymera1);
                // Areas come from the arrays filled by the last parcel listing, the PA list first
                // and then the CS list. AScanExact gives a 1-based position, or 0 when nothing
                // matches. A parcel found in neither list shows an empty area.
                pos = AScanExact(Kataster06.Functions.aParcelaPA, parcelNo);
                if (pos != 0)
                {
                    item.SetValue(AllTrim(Str(Kataster06.Functions.aVymeraPA[(int)pos - 1])), ControlSymbols._vymera1);
                }
                else
                {
                    pos = AScanExact(Kataster06.Functions.aParcelaCS, parcelNo);
                    if (pos != 0)
                    {
                        item.SetValue(AllTrim(Str(Kataster06.Functions.aVymeraCS[(int)pos - 1])), ControlSymbols._vymera1);
                    }
                }
                item.SetValue(shortcuts[(int)i - 1], ControlSymbols.SkratkaSymbol);
                item.SetValue(AllTrim((string)parcelSelect.FIELDGET(ControlSymbols._popis)), ControlSymbols._popis);
                if (__Usual.__InexactEquals(table, "pozemky"))
                {
                    item.SetValue(AllTrim(Str(parcelSelect.FIELDGET(ControlSymbols.R13Symbol))), ControlSymbols._vymera);
                }
                else if (__Usual.__InexactEquals(table, "stavby"))
                {
                    item.SetValue(AllTrim(Str(parcelSelect.FIELDGET(ControlSymbols.R15Symbol))), ControlSymbols._vymera);
                }
                else if (__Usual.__InexactEquals(table, "byt"))
                {
                    item.SetValue(AllTrim(Str(parcelSelect.FIELDGET(ControlSymbols.R15aSymbol))), ControlSymbols._vymera);
                }
                // Without prodcis, each row's own taxpayer is looked up. With it, every row uses
                // the given number.
                if (__Usual.__InexactEquals(prodcis, __Usual._NIL))
                {
                    rodcis = AllTrim(Str(parcelSelect.FIELDGET(ControlSymbols._rodcis)));
                }
                // A missing taxpayer stops the whole listing, and rows already added stay in the
                // list.
                if (!NaplnPoplatnikaAObjekt(item, parcelSelect, rodcis))
                {
                    return false;
                }
                oDCKatView_DzN.AddItem(new __Usual((object)item));
                parcelSelect.Skip();
            }
            parcelSelect.Close();
        }
        return true;
    }

    /// <summary>
    /// Fills a tax object's row: the taxpayer rodcis with the name and street from the register,
    /// and the object's cadastre area, LV, EL, VS and tax from its select. Returns false, after
    /// telling the user, when the taxpayer is not in the register.
    /// </summary>
    private bool NaplnPoplatnikaAObjekt(ListViewItem item, SQLSelect parcelSelect, string rodcis)
    {
        string query;
        SQLSelect payerSelect;
        string payerName;
        query = "select rc,priezvisko,meno,ulica from evidpopl where rodcis=" + NumericLiteral(rodcis);
        payerSelect = new SQLSelect(query, new __Usual((object)Global.Functions.oSpojenie1));
        payerSelect.Execute();
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, new __Usual((object)payerSelect)))
        {
            return false;
        }
        if ((bool)payerSelect.EoF && (bool)payerSelect.BoF)
        {
            payerSelect.Close();
            Utilities.Functions.OZT("Evidencia poplatníkov", "IČO pre VS " + rodcis + " sa nenašlo");
            return false;
        }
        // The ico column holds the number the register was searched with.
        item.SetValue(rodcis, ControlSymbols._ico);
        payerName = AllTrim((string)payerSelect.FIELDGET(ControlSymbols._priezvisko)) + " " + AllTrim((string)payerSelect.FIELDGET(ControlSymbols._meno)) + "," + AllTrim((string)payerSelect.FIELDGET(ControlSymbols._ulica));
        payerSelect.Close();
        item.SetValue(payerName, ControlSymbols._poplatnik);
        item.SetValue(AllTrim((string)parcelSelect.FIELDGET(ControlSymbols._cisku)), ControlSymbols.KuSymbol);
        item.SetValue(AllTrim(Str(parcelSelect.FIELDGET(ControlSymbols.LvSymbol))), ControlSymbols.LvSymbol);
        item.SetValue(AllTrim(Str(parcelSelect.FIELDGET(ControlSymbols.ElSymbol))), ControlSymbols.ElSymbol);
        // VS comes from the object's own row, not from the rodcis argument.
        item.SetValue(AllTrim(Str(parcelSelect.FIELDGET(ControlSymbols._rodcis))), ControlSymbols.VsSymbol);
        item.SetValue(AllTrim(Str(parcelSelect.FIELDGET(ControlSymbols.PDanSymbol))), ControlSymbols.DanSymbol);
        return true;
    }

    /// <summary>
    /// Returns the trimmed text when it is a plain number with an optional sign and decimal point
    /// in the invariant culture, and NULL otherwise. For example, " 42 " gives 42 and "-1.5" gives
    /// -1.5, while "", null, "1,5" and "4e2" give NULL.
    /// </summary>
    private static string NumericLiteral(string value)
    {
        string trimmed = (value ?? "").Trim();
        decimal number;
        if (!decimal.TryParse(trimmed, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
        {
            return "NULL";
        }
        return trimmed;
    }
}
