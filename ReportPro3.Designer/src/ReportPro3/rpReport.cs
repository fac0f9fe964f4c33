using System;
using XSharp;
using Classmate;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static ReportPro3_Rdd.Functions;
using static ReportPro3_Designer.Functions;
using static Classmate_Function.Functions;

namespace ReportPro3
{
    /// <summary>
    /// A report: loaded from its .rpt file, connected to its data, printed (as the print server
    /// of its printer) to the printer, the preview or an export, and written back to a file.
    ///
    /// The .rpt file (rpFileIO): "RPW", the library's version and Chr(1), then the records below.
    /// A length is written right-aligned in as many characters as given before the text it
    /// measures; "Y"/"N" are logical values; fields in a list end with Chr(1); numbers are written
    /// as Str gives them (padding is ignored on reading). Sizes and positions are in twips.
    ///   The report: "01", the length in 10 characters, then ReportTitle, ReportComments,
    ///     Password (as Encrypt gives it), PrintFileName, Support1ofN (Y/N: the pages are counted
    ///     first, so PgCount() knows their number), HGrid and VGrid, each ended by Chr(1).
    ///   The printer (rpPrinter.ExportCfg): "00", the DEVMODE's length in 5 characters and its
    ///     bytes, the DEVNAMES' length in 5 characters and its bytes, then the margins (left, top,
    ///     right, bottom as aMargins 1, 0, 3, 2) in 10 characters each; a length of 0 ("00    0")
    ///     ends the record there and the default printer is taken, with no margins.
    ///   The number of sections in 5 characters, and for each its class name's length in 5
    ///     characters, the class name (rpSection) and the section's record (see rpSection). The
    ///     sections print one after the other, each starting on a new page.
    /// The section's data source is rpDataSource's record (rpBaseSection, rpDataSource,
    /// rpRDDTable); a band's is rpBand's and its objects' are the draw objects' (rpRectangle,
    /// rpField, rpText, rpLine ... by their type of CreateRpDrawObject).
    /// </summary>
    public partial class rpReport : cPrintServer
    {
        /// <summary>Every section of the report: its own and the ones embedded in their objects.</summary>
        public __Array aSections;
        /// <summary>The aliases of the tables the sections opened.</summary>
        public __Array aNames;
        public rpPrinter oPrinter;
        public cWindow oOwner;
        public string cFileName;
        public string cRptPath;
        public string cDataPath;
        public string cDataDict;
        public string ReportTitle;
        public string ReportComments;
        public string PrintFileName;
        public bool Support1ofN;
        public int HGrid;
        public int VGrid;
        protected string cPassword;
        /// <summary>The report's own sections, printed one after the other.</summary>
        protected __Array aMainSections;
        protected int nPrintSection;
        protected bool lIsValid;
        protected bool lConnected;

