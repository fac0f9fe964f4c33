/*
 * Saves one person's registration, taken from form data held in shared static arrays, into several
 * SQL tables as a single unit of work. InsEvidPopl reads the person type and a number from
 * ZistiMaxRodcis, then builds positional INSERT text for evidpopl. It adds rows to email, zastupca
 * and fakt_adresa only when their source values are present. Each statement runs through the shell
 * window object, and any failed statement triggers Rollback and a return of -1. FormatUpvsOpbkRow
 * and the private helpers quote text, normalise numbers and read values out of the arrays.
 */
using System.Globalization;
using XSharp;

namespace Opbk
{
	public static partial class Functions
	{
		/// <summary>
		/// Form-value arrays read by InsEvidPopl through ItemValue, so each one must be filled
		/// before that method runs. Each element is itself an indexable row, and the value sits at
		/// position 1 of that row.
		/// </summary>
		public static __Array aBankaValues ;
		public static __Array aContactValues ;
		public static __Array aUserAdresa ;
		public static __Array aUserFaktAdresa ;
		public static __Array aUserPrechAdresa ;
		public static __Array aUserValues ;
		public static __Array aZastupcaValues ;

		/// <summary>
		/// Returns NIL when ZistiMaxRodcis gives zero or less, -1 when any INSERT fails after
		/// Rollback, and otherwise the number from ZistiMaxRodcis, so callers can tell the three
		/// outcomes apart.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "pks", "prcmanzel" })]
		public static __Usual InsEvidPopl(params __Usual[] x)
		{
			// Arguments that are missing become NIL. pks is written only to fakt_adresa and
			// prcmanzel only to evidpopl, where SqlText turns NIL into ''.
			int count = x == null ? 0 : x.Length;
			__Usual pks = count < 1 ? __Usual._NIL : x[0];
			__Usual prcmanzel = count < 2 ? __Usual._NIL : x[1];

			string cprik = "";
			string cas = "";
			string crcdica = "";
			string cprrod = "";
			string ctyposoby = "";
			string chobchod = "";
			string coktato = "";
			string ccpnemeno = "";
			string cpriezvisko = "";
			string cmeno = "";
			string cnazov = "";
			string cpopisosoby = "";
			string ciddphodnot = "";
			string cagennanov = "";
			string cpredcpr = "";
			string ckod1 = "";
			string cicodsk = "";
			string cociselnik = "";

			ctyposoby = (string)ItemValue(Global.Functions.aHeader, 5);
			// Passes true only for type "PO". The result is written as the second value of
			// evidpopl and fakt_adresa and is also the method's success result.
			int maxrodcis = (int)ZistiMaxRodcis(XSharp.RT.Functions.__StringEquals(ctyposoby, "PO"));
			if (maxrodcis <= 0)
			{
				UTILDZN.Functions.OZT("Chyba ZistiMaxRodcis", "Maxrodcis=0 z Evidpopl nie je povolené");
				return __Usual._NIL;
			}
			UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "insevidpopl", "Call from " + Global.Functions.G_TLAC_MIESTO, "typ osoby=" + ctyposoby);
			// The same timestamp is the first value of the evidpopl and email rows and both
			// leading values of zastupca. fakt_adresa takes its own timestamp from a second call.
			cas = (string)UTILDZN.Functions.ZistiTimeStamp();
			string cprzvko = (string)ItemValue(aUserAdresa, 0);
			string clomcislo = (string)ItemValue(aUserAdresa, 2);
			// An empty house number becomes "0" so that its column, which goes through SqlNumber,
			// gets a number.
			if (XSharp.RT.Functions.Empty(clomcislo))
			{
				clomcislo = "0";
			}
			string cadresa3 = (string)ItemValue(aUserAdresa, 3);
			string caltclen = (string)ItemValue(aUserAdresa, 4);
			string cadresa5 = (string)ItemValue(aUserAdresa, 5);

