/*
 * Displays one archived report page, held as an enhanced metafile in an unmanaged
 * RPAPageExportData block, inside a scrollable control with three zoom modes. Mode 0 fits the
 * whole page in view, mode 1 fits the page width and scrolls vertically, and mode 2 shows a page
 * wider than the canvas at one page pixel per screen pixel, with both scrollbars. GetMetaPage
 * loads a page and converts its size from twips to screen pixels. CalcPageSize turns that size,
 * the zoom mode and the canvas into PageBounds, scroll offsets and scrollbar ranges, and OnPaint
 * stretches the metafile into PageBounds. Clicks and scrollbar events change the mode or the
 * offsets, and every scrollbar step is a quarter inch of page pixels.
 */
using System;
using XSharp;
using Classmate;
using Functions = XSharp.RT.Functions;
using static XSharp.RT.Functions;
using static VOWin32APILibrary.Functions;


namespace ReportPro3;

public partial class rpAViewerPage : cCustomControl
{

    protected rpArchiveViewerControl oViewer;
    /// <summary>
    /// Rectangle on the canvas, in screen pixels, where the page is drawn; CalcPageSize sets it,
    /// and the paint, erase, mouse and scroll handlers read it.
    /// </summary>
    protected cBoundingBox PageBounds;
    protected int nVPixelsPerInch;
    protected int nHPixelsPerInch;
    /// <summary>
    /// Page size in screen pixels at full size: paper size in twips times pixels per inch, over
    /// 1440.
    /// </summary>
    protected int nPageWidth;
    protected int nPageLength;
    /// <summary>
    /// Scroll offsets into the page in unscaled page pixels; 0 puts the page's top or left edge at
    /// PageBounds.
    /// </summary>
    protected int nPixels2Left;
    protected int nPixels2Top;
    /// <summary>
    /// 0 fit page, 1 fit width, 2 full size; ZoomIn and ZoomOut keep it within 0..2.
    /// </summary>
    protected uint nZoomMode;
    protected cVerticalScrollBar oVScrollBar;
    protected cHorizontalScrollBar oHScrollBar;
    protected cPointer oNormalPointer;
    protected cPointer oZoomPointer;
    protected unsafe RPAPageExportData* PageExport;
    public int nPageNo;

