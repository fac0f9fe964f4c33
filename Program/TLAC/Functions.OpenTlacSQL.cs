/*
 * Builds SQL for the print library and helps with printing and payment codes, using the shared
 * connection oSpojenie1, the shell window oShellOkno and many G_ globals. VjazdZostavaStmt turns a
 * value and a kind string into a quoted SQL fragment. QRCode_PayBySquare fills in missing bank
 * details from CisBanUcet, then asks a COM generator for a payment string. OpenTlacSQL selects
 * rows from tlaclib or tlaclib1, filters them by the caption's bracketed format and by global
 * settings, and shows them in a TlacOkno window. PrezeranieZostavy passes its arguments on to
 * PrintReport.
 */
using XSharp;
using VO;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static Global.Functions;
using static UTILDZN.Functions;

namespace TLAC
{
	public static partial class Functions
	{
		/// <summary>
		/// Returns a fragment that begins with a comma and a quoted value. If ldruh has one of the
		/// listed markers, those prefixes are removed and the rest is added after vdobe. For
		/// example, vdobe "A" with ldruh "i1/B" gives ",'A B'", and vdobe "A" with ldruh "x" gives
		/// ",'A'".
		/// </summary>
		public static __Usual VjazdZostavaStmt(params __Usual[] args)
		{
			int count = args != null ? args.Length : 0;
			__Usual vdobe = count >= 1 ? args[0] : __Usual._NIL;
			__Usual ldruh = count >= 2 ? args[1] : __Usual._NIL;

			string cT = "";
			if (At("i2/", (string)ldruh) > 0 ||
			    At("i1/", (string)ldruh) > 0 ||
			    At("i/", (string)ldruh) > 0 ||
			    At("j/du", (string)ldruh) > 0 ||
			    At("j1/", (string)ldruh) > 0 ||
			    At("g/vl", (string)ldruh) > 0 ||
			    At("g2/", (string)ldruh) > 0 ||
			    At("c/FO", (string)ldruh) > 0 ||
			    At("c1/", (string)ldruh) != 0)
			{
				ldruh = StrTran(ldruh, "i/", "");
				ldruh = StrTran(ldruh, "i1/", "");
				ldruh = StrTran(ldruh, "i2/M/", "");
				ldruh = StrTran(ldruh, "j/", "");
				ldruh = StrTran(ldruh, "j1/", "");
				ldruh = StrTran(ldruh, "g/", "");
				ldruh = StrTran(ldruh, "g2/", "");
				ldruh = StrTran(ldruh, "c/", "");
				ldruh = StrTran(ldruh, "c1/", "");
				cT = ",'" + (string)vdobe + " " + (string)ldruh + "'";
			}
			else
			{
				cT = ",'" + (string)vdobe + "'";
			}
			return cT;
		}

		public static __Usual QRCode_PayBySquare(params __Usual[] args)
		{
			int count = args != null ? args.Length : 0;
			__Usual pIBAN = count >= 1 ? args[0] : __Usual._NIL;
			__Usual pSWIFT = count >= 2 ? args[1] : __Usual._NIL;
			__Usual pVS = count >= 3 ? args[2] : __Usual._NIL;
			__Usual pKONSYM = count >= 4 ? args[3] : __Usual._NIL;
			__Usual pSuma = count >= 5 ? args[4] : __Usual._NIL;

			__Usual oGenerator;
			string cSql;
			SQLSelect oSelect;
			object cPayment;

			cSql = "";

			oGenerator = Send(GOLEAutoObjectFenrevia, "CreateObject", "vs2012lib.PayBySquare.Generator");

			// If any one of IBAN, SWIFT or constant symbol is empty, all three are replaced from a
			// CisBanUcet row. That row must match G_KSYMBOL and either have no Rozdel or the
			// current one, and it must be valid for the whole of year G_ROK (style 103 reads
			// dd.mm.yyyy).
			if (Empty(pIBAN) || Empty(pSWIFT) || Empty(pKONSYM))
			{
				cSql = "select top 1 *  from CisBanUcet where KS='" + EscapeSqlLiteral(G_KSYMBOL) + "' and (Rozdel is null or Rozdel=" + AllTrim(Str(G_ROZDEL)) + ")";
				cSql += " and convert(datetime,DatPlatOd,103)<=convert(datetime,'01.01." + EscapeSqlLiteral(G_ROK) + "',103)";
				cSql += " and (DatPlatDo = '' or convert(datetime,DatPlatDo,103)>=convert(datetime,'31.12." + EscapeSqlLiteral(G_ROK) + "',103))";
				// top 1 takes the first row in this order: an empty DatPlatDo sorts first, so
				// open-ended accounts win, and a row with a Rozdel comes before one with a null
				// Rozdel.
				cSql += " order by DatPlatDo, Rozdel DESC";

				oSelect = new SQLSelect(cSql, oSpojenie1);
				oSelect.Execute();
				if (!(bool)ShowSelError_xide(false, false, oSelect))
				{
					OZT("Chyba QRCode_PayBySquare ", "Číselník CisBanUcet neexistuje");
					return "";
				}
				// When BoF and EoF are both true, no account matched.
				if ((bool)oSelect.BoF && (bool)oSelect.EoF)
				{
					oSelect.Close();
					OZT("Chyba QRCode_PayBySquare - CISBANUCET", "Hodnota sa nenašla\r\n\r\n" + cSql);
					return "";
				}
				pIBAN = AllTrim((string)oSelect.FIELDGET((__Usual)e._iban));
				pSWIFT = AllTrim((string)oSelect.FIELDGET((__Usual)e._bic));
				pKONSYM = AllTrim((string)oSelect.FIELDGET((__Usual)e._konsym));
			}

			debugwrite(__Usual._NIL, "DEBUG_TLAČ", "QRCode_PayBySquare", "VykonajPro", "IBAN=" + StrTran(pIBAN, " ", "") + " BIC=" + (string)pSWIFT + " VS=" + (string)pVS + " Suma=" + Str(pSuma, 12, 2));
			cPayment = __Usual.ToObject(Send(oGenerator, "Generate", pIBAN, pSWIFT, pVS, pKONSYM, "", pSuma, "", "", ""));
			// Error code 101 is allowed, so Result_String is still returned. Any other nonzero
			// code shows ErrorMessage and returns "".
			if (IVarGet(cPayment, "errorCode") != 0)
			{
				if (IVarGet(cPayment, "errorCode") != 101)
				{
					OZT("Chyba", IVarGet(cPayment, "ErrorMessage"));
					return "";
				}
			}
			return IVarGet(cPayment, "Result_String");
		}