			string cemail = (string)ItemValue(aContactValues, 0);
			string ctelefon = (string)ItemValue(aContactValues, 1);
			string cmobil = (string)ItemValue(aContactValues, 2);
			// Joins contact items 3 and 4 with a space and cuts the result to 50 characters.
			string cnestrana = XSharp.Core.Functions.Left((string)ItemValue(aContactValues, 3) + " " + (string)ItemValue(aContactValues, 4), 50u);
			cpopisosoby = "";
			coktato = "";

			string cprzvko_p = (string)ItemValue(aUserPrechAdresa, 0);
			string clomcislo_p = (string)ItemValue(aUserPrechAdresa, 3);
			string cadresa4_p = (string)ItemValue(aUserPrechAdresa, 4);
			string caltclen_p = (string)ItemValue(aUserPrechAdresa, 5);

			// Each type fills a different set of fields. A type other than FOP, FO or PO leaves
			// every person field empty, and cprrod stays "", so evidpopl gets '' in that column.
			if (XSharp.RT.Functions.__StringEquals(ctyposoby, "FOP"))
			{
				cmeno = (string)ItemValue(aUserValues, 0);
				cpriezvisko = (string)ItemValue(aUserValues, 1);
				cnazov = (string)ItemValue(aUserValues, 2);
				cprrod = ".F.";
				cpopisosoby = (string)ItemValue(aUserValues, 3);
				crcdica = (string)ItemValue(aUserValues, 4);
				chobchod = (string)ItemValue(aUserValues, 5);
				ccpnemeno = (string)ItemValue(aUserValues, 10);
				ciddphodnot = (string)ItemValue(aUserValues, 11);
				cagennanov = (string)ItemValue(aUserValues, 12);
				cpredcpr = (string)ItemValue(aUserValues, 18);
			}
			else if (XSharp.RT.Functions.__StringEquals(ctyposoby, "FO"))
			{
				cmeno = (string)ItemValue(aUserValues, 0);
				cpriezvisko = (string)ItemValue(aUserValues, 1);
				cnazov = (string)ItemValue(aUserValues, 2);
				cprrod = ".F.";
				crcdica = (string)ItemValue(aUserValues, 4);
				coktato = (string)ItemValue(aUserValues, 9);
				ccpnemeno = "";
				ciddphodnot = (string)ItemValue(aUserValues, 11);
				cagennanov = (string)ItemValue(aUserValues, 12);
				cpredcpr = (string)ItemValue(aUserValues, 18);
				ckod1 = (string)ItemValue(aUserValues, 13);
				cociselnik = (string)ItemValue(aUserValues, 17);
				cicodsk = (string)ItemValue(aUserValues, 14);
			}
			else if (XSharp.RT.Functions.__StringEquals(ctyposoby, "PO"))
			{
				cmeno = "";
				cpriezvisko = "";
				cnazov = (string)ItemValue(aUserValues, 3);
				cprrod = ".T.";
				crcdica = (string)ItemValue(aUserValues, 5);
				ccpnemeno = (string)ItemValue(aUserValues, 10);
				ciddphodnot = "";
				cagennanov = "";
			}
			// Only FOP sets chobchod, so the other types store 0 here.
			if (XSharp.RT.Functions.Empty(chobchod))
			{
				chobchod = "0";
			}
			// Written only when G_VERSION is not "Obsanor". An empty value, including 0, is
			// written as 0.
			int iko = (int)ItemValue(aUserValues, 21);