        /// <summary>
        /// rpReport(oOwner, cFileName, cDataPath, cDataDict): the report of the file; its tables
        /// are looked for in cDataPath first. IsValid tells whether it loaded (and, when it has
        /// a password, whether the user gave it).
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "cFileName", "cDataPath", "cDataDict" })]
        public rpReport(params __Usual[] args)
        {
            oOwner = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as cWindow : null;
            cFileName = args != null && args.Length > 1 && args[1].IsString ? (string)args[1] : "";
            cDataPath = args != null && args.Length > 2 && args[2].IsString ? (string)args[2] : "";
            cDataDict = args != null && args.Length > 3 && args[3].IsString ? (string)args[3] : "";
            aSections = new __Array();
            aMainSections = new __Array();
            aNames = new __Array();
            ReportTitle = "";
            ReportComments = "";
            PrintFileName = "";
            cPassword = "";
            oPrinter = new rpPrinter();
            oPrinter.PrintServer = this;
            oPrinter.WindowOwner = oOwner;
            if (!Empty(cFileName))
            {
                lIsValid = LoadReport(cFileName);
            }
        }

        public virtual bool IsValid => lIsValid;

        /// <summary>The report's first section, the one whose data the report's end of data follows.</summary>
        public virtual rpSection MainSection => ALen(aMainSections) == 0 ? null : (rpSection)__Usual.ToObject(aMainSections[0]);

        /// <summary>
        /// Reads the report from its file (see the class), then asks for its password when it
        /// has one. False (with a message) when the file is no report or a class in it is unknown.
        /// </summary>
        public virtual bool LoadReport(string cFile)
        {
            rpFileIO oFileIO;
            uint nLen;
            uint nSections;
            string cData = "";
            if (!ValidReportFile(cFile, true))
            {
                return false;
            }
            cFileName = cFile;
            cRptPath = Left(cFile, SLen(cFile) - SLen(cmParseName(cFile)));
            oFileIO = new rpFileIO();
            oFileIO.FileOpen(cFile, 0u);
            try
            {
                SetReportProState(4100u);
                Val(oFileIO.Read(2));
                nLen = (uint)Val(oFileIO.Read(10));
                cData = oFileIO.Read((int)nLen);
                TokenInit(ref cData, "\u0001", false);
                ReportTitle = TokenNext(ref cData);
                ReportComments = TokenNext(ref cData);
                cPassword = TokenNext(ref cData);
                PrintFileName = TokenNext(ref cData);
                Support1ofN = TokenNext(ref cData) == "Y";
                HGrid = (int)Val(TokenNext(ref cData));
                VGrid = (int)Val(TokenNext(ref cData));
                oPrinter.ImportCfg(oFileIO);
                nSections = (uint)Val(oFileIO.Read(5));
                for (uint n = 1; n <= nSections; n++)
                {
                    string cClassName;
                    rpSection oSection;
                    nLen = (uint)Val(oFileIO.Read(5));
                    cClassName = oFileIO.Read((int)nLen);
                    try
                    {
                        oSection = (rpSection)__Usual.ToObject(CreateInstance(String2Symbol("ReportPro3." + cClassName), this, 0, __Usual._NIL, __Usual._NIL));
                    }
                    catch
                    {
                        RpError oError = new RpError();
                        oError.Description = rpLangString(4033u) + cClassName;
                        throw oError;
                    }
                    AAdd(aSections, oSection);
                    AAdd(aMainSections, oSection);
                    oSection.ImportCfg(oFileIO, 1.0, 1.0, cDataPath, cRptPath, cDataDict);
                }
            }
            catch (Exception oException)
            {
                ShowErrorDlg(XSharp.Error.WrapRawException(oException is XSharp.Internal.WrappedException oWrapped && oWrapped.InnerException != null ? oWrapped.InnerException : oException), true);
                oFileIO.FileClose();
                return false;
            }
            oFileIO.FileClose();
            oPrinter.Support1ofN = Support1ofN;
            oPrinter.ReportTitle = Empty(ReportTitle) ? cmParseWoExt(cFileName) : ReportTitle;
            oPrinter.PreviewCaption = oPrinter.ReportTitle;
            oPrinter.PrintCaption = rpLangString(4746u) + oPrinter.ReportTitle;
            oPrinter.PrintMessage1 = rpLangString(4739u);
            oPrinter.PrintJobTitle = oPrinter.ReportTitle;
            oPrinter.ExportCaption = rpLangString(5071u) + oPrinter.ReportTitle;
            oPrinter.ExportMessage = rpLangString(4739u);
            oPrinter.ExportFileName = PrintFileName;
            oPrinter.Print2FileName = cmParseAllWoExt(cFileName) + ".PRN";
            if (!Empty(cPassword))
            {
                rpReportLogDlg oLogDlg = new rpReportLogDlg(oOwner);
                if (!oLogDlg.InitParams(cPassword))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Opens the tables of the report's sections (asking for those it does not find); false when one stays missing.</summary>
        public virtual bool Connect2Source()
        {
            bool lRetVal = true;
            for (int n = 1; n <= ALen(aMainSections); n++)
            {
                rpSection oSection = (rpSection)__Usual.ToObject(aMainSections[n - 1]);
                if (!ConnectSection(oSection))
                {
                    lRetVal = false;
                }
            }
            lConnected = lRetVal;
            return lRetVal;
        }

        /// <summary>Connects a section and the sections embedded in it.</summary>
        protected virtual bool ConnectSection(rpSection oSection)
        {
            bool lRetVal = oSection.Connect2Source(oOwner, cDataPath, cRptPath, aNames);
            for (int n = 1; n <= ALen(aSections); n++)
            {
                rpSection oChild = (rpSection)__Usual.ToObject(aSections[n - 1]);
                if (oChild.oParSection == oSection && !ConnectSection(oChild))
                {
                    lRetVal = false;
                }
            }
            return lRetVal;
        }

        /// <summary>
        /// Adds a condition to the report's own: only the main section's records for which the
        /// expression (of its tables' fields, TABLE.FIELD) is true print. On a connected report it
        /// is checked at once, else when the print starts.
        /// </summary>
        public virtual bool SetFilter(string cFilter)
        {
            rpSection oSection = MainSection;
            if (Empty(cFilter) || oSection == null || oSection.oDataSource == null)
            {
                return false;
            }
            string cOwnFilter = oSection.oDataSource.FilterExpression;
            oSection.oDataSource.FilterExpression = Empty(cOwnFilter) ? cFilter : "(" + cOwnFilter + ") .AND. (" + cFilter + ")";
            return true;
        }

        /// <summary>Sorts the main section's records by the fields given ("TABLE.FIELD [DESC], ..."), instead of the report's own order.</summary>
        public virtual bool SetSortOrder(string cOrder)
        {
            rpSection oSection = MainSection;
            if (Empty(cOrder) || oSection == null || oSection.oDataSource == null)
            {
                return false;
            }
            oSection.oDataSource.SortOrderText = cOrder;
            return true;
        }

        /// <summary>
        /// Shows the report in its print preview: a modal dialog, or with lChild a child window of
        /// oOwnerWindow (in it when it is an MDI shell).
        /// </summary>
        public virtual bool Preview(cWindow oOwnerWindow, bool lChild)
        {
            oPrinter.WindowOwner = oOwnerWindow;
            oPrinter.PreviewWindowClass = lChild ? String2Symbol("rpPrintPreviewMDIChild") : String2Symbol("rpPrintPreviewDlg");
            return oPrinter.Preview();
        }

        /// <summary>Prints the report, after the print dialog when lPrompt is set.</summary>
        public virtual bool Print(bool lPrompt)
        {
            if (lPrompt && !ShowPrintDlg(1))
            {
                return false;
            }
            return oPrinter.Print();
        }

        /// <summary>The print dialog of the report's printer; false when the user cancels.</summary>
        public virtual bool ShowPrintDlg(int nMode)
        {
            return oPrinter.ShowPrintDlg();
        }

        /// <summary>Writes the report to the file in the format LoadReport reads (see the class).</summary>
        public virtual unsafe bool WriteRpt2File(string cFile)
        {
            void* hFile;
            rpFileIO oFileIO;
            string cData;
            hFile = CreateReportFile(cFile);
            if ((IntPtr)hFile == XSharp.Core.Functions.F_ERROR)
            {
                return false;
            }
            FClose((IntPtr)hFile);
            oFileIO = new rpFileIO();
            oFileIO.FileOpen(cFile, 1u);
            cData = ReportTitle + "\u0001";
            cData += ReportComments + "\u0001";
            cData += cPassword + "\u0001";
            cData += PrintFileName + "\u0001";
            cData += (Support1ofN ? "Y" : "N") + "\u0001";
            cData += Str(HGrid, 5, 0) + "\u0001";
            cData += Str(VGrid, 5, 0) + "\u0001";
            oFileIO.Write("01");
            oFileIO.Write(Str(SLen(cData), 10, 0));
            oFileIO.Write(cData);
            oPrinter.ExportCfg(oFileIO);
            oFileIO.Write(Str(ALen(aMainSections), 5, 0));
            for (int n = 1; n <= ALen(aMainSections); n++)
            {
                rpSection oSection = (rpSection)__Usual.ToObject(aMainSections[n - 1]);
                string cClassName = ClassName(oSection);
                oFileIO.Write(Str(SLen(cClassName), 5, 0));
                oFileIO.Write(cClassName);
                oSection.ExportCfg(oFileIO, cClassName);
            }
            return oFileIO.FileClose();
        }

        /// <summary>Closes the report's tables and lets its printer go.</summary>
        public virtual bool Destroy()
        {
            for (int n = 1; n <= ALen(aSections); n++)
            {
                ((rpSection)__Usual.ToObject(aSections[n - 1])).Destroy(aNames);
            }
            ASize(aSections, 0);
            ASize(aMainSections, 0);
            if (oPrinter != null)
            {
                oPrinter.Destroy();
                oPrinter = null;
            }
            lIsValid = false;
            return true;
        }

        /// <summary>
        /// A print run begins: the report runtime's globals are set, the tables connected, the
        /// expressions compiled and the data prepared; with Support1ofN the pages are counted
        /// first (PgCount()). -1 when it can go on, -3 when the data is not there.
        /// </summary>
        public override unsafe int PrintInit()
        {
            icPrinter = oPrinter;
            nRptPageNo = 0;
            nRptPageCount = 0;
            lRptEOF = false;
            lRptSectionEOF = false;
            if (!lConnected && !Connect2Source())
            {
                return -3;
            }
            for (int n = 1; n <= ALen(aMainSections); n++)
            {
                rpSection oSection = (rpSection)__Usual.ToObject(aMainSections[n - 1]);
                __Array aFlds = oSection.Fields;
                __Array aVars = oSection.Variables;
                oSection.InitExpressions(aFlds, ALen(aFlds), aVars, ALen(aVars));
            }
            StartSections();
            if (oPrinter.Support1ofN)
            {
                void* hJobDC = oPrinter.hDC;
                int nPage = 0;
                int nResult = -1;
                while (nResult == -1)
                {
                    nPage = nPage + 1;
                    PrintSetPage(nPage);
                    oPrinter.hDC = VOWin32APILibrary.Functions.CreateEnhMetaFile(oPrinter.hPrinterDC, default(__Psz), null, default(__Psz));
                    nResult = PrintPageBody();
                    VOWin32APILibrary.Functions.DeleteEnhMetaFile(VOWin32APILibrary.Functions.CloseEnhMetaFile(oPrinter.hDC));
                }
                oPrinter.hDC = hJobDC;
                nRptPageCount = nPage;
                nRptPageNo = 0;
                StartSections();
            }
            return -1;
        }

        /// <summary>Every section's data is prepared, the report's variables reset and the first section starts.</summary>
        protected virtual void StartSections()
        {
            for (int n = 1; n <= ALen(aSections); n++)
            {
                rpSection oSection = (rpSection)__Usual.ToObject(aSections[n - 1]);
                oSection.PrepareData(false, oPrinter);
                VariablesReset(oSection.aVars, VR_REPORT);
            }
            nPrintSection = 1;
            StartSection();
        }

        /// <summary>The section nPrintSection starts in the page's area within the margins.</summary>
        protected virtual void StartSection()
        {
            rpSection oSection = (rpSection)__Usual.ToObject(aMainSections[nPrintSection - 1]);
            oSection.PrintInit(oPrinter, 0, 0, (int)(oPrinter.PaperWidth - oPrinter.LeftMargin - oPrinter.RightMargin), (int)(oPrinter.PaperLength - oPrinter.TopMargin - oPrinter.BottomMargin), true);
        }

        /// <summary>Page nPageNo is next (PgNo()); -3 after the last section.</summary>
        public override int PrintSetPage(int nPageNo)
        {
            nRptPageNo = nPageNo;
            if (nPrintSection > ALen(aMainSections))
            {
                return -3;
            }
            return -1;
        }

        /// <summary>Prints the page of the section printing now; after its last page the next section starts on the next. -2 after the report's last page.</summary>
        public override int PrintPageBody()
        {
            if (nPrintSection > ALen(aMainSections))
            {
                return -2;
            }
            rpSection oSection = (rpSection)__Usual.ToObject(aMainSections[nPrintSection - 1]);
            if (oSection.PrintPageBody(oPrinter) != -2)
            {
                return -1;
            }
            nPrintSection = nPrintSection + 1;
            if (nPrintSection <= ALen(aMainSections))
            {
                StartSection();
                return -1;
            }
            nRptPageCount = nRptPageNo;
            return -2;
        }

        /// <summary>The print run ends: the sections' objects let go of what they held.</summary>
        public override int PrintEnd()
        {
            for (int n = 1; n <= ALen(aSections); n++)
            {
                ((rpSection)__Usual.ToObject(aSections[n - 1])).PrintEnd(oPrinter);
            }
            icPrinter = null;
            return -1;
        }
    }
}