    public virtual void CalcPageSize()
    {
        cBoundingBox oCanvasArea;
        int nAreaWidth, nAreaHeight;
        int x2W, x2H;

        oCanvasArea = CanvasArea;

        nAreaWidth = oCanvasArea.Width;
        nAreaHeight = oCanvasArea.Height;

        // A 5-pixel gap is kept on each side, so x2W and x2H are the area less 10.
        x2W = nAreaWidth - 10;
        x2H = nAreaHeight - 10;

        // A page that fits at full size is centred unscaled and the mode is forced back to 0; at
        // 96 pixels per inch, an 816 by 1056 page in a 1000 by 1200 area lands at left
        // (990-816)/2+5 = 92 and top (1190-1056)/2+5 = 72.
        if ((nPageWidth <= x2W) && (nPageLength <= x2H))
        {
            PageBounds.Left = ((x2W - nPageWidth) / 2) + 5;
            PageBounds.Top = ((x2H - nPageLength) / 2) + 5;
            PageBounds.Right = PageBounds.Left + nPageWidth;
            PageBounds.Bottom = PageBounds.Top + nPageLength;
            nPixels2Left = 0;
            nPixels2Top = 0;
            nZoomMode = 0;
            oHScrollBar!.Hide();
            oVScrollBar!.Hide();
            return;
        }

        // Fit page scales to the width first and, if the height then overflows, to the height: an
        // 816 by 1056 page in a 600 by 500 area gives X 590 and Y 763, which is too tall, so Y
        // becomes 490 and X becomes 378, centred at left 111 and top 5.
        if (this.nZoomMode == 0)
        {
            int X, Y;
            Double fZoomFactor;

            X = (int)Functions.Min(nPageWidth, x2W);
            fZoomFactor = (double)X / (double)nPageWidth;
            Y = (int)(nPageLength * fZoomFactor);

            if (Y > x2H)
            {
                Y = x2H;
                fZoomFactor = (double)Y / (double)nPageLength;
                X = (int)(nPageWidth * fZoomFactor);
            }

            PageBounds.Left = ((x2W - X) / 2) + 5;
            PageBounds.Top = ((x2H - Y) / 2) + 5;
            PageBounds.Right = PageBounds.Left + X;
            PageBounds.Bottom = PageBounds.Top + Y;
            nPixels2Left = 0;
            nPixels2Top = 0;
            oHScrollBar!.Hide();
            oVScrollBar!.Hide();
        }
        else if
        (
            this.nZoomMode == 1 || (nPageWidth <= x2W)
        )
        {
            int X, Y, W1;
            cDimension oSize;
            Double fZoomFactor;
            cRange oRange;

            oHScrollBar!.Hide();
            X = nAreaWidth;
            fZoomFactor = (double)X / (double)nPageWidth;
            Y = (int)(nPageLength * fZoomFactor);

            if (Y > nAreaHeight)
            {
                /* Vertical Scrollbar */
                oSize = oVScrollBar!.Size;
                // When the scaled page is taller than the area, the scrollbar's width comes off
                // the page width and the page runs the full area height.
                X = nAreaWidth - oSize.Width;
                Y = nAreaHeight;
                // Page-to-screen ratio, kept as a double. A 2550-pixel page in a 1000-pixel
                // area gives 2.55.
                fZoomFactor = (double)nPageWidth / (double)X;
                // W1 is the visible height in page pixels: with the factor 2.55, a 500-pixel area
                // shows 1275 page pixels.
                W1 = (int)Integer(Round((double)Y * fZoomFactor, 0));
                oVScrollBar.Origin = new cPoint([nAreaWidth - oSize.Width, 0]);
                oVScrollBar.Size = new cDimension([oSize.Width, nAreaHeight]);
                // The range counts quarter-inch steps of page left below the view, at least 1; a
                // 3300-pixel page at 300 pixels per inch showing 1275 gives (3300-1275)/75 = 27.
                oVScrollBar.Range = new cRange([1, Math.Max(1, (nPageLength - W1) / (nVPixelsPerInch / 4))]);
                oVScrollBar.Position = nPixels2Top / (nVPixelsPerInch / 4) + 1;
                oRange = oVScrollBar!.Range;

                // At the first and last step, the offset is pinned to the page top or to the last
                // visible stretch, because integer step division can otherwise leave it a few
                // pixels off.
                if (oVScrollBar.Position == 1)
                {
                    nPixels2Top = 0;
                }
                else
                {
                    if (oVScrollBar.Position == oRange.Max)
                    {
                        nPixels2Top = nPageLength - W1;
                    }
                }
                oVScrollBar.Show();
            }
            else
            {
                oVScrollBar.Hide();
            }

            PageBounds.Left = 0;
            // Without a scrollbar, the shorter page is centred vertically.
            PageBounds.Top = (int)Functions.Max(0, (nAreaHeight - Y) / 2);
            PageBounds.Right = PageBounds.Left + X;
            PageBounds.Bottom = PageBounds.Top + Y;
            nPixels2Left = 0;
        }
        else
        {
            // Full size with a page wider than the area: PageBounds fills the canvas less the
            // scrollbars, and the page is clipped and scrolled inside it.
            int X, Y;
            cDimension oSize;

            oSize = oVScrollBar!.Size;
            X = nAreaWidth - oSize.Width - 1;
            oSize = oHScrollBar!.Size;
            Y = nAreaHeight - oSize.Height;
            PageBounds.Left = 0;
            PageBounds.Top = 0;
            PageBounds.Right = PageBounds.Left + X;
            PageBounds.Bottom = PageBounds.Top + Y;

            /* Vertical Scrollbar */

            oSize = oVScrollBar.Size;
            oVScrollBar.Origin = new cPoint([nAreaWidth - oSize.Width, 0]);
            // Each bar is shortened by a bar's thickness, leaving the bottom right corner free.
            oVScrollBar.Size = new cDimension([oSize.Width, nAreaHeight - oSize.Width]);

            oSize = oHScrollBar.Size;
            oHScrollBar.Origin = new cPoint([0, nAreaHeight - oSize.Height]);
            oHScrollBar.Size = new cDimension([nAreaWidth - oSize.Height, oSize.Height]);

            // Ranges are the overflow beyond the gap-reduced area in quarter-inch steps; positions
            // come from the current offsets, and the checks below pin the offsets at the first and
            // last step.
            oHScrollBar.Range = new cRange([1, (nPageWidth - x2W) / (nHPixelsPerInch / 4)]);
            oVScrollBar.Range = new cRange([1, (nPageLength - x2H) / (nVPixelsPerInch / 4)]);
            oHScrollBar.Position = nPixels2Left / (nHPixelsPerInch / 4) + 1;
            oVScrollBar.Position = nPixels2Top / (nVPixelsPerInch / 4) + 1;
            var oRange = oHScrollBar.Range;
            if (oHScrollBar.Position == 1)
            {
                nPixels2Left = 0;
            }
            else if (oHScrollBar.Position == oRange.Max)
            {
                nPixels2Left = nPageWidth - X;
            }
            oRange = oVScrollBar.Range;
            if (oVScrollBar.Position == 1)
            {
                nPixels2Top = 0;
            }
            else if (oVScrollBar.Position == oRange.Max)
            {
                nPixels2Top = nPageLength - Y;
            }

            oHScrollBar.Show();
            oVScrollBar.Show();
        }
    }

