/*
 * Drives Word through COM interop to open a print template and to find the control text that
 * belongs to it. WordAplication starts a new Word instance and stores it in the globals G_oApp,
 * G_oDocs, GWordVerzia and G_oVzor, together with its Documents collection, its version and the
 * opened document. It passes template preparation to NaplnVzor before any file is opened. For
 * version strings containing 15.0 or 16.0 it calls WordAplication_View to set up the active
 * window's view. ZistiHrmbuf builds an .hrm file name, reads the file, and may splice in shared
 * files named between [[ and ]]. Both public entry points take Clipper-style argument arrays and
 * copy some changed parameters back into them on exit.
 */
using System;
using System.Collections.Generic;
using XSharp;
using XSharp.Internal;
using Word = Microsoft.Office.Interop.Word;
using Usual = XSharp.__Usual;

using static XSharp.Internal.CompilerServices;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static VOWin32APILibrary.Functions;
using static vs2012lib.Konzola;
using static UTILDZN.Functions;
using static Global.Functions;


namespace TLAC
{
    public static partial class Functions
    {
        /// <summary>
        /// Returns true once the template is open and Word has been brought forward, and false when
        /// NaplnVzor reports failure; an exception from Word propagates after the finally block.
        /// Parameters arrive by position in x, and any missing trailing argument becomes NIL. On
        /// every exit lvzor, lvzor1, ldocx, TlacVzor and pdruhdokl are written back into x; oApp,
        /// oVzor, oDocs and ZostavaPointer are not.
        /// </summary>
        [ClipperCallingConvention(new string[] { "oApp", "oVzor", "oDocs", "lvzor", "lvzor1", "ldocx", "TlacVzor", "ZostavaPointer", "pdruhdokl" })]
        public static Usual WordAplication(params Usual[] x)
        {
            Int32 nx = x != null ? x.Length : 0;
            Usual oApp = nx >= 1 ? x[0] : __Usual._NIL;
            Usual oVzor = nx >= 2 ? x[1] : __Usual._NIL;
            Usual oDocs = nx >= 3 ? x[2] : __Usual._NIL;
            Usual lvzor = nx >= 4 ? x[3] : __Usual._NIL;
            Usual lvzor1 = nx >= 5 ? x[4] : __Usual._NIL;
            Usual ldocx = nx >= 6 ? x[5] : __Usual._NIL;
            Usual TlacVzor = nx >= 7 ? x[6] : __Usual._NIL;
            Usual ZostavaPointer = nx >= 8 ? x[7] : __Usual._NIL;
            Usual pdruhdokl = nx >= 9 ? x[8] : __Usual._NIL;

            // Collects the unmanaged strings that String2Psz creates for the FindWindow call, so
            // the finally block can free them even if an earlier step throws.
            List<IntPtr> liPtr = new List<IntPtr>();
            try
            {
                WriteBeginningLine("TLAC.WordAplication()");
                String verz = "";
                String hrm = "";
                // vytvor ukazovatele 
                if (IsNil(pdruhdokl))
                {
                    // Turning NIL into an empty string lets the At searches and the == comparison
                    // below work on a string.
                    pdruhdokl = (String)"";
                }

                // Each call creates a new Word instance and overwrites whatever G_oApp held; the
                // previous instance is not closed here.
                G_oApp =  new Microsoft.Office.Interop.Word.ApplicationClass(); 

                verz = ((Word._Application)G_oApp).Version;
                GWordVerzia = verz;
                UTILDZN.Functions.debugwrite(__Usual._NIL, "DEBUG_TLAČ", "HrmPohladTlac_bezdokladov " + G_TLAC_MIESTO, "WordAplication",
                                "oApp := OLEAutoObject{word.application,,,true} - vytvorenie ukazovateľa na word.application verzia:"
                                + verz);

                G_oDocs = ((Word._Application)G_oApp).Documents;
                
                debugwrite(__Usual._NIL, "DEBUG_TLAČ", "HrmPohladTlac_bezdokladov " + G_TLAC_MIESTO, "WordAplication",
                   "oDocs := oApp:Documents - vytvorenie ukazovateľa na oApp:Documents");


                // DaňovéPriznanie
                if (At("DaňovéPriznanie", (String)pdruhdokl) != 0)
                {
                    hrm = XSharp.RT.Functions.ToString(TlacVzor);
                    // Drops the leading path one backslash at a time, at most ten times, so hrm
                    // keeps the text after the last backslash when the path has no more than ten
                    // separators.
                    for (UInt32 i = 1; i <= 10; i++)
                    {
                        UInt32 at = At("\\", hrm);
                        if (at != 0)
                        {
                            hrm = XSharp.RT.Functions.SubStr(hrm, at + 1);
                        }
                        else
                        {
                            break;
                        }

                    }
                    // Removes the last seven characters and appends .doc; for example, a
                    // 14-character TlacVzor keeps its first 7 characters followed by .doc.
                    TlacVzor = XSharp.RT.Functions.SubStr(TlacVzor, 1, XSharp.RT.Functions.Len((String)TlacVzor) - 7) + ".doc";
                }

                // NaplnVzor gets a fresh array and may store new values in it, so elements 1 to 3
                // are read back afterwards; TlacVzor in element 0 is not read back.
                Usual[] naplnArgs = new Usual[] { TlacVzor, lvzor, lvzor1, ldocx };
                Usual naplnene = NaplnVzor(naplnArgs);
                lvzor = naplnArgs[1];
                lvzor1 = naplnArgs[2];
                ldocx = naplnArgs[3];
                if (naplnene == false)
                {
                    // Returning here still runs the finally block, so the caller receives the
                    // updated lvzor values even on failure, and the Word instance already created
                    // stays in G_oApp.
                    return false;
                }

                ((Word._Application)G_oApp).Visible = false;

                // Word is hidden first and shown again only when the global GWordVisible asks for
                // it.
                if (GWordVisible)
                {
                    ((Word._Application)G_oApp).Visible = true;
                }


                // METODA   OTVORENIA SUBORU
                Object FileName = null;
                // Type.Missing makes COM interop use Word's default for each optional Open
                // argument; only FileName, ConfirmConversions and ReadOnly are set per branch.
                Object ConfirmConversions = null;
                Object ReadOnly = false;
                Object AddToRecentFiles = System.Type.Missing;
                Object PasswordDocument = System.Type.Missing;
                Object PasswordTemplate = System.Type.Missing;
                Object Revert = System.Type.Missing;
                Object WritePasswordDocument = System.Type.Missing;
                Object WritePasswordTemplate = System.Type.Missing;
                Object Format = System.Type.Missing;
                Object Encoding = System.Type.Missing;
                Object Visible = System.Type.Missing;
                Object OpenAndRepair = System.Type.Missing;
                Object DocumentDirection = System.Type.Missing;
                Object NoEncodingDialog = System.Type.Missing;
                Object XMLTransform = System.Type.Missing;

                // btnEditVzor
                if (pdruhdokl == "btnEditVzor")
                {
                    // btnEditVzor opens the template path itself with ReadOnly false, so the
                    // template can be edited and saved.
                    FileName = __Usual.ToObject(TlacVzor);
                    ConfirmConversions = null;
                    ReadOnly = false;

                    Word.Document oVzorDoc = G_oDocs.Open(ref FileName, ref ConfirmConversions, ref ReadOnly, ref AddToRecentFiles,
                        ref PasswordDocument, ref PasswordTemplate, ref Revert, ref WritePasswordDocument, ref WritePasswordTemplate,
                        ref Format, ref Encoding, ref Visible, ref OpenAndRepair, ref DocumentDirection, ref NoEncodingDialog, ref XMLTransform);

                    G_oVzor = oVzorDoc;

                }
                else
                {
                    // With GVzorCezCopyDoTlac set, the document is opened writable from a copy
                    // under c:\tlac instead of from TlacVzor.
                    if (GVzorCezCopyDoTlac)
                    {

                        if (At("vzor_", (String)lvzor) != 0)
                        {
                            // The vzor_ prefix is added only when lvzor does not already contain
                            // it. For example, faktura.doc opens c:\tlac\vzor_faktura.doc, while
                            // vzor_faktura.doc is used as it is.
                            FileName = __Usual.ToObject("c:\\tlac\\" + lvzor);
                            ConfirmConversions = null;
                            ReadOnly = false;

                        }
                        else
                        {
                            FileName = __Usual.ToObject("c:\\tlac\\vzor_" + lvzor);
                            ConfirmConversions = null;
                            ReadOnly = false;

                        }

                    }
                    else
                    {
                        FileName = __Usual.ToObject(TlacVzor);
                        ConfirmConversions = null;
                        // In this branch the template itself is opened read-only, so printing
                        // cannot overwrite it.
                        ReadOnly = true;

                    }

                    Word.Document oVzorDoc = G_oDocs.Open(ref FileName, ref ConfirmConversions, ref ReadOnly, ref AddToRecentFiles,
                        ref PasswordDocument, ref PasswordTemplate, ref Revert, ref WritePasswordDocument, ref WritePasswordTemplate,
                        ref Format, ref Encoding, ref Visible, ref OpenAndRepair, ref DocumentDirection, ref NoEncodingDialog, ref XMLTransform);

                    G_oVzor = oVzorDoc;

                }

                // The log text names the c:\tlac path whichever branch actually opened the file.
                debugwrite(__Usual._NIL, "DEBUG_TLAČ", "HrmPohladTlac_bezdokladov " + G_TLAC_MIESTO, "WordAplication",
                        "oVzor := oDocs:open(c:\\tlac\\" + "vzor_" + lvzor + " - otvorenie vzoru vo Worde");



                // Word VIEW tabulka / oblast
                if (At("15.0", verz) != 0)
                {
                    // At is a substring search, so a version string of 16.0 matches only the
                    // second test and the view is set up once.
                    WordAplication_View(G_oApp);
                }
                // Word 16.0
                if (At("16.0", verz) != 0)
                {
                    WordAplication_View(G_oApp);
                }


                // vrat MS Word na popredie
                IntPtr iphWND = FindWindow(new __Psz ( String2Psz ( "OpusApp" ,liPtr)),
                                                        new __Psz ( String2Psz ( "" ,liPtr)) );
                // FindWindow looks up a top-level window by the class name OpusApp. The returned
                // handle is passed to SetForegroundWindow without being checked.
                SetForegroundWindow(iphWND);

                WriteEndLine("TLAC.WordAplication()");
                return true;
            }
            finally
            {
                // Frees the unmanaged strings before the write-back, both on normal return and on
                // exception.
                String2PszRelease(liPtr);

                // Each write-back is nested under a length test, so only slots the caller supplied
                // are touched; x[7] is skipped, and x[8] needs nine arguments.
                if (nx >= 4)
                {
                    x[3] = lvzor;
                    if (nx >= 5)
                    {
                        x[4] = lvzor1;
                        if (nx >= 6)
                        {
                            x[5] = ldocx;
                            if (nx >= 7)
                            {
                                x[6] = TlacVzor;
                                if (nx >= 9)
                                {
                                    x[8] = pdruhdokl;
                                }
                            }
                        }
                    }
                }
            } /*End Try*/
        }

