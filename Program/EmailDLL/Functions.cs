/*
 * Static helpers for a document workflow that find form template files, read an e-form's XML text,
 * attach files to records, and build a label for a general-agenda type. Most methods take
 * Clipper-style positional arguments from a params array and use NIL for any that are missing.
 * Some of them copy a defaulted argument back into that array in a finally block. Global flags
 * such as G_THINK, G_ZENMENEX, G_IRSP2 and G_IR_Work choose the branch taken. Messages go out
 * through OZT and debugwrite, and COM objects are created by ProgID with their fInit property
 * checked.
 */
using System;
using XSharp;
using VO;
using static Global.Functions;
using static UTILDZN.Functions;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;

namespace EmailDLL
{
public static partial class Functions
{
public static void NoOpFirst()
{
}
public static void NoOpSecond()
{
}

[XSharp.Internal.ClipperCallingConvention(new string[] { "pSenderID", "pVec", "pTxtPreXML", "ptest", "pPouceniePreXML", "pOdkialVolane" })]
public static __Usual CreateSerialize(params __Usual[] _p_args)
{
	// A null params array counts as zero arguments, so every parameter below then becomes NIL.
	int nArgs = _p_args != null ? _p_args.Length : 0;
	var pSenderID = nArgs>0 ? _p_args[0] : __Usual._NIL;
	var pVec = nArgs>1 ? _p_args[1] : __Usual._NIL;
	var pTxtPreXML = nArgs>2 ? _p_args[2] : __Usual._NIL;
	var ptest = nArgs>3 ? _p_args[3] : __Usual._NIL;
	var pPouceniePreXML = nArgs>4 ? _p_args[4] : __Usual._NIL;
	var pOdkialVolane = nArgs>5 ? _p_args[5] : __Usual._NIL;
	try
	{
		
		if (__Usual.__InexactEquals(pOdkialVolane, __Usual._NIL))
		{
			pOdkialVolane = "";
		}
		
		// The array stays empty on every path, so callers always get an empty array back.
		var aResult = new __Array( new __Usual[0] );
		
		if (Right( (string)aTlacOknoUpvs[4], 4u) == "_out")
		{
			if (G_MONITOR1)
			{
				// The value is wrapped in x characters on both sides, so leading or trailing
				// spaces in it show up in the message.
				OZT( "bez Serialize - výstupného fomátu", (__Usual)"x" + aTlacOknoUpvs[4] + (__Usual)"x" );
			}
		}
		
		var oTfile = new OleAutoObject("vs2012lib.General.tfile");
		// A failed initialisation only shows a message; execution continues to the form checks.
		if (!oTfile.fInit)
		{
			OZT( "PrevodDoUTF8 - Chyba", "Pravdepodobne neplatná registrácia vs2012lib.vsclass" );
		}
		
		// The flags are tested in a fixed order and only the first match shows its message. For
		// example, with both GFormular999 and G_ZENMENEX set, only the Formular999 message
		// appears.
		if (GFormular999  ||  __StringEquals(G_T_FORMULAR, "Formular999"))
		{
			OZT( "CreateSerialize nezapojené", "GFormular999  .or. G_T_FORMULAR=Formular999" );
		}
		else
		if (GFormular_UradnyList  ||  __StringEquals(G_T_FORMULAR, "UradnyList"))
		{
			OZT( "CreateSerialize nezapojené", "GFormular_UradnyList  .or. G_T_FORMULAR=UradnyList" );
		}
		else
		if (G_ZENMENEX)
		{
			OZT( "CreateSerialize nezapojené", "G_ZENMENEX" );
		}
		else
		if (G_Telbetec)
		{
			OZT( "CreateSerialize nezapojené", "G_Telbetec" );
		}
		else
		{
			// pOdkialVolane defaults to an empty string, so the debug text is then just
			// "/CreateSerialize".
			debugwrite( __Usual._NIL, "DEBUG_TLAČ", pOdkialVolane + (__Usual)"/CreateSerialize", "OTHERWISE" );
			OZT( "CreateSerialize", "Neznámy formulár (GFormular999,GFormular_UradnyList,VseobecnaAgenda) alebo !G_ZENMENEX a !G_Telbetec" );
		}
		
		return (__Usual)aResult;
	}
	finally
	{
		if ( nArgs >= 6)
		{
			// The defaulted value is written back only when the caller passed all six arguments; a
			// shorter array has no slot for it.
			_p_args[5]=pOdkialVolane;
		}
	}
}

[XSharp.Internal.ClipperCallingConvention(new string[] { "pTyp" })]
public static __Usual HladajTestFile(params __Usual[] _p_args)
{
	int nArgs = _p_args != null ? _p_args.Length : 0;
	var pTyp = nArgs>0 ? _p_args[0] : __Usual._NIL;
	// The path is built twice: first as a .txt candidate, and then as an .xml candidate if the
	// .txt file does not exist.
	string xRet= "";
	
	if ( G_THINK )
	{
		if (G_ZENMENEX)
		{
			if (G_IRSP2)
			{
				xRet = (string)((__Usual)"c:\\popl2011_OPBK\\formulare\\Dravelin\\esmao_" + pTyp + (__Usual)".txt");
			}
			else
			{
				xRet = (string)((__Usual)"c:\\popl2011_OPBK\\formulare\\_ZenmeNex\\eISSAMO_" + pTyp + (__Usual)".txt");
			}
		}
		else
		{
			xRet = (string)((__Usual)"c:\\popl2011_OPBK\\formulare\\_Esmao\\esmao_" + pTyp + (__Usual)".txt");
		}
	}
	else
	{
		if (G_ZENMENEX)
		{
			if (G_IRSP2)
			{
				xRet = (string)((__Usual)(G_TlacVzor + "\\formulare\\Dravelin\\esmao_") + pTyp + (__Usual)".txt");
			}
			else
			{
				xRet = (string)((__Usual)(G_TlacVzor + "\\formulare\\eISSAMO_") + pTyp + (__Usual)".txt");
			}
		}
		else
		{
			xRet = (string)((__Usual)(G_TlacVzor + "\\formulare\\esmao_") + pTyp + (__Usual)".txt");
		}
	}
	
	// Only the .txt candidate is checked for existence; the .xml path further down is returned
	// unchecked.
	if (File( xRet ))
	{
		return xRet;
	}
	
	if (G_THINK)
	{
		if (G_ZENMENEX)
		{
			if (G_IRSP2)
			{
				xRet = (string)((__Usual)"c:\\popl2011_OPBK\\formulare\\Dravelin\\esmao_" + pTyp + (__Usual)".xml");
			}
			else
			{
				xRet = (string)((__Usual)"c:\\popl2011_OPBK\\formulare\\_ZenmeNex\\eISSAMO_" + pTyp + (__Usual)".xml");
			}
		}
		else if (__StringEquals(G_VERSION, "Velrifen"))
		{
			// Only the listed codes are remapped. Any other pTyp leaves xRet holding the .txt path
			// that File just failed to find. For example, pTyp "018" gives Form3300.xml, while
			// "099" returns the missing esmao_099.txt path.
			if (__Usual.__InexactEquals(pTyp, "018"))
			{
				xRet = "c:\\popl2018_OPBK\\formulare\\velrifen\\Form3300.xml";
			}
			else if (__Usual.__InexactEquals(pTyp, "015"))
			{
				xRet = "c:\\popl2018_OPBK\\formulare\\velrifen\\Form1134.xml";
			}
			else if (__Usual.__InexactEquals(pTyp, "024"))
			{
				xRet = "c:\\popl2018_OPBK\\formulare\\velrifen\\Form1200.xml";
			}
			else if (__Usual.__InexactEquals(pTyp, "016"))
			{
				xRet = "c:\\popl2018_OPBK\\formulare\\velrifen\\Form1200.xml";
			}
			else if (__Usual.__InexactEquals(pTyp, "036"))
			{
				xRet = "c:\\popl2018_OPBK\\formulare\\velrifen\\Form1200.xml";
			}
			else if (__Usual.__InexactEquals(pTyp, "012"))
			{
				xRet = "c:\\popl2018_OPBK\\formulare\\velrifen\\Form1200.xml";
			}
		}
		else
		{
			xRet = (string)((__Usual)"c:\\popl2011_OPBK\\formulare\\_Esmao\\esmao_" + pTyp + (__Usual)".xml");
		}
	}
	else
	{
		// Outside G_THINK, the .xml lookup for ZENMENEX ignores G_IRSP2, unlike the .txt lookup
		// above.
		if (G_ZENMENEX)
		{
			xRet = (string)((__Usual)(G_TlacVzor + "\\formulare\\eISSAMO_") + pTyp + (__Usual)".xml");
		}
		else
		{
			xRet = (string)((__Usual)(G_TlacVzor + "\\formulare\\esmao_") + pTyp + (__Usual)".xml");
		}
	}
	
	return xRet;
}

[XSharp.Internal.ClipperCallingConvention(new string[] { "pSubor" })]
public static __Usual Nacitaj_eForm(params __Usual[] _p_args)
{
	int nArgs = _p_args != null ? _p_args.Length : 0;
	var pSubor = nArgs>0 ? _p_args[0] : __Usual._NIL;
	object oConverter;
	string xRet = "";
	
	oConverter = new OleAutoObject( "vs2012lib.General.tfile" );
	
	// When G_IRSP2 is off, an argument longer than 250 characters is returned unchanged as the
	// result without any file being read.
	if (!G_IRSP2 && Len(pSubor) > 250)
	{
		xRet = (string)pSubor;
		OZT("Upozornenie:Nemalo by nastať", xRet);
		return xRet;
	}
	
	if ((bool)IVarGet(oConverter, "fInit"))
	{
		// The converter's XMLString_From_XMLFile call returns an object, and its Result_String
		// property supplies the text.
		xRet = (string)IVarGet(__Usual.ToObject(Send(oConverter, "XMLString_From_XMLFile", pSubor)), "Result_String");
		
		if (Empty(xRet))
		{
			OZT( "Upozornenie", "eform je prázdny" );
			// When the converter yields nothing, the raw file contents are used as a fallback.
			xRet = MemoRead( (string)pSubor );
		}
		
		if (Empty( xRet ))
		{
			OZT( "Upozornenie", (__Usual)"Súbor " + pSubor + (__Usual)" je prázdny" );
			// The return type is mixed: text on success, logical false when both reads are empty,
			// and an empty string when the converter did not initialise.
			return false;
		}
	}
	else
	{
		OZT( "WS_R2 - Nacitaj_eForm - Chyba", "Pravdepodobne neplatná registrácia vs2012lib.General.tfile" );
	}
	
	return xRet;
}

[XSharp.Internal.ClipperCallingConvention(new string[] { "pID_Upvs", "pID_Zaznam", "ptmstdoklad", "pOdosliDoUpvs" })]
public static __Usual OdosliDoUpvs(params __Usual[] _p_args)
{
	int nArgs = _p_args != null ? _p_args.Length : 0;
	var pID_Upvs = nArgs>0 ? _p_args[0] : __Usual._NIL;
	var pID_Zaznam = nArgs>1 ? _p_args[1] : __Usual._NIL;
	var ptmstDoklad = nArgs>2 ? _p_args[2] : __Usual._NIL;
	var pOdosliDoUpvs = nArgs>3 ? _p_args[3] : __Usual._NIL;
	OleAutoObject oIRSP;
	try
	{
		if (__Usual.__InexactEquals(pOdosliDoUpvs, __Usual._NIL))
		{
			// When the caller omits the send flag, it defaults to false and is written back in the
			// finally block.
			pOdosliDoUpvs = false;
		}
		
		if (!G_IR_Work)
		{
			debugwrite( __Usual._NIL, "DEBUG_TLAČ", G_TLAC_MIESTO + "/OdosliDoUpvs", "IRSP=NIE  R_ZAZNAM=29 Jan 2021 09:39:23:070", "Bez odoslania do UPVS" );
			// With G_IR_Work off, the call reports success without sending anything.
			return true;
		}
		
		oIRSP = new OleAutoObject( "vs2012lib.fenrevia.irsp.irsp" );
		
		OZT( "OdosliDoUpvs", "Pravdepodobne neplatná registrácia vs2012lib.vsclass" );
		// When G_IR_Work is on, the method shows the message and reports failure.
		return false;
	}
	finally
	{
		if (nArgs >= 4)
		{
			_p_args[3] = pOdosliDoUpvs;
		}
	}
}

[XSharp.Internal.ClipperCallingConvention(new string[] { "sCesta" })]
public static __Usual PDFCreator(params __Usual[] _p_args)
{
	int nArgs = _p_args != null ? _p_args.Length : 0;
	var sCesta = nArgs>0 ? _p_args[0] : __Usual._NIL;
	
	OZT("RunWordSQL_Posta","PDFCreator nezapojený");
	return "";
}

[XSharp.Internal.ClipperCallingConvention(new string[] { "pID_ZAZNAM", "pStartFolder", "pOznam", "pMeta_name", "pMeta_version", "pNaOdoslanie" })]
public static __Usual PripojPrilohu_IRSP(params __Usual[] _p_args)
{
	int nArgs = _p_args != null ? _p_args.Length : 0;
	var pID_ZAZNAM = nArgs>0 ? _p_args[0] : __Usual._NIL;
	var pStartFolder = nArgs>1 ? _p_args[1] : __Usual._NIL;
	var pOznam = nArgs>2 ? _p_args[2] : __Usual._NIL;
	var pMeta_name = nArgs>3 ? _p_args[3] : __Usual._NIL;
	var pMeta_version = nArgs>4 ? _p_args[4] : __Usual._NIL;
	var pNaOdoslanie = nArgs>5 ? _p_args[5] : __Usual._NIL;
	object oRet;
	object oResult;
	int nRet = 0;
	string sRet = "";
	string sSqlStrMassage = "";
	try
	{
		if (__Usual.__InexactEquals(pNaOdoslanie, __Usual._NIL))
		{
			pNaOdoslanie = false;
		}
		
		if (G_THINK)
		{
			debugwrite( __Usual._NIL, "DEBUG_TLAČ", G_TLAC_MIESTO, "PripojPrilohu_IRSP", (__Usual)"pID_ZAZNAM:" + pID_ZAZNAM + (__Usual)" GEvcZaznamRok:" + (__Usual)AllTrim(Str(GEvcZaznamRok)) );
			// In G_THINK mode the file goes straight into the DMS. A return of -1 marks a failure,
			// and any other value is used as the new metadata row id.
			nRet = (int)WS_ZapisDoDMS( "pošta", pID_ZAZNAM, GEvcZaznamRok, G_KOD_POSTA, pStartFolder, __Usual._NIL, "PripojPrilohu_IRSP" );
			
			sRet = AllTrim( Str( nRet ) );
			if (nRet == -1)
			{
				OZT( "RunWordSQL", "WS_ZapisDoDMS - Chyba pri zápise do DMS" );
				return "";
			}
			
			// At returns 0 when ".xml" is absent, so only non-XML attachments get the zar_uzivatel
			// update.
			if (At( ".xml", Lower( (string)pStartFolder ) ) == 0)
			{
				// Single quotes in G_KOD_POSTA are doubled so the value stays inside the SQL
				// string literal. The id is inserted unquoted here, as the numeric text from
				// WS_ZapisDoDMS.
				sSqlStrMassage = "update " + SQL_UCTZDROJ + ".dbo.dms_metadata set zar_uzivatel='" + (G_KOD_POSTA ?? "").Replace("'", "''") + "' where id=" + sRet;
				
				// A failed statement is rolled back and the method returns an empty string; a
				// successful one is committed.
				if (!(bool)Send( oShellOkno, "StmtExec", sSqlStrMassage ))
				{
					Send( oShellOkno, "Rollback" );
					return "";
				}
				
				Send( oShellOkno, "commit" );
			}
			
			return sRet;
		}
		
		if (!G_IR_Work)
		{
			debugwrite( __Usual._NIL, "DEBUG_TLAČ", G_TLAC_MIESTO, "PripojPrilohu_IRSP", "IRSP=NIE 200983" );
			// This fixed string is returned without contacting the service.
			return "200983";
		}
		
		oRet = new OleAutoObject( "vs2012lib.fenrevia.irsp.irsp" );
		
		if (!(bool)IVarGet( oRet, "fInit" ))
		{
			OZT( "PripojPrilohu", "Pravdepodobne neplatná registrácia vs2012lib.vsclass" );
			return "";
		}
		
		// The client is created first, and then the user name and password are read from the
		// paramsam rows for IRSP_DAP_MENO and IRSP_DAP_HESLO.
		Send( oRet, "VytvorKlienta", GHttp_OPBK );
		Send( oRet, "NastavPrihlasovacieUdaje",
			AllTrim( (string)SelectValueString( SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'" ) ),
			AllTrim( (string)SelectValueString( SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'" ) ) );
		
		oResult = __Usual.ToObject( Send( oRet, "PripojPrilohuKZaznamu", pID_ZAZNAM, pStartFolder, pMeta_name, pMeta_version, pNaOdoslanie ) );
		
		// Any non-zero ErrorCode shows ErrorMessage and yields an empty string. On success, the
		// result object's Result value is used as the DMS row id below.
		if (__Usual.__InexactNotEquals( IVarGet( oResult, "ErrorCode" ), 0 ))
		{
			OZT( "PripojPrilohuKZaznamu", IVarGet( oResult, "ErrorMessage" ) );
			return "";
		}
		
		// The confirmation box appears only when pOznam is supplied and is true.
		if (__Usual.__InexactNotEquals( pOznam, __Usual._NIL ) && (bool)pOznam)
		{
			new InfoBox( __Usual._NIL, "PripojPrilohu", (__Usual)"Príloha " + pStartFolder + (__Usual)" bola pripojená ..." ).Show();
		}
		
		debugwrite( __Usual._NIL, "DEBUG_TLAČ", G_TLAC_MIESTO, "PripojPrilohu_IRSP", (__Usual)"ID_ZAZNAM=" + pID_ZAZNAM + (__Usual)" StartFolder=" + pStartFolder + (__Usual)" " + IVarGet( oResult, "result" ) + (__Usual)" aut.zápis do DMS" );
		
		if (At( ".xml", Lower( (string)pStartFolder ) ) == 0)
		{
			// Unlike the G_THINK branch, the id here comes from the service result and is quoted,
			// with its single quotes doubled.
			sSqlStrMassage = "update " + SQL_UCTZDROJ + ".dbo.dms_metadata set zar_uzivatel='" + (G_KOD_POSTA ?? "").Replace("'", "''") + "' where id='" + AsString( IVarGet( oResult, "Result" ) ).Replace("'", "''") + "'";
			
			if (!(bool)Send( oShellOkno, "StmtExec", sSqlStrMassage ))
			{
				Send( oShellOkno, "Rollback" );
				return "";
			}
			
			Send( oShellOkno, "commit" );
		}
		
		// The service result is returned as is, whether or not the metadata update ran.
		return IVarGet( oResult, "result" );
	}
	finally
	{
		if (nArgs >= 6)
		{
			_p_args[5] = pNaOdoslanie;
		}
	}
}

[XSharp.Internal.ClipperCallingConvention(new string[] { "pTyp" })]
public static __Usual TypVseobecnejAgendy(params __Usual[] _p_args)
{
	int nArgs = _p_args != null ? _p_args.Length : 0;
	var pTyp = nArgs>0 ? _p_args[0] : __Usual._NIL;
	string xRet = "";
	
	// The suffixes are appended in the fixed order vr, fd, KSC, whatever their order inside pTyp.
	// For example, "KSC_vr" gives "Všeobecná agenda do vlastných rúk - pečatené".
	xRet = "Všeobecná agenda";
	
	// At matches case-sensitively, so "VR" would not add the suffix.
	if (At( "vr", (string)pTyp ) != 0)
	{
		xRet = xRet + " do vlastných rúk";
	}
	
	if (At( "fd", (string)pTyp ) != 0)
	{
		xRet = xRet + " s fikciou doručenia";
	}
	
	if (At( "KSC", (string)pTyp ) != 0)
	{
		xRet = xRet + " - pečatené";
	}
	
	return xRet;
}
}
}