		/// <summary>
		/// With a caption, it shows the reports for one format in selection mode. Without one, it
		/// shows the whole library ordered by format and description, and sets G_TLACKNIZNICA.
		/// </summary>
		public static __Usual OpenTlacSQL(params __Usual[] args)
		{
			int count = args != null ? args.Length : 0;
			__Usual caption = count >= 1 ? args[0] : __Usual._NIL;
			__Usual pointer = count >= 2 ? args[1] : __Usual._NIL;
			__Usual ViewBrowse = count >= 3 ? args[2] : __Usual._NIL;
			__Usual TimeStamp = count >= 4 ? args[3] : __Usual._NIL;

			SQLSelect oG;
			string cSql;
			int nU;
			uint nPoz1, nPoz2;
			object oTlacOkno;

			debugwrite(__Usual._NIL, "DEBUG_TLAČ", "OpenTlacSQL");

			if (IsNil(TimeStamp))
			{
				TimeStamp = "";
			}
			if (IsNil(ViewBrowse))
			{
				ViewBrowse = true;
			}
			if (G_Tlaclib1)
			{
				cSql = "select * from tlaclib1 ";
			}
			else
			{
				cSql = "select * from tlaclib ";
			}
			if (!IsNil(caption))
			{
				// Keeps rows where t_ks is empty or contains any code in G_INDKS, plus the
				// "(Rozdel)" marker or 'POP'.
				cSql += " where (len(t_ks)=0 or ";
				for (nU = 1; nU <= Len(G_INDKS); nU++)
				{
					cSql += " ltrim(t_ks) like '%" + EscapeSqlLiteral((string)G_INDKS[nU - 1]) + "%'";
					if (nU < Len(G_INDKS))
					{
						cSql += " or ";
					}
				}
				if (G_DANZNEHN)
				{
					cSql += " or ltrim(t_ks) like '%(" + AllTrim(Str(G_ROZDEL)) + ")%'";
				}
				else
				{
					cSql += " or LTrim(t_ks)='POP'";
				}
				cSql += ")";
				cSql += " and (t_kod is NULL or len(t_kod)=0 or t_kod='" + EscapeSqlLiteral(SQL_KOD) + "'";
				cSql += " or t_kod='" + EscapeSqlLiteral(SQL_KOD_LOGIN) + "'";
				cSql += ")";
				// Hides every tmst that has a row whose t_popis1 has this code in parentheses.
				cSql += " and tmst not in (select tmst from " + (G_Tlaclib1 ? "tlaclib1" : "tlaclib") + " where LTrim(t_popis1) like '%(" + EscapeSqlLiteral(SQL_KOD) + ")%')";
				cSql += " and (len(T_ROK)=0 or T_ROK='" + EscapeSqlLiteral(G_ROK) + "')";
				if (__StringEquals(G_VERSION, "Staré Mesto") && __StringEquals(Left((string)G_FORMAT_BEZ_ROK[0], 5), "VJAZD"))
				{
					if (!Empty(GVjazdZrusenie))
					{
						if (__StringEquals(Lower(CCODE), GVjazdZrusenie))
						{
							cSql += " and t_format='vjazd' and t_vzor like '%Zrusenie%'";
						}
					}
				}
				// The format name is the text between the first "[" and "]". For example, "Tlač
				// [FAKT]" gives nPoz1=6 and nPoz2=11, so SubStr(…,7,4) is "FAKT". Rows with the
				// format 'Automatická zostava' are always included.
				nPoz1 = At("[", (string)caption);
				nPoz2 = At("]", (string)caption);
				cSql += " and (t_format='";
				cSql += EscapeSqlLiteral(SubStr(caption, nPoz1 + 1, nPoz2 - nPoz1 - 1)) + "'";
				cSql += " or t_format='Automatická zostava')";
				// Sorts by the date at the start of tmst and then by the 12 characters from
				// position 13, so entries with the same description stay in stamp order.
				cSql += " order by t_popis,convert(datetime,tmst,103),substring(tmst,13,12)";
			}
			else
			{
				if (G_Tlaclib1)
				{
					cSql = "select * from tlaclib1 ";
				}
				else
				{
					cSql = "select * from tlaclib ";
				}
				cSql += " order by t_format,t_popis";
			}
			oG = new SQLSelect(cSql, oSpojenie1);
			Send(oG, "Execute");
			// If the query fails, the shell rolls back and no window is opened.
			if (!(bool)ShowSelError_xide(false, false, oG))
			{
				Send(oShellOkno, "Rollback");
				return __Usual._NIL;
			}
			if (!IsNil(caption))
			{
				G_TLACKNIZNICA = false;
				// In selection mode the window gets pointer rather than the select, and its add,
				// delete and edit menu items are disabled.
				oTlacOkno = new TlacOkno(oShellOkno, __Usual._NIL, __Usual._NIL, pointer);
				Send(IVarGet(oTlacOkno, "Menu"), "DisableItem", IDM_KNIZNICAMENU_Rôzne_Nová_veta_ID);
				Send(IVarGet(oTlacOkno, "Menu"), "DisableItem", IDM_KNIZNICAMENU_Rôzne_Vymaž_vetu_ID);
				Send(IVarGet(oTlacOkno, "Menu"), "DisableItem", IDM_KNIZNICAMENU_Oprava_ID);
				if ((bool)IVarGet(oTlacOkno, "P_T_POCET_KOPII"))
				{
					// The copy count comes from t_pocetkopii of the current row; if that value is
					// NIL, "" is used instead.
					Send(oTlacOkno, "NastavPocetKopii", !IsNil(Send(oG, "FIELDGET", (__Usual)e._t_pocetkopii)) ? Send(oG, "FIELDGET", (__Usual)e._t_pocetkopii) : (__Usual)"");
				}
			}
			else
			{
				G_TLACKNIZNICA = true;
				// In library mode the window gets the select itself and has no copy-count
				// handling.
				oTlacOkno = new TlacOkno(oShellOkno, __Usual._NIL, __Usual._NIL, oG);
				Send(oTlacOkno, "ZrusButton");
				IVarPut(oTlacOkno, "P_T_POCET_KOPII", false);
			}
			// "EOF" moves to the last row. Any other stamp scans from the top to the first row
			// with a matching tmst, and if none matches the cursor stays at EOF.
			if (Len(TimeStamp) != 0)
			{
				Send(oG, "GoTop");
				if (!__Usual.__InexactEquals(TimeStamp, "EOF"))
				{
					while (!(bool)IVarGet(oG, "EOF"))
					{
						if (IVarGet(oG, "tmst") == TimeStamp)
						{
							break;
						}
						Send(oG, "skip");
					}
				}
				else
				{
					Send(oG, "GoBottom");
				}
			}
			Send(oTlacOkno, "EnableSystemMenu", false);
			// Screen type 800 places the window nearer the top.
			if (G_TYP_OBRAZOVKY == 800)
			{
				IVarPut(oTlacOkno, "Origin", new Point(100, 5));
			}
			else
			{
				IVarPut(oTlacOkno, "Origin", new Point(100, 80));
			}
			Send(oTlacOkno, "EnableMinBox", false);
			Send(oTlacOkno, "UseDBTLAC", oG, ViewBrowse);
			Send(oTlacOkno, "Show");

			return __Usual._NIL;
		}

		public static __Usual PrezeranieZostavy(params __Usual[] args)
		{
			int count = args != null ? args.Length : 0;
			__Usual sMenoZostavy_P = count >= 1 ? args[0] : __Usual._NIL;
			__Usual SQLFilterWhere_P = count >= 2 ? args[1] : __Usual._NIL;
			__Usual SQLOrder_P = count >= 3 ? args[2] : __Usual._NIL;
			__Usual Nadpis_P = count >= 4 ? args[3] : __Usual._NIL;

			// Nadpis_P is read but not passed on. The report runs on oSpojenie1 with oShellOkno as
			// owner and false as the last argument.
			PrintReport(oSpojenie1, (string)sMenoZostavy_P, (string)SQLFilterWhere_P, (string)SQLOrder_P, (ShellWindow)(object)oShellOkno, false);
			return __Usual._NIL;
		}

		/// <summary>
		/// Doubles single quotes so a value stays inside a SQL string literal, for example a'b
		/// becomes a''b. null gives "".
		/// </summary>
		private static string EscapeSqlLiteral(string text)
		{
			return text == null ? "" : text.Replace("'", "''");
		}
	}
}
