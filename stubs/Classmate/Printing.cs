// Stand-in for the Classmate printing classes the report library prints through: a device
// context with the pens and brushes it draws with, the printer and its print server. The printer
// is this machine's recording device (VOWin32APILibrary.DeviceContexts, a DC of 1440 dots per
// inch, so that its units are twips); its settings (paper, orientation, tray) live in a DEVMODE
// block and its name in a DEVNAMES block, as Win32 keeps them. A job runs page by page through
// the print server: PrintInit, then for each page PrintSetPage(n) and PrintPageBody (-1: more
// pages follow, -2: it was the last page, -3: no such page), then PrintEnd. Printing records each
// page into DeviceContexts.PrintedPages and goes nowhere else; the preview keeps each page as a
// metafile. Print and export run from their progress dialogs, which start the job from a timer.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XSharp;
using VOWin32APILibrary;
using static VOWin32APILibrary.Functions;
using WF = System.Windows.Forms;

namespace Classmate
{
    /// <summary>The handle of a device context (DeviceContext is the class that draws through it).</summary>
    public unsafe class DeviceContextHandle
    {
        public void* hDC;

        public void* DeviceContext => hDC;
    }

    /// <summary>A device context with the pen and brush the library creates for it.</summary>
    public unsafe class DeviceContext : DeviceContextHandle
    {
        /// <summary>Logical units per device pixel; 1 here (one twip is one dot).</summary>
        public int nLogPixelPerDevPixelX = 1;
        public int nLogPixelPerDevPixelY = 1;
        /// <summary>The unit sizes are given and taken in: 5 is twips, the one the library uses.</summary>
        public int nUnitofMeasure = 5;
        private void* hPen;
        private void* hBrush;

        public DeviceContext(params __Usual[] args) { }

        public int UnitOfMeasure
        {
            set => nUnitofMeasure = value;
        }

        public virtual int LogicalPixelsPerInchX => hDC != null ? GetDeviceCaps(hDC, 88) : 1440;

        public virtual int LogicalPixelsPerInchY => hDC != null ? GetDeviceCaps(hDC, 90) : 1440;

        /// <summary>Selects a new pen: nStyle PS_SOLID 0 to PS_DASHDOTDOT 4 (below 0: no pen), nWidth in logical units.</summary>
        public void _CreatePen(int nStyle, int nWidth, uint nColor)
        {
            void* hNew = nStyle < 0 ? GetStockObject(8) : CreatePen(nStyle, nWidth, nColor);
            SelectObject(hDC, hNew);
            if (hPen != null)
            {
                DeleteObject(hPen);
            }
            hPen = nStyle < 0 ? null : hNew;
        }

        /// <summary>Selects a new brush: nStyle -2 no fill, -1 solid, 0 to 5 the hatch styles HS_HORIZONTAL to HS_DIAGCROSS.</summary>
        public void _CreateBrush(int nStyle, uint nColor)
        {
            void* hNew;
            if (nStyle == -2)
            {
                hNew = GetStockObject(5);
            }
            else if (nStyle < 0)
            {
                hNew = CreateSolidBrush(nColor);
            }
            else
            {
                hNew = CreateHatchBrush(nStyle, nColor);
            }
            SelectObject(hDC, hNew);
            if (hBrush != null)
            {
                DeleteObject(hBrush);
            }
            hBrush = nStyle == -2 ? null : hNew;
        }

        public void SelectStockObject(int nObject)
        {
            SelectObject(hDC, GetStockObject(nObject));
        }

        public uint SetTextAlign(uint nMode) => VOWin32APILibrary.Functions.SetTextAlign(hDC, nMode);

        public bool SetTextJustification(int nBreakExtra, int nBreakCount) => VOWin32APILibrary.Functions.SetTextJustification(hDC, nBreakExtra, nBreakCount);
    }

    /// <summary>What a printer prints: the pages of a job, one after the other.</summary>
    public class cPrintServer
    {
        public cPrintServer(params __Usual[] args) { }

        /// <summary>A job starts; -1 when it can go on.</summary>
        public virtual int PrintInit() => -1;

        /// <summary>Page nPageNo is next; -3 when there is no such page, else -1.</summary>
        public virtual int PrintSetPage(int nPageNo) => -1;

