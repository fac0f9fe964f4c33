/*
 * Two export routines each rebuild an address table on the shell window's connection, fill it from
 * a source query and hand it to an Excel export. Each drops the target table, creates it, commits
 * and shows a wait notice. It then runs a select on oSpojenie1 and inserts one row per source
 * record through StmtExec, committing after every insert. The first routine reads evidpopl and
 * splits street text with RozdelUlicu. The second reads eo_ulica for one of three G_VERSION
 * values. Text read from the source goes through EscapeSql before it is spliced into statements.
 */
using System; 
using VO;
using XSharp;
using Global;
using UTILDZN;

public partial class TlacOkno : DataWindow
{
	/// <summary>
	/// Fills dbo.AdresyDapErasDataPro from evidpopl ordered by surname, exports it and returns
	/// true; any failed statement or select, or an empty result, returns false.
	/// </summary>
	public virtual __Usual AdresyDapErasDataPro(params __Usual[] x)
	{
		string query, statement, tableName;
		SQLSelect select;
		TestOznam notice;
		int psc;
		__Array streetParts;
		string addressId, municipalityPart, street, municipality, orientationNumber, orientationSuffix, registryNumber, parcel, cadastralArea;
		dynamic shell = Global.Functions.oShellOkno;

		notice = new TestOznam();
		notice.Show();
		tableName = "dbo.AdresyDapErasDataPro";
		statement = "drop table " + tableName;
		// The drop result is ignored, so a table that does not exist yet does not stop the
		// rebuild.
		shell.StmtExec(statement, false);
		statement = "create table " + tableName + " (adresa_id char(24),obec char(100)";
		statement += ",castobce char(20),ulica char(50),orient_c char(50)";
		statement += ",orient_c_znak char(20),supis_c char(10),psc int";
		statement += ",parcela char(20),ku char(20)";
		statement += ")";
		// A failed create rolls back and returns false before the source is read.
		if (!(bool)shell.StmtExec(statement))
		{
			shell.Rollback();
			return false;
		}
		shell.Commit();
		// G_THINK only adds a prefix to the wait message.
		if (Global.Functions.G_THINK)
		{
			notice.info("Adresy - ErasDataPro", "THINK   Čakaj - pracujem");
		}
		else
		{
			notice.info("Adresy - ErasDataPro", "Čakaj - pracujem");
		}
		query = "select * from evidpopl order by priezvisko";
		select = new SQLSelect(query, Global.Functions.oSpojenie1);
		select.Execute();
		if (!(bool)UTILDZN.Functions.ShowSelError_xide(false, false, select))
		{
			notice.EndWindow();
			UTILDZN.Functions.OZT("AdresyErasDataPro-ShowSelError", query);
			return false;
		}

		// EoF and BoF both true means the select returned no rows, so the routine stops instead of
		// exporting an empty table.
		if ((bool)select.EoF && (bool)select.BoF)
		{
			notice.EndWindow();
			UTILDZN.Functions.OZT("AdresyErasDataPro-žiaden záznam", query);
			select.Close();
			return false;
		}

		while (!(bool)select.EoF)
		{
			addressId = (string)select.FIELDGET("tmst");
			municipality = XSharp.Core.Functions.AllTrim((string)select.FIELDGET("nazov"));

			municipalityPart = "";
			street = XSharp.Core.Functions.AllTrim((string)select.FIELDGET("ulica"));
			// Element 0 of the returned array replaces the street text and element 1 becomes the
			// orientation number.
			streetParts = (__Array)UTILDZN.Functions.RozdelUlicu(street);
			street = (string)streetParts[0];
			orientationNumber = (string)streetParts[1];
			orientationSuffix = "";
			registryNumber = "";
			// psc goes unquoted into an int column; Str pads the number and AllTrim strips it, so
			// 90081 is written as 90081.
			psc = (int)select.FIELDGET("psc");
			parcel = "";
			cadastralArea = "";

			// Only values taken from the source are escaped; the fields fixed to "" are
			// concatenated as they are.
			statement = "insert into " + tableName + " values ('" + EscapeSql(addressId) + "','" + EscapeSql(municipality) + "'";
			statement += ",'" + municipalityPart + "','" + EscapeSql(street) + "'";
			statement += ",'" + EscapeSql(orientationNumber) + "','" + orientationSuffix + "'";
			statement += ",'" + registryNumber + "'";
			statement += "," + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(psc));
			statement += ",'" + parcel + "'";
			statement += ",'" + cadastralArea + "'";
			statement += ")";
			// Each insert is committed on its own, so a failure rolls back only the current
			// statement and returns false; earlier rows stay in the table.
			if (!(bool)shell.StmtExec(statement))
			{
				shell.Rollback();
				return false;
			}
			shell.Commit();
			// Skip moves to the next record; the loop ends only when EoF is reached.
			select.Skip();
		}

		select.Close();
		notice.EndWindow();
		// The export re-reads the whole rebuilt table rather than the source select.
		UTILDZN.Functions.SQLExportDoExcel("AdresyDapErasDataPro", "select * from " + tableName, true);