    public override unsafe bool Destroy()
    {
        // The metafile is deleted before the block that holds its handle is freed; then PageExport
        // is set to null so later checks do not touch freed memory.
        if (this.PageExport != null)
        {
            if (this.PageExport->hMetaFile != null)
            {
                VOWin32APILibrary.Functions.DeleteEnhMetaFile(this.PageExport->hMetaFile);
            }
            XSharp.RT.Functions.MemFree((IntPtr)this.PageExport);
        }

        oViewer = null;
        PageBounds = null;
        oVScrollBar = null;
        oHScrollBar = null;
        oNormalPointer = null;
        oZoomPointer = null;
        PageExport = null;
        return (base.Destroy());
    }

    public virtual unsafe void GetMetaPage(int nPage)
    {
        // The old metafile is deleted first, because GetPrintMetaPage writes the new handle into
        // the same block; PageExport must already point at an allocated block.
        if (PageExport->hMetaFile != null)
        {
            VOWin32APILibrary.Functions.DeleteEnhMetaFile(PageExport->hMetaFile);
            PageExport->hMetaFile = (void*)IntPtr.Zero;
        }

        nPageNo = nPage;
        if (!oViewer.GetPrintMetaPage(nPage, PageExport))
        {
            // If the page cannot be fetched, 12240 by 15840 twips (8.5 by 11 inches) are used, so
            // the size stays usable.
            PageExport->nPaperWidth = 12240;
            PageExport->nPaperLength = 15840;
        }

        // At 96 pixels per inch, 12240 * 96 / 1440 = 816 and 15840 gives 1056; PageBounds is not
        // updated here, only CalcPageSize recomputes it from these values.
        nPageWidth = PageExport->nPaperWidth * nHPixelsPerInch / 1440;
        nPageLength = PageExport->nPaperLength * nVPixelsPerInch / 1440;
    }

