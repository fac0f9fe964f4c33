/*
 * Implements the handlers of a search-and-assign dialog over the G_IKNtext-prefixed vl and uz
 * tables. The search buttons read the form fields and pass them to NaplnListVlastnik and
 * NaplnListUzivatel. Those methods build SQL, fill oDClistVlastnik and oDCListUzivatel, and show
 * or hide the write controls. The write buttons take the selected row, preferring the vlastnik
 * list, and ask for confirmation with a yes/no box. They then run an update through oShellOkno's
 * StmtExec followed by Commit or Rollback, or hand the value to Kataster functions. State is
 * shared through P_ico, fields of Kataster and Globals, and instance variables set on Owner, so a
 * search normally runs before any write.
 */
using System.Globalization;
using XSharp;
using XSharp.Internal;
using VO;
using Core = XSharp.Core.Functions;
using RT = XSharp.RT.Functions;
using Globals = Global.Functions;
using Util = UTILDZN.Functions;
using Kataster = Kataster06.Functions;

/// <summary>
/// Every handler takes params __Usual[] and reads positional arguments through Arg. Callers may
/// pass fewer values than the attribute lists, and the missing ones arrive as Nil.
/// </summary>
public class DlgVyberVlastnik_external_class : DlgVyberVlastnik
{
    /// <summary>
    /// Passed as TextBox.Type before Show. Every confirmation below proceeds only when Show returns
    /// ReplyYes, so answering no leaves the data untouched.
    /// </summary>
    private const int QuestionYesNo = 36;   // MB_ICONQUESTION | MB_YESNO
    private const int ReplyYes = 6;         // IDYES
    private const int ColumnAlignRight = 1; // LVCFMT_RIGHT

