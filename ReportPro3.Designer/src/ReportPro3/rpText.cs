/*
 * Draws fixed text in a box and reads it from a report record; the cross-tab fields below reuse
 * that drawing by passing their own text in as cReserved. ImportCfg lets the box read its part
 * first, then splits the rest at Chr(1) into text, alignment and font. Print draws the box through
 * the base class, then the text inside the client rectangle shifted by the offsets. The sum and
 * total fields walk the data source's columns from FirstColumn on, printing one copy per column,
 * each one border width further right.
 */
using XSharp;
using Classmate;
using static XSharp.RT.Functions;
using static ReportPro3_Rdd.Functions;
using static ReportPro3_Designer.Functions;

namespace ReportPro3
{
    /// <summary>
    /// A text of a band: fixed words in a font, colour and alignment (0 left, 1 centre, 2 right,
    /// 4 justified). Its record follows the box's: "01", the length in 5 characters, then the
    /// text, the alignment and the font (FontExport) separated by Chr(1).
    /// </summary>
    public class rpText : rpRectangle
    {
        public string Text;
        protected cFont oFont;
        protected uint nFontColor;
        protected uint nTextAlignment;
        /// <summary>
        /// Passed by ref to DrawText on every print, so whatever DrawText stores here stays with
        /// the object between prints.
        /// </summary>
        protected RTF oRTF;

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize" })]
        public rpText(params __Usual[] args) : base(args)
        {
            // Gives Print an empty text and ImportCfg a font object to fill before any record is
            // read.
            Text = "";
            oFont = new cFont();
        }

        public override cFont Font => oFont;

        public override uint FontColor => nFontColor;

        public override int ObjType => 6;

        public override uint TextAlignment => nTextAlignment;

        public override bool Destroy()
        {
            // The font is destroyed and the field cleared before the base cleanup, so a second
            // Destroy skips it.
            if (oFont != null)
            {
                oFont.Destroy();
                oFont = null;
            }
            return base.Destroy();
        }

        public override bool ImportCfg(rpFileIO oFileIO, rpSection oSection, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath, string cDataDict, int nLoadState)
        {
            uint nChars;
            string cData = "";
            // The box part of the record is read first, with a fixed load state in place of
            // nLoadState, so the reads below continue with this object's own data.
            base.ImportCfg(oFileIO, oSection, nXScale, nYScale, cDfltPath, cRptPath, cDataDict, 4120);
            // The two-character marker is read and dropped; its value is not checked.
            Val(oFileIO.Read(2));
            // For a length field "00012", exactly 12 characters are read next, so the text may
            // hold any character but Chr(1).
            nChars = (uint)Val(oFileIO.Read(5));
            cData = oFileIO.Read((int)nChars);
            TokenInit(ref cData, "\u0001", false);
            // For data "Total" Chr(1) "2" Chr(1) followed by the font, Text becomes "Total" and
            // the alignment 2, right, leaving the font part for FontImport, which fills oFont and
            // returns the colour.
            Text = TokenNext(ref cData);
            nTextAlignment = (uint)Val(TokenNext(ref cData));
            nFontColor = FontImport(oFont, ref cData);
            return true;
        }

        /// <summary>Prints the box and the text (cReserved, when given, instead of the object's own).</summary>
        public override int Print(rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, string cReserved)
        {
            int nBottom;
            // A reprint draws nothing and reports a bottom of 0.
            if (lRePrint)
            {
                return 0;
            }
            nBottom = base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, cReserved);
            // When Empty(cReserved) holds, the object's own Text is drawn, so a cross-tab value
            // that is empty shows the fixed words instead.
            ReportPro3_Designer.TextPrintHelpers.DrawText(oDC, Empty(cReserved) ? Text : cReserved, false, ref oRTF, oFont, nFontColor, nTextAlignment,
                nPrintClientLeft + nXOffset, nPrintClientTop + nYOffset, nPrintClientRight + nXOffset, nPrintClientBottom + nYOffset);
            return nBottom;
        }
    }

    /// <summary>A fixed text whose words the printing section may give (a cross-tab's headings); its record is rpText's.</summary>
    public class rpFixedField : rpText
    {
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize" })]
        public rpFixedField(params __Usual[] args) : base(args) { }

        public override int ObjType => 8;
    }

    /// <summary>A cross-tab's cells: the value of the current row in each column, left to right.</summary>
    public class rpSumField : rpFixedField
    {
        protected rpDataSourceCT oDataSource;

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize", "oDataSource" })]
        public rpSumField(params __Usual[] args) : base(args)
        {
            // The fourth argument is kept only when it is an rpDataSourceCT; otherwise the field
            // is null, and Print needs it set.
            oDataSource = args != null && args.Length > 3 ? __Usual.ToObject(args[3]) as rpDataSourceCT : null;
        }

        public override int ObjType => 10;

        public override int Print(rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, string cReserved)
        {
            int nRetVal;
            // Columns are as wide as the box's border: with borders at 100 and 250, three columns
            // print at offsets x, x+150 and x+300.
            int nColWidth = nPrintBdrRight - nPrintBdrLeft;
            // FirstColumn must come before the first value is read; the result returned is that of
            // the last column printed.
            oDataSource.FirstColumn();
            nRetVal = base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, oDataSource.SummaryDisplayValue);
            while (oDataSource.NextColumn())
            {
                nXOffset += nColWidth;
                nRetVal = base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, oDataSource.SummaryDisplayValue);
            }
            return nRetVal;
        }
    }

    /// <summary>A cross-tab's row heading: the current row's value.</summary>
    public class rpRowField : rpFixedField
    {
        protected rpDataSourceCT oDataSource;

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize", "oDataSource" })]
        public rpRowField(params __Usual[] args) : base(args)
        {
            oDataSource = args != null && args.Length > 3 ? __Usual.ToObject(args[3]) as rpDataSourceCT : null;
        }

        public override int ObjType => 11;

        public override int Print(rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, string cReserved)
        {
            return base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, oDataSource.RowDisplayValue);
        }
    }

    /// <summary>A cross-tab's totals: each column's summary, left to right.</summary>
    public class rpTotalField : rpFixedField
    {
        protected rpDataSourceCT oDataSource;

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize", "oDataSource" })]
        public rpTotalField(params __Usual[] args) : base(args)
        {
            oDataSource = args != null && args.Length > 3 ? __Usual.ToObject(args[3]) as rpDataSourceCT : null;
        }

        public override int ObjType => 12;

        public override int Print(rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, string cReserved)
        {
            int nRetVal;
            int nColWidth = nPrintBdrRight - nPrintBdrLeft;
            oDataSource.FirstColumn();
            // The same column walk as rpSumField, printing ColumnSummary for each column.
            nRetVal = base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, oDataSource.ColumnSummary);
            while (oDataSource.NextColumn())
            {
                nXOffset += nColWidth;
                nRetVal = base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, oDataSource.ColumnSummary);
            }
            return nRetVal;
        }
    }

    /// <summary>A cross-tab's tag: the name of the function it sums with.</summary>
    public class rpTagField : rpFixedField
    {
        protected rpDataSourceCT oDataSource;

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize", "oDataSource" })]
        public rpTagField(params __Usual[] args) : base(args)
        {
            oDataSource = args != null && args.Length > 3 ? __Usual.ToObject(args[3]) as rpDataSourceCT : null;
        }

        public override int ObjType => 13;

        public override int Print(rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, string cReserved)
        {
            // Shows the data source's function name in place of the fixed text.
            return base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, oDataSource.FunctionName);
        }
    }
}