    /// <summary>
    /// A left click inside the page zooms in and a right click zooms out, keeping the page row
    /// under the cursor in place, and from mode 1 to 2 the column as well.
    /// </summary>
    public virtual void MouseZoom(cMouseEvent oEvent)
    {
        cPoint p;

        p = oEvent.Position;

        if (PageBounds.PointInside(p))
        {
            Double fRatio;
            int l, nYY;

            if (oEvent.IsLeftButton)
            {
                if (nZoomMode == 0)
                {

                    // fRatio is page pixels per screen pixel, never below 1; l is the page row
                    // under the cursor before zooming.
                    fRatio = Math.Max(1, (Double)nPageWidth / (Double)PageBounds.Width);
                    nYY = p.Y - PageBounds.Top;
                    l = Convert.ToInt32(Functions.Round(nYY * fRatio, 0));
                    // ZoomIn(false) recalculates the layout without painting, so the offset can be
                    // corrected before the single repaint below.
                    ZoomIn(false);

                    fRatio = Math.Max(1, (Double)nPageWidth / (Double)PageBounds.Width);
                    nYY = p.Y - PageBounds.Top;
                    // The new offset puts row l back under the cursor at the new scale, then is
                    // clamped between 0 and the page length less the visible height.
                    nPixels2Top = l - Convert.ToInt32(Functions.Round(nYY * fRatio, 0));
                    nPixels2Top = Math.Min(nPixels2Top, nPageLength - (int)(PageBounds.Height * fRatio));
                    nPixels2Top = Math.Max(0, nPixels2Top);
                    oVScrollBar!.Position = nPixels2Top / (nVPixelsPerInch / 4) + 1;
                    Repaint();
                    UpdateWindow();
                }
                else if (nZoomMode == 1)
                {
                    int X, Y;
                    double fRatio1;

                    // X and Y are page-pixel coordinates under the cursor; Y adds the current
                    // vertical offset, which is already in page pixels.
                    fRatio1 = Math.Max(1, (Double)nPageWidth / (Double)PageBounds.Width);
                    X = Convert.ToInt32(Functions.Round((double)(p.X - PageBounds.Left) * fRatio1, 0));
                    Y = Convert.ToInt32(Functions.Round((double)(p.Y - PageBounds.Top) * fRatio1, 0)) + nPixels2Top;

                    ZoomIn(false);

                    // At full size a page pixel equals a screen pixel, so subtracting the cursor
                    // position keeps the clicked point under the cursor; offsets are floored at 0.
                    nPixels2Left = Math.Max(0, X - p.X);
                    nPixels2Top = Math.Max(0, Y - p.Y);

                    oHScrollBar!.Position = nPixels2Left / (nHPixelsPerInch / 4) + 1;
                    oVScrollBar!.Position = nPixels2Top / (nVPixelsPerInch / 4) + 1;

                    Repaint();
                    UpdateWindow();
                }
            }
            else if (oEvent.IsRightButton)
            {

                if (nZoomMode == 2)
                {
                    nYY = p.Y - PageBounds.Top;
                    // At full size, the page row under the cursor is the offset plus the distance
                    // from the page top.
                    l = nPixels2Top + nYY;
                    ZoomOut(false);

                    fRatio = Math.Max(1, (Double)nPageWidth / (Double)PageBounds.Width);
                    nPixels2Top = l - Convert.ToInt32(Round(nYY * fRatio, 0));
                    nPixels2Top = Math.Min(nPixels2Top, nPageLength - Convert.ToInt32(Functions.Round(PageBounds.Height * fRatio, 0)));
                    nPixels2Top = Math.Max(0, nPixels2Top);
                    oVScrollBar!.Position = nPixels2Top / (nVPixelsPerInch / 4) + 1;
                    Repaint();
                    UpdateWindow();

                }
                else if (nZoomMode == 1)
                {
                    // From fit width, zooming out repaints at once, since the mode 0 layout sets
                    // both offsets to 0.
                    ZoomOut(true);
                }
            }
        }
    }