        /// <summary>
        /// Tries up to ten times to make Word's active pane show the main document with hidden text
        /// and paragraph marks visible. It returns true on the first attempt that throws nothing
        /// and false if all ten fail. Attempts follow one another with no wait. If oApp does not
        /// hold a Word application object, every cast fails and each attempt counts as a failure.
        /// </summary>
        [ClipperCallingConvention(new string[] { "oApp" })]
        public static Usual WordAplication_View(params Usual[] x)
        {
            Int32 nx = x != null ? x.Length : 0;


            Usual oApp = nx >= 1 ? x[0] : __Usual._NIL;

            for (Int32 i = 1; i <= 10; i++)
            {
                bool hasError = false;
                Usual errorValue;
                try
                {
                    // ExitBeginSequence sits in the finally block, so every EnterBeginSequence is
                    // matched even when a Word call throws.
                    EnterBeginSequence();
                    try
                    {
                        Word.Window oWord_Window = ((Word._Application)__Usual.ToObject(oApp)).ActiveWindow;
                        oWord_Window.ActivePane.View.SeekView = Word.WdSeekView.wdSeekMainDocument;
                        oWord_Window.ActivePane.View.ShowHiddenText = true;
                        oWord_Window.View.ShowParagraphs = true;
                    }
                    finally
                    {
                        ExitBeginSequence();
                    } /*End Try*/

                }
                catch (Exception exception)
                {
                    // Any exception is turned into an error value and marks the attempt as failed,
                    // and the loop then retries.
                    if (exception is WrappedException wrapped)
                    {
                        errorValue = wrapped.Value;
                    }
                    else if (exception is Error error)
                    {
                        errorValue = error;
                    }
                    else
                    {
                        errorValue = Error.WrapRawException(exception);
                    }

                    hasError = true;
                }
                if (!hasError)
                {
                    return true;
                }

            }
            return false;
        }


