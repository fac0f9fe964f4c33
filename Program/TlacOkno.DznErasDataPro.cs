/*
 * Rebuilds the table dbo.DznErasDataPro from property tax data and hands it to
 * UtilDZN.SQLExportDoExcel. It drops and recreates the table, then runs one select per subject
 * kind ("byt", "stavby", "pozemky") that joins that kind's table with evidpopl. For each row it
 * sums charged and paid amounts from splatky, splits the street strings, and inserts one row,
 * committing each insert on its own. A notice window stays open while it works and is closed
 * before the select-error, empty-result and export paths. The Velrifen value of G_VERSION adds two
 * id columns, and the create, select and insert each test it the same way.
 */
using System;
using VO;
using XSharp;
using Core = XSharp.Core.Functions;
using Functions = XSharp.RT.Functions;
using UtilDZN = UTILDZN.Functions;

public partial class TlacOkno : DataWindow
{
	/// <summary>
	/// Returns true once the export has been started, or false when creating the table, a select,
	/// an empty result or an insert fails.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual __Usual DznErasDataPro(params __Usual[] args)
	{
		__Float area = default(__Float);
		int streetId = default(int);
		string selectSql = "";
		string sql = "";
		string tableName = "";
		SQLSelect select;
		int personId;
		string orientationNumber = "";
		string legalEntity = "";
		__Float charged;
		__Float paid;
		__Float tax;
		TestOznam notice;
		int reductionPercent;
		int paymentStreetId;
		string surname = "";
		string firstName = "";
		string street = "";
		string category = "";
		string idNumber = "";
		string subject = "";
		string town = "";
		string name = "";
		string cadastralArea = "";
		string parcel = "";
		string registryNumber = "";
		string ownershipSheet = "";
		string relation = "";
		string owner = "";
		string manager = "";
		string paymentStreet = "";
		string paymentOrientationNumber = "";
		notice = new TestOznam();
		notice.Show();
		tableName = "dbo.DznErasDataPro";
		// The drop's result is not checked, so a run where the table does not exist yet still goes
		// on to create it.
		sql = "drop table " + tableName;
		Functions.Send(Global.Functions.oShellOkno, "StmtExec", sql, false);
		sql = "create table " + tableName + " (VS int,rc_ico char(12),nazov char(100)";
		sql = sql + ",obec char(50),AdresaPlatenia char(50),orient_c_platenia char(10)";
		__Array parts;
		__Array subjects;
		int index;
		// The two id columns exist only in the Velrifen schema; the insert below adds the two id
		// values under the same test, so column order and value order must stay in step.
		if (Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
		{
			sql = sql + ",id_ulica_platenia int";
		}
		sql = sql + ",Ulica char(70)";
		if (Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
		{
			sql = sql + ",id_ulica int";
		}
		sql = sql + ",supcis char(20),orient_c char(20)";
		sql = sql + ",predpis numeric(12,2),platba numeric(12,2),predmet char(50),dan numeric(12,2)";
		sql = sql + ", pravnyvztah char(10),percznizenie int";
		sql = sql + ",vymera numeric(12,2),ku char(20),parcela char(9)";
		sql = sql + ",lv char(10),kategoria char(50)";
		sql = sql + ")";
		// A failed create is rolled back and ends the method with false before any data is read.
		if (!(bool)Functions.Send(Global.Functions.oShellOkno, "StmtExec", sql))
		{
			Functions.Send(Global.Functions.oShellOkno, "Rollback");
			return false;
		}
		Functions.Send(Global.Functions.oShellOkno, "Commit");
		if (Global.Functions.G_THINK)
		{
			notice.info("Dzn - ErasDataPro", "THINK   Čakaj - pracujem");
		}
		else
		{
			notice.info("Dzn - ErasDataPro", "Čakaj - pracujem");
		}
		// Each subject name is both the value written to predmet and the prefix of the table that
		// is read, followed by the G_ROK value. The index is 1-based, so elements are read at
		// index - 1.
		subjects = new __Array(new __Usual[3] { "byt", "stavby", "pozemky" });
		index = 1;
		while (index <= Functions.Len(subjects))
		{
			selectSql = "select d.rodcis as drodcis,d.pov_rodcis as dpov_rodcis,d.p_dan as dp_dan,d.cisku as dcisku,d.parcela as dparcela,d.lv as dlv";
			selectSql = selectSql + ",d.druh as ddruh,d.perc_znizenie as dperc_znizenie,d.vlastnik as dvlastnik, d.spravca as dspravca";
			// The area column differs per subject: r17a for "byt", r15 for "stavby" and r13 for
			// "pozemky". Only the first two also select street and supis, and the row loop reads
			// fields under the same tests.
			if (__Usual.__InexactEquals(subjects[index - 1], "byt"))
			{
				selectSql += ",d.ulica as dulica, r17a,d.supis as dsupis";
				if (Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
				{
					selectSql += ",d.id_ulica as did_ulica";
				}
			}
			else
			{
				if (__Usual.__InexactEquals(subjects[index - 1], "stavby"))
				{
					selectSql += ",d.ulica as dulica, r15,d.supis as dsupis";
					if (Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
					{
						selectSql += ",d.id_ulica as did_ulica";
					}
				}
				else
				{
					if (__Usual.__InexactEquals(subjects[index - 1], "pozemky"))
					{
						selectSql += ",r13";
					}
				}
			}
			selectSql += ",e.prav as eprav,e.priezvisko as epriezvisko,rc,e.meno as emeno,e.nazov as eobec";
			selectSql += ",e.ulica as ulica_platenia";
			if (Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
			{
				selectSql += ",e.obecp as id_ulica_platenia";
			}
			// Only rows with a matching evidpopl.rodcis and a positive rodcis are read, and the
			// ordering keeps each person's rows together.
			selectSql = selectSql + (" from " + (string)subjects[index - 1] + Global.Functions.G_ROK + "  d, evidpopl e where d.rodcis=e.rodcis");
			selectSql += " and d.rodcis>0";
			selectSql += " order by d.rodcis,d.pov_rodcis";
			select = new SQLSelect(selectSql, Global.Functions.oSpojenie1); select.Execute();
			if (!(bool)UtilDZN.ShowSelError_xide(false, false, select))
			{
				notice.EndWindow();
				UtilDZN.OZT("DznErasDataPro-ShowSelError", selectSql);
				return false;
			}
			// EoF and BoF both true means no rows. That ends the whole method with false, although
			// rows already inserted for earlier subjects stay committed.
			if ((bool)select.EoF && (bool)select.BoF)
			{
				notice.EndWindow();
				UtilDZN.OZT("Dzn;ErasDataPro-žiaden záznam", selectSql);
				select.Close();
				return false;
			}
			while (!(bool)select.EoF)
			{
				personId = (int)select.FIELDGET(new __Symbol("drodcis"));
				legalEntity = Core.AllTrim((string)select.FIELDGET(new __Symbol("eprav")));
				idNumber = Core.AllTrim((string)select.FIELDGET(new __Symbol("rc")));
				surname = Core.AllTrim((string)select.FIELDGET(new __Symbol("epriezvisko")));
				firstName = Core.AllTrim((string)select.FIELDGET(new __Symbol("emeno")));
				// The eprav field is compared as text. ".T." marks a legal entity, whose name is
				// the surname field alone; otherwise surname and first name are joined with a
				// space.
				if (Functions.__StringEquals(legalEntity, ".T."))
				{
					name = surname;
				}
				else
				{
					name = surname + " " + firstName;
				}
				// Both sums use the same splatky filter for this rodcis and year. A person with
				// several property rows therefore gets the same charged and paid totals on each
				// inserted row.
				charged = (__Float)UtilDZN.SelectValueNumeric("splatky", "sum(suma) as predpis", "a_rok='" + Global.Functions.G_ROK + "' and rodcis=" + Core.AllTrim(Functions.Str(personId)) + " and ks='02' and (pov_rodcis=1 or (pov_rodcis>=5 and sumaBSP<>0))");
				paid = (__Float)UtilDZN.SelectValueNumeric("splatky", "sum(uhrady) as platba", "a_rok='" + Global.Functions.G_ROK + "' and rodcis=" + Core.AllTrim(Functions.Str(personId)) + " and ks='02' and (pov_rodcis=1 or (pov_rodcis>=5 and sumaBSP<>0))");
				subject = (string)subjects[index - 1];
				tax = (__Float)select.FIELDGET(new __Symbol("dp_dan"));
				cadastralArea = Core.AllTrim((string)select.FIELDGET(new __Symbol("dcisku")));
				parcel = Core.AllTrim(Functions.Str(select.FIELDGET(new __Symbol("dparcela"))));
				ownershipSheet = Core.AllTrim(Functions.Str(select.FIELDGET(new __Symbol("dlv"))));
				category = Core.AllTrim((string)select.FIELDGET(new __Symbol("ddruh")));
				reductionPercent = (int)select.FIELDGET(new __Symbol("dperc_znizenie"));
				owner = (string)select.FIELDGET(new __Symbol("dvlastnik"));
				manager = (string)select.FIELDGET(new __Symbol("dspravca"));
				// This is cleared on every row so that an orientation number split from an earlier
				// row's street never carries into a row whose street is empty.
				orientationNumber = "";
				if (__Usual.__InexactEquals(subjects[index - 1], "byt"))
				{
					area = (__Float)select.FIELDGET(new __Symbol("r17a"));
					street = Core.AllTrim((string)select.FIELDGET(new __Symbol("dulica")));
					// Only Velrifen reads the street id; elsewhere streetId keeps its default 0
					// and is never written.
					if (Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
					{
						streetId = (int)select.FIELDGET(new __Symbol("did_ulica"));
					}
					registryNumber = Core.AllTrim((string)select.FIELDGET(new __Symbol("dsupis")));
				}
				else
				{
					if (__Usual.__InexactEquals(subjects[index - 1], "stavby"))
					{
						area = (__Float)select.FIELDGET(new __Symbol("r15"));
						street = Core.AllTrim((string)select.FIELDGET(new __Symbol("dulica")));
						if (Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
						{
							streetId = (int)select.FIELDGET(new __Symbol("did_ulica"));
						}
						registryNumber = Core.AllTrim((string)select.FIELDGET(new __Symbol("dsupis")));
					}
					else
					{
						if (__Usual.__InexactEquals(subjects[index - 1], "pozemky"))
						{
							// Land rows have no address, so the address fields are blanked here
							// instead of keeping the values of a previous "byt" or "stavby" row.
							area = (__Float)select.FIELDGET(new __Symbol("r13"));
							street = "";
							streetId = 0;
							orientationNumber = "";
							registryNumber = "";
						}
					}
				}
				if (Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
				{
					paymentStreetId = (int)select.FIELDGET(new __Symbol("id_ulica_platenia"));
				}
				else
				{
					paymentStreetId = 0;
				}
				// The first element returned by RozdelUlicu replaces the street and the second
				// becomes the orientation number. It runs only for non-empty text.
				if (!Functions.Empty(street))
				{
					parts = (__Array)UtilDZN.RozdelUlicu(street);
					street = (string)parts[0];
					orientationNumber = (string)parts[1];
				}
				paymentStreet = Core.AllTrim((string)select.FIELDGET(new __Symbol("ulica_platenia")));
				town = Core.AllTrim((string)select.FIELDGET(new __Symbol("eobec")));
				paymentOrientationNumber = "";
				if (!Functions.Empty(paymentStreet))
				{
					parts = (__Array)UtilDZN.RozdelUlicu(paymentStreet);
					paymentStreet = (string)parts[0];
					paymentOrientationNumber = (string)parts[1];
				}
				// Owner takes precedence over manager when both flags are ".T."; if neither is
				// set, the relation is empty.
				if (Functions.__StringEquals(owner, ".T."))
				{
					relation = "vlastník";
				}
				else
				{
					if (Functions.__StringEquals(manager, ".T."))
					{
						relation = "správca";
					}
					else
					{
						relation = "";
					}
				}
				// Values are written by position in the column order of the create statement, so
				// any column change needs the same change here.
				sql = "insert into " + tableName + " values (" + Core.AllTrim(Functions.Str(personId));
				sql = sql + ",'" + SqlText(idNumber) + "'";
				sql = sql + ",'" + SqlText(name) + "'";
				sql = sql + ",'" + SqlText(town) + "','" + SqlText(paymentStreet) + "','" + SqlText(paymentOrientationNumber) + "'";
				if (Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
				{
					sql = sql + "," + Core.AllTrim(Functions.Str(paymentStreetId));
				}
				sql = sql + ",'" + SqlText(street) + "'";
				if (Functions.__StringEquals(Global.Functions.G_VERSION, "Velrifen"))
				{
					sql = sql + "," + Core.AllTrim(Functions.Str(streetId));
				}
				sql = sql + ",'" + SqlText(registryNumber) + "','" + SqlText(orientationNumber) + "'";
				// Amounts get two decimals, and any comma is turned into a dot so the literal
				// parses as a number; for example, 1234,50 becomes 1234.50.
				sql = sql + "," + Functions.StrTran(Core.AllTrim(Functions.Str(charged, 12, 2)), ",", ".");
				sql = sql + "," + Functions.StrTran(Core.AllTrim(Functions.Str(paid, 12, 2)), ",", ".");
				sql = sql + ",'" + SqlText(subject) + "',";
				sql = sql + Functions.StrTran(Core.AllTrim(Functions.Str(tax, 12, 2)), ",", ".");
				sql = sql + ",'" + SqlText(relation) + "'";
				sql = sql + "," + Core.AllTrim(Functions.Str(reductionPercent));
				sql = sql + "," + Functions.StrTran(Core.AllTrim(Functions.Str(area, 12, 2)), ",", ".");
				sql = sql + ",'" + SqlText(cadastralArea) + "','" + SqlText(parcel) + "'";
				sql = sql + ",'" + SqlText(ownershipSheet) + "'";
				sql = sql + ",'" + SqlText(category) + "'";
				sql += ")";
				// A failed insert is rolled back and stops the method with false, while rows
				// committed earlier stay in the table.
				if (!(bool)Functions.Send(Global.Functions.oShellOkno, "StmtExec", sql))
				{
					Functions.Send(Global.Functions.oShellOkno, "Rollback");
					return false;
				}
				Functions.Send(Global.Functions.oShellOkno, "Commit");
				select.Skip();
			}
			select.Close();
			index = index + 1;
		}
		notice.EndWindow();
		// The export runs only after all three subjects have finished, sorted by name, then VS,
		// then subject.
		UtilDZN.SQLExportDoExcel("DznErasDataPro", "select * from " + tableName + " order by nazov,VS,predmet", true);
		return true;
	}

	/// <summary>
	/// Escapes text for a single-quoted SQL literal by doubling each apostrophe, so a'b becomes
	/// a''b; null yields an empty string.
	/// </summary>
	private static string SqlText(string value)
	{
		return value == null ? "" : value.Replace("'", "''");
	}
}