        /// <summary>Draws the page on the printer's DC; -1 when more pages follow, -2 after the last.</summary>
        public virtual int PrintPageBody() => -2;

        /// <summary>The job ends; -1 when all went well.</summary>
        public virtual int PrintEnd() => -1;
    }

    /// <summary>
    /// The printer: its settings and its jobs. nMode is 0 when idle, 1 printing, 2 in preview,
    /// 1000 exporting and -1 while a job passes from one mode to another.
    /// </summary>
    public unsafe partial class cPrinter : DeviceContext
    {
        /// <summary>The one printer of this machine: the recording device.</summary>
        public const string DeviceName = "Recording printer";

        public int nMode;
        public int nBusy;
        public uint nError;
        public cWindow oPrintWin;
        public VO._winPRINTDLG* sPD;
        /// <summary>The margins in twips: left, top, right, bottom.</summary>
        public int[] aMargins = new int[4];
        public void* hPrinterDC;
        public bool lIsValid;
        public cPrintServer PrintServer;
        public cWindow WindowOwner;
        public bool PromptForFile;
        public bool PromptForPrintDlg = true;
        public __Symbol PrintWindowClass;
        public __Symbol PreviewWindowClass;
        public string PreviewCaption = "";
        public string PrintCaption = "";
        public string PrintMessage1 = "";
        public string PrintJobTitle = "";
        public string Print2FileName = "";
        public bool NoSelection;
        public bool Support1ofN;
        private readonly List<IntPtr> aMFCache = new List<IntPtr>();
        private bool lLastPage;

        public cPrinter(params __Usual[] args)
        {
            sPD = (VO._winPRINTDLG*)Marshal.AllocHGlobal(sizeof(VO._winPRINTDLG));
            *sPD = default(VO._winPRINTDLG);
            sPD->lStructSize = (uint)sizeof(VO._winPRINTDLG);
            sPD->nCopies = 1;
            SetPrinter2Default();
        }

        /// <summary>Set when the user cancels the job; the job stops at the next page or check.</summary>
        public virtual bool Quit { get; set; }

        public int Mode => nMode;

        public bool IsValid => lIsValid;

        private VO._WINDEVMODE* DevMode => sPD != null && sPD->hDevMode != null ? (VO._WINDEVMODE*)sPD->hDevMode : null;

        /// <summary>The paper (DMPAPER_*: 1 Letter, 5 Legal, 8 A3, 9 A4, 11 A5, 256 user size).</summary>
        public int PaperSize
        {
            get => DevMode != null ? DevMode->dmPaperSize : 9;
            set
            {
                if (DevMode != null)
                {
                    DevMode->dmPaperSize = (short)value;
                }
            }
        }

        /// <summary>The user paper's width in tenths of a millimetre.</summary>
        public int dmPaperWidth
        {
            get => DevMode != null ? DevMode->dmPaperWidth : 0;
            set
            {
                if (DevMode != null)
                {
                    DevMode->dmPaperWidth = (short)value;
                }
            }
        }

        public int dmPaperLength
        {
            get => DevMode != null ? DevMode->dmPaperLength : 0;
            set
            {
                if (DevMode != null)
                {
                    DevMode->dmPaperLength = (short)value;
                }
            }
        }

        public bool LandScape
        {
            get => DevMode != null && DevMode->dmOrientation == 2;
            set
            {
                if (DevMode != null)
                {
                    DevMode->dmOrientation = (short)(value ? 2 : 1);
                }
            }
        }

        public int DefaultPaperSource
        {
            get => DevMode != null ? DevMode->dmDefaultSource : 0;
            set
            {
                if (DevMode != null)
                {
                    DevMode->dmDefaultSource = (short)value;
                }
            }
        }