    public override unsafe int OnEraseBackground(cEvent oEvent)
    {
        void* hDC;
        void* hRgn1, hRgn2, hRgn3;
        cBoundingBox d;

        hDC = oEvent.wParam;
        d = CanvasArea;
        // Only the canvas outside the page gets the background brush; the Rectangle call below
        // paints the page white with a black 1-pixel border.
        hRgn1 = VOWin32APILibrary.Functions.CreateRectRgn(d.Left, d.Top, d.Right, d.Bottom);

        // A page under 2 pixels in either direction is treated as absent, and the whole canvas is
        // filled.
        if (PageBounds.Width < 2 || PageBounds.Height < 2)
        {
            VOWin32APILibrary.Functions.FillRgn(hDC, hRgn1, oBkGndBrush.Handle());
            VOWin32APILibrary.Functions.DeleteObject(hRgn1);
            return (1);
        }
        hRgn2 = VOWin32APILibrary.Functions.CreateRectRgn(PageBounds.Left, PageBounds.Top, PageBounds.Right, PageBounds.Bottom);
        hRgn3 = VOWin32APILibrary.Functions.CreateRectRgn(0, 0, 0, 0);
        // RGN_DIFF subtracts the page rectangle from the canvas region.
        VOWin32APILibrary.Functions.CombineRgn(hRgn3, hRgn1, hRgn2, RGN_DIFF);
        VOWin32APILibrary.Functions.FillRgn(hDC, hRgn3, oBkGndBrush.Handle());
        VOWin32APILibrary.Functions.DeleteObject(hRgn1);
        VOWin32APILibrary.Functions.DeleteObject(hRgn2);
        VOWin32APILibrary.Functions.DeleteObject(hRgn3);
        VOWin32APILibrary.Functions.SelectObject(hDC, VOWin32APILibrary.Functions.GetStockObject(WHITE_BRUSH));
        VOWin32APILibrary.Functions.SelectObject(hDC, VOWin32APILibrary.Functions.GetStockObject(BLACK_PEN));
        VOWin32APILibrary.Functions.Rectangle(hDC, PageBounds.Left - 1, PageBounds.Top - 1, PageBounds.Right + 1, PageBounds.Bottom + 1);
        if (this.nZoomMode == 0)
        {
            // In fit-page mode, a 2-pixel black shadow is drawn below and to the right of the
            // border.
            VOWin32APILibrary.Functions.PatBlt(hDC, PageBounds.Left + 2, PageBounds.Bottom + 1, PageBounds.Right - PageBounds.Left + 1, 2, BLACKNESS);
            VOWin32APILibrary.Functions.PatBlt(hDC, PageBounds.Right + 1, PageBounds.Top + 1, 2, PageBounds.Bottom - PageBounds.Top + 1, BLACKNESS);
        }
        return (1);
    }

    public override int OnMouseButtonDoubleClick(cMouseEvent oEvent)
    {
        MouseZoom(oEvent);
        return (base.OnMouseButtonDoubleClick(oEvent));
    }

    public override int OnMouseButtonDown(cMouseEvent oEvent)
    {
        MouseZoom(oEvent);
        return (base.OnMouseButtonDown(oEvent));
    }

    public override int OnMouseMove(cMouseEvent oEvent)
    {
        cPoint p;

        p = oEvent.Position;

        // The zoom pointer shows over the page, where clicks zoom.
        if (PageBounds.PointInside(p))
        {
            Pointer = oZoomPointer!;
        }
        else
        {
            Pointer = oNormalPointer!;
        }

        return (base.OnMouseMove(oEvent));
    }

