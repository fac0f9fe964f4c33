/*
 * Builds a text report of owner rows read over SQL, filtered by the owner-name and LV fields, and
 * hands it to the shell window for viewing. KN_ICO_Exist runs one select, copies three column
 * pairs into index-aligned lookup tables, asks the user to confirm the row count, and then writes
 * one fixed-width line per row into a single-field report table. When the matching check boxes are
 * set it calls DoplnByty, DoplnParcely and DoplnStavby to add detail rows, and it fills the global
 * report header and summary strings before the report opens.
 */
#pragma warning disable 1591
using VO;
using XSharp.VO;
using System;
using XSharp;

using System.Linq;

public partial class ZalozkaKAT_external_class : ZalozkaKat
{
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual XSharp.__Usual KN_ICO_Exist(params XSharp.__Usual[] x)
	{
		const int MB_YESNO = 4;
		const int MB_ICONQUESTION = 32;

		XSharp.__Array aFields = new XSharp.__Array();
		string cStmt, cParser, cRetBlok;
		string cKrik, cMeno;
		VO.DbServer oHandle;
		VO.SQLSelect oSQLSel;
		VO.TextBox oTextBox;
		uint nCnt, j;
		XSharp.__Array aha, aLV, aKAT;
		int iPCS, iCRC, iKataster;
		XSharp.__Float cIco, iLV, iDoKedyPozicia;
		string cVlastnik, cLVfilter;

		if (!XSharp.RT.Functions.Empty(oDCfilterVlastnik.Value))
		{
			// The name filter is stripped of diacritics because it is matched against the
			// vlabezdiakritiky column.
			cVlastnik = (string)Utilities.Functions.BezDiakrit(XSharp.Core.Functions.AllTrim((string)oDCfilterVlastnik.Value));
		}
		else
		{
			cVlastnik = "";
		}

		if (!XSharp.RT.Functions.Empty(oDCfilterLV.Value))
		{
			cLVfilter = XSharp.Core.Functions.AllTrim((string)oDCfilterLV.Value);
		}
		else
		{
			cLVfilter = "";
		}

		Global.Functions.oInfoOkno.info("Zostavy", "KN - VLASTNÍCI");

		cStmt = "select ico,vla,clv,pcs,kataster,crc,crc1 from " + Global.Functions.G_IKNtext + "vl";
		cStmt += " where (crc>0 or crc1>0)";
		cStmt += " and (crc IN (" + Global.Functions.EvidStmt + ") or crc1 in (" + Global.Functions.EvidStmt + "))";
		cStmt += "  and " + Kataster06.Functions.KpvStatement;
		cStmt += " and " + Kataster06.Functions.ChangesStatement;

		if (!XSharp.RT.Functions.Empty(cVlastnik))
		{
			// Single quotes are doubled so a name such as O'Neil stays inside the SQL literal.
			cStmt += " and vlabezdiakritiky like '%" + cVlastnik.Replace("'", "''") + "%'";
		}

		if (!XSharp.RT.Functions.Empty(cLVfilter))
		{
			long nLVfilter;
			if (long.TryParse(cLVfilter, out nLVfilter))
			{
				cStmt += " and clv=" + nLVfilter.ToString();
			}
			else
			{
				// A non-numeric LV filter adds a condition that is always false, so the select is
				// empty and the empty-result message shows the statement.
				cStmt += " and 1=0";
			}
		}

		cStmt += " order by clv,pcs";

		oSQLSel = new VO.SQLSelect(cStmt, new XSharp.__Usual(Global.Functions.oSpojenie1));
		oSQLSel.Execute();
		if ((bool)!Utilities.Functions.ShowSelError_xide(false, false, new XSharp.__Usual(oSQLSel)))
		{
			Global.Functions.oInfoOkno.Hide();
			return false;
		}
		else
		{
			if ((bool)oSQLSel.EoF && (bool)oSQLSel.BoF)
			{
				Global.Functions.oInfoOkno.Hide();
				oSQLSel.Close();
				Utilities.Functions.OZT("Prázdny výber", cStmt);
				return false;
			}
			nCnt = (uint)oSQLSel.RecCount;

			// Only a warning; loading goes on with all rows.
			if (nCnt > 32000)
			{
				Utilities.Functions.OZT("UPOZORNENIE", "Počet načítaných záznamov prekračuje povolenú hodnotu 32000");
			}

			// The cursor is rewound before each table so all three start at the first row and
			// entry j of each table describes the same record.
			aha = (XSharp.__Array)oSQLSel.GetLookupTable(nCnt, ControlSymbols.IcoSymbol, ControlSymbols.VlaSymbol);
			Global.Functions.oInfoOkno.info("Zostavy", "KN - VLASTNÍCI.");
			oSQLSel.GoTop();
			aLV = (XSharp.__Array)oSQLSel.GetLookupTable(nCnt, ControlSymbols.ClvSymbol, ControlSymbols.PcsSymbol);
			oSQLSel.GoTop();
			aKAT = (XSharp.__Array)oSQLSel.GetLookupTable(nCnt, ControlSymbols.KatasterSymbol, ControlSymbols.CrcSymbol);
			oSQLSel.Close();

			// From here on the count is the length of the table that was read.
			nCnt = XSharp.RT.Functions.Len((XSharp.__Usual)aha);

			oTextBox = new VO.TextBox(this.Owner, "Počet záznamov:" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(nCnt)), "Chceš pokračovať?");
			// 4 + 32 = 36 gives Yes/No buttons with a question icon; 6 checked below is the Yes
			// result.
			oTextBox.Type = MB_YESNO + MB_ICONQUESTION;
			if (oTextBox.Show() != 6)
			{
				Global.Functions.oInfoOkno.Hide();
				return false;
			}

			Global.Functions.oInfoOkno.info("Zostavy", "KN - VLASTNÍCI..");

			XSharp.RT.Functions.AAdd(aFields, new XSharp.__Array(new XSharp.__Usual[] { "aaa", "C", 200, 0 }));
			oHandle = (VO.DbServer)XSharp.__Usual.ToObject(Utilities.Functions.CreateGENRPT(aFields));
			if (oHandle == null)
			{
				return false;
			}

			Global.Functions.oInfoOkno.info("Zostavy", "Čakaj - pracujem");

			Global.Functions.G_TLAC_RP2HLAV = "IČO          LV    PCS Kataster Vlastník                                                        VS";
			cParser = Global.Functions.G_TlacVzor + "\\kataster\\KNICO.rpt";

			for (j = 1; j <= XSharp.RT.Functions.Len((XSharp.__Usual)aha); j++)
			{
				cIco = (XSharp.__Float)((XSharp.__Array)aha[(int)j - 1])[0];
				cKrik = XSharp.Core.Functions.AllTrim((string)((XSharp.__Array)aha[(int)j - 1])[1]);
				iLV = (XSharp.__Float)((XSharp.__Array)aLV[(int)j - 1])[0];
				// Rows are ordered by clv, so comparing with the next row's clv finds the last row
				// of each LV group; -1 on the final row closes the last group.
				if (j < XSharp.RT.Functions.Len((XSharp.__Usual)aha))
				{
					iDoKedyPozicia = (XSharp.__Float)((XSharp.__Array)aLV[(int)j])[0];
				}
				else
				{
					iDoKedyPozicia = (XSharp.__Float)(-1);
				}
				iPCS = (int)((XSharp.__Array)aLV[(int)j - 1])[1];
				iKataster = (int)((XSharp.__Array)aKAT[(int)j - 1])[0];
				iCRC = (int)((XSharp.__Array)aKAT[(int)j - 1])[1];

				Global.Functions.oInfoOkno.info("Zostavy", XSharp.RT.Functions.Str(j, 5) + "/" + XSharp.RT.Functions.Str(nCnt, 5));

				cMeno = "";

				// Column widths 11, 5, 3, 8, 60, 6 follow the header set in G_TLAC_RP2HLAV; cMeno
				// is empty, so the last column is 100 spaces.
				cRetBlok = (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(cIco)), 11);

				cRetBlok += "  " + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(iLV)), 5);
				cRetBlok += "  " + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(iPCS)), 3);
				cRetBlok += "  " + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(iKataster)), 8);

				cRetBlok += " " + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(cKrik), 60);

				cRetBlok += "  " + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(iCRC)), 6);
				cRetBlok += "  " + (string)Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(cMeno), 100);

				oHandle.Append();
				oHandle.FIELDPUT(ControlSymbols.AaaSymbol, cRetBlok);

				// Flat detail goes under every owner row, while parcels and buildings below are
				// written once per LV, after its last owner.
				if ((bool)oDCchkStavby.Value)
				{
					DoplnByty(iLV, iPCS, new XSharp.__Usual(oHandle), false, iKataster);
				}

				if (iDoKedyPozicia != iLV)
				{
					if ((bool)oDCchkParc.Value)
					{
						DoplnParcely(iLV, new XSharp.__Usual(oHandle), false, iKataster);
					}

					if ((bool)oDCchkStavby.Value)
					{
						DoplnStavby(iLV, new XSharp.__Usual(oHandle), false, iKataster);
					}
				}
			}
			// A blank line ends the listing.
			cRetBlok = " ";
			oHandle.Append();
			oHandle.FIELDPUT(ControlSymbols.AaaSymbol, cRetBlok);

			// The summary uses nCnt, the number of owner rows, and appends each active filter.
			Global.Functions.G_TLAC_RP2SUCET = "Počet existujúcich:" + XSharp.RT.Functions.Str(nCnt, 5) + "  " + Global.Functions.CCODE;

			if (!XSharp.RT.Functions.Empty(cVlastnik))
			{
				Global.Functions.G_TLAC_RP2SUCET = Global.Functions.G_TLAC_RP2SUCET + " Filter:" + cVlastnik;
			}

			if (!XSharp.RT.Functions.Empty(cLVfilter))
			{
				Global.Functions.G_TLAC_RP2SUCET = Global.Functions.G_TLAC_RP2SUCET + " Filter:" + cLVfilter;
			}

			oHandle.Append();
			oHandle.FIELDPUT(ControlSymbols.AaaSymbol, cRetBlok);
			oHandle.Close();

			Global.Functions.oInfoOkno.Hide();
			// The report layout file built from G_TlacVzor is passed to the shell window, which
			// displays the rows just written.
			XSharp.RT.Functions.Send(new XSharp.__Usual(Global.Functions.oShellOkno), "PrezeranieZostavy", cParser);
		}

		return XSharp.__Usual._NIL;
	}
}
