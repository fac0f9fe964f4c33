using XSharp;
using VO;
using Ids = Opbk.InfoWindowIds;

/// <summary>
/// The cadastre info window that ObjektKataster fills: a text over two lists, the owners and users
/// of a parcel (oRichKataster) and its buildings and flats (oRichKataster1). Its ids are the
/// INFOKATASTER_* ones in Opbk/InfoWindowIds.cs.
/// </summary>
public class InfoKataster : DialogWindow
{
    protected FixedText oDCtxtCaption;
    protected ListView oDClistviewPA;
    protected ListView oDClistviewCS;

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public InfoKataster(params __Usual[] x) : base(x.Length > 0 ? x[0] : __Usual._NIL, "INFOKATASTER", false)
    {
        oDCtxtCaption = new FixedText(this, Ids.INFOKATASTER_TXTCAPTION, null, null, "txtCaption");
        Global.Functions.oRichKataster = oDClistviewPA = new ListView(this, Ids.INFOKATASTER_LISTVIEWPA);
        Global.Functions.oRichKataster1 = oDClistviewCS = new ListView(this, Ids.INFOKATASTER_LISTVIEWCS);
        // A column for each value ObjektKataster puts into the rows.
        foreach (__Symbol s in new[] { ControlSymbols.DruhSymbol, ControlSymbols._parcela, ControlSymbols.LvSymbol, ControlSymbols.ElSymbol,
            ControlSymbols.PecSymbol, ControlSymbols.CibSymbol, ControlSymbols.BnpSymbol, ControlSymbols.CivSymbol, ControlSymbols._ico,
            ControlSymbols.VlaSymbol, ControlSymbols.VymSymbol, ControlSymbols._kataster, ControlSymbols.RciSymbol })
        {
            oDClistviewPA.AddColumn(new ListViewColumn(s == ControlSymbols.VlaSymbol ? 30 : 8, (string)s) { NameSym = s });
            oDClistviewCS.AddColumn(new ListViewColumn(s == ControlSymbols.VlaSymbol ? 30 : 8, (string)s) { NameSym = s });
        }
        PostInit(x);
    }

    /// <summary>Sets the text over the lists.</summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "cText" })]
    public virtual __Usual NastavTxt(params __Usual[] x)
    {
        oDCtxtCaption.Caption = x.Length > 0 ? (string)x[0] : "";
        return __Usual._NIL;
    }

    /// <summary>The text over the lists.</summary>
    public virtual __Usual ZistiTxt(params __Usual[] x) => oDCtxtCaption.Caption;
}