		return true;
	}

	/// <summary>
	/// Fills dbo.AdresyErasDataPro from eo_ulica in the database named by G_EVIDOBYV; here psc is a
	/// char(5) column, so it is written quoted.
	/// </summary>
	public virtual __Usual AdresyEOErasDataPro(params __Usual[] x)
	{
		string query, statement, tableName;
		SQLSelect select;
		TestOznam notice;
		int orientationNumber, registryNumber;
		string addressId, municipalityPart, street, municipality, orientationSuffix, postalCode, parcel, cadastralArea;
		dynamic shell = Global.Functions.oShellOkno;

		notice = new TestOznam();
		notice.Show();
		tableName = "dbo.AdresyErasDataPro";
		statement = "drop table " + tableName;
		shell.StmtExec(statement, false);
		statement = "create table " + tableName + " (adresa_id char(24),obec char(100)";
		statement += ",castobce char(20),ulica char(50),orient_c char(50)";
		statement += ",orient_c_znak char(20),supis_c char(10),psc char(5)";
		statement += ",parcela char(20),ku char(20)";
		statement += ")";
		if (!(bool)shell.StmtExec(statement))
		{
			shell.Rollback();
			return false;
		}
		shell.Commit();
		if (Global.Functions.G_THINK)
		{
			notice.info("Adresy - ErasDataPro", "THINK   Čakaj - pracujem");
		}
		else
		{
			notice.info("Adresy - ErasDataPro", "Čakaj - pracujem");
		}
		// G_VERSION chooses the municipality filter. Each branch selects distinct rows, drops
		// streets equal to '.', sets the same fixed psc literal and orders by street and both
		// number parts. Any other version is reported and returns false before the select runs.
		if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Seltelor"))
		{
			query = "select distinct OBEC,ULICA,OR_CISLO,OR_CISLO1,SUP_CISLO,'90081' as psc from " + Global.Functions.G_EVIDOBYV + ".dbo.eo_ulica where upper(obec) = 'SELTELOR' AND ulica <> '.' ORDER BY ULICA,OR_CISLO,OR_CISLO1";
		}
		else if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Sylanix"))
		{
			query = "select distinct OBEC,ULICA,OR_CISLO,OR_CISLO1,SUP_CISLO,'90081' as psc from " + Global.Functions.G_EVIDOBYV + ".dbo.eo_ulica where lower(obec) = 'svätý sylanix' AND ulica <> '.' ORDER BY ULICA,OR_CISLO,OR_CISLO1";
		}
		else if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
		{
			query = "select distinct OBEC,ULICA,OR_CISLO,OR_CISLO1,SUP_CISLO,'90081' as psc from " + Global.Functions.G_EVIDOBYV + ".dbo.eo_ulica where lower(obec) = 'velrifen' AND ulica <> '.' ORDER BY ULICA,OR_CISLO,OR_CISLO1";
		}
		else
		{
			UTILDZN.Functions.OZT("AdresyEOErasDataPro", "Nezapojená verzia " + Global.Functions.G_VERSION);
			return false;
		}
		select = new SQLSelect(query, Global.Functions.oSpojenie1);
		select.Execute();
		if (!(bool)UTILDZN.Functions.ShowSelError_xide(false, false, select))
		{
			notice.EndWindow();
			UTILDZN.Functions.OZT("AdresyErasDataPro-ShowSelError", query);
			return false;
		}

		if ((bool)select.EoF && (bool)select.BoF)
		{
			notice.EndWindow();
			UTILDZN.Functions.OZT("AdresyErasDataPro-žiaden záznam", query);
			select.Close();
			return false;
		}

		while (!(bool)select.EoF)
		{
			// eo_ulica gives no address id, so the column is left empty.
			addressId = "";
			municipality = XSharp.Core.Functions.AllTrim((string)select.FIELDGET("obec"));
			municipalityPart = "";
			street = XSharp.Core.Functions.AllTrim((string)select.FIELDGET("ulica"));
			// Both numbers are read as int and stored as trimmed text in char columns, so 12 is
			// written as '12'.
			orientationNumber = (int)select.FIELDGET("or_cislo");
			orientationSuffix = XSharp.Core.Functions.AllTrim((string)select.FIELDGET("or_cislo1"));
			registryNumber = (int)select.FIELDGET("sup_cislo");
			postalCode = (string)select.FIELDGET("psc");
			parcel = "";
			cadastralArea = "";

			statement = "insert into " + tableName + " values ('" + addressId + "','" + EscapeSql(municipality) + "'";
			statement += ",'" + municipalityPart + "','" + EscapeSql(street) + "'";
			statement += ",'" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(orientationNumber)) + "','" + EscapeSql(orientationSuffix) + "'";
			statement += ",'" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(registryNumber)) + "'";
			statement += ",'" + EscapeSql(postalCode) + "'";
			statement += ",'" + parcel + "'";
			statement += ",'" + cadastralArea + "'";
			statement += ")";
			if (!(bool)shell.StmtExec(statement))
			{
				shell.Rollback();
				return false;
			}
			shell.Commit();
			select.Skip();
		}

		select.Close();
		notice.EndWindow();
		UTILDZN.Functions.SQLExportDoExcel("AdresyErasDataPro", "select * from " + tableName, true);

		return true;
	}

	/// <summary>
	/// Doubles each single quote, so O'Neil becomes O''Neil and the literal stays closed. A null
	/// value is returned as null, which C# concatenation turns into an empty string.
	/// </summary>
	private static string EscapeSql(string value)
	{
		return value == null ? value : value.Replace("'", "''");
	}
}
