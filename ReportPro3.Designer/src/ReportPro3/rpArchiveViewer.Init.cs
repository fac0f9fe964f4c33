/*
 * Sets up the archive viewer and its pages, and opens and closes report archives, which are OLE
 * compound files holding an "INFO" stream with an RPAExportInfo record. rpExportRPA.EndDoc writes
 * that record and then releases the storage. LoadRPA reads the record back to get the compression,
 * last page number and title before any page is shown. LoadRPA changes no viewer state until both
 * the storage and its INFO record have been read, so a failed load leaves the current archive in
 * place.
 */
using System;
using System.Runtime.InteropServices;
using XSharp;
using Classmate;
using static XSharp.RT.Functions;
using static Classmate_Function.Functions;
using static ReportPro3_Rdd.Functions;

namespace ReportPro3
{
    public partial class rpArchiveViewerControl
    {
        /// <summary>
        /// rpArchiveViewerControl(oOwner, nID, oOrigin, oSize, ..., oToolBar): one page in view,
        /// no archive loaded yet.
        /// </summary>
        public rpArchiveViewerControl(params __Usual[] args) : base(args)
        {
            // Arguments from index 4 on are scanned for a cToolbar; when several are passed, the
            // last one wins.
            for (int i = 4; args != null && i < args.Length; i++)
            {
                if (__Usual.ToObject(args[i]) is cToolbar oToolbar)
                {
                    oRPAToolbar = oToolbar;
                }
            }
            oPrinter = new rpPrinter();
            cFileName = "";
            cRptTitle = "";
            aPages = new __Array();
            // The viewer starts with exactly one page and no split bars, before the toolbar
            // buttons are enabled.
            AAdd(aPages, new rpAViewerPage(new __Usual[] { this }));
            aSplitBars = new __Array();
            EnableToolBarButtons();
        }

        /// <summary>
        /// Opens a report archive (asking for it when cFile is empty): its compound file, and in
        /// it the stream "INFO" (RPAExportInfo: version, compression, last page, title) that the
        /// export writes last; then shows its first pages.
        /// </summary>
        public virtual unsafe bool LoadRPA(string cFile)
        {
            void* pStorage;
            int hr;
            if (Empty(cFile))
            {
                cOpenFileDialog oDlg = new cOpenFileDialog(this);
                oDlg.Filters = new __Array(new __Usual[] { new __Array(new __Usual[] { "ReportPro Archive", "*.RPA" }) });
                // A cancelled dialog returns false with nothing opened.
                if (!oDlg.Show(1))
                {
                    return false;
                }
                cFile = oDlg.File;
            }
            if (OLEFailed(hr = cmOpenDocFile(cFile, 0x10u, &pStorage)))
            {
                // The error shows the file name and the text of the HRESULT.
                ErrorMsg(this, rpLangString(4326u), cFile + "\r" + EnumeratehResult(hr));
                return false;
            }
            RPAExportInfo sInfo = default(RPAExportInfo);
            // The BSTR is freed below whether or not the stream opened.
            void* pName = (void*)Marshal.StringToBSTR("INFO");
            xIStorage oStorage = (xIStorage)Marshal.GetTypedObjectForIUnknown((IntPtr)pStorage, typeof(xIStorage));
            void* pStream;
            if (OLESuccess(hr = oStorage.OpenStream(pName, null, 16, 0, &pStream)))
            {
                xIStream pIStream = (xIStream)Marshal.GetTypedObjectForIUnknown((IntPtr)pStream, typeof(xIStream));
                uint nRead;
                hr = pIStream.Read(&sInfo, (uint)sizeof(RPAExportInfo), &nRead);
                Marshal.Release((IntPtr)pStream);
            }
            Marshal.FreeBSTR((IntPtr)pName);
            // hr holds the failure from opening the stream or from reading it. The storage just
            // opened is released, so nothing is kept on failure.
            if (OLEFailed(hr))
            {
                Marshal.Release((IntPtr)pStorage);
                ErrorMsg(this, rpLangString(4326u), cFile + "\r" + EnumeratehResult(hr));
                return false;
            }
            // An archive open before is let go with its pages.
            if ((IntPtr)this.pIStorage != IntPtr.Zero)
            {
                Marshal.Release((IntPtr)this.pIStorage);
            }
            for (int n = 1; n <= ALen(aPages); n++)
            {
                ((rpAViewerPage)__Usual.ToObject(aPages[n - 1])).EndWindow();
            }
            this.pIStorage = pStorage;
            cFileName = cFile;
            nCompression = (int)sInfo.nCompression;
            nLastPageNo = (int)sInfo.nLastPageNo;
            // The title is read from the record's fixed byte buffer up to its first zero byte.
            cRptTitle = Psz2String(new __Psz((IntPtr)(&sInfo.Title.FixedElementField)));
            aPages = new __Array();
            AAdd(aPages, new rpAViewerPage(new __Usual[] { this }));
            aSplitBars = new __Array();
            // Pages are rebuilt from page 1 before the sizes are calculated.
            GetMetaPages(1);
            CalcPageSizes();
            return true;
        }
    }

