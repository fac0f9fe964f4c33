/*
 * Four late-bound OLE automation wrappers around submission web-service components: the two R1
 * functions fetch the list of submissions for a form type, and the two R2 functions fetch one
 * message by its id, either as the service's result object or as the XML string of its first
 * message. Each call creates a fresh COM object and checks its fInit property. It then calls
 * VytvorKlienta with GHttp_OPBK and NastavPrihlasovacieUdaje with the name and password read from
 * paramsam, in that order, before the query. All four use the Clipper calling convention, so
 * arguments arrive in q and are written back in finally for by-reference callers.
 */
using XSharp;
using System.Linq;
using System.Reflection.Emit;
using VOSDK = XSharp.VO.SDK;
/// <summary>Functions in NameSpace EmailDLL Converted</summary>
namespace EmailDLL
{
public static partial class Functions
{
/// <summary> (WS_R1_IRSP2) 20.10.23 verzia v3. vracia podania pre IRSP_DAP_MENO -> IRSP_DAP_HESLO rovnaku ako RB_TEAM - znak 7-nuly 0000000 8 cislo podania
/// </summary>
[XSharp.Internal.ClipperCallingConvention(new string[]{"pTyp"})]
public static __Usual WS_R1_IRSP2( params __Usual[] q)
{
	// Missing arguments become NIL. qqArgCount keeps the original count so the finally block only
	// writes back slots the caller actually passed.
	int _ARGCOUNT = q==null?0:q.Length;
    int qqArgCount = _ARGCOUNT;
	__Usual pTyp = _ARGCOUNT < 1 ? __Usual._NIL : q[0];
    try
    { 
        UTILDZN.Functions.debugwrite(__Usual._NIL,"DEBUG_GET_FORMULAR","WS_R1_IRSP2","Call from "+Global.Functions.G_TLAC_MIESTO," začiatok");
        object oEforms;
        string cNazov = "";
        string cKde = "";
        // test
        if (XSharp.Core.Functions.At("_test", XSharp.Core.Functions.Lower(Global.Functions.SQL_DATABAZA)) > 0 || Global.Functions.G_THINK || XSharp.RT.Functions.Val(Global.Functions.G_ROK) >= 2021)
        {
            // Reached only for a test database (name containing "_test" in any case), when G_THINK
            // is set, or when G_ROK is 2021 or later.
            cKde = (string)pTyp;
            // HladajTestFile turns the type into a file name. If that file exists, the service is
            // skipped and a canned result is returned instead.
            cNazov = (string)HladajTestFile( cKde );
            if (XSharp.Core.Functions.File(cNazov))
            {
                // Only the last character of pTyp is kept, e.g. pTyp "008" returns a one-element
                // array {"RB8"}.
                return new XSharp.__Array(new __Usual[]{ "RB" + XSharp.Core.Functions.Right((string)pTyp, 1u) });
            }
        }
        else
        {
            // Outside the conditions above the function returns NIL without contacting any
            // service.
            return __Usual._NIL;
        }

        // Without a service address in GHttp_OPBK there is nothing to connect to, so NIL is
        // returned.
        if (XSharp.RT.Functions.Empty(Global.Functions.GHttp_OPBK)) { return __Usual._NIL; }
        if (!Global.Functions.G_IR_Work) { return __Usual._NIL; }
        // update 1/2022
        if (__Usual.__InexactEquals(pTyp, "008"))      { pTyp = "esmao.eforms.form_3301"; }
        else if (__Usual.__InexactEquals(pTyp, "018")) { pTyp = "esmao.eforms.form_3300"; }
        else if (__Usual.__InexactEquals(pTyp, "015")) { pTyp = "esmao.eforms.form_1134"; }
        else if (__Usual.__InexactEquals(pTyp, "024")) { pTyp = "esmao.eforms.form_1200"; }
        else if (__Usual.__InexactEquals(pTyp, "016")) { pTyp = "esmao.eforms.form_1132"; }

        // By this point the short codes 008, 018, 015, 024 and 016 have been replaced by form
        // names using inexact comparison. Any other value reaches the service and the log
        // unchanged.
        UTILDZN.Functions.debugwrite(__Usual._NIL,"DEBUG_GET_FORMULAR","WS_R1_IRSP2","Call from "+Global.Functions.G_TLAC_MIESTO,"o:ZistiSpravy(pTyp)  Typ:"+pTyp);

        // A new COM instance is created on every call. A fInit of false is treated as a failed
        // registration of the component.
        oEforms	= new XSharp.OleAutoObject("vs2012lib.vsclass");
        if ((bool)XSharp.RT.Functions.IVarGet(oEforms, "fInit"))
        {
            XSharp.RT.Functions.Send(oEforms, "VytvorKlienta", Global.Functions.GHttp_OPBK);
            // Credentials are re-read from paramsam and trimmed on every call, so changes to
            // IRSP_DAP_MENO or IRSP_DAP_HESLO take effect without a restart.
            XSharp.RT.Functions.Send(oEforms, "NastavPrihlasovacieUdaje",
                XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ+".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'")),
                XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ+".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'")));