    [ClipperCallingConvention(new string[] { "oParent", "uExtra" })]
    public DlgVyberVlastnik_external_class(params __Usual[] args) : base(args)
    {
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual btnHladaj(params __Usual[] args)
    {
        // Despite its name, cVS here holds the oDClv field, not oDCVS.
        string cpriezvisko = "", cmeno = "", culica = "", cIC = "", cIC_RC = "", cVS = "";

        cpriezvisko = "";
        cmeno = "";
        culica = "";

        // Each field is read only when it is neither Nil nor empty. The three name fields go
        // through BezDiakrit so they can match the bezdiakritiky columns that the list queries
        // search; the numeric fields are only trimmed.
        if (!oDCpriezvisko.Value.IsNil && !RT.Empty(oDCpriezvisko.Value))
        {
            cpriezvisko = Core.AllTrim((string)Util.BezDiakrit(oDCpriezvisko.Value));
        }
        if (!oDCmeno.Value.IsNil && !RT.Empty(oDCmeno.Value))
        {
            cmeno = Core.AllTrim((string)Util.BezDiakrit(oDCmeno.Value));
        }
        if (!oDCulica.Value.IsNil && !RT.Empty(oDCulica.Value))
        {
            culica = Core.AllTrim((string)Util.BezDiakrit(oDCulica.Value));
        }
        if (!oDCico.Value.IsNil && !RT.Empty(oDCico.Value))
        {
            cIC = Core.AllTrim((string)oDCico.Value);
        }
        if (!oDCico_rc.Value.IsNil && !RT.Empty(oDCico_rc.Value))
        {
            cIC_RC = Core.AllTrim((string)oDCico_rc.Value);
        }
        if (!oDClv.Value.IsNil && !RT.Empty(oDClv.Value))
        {
            cVS = Core.AllTrim((string)oDClv.Value);
        }

        // Arguments are positional. In NaplnListVlastnik the sixth slot is plv, so the oDClv value
        // filters clv and pVS stays Nil. NaplnListUzivatel gets five values, so its pVS is Nil
        // too. With every field empty, both methods return true without querying, so the buttons
        // stay as they are.
        bool lret = (bool)NaplnListVlastnik(cpriezvisko, cIC, cmeno, culica, cIC_RC, cVS);
        bool llret = (bool)NaplnListUzivatel(cpriezvisko, cIC, cmeno, culica, cIC_RC);
        // The write controls are hidden only when both loads returned false, meaning a query error
        // or no rows in either table.
        if (!lret && !llret)
        {
            HideBtn();
        }
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual btnHladajVS(params __Usual[] args)
    {
        string cVS = "";
        if (!oDCVS.Value.IsNil && !RT.Empty(oDCVS.Value))
        {
            cVS = Core.AllTrim((string)oDCVS.Value);
        }

        // Nil fills every slot before the last, so only pVS is set: index 6 for the vlastnik list
        // and index 5 for the uzivatel list. An empty VS field is still a non-Nil string, so the
        // early return is skipped. NaplnListVlastnik then queries with no filter beyond a
        // non-empty name.
        bool lret = (bool)NaplnListVlastnik(__Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL, cVS);
        bool llret = (bool)NaplnListUzivatel(__Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL, cVS);

        if (!lret && !llret)
        {
            HideBtn();
        }

        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual btnNavrat(params __Usual[] args)
    {
        EndDialog();
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual btnOKZapis(params __Usual[] args)
    {
        ListViewItem oLVIU = null;
        string cVlastnik = "", cICO = "", cUzivatel = "", cQry = "";
        bool lRes;

        // The vlastnik selection wins. The uzivatel list is consulted only when no vlastnik row is
        // selected; otherwise oLVIU stays null, which is why later branches test only oLVI.
        ListViewItem oLVI = (ListViewItem)__Usual.ToObject(oDClistVlastnik.GetSelectedItem());

        if (oLVI == null)
        {
            oLVIU = (ListViewItem)__Usual.ToObject(oDCListUzivatel.GetSelectedItem());
            if (oLVIU == null)
            {
                Util.OZT("Chyba", "Neoznačená položka");
                return __Usual._NIL;
            }
        }

        TextBox oBox = new TextBox(Owner, "Varovanie", "Chceš skutočne zápis IČO do Evidencie poplatníkov - vlastník v katastri ?");
        oBox.Type = QuestionYesNo;
        if ((int)oBox.Show() != ReplyYes)
        {
            return __Usual._NIL;
        }

        if (oLVI != null)
        {
            cICO = Core.AllTrim((string)oLVI.GetValue(ControlSymbols.IcoSymbol));
            // List cells hold numbers formatted by RT.Str, so an ICO of zero arrives as the text
            // "0". Clearing it makes the RT.Empty test below take the no-ICO path.
            if (cICO == "0")
            {
                cICO = "";
            }

            cVlastnik = Core.AllTrim((string)oLVI.GetValue(ControlSymbols.VlastnikSymbol));
            // The LV code, or the EL code in the other branch, is stored in the shared Kataster
            // field before either write path runs.
            Kataster.LvCodeText = Core.AllTrim((string)oLVI.GetValue(ControlSymbols.LvSymbol));
        }
        else
        {
            cICO = Core.AllTrim((string)oLVIU.GetValue(ControlSymbols.IcoSymbol));
            if (cICO == "0")
            {
                cICO = "";
            }

            cUzivatel = Core.AllTrim((string)oLVIU.GetValue(ControlSymbols.UzivatelSymbol));
            Kataster.ElCodeText = (string)oLVIU.GetValue(ControlSymbols.ElSymbol);
        }

        // Without an ICO, the row gets the current G_RODCIS as its crc, but only while both crc
        // and ico are still 0, so an already tagged row is left alone. With an ICO, the work goes
        // to Kataster.ZapisKatasterIco instead.
        if (RT.Empty(cICO))
        {
            if (oLVI != null)
            {
                // Example: vlastnik "O'Neil" on LV 12 with G_RODCIS 345 builds update
                // <G_IKNtext>vl set crc=345 where crc=0 and ico=0 and vla='O''Neil' and clv=12.
                cQry = "update  " + Globals.G_IKNtext + "vl set crc=" + Core.AllTrim(RT.Str(Globals.G_RODCIS)) + " where crc=0 and ico=0 and vla='" + SqlText(cVlastnik) + "' and clv=" + SqlNumber(Kataster.LvCodeText);
                lRes = (bool)RT.Send(Globals.oShellOkno, "StmtExec", cQry);
                if (!lRes)
                {
                    RT.Send(Globals.oShellOkno, "Rollback");
                    // A failed statement is rolled back and the method returns false rather than
                    // Nil. Commit runs only after a successful update.
                    return false;
                }
            }
            else
            {
                cQry = "update  " + Globals.G_IKNtext + "uz set crc=" + Core.AllTrim(RT.Str(Globals.G_RODCIS)) + " where crc=0 and ico=0 and uzi='" + SqlText(cUzivatel) + "' and cel=" + SqlNumber(Kataster.ElCodeText);
                lRes = (bool)RT.Send(Globals.oShellOkno, "StmtExec", cQry);
                if (!lRes)
                {
                    RT.Send(Globals.oShellOkno, "Rollback");
                    return false;
                }
            }
            RT.Send(Globals.oShellOkno, "Commit");
        }
        else
        {
            Kataster.ZapisKatasterIco(cICO);
        }
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual btnOslobod(params __Usual[] args)
    {
        string cInd, cID, cQry;
        bool lRes;
        TextBox oBox;

        // Works only on the vlastnik list; a uzivatel selection is ignored.
        ListViewItem oLVI = (ListViewItem)__Usual.ToObject(oDClistVlastnik.GetSelectedItem());

        if (oLVI == null)
        {
            Util.OZT("Chyba", "Neoznačená položka");
            return __Usual._NIL;
        }

        cInd = Core.AllTrim((string)oLVI.GetValue(ControlSymbols.IndSymbol));

        // The ind value toggles: "A" is cleared to an empty string, and any other value, including
        // empty, becomes "A". The confirmation text is chosen by the same test.
        if (cInd == "A")
        {
            oBox = new TextBox(Owner, "Varovanie", "Chceš skutočne zrušiť označenie oslobodeného vlastníka ?");
        }
        else
        {
            oBox = new TextBox(Owner, "Varovanie", "Chceš skutočne označiť vlastníka ako oslobodeného ?");
        }
        oBox.Type = QuestionYesNo;
        if ((int)oBox.Show() != ReplyYes)
        {
            return __Usual._NIL;
        }

        cID = (string)oLVI.GetValue(ControlSymbols.IdSymbol);

        if (cInd == "A")
        {
            cQry = "update  " + Globals.G_IKNtext + "vl set ind=''";
        }
        else
        {
            cQry = "update  " + Globals.G_IKNtext + "vl set ind='A'";
        }
        // The row is addressed by the ID cell of the selection. A non-numeric ID becomes 0 through
        // SqlNumber.
        cQry += " where ID=" + SqlNumber(cID);

        lRes = (bool)RT.Send(Globals.oShellOkno, "StmtExec", cQry);
        if (!lRes)
        {
            ((Window)Globals.oInfoOkno).Hide();
            RT.Send(Globals.oShellOkno, "Rollback");
        }
        else
        {
            RT.Send(Globals.oShellOkno, "Commit");
            // After commit, btnHladaj reruns the search from the current form fields so the list
            // shows the new flag. The list is rebuilt, so the selection is gone.
            btnHladaj();
        }
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual btnPohlad(params __Usual[] args)
    {
        string cQry, cRodcis;
        SQLSelect oSel;

        ListViewItem oLVI = (ListViewItem)__Usual.ToObject(oDClistVlastnik.GetSelectedItem());
        // Both selections are read; the vlastnik row is preferred whenever one is selected.
        ListViewItem oLVIU = (ListViewItem)__Usual.ToObject(oDCListUzivatel.GetSelectedItem());

        if (oLVI == null && oLVIU == null)
        {
            Util.OZT("Upozornenie", "Pre zobrazenie katastrálnych údajov je potrebné vybrať si \nkonkrétneho vlastníka!");
            return __Usual._NIL;
        }

        if (oLVI != null)
        {
            cRodcis = (string)oLVI.GetValue(ControlSymbols.CrcSymbol);
        }
        else
        {
            cRodcis = (string)oLVIU.GetValue(ControlSymbols.CrcSymbol);
        }

        // P_ICO and SelectedRci are written on the Owner window through late-bound IVarPut. Only
        // the vlastnik branch sets OwnerName and SelectedRci; the uzivatel branch sets
        // Kataster.G_UZIVATEL instead.
        if (oLVI != null)
        {
            Kataster.OwnerName = (string)oLVI.GetValue(ControlSymbols.VlastnikSymbol);
            RT.IVarPut(__Usual.ToObject(Owner), "P_ICO", oLVI.GetValue(ControlSymbols.IcoSymbol));
            RT.IVarPut(__Usual.ToObject(Owner), "SelectedRci", oLVI.GetValue(ControlSymbols.RciSymbol));
        }
        else
        {
            Kataster.G_UZIVATEL = (string)oLVIU.GetValue(ControlSymbols.UzivatelSymbol);
            RT.IVarPut(__Usual.ToObject(Owner), "P_ICO", oLVIU.GetValue(ControlSymbols.IcoSymbol));
        }

        // A positive crc is looked up as rodcis in evidpopl. When found, P_ICO on Owner is
        // replaced by that row's rc, and G_RODCIS takes the crc value, e.g. crc "345" sets
        // G_RODCIS to 345. A crc of 0, or no matching row, only shows a warning.
        if (RT.Val(cRodcis) > 0)
        {
            cQry = "select rc from evidpopl where rodcis=" + SqlNumber(cRodcis);
            oSel = new SQLSelect(cQry, Globals.oSpojenie1);
            oSel.Execute();
            if (!(bool)Util.ShowSelError_xide(false, false, oSel))
            {
                // On a select error the method returns false and the dialog stays open. Every
                // other path reaches EndDialog.
                return false;
            }
            if ((bool)oSel.EoF && (bool)oSel.BoF)
            {
                Util.OZT("Upozornenie", Kataster.OwnerName + " neexistuje v Evipopl");
            }
            else
            {
                RT.IVarPut(__Usual.ToObject(Owner), "P_ICO", oSel.FIELDGET(ControlSymbols.RcSymbol));
                Globals.G_RODCIS = (int)RT.Val(cRodcis);
            }
            oSel.Close();
        }
        else
        {
            Util.OZT("Upozornenie", Kataster.OwnerName + " neexistuje v Evipopl");
        }

        EndDialog();
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual btnZapisRodcis(params __Usual[] args)
    {
        string cQry, cRodcis, cVS, cID;
        bool lRes;
        TextBox oBox;

        ListViewItem oLVI = (ListViewItem)__Usual.ToObject(oDClistVlastnik.GetSelectedItem());

        if (oLVI == null)
        {
            Util.OZT("Chyba", "Neoznačená položka");
            return __Usual._NIL;
        }

        // The crc value decides the direction. A positive value is cleared to '0'; otherwise the
        // VS typed in oDCVS is written. For crc "1234" the query is set crc='0'; for crc "0" and
        // VS "555" it is set crc=555.
        cRodcis = Core.AllTrim((string)oLVI.GetValue(ControlSymbols.CrcSymbol));
        cVS = Core.AllTrim((string)oDCVS.Value);

        if (RT.Val(cRodcis) > 0)
        {
            oBox = new TextBox(Owner, "Varovanie VS:" + cRodcis, "Chceš skutočne zrušiť zapísaný VS ?");
        }
        else
        {
            oBox = new TextBox(Owner, "Varovanie", "Chceš skutočne zapísať VS:" + cVS);
        }
        oBox.Type = QuestionYesNo;
        if ((int)oBox.Show() != ReplyYes)
        {
            return __Usual._NIL;
        }

        cID = (string)oLVI.GetValue(ControlSymbols.IdSymbol);

        if (RT.Val(cRodcis) > 0)
        {
            cQry = "update  " + Globals.G_IKNtext + "vl set crc='0'";
        }
        else
        {
            // A VS field that is not a plain number is written as 0 by SqlNumber.
            cQry = "update  " + Globals.G_IKNtext + "vl set crc=" + SqlNumber(cVS);
        }
        cQry += " where ID=" + SqlNumber(cID);

        lRes = (bool)RT.Send(Globals.oShellOkno, "StmtExec", cQry);
        if (!lRes)
        {
            ((Window)Globals.oInfoOkno).Hide();
            RT.Send(Globals.oShellOkno, "Rollback");
        }
        else
        {
            RT.Send(Globals.oShellOkno, "Commit");
            btnHladaj();
        }
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual btnZapisRodcis1(params __Usual[] args)
    {
        string cQry, cRodcis, cVS, cID;
        bool lRes;
        TextBox oBox;

        ListViewItem oLVI = (ListViewItem)__Usual.ToObject(oDClistVlastnik.GetSelectedItem());

        if (oLVI == null)
        {
            Util.OZT("Chyba", "Neoznačená položka");
            return __Usual._NIL;
        }

        cRodcis = Core.AllTrim((string)oLVI.GetValue(ControlSymbols.Crc1Symbol));
        cVS = Core.AllTrim((string)oDCVS.Value);

        if (RT.Val(cRodcis) > 0)
        {
            oBox = new TextBox(Owner, "Varovanie VS1:" + cRodcis, "Chceš skutočne zrušiť zapísaný VS1 ?");
        }
        else
        {
            oBox = new TextBox(Owner, "Varovanie", "Chceš skutočne zapísať VS1:" + cVS);
        }
        oBox.Type = QuestionYesNo;
        if ((int)oBox.Show() != ReplyYes)
        {
            return __Usual._NIL;
        }

        cID = (string)oLVI.GetValue(ControlSymbols.IdSymbol);

        if (RT.Val(cRodcis) > 0)
        {
            cQry = "update  " + Globals.G_IKNtext + "vl set crc1='0'";
        }
        else
        {
            cQry = "update  " + Globals.G_IKNtext + "vl set crc1=" + SqlNumber(cVS);
        }

        cQry += " where ID=" + SqlNumber(cID);

        lRes = (bool)RT.Send(Globals.oShellOkno, "StmtExec", cQry);
        if (!lRes)
        {
            ((Window)Globals.oInfoOkno).Hide();
            RT.Send(Globals.oShellOkno, "Rollback");
        }
        else
        {
            RT.Send(Globals.oShellOkno, "Commit");
            btnHladaj();
        }
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual ClearAll(params __Usual[] args)
    {
        // Only the three name fields are cleared. The ico, ico_rc, lv and VS fields keep their
        // values, and neither list view is emptied.
        oDCpriezvisko.Value = "";
        oDCmeno.Value = "";
        oDCulica.Value = "";

        oDCpriezvisko.SetFocus();

        return this;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual HideBtn(params __Usual[] args)
    {
        // Hides the same four controls that NaplnListVlastnik and NaplnListUzivatel show after
        // loading rows.
        oCCbtnPohlad.Hide();
        oDCTxtZapis.Hide();
        oDCico.Hide();
        oCCbtnOKZapis.Hide();
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { "oListViewClickEvent" })]
    public override __Usual ListViewColumnClick(params __Usual[] args)
    {
        __Usual oListViewClickEvent = Arg(args, 0);
        // The base handler runs first. The clicked column's NameSym then becomes the global sort
        // key read from G_SORT_POLOZKA.
        base.ListViewColumnClick(oListViewClickEvent);
        __Usual oColumn = RT.IVarGet(__Usual.ToObject(oListViewClickEvent), "ListViewColumn");
        Globals.G_SORT_POLOZKA = (__Symbol)RT.IVarGet(__Usual.ToObject(oColumn), "NameSym");

        // Direction toggles per column. The first click on a column sorts ascending and remembers
        // it; a second click on the same column sorts descending and resets the remembered key to
        // IdSymbol, so a third click is ascending again. On the ID column, once it is remembered,
        // every further click stays descending.
        if (Globals.G_SORT_POLOZKA == Globals.G_SORT_POLOZKA_OLD)
        {
            Globals.G_SORT_DESCEND = true;
            Globals.G_SORT_POLOZKA_OLD = ControlSymbols.IdSymbol;
        }
        else
        {
            Globals.G_SORT_DESCEND = false;
            Globals.G_SORT_POLOZKA_OLD = Globals.G_SORT_POLOZKA;
        }

        // Both lists are re-sorted with the same global state, whichever list raised the click.
        oDClistVlastnik.EnableSort(ControlSymbols.SortByPolozkySymbol);
        oDClistVlastnik.SortItems();
        oDCListUzivatel.EnableSort(ControlSymbols.SortByPolozkySymbol);
        oDCListUzivatel.SortItems();
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { "ppriezvisko", "pico", "pmeno", "pulica", "pico_rc", "pVS" })]
    public virtual __Usual NaplnListUzivatel(params __Usual[] args)
    {
        __Usual ppriezvisko = Arg(args, 0);
        __Usual pico = Arg(args, 1);
        __Usual pmeno = Arg(args, 2);
        __Usual pulica = Arg(args, 3);
        __Usual pico_rc = Arg(args, 4);
        __Usual pVS = Arg(args, 5);
        string cQry = "";
        SQLSelect oSel;
        ListViewItem oLVI;

        oLVI = new ListViewItem();

        oDCListUzivatel.DeleteAll();
        // With no search value at all, the list is just cleared and true is returned without a
        // query. pico is not part of this test, and pVS counts as given even when empty, as long
        // as it is not Nil.
        if (RT.Empty(ppriezvisko) && RT.Empty(pmeno) && RT.Empty(pulica) && RT.Empty(pico_rc) && pVS.IsNil)
        {
            return true;
        }

        cQry = "select U.uzi,U.ico,U.cel,U.crc from " + Globals.G_IKNtext + "uz U";
        cQry += " where len(U.uzi)>0 ";

        // A non-empty pVS replaces every other filter. Otherwise P_ico records the pico argument
        // for BtnOKZapisKatastra, and the remaining filters are ANDed together.
        if (!pVS.IsNil && !RT.Empty(pVS))
        {
            cQry += " and crc=" + SqlNumber(pVS);
        }
        else
        {
            P_ico = (string)pico;
            if (!ppriezvisko.IsNil && !RT.Empty(ppriezvisko))
            {
                // All three text filters match the same uzbezdiakritiky column: the surname as a
                // prefix, the others anywhere in it. E.g. surname ABC and street XYZ give like
                // 'ABC%' and like '%XYZ%'.
                cQry += " and uzbezdiakritiky like '" + SqlText((string)ppriezvisko) + "%'";
            }
            if (!pmeno.IsNil && !RT.Empty(pmeno))
            {
                cQry += " and uzbezdiakritiky like '%" + SqlText((string)pmeno) + "%'";
            }
            if (!pulica.IsNil && !RT.Empty(pulica))
            {
                cQry += " and uzbezdiakritiky like '%" + SqlText((string)pulica) + "%'";
            }
            if (!pico_rc.IsNil && !RT.Empty(pico_rc))
            {
                cQry += " and ico=" + SqlNumber(pico_rc);
            }
        }

        cQry += " order by U.uzi";
        oSel = new SQLSelect(cQry, Globals.oSpojenie1);
        oSel.Execute();
        // ShowSelError_xide decides whether the select succeeded; if not, the method returns
        // false.
        if (!(bool)Util.ShowSelError_xide(false, false, oSel))
        {
            return false;
        }

        // EoF and BoF both true means the result has no rows. The cursor is closed and false is
        // returned, which btnHladaj counts toward hiding the write controls.
        if ((bool)oSel.EoF && (bool)oSel.BoF)
        {
            oSel.Close();
            return false;
        }

        while (!(bool)oSel.EoF)
        {
            oLVI = new ListViewItem();
            // Numeric fields are converted with RT.Str and trimmed, so cells hold text such as
            // "0". The cel and uzi fields are stored under the El and Uzivatel symbols that
            // PostInit used for the columns.
            oLVI.SetValue(Core.AllTrim(RT.Str(oSel.FIELDGET(ControlSymbols.CelSymbol))), ControlSymbols.ElSymbol);
            oLVI.SetValue(Core.AllTrim(RT.Str(oSel.FIELDGET(ControlSymbols.CrcSymbol))), ControlSymbols.CrcSymbol);
            oLVI.SetValue(Core.AllTrim(RT.Str(oSel.FIELDGET(ControlSymbols.IcoSymbol))), ControlSymbols.IcoSymbol);

            oLVI.SetValue(Core.AllTrim((string)oSel.FIELDGET(ControlSymbols.UziSymbol)), ControlSymbols.UzivatelSymbol);

            oDCListUzivatel.AddItem(oLVI);

            oSel.Skip();
        }

        oSel.Close();

        // Reached only after at least one row was loaded.
        oCCbtnPohlad.Show();
        oDCTxtZapis.Show();
        oDCico.Show();
        oCCbtnOKZapis.Show();

        return true;
    }

    [ClipperCallingConvention(new string[] { "ppriezvisko", "pico", "pmeno", "pulica", "pico_rc", "plv", "pVS" })]
    public virtual __Usual NaplnListVlastnik(params __Usual[] args)
    {
        __Usual ppriezvisko = Arg(args, 0);
        __Usual pico = Arg(args, 1);
        __Usual pmeno = Arg(args, 2);
        __Usual pulica = Arg(args, 3);
        __Usual pico_rc = Arg(args, 4);
        __Usual plv = Arg(args, 5);
        __Usual pVS = Arg(args, 6);
        string cQry = "";
        SQLSelect oSel;
        ListViewItem oLVI;

        oLVI = new ListViewItem();
        oDClistVlastnik.DeleteAll();
        // A Nil pico becomes an empty string so the later (string) cast into P_ico receives a
        // string.
        if (pico.IsNil)
        {
            pico = "";
        }
        // Same early exit as NaplnListUzivatel, with plv as an extra filter. btnHladaj feeds the
        // oDClv value into plv.
        if (RT.Empty(ppriezvisko) && RT.Empty(pmeno) && RT.Empty(pulica) && RT.Empty(pico_rc) && RT.Empty(plv) && pVS.IsNil)
        {
            return true;
        }

        cQry = "select V.vla,V.ico,V.clv,V.crc,V.rci,V.ind,V.ID,V.CRC1 from " + Globals.G_IKNtext + "vl V";
        cQry += " where len(V.vla)>0 ";

        if (!pVS.IsNil && !RT.Empty(pVS))
        {
            // A non-empty pVS is matched against crc or crc1, and the name, ICO and LV filters are
            // skipped.
            cQry += " and crc=" + SqlNumber(pVS) + " or crc1=" + SqlNumber(pVS);
        }
        else
        {
            P_ico = (string)pico;
            if (!ppriezvisko.IsNil && !RT.Empty(ppriezvisko))
            {
                cQry += " and vlabezdiakritiky like '" + SqlText((string)ppriezvisko) + "%'";
            }
            if (!pmeno.IsNil && !RT.Empty(pmeno))
            {
                cQry += " and vlabezdiakritiky like '%" + SqlText((string)pmeno) + "%'";
            }
            if (!pulica.IsNil && !RT.Empty(pulica))
            {
                cQry += " and vlabezdiakritiky like '%" + SqlText((string)pulica) + "%'";
            }
            if (!pico_rc.IsNil && !RT.Empty(pico_rc))
            {
                cQry += " and ico=" + SqlNumber(pico_rc);
            }
            if (!plv.IsNil && !RT.Empty(plv))
            {
                cQry += " and clv=" + SqlNumber(plv);
            }
        }
        cQry += " order by V.vla";
        oSel = new SQLSelect(cQry, Globals.oSpojenie1);
        oSel.Execute();
        if (!(bool)Util.ShowSelError_xide(false, false, oSel))
        {
            return false;
        }

        if ((bool)oSel.EoF && (bool)oSel.BoF)
        {
            oSel.Close();
            return false;
        }

        while (!(bool)oSel.EoF)
        {
            oLVI = new ListViewItem();
            // A Nil ind field becomes an empty cell, so btnOslobod reads "" for that row and
            // offers to set "A".
            oLVI.SetValue(!oSel.FIELDGET(ControlSymbols.IndSymbol).IsNil ? Core.AllTrim((string)oSel.FIELDGET(ControlSymbols.IndSymbol)) : "", ControlSymbols.IndSymbol);
            oLVI.SetValue(Core.AllTrim(RT.Str(oSel.FIELDGET(ControlSymbols.ClvSymbol))), ControlSymbols.LvSymbol);
            oLVI.SetValue(Core.AllTrim(RT.Str(oSel.FIELDGET(ControlSymbols.CrcSymbol))), ControlSymbols.CrcSymbol);
            oLVI.SetValue(Core.AllTrim(RT.Str(oSel.FIELDGET(ControlSymbols.Crc1Symbol))), ControlSymbols.Crc1Symbol);
            oLVI.SetValue(Core.AllTrim(RT.Str(oSel.FIELDGET(ControlSymbols.IcoSymbol))), ControlSymbols.IcoSymbol);
            oLVI.SetValue(Core.AllTrim(RT.Str(oSel.FIELDGET(ControlSymbols.RciSymbol))), ControlSymbols.RciSymbol);
            oLVI.SetValue(Core.AllTrim((string)oSel.FIELDGET(ControlSymbols.VlaSymbol)), ControlSymbols.VlastnikSymbol);
            // ID is stored as text and is parsed back by SqlNumber in btnOslobod, btnZapisRodcis
            // and btnZapisRodcis1.
            oLVI.SetValue(Core.AllTrim(RT.Str(oSel.FIELDGET(ControlSymbols.IdSymbol))), ControlSymbols.IdSymbol);

            oDClistVlastnik.AddItem(oLVI);

            oSel.Skip();
        }

        oSel.Close();

        oCCbtnPohlad.Show();
        oDCTxtZapis.Show();
        oDCico.Show();
        oCCbtnOKZapis.Show();
        return true;
    }

    [ClipperCallingConvention(new string[] { "ppriezvisko", "pico", "pmeno", "pulica" })]
    public virtual __Usual NaplnPreHladaj(params __Usual[] args)
    {
        __Usual ppriezvisko = Arg(args, 0);
        __Usual pico = Arg(args, 1);
        __Usual pmeno = Arg(args, 2);
        __Usual pulica = Arg(args, 3);

        // Only fills the form fields; no search runs until btnHladaj is pressed. pico goes into
        // oDCico, which btnHladaj passes on as pico and so into P_ico.
        oDCpriezvisko.Value = ppriezvisko;
        oDCmeno.Value = pmeno;
        oDCulica.Value = pulica;
        oDCico.Value = pico;

        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { "oParent", "uExtra" })]
    public override __Usual PostInit(params __Usual[] args)
    {
        // These column symbols are the same ones that SetValue in the NaplnList methods and
        // GetValue in the button handlers use for cells.
        this.PridajColumn(this.oDClistVlastnik, ControlSymbols.IndSymbol, 2, "");                  // priznak prideleny, oslobodeny
        this.PridajColumn(this.oDClistVlastnik, ControlSymbols.LvSymbol, 4, "LV");                // cislo LV
        this.PridajColumn(this.oDClistVlastnik, ControlSymbols.CrcSymbol, 4, "VS");
        this.PridajColumn(this.oDClistVlastnik, ControlSymbols.Crc1Symbol, 4, "VS1");
        this.PridajColumn(this.oDClistVlastnik, ControlSymbols.IcoSymbol, 8, "IČO");              // ICO
        this.PridajColumn(this.oDClistVlastnik, ControlSymbols.RciSymbol, 8, "Spoluvlastník");
        this.PridajColumn(this.oDClistVlastnik, ControlSymbols.RciSymbol, 8, "Spoluvlastník");
        this.PridajColumn(this.oDClistVlastnik, ControlSymbols.VlastnikSymbol, 100, "Vlastník");  // Vlastnik
        this.PridajColumn(this.oDClistVlastnik, ControlSymbols.IdSymbol, 6, "ID");                // ID - internal ID

        this.PridajColumn(this.oDCListUzivatel, ControlSymbols.ElSymbol, 4, "EL");                // cislo el
        this.PridajColumn(this.oDCListUzivatel, ControlSymbols.CrcSymbol, 4, "VS");
        this.PridajColumn(this.oDCListUzivatel, ControlSymbols.IcoSymbol, 8, "IČO");              // ICO
        this.PridajColumn(this.oDCListUzivatel, ControlSymbols.UzivatelSymbol, 100, "Užívateľ");  // Uzivatel

        // The VS field starts with the current G_RODCIS as trimmed text, e.g. 345 shows "345".
        // btnHladajVS, btnZapisRodcis and btnZapisRodcis1 read this field.
        oDCVS.Value = Core.AllTrim(RT.Str(Globals.G_RODCIS));

        return this;
    }

    [ClipperCallingConvention(new string[] { "plist", "symname", "dlzka", "caption", "right" })]
    public virtual __Usual PridajColumn(params __Usual[] args)
    {
        __Usual plist = Arg(args, 0);
        __Usual symname = Arg(args, 1);
        __Usual dlzka = Arg(args, 2);
        __Usual caption = Arg(args, 3);
        __Usual right = Arg(args, 4);
        ListViewColumn oLVC;

        // right is optional; when omitted it defaults to false and no Alignment is set. None of
        // the calls in PostInit pass it.
        if (right.IsNil)
        {
            right = false;
        }

        oLVC = new ListViewColumn();
        oLVC.NameSym = symname;
        oLVC.Width = dlzka;
        oLVC.Caption = caption;
        if ((bool)right)
        {
            oLVC.Alignment = ColumnAlignRight;
        }

        // AddColumn is sent late-bound, so plist only needs to answer that message.
        RT.Send(plist, "AddColumn", oLVC);
        return this;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual __Usual BtnOKZapisKatastra(params __Usual[] args)
    {
        ListViewItem oLVIU = null;
        string cVlastnik = "", cICOPoplatnika = "", cUzivatel = "", cQry = "";
        bool lRes;

        ListViewItem oLVI = (ListViewItem)__Usual.ToObject(oDClistVlastnik.GetSelectedItem());

        if (oLVI == null)
        {
            oLVIU = (ListViewItem)__Usual.ToObject(oDCListUzivatel.GetSelectedItem());
            if (oLVIU == null)
            {
                Util.OZT("Chyba", "Neoznačená položka");
                return __Usual._NIL;
            }
        }

        // Writes the ICO that P_ico recorded from the last non-VS search, plus G_RODCIS as crc,
        // into the selected row. The row is matched by its name, its current ico and its LV or EL
        // number, so a row whose ico changed after the list was filled matches nothing.
        TextBox oBox = new TextBox(Owner, "Varovanie", "Chceš skutočne zápis IČO do KN ?");
        oBox.Type = QuestionYesNo;
        if ((int)oBox.Show() != ReplyYes)
        {
            return __Usual._NIL;
        }

        if (oLVI != null)
        {
            Kataster.LvCodeText = (string)oLVI.GetValue(ControlSymbols.LvSymbol);
            cICOPoplatnika = (string)oLVI.GetValue(ControlSymbols.IcoSymbol);
            cVlastnik = (string)oLVI.GetValue(ControlSymbols.VlastnikSymbol);
            // Example: P_ico "12345678", G_RODCIS 345, row vla "ABC", ico "0", LV "12" give update
            // <G_IKNtext>vl set ico=12345678,crc=345 where vla='ABC' and ico=0 and clv=12.
            cQry = "update  " + Globals.G_IKNtext + "vl set ico=" + SqlNumber(P_ico);
            cQry += ",crc=" + Core.AllTrim(RT.Str(Globals.G_RODCIS));
            cQry += " where vla='" + SqlText(cVlastnik) + "'";
            cQry += " and ico=" + SqlNumber(cICOPoplatnika) + " and clv=" + SqlNumber(Kataster.LvCodeText);
        }
        else
        {
            Kataster.ElCodeText = (string)oLVIU.GetValue(ControlSymbols.ElSymbol);
            cICOPoplatnika = (string)oLVIU.GetValue(ControlSymbols.IcoSymbol);
            cUzivatel = (string)oLVIU.GetValue(ControlSymbols.UzivatelSymbol);
            cQry = "update  " + Globals.G_IKNtext + "uz set ico=" + SqlNumber(P_ico);
            cQry += ",crc=" + Core.AllTrim(RT.Str(Globals.G_RODCIS));
            cQry += " where uzi='" + SqlText(cUzivatel) + "'";
            cQry += " and ico=" + SqlNumber(cICOPoplatnika) + " and cel=" + SqlNumber(Kataster.ElCodeText);
        }

        lRes = (bool)RT.Send(Globals.oShellOkno, "StmtExec", cQry);
        if (!lRes)
        {
            ((Window)Globals.oInfoOkno).Hide();
            RT.Send(Globals.oShellOkno, "Rollback");
        }
        else
        {
            RT.Send(Globals.oShellOkno, "Commit");
            // Unlike btnOKZapis, success here closes the dialog, and failure hides the oInfoOkno
            // window before Rollback.
            EndDialog();
        }
        return __Usual._NIL;
    }

    private static __Usual Arg(__Usual[] args, int index)
    {
        // Returns Nil for a null array or an index past its end, so every optional parameter reads
        // as Nil when omitted.
        return args != null && args.Length > index ? args[index] : __Usual._NIL;
    }

    private static string SqlText(string text)
    {
        // Doubles single quotes for use inside '...' SQL literals, e.g. O'Neil becomes O''Neil.
        // null yields an empty string.
        return text == null ? "" : text.Replace("'", "''");
    }

    private static string SqlNumber(__Usual value)
    {
        decimal number;
        // Nil becomes "", and any text that is not a plain decimal with an optional sign yields
        // "0". E.g. " 007 " gives "7", "-3.50" gives "-3.50", and "12,5" or "abc" give "0".
        // Invariant culture keeps the dot as the separator whatever the machine locale.
        string text = value.IsNil ? "" : Core.AllTrim(RT.AsString(value));
        return decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number)
            ? number.ToString(CultureInfo.InvariantCulture)
            : "0";
    }
}
