/*
 * Shell window that adds a parcel field and a "Kataster" menu, and fills shared owner and user
 * tables from two SQL queries. Napln_aCLV_cez_Vlastnik resets ten global arrays, then queries the
 * vl table by owner name and the uz table by user. It appends trimmed column values row by row, so
 * arrays filled from the same query stay index-aligned. It returns false when both keys are empty,
 * when ShowSelError_xide returns false, or when neither query yields a row.
 */
using System;
using XSharp;
using VO;

public class ShellOkno_external_class : ShellOkno
{
    [XSharp.Internal.ClipperCallingConventionAttribute(new string[] { })]
    public virtual __Usual Napln_aCLV_cez_Vlastnik(params __Usual[] x)
    {
        string cSQL;
        SQLSelect oSQLSelect;
        string cText;
        // Arrays are reset before the empty-key check, so even an early false return leaves every
        // table empty rather than holding rows from an earlier call.
        Kataster06.Functions.ClvTable = new __Array(new __Usual[0]);
        Kataster06.Functions.VlaTable = new __Array(new __Usual[0]);
        Kataster06.Functions.RciTable = new __Array(new __Usual[0]);
        Kataster06.Functions.UziTable = new __Array(new __Usual[0]);
        Kataster06.Functions.PcsTable = new __Array(new __Usual[0]);
        Kataster06.Functions.CelTable = new __Array(new __Usual[0]);
        Kataster06.Functions.aICO = new __Array(new __Usual[0]);
        Kataster06.Functions.aUICO = new __Array(new __Usual[0]);
        Kataster06.Functions.aKataster = new __Array(new __Usual[0]);
        Kataster06.Functions.aUKataster = new __Array(new __Usual[0]);
        // Only both keys empty stops here; if just one is empty, its query still runs and matches
        // on the empty value.
        if (XSharp.RT.Functions.Empty(Kataster06.Functions.OwnerName) && XSharp.RT.Functions.Empty(Kataster06.Functions.G_UZIVATEL))
        {
            return false;
        }
        // The table name is G_IKNtext followed by "vl"; EscapeSql doubles single quotes in the
        // owner name, e.g. O'Neil becomes O''Neil.
        cSQL = "select clv,vla,rci,pcs,ico,kataster from " + Global.Functions.G_IKNtext + "vl where vla='" + EscapeSql(Kataster06.Functions.OwnerName) + "'";
        oSQLSelect = new SQLSelect(cSQL, Global.Functions.oSpojenie1);
        oSQLSelect.Execute();
        // A false result ends the method with false; the tables are still empty at this point.
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oSQLSelect))
        {
            return false;
        }
        // EoF and BoF both true means an empty result, so the loop is skipped.
        if (!((bool)((DataServer)oSQLSelect).EoF && (bool)((DataServer)oSQLSelect).BoF))
        {
            while (!(bool)((DataServer)oSQLSelect).EoF)
            {
                // Numeric columns go through Str and AllTrim, while vla is read as a string. Each
                // row adds one value to each of six arrays, so index i refers to the same vl row
                // in all of them.
                XSharp.RT.Functions.AAdd(Kataster06.Functions.ClvTable, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((DataServer)oSQLSelect).FIELDGET(ControlSymbols.ClvSymbol))));
                XSharp.RT.Functions.AAdd(Kataster06.Functions.VlaTable, XSharp.Core.Functions.AllTrim((string)((DataServer)oSQLSelect).FIELDGET(ControlSymbols.VlaSymbol)));
                XSharp.RT.Functions.AAdd(Kataster06.Functions.RciTable, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((DataServer)oSQLSelect).FIELDGET(ControlSymbols.RciSymbol))));
                XSharp.RT.Functions.AAdd(Kataster06.Functions.PcsTable, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((DataServer)oSQLSelect).FIELDGET(ControlSymbols.PcsSymbol))));
                XSharp.RT.Functions.AAdd(Kataster06.Functions.aICO, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((DataServer)oSQLSelect).FIELDGET(ControlSymbols._ico))));
                XSharp.RT.Functions.AAdd(Kataster06.Functions.aKataster, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((DataServer)oSQLSelect).FIELDGET(ControlSymbols._kataster))));
                ((DataServer)oSQLSelect).Skip();
            }
        }
        ((DataServer)oSQLSelect).Close();
        // Same pattern for uz rows matching G_UZIVATEL, which fill CelTable, UziTable, aUICO and
        // aUKataster in step.
        cSQL = "select cel,uzi,ico,kataster from " + Global.Functions.G_IKNtext + "uz where uzi='" + EscapeSql(Kataster06.Functions.G_UZIVATEL) + "'";
        oSQLSelect = new SQLSelect(cSQL, Global.Functions.oSpojenie1);
        oSQLSelect.Execute();
        // A false result here returns false while the owner tables keep the rows from the first
        // query.
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oSQLSelect))
        {
            return false;
        }
        if (!((bool)((DataServer)oSQLSelect).EoF && (bool)((DataServer)oSQLSelect).BoF))
        {
            while (!(bool)((DataServer)oSQLSelect).EoF)
            {
                XSharp.RT.Functions.AAdd(Kataster06.Functions.CelTable, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((DataServer)oSQLSelect).FIELDGET(ControlSymbols.CelSymbol))));
                XSharp.RT.Functions.AAdd(Kataster06.Functions.UziTable, XSharp.Core.Functions.AllTrim((string)((DataServer)oSQLSelect).FIELDGET(ControlSymbols.UziSymbol)));
                XSharp.RT.Functions.AAdd(Kataster06.Functions.aUICO, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((DataServer)oSQLSelect).FIELDGET(ControlSymbols._ico))));
                XSharp.RT.Functions.AAdd(Kataster06.Functions.aUKataster, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((DataServer)oSQLSelect).FIELDGET(ControlSymbols._kataster))));
                ((DataServer)oSQLSelect).Skip();
            }
        }
        ((DataServer)oSQLSelect).Close();
        // Success needs at least one owner or user row; e.g. 0 vl rows and 2 uz rows gives true.
        if (XSharp.RT.Functions.Len(Kataster06.Functions.ClvTable) == 0u && XSharp.RT.Functions.Len(Kataster06.Functions.UziTable) == 0u)
        {
            cText = Kataster06.Functions.OwnerName;
            Utilities.Functions.OZT(cText, "Daňovník nemá pre zadané IČO/RČ v katastri záznam vlastníka ani užívateľa, použi tlačítko HĽADAJ s inou podmienkou alebo tlačítko ZOZNAM PODĽA PRIEZVISKA");
            return false;
        }
        return true;
    }

    private static string EscapeSql(string value)
    {
        // Null is returned unchanged; otherwise quotes are doubled so the value stays inside the
        // quoted SQL literal.
        return value == null ? null : value.Replace("'", "''");
    }

    [XSharp.Internal.ClipperCallingConventionAttribute(new string[] { "oParent", "uExtra" })]
    public ShellOkno_external_class(params __Usual[] x) : base(x)
    {
        // The cadastre's jobs, for the current taxpayer (G_RODCIS) and the parcel typed here.
        new FixedText(this, 100, null, null, "Parcela:");
        // Its trimmed text becomes the parcel argument of the first two menu entries, read when
        // the entry is chosen, not when it is built.
        oDCParcela = new SingleLineEdit(this, 101) { HyperLabel = new HyperLabel("PARCELA") };
        Global.Functions.oInfoKataster = new InfoKataster(this);
        AddMenuItem("Kataster", "Údaje KN", () => Kataster(XSharp.Core.Functions.AllTrim((string)oDCParcela.Value)));
        // Passes NIL for the four middle arguments, then true and the global G_RODCIS.
        AddMenuItem("Kataster", "Informácie KN", () => Kataster06.Functions.ObjektKataster(XSharp.Core.Functions.AllTrim((string)oDCParcela.Value),
            __Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL, true, Global.Functions.G_RODCIS));
        AddMenuItem("Kataster", "Zostavy pre Kataster", () => Kataster06.Functions.EvidZostavy());
        AddMenuItem("Kataster", "Zmeny katastra", () => Kataster06.Functions.ZmenyKatastra());
    }

    private SingleLineEdit oDCParcela;

    // Napln_aCLV_cez_RODCIS and Kataster are written on DlgKataster but are the shell's (they are
    // sent to it): the shell runs them on a cadastre window of its own.
    private DlgKataster oDlgKataster;
    /// <summary>
    /// The first call to either method creates the DlgKataster with this shell as parent. Later
    /// calls reuse that instance, so both methods share its state.
    /// </summary>
    public virtual __Usual Napln_aCLV_cez_RODCIS(params __Usual[] x) => (oDlgKataster ??= new DlgKataster(this)).Napln_aCLV_cez_RODCIS(x);
    public virtual __Usual Kataster(params __Usual[] x) => (oDlgKataster ??= new DlgKataster(this)).Kataster(x);
}
