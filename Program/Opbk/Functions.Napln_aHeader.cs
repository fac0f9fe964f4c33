/*
 * Builds global lookup arrays for processing one incoming submission. Napln_aHeader and
 * Napln_aHeader_RB_TEAM fill Global.Functions.aHeader with {label, value} pairs. They read either
 * an XML string from EmailDLL (when G_THINK is set) or a message object fetched by pid, plus
 * lookups in r_zaznam and r_adresy of the G_POSTA_DATABAZA database. They return true once aHeader
 * is replaced and false when the message is empty or rejected, leaving aHeader as it was.
 * NaplnFillUsing_A_opbk rebuilds A_FillUsing from a SpravPop_cisel table, SetLegalRelation turns a
 * relation name into four flags, and OtvorPrilohuUpvs opens an attachment through the shell. The
 * Clipper-convention functions write reassigned parameters back into args in finally blocks, so
 * by-reference callers see the new values.
 */
using System;
using System.Collections.Generic;

namespace Opbk
{
    using System;
    using System.Collections.Generic;
    using XSharp;
    using XSharp.Internal;

	public static partial class Functions
	{
		[ClipperCallingConvention(new string[] { "pid", "pTypPodania", "pxml" })]
		public static __Usual Napln_aHeader(params __Usual[] args)
		{
			// Missing trailing arguments become NIL, so callers may pass fewer than three values;
			// a null args array counts as zero arguments.
			int argCount = args != null ? args.Length : 0;
			__Usual pid = argCount >= 1 ? args[0] : __Usual._NIL;
			__Usual pTypPodania = argCount >= 2 ? args[1] : __Usual._NIL;
			__Usual pxml = argCount >= 3 ? args[2] : __Usual._NIL;
			try
			{
				object poc;
				string csenderid = "";
				string cvec = "";
				string csubj = "";
				string ctypform = "";
				string prediam = "";
				int typevc_zaznam_d;
				uint vi;
				string poctest = "";
				string cdatum = "";
				string cas = "";
				string ptyp_osoby = "";

				// pxml defaults to false when omitted; the finally block copies it back to args[2]
				// only when a third argument was actually passed.
				if (XSharp.RT.Functions.IsNil(pxml))
				{
					pxml = false;
				}

				UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "Napln_aHeader", "Call from " + Global.Functions.G_TLAC_MIESTO, "pid=" + pid + " typ podania=" + pTypPodania);
				if (Global.Functions.G_THINK)
				{
					// In this branch the header comes from the XML string returned for
					// pTypPodania, not from pid. The sender is tried as <SenderId> first and as
					// <SenderID> only if that yields an empty value.
					poctest = (string)EmailDLL.Functions.WS_R2Test(pTypPodania, true);
					csenderid = (string)XmlData(poctest, "<SenderId>");
					if (XSharp.RT.Functions.Empty(csenderid))
					{
						csenderid = (string)XmlData(poctest, "<SenderID>");
					}
					csubj = (string)XmlData_lomtec(poctest, "<Meta>", "<Name>");
					// Date and time are taken from the current moment, the record number is fixed
					// at 99999 and IDUSER comes from G_KOD_POSTA rather than from the database.
					cdatum = XSharp.RT.Functions.DToC(XSharp.RT.Functions.Today());
					cas = XSharp.Core.Functions.Time();
					cvec = Global.Functions.G_KOD_POSTA;
					typevc_zaznam_d = 99999;
					ptyp_osoby = (string)XmlData_lomtec(poctest, "<TypOsoby>", "<Code>");
					// Only FO, FOP and PO pass silently. Any other value shows a message through
					// OZT, but processing continues and the header is still built and true
					// returned.
					if (XSharp.RT.Functions.__StringEquals(ptyp_osoby, "FO") ||
						XSharp.RT.Functions.__StringEquals(ptyp_osoby, "FOP") ||
						XSharp.RT.Functions.__StringEquals(ptyp_osoby, "PO"))
					{
					}
					else
					{
						UTILDZN.Functions.OZT("Typ osoby=" + ptyp_osoby, "Neznámy typ osoby (nie je FO, FOP alebo PO)");
					}
					UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "Napln_aHeader TEST", "typ osoby=" + ptyp_osoby + " Sender=" + csenderid);
				}
				else
				{
					poc = __Usual.ToObject(EmailDLL.Functions.WS_R2(pid, false));
					// An empty result from WS_R2 ends the call with false before aHeader is
					// touched.
					if (XSharp.RT.Functions.Empty(poc))
					{
						return false;
					}
					csenderid = (string)XSharp.RT.Functions.IVarGet(poc, "SenderID");
					csubj = (string)XSharp.RT.Functions.IVarGet(poc, "Subject");
					ctypform = (string)XSharp.RT.Functions.IVarGet(poc, "MessageType");
					UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "Napln_aHeader", "Call from " + Global.Functions.G_TLAC_MIESTO, "Sender=" + csenderid + " typ podania=" + ctypform + " subject=" + csubj);
					prediam = (string)XSharp.RT.Functions.IVarGet(poc, "RegistryReferent");
					// The AsString form of ReceiptDate is expected to carry the date in its first
					// ten characters and the time in its last eight.
					cdatum = XSharp.Core.Functions.Left((string)XSharp.RT.Functions.Send(XSharp.RT.Functions.IVarGet(poc, "ReceiptDate"), "AsString"), 10);
					cas = XSharp.Core.Functions.Right((string)XSharp.RT.Functions.Send(XSharp.RT.Functions.IVarGet(poc, "ReceiptDate"), "AsString"), 8);
					// At returns the 1-based position of the first comma, or 0 if there is none.
					// Only the text before that comma is kept; for example "A,B" becomes "A".
					vi = XSharp.Core.Functions.At(",", prediam);
					if (vi != 0)
					{
						prediam = XSharp.RT.Functions.SubStr(prediam, 1, vi - 1);
					}
					// Val turns the record number text into a number. It then keys the r_zaznam
					// lookup together with G_ROK: pridelene_komu is used if it is non-empty,
					// otherwise vybavuje_kto.
					typevc_zaznam_d = (int)XSharp.RT.Functions.Val((string)XSharp.RT.Functions.IVarGet(poc, "RegistryRecordNumber"));
					cvec = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.G_POSTA_DATABAZA + ".dbo.r_zaznam", "pridelene_komu",
						"rok_dennik=" + Global.Functions.G_ROK + " and evc_zaznam_rok=" + typevc_zaznam_d));
					if (XSharp.RT.Functions.Empty(cvec))
					{
						cvec = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.G_POSTA_DATABAZA + ".dbo.r_zaznam", "vybavuje_kto",
							"rok_dennik=" + Global.Functions.G_ROK + " and evc_zaznam_rok=" + typevc_zaznam_d));
					}
				}
				// Nine pairs in fixed order. "Forma výstupu" and "TYp osoby" are always empty
				// here, even though ptyp_osoby may have been read in the XML branch.
				Global.Functions.aHeader = new __Array(new __Usual[] {
					new __Array(new __Usual[] { "Dátum podania", cdatum }),
					new __Array(new __Usual[] { "Čas podania", cas }),
					new __Array(new __Usual[] { "Forma výstupu", "" }),
					new __Array(new __Usual[] { "IDUSER", cvec }),
					new __Array(new __Usual[] { "TYpPodania", pTypPodania }),
					new __Array(new __Usual[] { "TYp osoby", "" }),
					new __Array(new __Usual[] { "PersonID", csenderid }),
					new __Array(new __Usual[] { "Subject", csubj }),
					new __Array(new __Usual[] { "evc_zaznam_D", typevc_zaznam_d })
				});
				return true;
			}
			finally
			{
				// Writes the possibly defaulted pxml back so a by-reference caller sees it.
				if (argCount >= 3)
				{
					args[2] = pxml;
				}
			}
		}

		[ClipperCallingConvention(new string[] { "pid", "pTypPodania", "pxml" })]
		public static __Usual Napln_aHeader_RB_TEAM(params __Usual[] args)
		{
			// Only two parameters are captured and there is no finally block, so nothing is
			// written back to args.
			int argCount = args != null ? args.Length : 0;
			__Usual pid = argCount >= 1 ? args[0] : __Usual._NIL;
			__Usual pTypPodania = argCount >= 2 ? args[1] : __Usual._NIL;
			object pocitems;
			string csenderid = "";
			string cevc_den = "";
			string pcevc = "";
			string ctypform = "";
			string csubj = "";
			int typevc_zaznam_d = 0;
			uint gg;
			string poc_res = "";
			string cdatum = "";
			string cas = "";
			string cnosoba = "";
			string pcfirma = "";
			string ptyp_osoby = "";
			string cMessageClass = "";
			__Usual vnos = default(__Usual);
			// There are three sources. With G_THINK and G_IRSP2, fixed values are used once the
			// fetched string is non-empty. With G_THINK alone, the XML is parsed. Otherwise a live
			// message is fetched by pid.
			if (Global.Functions.G_THINK)
			{
				if (Global.Functions.G_IRSP2)
				{
					poc_res = (string)EmailDLL.Functions.WS_R2Test_RB_TEAM(pTypPodania);
					if (XSharp.RT.Functions.Empty(poc_res))
					{
						return false;
					}
					// These values are literals and are not read from poc_res; cdatum, cas and
					// pcevc stay empty and the record number stays 0.
					ptyp_osoby = "PO";
					cnosoba = "12345678"; // ICO
					csenderid = "rc://sk/000000000_priklad_osoba";
					csubj = "Priznania k dani za psa";
					vnos = "Message ID";
				}
				else
				{
					if (Global.Functions.G_RB_TEAM)
					{
						poc_res = (string)EmailDLL.Functions.WS_R2Test_RB_TEAM(pTypPodania);
					}
					else
					{
						poc_res = (string)EmailDLL.Functions.WS_R2Test(pTypPodania, true);
					}
					csenderid = (string)XmlData(poc_res, "<ICO>");
					csenderid = "ico://sk/" + csenderid;
					csubj = (string)XmlData(poc_res, "<Druh>");
					cdatum = XSharp.RT.Functions.DToC(XSharp.RT.Functions.Today());
					cas = XSharp.Core.Functions.Time();
					pcevc = Global.Functions.G_KOD_POSTA;
					typevc_zaznam_d = 99999;
					UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "THINK Napln_aHeader_RB_TEAM", "Call from " + Global.Functions.G_TLAC_MIESTO, "ID=" + pid + "  Typ podania=" + pTypPodania);
					ptyp_osoby = (string)XmlData(poc_res, DEF_DruhOsoby);
					if (XSharp.RT.Functions.__StringEquals(ptyp_osoby, "FO") ||
						XSharp.RT.Functions.__StringEquals(ptyp_osoby, "FOP") ||
						XSharp.RT.Functions.__StringEquals(ptyp_osoby, "PO"))
					{
						// SenderNaRC derives a number from the sender id. It is later compared
						// with the number read from the submission's DEF_Osoba section.
						pcfirma = (string)SenderNaRC(csenderid);
						if (XSharp.RT.Functions.__StringEquals(ptyp_osoby, "FO") ||
							XSharp.RT.Functions.__StringEquals(ptyp_osoby, "FOP"))
						{
							cnosoba = (string)XmlData_lomtec(poc_res, DEF_Osoba, "<RodneCislo>");
							if (!XSharp.RT.Functions.Empty(cnosoba) && Global.Functions.G_RC_LOMITKO)
							{
								// With G_RC_LOMITKO set, a slash is inserted after the sixth
								// character: "1234567890" becomes "123456/7890".
								cnosoba = XSharp.Core.Functions.Left(cnosoba, 6) + "/" + XSharp.RT.Functions.SubStr(cnosoba, 7);
							}
						}
						else
						{
							cnosoba = (string)XmlData_lomtec(poc_res, DEF_Osoba, "<ICO>");
						}
						// An empty number or an exact match passes. A mismatch shows a warning and
						// returns false, so aHeader is left unchanged.
						if (XSharp.RT.Functions.Empty(cnosoba) || pcfirma == cnosoba)
						{
						}
						else
						{
							UTILDZN.Functions.OZT("Upozornenie", "RČ/IČO v podaní " + cnosoba + " je zadané a nerovná sa  " +
								"RČ/IČO v IDSEnder " + pcfirma + " - spracovanie podania je blokované");
							return false;
						}
					}
					else
					{
						// An unknown person type only warns, and the header is still built with
						// the values gathered so far.
						UTILDZN.Functions.OZT("Upozornenie", "Neznámy typ žiadateľa Typ osoby=" + ptyp_osoby + " Id=" + pid);
					}
				}
			}
			else
			{
				if (Global.Functions.G_IRSP2)
				{
					// G_IRSP2 selects which service fetches the message. Both results are read the
					// same way, through HEADER.messageinfo and body.MessageContainer.
					pocitems = __Usual.ToObject(EmailDLL.Functions.WS_R2_IRSP2(pid, false));
				}
				else
				{
					pocitems = __Usual.ToObject(EmailDLL.Functions.WS_R2_RB_TEAM(pid, false));
				}
				if (XSharp.RT.Functions.Empty(pocitems))
				{
					return false;
				}
				object messageInfo = __Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(pocitems, "HEADER")), "messageinfo"));
				object messageContainer = __Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(pocitems, "body")), "MessageContainer"));
				cMessageClass = (string)XSharp.RT.Functions.IVarGet(messageInfo, "MessageClass");
				// Only messages of class EGOV_APPLICATION continue. Any other class returns false
				// right after its fields are read.
				if (XSharp.RT.Functions.__StringEquals(cMessageClass, "EGOV_APPLICATION"))
				{
					ctypform = (string)XSharp.RT.Functions.IVarGet(messageContainer, "MessageType");
					csenderid = (string)XSharp.RT.Functions.IVarGet(messageContainer, "senderID");
					csubj = (string)XSharp.RT.Functions.IVarGet(messageContainer, "MessageSubject");
				}
				else
				{
					ctypform = (string)XSharp.RT.Functions.IVarGet(messageContainer, "MessageType");
					csenderid = (string)XSharp.RT.Functions.IVarGet(messageContainer, "senderID");
					csubj = (string)XSharp.RT.Functions.IVarGet(messageContainer, "MessageSubject");
					return false;
				}
				vnos = XSharp.RT.Functions.IVarGet(messageInfo, "MessageID");
				// MessageID is the key (ID_EX_POSTA) for reading the record number, registration
				// date and time from r_zaznam. EscapeSqlText doubles any quotes in it.
				typevc_zaznam_d = (int)UTILDZN.Functions.SelectValueNumeric(Global.Functions.G_POSTA_DATABAZA + ".dbo.r_zaznam", "evc_zaznam_rok", "ID_EX_POSTA='" + EscapeSqlText(vnos) + "'");
				cdatum = (string)UTILDZN.Functions.SelectValueString(Global.Functions.G_POSTA_DATABAZA + ".dbo.r_zaznam", "evidovane_dna", "ID_EX_POSTA='" + EscapeSqlText(vnos) + "'");
				cas = (string)UTILDZN.Functions.SelectValueString(Global.Functions.G_POSTA_DATABAZA + ".dbo.r_zaznam", "evidovane_dna_cas", "ID_EX_POSTA='" + EscapeSqlText(vnos) + "'");
				// The message is accepted only when the last four characters of evidovane_dna
				// equal G_ROK; a record from another year returns false.
				if (XSharp.RT.Functions.__StringEquals(Global.Functions.G_ROK, XSharp.Core.Functions.Right(cdatum, 4)))
				{
				}
				else
				{
					return false;
				}
				UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "Napln_aHeader_RB_TEAM - za WS_R2_RB_TEAM (iba podania", "Call from " + Global.Functions.G_TLAC_MIESTO, "ID=" + pid + "  Typ formulára=" + ctypform + " Sender=" + csenderid + " subject=" + csubj);
				// pridelene_komu is cut at its first comma, and the remainder is looked up as
				// popis_zam in r_adresy to get the id_zam used as IDUSER.
				cevc_den = (string)UTILDZN.Functions.SelectValueString(Global.Functions.G_POSTA_DATABAZA + ".dbo.r_zaznam", "pridelene_komu", "ID_EX_POSTA='" + EscapeSqlText(vnos) + "'");
				gg = XSharp.Core.Functions.At(",", cevc_den);
				if (gg != 0)
				{
					cevc_den = XSharp.RT.Functions.SubStr(cevc_den, 1, gg - 1);
				}
				pcevc = XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.G_POSTA_DATABAZA + ".dbo.r_adresy", "id_zam", "popis_zam='" + EscapeSqlText(cevc_den) + "'"));
				UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_GET_FORMULAR", "Napln_aHeader_RB_TEAM - naplnenie aHeader", "Call from " + Global.Functions.G_TLAC_MIESTO, "IDUSER=" + pcevc + " Dátum:" + cdatum + "  Typ podania=" + pTypPodania + " EVC_zaznam_D=" + XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(typevc_zaznam_d)));
			}
			// Same layout as in Napln_aHeader plus a tenth MessageId pair. In the XML branch vnos
			// is still the default empty value.
			Global.Functions.aHeader = new __Array(new __Usual[] {
				new __Array(new __Usual[] { "Dátum podania", cdatum }),
				new __Array(new __Usual[] { "Čas podania", cas }),
				new __Array(new __Usual[] { "Forma výstupu", "" }),
				new __Array(new __Usual[] { "IDUSER", pcevc }),
				new __Array(new __Usual[] { "TYpPodania", pTypPodania }),
				new __Array(new __Usual[] { "TYp osoby", "" }),
				new __Array(new __Usual[] { "PersonID", csenderid }),
				new __Array(new __Usual[] { "Subject", csubj }),
				new __Array(new __Usual[] { "evc_zaznam_D", typevc_zaznam_d }),
				new __Array(new __Usual[] { "MessageId", vnos })
			});
			return true;
		}

		[ClipperCallingConvention(new string[] { "ppoc", "pKS", "pPopis" })]
		public static __Usual NaplnFillUsing_A_opbk(params __Usual[] args)
		{
			int argCount = args != null ? args.Length : 0;
			__Usual ppoc = argCount >= 1 ? args[0] : __Usual._NIL;
			__Usual pKS = argCount >= 2 ? args[1] : __Usual._NIL;
			__Usual pPopis = argCount >= 3 ? args[2] : __Usual._NIL;
			VO.SQLSelect SQLXBrowse;
			try
			{
				// pKS defaults to G_KSYMBOL; the finally block writes the defaulted value back.
				if (XSharp.RT.Functions.IsNil(pKS))
				{
					pKS = Global.Functions.G_KSYMBOL;
				}

				if (!XSharp.RT.Functions.IsNil(pPopis))
				{
					// The table name gets G_ROK appended, except for "2011": G_ROK "2015" gives
					// SpravPop_cisel2015. With pPopis given, ppoc is replaced by the poplatok of
					// the ks 'VE1_2' row with that popis, whatever pKS is.
					ppoc = UTILDZN.Functions.SelectValueNumeric("SpravPop_cisel" + (XSharp.RT.Functions.__StringEquals(Global.Functions.G_ROK, "2011") ? "" : Global.Functions.G_ROK),
						"poplatok", "ks='VE1_2' and popis='" + EscapeSqlText(XSharp.Core.Functions.AllTrim((string)pPopis)) + "'");
				}

				// A_FillUsing is reset before the query, so it stays empty if the query reports an
				// error.
				Global.Functions.A_FillUsing = new __Array(new __Usual[0]);
				// Str may format ppoc with a comma decimal separator; StrTran makes it a dot so
				// SQL reads a number, for example "12,50" becomes "12.50". Rows come ordered by
				// tmst.
				SQLXBrowse = new VO.SQLSelect("select * from SpravPop_cisel" + (XSharp.RT.Functions.__StringEquals(Global.Functions.G_ROK, "2011") ? "" : Global.Functions.G_ROK) + " where ks='" + EscapeSqlText(pKS) + "'" +
					" and poplatok=" + XSharp.RT.Functions.StrTran(XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(ppoc)), ",", ".") +
					" order by tmst", Global.Functions.oSpojenie1);
				SQLXBrowse.Execute();
				// When ShowSelError_xide reports a failed select, the function returns NIL with
				// A_FillUsing empty.
				if (!UTILDZN.Functions.ShowSelError_xide(false, false, SQLXBrowse))
				{
					return __Usual._NIL;
				}
				if (!SQLXBrowse.EoF)
				{
					while (!SQLXBrowse.EoF)
					{
						// Each row adds one {popis, poplatok} pair.
						XSharp.RT.Functions.AAdd(Global.Functions.A_FillUsing, new __Array(new __Usual[] { SQLXBrowse.FIELDGET(new __Symbol("popis")), SQLXBrowse.FIELDGET(new __Symbol("poplatok")) }));
						SQLXBrowse.Skip();
					}
				}
				SQLXBrowse.Close();
				return __Usual._NIL;
			}
			finally
			{
				// ppoc and pKS are copied back, with pKS only when at least two arguments were
				// passed, so callers see looked-up and defaulted values.
				if (argCount >= 1)
				{
					args[0] = ppoc;
					if (argCount >= 2)
					{
						args[1] = pKS;
					}
				}
			}
		}

		[ClipperCallingConvention(new string[] { "pPravnyVztah", "aPravnyVztahNastavenie" })]
		public static __Usual SetLegalRelation(params __Usual[] args)
		{
			int argCount = args != null ? args.Length : 0;
			__Usual pPravnyVztah = argCount >= 1 ? args[0] : __Usual._NIL;
			__Usual aPravnyVztahNastavenie = argCount >= 2 ? args[1] : __Usual._NIL;
			try
			{
				string cPravnyVztah = "";

				// Lower-casing makes the comparisons below ignore case.
				cPravnyVztah = XSharp.Core.Functions.Lower((string)pPravnyVztah);
				// The flags are strings ".F."/".T.", not logical values. Positions 0 to 3 match
				// the four names tested below, and an unrecognised name leaves all four ".F.".
				// aPravnyVztahNastavenie refers to this same array, so setting aNastavenie changes
				// the returned value.
				__Array aNastavenie = new __Array(new __Usual[] { ".F.", ".F.", ".F.", ".F." });
				aPravnyVztahNastavenie = aNastavenie;
				if (XSharp.RT.Functions.__StringEquals(cPravnyVztah, "vlastník"))
				{
					aNastavenie[0] = ".T.";
				}
				else if (XSharp.RT.Functions.__StringEquals(cPravnyVztah, "správca"))
				{
					aNastavenie[1] = ".T.";
				}
				else if (XSharp.RT.Functions.__StringEquals(cPravnyVztah, "nájomca"))
				{
					aNastavenie[2] = ".T.";
				}
				else if (XSharp.RT.Functions.__StringEquals(cPravnyVztah, "užívateľ"))
				{
					aNastavenie[3] = ".T.";
				}
				return aPravnyVztahNastavenie;
			}
			finally
			{
				// Writes the new array back so a by-reference caller receives it too.
				if (argCount >= 2)
				{
					args[1] = aPravnyVztahNastavenie;
				}
			}
		}

		[ClipperCallingConvention(new string[] { "pSubor" })]
		public static unsafe __Usual OtvorPrilohuUpvs(params __Usual[] args)
		{
			int argCount = args != null ? args.Length : 0;
			__Usual pSubor = argCount >= 1 ? args[0] : __Usual._NIL;
			// Collects the unmanaged strings made by String2Psz; the finally block releases them
			// even if ShellExecute throws.
			List<IntPtr> pszList = new List<IntPtr>();
			try
			{
				// The extension is judged by the last three characters, upper-cased. An XML file
				// goes to Vizualizacia, and only if that returns true is a fixed PDF in the
				// G_TlacVzor folder opened. Any other file is opened directly with the "open"
				// verb.
				if (XSharp.RT.Functions.__StringEquals(XSharp.Core.Functions.Upper(XSharp.Core.Functions.Right((string)pSubor, 3)), "XML"))
				{
					if ((bool)EmailDLL.Functions.Vizualizacia(pSubor))
					{
						VOWin32APILibrary.Functions.ShellExecute(null, new __Psz(CompilerServices.String2Psz("open", pszList)), new __Psz(CompilerServices.String2Psz(Global.Functions.G_TlacVzor + "\\vizualizácia.PDF", pszList)), IntPtr.Zero, IntPtr.Zero, 1);
					}
				}
				else
				{
					VOWin32APILibrary.Functions.ShellExecute(null, new __Psz(CompilerServices.String2Psz("open", pszList)), new __Psz(CompilerServices.String2Psz((string)pSubor, pszList)), IntPtr.Zero, IntPtr.Zero, 1);
				}
				return __Usual._NIL;
			}
			finally
			{
				CompilerServices.String2PszRelease(pszList);
			}
		}

		/// <summary>
		/// Returns "" for NIL. Otherwise it returns the value's string form with each single quote
		/// doubled so it fits inside an SQL literal, for example a'b becomes a''b.
		/// </summary>
		private static string EscapeSqlText(__Usual value)
		{
			if (XSharp.RT.Functions.IsNil(value))
			{
				return "";
			}
			return XSharp.RT.Functions.AsString(value).Replace("'", "''");
		}
	}
}