        /// <summary>
        /// Returns the text of the .hrm control file for a template, or an empty string when that
        /// file does not exist. The file name comes from TlacHRM, relative to G_TlacVzor, when
        /// TlacHRM is not empty; otherwise it is derived from TlacVzor. Shared files referenced in
        /// [[ ]] may be added before or after the text. TlacHRM is written back to x[1], as an
        /// empty string if it was NIL.
        /// </summary>
        [ClipperCallingConvention(new string[] { "TlacVzor", "TlacHRM" })]
        public static Usual ZistiHrmbuf(params Usual[] x)
        {
            Int32 nx = x != null ? x.Length : 0;
            Usual TlacVzor = nx >= 1 ? x[0] : __Usual._NIL;
            Usual TlacHRM = nx >= 2 ? x[1] : __Usual._NIL;

            try
            {
                String fname = "";
                String hrmbuf = "";
                String first60ch = "";
                String obcDen = "";
                String spolRiadok = "";

                // tlac hrm formuláret vývoj
                if (IsNil(TlacHRM))
                {
                    TlacHRM = (String)"";
                }
                if (!XSharp.RT.Functions.Empty(TlacHRM))
                {

                    // An explicit TlacHRM is treated as a file name inside the G_TlacVzor folder.
                    fname = (String)((Usual)(G_TlacVzor + @"\") + TlacHRM);
                }
                else
                {
                    if (At(".docx", Lower((String)TlacVzor)) > 0 || At(".docm", Lower((String)TlacVzor)) > 0)
                    {
                        if (At("@", (String)TlacVzor) != 0)
                        {
                            fname = XSharp.RT.Functions.SubStr(TlacVzor, 1, At("@", (String)TlacVzor) - 1) + ".hrm";
                        }
                        else
                        {
                            fname = XSharp.RT.Functions.SubStr(TlacVzor, 1, XSharp.RT.Functions.Len(TlacVzor) - 4) + "hrm";
                        }
                    }
                    else
                    {
                        if (At("@", (String)TlacVzor) != 0)
                        {
                            fname = XSharp.RT.Functions.SubStr(TlacVzor, 1, At("@", (String)TlacVzor) - 1) + ".hrm";
                        }
                        else
                        {
                            fname = XSharp.RT.Functions.SubStr(TlacVzor, 1, XSharp.RT.Functions.Len(TlacVzor) - 3) + "hrm";
                        }
                    }
                }

                // A missing file is reported through OZT and yields an empty string rather than an
                // exception.
                if (!File(fname))
                {
                    OZT("Neexistuje riadiaci súbor HRM ", fname);
                    return "";
                }

                // main part one reads hrm into hrmbuf
                debugwrite(__Usual._NIL, "DEBUG_TLAČ", "HrmPohladTlac_bezdokladov " + G_TLAC_MIESTO, "ZistiHrmbuf",
                                "hrmbuf := MemoRead(hrmname) - načítanie súboru HRM");

                hrmbuf = MemoRead(fname);

                // main part two 
                first60ch = Left(hrmbuf, 60);

                // A buffer that starts with [[ names a shared file to place in front. The closing
                // ]] must lie within the first 60 characters; otherwise only an error message is
                // shown and the buffer stays as read.
                if (XSharp.RT.Functions.ToString(Left(first60ch, 2)) == "[[") //vstupne udaje
                {
                    UInt32 duhyretazec = At("]]", first60ch);
                    if (duhyretazec == 0)
                    {
                        OZT("Chyba", "Chybne zadané spoločné hrm ([[xxxxx]] )");
                    }
                    else
                    {
                        // For [[spol.hrm]] the closing ]] is at position 11, so SubStr from
                        // position 3 with length 8 yields spol.hrm.
                        first60ch = SubStr(first60ch, 3, duhyretazec - 3);   // toto bude G_TlacVzor
                        fname = G_TlacVzor + @"\" + first60ch;

                        // zmena 12.03.2019
                        if (G_THINK && At(@"upvs\", Lower(first60ch)) != 0)
                        {
                            // DAJ PREC UPVS  200x -> pre novy rok   upvs zakaznik kazdy rok 
                            String firmaUpvs = AllTrim(XSharp.RT.Functions.ToString(SelectValueString("samo", "zakaznik", "rok='" + G_ROK + "'")));
                            // When G_THINK is set and the name contains upvs\, the name is
                            // lowercased. Then upvs\ is replaced by upvs_ plus BezDiakrit of the
                            // trimmed value that SelectValueString returns for the current G_ROK,
                            // and the path is rooted at c:\popl2011_vzory instead of G_TlacVzor.
                            first60ch = StrTran(Lower(first60ch), @"upvs\", "upvs_" + BezDiakrit(firmaUpvs) + @"\");
                            fname = @"c:\popl2011_vzory\" + first60ch;
                        }

                        // A shared file that does not exist is skipped silently; an existing one
                        // is joined to the buffer with a CRLF.
                        if (File(fname))
                        {
                            spolRiadok = MemoRead(fname);        // obsah spol s nahradnou
                            hrmbuf = spolRiadok + "\r\n" + hrmbuf;
                        }
                    }
                }

                // pridaj spolocne hrm na koniec
                if (G_VERSION == "Teltavik" && G_FORMAT_BEZ_ROK[0] == "VEREJ")
                {
                    // Only under these two global settings is a reference in the last 60
                    // characters also used. The first [[ found there starts the name, so a tail
                    // ending in [[obec.hrm]] yields obec.hrm.
                    obcDen = Right(hrmbuf, 60);
                    uint bDuhyretazecAlt = At("[[", obcDen);
                    if (bDuhyretazecAlt != 0)
                    {
                        obcDen = SubStr(obcDen, bDuhyretazecAlt);
                        if (Left(obcDen, 2) == "[[") //vstupne udaje
                        {
                            UInt32 duhyretazec = At("]]", obcDen);
                            if (duhyretazec == 0)
                            {
                                OZT("Chyba", "Chybne zadané spoločné hrm ([[xxxxx]] )");
                            }
                            else
                            {
                                // Uses the same extraction and upvs rewrite as the leading
                                // reference, but appends the shared file's text after the buffer.
                                obcDen = SubStr(obcDen, 3, duhyretazec - 3);   // toto bude G_TlacVzor
                                fname = G_TlacVzor + @"\" + obcDen;

                                // zmena 12.03.2019
                                if (G_THINK && At(@"upvs\", Lower(obcDen)) != 0)
                                {
                                    String firmaUpvs = AllTrim(XSharp.RT.Functions.ToString(SelectValueString("samo", "zakaznik", "rok='" + G_ROK + "'")));
                                    obcDen = StrTran(Lower(obcDen), @"upvs\", "upvs_" + BezDiakrit(firmaUpvs) + @"\");
                                    fname = @"c:\popl2011_vzory\" + obcDen;
                                }

                                if (File(fname))
                                {
                                    spolRiadok = MemoRead(fname);        // obsah spol s nahradnou
                                    hrmbuf = hrmbuf + "\r\n" + spolRiadok;
                                }
                            }
                        }
                    }
                }

                return hrmbuf;
            }
            finally {
                    // The write-back runs on every exit, including the early empty-string return.
                    if (nx >= 2)
                    {
                        x[1] = TlacHRM;
                }
            } /*End Try*/
        }
    }

}
