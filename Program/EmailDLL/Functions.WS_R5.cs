/*
 * Loads a test e-form's HTML and confirms receipt of a message through an OLE automation object.
 * WS_R2Test_RB_TEAM picks the form type, locates the test file with HladajTestFile and reads it
 * with Nacitaj_eForm. Both WS_R5 functions follow the same order: early success when confirmation
 * is blocked or G_THINK is set, then create the object, check fInit, call VytvorKlienta, set
 * credentials from paramsam, and call PotvrdPrevzatieSpravy. They differ in the ProgID and in the
 * arguments passed to PotvrdPrevzatieSpravy.
 */
using XSharp;
using XSharp.Internal;

namespace EmailDLL {
	public static partial class Functions  {

        /// <summary>
        /// Nacitanie formulara WS_TEST_RB_TEAM
        /// </summary>
        [ClipperCallingConvention(new string[] { "pTyp" })]
        public static __Usual WS_R2Test_RB_TEAM(params __Usual[] q) {
            // Under the Clipper calling convention a missing argument becomes NIL instead of
            // raising an error.
            var pTyp = q != null && q.Length >= 1 ? q[0] : __Usual._NIL;

            string vHTML;
            string vSubor;

            string cTyp;
            vHTML = "";

            // With G_IRSP2 set, the caller's type is used unchanged; otherwise TransformTypWS
            // converts it using mode 2.
            if ( Global.Functions.G_IRSP2 ) {
                cTyp = pTyp;
            } else {
                cTyp = TransformTypWS(pTyp, 2);
            }

            vSubor = HladajTestFile(  cTyp );

            // A missing file yields an empty string, which is the same result an empty form would
            // give.
            if (!XSharp.Core.Functions.File(vSubor)) {
                return "";
            }
                
            vHTML = Nacitaj_eForm( vSubor );

            return vHTML;
        }