			// EVIDPOPL
			cprik = "insert into evidpopl values(";
			// The VALUES list has no column names, so every append must keep the table's column
			// order. Adding or dropping one value shifts every later column.
			cprik += "'" + cas + "'";
			cprik += "," + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(maxrodcis));
			cprik += ",'ÚPVS','" + SqlText(cpriezvisko) + "','" + SqlText(cmeno) + "'";
			cprik += ",'" + SqlText(cprzvko) + "'," + SqlNumber(clomcislo) + ",'" + SqlText(cadresa3) + "','" + SqlText(caltclen) + "','" + SqlText(cadresa5) + "'";
			cprik += ",'" + SqlText(ctelefon) + "','" + SqlText(cmobil) + "'";
			// The forwarding address is written only when its first item is non-empty. Otherwise
			// five empty strings keep the column count the same, and the second of the five is
			// always ''.
			if (!XSharp.RT.Functions.Empty(ItemValue(aUserPrechAdresa, 0)))
			{
				cprik += ",'" + SqlText(cprzvko_p) + "','','" + SqlText(clomcislo_p) + "','" + SqlText(cadresa4_p) + "','" + SqlText(caltclen_p) + "'";
			}
			else
			{
				cprik += ",'','','','',''";
			}
			cprik += ",'',''";
			// Bank items 0 and 1 share one column joined by "/", and item 2 goes in the next
			// column.
			cprik += ",'','" + SqlText(ItemValue(aBankaValues, 0)) + "/" + SqlText(ItemValue(aBankaValues, 1)) + "','" + SqlText(ItemValue(aBankaValues, 2)) + "'";
			cprik += ",'Formulár'";
			// When G_DAP_GDPR contains "rcico", the id number is wrapped in a call to the Crypt
			// function of the database named by GCryptZdroj, so the server transforms it before
			// storing. Otherwise it is stored as typed.
			if (XSharp.Core.Functions.At("rcico", Global.Functions.G_DAP_GDPR) != 0u)
			{
				cprik += ",[" + Global.Functions.GCryptZdroj + "].[dbo].[Crypt]('" + SqlText(crcdica) + "',31)";
			}
			else
			{
				cprik += ",'" + SqlText(crcdica) + "'";
			}

			cprik += ",'" + cprrod + "'";
			cprik += ",'" + Global.Functions.G_ROK + "','" + SqlText(cnazov) + "'";
			cprik += ",0";

