/*
 * Prints the pages of an archived report by replaying each page's stored enhanced metafile onto a
 * printer device context. InitParams must run before the other methods: it allocates the unmanaged
 * RPAPageExportData block they all dereference, loads page 1 from the viewer control, and copies
 * that page's paper size, orientation and margins into the printer, along with file names and
 * captions built from the report title. PrintSetPage loads a requested page into the block and
 * brings the printer's paper setup in line with it. PrintPageBody plays the loaded page's records
 * onto the printer. Destroy frees the block.
 */
using System;
using System.Runtime.InteropServices;
using XSharp;
using Classmate;
using static XSharp.RT.Functions;
using static Classmate_Function.Functions;
using static ReportPro3_Rdd.Functions;
using static VOWin32APILibrary.Functions;

namespace ReportPro3;

public class rpAPrintServer : cPrintServer

{
    protected rpArchiveViewerControl? oViewerControl;
    protected rpPrinter? oPrinter;
    /// <summary>
    /// Unmanaged block shared by InitParams, PrintSetPage and PrintPageBody; it holds the current
    /// page's metafile handle and paper settings.
    /// </summary>
    protected unsafe RPAPageExportData* PageExport;
    /// <summary>
    /// Page currently held in PageExport; it starts at 0, so the first PrintSetPage call always
    /// refetches, even for page 1.
    /// </summary>
    protected int nPageNo;


    public rpAPrintServer() : base()
    {

    }

    public virtual unsafe void Destroy()
    {
        // PageExport is set to null afterwards, so a second Destroy skips the free.
        if (PageExport != null)
            MemFree((IntPtr)PageExport);

        oViewerControl = null;
        oPrinter = null;
        PageExport = null;

        return;
    }

    public virtual unsafe bool InitParams(rpArchiveViewerControl? oViewerControl, rpPrinter? oPrinter, string? cRptTitle)
    {

        this.oViewerControl = oViewerControl;
        this.oPrinter = oPrinter;

        PageExport = (RPAPageExportData*)MemAlloc((UInt32)sizeof(RPAPageExportData));
        if (PageExport == null)
        {
            ThrowOutOfMemoryError("ReportPro Archive Viewer");
        }
        // The block is zeroed right after allocation, so any field GetPrintMetaPage leaves unset
        // starts at zero, including the metafile handle that PrintSetPage tests.
        MemClear((IntPtr)PageExport, (UInt32)sizeof(RPAPageExportData));
        if (this.oViewerControl!.GetPrintMetaPage(1, PageExport))
        {
            ((DeviceContext)oPrinter!).UnitOfMeasure = 5;
            oPrinter.PaperSize = PageExport->nPaperSize;
            if (PageExport->nPaperSize == DMPAPER_USER)
            {
                // Page sizes are in twips (1440 per inch) and become tenths of a millimetre (254
                // per inch); multiplying before dividing keeps integer precision, so 12240 twips
                // becomes 2159.
                oPrinter.dmPaperWidth = PageExport->nPaperWidth * 254 / 1440;
                oPrinter.dmPaperLength = PageExport->nPaperLength * 254 / 1440;

            }
            oPrinter.LandScape = (PageExport->lLandscape != 0);
            oPrinter.LeftMargin = PageExport->nLeftMargin;
            oPrinter.TopMargin = PageExport->nTopMargin;
            oPrinter.RightMargin = PageExport->nRightMargin;
            oPrinter.BottomMargin = PageExport->nBottomMargin;

            string cTemp = null;
            // cTemp is the base of both the print-to-file name, which gets ".PRN", and the export
            // name; the title as given feeds the captions and the job title.
            cTemp = cmParseWoExt(cRptTitle);
            oPrinter.Print2FileName = cTemp + ".PRN";
            oPrinter.ExportFileName = cTemp;
            oPrinter.PrintCaption = rpLangString(4746) + cRptTitle;
            oPrinter.PrintMessage1 = rpLangString(4739);
            oPrinter.PrintJobTitle = cRptTitle;
            oPrinter.ExportCaption = rpLangString(5071) + cRptTitle;
            oPrinter.ExportMessage = rpLangString(4739);

            oPrinter.NoSelection = true;
            oPrinter.Support1ofN = false;
        }
        else
            return false;
        return true;
    }

