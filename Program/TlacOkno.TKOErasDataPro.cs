/*
 * Rebuilds the work table dbo.TKOErasDataPro from waste-fee records and exports it to Excel. The
 * method drops and recreates the table, then selects rows that join odpady for the year in G_ROK
 * with evidpopl. For each row it builds a display name, splits the payment and bin addresses into
 * street and number, and derives the two last columns by rules that depend on G_VERSION. Every
 * insert runs and is committed through oShellOkno on its own, so a failed insert returns false but
 * keeps the rows committed before it. The TestOznam notice stays open while rows are processed and
 * is ended before the export.
 */
using System;

using XSharp;

using VO;

public partial class TlacOkno : DataWindow
{
	public virtual __Usual TKOErasDataPro(params __Usual[] x)
	{
		string cTlsqldrop;
		string cSQLU;
		string cSql;
		bool lExec;
		SQLSelect oSelect;
		TestOznam oOznam;
		__Float nsuma;
		__Float p_dan;
		__Float uhrp_dan;
		uint nn;
		// These start at 0. Each version that inserts them reassigns them on every row, so no
		// earlier row's value reaches an insert.
		int pocet_nadob = 0;
		int stolicky = 0;
		int id_ulica_platenia;
		int id_ulica_nadoby;
		string id = "";
		string rrc = "";
		string priezvisko = "";
		string m_meno = "";
		string nazov = "";
		string obec = "";
		string typ_odpad = "";
		string druhnadoby = "";
		string ulica_platenia = "";
		string orient_c_platenia = "";
		string ulica_nadoby = "";
		string orient_c_nadoby = "";
		// These two are set and inserted only for Velrifen, in place of pocet_nadob and stolicky.
		string sdruhnadoby = "";
		string sdruhnadoby1 = "";

		oOznam = new TestOznam();
		oOznam.Show();

		// pridanie tabulky
		cTlsqldrop = "dbo.TKOErasDataPro";
		// The drop's result is not checked, so a first run without an existing table still goes on
		// to the create.
		cSQLU = "drop table " + cTlsqldrop;
		XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "StmtExec", cSQLU, false);
		// The column order here fixes the positional order of the insert values built in the loop.
		// The last two int columns get either the derived counts or, for Velrifen, the parsed bin
		// values.
		cSQLU = "create table " + cTlsqldrop + " (rc_ico char(12),nazov char(100)";
		cSQLU = cSQLU + ",predpis numeric(12,2),platba numeric(12,2)";
		cSQLU = cSQLU + ",obec char(50),AdresaPlatenia char(50),orient_c_platenia char(10),id_ulica_platenia int";
		cSQLU = cSQLU + ",Adresanadoby char(50),orient_c_nadoby char(10),id_ulica_nadoby int";
		cSQLU = cSQLU + ",kategoria char(60),pocetvyvozov int,pocetnadob int";
		cSQLU = cSQLU + ")";
		lExec = (bool)XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "StmtExec", cSQLU);
		if (!lExec)
		{
			XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "Rollback");
			return false;
		}
		else
		{
			XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "Commit");
		}

		// G_THINK changes only the notice text.
		if (Global.Functions.G_THINK)
		{
			oOznam.info("TKO - ErasDataPro", "THINK   Čakaj - pracujem");
		}
		else
		{
			oOznam.info("TKO - ErasDataPro", "Čakaj - pracujem");
		}

		cSql = "select o.rodcis as orodcis,o.rodcis1 as orodcis1,e.prav as eprav,e.priezvisko as epriezvisko,rc,meno,nazov,p_dan,uhrp_dan";
		cSql = cSql + ",e.ulica as ulica_platenia,e.obecp as id_ulica_platenia,o.ulica as ulica_nadoby";
		// The column list depends on G_VERSION and must match the FIELDGET calls in the loop.
		// id_ulica is read only for Velrifen; stolicky only for VelsaRo and Seltelor. Sylanix and
		// Solvitro read pocet instead.
		if (Global.Functions.G_VERSION == "Velrifen")
		{
			cSql = cSql + ",id_ulica";
		}

		cSql = cSql + ",typ_odpad";
		if (Global.Functions.G_VERSION != "Sylanix" && Global.Functions.G_VERSION != "Solvitro")
		{
			cSql = cSql + ",stolicky";
		}
		cSql = cSql + ",pocet,druhnadoby";

		// The year in G_ROK is appended to the table name, and sorting by surname sets the row
		// order of the export.
		cSql = cSql + " from odpady" + Global.Functions.G_ROK + " o,evidpopl e where o.rodcis=e.rodcis";
		cSql = cSql + " order by e.priezvisko";

		oSelect = new SQLSelect(cSql, Global.Functions.oSpojenie1);
		oSelect.Execute();
		if (!(bool)UTILDZN.Functions.ShowSelError_xide(false, false, oSelect))
		{
			oOznam.EndWindow();
			UTILDZN.Functions.OZT("TKOErasDataPro-ShowSelError", cSql);
			return false;
		}

		// EoF and BoF both true means the select returned no rows.
		if ((bool)oSelect.EoF && (bool)oSelect.BoF)
		{
			oOznam.EndWindow();
			UTILDZN.Functions.OZT("TKOErasDataPro-žiaden záznam", cSql);
			oSelect.Close();
			return false;
		}

		nsuma = (__Float)0;

		while (!(bool)oSelect.EoF)
		{
			// If eprav holds ".T.", the name is the surname column alone. Otherwise it is surname,
			// a space, then first name.
			id = (string)oSelect.FIELDGET("eprav");

			rrc = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("rc"));

			priezvisko = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("epriezvisko"));

			m_meno = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("meno"));

			if (id == ".T.")
			{
				nazov = priezvisko;
			}
			else
			{
				nazov = priezvisko + " " + m_meno;
			}

			obec = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("nazov"));

			// These two values become the predpis and platba columns.
			p_dan = (__Float)oSelect.FIELDGET("p_dan");
			uhrp_dan = (__Float)oSelect.FIELDGET("uhrp_dan");

			nsuma = nsuma + (__Float)oSelect.FIELDGET("p_dan");

			ulica_platenia = "";
			ulica_platenia = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("ulica_platenia"));
			// The payment street id comes from the obecp column of evidpopl.
			id_ulica_platenia = (int)oSelect.FIELDGET("id_ulica_platenia");
			// When the address is empty the number is cleared explicitly. Otherwise the value left
			// from the previous row would be written.
			if (!XSharp.RT.Functions.Empty(ulica_platenia))
			{
				TLAC.Functions.aUlica = (__Array)UTILDZN.Functions.RozdelUlicu(ulica_platenia);
				ulica_platenia = (string)TLAC.Functions.aUlica[0];
				orient_c_platenia = (string)TLAC.Functions.aUlica[1];
			}
			else
			{
				orient_c_platenia = "";
			}

			ulica_nadoby = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("ulica_nadoby"));

			// Only Velrifen selects id_ulica; every other version stores 0.
			if (Global.Functions.G_VERSION == "Velrifen")
			{
				id_ulica_nadoby = (int)oSelect.FIELDGET("id_ulica");
			}
			else
			{
				id_ulica_nadoby = 0;
			}

			if (!XSharp.RT.Functions.Empty(ulica_nadoby))
			{
				TLAC.Functions.aUlica = (__Array)UTILDZN.Functions.RozdelUlicu(ulica_nadoby);
				ulica_nadoby = (string)TLAC.Functions.aUlica[0];
				orient_c_nadoby = (string)TLAC.Functions.aUlica[1];
			}
			else
			{
				orient_c_nadoby = "";
			}

			// Categories are matched exactly after trimming. Text that differs in spacing or case
			// falls to the final else and gives 0.
			if (Global.Functions.G_VERSION == "VelsaRo")
			{
				typ_odpad = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("typ_odpad"));
				if (typ_odpad == "FO - trvalý pobyt")
					pocet_nadob = 0;
				else if (typ_odpad == "FO - prechodný pobyt")
					pocet_nadob = 0;
				else if (typ_odpad == "FO - dve nádoby")
					pocet_nadob = 0;
				else if (typ_odpad == "Nebývajúci")
					pocet_nadob = 0;
				else if (typ_odpad == "110 l nádoba")
					pocet_nadob = 26;
				else if (typ_odpad == "120 l nádoba")
					pocet_nadob = 26;
				else if (typ_odpad == "240 l nádoba")
					pocet_nadob = 26;
				else if (typ_odpad == "1100")
					pocet_nadob = 26;
				else if (typ_odpad == "paušál")
					pocet_nadob = 0;
				else
					pocet_nadob = 0;

				stolicky = (int)oSelect.FIELDGET("stolicky");
			}
			else if (Global.Functions.G_VERSION == "Seltelor")
			{
				typ_odpad = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("typ_odpad"));
				// The "110 l,  52 vývozov" literal contains two spaces and must match the stored
				// text exactly.
				if (typ_odpad == "fyz.osoby")
					pocet_nadob = 0;
				else if (typ_odpad == "240 l, 26 vývozov, prenajatá nádoba")
					pocet_nadob = 26;
				else if (typ_odpad == "1100 l, 52 vývozov, vlastná nádoba")
					pocet_nadob = 52;
				else if (typ_odpad == "1100 l, 52 vývozov, prenajatá nádoba")
					pocet_nadob = 52;
				else if (typ_odpad == "110 l,  52 vývozov")
					pocet_nadob = 52;
				else
					pocet_nadob = 0;

				stolicky = (int)oSelect.FIELDGET("stolicky");
			}
			else if (Global.Functions.G_VERSION == "Sylanix")
			{
				// Sylanix and Solvitro do not select stolicky, so the last column is read from
				// pocet instead.
				typ_odpad = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("typ_odpad"));
				if (typ_odpad == "fyz.osoby")
					pocet_nadob = 0;
				else if (typ_odpad == "Množstvový zber 110 l")
					pocet_nadob = 26;
				else if (typ_odpad == "1100 l, 52 vývozov, vlastná nádoba")
					pocet_nadob = 52;
				else if (typ_odpad == "1100 l, 52 vývozov, prenajatá nádoba")
					pocet_nadob = 52;
				else if (typ_odpad == "110 l,  52 vývozov")
					pocet_nadob = 52;
				else
					pocet_nadob = 0;

				stolicky = (int)oSelect.FIELDGET("pocet");
			}
			else if (Global.Functions.G_VERSION == "Velrifen")
			{
				typ_odpad = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("typ_odpad"));
				druhnadoby = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("druhnadoby"));

				// Velrifen keeps druhnadoby as "bins/collections". For example, "2/26" in a Množ
				// category gives 26 collections and 2 bins. Other categories give 0 collections,
				// and text without a slash gives 1 bin.
				if (typ_odpad == "FO - vlastná nádoba")
				{
					sdruhnadoby = "0";
				}
				else if (XSharp.Core.Functions.At("chat", typ_odpad) != 0)
				{
					sdruhnadoby = "0";
				}
				else if (XSharp.Core.Functions.At("Množ", typ_odpad) != 0)
				{
					// Trace with "1,5/52" in a Množ category: At returns 4, SubStr from position 5
					// gives "52", and this becomes the collection count.
					nn = XSharp.Core.Functions.At("/", druhnadoby);
					if (nn != 0)
					{
						// Commas become dots because the value must read as a plain SQL
						// number.
						sdruhnadoby = XSharp.RT.Functions.StrTran(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.SubStr(druhnadoby, nn + 1)), ",", ".");
					}
					else
					{
						sdruhnadoby = "0";
					}
				}
				else
				{
					sdruhnadoby = "0";
				}

				// The bin count is taken from the text before the slash in every category. For
				// "1,5/52", SubStr(1, 3) gives "1,5", which becomes "1.5".
				nn = XSharp.Core.Functions.At("/", druhnadoby);
				if (nn != 0)
				{
					sdruhnadoby1 = XSharp.RT.Functions.StrTran(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.SubStr(druhnadoby, 1, nn - 1)), ",", ".");
				}
				else
				{
					sdruhnadoby1 = "1";
				}
			}
			else if (Global.Functions.G_VERSION == "Solvitro")
			{
				typ_odpad = XSharp.Core.Functions.AllTrim((string)oSelect.FIELDGET("typ_odpad"));
				// A substring match on "Chata" also covers any category that contains it. The 1100
				// l and 240 l options map to 1, 2 or 4 by their monthly frequency.
				if (typ_odpad == "Domácnosť" || XSharp.Core.Functions.At("Chata", typ_odpad) != 0)
					pocet_nadob = 0;
				else if (typ_odpad == "1100 l, 1x mesačne")
					pocet_nadob = 1;
				else if (typ_odpad == "1100 l, 2x mesačne")
					pocet_nadob = 2;
				else if (typ_odpad == "1100 l, 4x mesačne")
					pocet_nadob = 4;
				else if (typ_odpad == "240 l, 1x mesačne")
					pocet_nadob = 1;
				else if (typ_odpad == "240 l, 2x mesačne")
					pocet_nadob = 2;
				else if (typ_odpad == "240 l, 4x mesačne")
					pocet_nadob = 4;
				else
					pocet_nadob = 0;

				stolicky = (int)oSelect.FIELDGET("pocet");
			}
			else
			{
				// An unhandled G_VERSION stops processing at the first row.
				UTILDZN.Functions.OZT("TKOErasDataPro", "Nezapojená verzia " + Global.Functions.G_VERSION);
				return false;
			}

			// SqlText is applied to every text value before it is placed between quotes.
			cSQLU = "insert into " + cTlsqldrop + " values ('" + SqlText(rrc) + "','" + SqlText(nazov) + "'";

			// Str pads to width 12 with two decimals. For 15.5 it gives "       15.50", and
			// AllTrim reduces that to "15.50". Any comma from the number format becomes a dot.
			cSQLU = cSQLU + "," + XSharp.RT.Functions.StrTran(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(p_dan, 12, 2)), ",", ".")
				+ "," + XSharp.RT.Functions.StrTran(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(uhrp_dan, 12, 2)), ",", ".");

			cSQLU = cSQLU + ",'" + SqlText(obec) + "','" + SqlText(ulica_platenia) + "','"
				+ SqlText(orient_c_platenia) + "'," + XSharp.RT.Functions.Str(id_ulica_platenia);

			cSQLU = cSQLU + ",'" + SqlText(ulica_nadoby) + "','"
				+ SqlText(orient_c_nadoby) + "'," + XSharp.RT.Functions.Str(id_ulica_nadoby);

			cSQLU = cSQLU + ",'" + SqlText(typ_odpad) + "'";

			if (Global.Functions.G_VERSION == "Velrifen")
			{
				// The Velrifen values are strings, so they are cast to float in SQL. Text that is
				// not numeric fails the insert, and the run returns false.
				cSQLU = cSQLU + ",cast('" + SqlText(sdruhnadoby) + "' as float)";
				cSQLU = cSQLU + ",cast('" + SqlText(sdruhnadoby1) + "' as float)";
			}
			else
			{
				// Str returns padded text, so AllTrim removes the leading spaces before the number
				// is appended.
				cSQLU = cSQLU + "," + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(pocet_nadob));
				cSQLU = cSQLU + "," + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(stolicky));
			}

			cSQLU = cSQLU + ")";

			lExec = (bool)XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "StmtExec", cSQLU);
			if (!lExec)
			{
				XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "Rollback");
				return false;
			}
			// Committing after every row keeps each insert separate, so a later failure does not
			// undo earlier rows.
			XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "Commit");

			// Skip advances the cursor; without it EoF never becomes true.
			oSelect.Skip();
		}

		oSelect.Close();
		oOznam.EndWindow();
		// The export reads every row of the work table in insertion order as the database returns
		// it. It runs only after all rows were inserted.
		UTILDZN.Functions.SQLExportDoExcel("TKOErasDataPro", "select * from " + cTlsqldrop, true);

		return true;
	}
}