        /// <summary>The paper's width and length in tenths of a millimetre, as it lies (landscape turned).</summary>
        private void PaperTenthsMM(out int nWidth, out int nLength)
        {
            switch (PaperSize)
            {
                case 1:
                    nWidth = 2159;
                    nLength = 2794;
                    break;
                case 5:
                    nWidth = 2159;
                    nLength = 3556;
                    break;
                case 8:
                    nWidth = 2970;
                    nLength = 4200;
                    break;
                case 11:
                    nWidth = 1480;
                    nLength = 2100;
                    break;
                case 256:
                    nWidth = dmPaperWidth;
                    nLength = dmPaperLength;
                    break;
                default:
                    nWidth = 2100;
                    nLength = 2970;
                    break;
            }
            if (LandScape)
            {
                int n = nWidth;
                nWidth = nLength;
                nLength = n;
            }
        }

        /// <summary>The paper's width in the unit of measure (twips).</summary>
        public double PaperWidth
        {
            get
            {
                PaperTenthsMM(out int nWidth, out int nLength);
                return Math.Round(nWidth * 1440.0 / 254.0);
            }
        }

        public double PaperLength
        {
            get
            {
                PaperTenthsMM(out int nWidth, out int nLength);
                return Math.Round(nLength * 1440.0 / 254.0);
            }
        }

        public double LeftMargin
        {
            get => aMargins[0];
            set => aMargins[0] = (int)value;
        }

        public double TopMargin
        {
            get => aMargins[1];
            set => aMargins[1] = (int)value;
        }

        public double RightMargin
        {
            get => aMargins[2];
            set => aMargins[2] = (int)value;
        }

        public double BottomMargin
        {
            get => aMargins[3];
            set => aMargins[3] = (int)value;
        }