    public override unsafe int OnPaint(cEvent oEvent)
    {
        VO._winPAINTSTRUCT paintStruct;
        VOWin32APILibrary.Functions.BeginPaint((void*)(IntPtr)hWnd, &paintStruct);

        // Copies the block's current contents; the metafile is drawn only if one is loaded and the
        // page area is at least 2 pixels each way.
        var ped = PageExport[0];

        var hMF = ped.hMetaFile;
        if (hMF != null && (PageBounds.Width > 1) && (PageBounds.Height > 1))
        {
            void* hDC2;
            void* hRgn2, hRgn3;

            VO._WINENHMETAHEADER emh;
            Double nX, nY;
            int nW;
            int nH;
            int nLeft;
            int nTop;
            VO._winRECT targetRect = new VO._winRECT();

            hDC2 = paintStruct.hdc;
            hRgn2 = VOWin32APILibrary.Functions.CreateRectRgn(PageBounds.Left, PageBounds.Top, PageBounds.Right, PageBounds.Bottom);
            // Selecting the region clips playback to PageBounds.
            hRgn3 = VOWin32APILibrary.Functions.SelectObject(hDC2, hRgn2);
            VOWin32APILibrary.Functions.GetEnhMetaFileHeader(hMF, (UInt32)sizeof(VO._WINENHMETAHEADER), &emh);
            // Metafile bounds and margins are treated as twips and turned into full-size screen
            // pixels: nW and nH are the drawing's size, nLeft and nTop the margin plus the bounds'
            // offset; at 96 pixels per inch, a 1440-twip margin adds 96.
            nX = (Double)nHPixelsPerInch / 1440;
            nY = (Double)nVPixelsPerInch / 1440;
            nW = emh.rclBounds.right - emh.rclBounds.left;
            nW = Convert.ToInt32(Integer(Round(nW * nX, 0)));
            nH = emh.rclBounds.bottom - emh.rclBounds.top;
            nH = Convert.ToInt32(Integer(Round(nH * nY, 0)));
            nLeft = ped.nLeftMargin * nHPixelsPerInch / 1440;
            nLeft = Convert.ToInt32(Integer(Convert.ToInt32(nLeft) + Integer(Round((int)(emh.rclBounds.left) * nX, 0))));
            nTop = ped.nTopMargin * nVPixelsPerInch / 1440;
            nTop = Convert.ToInt32(Integer(Convert.ToInt32(nTop) + Integer(Round((int)(emh.rclBounds.top) * nY, 0))));

            if (nZoomMode == 2)
            {
                // Full size: drawn unscaled and shifted back by both scroll offsets.
                targetRect.left = PageBounds.Left - nPixels2Left + nLeft;
                targetRect.top = PageBounds.Top - nPixels2Top + nTop;
                targetRect.right = targetRect.left + nW;
                targetRect.bottom = targetRect.top + nH;
            }
            else if (nZoomMode == 1)
            {
                Double fZoomFactor;

                // Fit width: positions, sizes and the vertical offset are scaled by the
                // bounds-to-page width ratio, capped at 1 so the page never grows.
                fZoomFactor = Math.Min(1, (Double)PageBounds.Width / (Double)nPageWidth);
                targetRect.left = Convert.ToInt32(Integer(PageBounds.Left + Round(nLeft * fZoomFactor, 0)));
                targetRect.top = Convert.ToInt32(Integer(PageBounds.Top + Round((nTop - nPixels2Top) * fZoomFactor, 0)));
                targetRect.right = Convert.ToInt32(Integer(targetRect.left + Round(nW * fZoomFactor, 0)));
                targetRect.bottom = Convert.ToInt32(Integer(targetRect.top + Round(nH * fZoomFactor, 0)));
            }
            else
            {
                Double fZoomFactorX, fZoomFactorY;
                fZoomFactorX = Math.Min(1, (Double)PageBounds.Width / (Double)nPageWidth);
                fZoomFactorY = (Double)PageBounds.Height / (Double)nPageLength;

                // Fit page uses the smaller of the two ratios, so the drawing fits both ways.
                if (fZoomFactorX > fZoomFactorY)
                {
                    fZoomFactorX = fZoomFactorY;
                }

                targetRect.left = Convert.ToInt32(Integer(PageBounds.Left + Round(nLeft * fZoomFactorX, 0)));
                targetRect.top = Convert.ToInt32(Integer(PageBounds.Top + Round(nTop * fZoomFactorX, 0)));
                targetRect.right = Convert.ToInt32(Integer(targetRect.left + Round(nW * fZoomFactorX, 0)));
                targetRect.bottom = Convert.ToInt32(Integer(targetRect.top + Round(nH * fZoomFactorX, 0)));
            }

            // PlayEnhMetaFile stretches the metafile to targetRect.
            VOWin32APILibrary.Functions.PlayEnhMetaFile(hDC2, hMF, &targetRect);
            VOWin32APILibrary.Functions.SelectObject(hDC2, hRgn3);
            VOWin32APILibrary.Functions.DeleteObject(hRgn2);
        }
        VOWin32APILibrary.Functions.EndPaint((void*)(IntPtr)hWnd, &paintStruct);
        return (0);
    }

