/*
 * Looks up owner and user records for one numeric key and opens a cadastre dialog for a parcel.
 * Napln_aCLV_cez_RODCIS clears the shared arrays on Kataster06.Functions. It then reads the "vl"
 * and "uz" tables and appends trimmed column values to parallel arrays, skipping repeated keys.
 * Kataster builds the dialog, loads the parcel, and runs that lookup late-bound through the shell
 * window object with G_RODCIS. The arrays are module-level, so each lookup replaces whatever the
 * previous one left.
 */
using XSharp;

public partial class DlgKataster : VO.DialogWindow
{
    [XSharp.Internal.ClipperCallingConvention(new string[] { "pRodcis" })]
    public virtual __Usual Napln_aCLV_cez_RODCIS(params __Usual[] args)
    {
        __Usual uParam = args != null && args.Length > 0 ? args[0] : __Usual._NIL;
        VO.SQLSelect SQLSelect;
        string cSQLSelect;
        string VS = "";
        // The arrays are reset before the nil and number checks, so a nil or rejected argument
        // also leaves them empty.
        Kataster06.Functions.ClvTable = new __Array();
        Kataster06.Functions.VlaTable = new __Array();
        Kataster06.Functions.RciTable = new __Array();
        Kataster06.Functions.UziTable = new __Array();

        Kataster06.Functions.PcsTable = new __Array();
        Kataster06.Functions.CelTable = new __Array();
        Kataster06.Functions.aICO = new __Array();
        Kataster06.Functions.aUICO = new __Array();
        Kataster06.Functions.aKataster = new __Array();
        Kataster06.Functions.aUKataster = new __Array();

        // A nil argument counts as success with all arrays empty.
        if (XSharp.RT.Functions.IsNil(uParam))
        {
            return true;
        }

        string crc = XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.AsString(uParam));
        // The key is concatenated into SQL text, so it must be an optional leading minus followed
        // only by digits and dots. For example, "8001011234" passes, while "12a" or a lone "-"
        // returns false before any query runs.
        if (!IsSqlNumber(crc))
        {
            return false;
        }

        // vlastnik

        cSQLSelect = "select clv,vla,rci,pcs,ico,kataster from " + Global.Functions.G_IKNtext + "vl where ";
        // A row matches when either crc or crc1 is positive and equals the key.
        cSQLSelect += " (crc>0 and CRC=" + crc + ") or (crc1>0 and CRC1=" + crc + ")";
        SQLSelect = new VO.SQLSelect(cSQLSelect, new __Usual((object)Global.Functions.oSpojenie1));
        SQLSelect.Execute();

