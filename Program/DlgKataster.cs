/*
 * Shows a dialog of list views and edit fields, and builds a text report from two of its lists.
 * Search reads one edit field and clears two shared global strings. It shows a global info window
 * and asks the shell window to load data, passing the text only when it parses to a positive
 * number. It then refills the list views through the class's fill methods and hides the info
 * window again. PrintPlotReport walks two list views, writes one fixed-width line per row into a
 * one-field report table, and hands a report layout path to the shell window.
 */
using XSharp;
using VO;

public partial class DlgKataster : VO.DialogWindow
{
	protected VO.ListView oDCkatviewPA;
	protected VO.SingleLineEdit oDCparcela;
	protected VO.SingleLineEdit FlatNumberEdit;
	protected VO.SingleLineEdit oDCrodcis;
	protected VO.SingleLineEdit oDCico1;
	protected VO.SingleLineEdit LvEdit;
	protected VO.SingleLineEdit oDCEL;
	protected VO.FixedText oDCFixedText1;
	protected VO.FixedText oDCFixedText2;
	protected VO.PushButton SearchButton;
	protected VO.PushButton BackButton;
	protected VO.ListView oDCkatviewBP;
	protected VO.ListView oDCKatView_DzN;
	protected VO.ListView oDCKatView_byty;
	protected VO.GroupBox oDCGroupBox1;
	protected VO.GroupBox oDCGroupBox2;
	protected VO.GroupBox oDCGroupBox3;
	protected VO.FixedText oDCFixedText7;
	protected VO.FixedText oDCFixedText4;
	protected VO.ListView oDCkatviewCS;
	protected VO.FixedText oDCFixedText5;
	protected VO.PushButton oCCbtnTlacKN;
	protected VO.PushButton PrintPlotReportButton;
	protected VO.PushButton OwnerButton;
	protected VO.FixedText oDCFixedText6;
	protected VO.FixedText oDCFixedText8;
	protected VO.FixedText oDCFixedText9;
	protected VO.FixedText oDCFixedText10;
	public string P_ICO = "";
	public string SelectedRci = "";

