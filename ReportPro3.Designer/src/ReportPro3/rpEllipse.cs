/*
 * Prints an ellipse object onto a printer device context with the Win32 Ellipse call. When a
 * shadow style is set, a shadow ellipse offset by ShadowX/ShadowY is drawn first, and the main
 * ellipse is then drawn over it with the border pen and fill brush. The previous background mode
 * is restored afterwards. ImportCfg and InitExpressions forward to rpRectangle, but pass a fixed
 * state code in place of the caller's state argument.
 */
namespace ReportPro3
{
    public partial class rpEllipse : ReportPro3.rpRectangle
    {
        public override XSharp.__Array Attributes
        {
            get
            {
                return null;
            }
        }
        public override int ObjType
        {
            get
            {
                return 1;
            }
        }
        public override bool ImportCfg(ReportPro3.rpFileIO oFileIO, ReportPro3.rpSection oSection, XSharp.__Float nXScale, XSharp.__Float nYScale, string cDfltPath, string cRptPath, string cDataDict, int nLoadState)
        {
            // The caller's nLoadState is ignored, and 4119 is always passed to the base.
            return base.ImportCfg(oFileIO,oSection,nXScale,nYScale,cDfltPath,cRptPath,cDataDict,4119);
        }
        public override bool InitExpressions(ReportPro3.rpSection oSection, XSharp.__Array aFlds, uint nFlds, XSharp.__Array aVars, uint nVars, int nState)
        {
            // The caller's nState is ignored, and 4133 is always passed to the base.
            return base.InitExpressions(oSection,aFlds,nFlds,aVars,nVars,4133);
        }
        public override bool Paint(DeviceContext oDC, int nYOffset, bool lFocused, bool lProof, bool lFakeBorder, string cReserved)
        {
            return false;
        }
        /// <summary>
        /// Returns 0 on a reprint, otherwise nPrintBdrBottom. Callers that track the largest
        /// returned value use that as the object's bottom.
        /// </summary>
        public override unsafe int Print(ReportPro3.rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, string cReserved)
        {
            int hOldRop;
            int nX1;
            int nY1;
            int nX2;
            int nY2;

            {
                // On a reprint nothing is drawn and 0 is returned, so this object adds no height.
                if (lRePrint)
                {
                    return 0;
                }
                // Holds the previous background mode returned by SetBkMode, which the SetBkMode
                // call below restores before returning.
                hOldRop = VOWin32APILibrary.Functions.SetBkMode(oDC.hDC, 2);
                // A ShadowBackStyle of -2 skips the shadow. Otherwise the shadow is drawn first so
                // that the main ellipse paints over it.
                if (!( ShadowBackStyle == - 2 ))
                {
                    // The shadow box widens by half the border thickness on each side and is
                    // shifted by the shadow offset. Example: nPrintBdrLeft 100, LeftThickness 4,
                    // ShadowX 5, nXOffset 10 gives 100 - 2 + 5 + 10 = 113.
                    nX1 = (int) (int) (nPrintBdrLeft - LeftThickness / 2 + ShadowX + nXOffset);
                    nY1 = (int) (int) (nPrintBdrTop - LeftThickness / 2 + ShadowY + nYOffset);
                    // The right and bottom edges also get nLogPixelPerDevPixelX/Y added, or 1 when
                    // that value is zero or negative. This pushes the box one device pixel further
                    // out.
                    nX2 = (int) (int) (nPrintBdrRight + LeftThickness / 2 + ShadowX + nXOffset + XSharp.RT.Functions.iif(oDC.nLogPixelPerDevPixelX > 0, oDC.nLogPixelPerDevPixelX, 1));
                    nY2 = (int) (int) (nPrintBdrBottom + LeftThickness / 2 + ShadowY + nYOffset + XSharp.RT.Functions.iif(oDC.nLogPixelPerDevPixelY > 0, oDC.nLogPixelPerDevPixelY, 1));
                    // The shadow brush is selected before the stock object; both stay selected
                    // only for the shadow Ellipse call.
                    oDC._CreateBrush(ShadowBackStyle, ShadowBackColor);
                    oDC.SelectStockObject(8);
                    VOWin32APILibrary.Functions.Ellipse(oDC.hDC, nX1, nY1, nX2, nY2);
                }
                // The border pen is created only after the shadow, so it affects the main ellipse
                // alone.
                oDC._CreatePen(LeftStyle, LeftThickness, LeftColor);
                // When the main fill style is -2 but a shadow was drawn, a stock object is
                // selected in place of a brush built from BackStyle. In every other case a brush
                // is created from BackStyle and BackColor.
                if (( BackStyle == - 2 ) && ! ( ShadowBackStyle == - 2 ))
                {
                    oDC.SelectStockObject(0);
                }
                else
                {
                    oDC._CreateBrush(BackStyle, BackColor);
                }
                // The main ellipse uses the border box shifted only by the print offsets, with no
                // thickness or shadow adjustment.
                nX1 = (int) (int) (nPrintBdrLeft + nXOffset);
                nY1 = (int) (int) (nPrintBdrTop + nYOffset);
                nX2 = (int) (int) (nPrintBdrRight + nXOffset + XSharp.RT.Functions.iif(oDC.nLogPixelPerDevPixelX > 0, oDC.nLogPixelPerDevPixelX, 1));
                // Same one-device-pixel extension on the right and bottom as the shadow box, with
                // 1 as the fallback.
                nY2 = (int) (int) (nPrintBdrBottom + nYOffset + XSharp.RT.Functions.iif(oDC.nLogPixelPerDevPixelY > 0, oDC.nLogPixelPerDevPixelY, 1));
                VOWin32APILibrary.Functions.Ellipse(oDC.hDC, nX1, nY1, nX2, nY2);
                VOWin32APILibrary.Functions.SetBkMode(oDC.hDC, hOldRop);
                // The returned value is the bottom border without nYOffset.
                return nPrintBdrBottom;
            }
        }
    }
}