    public partial class rpAViewerPage
    {
        /// <summary>rpAViewerPage(oViewer): a page of the viewer, fitted whole at first, its scroll bars hidden.</summary>
        public unsafe rpAViewerPage(params __Usual[] args) : base(args)
        {
            // oViewer is null when no argument is given or the first one is not a viewer.
            oViewer = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as rpArchiveViewerControl : null;
            PageBounds = new cBoundingBox();
            nHPixelsPerInch = Classmate_Gui.Functions.CalcHPixelsPerInch();
            nVPixelsPerInch = Classmate_Gui.Functions.CalcVPixelsPerInch();
            nZoomMode = 0;
            oVScrollBar = new cVerticalScrollBar(this, 100);
            oHScrollBar = new cHorizontalScrollBar(this, 101);
            oNormalPointer = new cPointer(32512);
            oZoomPointer = new cPointer(32515);
            // The export data block is allocated and zeroed, so every field starts at 0.
            PageExport = (RPAPageExportData*)MemAlloc((uint)sizeof(RPAPageExportData));
            MemClear((IntPtr)PageExport, (uint)sizeof(RPAPageExportData));
            // 12240 / 1440 is 8.5 inches and 15840 / 1440 is 11 inches; at 96 pixels per inch that
            // gives 816 by 1056 pixels.
            nPageWidth = 12240 * nHPixelsPerInch / 1440;
            nPageLength = 15840 * nVPixelsPerInch / 1440;
        }
    }

    public partial class rpExportRPA
    {
        /// <summary>Ends the archive: the stream "INFO" (version 1, LZSS compression, the last page and the title) is written and the file closed.</summary>
        public override unsafe bool EndDoc()
        {
            RPAExportInfo sInfo = default(RPAExportInfo);
            void* pName;
            void* pStream;
            uint nWritten;
            int liResult;
            sInfo.nVersion = 1;
            sInfo.nCompression = 1;
            sInfo.nLastPageNo = nLastPageNo;
            // The title is encoded as ANSI bytes, with null treated as empty.
            byte[] aTitle = XSharp.RT.Functions.AnsiEncoding.GetBytes(cRptTitle ?? "");
            // At most 511 bytes are copied into the zeroed record, so a longer title is cut off.
            Marshal.Copy(aTitle, 0, (IntPtr)(&sInfo.Title.FixedElementField), Math.Min(aTitle.Length, 511));
            pName = (void*)Marshal.StringToBSTR("INFO");
            xIStorage pIInfo = (xIStorage)Marshal.GetTypedObjectForIUnknown((IntPtr)pIStorage, typeof(xIStorage));
            // STGM_CREATE replaces an INFO stream that already exists.
            if (OLESuccess(liResult = pIInfo.CreateStream(pName, STGM_WRITE | STGM_CREATE | STGM_SHARE_EXCLUSIVE, 0, 0, &pStream)))
            {
                xIStream pIStm = (xIStream)Marshal.GetTypedObjectForIUnknown((IntPtr)pStream, typeof(xIStream));
                liResult = pIStm.Write(&sInfo, (uint)sizeof(RPAExportInfo), &nWritten);
                Marshal.Release((IntPtr)pStream);
            }
            Marshal.FreeBSTR((IntPtr)pName);
            // The storage is released and cleared even if the write failed. The result then
            // reports the create or write HRESULT.
            Marshal.Release((IntPtr)pIStorage);
            pIStorage = null;
            Destroy();
            return OLESuccess(liResult);
        }
    }
}
