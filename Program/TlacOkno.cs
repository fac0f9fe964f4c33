/*
 * Produces a payment analysis report for a user-chosen range of instalments (first to fourth).
 * Payments are read sorted by record number and then date. Whenever the record number changes,
 * that record's four instalment amounts, overpayment and due dates are loaded. The overpayment is
 * first applied to the instalments in order. Each payment is then applied in turn and flagged as
 * late, partial or an overpayment. Flagged rows go either into a generated one-column report table
 * or into a text file that is opened through RunWord.
 */
using XSharp;
using VO;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;

public partial class TlacOkno : VO.DataWindow
{
	[XSharp.Internal.ClipperCallingConvention(new string[] { "tlac" })]
	public virtual __Usual Analyza(params __Usual[] args)
	{
		// The first argument is only read at the end, where its truth value chooses which command
		// string is passed to RunWord.
		__Usual uTlac = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		object oDlg;
		string tlac = "";
		string i = "";
		SQLSelect oSqlListBox, oSqlListBox2, oSqlListBox3;
		__Usual pnt = 0;
		int SS;
		__Usual uhr = 0;
		__Usual nacuhr = 0;
		int rod;
		__Date dp;
		__Float spl1 = default, spl2 = default, spl3 = default, spl4 = default;
		__Float i1 = default, i2 = default, i3 = default, i4 = default;
		__Usual preplatok = 0;
		string siu = "";
		string datSpl2 = "";
		string datSpl3 = "";
		string datSpl4 = "";
		string DatVypDok = "";
		string DatPoslani = "";
		string DatumDORU = "";
		DbServer oRP2 = null;
		__Array hsucet = new __Array(new __Usual[0]);
		string je = "";
		bool par_genrpt = Global.Functions.G_PAR_GENRPT;

		// In generated-report mode the single 200-character column table is created before the
		// dialog opens. If creation fails, the method returns false and nothing else runs.
		if (par_genrpt)
		{
			RT.AAdd(hsucet, new __Array(new __Usual[] { "aaa", "C", 200, 0 }));
			oRP2 = (DbServer)__Usual.ToObject(UTILDZN.Functions.CreateGENRPT(hsucet));
			if ((object)oRP2 == null)
			{
				return false;
			}
		}

		oDlg = new DIALOG2(new __Usual((object)this));
		RT.IVarPut(oDlg, "Caption", "Zadaj od splátky po splátku");
		RT.Send(new __Usual(oDlg), "setValue1", "1");
		RT.Send(new __Usual(oDlg), "setValue2", "4");
		RT.Send(new __Usual(oDlg), "show");

		// When the dialog leaves the value _NAVRAT in P_DIALOG1, both dialog values are cleared
		// and the method exits before any query runs.
		if (__Usual.__InexactEquals(RT.IVarGet(oDlg, "P_DIALOG1"), "_NAVRAT"))
		{
			RT.IVarPut(oDlg, "P_DIALOG1", "");
			RT.IVarPut(oDlg, "P_DIALOG2", "");
			return __Usual._NIL;
		}

		tlac += "                     Analýza úhrad" + "\r\n";
		tlac += "                 od splátky " + (string)RT.IVarGet(oDlg, "P_DIALOG1") + " po splátku " + (string)RT.IVarGet(oDlg, "P_DIALOG2") + "\r\n" + "\r\n";
		tlac += " V.S.     Úhrada   1.spl.   2.spl.   3.spl.   4.spl.   Dát.odosl.  Dát.úhr.   Popis" + "\r\n";
		tlac += "==========================================================================================" + "\r\n";
		Global.Functions.oInfoOkno.info("Analýza úhrad", "Čakaj - pracujem");

		// From year 2013 on, and only when G_DANZNEHN is set, payments are filtered by the
		// G_KSUHRADYDZN2013 list. Otherwise they are filtered by a prefix match on the first
		// G_INDKS element.
		if (RT.Val(Global.Functions.G_ROK) >= (__Usual)2013 && Global.Functions.G_DANZNEHN)
		{
			i = "select * from " + Global.Functions.G_DBUHRADY + " where kspopl in " + Global.Functions.G_KSUHRADYDZN2013;
		}
		else
		{
			i = "select * from " + Global.Functions.G_DBUHRADY + " where " + Global.Functions.G_KSPodmienkaIbaKSUhrady + " like '" + (string)Global.Functions.G_INDKS[0] + "%'";
		}

		i = i + " and " + (string)Global.Functions.G_Okruh;
		i = i + " and " + Global.Functions.G_StmtUhrDan;
		i = i + " and rodcis IN  (" + Global.Functions.EvidStmt + ")";
		// Sorting by record number and then by payment date is required. Balances are reloaded
		// only when the record number changes, so each record's payments must be contiguous and in
		// date order to be applied oldest first.
		i = i + " order by rodcis,convert(datetime,datuhr,103)";

		oSqlListBox = new SQLSelect(i, new __Usual((object)Global.Functions.oSpojenie1));
		oSqlListBox.Execute();
		if (!(bool)UTILDZN.Functions.ShowSelError_xide(false, false, new __Usual((object)oSqlListBox)))
		{
			// Only a failure of this main query sends Rollback to the owner; later query failures
			// just return.
			RT.Send(this.Owner, "Rollback");
			return __Usual._NIL;
		}

		// The value -1 makes sure the first payment row triggers a load of instalment data.
		SS = -1;
		while (!(bool)oSqlListBox.EoF)
		{
			// This counter is only shown as progress in the info window.
			pnt = pnt + (__Usual)1;
			Global.Functions.oInfoOkno.info(RT.Str(pnt, 5), "Analýza úhrad");
			uhr = oSqlListBox.FIELDGET(new __Symbol("suma"));
			// The original payment amount is kept because uhr is reduced as it is applied, and the
			// report prints the full amount.
			nacuhr = uhr;
			rod = (int)oSqlListBox.FIELDGET(new __Symbol("rodcis"));
			dp = RT.CToD((string)oSqlListBox.FIELDGET(new __Symbol("datuhr")));
			// This block runs only on the first payment of each record. Later payments of the same
			// record keep using the remaining balances i1..i4 left by earlier ones.
			if (rod != SS)
			{
				i = "select * from splatky where " + Global.Functions.G_RokPodmienka +
					" and rodcis=" + Core.AllTrim(RT.Str(rod));
				i = i + " and " + Global.Functions.G_KSPodmienkaIbaKS + " like '" + (string)Global.Functions.G_INDKS[0] + "%'";
				oSqlListBox2 = new SQLSelect(i, new __Usual((object)Global.Functions.oSpojenie1));
				oSqlListBox2.Execute();
				if (!(bool)UTILDZN.Functions.ShowSelError_xide(false, false, new __Usual((object)oSqlListBox2)))
				{
					return __Usual._NIL;
				}
				// When no instalment row is found, spl1..spl4, the overpayment and the dates are
				// cleared.
				if (!(bool)oSqlListBox2.BoF && !(bool)oSqlListBox2.EoF)
				{
					spl1 = (__Float)oSqlListBox2.FIELDGET(new __Symbol("spl1"));
					spl2 = (__Float)oSqlListBox2.FIELDGET(new __Symbol("spl2"));
					spl3 = (__Float)oSqlListBox2.FIELDGET(new __Symbol("spl3"));
					spl4 = (__Float)oSqlListBox2.FIELDGET(new __Symbol("spl4"));
					preplatok = oSqlListBox2.FIELDGET(new __Symbol("preplatok"));
					datSpl2 = (string)oSqlListBox2.FIELDGET(new __Symbol("datspl2"));
					datSpl3 = (string)oSqlListBox2.FIELDGET(new __Symbol("datspl3"));
					datSpl4 = (string)oSqlListBox2.FIELDGET(new __Symbol("datspl4"));
				}
				else
				{
					spl1 = 0;
					spl2 = 0;
					spl3 = 0;
					spl4 = 0;
					preplatok = 0;
					datSpl2 = "";
					datSpl3 = "";
					datSpl4 = "";
				}
				oSqlListBox2.Close();
				i = "select * from doklady where " + Global.Functions.G_RokPodmienka +
					" and rodcis=" + Core.AllTrim(RT.Str(rod));
				i = i + " and " + Global.Functions.G_KSPodmienkaIbaKS + " like '" + (string)Global.Functions.G_INDKS[0] + "%' and druhdokl like '%výmer%'";
				oSqlListBox3 = new SQLSelect(i, new __Usual((object)Global.Functions.oSpojenie1));
				oSqlListBox3.Execute();
				if (!(bool)UTILDZN.Functions.ShowSelError_xide(false, false, new __Usual((object)oSqlListBox3)))
				{
					return __Usual._NIL;
				}
				if (!(bool)oSqlListBox3.BoF && !(bool)oSqlListBox3.EoF)
				{
					DatVypDok = (string)oSqlListBox3.FIELDGET(new __Symbol("datum"));
					DatPoslani = (string)oSqlListBox3.FIELDGET(new __Symbol("datdor"));
				}
				oSqlListBox3.Close();
				// The first instalment's due date is the delivery date plus G_PocetDni days, or
				// the issue date plus G_PocetDni when no delivery date is present. For example, a
				// delivery date of 1.3. with G_PocetDni of 15 gives 16.3.
				if (RT.Empty(DatPoslani))
				{
					DatumDORU = RT.DToC((__Date)((__Usual)RT.CToD(DatVypDok) + RT.Val(Global.Functions.G_PocetDni)));
				}
				else
				{
					DatumDORU = RT.DToC((__Date)((__Usual)RT.CToD(DatPoslani) + RT.Val(Global.Functions.G_PocetDni)));
				}
				// The balances i1..i4 are working copies, so spl1..spl4 stay as loaded for
				// printing.
				i1 = spl1;
				i2 = spl2;
				i3 = spl3;
				i4 = spl4;
				// The overpayment is applied to each positive balance in instalment order, and any
				// leftover passes to the next instalment. For example, spl1=100, spl2=100 and
				// preplatok=150 leave i1=0, preplatok=50 after the first step, and then i2=50,
				// preplatok=0.
				if (preplatok > (__Usual)0)
				{
					if (i1 > (__Float)0)
					{
						if ((__Float)preplatok <= i1)
						{
							i1 = (__Float)((__Usual)i1 - preplatok);
							preplatok = 0;
						}
						else
						{
							preplatok = preplatok - (__Usual)i1;
							i1 = (__Float)0;
						}
					}
					if (i2 > (__Float)0)
					{
						if ((__Float)preplatok <= i2)
						{
							i2 = (__Float)((__Usual)i2 - preplatok);
							preplatok = 0;
						}
						else
						{
							preplatok = preplatok - (__Usual)i2;
							i2 = (__Float)0;
						}
					}
					if (i3 > (__Float)0)
					{
						if ((__Float)preplatok <= i3)
						{
							i3 = (__Float)((__Usual)i3 - preplatok);
							preplatok = 0;
						}
						else
						{
							preplatok = preplatok - (__Usual)i3;
							i3 = (__Float)0;
						}
					}
					if (i4 > (__Float)0)
					{
						if ((__Float)preplatok <= i4)
						{
							i4 = (__Float)((__Usual)i4 - preplatok);
							preplatok = 0;
						}
						else
						{
							preplatok = preplatok - (__Usual)i4;
							i4 = (__Float)0;
						}
					}
				}
				SS = rod;
			}
			siu = "";
			// The payment is applied to the earliest open balance first. If it covers the balance,
			// the balance is zeroed and the rest moves on; otherwise the balance shrinks and the
			// payment is used up. For example, i2=50, i3=100 and uhr=80 leave i2=0, i3=70, uhr=0.
			if (i1 > (__Float)0)
			{
				if ((__Float)uhr >= i1)
				{
					// A payment is late when its date is after DatumDORU. The late flag for the
					// first instalment is added only when the range starts at 1, but the balance
					// is reduced whatever range was chosen.
					if (!(dp <= RT.CToD(DatumDORU)))
					{
						if (RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG1")) == (__Usual)1)
						{
							siu += "I. splátka po T ";
						}
					}
					uhr = uhr - (__Usual)i1;
					i1 = (__Float)0;
				}
				else
				{
					if (!(dp <= RT.CToD(DatumDORU)))
					{
						if (RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG1")) == (__Usual)1)
						{
							siu += "Č.ú. I. splátky po T ";
						}
					}
					i1 = (__Float)((__Usual)i1 - uhr);
					uhr = 0;
				}
			}
			// Instalments two to four are reached only while some payment remains. Each is checked
			// against its own due date from the splatky row, and is flagged only when the chosen
			// range includes that instalment.
			if (uhr > (__Usual)0 && i2 > (__Float)0)
			{
				if ((__Float)uhr >= i2)
				{
					if (!(dp <= RT.CToD(datSpl2)))
					{
						if (RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG1")) <= (__Usual)2 && RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG2")) >= (__Usual)2)
						{
							siu += "II. splátka po T ";
						}
					}
					uhr = uhr - (__Usual)i2;
					i2 = (__Float)0;
				}
				else
				{
					if (!(dp <= RT.CToD(datSpl2)))
					{
						if (RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG1")) <= (__Usual)2 && RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG2")) >= (__Usual)2)
						{
							siu += "Č.ú. II. splátky po T ";
						}
					}
					i2 = (__Float)((__Usual)i2 - uhr);
					uhr = 0;
				}
			}
			if (uhr > (__Usual)0 && i3 > (__Float)0)
			{
				if ((__Float)uhr >= i3)
				{
					if (!(dp <= RT.CToD(datSpl3)))
					{
						if (RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG1")) <= (__Usual)3 && RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG2")) >= (__Usual)3)
						{
							siu += "III. splátka po T ";
						}
					}
					uhr = uhr - (__Usual)i3;
					i3 = (__Float)0;
				}
				else
				{
					if (!(dp <= RT.CToD(datSpl3)))
					{
						if (RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG1")) <= (__Usual)3 && RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG2")) >= (__Usual)3)
						{
							siu += "Č.ú. III. splátky po T ";
						}
					}
					i3 = (__Float)((__Usual)i3 - uhr);
					uhr = 0;
				}
			}
			if (uhr > (__Usual)0 && i4 > (__Float)0)
			{
				if ((__Float)uhr >= i4)
				{
					if (!(dp <= RT.CToD(datSpl4)))
					{
						if (RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG1")) <= (__Usual)4 && RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG2")) >= (__Usual)4)
						{
							siu += "IV. splátka po T ";
						}
					}
					uhr = uhr - (__Usual)i4;
					i4 = (__Float)0;
				}
				else
				{
					if (!(dp <= RT.CToD(datSpl4)))
					{
						if (RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG1")) <= (__Usual)4 && RT.Val((string)RT.IVarGet(oDlg, "P_DIALOG2")) >= (__Usual)4)
						{
							siu += "Č.ú. IV. splátky po T ";
						}
					}
					i4 = (__Float)((__Usual)i4 - uhr);
					uhr = 0;
				}
			}
			// Any amount left after all four balances are settled marks the payment as an
			// overpayment.
			if (uhr > (__Usual)0)
			{
				siu += "Preplatok ";
			}
			// Only payments that received at least one flag appear in the report; unflagged
			// payments just change the balances.
			if (RT.Len(siu) != 0)
			{
				tlac += RT.Str(oSqlListBox.FIELDGET(new __Symbol("rodcis")), 6) + "|  ";
				tlac += RT.Str(nacuhr, 13, 2) + "|" + RT.Str(spl1, 13, 2);
				tlac += "|" + RT.Str(spl2, 13, 2) + "|" + RT.Str(spl3, 13, 2) + "|" + RT.Str(spl4, 13, 2) + "| " + RT.DToC(dp);
				tlac += "| " + siu;
				tlac += "\r\n";
				if (Global.Functions.G_PAR_GENRPT)
				{
					// The generated-report row adds the issue and delivery dates, plus a day count
					// formed by subtracting the delivery date (or the issue date when none is
					// present) from the payment date and then subtracting 15.
					je = RT.Str(oSqlListBox.FIELDGET(new __Symbol("rodcis")), 6) + "   ";
					je = je + RT.Str(nacuhr, 13, 2) + " " + RT.Str(spl1, 13, 2);
					je = je + " " + RT.Str(spl2, 13, 2) + " " + RT.Str(spl3, 13, 2) + " " + RT.Str(spl4, 13, 2) + "  ";
					je = je + DatVypDok + " " + DatPoslani + " " + RT.DToC(dp);
					je = je + " " + RT.Str(dp - RT.CToD(!RT.Empty(DatPoslani) ? DatPoslani : DatVypDok) - 15, 7, 0);
					je = je + "  " + siu;
					oRP2.Append();
					oRP2.FIELDPUT(new __Symbol("aaa"), je);
				}
			}
			oSqlListBox.Skip();
		}
		oSqlListBox.Close();

		// The table is closed only after the loop, because one row is appended per flagged payment
		// inside it.
		if (Global.Functions.G_PAR_GENRPT)
		{
			oRP2.Close();
		}

		Global.Functions.oInfoOkno.Hide();
		tlac += "$$$";

		if (Global.Functions.G_PAR_GENRPT)
		{
			// In generated-report mode, the header and title go into globals, and the method
			// returns without writing the text file.
			Global.Functions.G_TLAC_RP2HLAV = " V.S.     Úhrada   1.spl.   2.spl.   3.spl.   4.spl.   Dát.odosl. Dát.doruč. Dát.úhr.   Poč.dní Popis";
			Global.Functions.G_TLAC_RP2SUCET = "";
			Global.Functions.G_TLAC_RP2NADPIS = "Analýza úhrad  od splátky " + (string)RT.IVarGet(oDlg, "P_DIALOG1") + " po splátku " + (string)RT.IVarGet(oDlg, "P_DIALOG2");
			Global.Functions.G_TLAC_RP2ORDER = "";
			return __Usual._NIL;
		}
		else
		{
			// The text report is written to neskuhr.txt in G_TEMP_TXT, replacing that file's
			// previous content on every run.
			Core.MemoWrit(Global.Functions.G_TEMP_TXT + "\\neskuhr.txt", tlac);
			if ((bool)uTlac)
			{
				TLAC.Functions.RunWord("write /p ", Global.Functions.G_TEMP_TXT + "\\neskuhr.txt", "write");
			}
			else
			{
				TLAC.Functions.RunWord("write ", Global.Functions.G_TEMP_TXT + "\\neskuhr.txt", "write");
			}
			return __Usual._NIL;
		}
	}
}
