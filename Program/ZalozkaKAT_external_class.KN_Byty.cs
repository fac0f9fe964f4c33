/*
 * Builds a text report of flats and non-residential premises from cadastral tables and hands it to
 * a report viewer. The on-form filters and radio buttons shape one SQL query, and the caller's
 * first argument is appended to its WHERE clause. The result is read into four parallel arrays of
 * column pairs, and the user confirms the row count. Each row then becomes one fixed-width line in
 * a one-column report table. The method returns false if the query fails, returns nothing, the
 * user declines or the table cannot be created, and NIL once the viewer has been asked to show the
 * report.
 */
using System;
using System.Linq;
using XSharp;

public partial class ZalozkaKAT_external_class
{
	public virtual __Usual KN_Byty(params __Usual[] x)
	{
		int nParams = x == null ? 0 : x.Length;
		// The first argument is concatenated straight into both query variants, so callers must
		// pass a valid SQL fragment that starts with its own connective, or nothing.
		__Usual oMain = nParams < 1 ? __Usual._NIL : x[0];
		VO.DbServer oDbf;
		__Array aStruct = new __Array(new __Usual[0]);
		string aF1 = "";
		string ax = "";
		VO.SQLSelect oAliasTable;
		int nMax;
		__Array aCPP, aVB, aVla;
		__Array aCisloUO = null;
		string cCisloLV = "";
		string cTest = "";
		string ccVlastnik = "";
		string ccLV = "";
		string cX = "";
		VO.TextBox oId;

		if (!XSharp.RT.Functions.Empty(oDCfilterVlastnik.Value))
		{
			cX = XSharp.Core.Functions.AllTrim((string)oDCfilterVlastnik.Value);
			// The owner filter is reduced with BezDiakrit so that it can be matched against the
			// vlabezdiakritiky column with LIKE.
			ccVlastnik = (string)Utilities.Functions.BezDiakrit(cX);
		}
		else
		{
			ccVlastnik = "";
		}
		if (!XSharp.RT.Functions.Empty(oDCfilterLV.Value))
		{
			ccLV = XSharp.Core.Functions.AllTrim((string)oDCfilterLV.Value);
			// Only an all-digit LV number is placed into the query unquoted; anything else becomes
			// "-1", so the filter gives V.clv=-1 rather than injecting the typed text.
			if (!ccLV.All(char.IsDigit))
			{
				ccLV = "-1";
			}
		}
		else
		{
			ccLV = "";
		}
		Global.Functions.oInfoOkno.info("Zostavy", "KN - Byty,Nebyt.priestory.");
		if ((bool)oCCradBytyKNExist.Value || (bool)oCCradNebytyKNExist.Value)
		{
			// The "existing" variant joins owners to the byt table by birth number (crc or crc1),
			// flat number, house number and parcel, and it also returns rodcis.
			ax = "select B.clv,C.pec,B.cib,B.vym,B.pcs,V.ico,V.vla,Y.rodcis ";
			ax += " from " + Global.Functions.G_IKNtext + "BP B," + Global.Functions.G_IKNtext + "VL V," + Global.Functions.G_IKNtext + "cs C,byt Y";
			ax = (string)(ax + (" where B.clv=V.clv and B.pcs=V.pcs and (v.crc>0 or v.crc1>0) " + oMain));
			ax += " and C.clv=V.clv and (V.crc=Y.rodcis or V.crc1=Y.rodcis) ";
			ax += " and Y.rodcis IN (" + Global.Functions.EvidStmt + ")";
			ax += " and ltrim(rtrim(str(B.cib)))=ltrim(rtrim(Y.cisbytu)) and ltrim(rtrim(str(C.pec)))=ltrim(rtrim(Y.supis))";
			ax += " and C.cpa=Y.parcela";
			ax += " and " + XSharp.RT.Functions.StrTran(Kataster06.Functions.KpvStatement, "kpv", "V.kpv");
			ax += " and " + XSharp.RT.Functions.StrTran(Kataster06.Functions.ChangesStatement, "zmena", "B.zmena");
			if (!XSharp.RT.Functions.Empty(ccVlastnik))
			{
				ax += " and vlabezdiakritiky like '%" + ccVlastnik.Replace("'", "''") + "%'";
			}
			if (!XSharp.RT.Functions.Empty(ccLV))
			{
				ax += " and V.clv=" + ccLV;
			}
			ax += " order by V.vla";
		}
		else if ((bool)oCCradBytyKNNOExist.Value || (bool)oCCradNebytyKNNOExist.Value)
		{
			// The "non-existing" variant keeps only owners whose crc and crc1 are both 0, and it
			// has no join to byt, so there is no rodcis column.
			ax = "select B.clv,B.pec,B.cib,B.vym,B.pcs,V.ico,V.vla ";
			ax += " from " + Global.Functions.G_IKNtext + "BP B," + Global.Functions.G_IKNtext + "VL V";
			ax = (string)(ax + ("  where B.clv=V.clv and B.pcs=V.pcs " + oMain));
			ax += " and " + XSharp.RT.Functions.StrTran(Kataster06.Functions.KpvStatement, "kpv", "V.kpv");
			ax += " and " + XSharp.RT.Functions.StrTran(Kataster06.Functions.ChangesStatement, "zmena", "B.zmena");
			if (!XSharp.RT.Functions.Empty(ccVlastnik))
			{
				ax += " and vlabezdiakritiky like '%" + ccVlastnik.Replace("'", "''") + "%'";
			}
			if (!XSharp.RT.Functions.Empty(ccLV))
			{
				ax += " and V.clv=" + ccLV;
			}
			ax += " and V.crc=0 and V.crc1=0";
			ax += " order by V.vla";
		}
		oAliasTable = new VO.SQLSelect(ax, Global.Functions.oSpojenie1);
		oAliasTable.Execute();
		if (!(bool)Utilities.Functions.ShowSelError_xide(false, false, oAliasTable))
		{
			Global.Functions.oInfoOkno.Hide();
			return false;
		}
		else if ((bool)oAliasTable.EoF && (bool)oAliasTable.BoF)
		{
			Global.Functions.oInfoOkno.Hide();
			oAliasTable.Close();
			Utilities.Functions.OZT("Prázdny výber", ax);
			return false;
		}

		Global.Functions.oInfoOkno.info("Zostavy", "KN - Byty,Nebyt.priestory..");
		nMax = (int)oAliasTable.RecCount;

		// Each GetLookupTable call reads nMax rows as pairs of the two named columns. GoTop before
		// the later calls starts each read from the first row again, so index n in all four arrays
		// refers to the same result row.
		aCPP = (__Array)oAliasTable.GetLookupTable(nMax, ControlSymbols.ClvSymbol, ControlSymbols.CibSymbol);
		Global.Functions.oInfoOkno.info("Zostavy", "KN - Byty,Nebyt.priestory....");
		oAliasTable.GoTop();
		aVB = (__Array)oAliasTable.GetLookupTable(nMax, ControlSymbols.VymSymbol, ControlSymbols.PecSymbol);
		Global.Functions.oInfoOkno.info("Zostavy", "KN - Byty,Nebyt.priestory....");
		oAliasTable.GoTop();
		if ((bool)oCCradBytyKNExist.Value || (bool)oCCradNebytyKNExist.Value)
		{
			// In the existing variant each element of aCisloUO is a {pcs, rodcis} pair. In the
			// other variant only pcs is fetched, so element [1] is read only when the existing
			// branch was chosen.
			aCisloUO = (__Array)oAliasTable.GetLookupTable(nMax, ControlSymbols.PcsSymbol, ControlSymbols.RodcisSymbol);
		}
		else if ((bool)oCCradBytyKNNOExist.Value || (bool)oCCradNebytyKNNOExist.Value)
		{
			aCisloUO = (__Array)oAliasTable.GetLookupTable(nMax, ControlSymbols.PcsSymbol);
		}
		Global.Functions.oInfoOkno.info("Zostavy", "KN - Byty,Nebyt.priestory......");
		oAliasTable.GoTop();
		aVla = (__Array)oAliasTable.GetLookupTable(nMax, ControlSymbols.IcoSymbol, ControlSymbols.VlaSymbol);
		oAliasTable.Close();
		Global.Functions.oInfoOkno.info("Zostavy", "KN - Byty,Nebyt.priestory.......");
		oId = new VO.TextBox(this.Owner, "Počet záznamov:" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(nMax)), "Chceš pokračovať?");
		oId.Type = 36;
		// Only a dialog result of 6 lets the report go ahead. Any other answer hides the info
		// window and aborts.
		if ((int)oId.Show() != 6)
		{
			Global.Functions.oInfoOkno.Hide();
			return false;
		}
		// The report table has a single character field aaa with a width of 200, and each report
		// line is stored whole in that field.
		XSharp.RT.Functions.AAdd(aStruct, new __Array(new __Usual[] { "aaa", "C", 200, 0 }));
		oDbf = (VO.DbServer)__Usual.ToObject(Utilities.Functions.CreateGENRPT(aStruct));
		if (oDbf == null)
		{
			return false;
		}
		Global.Functions.oInfoOkno.info("Zostavy", "Čakaj - pracujem");
		if ((bool)oCCradBytyKNExist.Value || (bool)oCCradNebytyKNExist.Value)
		{
			Global.Functions.G_TLAC_RP2HLAV = "LV   Č.bytu   Výmera Súp.č. Por.č.  IČO      Vlastník                                 VS";
		}
		else if ((bool)oCCradBytyKNNOExist.Value || (bool)oCCradNebytyKNNOExist.Value)
		{
			Global.Functions.G_TLAC_RP2HLAV = "LV   Č.bytu   Výmera Súp.č. Por.č.  IČO      Vlastník";
		}
		cTest = Global.Functions.G_TlacVzor + "\\kataster\\KNBYTY.rpt";
		// jj counts from 1 for the progress text, and nRow is the zero-based index into the
		// parallel arrays. For example, with 3 rows the progress shows 1/3 to 3/3 and nRow runs
		// from 0 to 2.
		for (uint jj = 1; jj <= XSharp.RT.Functions.Len(aCPP); jj++)
		{
			int nRow = (int)jj - 1;
			cCisloLV = XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((IIndexer)aCPP[nRow])[0]));
			Global.Functions.oInfoOkno.info("Byty", XSharp.RT.Functions.Str(jj, 5) + "/" + XSharp.RT.Functions.Str(nMax, 5));
			// The column order and the widths given to leftJustify and rightJustify follow the
			// header set in G_TLAC_RP2HLAV: LV 5, flat 5, area 8, house number 5, order number 5,
			// ICO 10 and owner 40, plus rodcis 5 in the existing variant.
			aF1 = (string)Utilities.Functions.leftJustify(cCisloLV, 5);
			aF1 = (string)(aF1 + (" " + Utilities.Functions.rightJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((IIndexer)aCPP[nRow])[1])), 5)));
			aF1 = (string)(aF1 + (" " + Utilities.Functions.rightJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((IIndexer)aVB[nRow])[0])), 8)));
			aF1 = (string)(aF1 + (" " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((IIndexer)aVB[nRow])[1])), 5)));
			aF1 = (string)(aF1 + (" " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((IIndexer)aCisloUO[nRow])[0])), 5)));
			aF1 = (string)(aF1 + (" " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((IIndexer)aVla[nRow])[0])), 10)));
			aF1 = (string)(aF1 + (" " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim((string)((IIndexer)aVla[nRow])[1]), 40)));
			if ((bool)oCCradBytyKNExist.Value || (bool)oCCradNebytyKNExist.Value)
			{
				aF1 = (string)(aF1 + (" " + Utilities.Functions.leftJustify(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(((IIndexer)aCisloUO[nRow])[1])), 5)));
			}
			oDbf.Append();
			oDbf.FIELDPUT(ControlSymbols.AaaSymbol, aF1);
			if ((bool)oDCchkVlastnik.Value)
			{
				// DoplnVlastnik runs after the flat line has been appended and receives the same
				// open table, so whatever it writes follows that line.
				this.DoplnVlastnik(cCisloLV, oDbf);
			}
		}
		// A blank line closes the listing. The summary text goes into a global for the report, and
		// a second blank record follows because aF1 is still " ".
		aF1 = " ";
		oDbf.Append();
		oDbf.FIELDPUT(ControlSymbols.AaaSymbol, aF1);
		if ((bool)oCCradBytyKNExist.Value || (bool)oCCradNebytyKNExist.Value)
		{
			Global.Functions.G_TLAC_RP2SUCET = "Počet existujúcich:";
			// The count shown is nMax, which is the query's record count and not the number of
			// lines written.
			Global.Functions.G_TLAC_RP2SUCET = Global.Functions.G_TLAC_RP2SUCET + XSharp.RT.Functions.Str(nMax, 5) + "    " + Global.Functions.CCODE;
		}
		else
		{
			Global.Functions.G_TLAC_RP2SUCET = "Počet neexistujúcich:";
			Global.Functions.G_TLAC_RP2SUCET = Global.Functions.G_TLAC_RP2SUCET + XSharp.RT.Functions.Str(nMax, 5) + "    KN,EvidPopl";
		}
		oDbf.Append();
		oDbf.FIELDPUT(ControlSymbols.AaaSymbol, aF1);
		oDbf.Close();
		Global.Functions.oInfoOkno.Hide();
		// The table is closed before the viewer is called with the KNBYTY.rpt path.
		XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "PrezeranieZostavy", cTest);
		return __Usual._NIL;
	}
}