            // The raw ZistiSpravy result is returned as is, whereas WS_R1_RB_TEAM unpacks its
            // result into an array of ids.
            return XSharp.RT.Functions.Send(oEforms, "ZistiSpravy", pTyp);
        }
        else
        {
            // OZT reports the problem, then execution falls through to return NIL.
            UTILDZN.Functions.OZT("WS_R1 - Chyba","Pravdepodobne neplatná registrácia vs2012lib.vsclass");
        }

        return __Usual._NIL;
    }
    finally
    {
      // Runs on every exit, including early returns. A caller passing pTyp by reference gets the
      // mapped value back, e.g. "008" comes back as "esmao.eforms.form_3301".
      if (qqArgCount >= 1)  // pTyp
      {
         q[0] = pTyp;
      }
    }
}

/// <summary> (WS_R1_RB_TEAM) 20.10.23 extra pre RB
/// </summary>
[XSharp.Internal.ClipperCallingConvention(new string[]{"pTyp"})]
public static __Usual WS_R1_RB_TEAM( params __Usual[] q)
{
	int _ARGCOUNT = q==null?0:q.Length;
    int qqArgCount = _ARGCOUNT;
	__Usual pTyp = _ARGCOUNT < 1 ? __Usual._NIL : q[0];
    try
    { 
        object oTuCsTest;
        string cId = "";
        string cTyp = "";
        int nI;
        XSharp.__Array aOut = new XSharp.__Array(new __Usual[0]);

        // Same gate as WS_R1_IRSP2 but with a 2016 year threshold. There is no test-file shortcut
        // here.
        if (!(XSharp.Core.Functions.At("_test", XSharp.Core.Functions.Lower(Global.Functions.SQL_DATABAZA)) > 0 || Global.Functions.G_THINK || XSharp.RT.Functions.Val(Global.Functions.G_ROK) >= 2016))
        {
            return __Usual._NIL;
        }
        if (XSharp.RT.Functions.Empty(Global.Functions.GHttp_OPBK)) { return __Usual._NIL; }
        if (!Global.Functions.G_IR_Work) { return __Usual._NIL; }
        // TransformTypWS converts the incoming type with mode 2. The result is prefixed to build
        // the form name sent to ZistiSpravy.
        cTyp = (string)TransformTypWS(pTyp, 2);
        // update 1/2022 prechod na RBtal
        pTyp = "EISSAMO.Form." + cTyp;

        UTILDZN.Functions.debugwrite(__Usual._NIL,"DEBUG_GET_FORMULAR","WS_R1_RB_TEAM -  o:ZistiSpravy(pTyp)","Typ:"+pTyp);

        // Uses the tucs component instead of vsclass; the connection and credential steps are the
        // same.
        oTuCsTest			= new XSharp.OleAutoObject("vs2012lib.trimel.tucs.tucs");
        if ((bool)XSharp.RT.Functions.IVarGet(oTuCsTest, "fInit"))
        {
            XSharp.RT.Functions.Send(oTuCsTest, "VytvorKlienta", Global.Functions.GHttp_OPBK);
            XSharp.RT.Functions.Send(oTuCsTest, "NastavPrihlasovacieUdaje",
                XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ+".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'")),
                XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ+".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'")));
            // Converted to a plain object so its result property can be read by name.
            object oResult = __Usual.ToObject(XSharp.RT.Functions.Send(oTuCsTest, "ZistiSpravy", pTyp));
            // The logged count includes technical submissions, which are not filtered out below.
            UTILDZN.Functions.debugwrite(__Usual._NIL,"DEBUG_GET_FORMULAR","WS_R1_RB_TEAM",
                "Call from "+Global.Functions.G_TLAC_MIESTO,"Typ="+pTyp+"  Počet podaní (aj technických)="+XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(XSharp.RT.Functions.Send(XSharp.RT.Functions.IVarGet(oResult, "result"), "Count"))));
            // Count is re-read through late binding on each iteration. A Count of 0 skips the loop
            // and returns an empty array, not NIL.
            for (nI = 0; nI <= XSharp.RT.Functions.Send(XSharp.RT.Functions.IVarGet(oResult, "result"), "Count") - 1; nI++)
            {
                // Each element is fetched by zero-based index and cast to string before being
                // appended.
                cId = (string)XSharp.RT.Functions.Send(XSharp.RT.Functions.IVarGet(oResult, "result"), "Get", nI);
                XSharp.RT.Functions.AAdd(aOut, cId);
            }
            // Callers receive an array of submission id strings in the order the service lists
            // them.
            return aOut;
        }
        else
        {
            UTILDZN.Functions.OZT("WS_R1 - Chyba","Pravdepodobne neplatná registrácia vs2012lib.trimel.tucs.tucs");
        }

        return __Usual._NIL;
    }
    finally
    {
      // The caller's by-reference pTyp is replaced with the "EISSAMO.Form." name built above.
      if (qqArgCount >= 1)  // pTyp
      {
         q[0] = pTyp;
      }
    }
}

