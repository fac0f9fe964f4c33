using XSharp;
using static ReportPro3_Rdd.Functions;

namespace ReportPro3
{
    public partial class rpField
    {
        /// <summary>
        /// Prints the field's box and its value (the expression through its picture; RTF text when
        /// RTFStream is set) in the field's font, colour and alignment. The value is kept for the
        /// duplicate check of Ok2Print. A vertically shrinking field ends below its last line.
        /// </summary>
        public override unsafe int Print(rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, string cReserved)
        {
            int nBottom;
            string cText;
            if (lRePrint)
            {
                return 0;
            }
            nBottom = base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, cReserved);
            if (ExpBlk == __Usual._NIL)
            {
                cText = "";
            }
            else
            {
                cText = ExecuteTransformCodeBlock(ExpBlk, Picture);
            }
            cLastPrinted = cText;
            int nTextBottom = ReportPro3_Designer.TextPrintHelpers.DrawText(oDC, XSharp.Core.Functions.RTrim(cText), RTFStream, ref oRTF, oFont, nFontColor, nTextAlignment,
                nPrintClientLeft + nXOffset, nPrintClientTop + nYOffset, nPrintClientRight + nXOffset, nPrintClientBottom + nYOffset);
            if (VertShrink)
            {
                nBottom = System.Math.Min(nBottom, nTextBottom - nYOffset + (nPrintBdrBottom - nPrintClientBottom));
            }
            return nBottom;
        }
    }
}