        /// <summary>Selects the printer of the name; false when this machine has none of that name.</summary>
        public bool SetPrinterByName(string cName, string cPort)
        {
            if (!string.Equals((cName ?? "").Trim(), DeviceName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return SetPrinter2Default();
        }

        /// <summary>Selects the default printer, the recording device, with A4 paper upright.</summary>
        public bool SetPrinter2Default()
        {
            if (sPD->hDevMode != null)
            {
                GlobalFree(sPD->hDevMode);
            }
            if (sPD->hDevNames != null)
            {
                GlobalFree(sPD->hDevNames);
            }
            sPD->hDevMode = GlobalAlloc(0x42, (uint)sizeof(VO._WINDEVMODE));
            var pDevMode = (VO._WINDEVMODE*)sPD->hDevMode;
            byte[] aName = System.Text.Encoding.Default.GetBytes(DeviceName);
            for (int i = 0; i < aName.Length && i < 31; i++)
            {
                pDevMode->dmDeviceName[i] = aName[i];
            }
            pDevMode->dmSpecVersion = 0x401;
            pDevMode->dmSize = (ushort)sizeof(VO._WINDEVMODE);
            pDevMode->dmFields = 0x1 | 0x2 | 0x100 | 0x200;
            pDevMode->dmOrientation = 1;
            pDevMode->dmPaperSize = 9;
            pDevMode->dmCopies = 1;
            pDevMode->dmDefaultSource = 7;
            pDevMode->dmPrintQuality = 1440;
            pDevMode->dmYResolution = 1440;
            // DEVNAMES: the offsets of the driver, device and port names that follow it.
            int nHeader = sizeof(VO._winDEVNAMES);
            sPD->hDevNames = GlobalAlloc(0x42, (uint)(nHeader + aName.Length + 3));
            var pDevNames = (VO._winDEVNAMES*)sPD->hDevNames;
            pDevNames->wDriverOffset = (ushort)nHeader;
            pDevNames->wDeviceOffset = (ushort)(nHeader + 1);
            pDevNames->wOutputOffset = (ushort)(nHeader + 1 + aName.Length + 1);
            pDevNames->wDefault = 1;
            Marshal.Copy(aName, 0, (IntPtr)((byte*)pDevNames + nHeader + 1), aName.Length);
            lIsValid = true;
            ResetDC();
            return true;
        }

        /// <summary>Makes the printer's DC again for the current paper (when there is one).</summary>
        public bool ResetDC()
        {
            if (hPrinterDC == null)
            {
                return true;
            }
            bool lCurrent = hDC == hPrinterDC;
            DeleteDC(hPrinterDC);
            hPrinterDC = (void*)DeviceContexts.CreatePrinter(1440, 1440, (int)PaperWidth, (int)PaperLength);
            if (lCurrent)
            {
                hDC = hPrinterDC;
            }
            return true;
        }

        /// <summary>The print dialog: the user confirms printing on this machine's printer.</summary>
        public virtual bool ShowPrintDlg()
        {
            var oBox = new cTextBox(WindowOwner, PrintJobTitle, DeviceName, 1);
            return oBox.Show() == 1;
        }

        /// <summary>Whether a job can start: the printer is valid and idle; nError tells why not.</summary>
        private bool _CanStartJob()
        {
            if (!lIsValid)
            {
                nError = 536870919u;
                return false;
            }
            if (nMode != 0)
            {
                nError = 536870920u;
                return false;
            }
            return true;
        }

        /// <summary>Prints the print server's pages; the progress window (PrintWindowClass, or cPrintMsgDialog) runs the job.</summary>
        public virtual bool Print()
        {
            if (!_CanStartJob())
            {
                return false;
            }
            if (PrintWindowClass == default(__Symbol))
            {
                oPrintWin = new cPrintMsgDialog(WindowOwner, this);
            }
            else
            {
                oPrintWin = (cWindow)__Usual.ToObject(XSharp.RT.Functions.CreateInstance(PrintWindowClass, WindowOwner, this));
            }
            oPrintWin.Show(1);
            return true;
        }

        /// <summary>Shows the print server's pages in a preview window (PreviewWindowClass, or cPrintPreviewDialog).</summary>
        public virtual bool Preview()
        {
            if (!_CanStartJob())
            {
                return false;
            }
            if (!_PreviewStart())
            {
                return false;
            }
            if (PreviewWindowClass == default(__Symbol))
            {
                oPrintWin = new cPrintPreviewDialog(WindowOwner, this);
            }
            else
            {
                oPrintWin = (cWindow)__Usual.ToObject(XSharp.RT.Functions.CreateInstance(PreviewWindowClass, WindowOwner, this));
            }
            oPrintWin.Show(1);
            return true;
        }

        /// <summary>Starts (or restarts) the preview: the print server begins again and no page is kept.</summary>
        public virtual bool _PreviewStart()
        {
            return _PrintInit(2, true);
        }

        /// <summary>Leaves the preview; mode 0 ends it. Other modes are the library printer's.</summary>
        public virtual bool _PreviewEnd(int nNewMode)
        {
            if (nNewMode == 0)
            {
                return Terminate();
            }
            nError = 536870920u;
            return false;
        }

        /// <summary>
        /// Begins a job in nNewMode: with lNewDC a new DC is made for the printer's paper (a job
        /// from the preview keeps the preview's); the kept pages are dropped and the print server
        /// starts again.
        /// </summary>
        public virtual bool _PrintInit(int nNewMode, bool lNewDC)
        {
            if (lNewDC && hPrinterDC != null)
            {
                DeleteDC(hPrinterDC);
                hPrinterDC = null;
            }
            if (hPrinterDC == null)
            {
                hPrinterDC = (void*)DeviceContexts.CreatePrinter(1440, 1440, (int)PaperWidth, (int)PaperLength);
            }
            hDC = hPrinterDC;
            _DeleteMFCache();
            Quit = false;
            nError = 0;
            nMode = nNewMode;
            nBusy = nBusy + 1;
            int nResult = PrintServer == null ? -3 : PrintServer.PrintInit();
            nBusy = nBusy - 1;
            if (nResult != -1)
            {
                nError = 536870923u;
                nMode = 0;
                return false;
            }
            return true;
        }

        /// <summary>Runs the print job; called by the print progress window.</summary>
        public virtual bool _PrintStart()
        {
            if (nMode != 0 && nMode != -1)
            {
                nError = 536870920u;
                return false;
            }
            if (nBusy > 0)
            {
                nError = 536870915u;
                return false;
            }
            if (!_PrintInit(1, nMode == 0))
            {
                return false;
            }
            _PrintDoc();
            _Terminate(true);
            return true;
        }

        /// <summary>Prints page after page onto the printer's DC until the last page or a cancel.</summary>
        protected virtual void _PrintDoc()
        {
            int nPage = 0;
            int nResult = -1;
            nBusy = nBusy + 1;
            try
            {
                while (nResult == -1 && !Quit)
                {
                    nPage = nPage + 1;
                    if (PrintServer.PrintSetPage(nPage) == -3)
                    {
                        break;
                    }
                    StartPage(hPrinterDC);
                    nResult = PrintServer.PrintPageBody();
                    EndPage(hPrinterDC);
                    if (oPrintWin is cPrintMsgDialog oMsg)
                    {
                        oMsg.SetPageNo(nPage);
                    }
                    WF.Application.DoEvents();
                }
            }
            catch (XSharp.Internal.WrappedException)
            {
                // The print server's break: the user cancelled.
                EndPage(hPrinterDC);
                Quit = true;
            }
            finally
            {
                nBusy = nBusy - 1;
            }
        }

        /// <summary>
        /// The preview's page nPage as a metafile, the pages before it made first; null past the
        /// last page. The pages are kept until the preview ends or starts again.
        /// </summary>
        public virtual void* _PreviewPage(int nPage)
        {
            while (aMFCache.Count < nPage && !lLastPage && nMode == 2)
            {
                int nNext = aMFCache.Count + 1;
                if (PrintServer.PrintSetPage(nNext) == -3)
                {
                    lLastPage = true;
                    break;
                }
                VO._winRECT sFrame = new VO._winRECT { right = (int)(PaperWidth * 2540 / 1440), bottom = (int)(PaperLength * 2540 / 1440) };
                hDC = CreateEnhMetaFile(hPrinterDC, default(__Psz), &sFrame, default(__Psz));
                int nResult;
                nBusy = nBusy + 1;
                try
                {
                    nResult = PrintServer.PrintPageBody();
                }
                catch (XSharp.Internal.WrappedException)
                {
                    nResult = -2;
                    Quit = true;
                }
                finally
                {
                    nBusy = nBusy - 1;
                }
                aMFCache.Add((IntPtr)CloseEnhMetaFile(hDC));
                hDC = hPrinterDC;
                if (nResult != -1)
                {
                    lLastPage = true;
                }
            }
            return nPage >= 1 && nPage <= aMFCache.Count ? (void*)aMFCache[nPage - 1] : null;
        }

        /// <summary>The preview's number of pages: all of them are made to count them.</summary>
        public virtual int _PreviewPageCount()
        {
            int nPage = aMFCache.Count;
            while (!lLastPage && nMode == 2)
            {
                nPage = nPage + 1;
                if (_PreviewPage(nPage) == null)
                {
                    break;
                }
            }
            return aMFCache.Count;
        }

        /// <summary>Drops the preview's pages.</summary>
        public virtual void _DeleteMFCache()
        {
            foreach (IntPtr hMetaFile in aMFCache)
            {
                DeleteEnhMetaFile((void*)hMetaFile);
            }
            aMFCache.Clear();
            lLastPage = false;
        }

        /// <summary>
        /// Ends the current job: its window closes and the printer is idle again. With
        /// lCallPrintEnd the print server's PrintEnd runs and the job's DC and pages go.
        /// </summary>
        public virtual bool _Terminate(bool lCallPrintEnd)
        {
            if (lCallPrintEnd && nMode != 0 && PrintServer != null)
            {
                nBusy = nBusy + 1;
                if (PrintServer.PrintEnd() != -1)
                {
                    nError = 536870923u;
                }
                nBusy = nBusy - 1;
            }
            if (lCallPrintEnd)
            {
                _DeleteMFCache();
                if (hPrinterDC != null)
                {
                    DeleteDC(hPrinterDC);
                    hPrinterDC = null;
                }
                hDC = null;
            }
            cWindow oWindow = oPrintWin;
            oPrintWin = null;
            nMode = 0;
            if (oWindow is cBaseDialog oDialog)
            {
                oDialog.EndDialog(0);
            }
            else if (oWindow != null)
            {
                oWindow.EndWindow();
            }
            return true;
        }

        /// <summary>Cancels: a running job stops at its next check, a job not running ends now.</summary>
        public virtual bool Terminate()
        {
            Quit = true;
            if (nMode == 0 || nBusy > 0)
            {
                return true;
            }
            return _Terminate(true);
        }

        public virtual bool Destroy()
        {
            if (nMode != 0)
            {
                _Terminate(true);
            }
            if (hPrinterDC != null)
            {
                DeleteDC(hPrinterDC);
                hPrinterDC = null;
            }
            if (sPD != null)
            {
                GlobalFree(sPD->hDevMode);
                GlobalFree(sPD->hDevNames);
                Marshal.FreeHGlobal((IntPtr)sPD);
                sPD = null;
            }
            lIsValid = false;
            return true;
        }
    }

    /// <summary>The print job's progress window: its timer starts the job, Cancel stops it.</summary>
    public class cPrintMsgDialog : cDialog
    {
        protected cTextControl oDCMessage;
        protected cTextControl oDCPageNo;
        protected cPushButton oCCCancelBtn;
        protected cPrinter oPrinter;

        public cPrintMsgDialog(params __Usual[] args) : base(args)
        {
            oDCMessage = new cTextControl(this, 100, __Usual._NIL, __Usual._NIL, "");
            oDCPageNo = new cTextControl(this, 101, __Usual._NIL, __Usual._NIL, "");
            oCCCancelBtn = new cPushButton(this, 102, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            ((WF.Form)oNative).Width = 360;
            ((WF.Form)oNative).Height = 160;
            PostInit(Parent, args != null && args.Length > 1 ? args[1] : __Usual._NIL);
        }

        public override cWindow PostInit(cWindow oParent, __Usual uExtra)
        {
            oPrinter = __Usual.ToObject(uExtra) as cPrinter;
            if (oPrinter != null)
            {
                Caption = oPrinter.PrintCaption;
                oDCMessage.Caption = oPrinter.PrintMessage1;
            }
            return this;
        }

        public override bool Show(int nShowState)
        {
            SetTimer(100);
            return base.Show(nShowState);
        }

        public override int OnTimer(cEvent oEvent)
        {
            KillTimer();
            if (!oPrinter._PrintStart())
            {
                oPrinter.Terminate();
            }
            return 0;
        }

        public virtual void CancelBtn()
        {
            oPrinter.Terminate();
        }

        public void SetPageNo(int nPage)
        {
            oDCPageNo.Caption = nPage.ToString();
            oDCPageNo.UpdateWindow();
        }
    }

    /// <summary>The "go to page" dialog: PageNo is the number typed; OK ends it with 1.</summary>
    public class cPrintGoPageDialog : cDialog
    {
        protected cTextControl oDCFixedText;
        protected cSingleLineEdit oDCPageNo;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;

        public cPrintGoPageDialog(params __Usual[] args) : base(args)
        {
            oDCFixedText = new cTextControl(this, 100, __Usual._NIL, __Usual._NIL, "");
            oDCPageNo = new cSingleLineEdit(this, 101, __Usual._NIL, __Usual._NIL, "1");
            oCCOkBtn = new cPushButton(this, 102, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, 103, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            ((WF.Form)oNative).Width = 320;
            ((WF.Form)oNative).Height = 160;
            PostInit(Parent, __Usual._NIL);
        }

        public int PageNo
        {
            get
            {
                int.TryParse(oDCPageNo.TextValue.Trim(), out int nPage);
                return nPage;
            }
            set => oDCPageNo.TextValue = value.ToString();
        }

        public virtual void OkBtn()
        {
            EndDialog(1);
        }

        public virtual void CancelBtn()
        {
            EndDialog(0);
        }
    }

    /// <summary>The save-file dialog: Show(1) is true when a file name was chosen.</summary>
    public class cSaveFileDialog : cOpenFileDialog
    {
        public string DefaultExtension { get; set; } = "";

        public cSaveFileDialog(params __Usual[] args) : base(args) { }

        public override __Usual Show(params __Usual[] args)
        {
            if (Unattended.On)
            {
                Unattended.Messages.Add(Caption + ": " + File);
                Unattended.Respond?.Invoke(this);
                return !string.IsNullOrEmpty(File);
            }
            using (var d = new WF.SaveFileDialog())
            {
                d.Title = Caption;
                d.FileName = File;
                d.DefaultExt = DefaultExtension;
                d.Filter = FilterText();
                if (d.ShowDialog() != WF.DialogResult.OK)
                {
                    return false;
                }
                File = d.FileName;
                return true;
            }
        }
    }
}