/// <summary> (WS_R2_IRSP2) 20.10.23 verzia v3. vracia podania pre IRSP_DAP_MENO -> IRSP_DAP_HESLO rovnaku ako RB_TEAM - znak 7-nuly 0000000 8 cislo podania
/// </summary>
[XSharp.Internal.ClipperCallingConvention(new string[]{"pId","pXml"})]
public static __Usual WS_R2_IRSP2( params __Usual[] q)
{
	int _ARGCOUNT = q==null?0:q.Length;
    int qqArgCount = _ARGCOUNT;
	__Usual pId = _ARGCOUNT < 1 ? __Usual._NIL : q[0];
	__Usual pXml = _ARGCOUNT < 2 ? __Usual._NIL : q[1];
    try
    { 
        object oTuCsTest, oSpravy, obSpravy, oSprava, oXmlData;
        string cXml = "";
        int nI;
        // pXml defaults to false, and that false is also what the finally block writes back.
        if (XSharp.RT.Functions.IsNil(pXml)) { pXml = false; }
        // Unlike the R1 functions, neither GHttp_OPBK emptiness nor G_IR_Work is checked before
        // connecting.
        oTuCsTest			= new XSharp.OleAutoObject("vs2012lib.trimel.IRSP.IRSP2");  // kvoli java nezapada tucs ani test
        if ((bool)XSharp.RT.Functions.IVarGet(oTuCsTest, "fInit"))
        {
               XSharp.RT.Functions.Send(oTuCsTest, "VytvorKlienta", Global.Functions.GHttp_OPBK);
               XSharp.RT.Functions.Send(oTuCsTest, "NastavPrihlasovacieUdaje",
                   XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ+".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'")),
                   XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ+".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'")));
               // The PrevezmiSpravu result carries errorCode, errorMessage and result, and each
               // branch below checks errorCode before using result.
               oSpravy          = __Usual.ToObject(XSharp.RT.Functions.Send(oTuCsTest, "PrevezmiSpravu", pId));
               if ((bool)pXml)
               {
                    // Any errorCode other than 0 counts as failure. In XML mode failures return an
                    // empty string.
                    if (__Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(oSpravy, "errorCode"), 0))
                    {
                       UTILDZN.Functions.OZT("WS_R2_IRSP2 (aj xml) (PrevezmiSpravu) ID:"+pId, XSharp.RT.Functions.IVarGet(oSpravy, "errorMessage"));
                       return "";
                    }
                    obSpravy         = __Usual.ToObject(XSharp.RT.Functions.IVarGet(oSpravy, "result"));
                    nI      = (int)XSharp.RT.Functions.Send(XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(obSpravy, "body")), "MessageContainer"), "count");
                    // Only the first entry (index 0) of body.MessageContainer is used; any further
                    // messages are ignored.
                    oSprava = __Usual.ToObject(XSharp.RT.Functions.Send(XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(obSpravy, "body")), "MessageContainer"), "get", 0));
                    // VratXMLData returns its own errorCode, errorMessage and result_string, so it
                    // is checked separately.
                    oXmlData = __Usual.ToObject(XSharp.RT.Functions.Send(oSprava, "VratXMLData"));
                    if (__Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(oXmlData, "errorCode"), 0))
                    {
                       UTILDZN.Functions.OZT("WS_R2_IRSP2 (aj xml) (VratXMLData())", XSharp.RT.Functions.IVarGet(oXmlData, "errorMessage"));
                       return "";
                    }
                    else
                    {
                       cXml    = (string)XSharp.RT.Functions.IVarGet(oXmlData, "result_string");
                    }
                    // Only the first 30 characters of the XML are logged.
                    UTILDZN.Functions.debugwrite(__Usual._NIL,"DEBUG_GET_FORMULAR","WS_R2_IRSP2",
                                      "Call from "+Global.Functions.G_TLAC_MIESTO,"xml="+XSharp.Core.Functions.Left(cXml,30u));
                    // An empty XML is reported but still returned, so the caller gets "" just as
                    // on the error paths.
                    if (XSharp.RT.Functions.Empty(cXml))
                    {
                        UTILDZN.Functions.OZT("WS_R2_IRSP2", "Prázdne xml");
                    }
                   return cXml;
               }
               else
               {
                  if (__Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(oSpravy, "errorCode"), 0))
                  {
                     UTILDZN.Functions.OZT("WS_R2_IRSP2 (bez xml) (PrevezmiSpravu) ID:"+pId, XSharp.RT.Functions.IVarGet(oSpravy, "errorMessage"));
                     // In non-XML mode a service error returns NIL rather than an empty string.
                     return __Usual._NIL;
                  }
                  UTILDZN.Functions.debugwrite(__Usual._NIL,"DEBUG_GET_FORMULAR","WS_R2_IRSP2",
                                      "Call from "+Global.Functions.G_TLAC_MIESTO,"(bez xml) (PrevezmiSpravu) ID:"+pId);

                  // The whole result object is returned for the caller to navigate itself.
                  return XSharp.RT.Functions.IVarGet(oSpravy, "result");
               }
        }
        else
        {
            UTILDZN.Functions.OZT("WS_R2_IRSP2 - Chyba","Pravdepodobne neplatná registrácia vs2012lib.trimel.IRSP.IRSP2");
        }
        
        // Reached only when fInit is false; returns "" in both modes.
        return "";
    }
    finally
    {
      // Only pXml is written back; pId is never changed.
      if (qqArgCount >= 2)  // pXml
      {
         q[1] = pXml;
      }
    }
}