			// Stores the name without diacritics and trimmed, next to the plain form written
			// earlier.
			cprik += ",'" + SqlText(XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.BezDiakrit(cnazov))) + "',''";
			cprik += "," + SqlNumber(chobchod) + ",'" + SqlText(cpopisosoby) + "'";
			cprik += ",'',''";
			cprik += ",0,0";
			// This test and the one that follows place aHeader item 6 in exactly one of two
			// columns. For "Obsanor" and "Staré Mesto" it goes in the earlier column, for other
			// versions in the later one, and the unused column gets ''.
			if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Obsanor") || XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Staré Mesto"))
			{
				cprik += ",'" + SqlText(ItemValue(Global.Functions.aHeader, 6)) + "'";
			}
			else
			{
				cprik += ",''";
			}

			cprik += ",0";
			cprik += ",''";
			cprik += ",'" + SqlText(ccpnemeno) + "','" + SqlText(cnestrana) + "'";
			cprik += ",''";

			if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Obsanor") || XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Staré Mesto"))
			{
				cprik += ",''";
			}
			else
			{
				cprik += ",'" + SqlText(ItemValue(Global.Functions.aHeader, 6)) + "'";
			}

			// For "Obsanor" this column gets the text '' rather than a number.
			if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Obsanor"))
			{
				cprik += ",''";
			}
			else
			{
				if (XSharp.RT.Functions.Empty(iko))
				{
					cprik += ",0";
				}
				else
				{
					cprik += "," + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(iko));
				}
			}

			cprik += ",'" + SqlText(prcmanzel) + "'";
			cprik += ",'.F.','" + SqlText(coktato) + "'";
			cprik += ")";
			// StmtExec reports success as a bool. On false, the whole unit is rolled back and
			// later tables are not touched.
			if (!StmtExec(cprik))
			{
				Rollback();
				return -1;
			}

			// insert into email
			// test na dalsie stlpce
			if (!XSharp.RT.Functions.Empty(cemail) || !XSharp.RT.Functions.Empty(ciddphodnot) || !XSharp.RT.Functions.Empty(cagennanov) || !XSharp.RT.Functions.Empty(cpredcpr) || !XSharp.RT.Functions.Empty(ckod1) || !XSharp.RT.Functions.Empty(cicodsk) || !XSharp.RT.Functions.Empty(cociselnik))
			{
				// Runs only when at least one of the seven values is non-empty. For PO,
				// ciddphodnot, cagennanov, ckod1, cicodsk and cociselnik are all empty, so the
				// email value alone decides it.
				cprik = "insert into email values('";
				cprik += cas + "','" + SqlText(cemail) + "'";
				cprik += ",'" + SqlText(ciddphodnot) + "'";
				cprik += ",'" + SqlText(cagennanov) + "'";
				cprik += ",'" + SqlText(cpredcpr) + "'";
				cprik += ",'" + SqlText(ckod1) + "'";
				cprik += ",'" + SqlText(cicodsk) + "'";
				cprik += ",'" + SqlText(cociselnik) + "'";
				cprik += ")";
				if (!StmtExec(cprik))
				{
					Rollback();
					return -1;
				}
			}

			// A representative row is written only when item 6 is non-empty. Items 0, 1, 3, 4, 5,
			// 8 and 9 fill the rest of it, and item 3 goes through SqlNumber.
			string crposlod = (string)ItemValue(aZastupcaValues, 6);
			string cc1 = (string)ItemValue(aZastupcaValues, 7);

			if (!XSharp.RT.Functions.Empty(crposlod))
			{
				cprik = "insert into zastupca values ('";
				cprik += cas + "','" + cas + "',";
				cprik += "'" + SqlText(crposlod) + "',";
				cprik += "'" + SqlText(cc1) + "',";
				cprik += "'',";
				cprik += "'',";
				cprik += "'" + SqlText(ItemValue(aZastupcaValues, 0)) + "',";
				cprik += "'" + SqlText(ItemValue(aZastupcaValues, 1)) + "',";
				cprik += "0,";
				cprik += SqlNumber(ItemValue(aZastupcaValues, 3)) + ",";
				cprik += "'" + SqlText(ItemValue(aZastupcaValues, 4)) + "',";
				cprik += "'" + SqlText(ItemValue(aZastupcaValues, 5)) + "',";
				cprik += "'" + SqlText(ItemValue(aZastupcaValues, 8)) + "',";
				cprik += "'" + SqlText(ItemValue(aZastupcaValues, 9)) + "')";

				if (!StmtExec(cprik))
				{
					Rollback();
					return -1;
				}
			}
			// A billing-address row is written only when its first item is non-empty.
			if (!XSharp.RT.Functions.Empty(ItemValue(aUserFaktAdresa, 0)))
			{
				string ctim2 = (string)UTILDZN.Functions.ZistiTimeStamp();
				string cprzvko_f = XSharp.Core.Functions.AllTrim((string)ItemValue(aUserFaktAdresa, 0));
				// The trimmed street is passed to UlicaACislo together with trimmed items 1 and 2,
				// and the result replaces the street value.
				cprzvko_f = (string)UlicaACislo(cprzvko_f, XSharp.Core.Functions.AllTrim((string)ItemValue(aUserFaktAdresa, 1)), XSharp.Core.Functions.AllTrim((string)ItemValue(aUserFaktAdresa, 2)));
				cprik = "insert into fakt_adresa values ('";
				cprik += ctim2 + "',";
				cprik += XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(maxrodcis)) + ",'";
				cprik += SqlText(pks) + "'";
				// Without a name in item 6, surname and name are joined with a space. For PO the
				// surname is empty, so a name "ABC" gives " ABC".
				if (!XSharp.RT.Functions.Empty(ItemValue(aUserFaktAdresa, 6)))
				{
					cprik += ",'" + SqlText(ItemValue(aUserFaktAdresa, 6)) + "'";
				}
				else
				{
					cprik += ",'" + SqlText(cpriezvisko) + " " + SqlText(cnazov) + "'";
				}

				cprik += ",'" + SqlText(cprzvko_f) + "','";
				cprik += SqlText(XSharp.Core.Functions.AllTrim((string)ItemValue(aUserFaktAdresa, 3))) + "','";
				cprik += SqlText(XSharp.Core.Functions.AllTrim((string)ItemValue(aUserFaktAdresa, 4))) + "',0,";
				cprik += XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(Global.Functions.G_ID_MCASTI));
				cprik += ",'" + SqlText(XSharp.Core.Functions.AllTrim((string)ItemValue(aUserFaktAdresa, 5))) + "'";
				cprik += ")";
				if (!StmtExec(cprik))
				{
					// As with the earlier inserts, a failure here rolls back and returns -1.
					Rollback();
					return -1;
				}
			}

			// Reached only when every attempted INSERT succeeded.
			return maxrodcis;
		}

		/// <summary>
		/// Builds a SQL fragment of eight quoted values taken from positions 3 to 10 of one row.
		/// Each value has a leading comma, so the fragment can follow earlier values in a VALUES
		/// list. A NIL argument gives eight '' values.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { "p_opbk_insert" })]
		public static __Usual FormatUpvsOpbkRow(params __Usual[] x)
		{
			__Usual x1 = (x != null && x.Length >= 1) ? x[0] : __Usual._NIL;
			string ret = "";
			ret += ",'" + (x1.IsNil ? "" : SqlText(((IIndexer)x1)[3])) + "'";
			ret += ",'" + (x1.IsNil ? "" : SqlText(((IIndexer)x1)[4])) + "'";
			ret += ",'" + (x1.IsNil ? "" : SqlText(((IIndexer)x1)[5])) + "'";
			ret += ",'" + (x1.IsNil ? "" : SqlText(((IIndexer)x1)[6])) + "'";
			ret += ",'" + (x1.IsNil ? "" : SqlText(((IIndexer)x1)[7])) + "'";
			ret += ",'" + (x1.IsNil ? "" : SqlText(((IIndexer)x1)[8])) + "'";
			ret += ",'" + (x1.IsNil ? "" : SqlText(((IIndexer)x1)[9])) + "'";
			ret += ",'" + (x1.IsNil ? "" : SqlText(((IIndexer)x1)[10])) + "'";

			return ret;
		}

		/// <summary>
		/// Reads the row at index and returns that row's element at position 1. It reads
		/// values[index] directly, with no bounds check of its own.
		/// </summary>
		private static __Usual ItemValue(__Array values, int index)
		{
			return ((IIndexer)values[index])[1];
		}

		/// <summary>
		/// Sends the SQL text to oShellOkno as a late-bound StmtExec message and casts the reply to
		/// bool.
		/// </summary>
		private static bool StmtExec(string command)
		{
			return (bool)XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "StmtExec", command);
		}

		/// <summary>
		/// Sends Rollback to the same shell object that ran the statements.
		/// </summary>
		private static void Rollback()
		{
			XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "Rollback");
		}

		/// <summary>
		/// Makes a value usable inside a single-quoted SQL literal by doubling each quote, so
		/// "O'Neil" becomes "O''Neil". NIL and a null string both become "".
		/// </summary>
		private static string SqlText(__Usual value)
		{
			if (value.IsNil)
			{
				return "";
			}
			string text = (string)value;
			return text == null ? "" : text.Replace("'", "''");
		}

		/// <summary>
		/// Writes the parsed value in invariant form if the trimmed text parses as an invariant-culture
		/// number, else writes 0, so a bare numeric column never gets text. Example: " 12.5 " gives 12.5, "12a"
		/// gives 0.
		/// </summary>
		private static string SqlNumber(__Usual value)
		{
			// NIL and null both become "", which does not parse, so they give 0.
			string text = value.IsNil ? "" : ((string)value ?? "").Trim();
			decimal number;
			return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? number.ToString(CultureInfo.InvariantCulture) : "0";
		}
	}
}
