// Stand-in for the Classmate print preview: the preview dialog and MDI child window, and the
// preview control that shows the printer's preview pages (cPrinter._PreviewPage, metafiles of the
// recording device) one or two at a time, each fitted into the control and replayed with
// PlayEnhMetaFile, with the toolbar's page buttons. Print, export and close end the preview
// through the printer (_PreviewEnd). Written from the report library's calls.
using System;
using System.Linq;
using XSharp;
using VOWin32APILibrary;
using static VOWin32APILibrary.Functions;
using WF = System.Windows.Forms;

namespace Classmate
{
    /// <summary>The preview as a modal dialog; OnInitDialog (run when it is first shown) creates its preview control.</summary>
    public class cPrintPreviewDialog : cDialog
    {
        protected cPrinter oPrinter;
        protected cPreviewControl oPreviewControl;
        private bool lCreated;

        /// <summary>cPrintPreviewDialog(oOwner, oPrinter)</summary>
        public cPrintPreviewDialog(params __Usual[] args) : base(args)
        {
            var f = (WF.Form)oNative;
            f.Controls.Remove(oLayout);
            oLayout = null;
            f.Width = 900;
            f.Height = 720;
            oPrinter = args != null && args.Length > 1 ? __Usual.ToObject(args[1]) as cPrinter : null;
        }

        /// <summary>The preview control, for whoever drives the preview.</summary>
        public cPreviewControl PreviewControl => oPreviewControl;

        public override __Usual Show(params __Usual[] args)
        {
            if (!lCreated)
            {
                lCreated = true;
                OnInitDialog(new cEvent());
            }
            return base.Show(args);
        }

        public override int OnInitDialog(cEvent oEvent)
        {
            oPreviewControl = new cPreviewControl(this, 1000, __Usual._NIL, __Usual._NIL, oPrinter, new __Symbol("cPreviewToolBar"));
            oPreviewControl.AlignMode = ALIGN_SIZEALL;
            return 0;
        }

        /// <summary>Closing the window ends the preview.</summary>
        public override int OnClose(cEvent oEvent)
        {
            if (oPrinter != null && oPrinter.nMode == 2)
            {
                oPrinter._PreviewEnd(0);
            }
            return base.OnClose(oEvent);
        }
    }

    /// <summary>The preview as an MDI child window; OnCreate creates its menu, toolbar and preview control.</summary>
    public class cPrintPreviewMDIChild : cMDIChild
    {
        protected cPrinter oPrinter;
        protected cPreviewControl oPreviewControl;

        /// <summary>cPrintPreviewMDIChild(oOwner, oPrinter)</summary>
        public cPrintPreviewMDIChild(params __Usual[] args) : base(args)
        {
            ((WF.Form)oNative).Width = 900;
            ((WF.Form)oNative).Height = 720;
            oPrinter = args != null && args.Length > 1 ? __Usual.ToObject(args[1]) as cPrinter : null;
        }

        public cPreviewControl PreviewControl => oPreviewControl;

        public override int OnCreate(cEvent oEvent)
        {
            ToolBar = new cPreviewToolBar(this);
            oPreviewControl = new cPreviewControl(this, 1000, __Usual._NIL, __Usual._NIL, oPrinter, ToolBar);
            ToolBar.EventHandler = oPreviewControl;
            oPreviewControl.AlignMode = ALIGN_SIZEALL;
            return 0;
        }

        public override int OnClose(cEvent oEvent)
        {
            if (oPrinter != null && oPrinter.nMode == 2)
            {
                oPrinter._PreviewEnd(0);
            }
            return base.OnClose(oEvent);
        }
    }

    /// <summary>
    /// Shows the printer's preview pages. cPreviewControl(oOwner, nID, oOrigin, oSize, ...,
    /// oPrinter, oToolBar | symToolBarClass): with a class, the control makes that toolbar for
    /// its owner. The toolbar's buttons are known by their ids: 10002 first, 10003 prior, 10004
    /// next, 10005 last page, 10007 single, 10008 double page.
    /// </summary>
    public unsafe class cPreviewControl : cCustomControl
    {
        protected cPrinter oPrinter;
        protected cToolbar oPreviewToolBar;
        protected int nFirstPage = 1;
        protected int nPageCount;
        protected bool lDoublePage;

        public cPreviewControl(params __Usual[] args) : base(args)
        {
            ((WF.Control)oNative).BackColor = System.Drawing.Color.Gray;
            for (int i = 4; args != null && i < args.Length; i++)
            {
                object o = __Usual.ToObject(args[i]);
                if (o is cPrinter p)
                {
                    oPrinter = p;
                }
                else if (o is cToolbar t)
                {
                    oPreviewToolBar = t;
                }
                else if (args[i].IsSymbol)
                {
                    oPreviewToolBar = (cToolbar)__Usual.ToObject(XSharp.RT.Functions.CreateInstance(args[i], args[0]));
                    Parent.ToolBar = oPreviewToolBar;
                    oPreviewToolBar.EventHandler = this;
                }
            }
            ShowPages(1);
        }

        /// <summary>The number of pages of the preview.</summary>
        public int PageCount => nPageCount;