/// <summary> (WS_R2_RB_TEAM) 20.10.23 extra pre RB
/// </summary>
[XSharp.Internal.ClipperCallingConvention(new string[]{"pId","pXml"})]
public static __Usual WS_R2_RB_TEAM( params __Usual[] q)
{
	int _ARGCOUNT = q==null?0:q.Length;
    int qqArgCount = _ARGCOUNT;
	__Usual pId = _ARGCOUNT < 1 ? __Usual._NIL : q[0];
	__Usual pXml = _ARGCOUNT < 2 ? __Usual._NIL : q[1];
    try
    { 
        object oTuCsTest, oSpravy, obSpravy, oSprava, oXmlData;
        string cXml = "";
        int nI;
        
        // Same flow as WS_R2_IRSP2 with the tucs component in place of IRSP2.
        if (XSharp.RT.Functions.IsNil(pXml)) { pXml = false; }
        
        // update 1/2022 prechod na RBtal
        oTuCsTest		= new XSharp.OleAutoObject("vs2012lib.trimel.tucs.tucs");
        if ((bool)XSharp.RT.Functions.IVarGet(oTuCsTest, "fInit"))
        {
            XSharp.RT.Functions.Send(oTuCsTest, "VytvorKlienta", Global.Functions.GHttp_OPBK);
            XSharp.RT.Functions.Send(oTuCsTest, "NastavPrihlasovacieUdaje",
                XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ+".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'")),
                XSharp.Core.Functions.AllTrim((string)UTILDZN.Functions.SelectValueString(Global.Functions.SQL_UCTZDROJ+".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'")));
            oSpravy          = __Usual.ToObject(XSharp.RT.Functions.Send(oTuCsTest, "PrevezmiSpravu", pId));
            if ((bool)pXml)
            {
                // In XML mode both the message fetch and VratXMLData errors are reported with OZT
                // and return "".
                if (__Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(oSpravy, "errorCode"), 0))
                {
                    UTILDZN.Functions.OZT("WS_R2_RB_TEAM (aj xml) (PrevezmiSpravu) ID:"+pId, XSharp.RT.Functions.IVarGet(oSpravy, "errorMessage"));
                    return "";
                }
                obSpravy         = __Usual.ToObject(XSharp.RT.Functions.IVarGet(oSpravy, "result"));
                nI      = (int)XSharp.RT.Functions.Send(XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(obSpravy, "body")), "MessageContainer"), "count");
                // As in WS_R2_IRSP2, only the first message of MessageContainer is converted to
                // XML.
                oSprava = __Usual.ToObject(XSharp.RT.Functions.Send(XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.IVarGet(obSpravy, "body")), "MessageContainer"), "get", 0));
                oXmlData = __Usual.ToObject(XSharp.RT.Functions.Send(oSprava, "VratXMLData"));
                if (__Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(oXmlData, "errorCode"), 0))
                {
                    UTILDZN.Functions.OZT("WS_R2_RB_TEAM (aj xml) (VratXMLData())", XSharp.RT.Functions.IVarGet(oXmlData, "errorMessage"));
                    return "";
                }
                else
                {
                    cXml    = (string)XSharp.RT.Functions.IVarGet(oXmlData, "result_string");
                }
                UTILDZN.Functions.debugwrite(__Usual._NIL,"DEBUG_GET_FORMULAR","WS_R2_RB_TEAM",
                    "Call from "+Global.Functions.G_TLAC_MIESTO,"xml="+XSharp.Core.Functions.Left(cXml,30u));
                
                // An empty XML is warned about but returned unchanged.
                if (XSharp.RT.Functions.Empty(cXml))
                {
                    UTILDZN.Functions.OZT("WS_R2_RB_TEAM", "Prázdne xml");
                }
                return cXml;
            }
            else
            {
                // The non-XML branch returns NIL on error and writes no debug entry, unlike
                // WS_R2_IRSP2.
                if (__Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(oSpravy, "errorCode"), 0))
                {
                    UTILDZN.Functions.OZT("WS_R2_RB_TEAM (bez xml) (PrevezmiSpravu) ID:"+pId, XSharp.RT.Functions.IVarGet(oSpravy, "errorMessage"));
                    return __Usual._NIL;
                }
                return XSharp.RT.Functions.IVarGet(oSpravy, "result");
            }
        }
        else
        {
            UTILDZN.Functions.OZT("WS_R2_RB_TEAM - Chyba","Pravdepodobne neplatná registrácia vs2012lib.trimel.tucs.tucs");
        }
        
        // Returned only when fInit is false.
        return "";
    }
    finally
    {
      // Writes back the defaulted pXml when the caller passed two arguments.
      if (qqArgCount >= 2)  // pXml
      {
         q[1] = pXml;
      }
    }
}

}
}