    public override int OnScrollBarChange(cScrollBarChangeEvent oEvent)
    {
        int nValue, nOldValue;

        if (oEvent.IsVerticalScroll)
        {
            // The step change is read before the base handler runs, as the target position less
            // the current one.
            nValue = oEvent.ToPosition - oVScrollBar!.Position;
            nOldValue = nPixels2Top;

            double fRatio;

            if (nZoomMode == 1)
            {
                // In fit width, the visible height in page pixels is the bounds height times the
                // page-to-screen ratio; at full size it is the bounds height itself.
                fRatio = Convert.ToDouble(nPageWidth) / Convert.ToDouble(PageBounds.Width);
            }
            else
            {
                fRatio = 1;
            }

            // Each step moves a quarter inch of page pixels, 24 at 96 pixels per inch, so three
            // steps down add 72; the result is clamped to 0 and to the page length less the
            // visible height.
            nPixels2Top = Math.Max(0, nPixels2Top + Convert.ToInt32(Functions.Round((Double)(nVPixelsPerInch / 4) * (Double)nValue, 0)));
            nPixels2Top = Math.Min(nPageLength - Convert.ToInt32(Functions.Round(PageBounds.Height * fRatio, 0)), nPixels2Top);
            base.OnScrollBarChange(oEvent);

            // The end checks run after the base handler and pin the offset exactly to the page top
            // or bottom.
            var oRange = oVScrollBar.Range;

            if (oVScrollBar.Position == 1)
            {
                nPixels2Top = 0;
            }
            else if (oVScrollBar.Position == oRange.Max)
            {
                nPixels2Top = Convert.ToInt32(Functions.Integer(nPageLength - Functions.Round(PageBounds.Height * fRatio, 0)));
            }

            // Only the page area is repainted, and only if the offset moved.
            if (nPixels2Top != nOldValue)
            {
                this.RepaintBoundingBox(PageBounds);
            }
        }
        else
        {
            // CalcPageSize shows the horizontal bar only in its full-size branch, so pixels move
            // 1:1 here, with no ratio.
            nValue = oEvent.ToPosition - oHScrollBar!.Position;
            nOldValue = nPixels2Left;
            nPixels2Left = Math.Max(0, nPixels2Left + (nHPixelsPerInch / 4 * nValue));
            nPixels2Left = Math.Min(nPageWidth - PageBounds.Width, nPixels2Left);
            base.OnScrollBarChange(oEvent);

            var oRange = oHScrollBar.Range;

            if (oHScrollBar.Position == 1)
            {
                nPixels2Left = 0;
            }
            else if (oHScrollBar.Position == oRange.Max)
            {
                nPixels2Left = nPageWidth - PageBounds.Width;
            }
            if (nPixels2Left != nOldValue)
            {
                this.RepaintBoundingBox(PageBounds);
            }
        }
        return (0);
    }

    public override int OnSize(cSizeEvent oEvent)
    {
        // A resize changes the canvas, so the layout, offsets and scrollbars are recomputed.
        CalcPageSize();
        return (base.OnSize(oEvent));
    }

    /// <summary>
    /// Steps up one mode, to at most 2, and relays out, returning false at the limit; passing false
    /// skips painting so callers such as MouseZoom can set offsets first.
    /// </summary>
    public virtual Boolean ZoomIn(Boolean lRepaint)
    {
        if (nZoomMode < 2)
        {
            nZoomMode++;
            CalcPageSize();
            if (lRepaint)
            {
                this.Repaint();
                this.UpdateWindow();
            }
            return (true);
        }
        else
            return (false);
    }

    /// <summary>
    /// Steps down one mode, to at least 0, with the same repaint rule, and returns false at the
    /// limit.
    /// </summary>
    public virtual Boolean ZoomOut(Boolean lRepaint)
    {
        if (this.nZoomMode > 0)
        {
            nZoomMode--;
            CalcPageSize();
            if (lRepaint)
            {
                this.Repaint();
                this.UpdateWindow();
            }
            return (true);
        }
        else
        {
            return (false);
        }
    }

}