        /// <summary>The (first) page in view.</summary>
        public int PageNo => nFirstPage;

        /// <summary>Shows the pages from nPage on (as many as fit the view), counting the pages first.</summary>
        public virtual void ShowPages(int nPage)
        {
            nPageCount = oPrinter == null ? 0 : oPrinter._PreviewPageCount();
            int nShown = lDoublePage ? 2 : 1;
            if (nPage + nShown - 1 > nPageCount)
            {
                nPage = nPageCount - nShown + 1;
            }
            nFirstPage = Math.Max(1, nPage);
            if (oPreviewToolBar != null)
            {
                oPreviewToolBar.EnableItem(10002, nFirstPage > 1);
                oPreviewToolBar.EnableItem(10003, nFirstPage > 1);
                oPreviewToolBar.EnableItem(10004, nFirstPage + nShown - 1 < nPageCount);
                oPreviewToolBar.EnableItem(10005, nFirstPage + nShown - 1 < nPageCount);
                oPreviewToolBar.CheckItem(10007, !lDoublePage);
                oPreviewToolBar.CheckItem(10008, lDoublePage);
                if (oPreviewToolBar is cPreviewToolBar oBar)
                {
                    oBar.SetPageNo(nFirstPage, Math.Min(nPageCount, nFirstPage + nShown - 1));
                }
            }
            Repaint();
        }

        /// <summary>Paints each page in view fitted into its half (or all) of the control, the margins around its drawing.</summary>
        public override int OnPaint(cEvent oEvent)
        {
            VO._winPAINTSTRUCT sPaint;
            void* hDC = BeginPaint((void*)hWnd, &sPaint);
            cBoundingBox oArea = CanvasArea;
            int nShown = lDoublePage ? 2 : 1;
            int nSlot = (oArea.Width - 10) / nShown;
            double nPaperWidth = oPrinter.PaperWidth;
            double nPaperLength = oPrinter.PaperLength;
            double nZoom = Math.Min((nSlot - 10) / nPaperWidth, (oArea.Height - 20) / nPaperLength);
            for (int i = 0; i < nShown && nZoom > 0; i++)
            {
                void* hMetaFile = oPrinter._PreviewPage(nFirstPage + i);
                if (hMetaFile == null)
                {
                    break;
                }
                int nLeft = 10 + i * nSlot + (int)((nSlot - 10 - nPaperWidth * nZoom) / 2);
                int nTop = 10;
                SelectObject(hDC, GetStockObject(0));
                SelectObject(hDC, GetStockObject(7));
                Rectangle(hDC, nLeft, nTop, nLeft + (int)(nPaperWidth * nZoom), nTop + (int)(nPaperLength * nZoom));
                VO._WINENHMETAHEADER sHeader;
                GetEnhMetaFileHeader(hMetaFile, (uint)sizeof(VO._WINENHMETAHEADER), &sHeader);
                if (sHeader.rclBounds.right > sHeader.rclBounds.left)
                {
                    VO._winRECT sTarget;
                    sTarget.left = nLeft + (int)((oPrinter.LeftMargin + sHeader.rclBounds.left) * nZoom);
                    sTarget.top = nTop + (int)((oPrinter.TopMargin + sHeader.rclBounds.top) * nZoom);
                    sTarget.right = nLeft + (int)((oPrinter.LeftMargin + sHeader.rclBounds.right) * nZoom);
                    sTarget.bottom = nTop + (int)((oPrinter.TopMargin + sHeader.rclBounds.bottom) * nZoom);
                    PlayEnhMetaFile(hDC, hMetaFile, &sTarget);
                }
            }
            EndPaint((void*)hWnd, &sPaint);
            return 0;
        }

        public virtual void OnToolbarFirstPage()
        {
            ShowPages(1);
        }

        public virtual void OnToolbarPrevPage()
        {
            ShowPages(nFirstPage - (lDoublePage ? 2 : 1));
        }

        public virtual void OnToolbarNextPage()
        {
            ShowPages(nFirstPage + (lDoublePage ? 2 : 1));
        }

        public virtual void OnToolbarLastPage()
        {
            ShowPages(nPageCount);
        }

        public virtual void OnToolbarGotoPage()
        {
            var oDlg = new cPrintGoPageDialog(this);
            oDlg.PageNo = nFirstPage;
            oDlg.Show(1);
            if (oDlg.Result == OK)
            {
                ShowPages(oDlg.PageNo);
            }
        }

        public virtual void OnToolbarSinglePage()
        {
            lDoublePage = false;
            ShowPages(nFirstPage);
        }

        public virtual void OnToolbarDoublePage()
        {
            lDoublePage = true;
            ShowPages(nFirstPage);
        }

        /// <summary>The pages are always fitted to the view here, so locking their split changes nothing but the button.</summary>
        public virtual void OnToolbarSplitbarLock()
        {
            Repaint();
        }

        /// <summary>Ends the preview and prints.</summary>
        public virtual void OnToolbarPrint()
        {
            oPrinter._PreviewEnd(1);
        }

        public virtual void OnToolbarClose()
        {
            oPrinter._PreviewEnd(0);
        }
    }
}