    public  override unsafe Int32 PrintPageBody()
    {
        VO._WINENHMETAHEADER emh;
        rpAMFEnumeratorDelegate fnEMFEnumProc;
        IntPtr fnAMFEnumeratorPtr;
        // The header is read for rclBounds, which is passed as the rectangle for the enumeration.
        GetEnhMetaFileHeader(PageExport->hMetaFile, (UInt32)sizeof(VO._WINENHMETAHEADER), &emh);
        fnEMFEnumProc = ReportPro3_Designer.MetafileRecordPlayer.rpAMFEnumerator;
        // The delegate becomes a native function pointer, so EnumEnhMetaFile hands every record to
        // rpAMFEnumerator.
        fnAMFEnumeratorPtr = Marshal.GetFunctionPointerForDelegate(fnEMFEnumProc);
        EnumEnhMetaFile(((DeviceContext)oPrinter).DeviceContext, PageExport->hMetaFile, (void*)fnAMFEnumeratorPtr, null, (VO._winRECT*)&(emh.rclBounds));
        // Keeps the delegate reachable until enumeration returns; otherwise the GC could collect
        // it while native code still calls through the pointer.
        GC.KeepAlive(fnEMFEnumProc);
        // Returns -2 for the viewer's last page and -1 for every other page.
        if (nPageNo == oViewerControl.LastPageNo)
        {
            return -2;
        }
        else
            return -1;
    }

    public  override unsafe int PrintSetPage(Int32 nPageNo)
    {
        // The page is only refetched when the number changes, so repeated calls for the same page
        // keep the loaded metafile.
        if (nPageNo != this.nPageNo)
        {
            Boolean lOK;

            // The previous metafile is deleted before fetching, because GetPrintMetaPage writes
            // the new handle into the same block.
            if (PageExport->hMetaFile != null)
            {
                VOWin32APILibrary.Functions.DeleteEnhMetaFile(PageExport->hMetaFile);
                PageExport->hMetaFile = null;
            }

            lOK = oViewerControl!.GetPrintMetaPage(nPageNo, PageExport);

            if (!lOK)
            {
                // Returns -3 on failure and leaves nPageNo at the old page, so a later call for
                // this page fetches again.
                return -3;
            }

            this.nPageNo = nPageNo;

        }

        // The device context is only reset when size, orientation or bin differ, or, for user
        // sizes, the rounded width or length; pages with the same setup print without a reset.
        if
        (
            oPrinter.PaperSize != PageExport->nPaperSize ||
                oPrinter.LandScape != (PageExport->lLandscape != 0) ||
                oPrinter.DefaultPaperSource != PageExport->nPaperBin ||
                (PageExport->nPaperSize == DMPAPER_USER && (Round(oPrinter.PaperWidth, 0) != PageExport->nPaperWidth ||
                                                            Round(oPrinter.PaperLength, 0) != PageExport->nPaperLength))
        )

        {
            oPrinter.PaperSize = (PageExport->nPaperSize);
            oPrinter.LandScape  = (PageExport->lLandscape != 0);
            if (PageExport->nPaperSize == DMPAPER_USER)
            {
                oPrinter.dmPaperWidth = PageExport->nPaperWidth * 254 / 1440;
                oPrinter.dmPaperLength = PageExport->nPaperLength * 254 / 1440;
            }
            oPrinter.DefaultPaperSource = PageExport->nPaperBin;
            oPrinter.ResetDC();
        }

        // Margins are copied on every call, whether or not the setup changed.
        oPrinter.LeftMargin = PageExport->nLeftMargin;
        oPrinter.TopMargin = PageExport->nTopMargin;
        oPrinter.RightMargin = PageExport->nRightMargin;
        oPrinter.BottomMargin = PageExport->nBottomMargin;

        return -1;
    }
}
