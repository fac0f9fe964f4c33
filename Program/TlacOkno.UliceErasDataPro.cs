/*
 * Rebuilds the one-column table dbo.UliceErasDataPro with the distinct street names of one
 * municipality, then exports the table to Excel. The municipality filter is chosen by G_VERSION.
 * Names are read through a SQLSelect on oSpojenie1 and written one row at a time through
 * oShellOkno's StmtExec, Commit and Rollback. A TestOznam window shows progress while this runs.
 * The method returns false for an unknown version, a query error, an empty result or a failed
 * statement, and true after the export.
 */
using System;
using XSharp;
using VO;
using static Global.Functions;
using static UTILDZN.Functions;

#pragma warning disable 1591

	public partial class TlacOkno : DataWindow
	{
		[XSharp.Internal.ClipperCallingConvention(new string[] { })]
		public virtual __Usual UliceErasDataPro(params __Usual[] x)
		{
			string cStrSql, cStrSqlC, cText, cIst;
			SQLSelect oMSQLQUERY;
			TestOznam oTescOzn;
			dynamic oShell = oShellOkno;

			oTescOzn = new TestOznam();
			oTescOzn.Show();
			cStrSql = "dbo.UliceErasDataPro";
			cStrSqlC = "drop table " + cStrSql;
			// The drop's result is not checked, so the method goes on whether or not the table
			// already existed.
			oShell.StmtExec(cStrSqlC, false);
			cStrSqlC = "create table " + cStrSql + " (ulica char(100)";
			cStrSqlC = cStrSqlC + ")";
			// If the create fails, it rolls back and returns false before any street is read.
			if (!(bool)oShell.StmtExec(cStrSqlC))
			{
				oShell.Rollback();
				return false;
			}

			oShell.Commit();
			if (G_THINK)
			{
				oTescOzn.info("Ulice - ErasDataPro", "THINK   Čakaj - pracujem");
			}
			else
			{
				oTescOzn.info("Ulice - ErasDataPro", "Čakaj - pracujem");
			}

			// Each supported version filters eo_ulica in the G_EVIDOBYV database by its own
			// municipality and skips rows whose street is '.'. Any other version is reported
			// through OZT and returns false.
			if (XSharp.RT.Functions.__StringEquals(G_VERSION, "Seltelor"))
			{
				cText = " select distinct ULICA from " + G_EVIDOBYV + ".dbo.eo_ulica where Upper(obec) = 'SELTELOR' AND ulica <> '.' ORDER BY ULICA";
			}
			else if (XSharp.RT.Functions.__StringEquals(G_VERSION, "Sylanix"))
			{
				cText = " select distinct ULICA from " + G_EVIDOBYV + ".dbo.eo_ulica where lower(obec) = 'svätý sylanix' AND ulica <> '.' ORDER BY ULICA";
			}
			else if (XSharp.RT.Functions.__StringEquals(G_VERSION, "Velrifen"))
			{
				cText = " select distinct ULICA from " + G_EVIDOBYV + ".dbo.eo_ulica where lower(obec) = 'velrifen' AND ulica <> '.' ORDER BY ULICA";
			}
			else
			{
				OZT("UliceErasDataPro", "Nezapojená verzia " + G_VERSION);
				return false;
			}

			oMSQLQUERY = new SQLSelect(cText, oSpojenie1);
			oMSQLQUERY.Execute();
			if (!(bool)ShowSelError_xide(false, false, oMSQLQUERY))
			{
				oTescOzn.EndWindow();
				OZT("UliceErasDataPro-ShowSelError", cText);
				return false;
			}

			// EoF and BoF both true means the select returned no rows.
			if ((bool)oMSQLQUERY.EoF && (bool)oMSQLQUERY.BoF)
			{
				oTescOzn.EndWindow();
				OZT("UliceErasDataPro-žiaden záznam", cText);
				oMSQLQUERY.Close();
				return false;
			}

			while (!(bool)oMSQLQUERY.EoF)
			{
				cIst = XSharp.Core.Functions.AllTrim((string)oMSQLQUERY.FIELDGET("ulica"));
				// A null name becomes empty, and single quotes are doubled, so ab'c is written as
				// 'ab''c'.
				cStrSqlC = "insert into " + cStrSql + " values ('" + (cIst ?? "").Replace("'", "''") + "'";
				cStrSqlC = cStrSqlC + ")";
				if (!(bool)oShell.StmtExec(cStrSqlC))
				{
					oShell.Rollback();
					return false;
				}
				// Each row is committed on its own, so a later failed insert rolls back only its
				// own row.
				oShell.Commit();
				oMSQLQUERY.Skip();
			}
			oMSQLQUERY.Close();

			oTescOzn.EndWindow();
			cText = "select ulica from " + cStrSql;
			SQLExportDoExcel("UliceErasDataPro", cText, true);
			return true;
		}
	}
