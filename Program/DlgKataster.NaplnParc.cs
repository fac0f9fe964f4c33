/*
 * Prepares the cadastre dialog after initialisation and lets callers preset its parcel field.
 * PostInit clears the LV, EL, parcel and flat-number edits, then refills LV and EL from values
 * shared through Kataster06.Functions. It then builds the columns of five list views through
 * PridajColumn, tints three of them, and sets the window's size and origin. NaplnParc copies a
 * given parcel value into the parcel edit and ignores NIL.
 */
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RT;
using VO;
using Kataster06;

using static XSharp.RT.Functions;
#pragma warning disable RCS1110, RCS1138 // Add braces.
public partial class DlgKataster : DialogWindow
{
    public virtual __Usual NaplnParc(__Usual pParcela)
    {
        // A NIL argument leaves whatever the parcel edit already holds, so callers can pass NIL to
        // keep the current value.
        if (pParcela != __Usual._NIL)
        {
            oDCparcela.Value = pParcela;
        }
        // Returns NIL whether or not the field was changed, so callers cannot tell from the result
        // which case occurred.
        return __Usual._NIL;
    }

    public override __Usual PostInit(params __Usual[] args)
    {
        // All three edits are blanked first, so each one ends as "" unless the matching shared
        // code below is non-empty.
        LvEdit.Value = "";
        oDCEL.Value = "";
        oDCparcela.Value = "";
        // Empty() treats both an empty string and NIL as empty, and in either case the blank value
        // set above is kept.
        if (!Empty(Kataster06.Functions.LvCodeText))
        {
            LvEdit.Value = Kataster06.Functions.LvCodeText;
        }
        if (!Empty(Kataster06.Functions.ElCodeText))
        {
            oDCEL.Value = Kataster06.Functions.ElCodeText;
        }
        FlatNumberEdit.Value = "";
        // Each call appends one column, so the order of calls here is the left-to-right column
        // order. The third argument is the width, and none of these calls passes the fifth
        // argument, so every column keeps default alignment.
        this.PridajColumn(oDCkatviewPA, ControlSymbols._parcela, 6, "Parcela");
        this.PridajColumn(oDCkatviewPA, ControlSymbols.PkkSymbol, 7, "Popis");
        this.PridajColumn(oDCkatviewPA, ControlSymbols.LvSymbol, 4, "LV");
        this.PridajColumn(oDCkatviewPA, ControlSymbols.ElSymbol, 4, "EL");
        this.PridajColumn(oDCkatviewPA, ControlSymbols._vymera, 5, "VÝM.");
        this.PridajColumn(oDCkatviewPA, ControlSymbols.PecSymbol, 5, "Súp.č.");
        this.PridajColumn(oDCkatviewPA, ControlSymbols._ico, 8, "IČO");
        this.PridajColumn(oDCkatviewPA, ControlSymbols.VlastnikSymbol, 20, "Vlastník");
        this.PridajColumn(oDCkatviewPA, ControlSymbols.ElSymbol, 4, "EL");
        this.PridajColumn(oDCkatviewPA, ControlSymbols._kataster, 6, "Kataster");
        this.PridajColumn(oDCkatviewPA, ControlSymbols.RciSymbol, 8, "Spoluvlastník");
        this.PridajColumn(oDCkatviewPA, ControlSymbols.DrpSymbol, 15, "Druh.poz.");
        // The same RGB colour is set for both text background and control background, so cells and
        // the empty area match. Only the PA, CS and BP views are tinted; DzN and byty keep their
        // default colours.
        oDCkatviewPA.TextBackgroundColor = new Color(235, 234, 203);
        oDCkatviewPA.BackgroundColor = new Color(235, 234, 203);

        this.PridajColumn(oDCkatviewCS, ControlSymbols._parcela, 6, "Parcela");
        this.PridajColumn(oDCkatviewCS, ControlSymbols.PkkSymbol, 7, "Popis");
        this.PridajColumn(oDCkatviewCS, ControlSymbols.LvSymbol, 4, "LV");
        this.PridajColumn(oDCkatviewCS, ControlSymbols._vymera, 5, "VÝM.");
        this.PridajColumn(oDCkatviewCS, ControlSymbols.PecSymbol, 5, "Súp.č.");
        this.PridajColumn(oDCkatviewCS, ControlSymbols._ico, 8, "IČO");
        this.PridajColumn(oDCkatviewCS, ControlSymbols.VlastnikSymbol, 20, "Vlastník");
        this.PridajColumn(oDCkatviewCS, ControlSymbols.ElSymbol, 4, "EL");
        this.PridajColumn(oDCkatviewCS, ControlSymbols._kataster, 6, "Kataster");
        this.PridajColumn(oDCkatviewCS, ControlSymbols.RciSymbol, 8, "Spoluvlastník");
        // This view matches the PA layout above except that it has no leading EL column and its
        // last column shows DrsSymbol rather than DrpSymbol.
        this.PridajColumn(oDCkatviewCS, ControlSymbols.DrsSymbol, 15, "Druh.stavby");
        oDCkatviewCS.TextBackgroundColor = new Color(235, 234, 203);
        oDCkatviewCS.BackgroundColor = new Color(235, 234, 203);
               
        // This view has no parcel column and starts with LV. It adds flat, floor and entrance
        // columns through CibSymbol, BnpSymbol and CivSymbol.
        this.PridajColumn(oDCkatviewBP, ControlSymbols.LvSymbol, 4, "LV");
        this.PridajColumn(oDCkatviewBP, ControlSymbols.PecSymbol, 5, "Súp.č.");
        this.PridajColumn(oDCkatviewBP, ControlSymbols.CibSymbol, 5, "Č.bytu");
        this.PridajColumn(oDCkatviewBP, ControlSymbols.BnpSymbol, 4, "BNP");
        this.PridajColumn(oDCkatviewBP, ControlSymbols.CivSymbol, 5, "Č.vch.");
        this.PridajColumn(oDCkatviewBP, ControlSymbols._vymera, 5, "VÝM.");
        this.PridajColumn(oDCkatviewBP, ControlSymbols._ico, 8, "IČO");
        this.PridajColumn(oDCkatviewBP, ControlSymbols.VlastnikSymbol, 20, "Vlastník");
        this.PridajColumn(oDCkatviewBP, ControlSymbols._kataster, 6, "Kataster");
        this.PridajColumn(oDCkatviewBP, ControlSymbols.RciSymbol, 8, "Spoluvlastník");
        oDCkatviewBP.TextBackgroundColor = new Color(235, 234, 203);
        oDCkatviewBP.BackgroundColor = new Color(235, 234, 203);

        this.PridajColumn(oDCKatView_DzN, ControlSymbols._parcela, 6, "Parcela");
        this.PridajColumn(oDCKatView_DzN, ControlSymbols.SkratkaSymbol, 5, "Objekt");
        this.PridajColumn(oDCKatView_DzN, ControlSymbols._popis, 8, "Popis");
        // Both _vymera and _vymera1 are shown side by side, each under its own caption.
        this.PridajColumn(oDCKatView_DzN, ControlSymbols._vymera, 6, "V.DzN");
        this.PridajColumn(oDCKatView_DzN, ControlSymbols._vymera1, 6, "V.kat.");
        this.PridajColumn(oDCKatView_DzN, ControlSymbols._ico, 8, "IČO");
        this.PridajColumn(oDCKatView_DzN, ControlSymbols._poplatnik, 20, "Názov/priezvisko");
        this.PridajColumn(oDCKatView_DzN, ControlSymbols.KuSymbol, 6, "Kataster");
        this.PridajColumn(oDCKatView_DzN, ControlSymbols.LvSymbol, 4, "LV");
        this.PridajColumn(oDCKatView_DzN, ControlSymbols.ElSymbol, 4, "EL");
        this.PridajColumn(oDCKatView_DzN, ControlSymbols.VsSymbol, 5, "VS");
        this.PridajColumn(oDCKatView_DzN, ControlSymbols.DanSymbol, 8, "Daň");


        this.PridajColumn(oDCKatView_byty, ControlSymbols._parcela, 6, "Parcela");
        this.PridajColumn(oDCKatView_byty, ControlSymbols.PecSymbol, 5, "Súp.č.");
        this.PridajColumn(oDCKatView_byty, ControlSymbols.CibSymbol, 5, "Č.bytu");
        this.PridajColumn(oDCKatView_byty, ControlSymbols.DruhSymbol, 4, "Druh");
        this.PridajColumn(oDCKatView_byty, ControlSymbols._vymera, 6, "V.DzN");
        this.PridajColumn(oDCKatView_byty, ControlSymbols._vymera1, 6, "V.kat.");
        this.PridajColumn(oDCKatView_byty, ControlSymbols._ico, 8, "IČO");
        this.PridajColumn(oDCKatView_byty, ControlSymbols._poplatnik, 20, "Názov/priezvisko");
        this.PridajColumn(oDCKatView_byty, ControlSymbols.KuSymbol, 6, "Kataster");
        this.PridajColumn(oDCKatView_byty, ControlSymbols.LvSymbol, 4, "LV");
        this.PridajColumn(oDCKatView_byty, ControlSymbols.ElSymbol, 4, "EL");
        this.PridajColumn(oDCKatView_byty, ControlSymbols._popis, 8, "Popis");
        this.PridajColumn(oDCKatView_byty, ControlSymbols.VsSymbol, 5, "VS");
        this.PridajColumn(oDCKatView_byty, ControlSymbols.DanSymbol, 8, "Daň");
        // Size and origin are set last, after every list view has its columns.
        this.Size = Global.Functions.G_POPL_SIZE;
        this.Origin = new Point(1, 1);
        return __Usual._NIL;
    }

    /// <summary>
    /// Wraps a field symbol, width and caption into a ListViewColumn and adds it to the given list
    /// view. It returns this dialog wrapped in a __Usual.
    /// </summary>
    public virtual __Usual PridajColumn(__Usual plist, __Usual symname, __Usual dlzka, __Usual caption, __Usual right = default(__Usual))
    {
        // A missing alignment argument arrives as NIL and is replaced with false, so the truth
        // test below always receives a logical value.
        if (right == __Usual._NIL)
        {
            right = false;
        }
        var c = new ListViewColumn();
        c.NameSym = symname;
        c.Width = dlzka;
        c.Caption = caption;
        if (right)
        {
            // Alignment is only set when right is truthy, and it is set to 1 in that case;
            // otherwise the column keeps its default.
            c.Alignment = 1;
        }
        // addColumn is called by name through Send, so plist only needs to answer that message at
        // run time and is not type-checked here.
        Send(plist, "addColumn", new __Usual(c));
        return new __Usual(this);
    }
}