	/// <summary>
	/// Takes its arguments as an untyped params array; none of them are read here.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual XSharp.__Usual Search(params XSharp.__Usual[] args)
	{
		string oRodCis = "";
		// The trimmed text drives both the shell call and the last two fills, e.g. "  12 " becomes
		// "12", which Val reads as 12.
		oRodCis = XSharp.Core.Functions.AllTrim((string)((VO.TextControl)oDCrodcis).CurrentText);
		Kataster06.Functions.OwnerName = "";
		Kataster06.Functions.G_UZIVATEL = "";
		XSharp.RT.Functions.Send(Global.Functions.oHodinyOkno, "Info", "Kataster");
		// Val gives 0 for empty or non-numeric text, so "0" or "abc" take the branch that calls
		// the shell without an argument.
		if (XSharp.RT.Functions.Val(oRodCis) > (XSharp.__Usual)0)
		{
			XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "Napln_aCLV_cez_RODCIS", oRodCis);
		}
		else
		{
			XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "Napln_aCLV_cez_RODCIS");
		}
		// The first three fills get true. The last two get the number text or NIL, under the same
		// positive-number test as the shell call.
		Napln_CTRLT_PA(true);
		Napln_CTRLT_CS(true);
		Napln_CTRLT_BP(true);
		Napln_CTRLT_DzN(XSharp.RT.Functions.Val(oRodCis) > (XSharp.__Usual)0 ? (XSharp.__Usual)oRodCis : XSharp.__Usual._NIL);
		Napln_CTRLT_DzNByty(XSharp.RT.Functions.Val(oRodCis) > (XSharp.__Usual)0 ? (XSharp.__Usual)oRodCis : XSharp.__Usual._NIL);
		// Pairs with the Info call made at the start of the method.
		XSharp.RT.Functions.Send(Global.Functions.oHodinyOkno, "hide");
		return XSharp.__Usual._NIL;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual XSharp.__Usual GoBack(params XSharp.__Usual[] args)
	{
		// Closes the dialog without reading any of its fields.
		EndDialog();
		return XSharp.__Usual._NIL;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual XSharp.__Usual PrintPlotReport(params XSharp.__Usual[] args)
	{
		string cLine = "";
		VO.DbServer pDbs;
		string cRptZost = "";
		string cStr = "";
		string cWritten = "";
		VO.ListViewItem oLBI = new VO.ListViewItem();
		int nCount;

		// Describes the report table as one character field named aaa, 200 wide; every report line
		// goes into that single field.
		XSharp.__Array aFields = new XSharp.__Array(new XSharp.__Usual[0]);
		XSharp.RT.Functions.AAdd(aFields, (XSharp.__Usual)new XSharp.__Array(new XSharp.__Usual[] { "aaa", "C", 200, 0 }));
		pDbs = (VO.DbServer)XSharp.__Usual.ToObject(Utilities.Functions.CreateGENRPT(aFields));
		// When no table is created nothing is written, and false is returned instead of NIL.
		if (pDbs == null)
		{
			return false;
		}

		// This layout path is used only at the end, when the shell window is asked to show the
		// report.
		cRptZost = Global.Functions.G_TlacVzor + "\\kataster\\rp2zost2.rpt";
		Global.Functions.G_TLAC_RP2NADPIS = "Tlač DzN";
		Global.Functions.G_TLAC_RP2HLAV = "Pozemky,Stavby";

		// Each line is added with Append and then filled with FIELDPUT on the new record; this
		// first one is an empty spacer.
		pDbs.Append();
		pDbs.FIELDPUT(ControlSymbols.AaaSymbol, "");
		cStr = "                                 Výmera";
		pDbs.Append();
		pDbs.FIELDPUT(ControlSymbols.AaaSymbol, cStr);
		cStr = " Parcela Obj. Popis             DzN  Kat.    IČO     Vlastník" + XSharp.Core.Functions.Space(43u) + "Kataster  LV    EL";
		pDbs.Append();
		pDbs.FIELDPUT(ControlSymbols.AaaSymbol, cStr);
		pDbs.Append();
		pDbs.FIELDPUT(ControlSymbols.AaaSymbol, XSharp.Core.Functions.Replicate("-", 150u));
		// The list is walked through its selection. Item 1 is selected, and each pass reads the
		// selected item and moves the selection on, so the loop runs ItemCount times and leaves
		// the selection moved. With zero items the body never runs.
		oDCKatView_DzN.SelectItem(1);
		for (nCount = 1; (XSharp.__Usual)nCount <= oDCKatView_DzN.ItemCount; nCount++)
		{
			oLBI = (VO.ListViewItem)XSharp.__Usual.ToObject(oDCKatView_DzN.GetSelectedItem());
			// If each justified value fills its width, the line is 123 characters: 8+1, 3+2, 15+1,
			// 5+1, 5+1, 10+1, 50+1, 6+1, 5+1, 5+1.
			cLine = (string)(Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols._parcela), 8) + " ");
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.leftJustify(oLBI.GetText(ControlSymbols.SkratkaSymbol), 3) + "  "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.leftJustify(oLBI.GetText(ControlSymbols._popis), 15) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols._vymera), 5) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols._vymera1), 5) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols._ico), 10) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.leftJustify(oLBI.GetText(ControlSymbols._poplatnik), 50) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols.KuSymbol), 6) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols.LvSymbol), 5) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols.ElSymbol), 5) + " "));
			pDbs.Append();
			// The value returned by FIELDPUT is compared by length with the built line; when they
			// differ, both strings are passed to OZT.
			cWritten = (string)pDbs.FIELDPUT(ControlSymbols.AaaSymbol, cLine);
			if (XSharp.RT.Functions.Len((XSharp.__Usual)cWritten) != XSharp.RT.Functions.Len((XSharp.__Usual)cLine))
			{
				Utilities.Functions.OZT(cWritten, cLine);
			}
			oDCKatView_DzN.SelectNextItem();
		}
		// An empty line, a section title line and another empty line separate the second block
		// from the first.
		pDbs.Append();
		pDbs.FIELDPUT(ControlSymbols.AaaSymbol, "");
		pDbs.Append();
		pDbs.FIELDPUT(ControlSymbols.AaaSymbol, "Byty");
		pDbs.Append();
		pDbs.FIELDPUT(ControlSymbols.AaaSymbol, "");
		cStr = "                          Výmera";
		pDbs.Append();
		pDbs.FIELDPUT(ControlSymbols.AaaSymbol, cStr);
		cStr = " Parcela Súp.č. Č.bytu   DzN  Kat.    IČO     Vlastník" + XSharp.Core.Functions.Space(43u) + "Kataster  LV    EL  Popis";
		pDbs.Append();
		pDbs.FIELDPUT(ControlSymbols.AaaSymbol, cStr);
		pDbs.Append();
		pDbs.FIELDPUT(ControlSymbols.AaaSymbol, XSharp.Core.Functions.Replicate("-", 150u));
		// Same selection walk as above, over the second list view.
		oDCKatView_byty.SelectItem(1);
		for (nCount = 1; (XSharp.__Usual)nCount <= oDCKatView_byty.ItemCount; nCount++)
		{
			oLBI = (VO.ListViewItem)XSharp.__Usual.ToObject(oDCKatView_byty.GetSelectedItem());
			// This layout adds two number columns and a trailing description: 8+2, 5+2, 5+1, 5+1,
			// 5+1, 10+1, 50+1, 6+1, 5+1, 5+2, 15 gives 132 characters, if each value fills its
			// width.
			cLine = (string)(Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols._parcela), 8) + "  ");
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols.PecSymbol), 5) + "  "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols.CibSymbol), 5) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols._vymera), 5) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols._vymera1), 5) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols._ico), 10) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.leftJustify(oLBI.GetText(ControlSymbols._poplatnik), 50) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols.KuSymbol), 6) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols.LvSymbol), 5) + " "));
			cLine = (string)((XSharp.__Usual)cLine + (Utilities.Functions.rightJustify(oLBI.GetText(ControlSymbols.ElSymbol), 5) + "  "));
			cLine = (string)((XSharp.__Usual)cLine + Utilities.Functions.leftJustify(oLBI.GetText(ControlSymbols._popis), 15));
			pDbs.Append();
			cWritten = (string)pDbs.FIELDPUT(ControlSymbols.AaaSymbol, cLine);
			if (XSharp.RT.Functions.Len((XSharp.__Usual)cWritten) != XSharp.RT.Functions.Len((XSharp.__Usual)cLine))
			{
				Utilities.Functions.OZT(cWritten, cLine);
			}
			oDCKatView_byty.SelectNextItem();
		}
		// The table is closed before the shell window is asked to show the report from the layout
		// path.
		pDbs.Close();
		XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "PrezeranieZostavy", cRptZost);
		return XSharp.__Usual._NIL;
	}
}
