/*
 * Builds a text listing of the three cadastre list views (PA, CS and BP) and hands it to the
 * report viewer. A one-field table comes from CreateGENRPT, and every report line is appended to
 * it as one record. Each section writes a title, a header and a dash rule, then walks its list
 * view by moving the selection from the first item onward. The table is closed before the main
 * shell window is asked to show the report template, so all lines are written first.
 */
#pragma warning disable 1591

using System.Linq;
using XSharp;
using XSharp.Internal;
using VO;


public partial class DlgKataster : DialogWindow
{
	/// <summary>
	/// Returns false when no table could be created, otherwise NIL; as a side effect it moves the
	/// selection in all three list views.
	/// </summary>
	[ClipperCallingConvention(new string[] { })]
	public virtual __Usual btnTlacKN(params __Usual[] args)
	{
		DbServer oServer;
		string cZostava = "";
		string cTAG = "";
		string cRiadok = "";
		__Array aArray;
		ListViewItem oItem;

		// The field definition is name, type, length and decimals: a single character field aaa of
		// 200, wide enough for the 160-character PA and CS rows and the 121-character BP rows.
		aArray = new __Array();
		XSharp.RT.Functions.AAdd(aArray, new __Array(new __Usual[] { "aaa", "C", 200, 0 }));

		oServer = (DbServer)__Usual.ToObject(Utilities.Functions.CreateGENRPT(aArray));             // create a db for a text

		// On failure nothing is written and no global is changed.
		if (oServer != null)
		{
			// Report title and heading go into shared globals before the viewer is opened.
			cZostava = Global.Functions.G_TlacVzor + "\\kataster\\rp2zost2.rpt";
			Global.Functions.G_TLAC_RP2NADPIS = "Tlač katastra";
			Global.Functions.G_TLAC_RP2HLAV = "Databáza parciel PA";

			// Each line needs its own Append before FIELDPUT, which writes into the record just
			// appended.
			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, "");                                          // zaciatok

			cRiadok = " Parcela Popis                   LV Výmera Súp.č.    IČO     Vlastník" +
				XSharp.Core.Functions.Space(46) + "EL Kataster Druh pozemku";
			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, cRiadok);                                    //  hlavicka

			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, XSharp.Core.Functions.Replicate("-", 160));

			// The loop reads whatever item is selected, so the selection must be reset to the
			// first item first.
			oDCkatviewPA.SelectItem(1);
			// The counter is not used as an index; it only limits the walk to ItemCount items.
			for (int nCount = 1; nCount <= oDCkatviewPA.ItemCount; nCount++)
			{
				oItem = (ListViewItem)__Usual.ToObject(oDCkatviewPA.GetSelectedItem());
				// If each justify call yields exactly its width, the widths and separators sum to
				// 160 (8+1+20+1+5+2+5+1+5+2+10+1+50+1+5+1+6+3+33), the same as the dash rule.
				cRiadok = (string)(
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._parcela), 8) + " " +
					Utilities.Functions.leftJustify(oItem.GetText(ControlSymbols.PkkSymbol), 20) + " " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols.LvSymbol), 5) + "  " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._vymera), 5) + " " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols.PecSymbol), 5) + "  " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._ico), 10) + " " +
					Utilities.Functions.leftJustify(oItem.GetText(ControlSymbols.VlastnikSymbol), 50) + " " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols.ElSymbol), 5) + " " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._kataster), 6) + "   " +
					Utilities.Functions.leftJustify(oItem.GetText(ControlSymbols.DrpSymbol), 33));

				oServer.Append();
				cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, cRiadok);

				// A length mismatch between the value FIELDPUT returned and the built row is
				// passed to OZT with both strings.
				if (XSharp.RT.Functions.Len(cTAG) != XSharp.RT.Functions.Len(cRiadok))
				{
					Utilities.Functions.OZT(cTAG, cRiadok);
				}
				// Advancing here is what feeds the next iteration; without it the same item would
				// be printed ItemCount times.
				oDCkatviewPA.SelectNextItem();
			}                                                                       //   telo databazy

			// Blank line, section title and blank line separate the PA block from the CS block.
			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, "");                                          // prazdny riadok

			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, "Databáza parciel stavieb CS");

			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, "");                                          // prazdny riadok


			cRiadok = " Parcela Popis                   LV Výmera Súp.č.    IČO     Vlastník" +
				XSharp.Core.Functions.Space(46) + "EL Kataster Druh stavby";
			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, cRiadok);                                     // hlavicka

			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, XSharp.Core.Functions.Replicate("-", 160));

			// Same walk as for PA; the CS row differs only in its last column, DrsSymbol instead
			// of DrpSymbol.
			oDCkatviewCS.SelectItem(1);
			for (int nCount1 = 1; nCount1 <= oDCkatviewCS.ItemCount; nCount1++)
			{
				oItem = (ListViewItem)__Usual.ToObject(oDCkatviewCS.GetSelectedItem());                              // telo databazy
				cRiadok = (string)(
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._parcela), 8) + " " +
					Utilities.Functions.leftJustify(oItem.GetText(ControlSymbols.PkkSymbol), 20) + " " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols.LvSymbol), 5) + "  " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._vymera), 5) + " " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols.PecSymbol), 5) + "  " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._ico), 10) + " " +
					Utilities.Functions.leftJustify(oItem.GetText(ControlSymbols.VlastnikSymbol), 50) + " " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols.ElSymbol), 5) + " " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._kataster), 6) + "   " +
					Utilities.Functions.leftJustify(oItem.GetText(ControlSymbols.DrsSymbol), 33));
				oServer.Append();
				cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, cRiadok);

				if (XSharp.RT.Functions.Len(cTAG) != XSharp.RT.Functions.Len(cRiadok))
				{
					Utilities.Functions.OZT(cTAG, cRiadok);
				}
				oDCkatviewCS.SelectNextItem();
			}

			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, "");                                // prazdny riadok

			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, "Databáza bytov BP");

			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, "");                                // prazdny riadok

			// The BP header and rows use their own layout: rows are 121 characters wide
			// (5+2+5+2+5+2+5+1+10+1+60+1+8+4+10), shorter than the 160-character rule below.
			cRiadok = "   LV Súp.č. Č.bytu Výmera    IČO     Vlastník" +
				XSharp.Core.Functions.Space(60) + "Kataster  IČO spoluvl.";
			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, cRiadok);                           // hlavicka

			oServer.Append();
			cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, XSharp.Core.Functions.Replicate("-", 160));

			oDCkatviewBP.SelectItem(1);
			for (int nCount2 = 1; nCount2 <= oDCkatviewBP.ItemCount; nCount2++)
			{
				oItem = (ListViewItem)__Usual.ToObject(oDCkatviewBP.GetSelectedItem());                                  // aj toto iste pre BP
				cRiadok = (string)(
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols.LvSymbol), 5) + "  " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols.PecSymbol), 5) + "  " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols.CibSymbol), 5) + "  " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._vymera), 5) + " " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._ico), 10) + " " +
					Utilities.Functions.leftJustify(oItem.GetText(ControlSymbols.VlastnikSymbol), 60) + " " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols._kataster), 8) + "    " +
					Utilities.Functions.rightJustify(oItem.GetText(ControlSymbols.RciSymbol), 10));

				oServer.Append();
				cTAG = (string)oServer.FIELDPUT(ControlSymbols.AaaSymbol, cRiadok);

				if (XSharp.RT.Functions.Len(cTAG) != XSharp.RT.Functions.Len(cRiadok))
				{
					Utilities.Functions.OZT(cTAG, cRiadok);
				}
				oDCkatviewBP.SelectNextItem();

			}
			// Closing before the viewer call leaves every appended line written when the report
			// reads the table.
			oServer.Close();

			// The shell window receives the report path built earlier from G_TlacVzor.
			XSharp.RT.Functions.Send(new __Usual(Global.Functions.oShellOkno), "PrezeranieZostavy", cZostava);
		}
		else
		{
			return false;
		}

		// NIL is the success result; callers can tell it from the false returned above.
		return __Usual._NIL;
	}
}
