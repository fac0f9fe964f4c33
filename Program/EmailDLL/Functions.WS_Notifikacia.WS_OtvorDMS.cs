/*
 * Three functions wrap COM automation objects created by ProgID, and each reads the object's fInit
 * property before sending it any method. WS_Notifikacia sends a subject and text to a recipient
 * value, read either from the evidpopl table or from GEmail. WS_OtvorDMS registers databases and
 * login details on one object, then uses a document object to open, save or return a stored
 * document. WS_Pars passes an XML string to a parser object. All three take Clipper-style argument
 * lists, and most failures are reported through OZT and returned as false.
 */
using XSharp;
using XSharp.Internal;

namespace EmailDLL
{
	public static partial class Functions
	{
		[ClipperCallingConvention(new string[] { "pId", "pSubject", "pText", "pEdesk" })]
		public static __Usual WS_Notifikacia(params __Usual[] args)
		{
			// Missing trailing arguments become NIL and a null array counts as zero arguments, so
			// shorter calls still run.
			int count = args == null ? 0 : args.Length;
			__Usual pId = count > 0 ? args[0] : __Usual._NIL;
			__Usual pSubject = count > 1 ? args[1] : __Usual._NIL;
			__Usual pText = count > 2 ? args[2] : __Usual._NIL;
			__Usual pEdesk = count > 3 ? args[3] : __Usual._NIL;

			object oClient = null;
			object oResult = null;
			string cMail = "";
			bool lLok = false;
			// This path only logs through OZT and returns true, before any COM object is created.
			if (XSharp.RT.Functions.Len(pId) == 3) // iba pre testovaciu notifikáciu
			{
				UTILDZN.Functions.OZT("WS_Notifikacia-TEST", "OdosliNotifikaciu-TEST");
				return true;
			}
			// A true pEdesk selects GEmail as the recipient; otherwise the recipient is read from
			// evidpopl for the current G_RODCIS.
			if ((bool)pEdesk)
			{
				lLok = false;
			}
			else
			{
				lLok = true;
			}
			if (lLok)
			{
				// For these two G_VERSION values the recipient comes from the datum_podania column
				// instead of idgovis; both lookups filter on G_RODCIS, converted with Str and
				// trimmed.
				if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Obsanor") || XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Staré Mesto"))
				{
					cMail = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString("evidpopl", "datum_podania", "rodcis=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(Global.Functions.G_RODCIS))));
				}
				else
				{
					cMail = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString("evidpopl", "idgovis", "rodcis=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(Global.Functions.G_RODCIS))));
				}
			}
			else
			{
				// An empty GEmail stops the function before the service is contacted; the answer
				// to the OznamOtazka prompt decides whether false or true is returned.
				if (XSharp.RT.Functions.Empty(Global.Functions.GEmail))
				{
					if (!(bool)UTILDZN.Functions.OznamOtazka("Upozornenie", "Emailová adresa nie je zadaná, zaslanie notifikácie na email nie je možné"))
					{
						return false;
					}
					return true;
				}
			}

			oClient = new XSharp.OleAutoObject("vs2012lib.fenrevia.irsp.irsp"); //vs2012lib
			if ((bool)XSharp.RT.Functions.IVarGet(oClient, "fInit"))
			{
				// VytvorKlienta and NastavPrihlasovacieUdaje run before OdosliNotifikaciu; the
				// login name and password come from the paramsam rows IRSP_DAP_MENO and
				// IRSP_DAP_HESLO in the SQL_UCTZDROJ database.
				XSharp.RT.Functions.__InternalSend(new __Usual(oClient), "VytvorKlienta", Global.Functions.GHttp_OPBK);
				XSharp.RT.Functions.__InternalSend(new __Usual(oClient), "NastavPrihlasovacieUdaje",
					XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'")),
					XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'")));

				if (lLok)
				{
					oResult = __Usual.ToObject(XSharp.RT.Functions.__InternalSend(new __Usual(oClient), "OdosliNotifikaciu", cMail, pSubject, pText));
				}
				else
				{
					oResult = __Usual.ToObject(XSharp.RT.Functions.__InternalSend(new __Usual(oClient), "OdosliNotifikaciu", Global.Functions.GEmail, pSubject, pText));
				}
				// Any non-zero errorCode logs errorMessage and returns false; zero counts as
				// success.
				if (XSharp.RT.Functions.IVarGet(oResult, "errorCode") != 0)
				{
					UTILDZN.Functions.OZT("WS_Notifikacia errorMessage", XSharp.RT.Functions.IVarGet(oResult, "errorMessage"));
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				UTILDZN.Functions.OZT("WS_Notifikacia - Chyba", "Pravdepodobne neplatná registrácia vs2012lib.vsclass");
				return false;
			}
		}

		[ClipperCallingConvention(new string[] { "pid_dms", "pVratSubor", "pNotifikacia", "pDorucenka", "pTlacDMS" })]
		public static __Usual WS_OtvorDMS(params __Usual[] args)
		{
			int count = args == null ? 0 : args.Length;
			__Usual pid_dms = count > 0 ? args[0] : __Usual._NIL;
			__Usual pVratSubor = count > 1 ? args[1] : __Usual._NIL;
			__Usual pNotifikacia = count > 2 ? args[2] : __Usual._NIL;
			__Usual pDorucenka = count > 3 ? args[3] : __Usual._NIL;
			__Usual pTlacDMS = count > 4 ? args[4] : __Usual._NIL;

			object oDMS = null;
			object oSubory = null;
			object oDataBase = null;
			object oResult = null;
			object oFile = null;
			string cServer = "";
			string cDr = "";
			object meno = null;

			// NIL flags are replaced with false so that the later bool casts test a logical value.
			if (XSharp.RT.Functions.IsNil(pVratSubor))
			{
				pVratSubor = false;
			}
			if (XSharp.RT.Functions.IsNil(pNotifikacia))
			{
				pNotifikacia = false;
			}
			// A true pDorucenka is rejected with a message and returns false before any COM object
			// is created.
			if (XSharp.RT.Functions.IsNil(pDorucenka))
			{
				pDorucenka = false;
			}
			else
			{
				if ((bool)pDorucenka)
				{
					UTILDZN.Functions.OZT("Upozornenie", "Parameter Dorucenka v WS_OtvorDMS nemôže byť true");
					return false;
				}
			}
			if (XSharp.RT.Functions.IsNil(pTlacDMS))
			{
				pTlacDMS = false;
			}
			cServer = Global.Functions.GServerName;
			// The Obsanor override runs last, so it wins over the G_THINK substitution.
			if (Global.Functions.G_THINK && XSharp.RT.Functions.__StringEquals(XSharp.Core.Functions.Upper(cServer), "SERVER\\SQL2014"))
			{
				cServer = "10.10.10.101\\SQL2014";
			}
			if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_VERSION, "Obsanor"))
			{
				cServer = "NORRELIN";
			}
			// An fInit failure on this object is only logged, and execution continues to the next
			// object. On success, SQL_UCTZDROJ is always registered, and G_POSTA_DATABAZA is
			// registered only when it is not empty.
			oDataBase = new XSharp.OleAutoObject("vs2012lib.fenrevia.sql.databazy");

			if ((bool)XSharp.RT.Functions.IVarGet(oDataBase, "fInit"))
			{
				XSharp.RT.Functions.__InternalSend(new __Usual(oDataBase), "Pridaj", "Samoneur", Global.Functions.SQL_UCTZDROJ);
				if (!XSharp.RT.Functions.Empty(Global.Functions.G_POSTA_DATABAZA))
				{
					XSharp.RT.Functions.__InternalSend(new __Usual(oDataBase), "Pridaj", "Posta", Global.Functions.G_POSTA_DATABAZA);
				}
			}
			else
			{
				UTILDZN.Functions.OZT("vs2012lib.fenrevia.sql.databazy", "Chyba pri inicializácii (FInit) ");
			}
			oDMS = new XSharp.OleAutoObject("vs2012lib.fenrevia.fenrevia"); //vs2012lib

			// The database object is passed along with the login details. The three G_THINK
			// branches differ only in their fixed server names, and every other case uses cServer
			// with the default login.
			if ((bool)XSharp.RT.Functions.IVarGet(oDMS, "fInit"))
			{
				if (Global.Functions.G_THINK && XSharp.RT.Functions.__StringEquals(cServer, "THINKPAD\\SQLEXPRESS"))
				{
					XSharp.RT.Functions.__InternalSend(new __Usual(oDMS), "NastavPrihlasovacieUdaje", "THINKPAD\\SQLEXPRESS", "sa", "<password>", new __Usual(oDataBase));
				}
				else if (Global.Functions.G_THINK && XSharp.RT.Functions.__StringEquals(cServer, "THINKPAD\\THINK2016"))
				{
					XSharp.RT.Functions.__InternalSend(new __Usual(oDMS), "NastavPrihlasovacieUdaje", "THINKPAD\\THINK2016", "sa", "<password>", new __Usual(oDataBase));
				}
				else if (Global.Functions.G_THINK && cServer == "THINKPAD")
				{
					XSharp.RT.Functions.__InternalSend(new __Usual(oDMS), "NastavPrihlasovacieUdaje", "THINKPAD", "sa", "<password>", new __Usual(oDataBase));
				}
				else
				{
					XSharp.RT.Functions.__InternalSend(new __Usual(oDMS), "NastavPrihlasovacieUdaje", cServer, "<user>", "<password>", new __Usual(oDataBase));
				}
			}
			else
			{
				UTILDZN.Functions.OZT("vs2012lib.fenrevia.fenrevia", "Chyba pri inicializácii (FInit),pravdepodobne neplatná registrácia vs2012.lib.");
			}

			// There are three modes. With pVratSubor false, the document is opened and true is
			// returned. With pVratSubor and pNotifikacia, the document is saved to G_TEMP_TLAC and
			// its file name is returned. With pVratSubor alone, the result of VratSuborSMetadata
			// is returned.
			oSubory = new XSharp.OleAutoObject("vs2012lib.fenrevia.dms.dms");
			if ((bool)XSharp.RT.Functions.IVarGet(oSubory, "fInit"))
			{
				if ((bool)pVratSubor)
				{
					if ((bool)pNotifikacia)
					{
						XSharp.RT.Functions.__InternalSend(new __Usual(oSubory), "UlozSuborSMetadata", pid_dms, Global.Functions.G_TEMP_TLAC);
						// The file name is the SUBOR_FS value of the DMS_METADATA row whose ID
						// matches pid_dms.
						cDr = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.DMS_METADATA", "SUBOR_FS", "ID=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(pid_dms))));
						// With pTlacDMS, the name is returned without checking the file. Otherwise
						// a missing file is only reported, and the name is still returned.
						if ((bool)pTlacDMS)
						{
							return cDr;
						}
						if (!XSharp.Core.Functions.File(Global.Functions.G_TEMP_TLAC + "\\" + cDr))
						{
							UTILDZN.Functions.OZT("Upozornenie", Global.Functions.G_TEMP_TLAC + "\\" + cDr + " sa nenašiel");
						}
						// This path returns the saved file name.
						return cDr;
					}
					oResult = __Usual.ToObject(XSharp.RT.Functions.__InternalSend(new __Usual(oSubory), "VratSuborSMetadata", pid_dms));
					// With ErrorCode zero, the result property becomes the return value. Otherwise
					// the message is logged, meno stays null, and that null is what gets returned.
					if (XSharp.RT.Functions.IVarGet(oResult, "ErrorCode") == 0)
					{
						meno = __Usual.ToObject(XSharp.RT.Functions.IVarGet(oResult, "result"));
						oFile = new XSharp.OleAutoObject("vs2012lib.General.tfile");
					}
					else
					{
						UTILDZN.Functions.OZT("Chyba", XSharp.RT.Functions.IVarGet(oResult, "errorMessage"));
					}
					return new __Usual(meno);
				}
				else
				{
					XSharp.RT.Functions.__InternalSend(new __Usual(oSubory), "OtvorSuborSMetadata", pid_dms);
				}
			}
			else
			{
				// Only this object's fInit failure makes WS_OtvorDMS return false; failures of the
				// two earlier objects are only logged.
				UTILDZN.Functions.OZT("vs2012lib.fenrevia.dms", "false");
				return false;
			}

			return true;
		}

		[ClipperCallingConvention(new string[] { "pxmlString" })]
		public static __Usual WS_Pars(params __Usual[] args)
		{
			int count = args == null ? 0 : args.Length;
			__Usual pxmlString = count > 0 ? args[0] : __Usual._NIL;

			object oDMS = null;

			// The result of Parse_Eform_String is passed through unchanged, and an fInit failure
			// returns NIL after logging.
			oDMS = new XSharp.OleAutoObject("vs2012lib.Fenrevia.Registratura.UPVS");
			if ((bool)XSharp.RT.Functions.IVarGet(oDMS, "fInit"))
			{
				return XSharp.RT.Functions.__InternalSend(new __Usual(oDMS), "Parse_Eform_String", pxmlString);
			}
			else
			{
				UTILDZN.Functions.OZT("WS_Pars - Chyba", "Pravdepodobne neplatná registrácia vs2012lib.vsclass");
				return __Usual._NIL;
			}
		}
	}
}