        // On a reported select error the method returns false with the arrays still empty.
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, new __Usual((object)SQLSelect)))
        {
            return false;
        }

        // EoF and BoF both true means the result set has no rows.
        if (!((bool)SQLSelect.EoF && (bool)SQLSelect.BoF))
        {
            while (!(bool)SQLSelect.EoF)
            {
                // AScan returns 0 when the value is absent. A row whose clv is already stored is
                // skipped whole, so the six owner arrays stay the same length and index i
                // describes one row.
                if (XSharp.RT.Functions.AScan(Kataster06.Functions.ClvTable, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(SQLSelect.FIELDGET(ControlSymbols.ClvSymbol)))) != 0)  // rovnake clv sa neopakuju
                {
                    SQLSelect.Skip();
                }
                else
                {
                    XSharp.RT.Functions.AAdd(Kataster06.Functions.ClvTable, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(SQLSelect.FIELDGET(ControlSymbols.ClvSymbol))));

                    XSharp.RT.Functions.AAdd(Kataster06.Functions.VlaTable, XSharp.Core.Functions.AllTrim((string)SQLSelect.FIELDGET(ControlSymbols.VlaSymbol)));
                    XSharp.RT.Functions.AAdd(Kataster06.Functions.RciTable, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(SQLSelect.FIELDGET(ControlSymbols.RciSymbol))));
                    XSharp.RT.Functions.AAdd(Kataster06.Functions.PcsTable, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(SQLSelect.FIELDGET(ControlSymbols.PcsSymbol))));
                    XSharp.RT.Functions.AAdd(Kataster06.Functions.aICO, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(SQLSelect.FIELDGET(ControlSymbols._ico))));
                    XSharp.RT.Functions.AAdd(Kataster06.Functions.aKataster, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(SQLSelect.FIELDGET(ControlSymbols._kataster))));

                    SQLSelect.Skip();
                }
            }
        }
        SQLSelect.Close();

        // uzivatel

        cSQLSelect = "select cel,uzi,ico,kataster from " + Global.Functions.G_IKNtext + "uz where " +
            " crc>0 and CRC=" + crc;

        SQLSelect = new VO.SQLSelect(cSQLSelect, new __Usual((object)Global.Functions.oSpojenie1));
        SQLSelect.Execute();

        // Returning false here keeps the owner arrays already filled above.
        if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, new __Usual((object)SQLSelect)))
        {
            return false;
        }

        if (!((bool)SQLSelect.EoF && (bool)SQLSelect.BoF))
        {
            while (!(bool)SQLSelect.EoF)
            {
                // Same rule on cel: the four user arrays Cel, Uzi, aUICO and aUKataster grow
                // together, one entry per distinct cel.
                if (XSharp.RT.Functions.AScan(Kataster06.Functions.CelTable, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(SQLSelect.FIELDGET(ControlSymbols.CelSymbol)))) != 0) // rovnake celebne cislo sa neopakuju
                {
                    SQLSelect.Skip();
                }
                else
                {
                    XSharp.RT.Functions.AAdd(Kataster06.Functions.CelTable, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(SQLSelect.FIELDGET(ControlSymbols.CelSymbol))));
                    XSharp.RT.Functions.AAdd(Kataster06.Functions.UziTable, XSharp.Core.Functions.AllTrim((string)SQLSelect.FIELDGET(ControlSymbols.UziSymbol)));
                    XSharp.RT.Functions.AAdd(Kataster06.Functions.aUICO, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(SQLSelect.FIELDGET(ControlSymbols._ico))));
                    XSharp.RT.Functions.AAdd(Kataster06.Functions.aUKataster, XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(SQLSelect.FIELDGET(ControlSymbols._kataster))));

                    SQLSelect.Skip();
                }
            }
        }
        SQLSelect.Close();

        // Success needs at least one owner or one user row. The message shows G_RODCIS rather than
        // the argument; when called from Kataster both hold the same number.
        if (XSharp.RT.Functions.ALen(Kataster06.Functions.ClvTable) == 0 && XSharp.RT.Functions.ALen(Kataster06.Functions.UziTable) == 0)
        {
            VS = "VS:" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(Global.Functions.G_RODCIS));
            Utilities.Functions.OZT(VS,
                "Daňovník nemá pre zadané VS v katastri záznam vlastníka ani užívateľa, použi tlačítko HĽADAJ s inou podmienkou alebo tlačítko ZOZNAM PODĽA PRIEZVISKA");
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Accepts any mix of digits and dots after an optional minus. Empty text or a bare "-" fails.
    /// </summary>
    private static bool IsSqlNumber(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        int start = text[0] == '-' ? 1 : 0;
        if (start == text.Length)
        {
            return false;
        }
        for (int i = start; i < text.Length; i++)
        {
            if ((text[i] < '0' || text[i] > '9') && text[i] != '.')
            {
                return false;
            }
        }
        return true;
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "pParcela" })]
    public virtual __Usual Kataster(params __Usual[] args)
    {
        __Usual pParcela = args != null && args.Length > 0 ? args[0] : __Usual._NIL;

        // These two shared strings are cleared before the new dialog is built.
        Kataster06.Functions.OwnerName = "";
        Kataster06.Functions.G_UZIVATEL = "";

        DlgKataster oDlg = new DlgKataster(new __Usual((object)this));
        oDlg.Caption = (string)((__Usual)"Údaje KN pre parcelu " + pParcela);
        oDlg.NaplnParc(pParcela);

        // The lookup is sent by name to oShellOkno, not to oDlg. Only a true result runs the five
        // Napln_CTRLT_* fills, each after the parcel load.
        if ((bool)XSharp.RT.Functions.Send(new __Usual((object)Global.Functions.oShellOkno), "Napln_aCLV_cez_RODCIS", XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(Global.Functions.G_RODCIS))))
        {
            oDlg.Napln_CTRLT_PA();

            oDlg.Napln_CTRLT_CS();

            oDlg.Napln_CTRLT_BP();

            oDlg.Napln_CTRLT_DzN(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(Global.Functions.G_RODCIS)));

            oDlg.Napln_CTRLT_DzNByty(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(Global.Functions.G_RODCIS)));
        }

        // Show is reached either way, so on a failed lookup the dialog opens with only the parcel
        // data.
        oDlg.Show();

        // NIL is returned whether or not the lookup succeeded.
        return __Usual._NIL;
    }
}