        /// <summary>
        /// Potvrdenie prevzatia spravy 
        /// </summary>
        [ClipperCallingConvention(new string[] { "pId", "pDruh" })]
        public static __Usual WS_R5_IRSP2(params __Usual[] q) {
            var pID =   q != null && q.Length >= 1 ? q[0] : __Usual._NIL;                // id spravy
            var pDruh = q != null && q.Length >= 2 ? q[1] : __Usual._NIL;

            var mObj    = new object();
            var mResult    = new object();
         
            // When confirmation is blocked, the user gets a warning but the function still returns
            // true, so nothing is sent to the service.
            if ( Global.Functions.GBlokujPotvrdeniePrevzatiaPodania ) {
                  UTILDZN.Functions.OZT("Upozornenie","Potvrdenie prevzatia podania je blokované");
                  return true;
            }

            // G_THINK skips the OLE object entirely and reports success.
            if ( Global.Functions.G_THINK ) {
                return true;
            }
          
            mObj = new OleAutoObject("vs2012lib.trimel.IRSP.IRSP2");
            // If fInit is false, the else branch shows an error, writes a debug line and returns
            // false.
            if ((bool) XSharp.RT.Functions.IVarGet(mObj, "fInit")) {
                 XSharp.RT.Functions.Send(mObj, "VytvorKlienta", Global.Functions.GHttp_OPBK);
                           
                 // Credentials are read on every call from paramsam in the SQL_UCTZDROJ database
                 // (kod IRSP_DAP_MENO and IRSP_DAP_HESLO) and trimmed. They are set after
                 // VytvorKlienta, so they apply to the newly created client.
                 XSharp.RT.Functions.Send(mObj, "NastavPrihlasovacieUdaje", XSharp.Core.Functions.AllTrim((string) UTILDZN.Functions.SelectValueString( Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'" )), XSharp.Core.Functions.AllTrim((string) UTILDZN.Functions.SelectValueString( Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'" )));               

                 // pID is passed both first and third, with pDruh in between.
                 mResult = __Usual.ToObject(XSharp.RT.Functions.Send(mObj, "PotvrdPrevzatieSpravy", pID, pDruh, pID));

                 // Any errorCode that is not inexactly equal to 0 shows errorMessage under this
                 // function's name and returns false.
                 if ( __Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(mResult, "errorCode"), 0) ) {
                          UTILDZN.Functions.OZT("WS_R5_IRSP2", XSharp.RT.Functions.IVarGet(mResult, "errorMessage"));
                          return false;
                 }
            } else {
                    UTILDZN.Functions.OZT("WS_R5_IRSP2 - Chyba", "Pravdepodobne neplatná registrácia vs2012lib.vsclass");
                    // The debug label depends on pDruh: a value of 2 writes "Prevzatie", and any
                    // other value, NIL included, writes "Odmietnutie".
                    UTILDZN.Functions.debugwrite( __Usual._NIL, "DEBUG_GET_FORMULAR", "WS_R5_IRSP2", (__Usual) "pID=" + pID + (__Usual) " druh=" + (__Usual) (!__Usual.__InexactEquals(pDruh, 2) ? "Odmietnutie" : "Prevzatie"));
                    return false;
            } 

            return true;
		}

        /// <summary>
        /// Potvrdenie prevzatia spravy 
        /// </summary>
        [ClipperCallingConvention(new string[] { "pId", "pDruh" })]
        public static __Usual WS_R5_RB_TEAM(params __Usual[] q) {
            var pID =   q != null && q.Length >= 1 ? q[0] : __Usual._NIL;                // id spravy
            var pDruh = q != null && q.Length >= 2 ? q[1] : __Usual._NIL;

            var mObj    = new object();
            var mResult    = new object();
         
            if ( Global.Functions.GBlokujPotvrdeniePrevzatiaPodania ) {
                  UTILDZN.Functions.OZT("Upozornenie","Potvrdenie prevzatia podania je blokované");
                  return true;
            }

            if ( Global.Functions.G_THINK ) {
                return true;
            }
          
            mObj = new OleAutoObject("vs2012lib.trimel.tucs.tucs");
            if ((bool) XSharp.RT.Functions.IVarGet(mObj, "fInit")) {
                 XSharp.RT.Functions.Send(mObj, "VytvorKlienta", Global.Functions.GHttp_OPBK);
                           
                 XSharp.RT.Functions.Send(mObj, "NastavPrihlasovacieUdaje", XSharp.Core.Functions.AllTrim((string) UTILDZN.Functions.SelectValueString( Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'" )), XSharp.Core.Functions.AllTrim((string) UTILDZN.Functions.SelectValueString( Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'" )));               

                 // Only pID is passed here. pDruh is read only for the debug line in the failure
                 // branch.
                 mResult = __Usual.ToObject(XSharp.RT.Functions.Send(mObj, "PotvrdPrevzatieSpravy", pID));

                 if ( __Usual.__InexactNotEquals(XSharp.RT.Functions.IVarGet(mResult, "errorCode"), 0) ) {
                          UTILDZN.Functions.OZT("WS_R5_RB_TEAM", XSharp.RT.Functions.IVarGet(mResult, "errorMessage"));
                          return false;
                 }
            } else {
                    UTILDZN.Functions.OZT("WS_R5_RB_TEAM - Chyba", "Pravdepodobne neplatná registrácia vs2012lib.vsclass");
                    // Same labelling as in WS_R5_IRSP2: pDruh 2 gives "Prevzatie" and anything
                    // else gives "Odmietnutie".
                    UTILDZN.Functions.debugwrite( __Usual._NIL, "DEBUG_GET_FORMULAR", "WS_R5_RB_TEAM", (__Usual) "pID=" + pID + (__Usual) " druh=" + (__Usual) (!__Usual.__InexactEquals(pDruh, 2) ? "Odmietnutie" : "Prevzatie"));
                    return false;
            } 

            return true;
		}

    }
}
