/*
 * Writes report pages to a PDF file through the native WPDF_ functions, and every method uses the
 * engine handle kept in liPDF. StartDoc creates the engine and hooks up its error and message
 * callbacks. It also copies the compression, thumbnail, font embedding and document info settings
 * from the PDFOutPut section of RpWin.INI into engine properties, then opens the output file.
 * ExportMF is then called once per page: it starts a page of the paper size, draws the page
 * metafile into it and closes the page. EndDoc finishes the document, while AbortDoc finishes it
 * and then deletes the file.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using XSharp;


using Classmate;
using static ReportPro3_Designer.Functions;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static Classmate_Function.Functions;
namespace ReportPro3
{
    public class rpExportPDF : rpExportBase
    {
        /// <summary>
        /// Title used for the document properties; StartDoc falls back to the file name without its
        /// extension when the given title is empty.
        /// </summary>
        protected string cRptTitle;
        /// <summary>
        /// Number of the most recently exported page, set by ExportMF.
        /// </summary>
        protected uint nLastPageNo;
        /// <summary>
        /// Engine handle returned by WPDF_Initialize in StartDoc and passed to every later WPDF_
        /// call.
        /// </summary>
        protected int liPDF;
        /// <summary>
        /// The callback delegates are held in fields so they stay reachable while native code holds
        /// function pointers made from them; a delegate reclaimed by the garbage collector would
        /// leave those pointers invalid.
        /// </summary>
        protected TWPDF_Callback oMessage;
        protected TWPDF_Callback oError;
        /// <summary>
        /// One filter entry: a description paired with its wildcard pattern.
        /// </summary>
        public override __Array FileExtensionFilter => new __Array(new __Usual[]
    {
        new __Array(new __Usual[] {"Acrobat PDF","*.PDF"})});
        public rpExportPDF() : base()
        {
            // Starts the title as an empty string rather than null.
            cRptTitle = cRptTitle ?? "";
        }

        /// <summary>
        /// Closes the engine document first, then deletes the partly written file and releases the
        /// exporter, so no incomplete PDF is left on disk.
        /// </summary>
        public override bool AbortDoc()
        {
            WPDF_EndDoc(liPDF);
            Classmate_Function.Functions.cmDeleteFile(cFilename);
            Destroy();
            return true;
        }


        /// <summary>
        /// Same close as AbortDoc, but the written file is kept.
        /// </summary>
        public override bool EndDoc()
        {
            WPDF_EndDoc(liPDF);
            Destroy();
            return true;
        }


        /// <summary>
        /// Each size in the page data is divided by 20 before use; e.g. a paper width of 12240
        /// gives 612 and a left margin of 720 gives 36.
        /// </summary>
        public override unsafe bool ExportMF(ReportPro3.RPPageExportData* sPED , void * hMetaFile , int nPageNo)
        {
            long nTop;
            long nLeft;
            long nWidth;
            long nHeight;
            int liPage;

            nLastPageNo = (uint)nPageNo;
            nWidth = sPED->nPaperWidth / 20;
            nHeight = sPED->nPaperLength / 20;

            nLeft = sPED->nLeftMargin / 20;
            nTop = sPED->nTopMargin / 20;
            // Landscape pages are started with rotation 90, all others with 0.
            WPDF_StartPageEx(liPDF, (int)Integer(nWidth), (int)Integer(nHeight), sPED->lLandscape ? 90 : 0);
            // Drawing starts at the left and top margins and runs to the page edge, so with width
            // 612 and left margin 36 the metafile is drawn 576 wide; right and bottom margins are
            // not subtracted.
            WPDF_DrawMetafile(liPDF, hMetaFile, (int)Integer(nLeft), (int)Integer(nTop), (int)Integer(nWidth - nLeft), (int)Integer(nHeight - nTop));
            WPDF_EndPage(liPDF);
            return true;
        }


        public override unsafe bool StartDoc(string cFile , string cTitle)
        {
            bool lDoNotEmbed;

            // Every string converted for the native calls is tracked in this list and freed
            // together in the finally block, so each pointer stays valid until the last native
            // call has returned.
            List<IntPtr> __PSZBuffers = new List<IntPtr>();
            try
            {
                cIniFile oIni;
                int liResult;

                cRptTitle = cTitle;
                cFilename = cFile;
                if (Empty(cRptTitle))
                {
                    cRptTitle = Classmate_Function.Functions.cmParseWoExt(cFilename);
                }

                oMessage = new TWPDF_Callback(WPDf_CallBackMessage);

                oError = new TWPDF_Callback(WPDf_CallBackError);

                WPDF_SetLicenseKey(0u, String2Psz("Example Licensee", __PSZBuffers), String2Psz("YOUR-LICENSE-KEY", __PSZBuffers));
                liPDF = WPDF_Initialize();
                // Callback slots 4 and 5 receive the error and message delegates.
                WPDF_SetCallback(liPDF, 4, (void*)Marshal.GetFunctionPointerForDelegate(oError));
                WPDF_SetCallback(liPDF, 5, (void*)Marshal.GetFunctionPointerForDelegate(oMessage));
                // The INI file is read from the working directory.
                oIni = new cIniFile(XSharp.Core.Functions.WorkDir() + "RpWin.INI");
                WPDF_SetIProp(liPDF, 8, 4);
                WPDF_SetIProp(liPDF, 9, 128);
                // Each INI setting is read with a default and written straight back, so a missing
                // key is added to the file with the value in use; any nonzero value counts as on.
                int liCompression = oIni.GetInt("PDFOutPut", "Compressed", 1);
                oIni.WriteInt("PDFOutPut", "Compressed", liCompression);
                if (liCompression != 0)
                {
                    WPDF_SetIProp(liPDF, 2, 1);
                }
                else
                {
                    WPDF_SetIProp(liPDF, 2, 0);
                }

                // The same variable is reused for the thumbnail and font flags; a nonzero
                // thumbnail flag sets two properties instead of one.
                liCompression = oIni.GetInt("PDFOutPut", "ThumbNails", 1);
                oIni.WriteInt("PDFOutPut", "ThumbNails", liCompression);
                if (liCompression != 0)
                {
                    WPDF_SetIProp(liPDF, 12, 1);
                    WPDF_SetIProp(liPDF, 3, 2);
                }
                else
                {
                    WPDF_SetIProp(liPDF, 12, 0);
                    WPDF_SetIProp(liPDF, 3, 0);
                }
                liCompression = oIni.GetInt("PDFOutPut", "EmbedFonts", 1);
                oIni.WriteInt("PDFOutPut", "EmbedFonts", liCompression);
                if (liCompression != 0)
                {
                    WPDF_SetIProp(liPDF, 4, 5);
                }
                else
                {
                    WPDF_SetIProp(liPDF, 4, 0);
                }

                WPDF_SetSProp(liPDF, 6, String2Psz(cRptTitle, __PSZBuffers));
                string cString = oIni.GetString("PDFOutPut", "Subject", cRptTitle);
                oIni.WriteString("PDFOutPut", "Subject", cString);
                WPDF_SetSProp(liPDF, 6, String2Psz(cString, __PSZBuffers));
                cString = oIni.GetString("PDFOutPut", "Author", "");
                oIni.WriteString("PDFOutPut", "Author", cString);
                WPDF_SetSProp(liPDF, 1, String2Psz(cString, __PSZBuffers));
                cString = oIni.GetString("PDFOutPut", "Keywords", "");
                oIni.WriteString("PDFOutPut", "Keywords", cString);
                WPDF_SetSProp(liPDF, 7, String2Psz(cString, __PSZBuffers));
                cString = oIni.GetString("PDFOutPut", "Title", cRptTitle);
                oIni.WriteString("PDFOutPut", "Title", cString);
                WPDF_SetSProp(liPDF, 5, String2Psz(cString, __PSZBuffers));
                cString = oIni.GetString("PDFOutPut", "Producer", "ReportPro");
                oIni.WriteString("PDFOutPut", "Producer", cString);
                WPDF_SetSProp(liPDF, 4, String2Psz(cString, __PSZBuffers));
                // Properties 2 and 3 both get the same current date and time text, formatted by
                // DToC and Time.
                cString = (string)DToC(Today()) + " " + Time();
                WPDF_SetSProp(liPDF, 2, String2Psz(cString, __PSZBuffers));
                WPDF_SetSProp(liPDF, 3, String2Psz(cString, __PSZBuffers));
                // When the PDFDoNotEmbed section is empty, six common font names are written as
                // keys with empty values and the section is read again, so later runs find the
                // list in the file.
                __Array aDoNotEmbed = (__Array)oIni.GetSection("PDFDoNotEmbed");
                if (ALen(aDoNotEmbed) == 0)
                {
                    oIni.WriteString("PDFDoNotEmbed", "Arial", "");
                    oIni.WriteString("PDFDoNotEmbed", "Courier New", "");
                    oIni.WriteString("PDFDoNotEmbed", "Times New Roman", "");
                    oIni.WriteString("PDFDoNotEmbed", "Verdana", "");
                    oIni.WriteString("PDFDoNotEmbed", "WingDings", "");
                    oIni.WriteString("PDFDoNotEmbed", "WebDings", "");
                    aDoNotEmbed = (__Array)oIni.GetSection("PDFDoNotEmbed");
                }
                // Builds a quoted, comma-separated list from the first element of each section
                // entry; e.g. Arial and Verdana give "Arial","Verdana".
                cString = "\"";
                uint w = 1;
                while (w <= ALen(aDoNotEmbed))
                {
                    if (w > 1)
                    {
                        cString += "\",\"";
                    }
                    cString = (string)((__Usual)cString + aDoNotEmbed[(int)( w) - 1, 0]);
                    w++ ;
                }
                cString += "\"";
                // The do-not-embed list is set after WPDF_BeginDoc, and StartDoc returns the
                // result of that last property call.
                liResult = WPDF_BeginDoc(liPDF, String2Psz(cFile, __PSZBuffers), 0);
                lDoNotEmbed = WPDF_SetSProp(liPDF, 10, String2Psz(cString, __PSZBuffers));
                return lDoNotEmbed;
            }
            finally
            {
                XSharp.Internal.CompilerServices.String2PszRelease(__PSZBuffers);
            }
        }


        /// <summary>
        /// Wraps a converted string as a __Psz; its buffer is added to aBuffers and is freed only
        /// when that list is released.
        /// </summary>
        private static __Psz String2Psz(string cString, List<IntPtr> aBuffers)
        {
            return new __Psz(XSharp.Internal.CompilerServices.String2Psz(cString, aBuffers));
        }
    }
}
