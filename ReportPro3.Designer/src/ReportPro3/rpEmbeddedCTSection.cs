/*
 * Prints a cross-tab section inside a given rectangle of a page. PrintInit records the rectangle's
 * origin and last usable line, resets bands, groups and section variables, and moves the data
 * source to its first record. PrintPageBody prints the background band, then loops over records
 * printing the body band with pending group headers and footers until EOF. It returns -1 when a
 * band no longer fits or a group band fails. BandWillFit and PrintBand share nYPosition, nStartY
 * and the column settings to decide where each band goes and when to move to another column.
 */
namespace ReportPro3
{
    public partial class rpEmbeddedCTSection : ReportPro3.rpCrossTabSection
    {
        public ReportPro3.rpEmbeddedSectionObj oOwnerObj;
        /// <summary>
        /// Current vertical print position on the page. PrintBand advances it and BandWillFit
        /// compares it against nPrintAreaLength.
        /// </summary>
        protected int nYPosition;
        /// <summary>
        /// Left edge of the area, passed as the X offset to each object's Print.
        /// </summary>
        protected int nXPosition;
        public override string AbstractName
        {
        	get
        	{
        		return "";
        	}
        }
        public override bool Embedded
        {
        	get
        	{
        		return true;
        	}
        }
        public override XSharp.__Array MenuOptions
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Works out the band's height and checks it against the space left.
        /// </summary>
        public override bool BandWillFit(ReportPro3.rpBand oBand)
        {
            int nBandHeight;
            int nMaxPos;
            int nObj;
            uint uiObj;
            ReportPro3.rpRectangle oObj;
            int nBottom;

            {
                // A fixed-size band uses nBandHeight plus nBandPadding. Any other band is measured
                // from the lowest AbsBottom among its printable objects, plus nWhiteSpace and
                // nBandPadding. Example: bottoms 30 and 45, white space 5, padding 2 gives 52.
                if (oBand.lFixedSize)
                {
                    nBandHeight = (int) (oBand.nBandHeight + oBand.nBandPadding);
                }
                else
                {
                    nMaxPos = (int) 0;
                    for (nObj = 1; nObj <= XSharp.RT.Functions.ALen(oBand.aObjList); nObj++)
                    {
                        uiObj = (uint) nObj;
                        oObj = (ReportPro3.rpRectangle) XSharp.__Usual.ToObject(oBand.aObjList[(int) uiObj - 1]);
                        if (oObj.Ok2Print())
                        {
                            nBottom = (int) oObj.AbsBottom;
                            if (nBottom > nMaxPos)
                            {
                                nMaxPos = nBottom;
                            }
                        }
                    }
                    nBandHeight = (int) (nMaxPos + oBand.nWhiteSpace + oBand.nBandPadding);
                }
                // A band fails to fit only if it would pass the last usable line, something has
                // already printed below the area top, and it has a nonzero height. So a band
                // starting at the top of the area is accepted even when taller than the area.
                if (nYPosition + nBandHeight > nPrintAreaLength && nYPosition > nStartY && nBandHeight > 0)
                {
                    // If it does not fit, it passes only in down-column layout (columns set and
                    // not printing across) and only when SetNextPrintColumn succeeds. Because of
                    // short-circuiting, SetNextPrintColumn is called only in that layout.
                    if (!( nColCount != 0 && ! lColPrintAcross ) || ! SetNextPrintColumn())
                    {
                        return false;
                    }
                }
                return true;
            }
        
        }
        public override bool ExportCfg(ReportPro3.rpFileIO oFileIO, [XSharp.Internal.DefaultParameterValueAttribute("", 0)] string cClassName)
        {
            return false;
        }
        /// <summary>
        /// Prints the band's objects, moves nYPosition down by the band height and moves on to the
        /// next column when columns are used.
        /// </summary>
        public override bool PrintBand(ReportPro3.rpBand oBand, bool lProcessCols)
        {
            int nYPositionOrg;
            int nMaxPos;
            uint nObj;
            ReportPro3.rpRectangle oObj;
            int nBottom;

            {
                // Every object is printed from the band's starting Y, so objects are placed
                // relative to the band top and not to one another.
                nYPositionOrg = nYPosition;
                nMaxPos = (int) 0;
                SetReportVariables();
                for (nObj = 1; nObj <= XSharp.RT.Functions.ALen(oBand.aObjList); nObj++)
                {
                    oObj = (ReportPro3.rpRectangle) XSharp.__Usual.ToObject(oBand.aObjList[(int) nObj - 1]);
                    if (oObj.Ok2Print())
                    {
                        // The largest value returned by the objects' Print calls becomes nMaxPos,
                        // the height used when the band is not fixed-size.
                        nBottom = (int) oObj.Print(oRpReport.oPrinter,nXPosition,nYPositionOrg,nPrintAreaLength,false,"");
                        if (nBottom > nMaxPos)
                        {
                            nMaxPos = nBottom;
                        }
                    }
                }
                // The position advances unless the band printed nothing (nMaxPos 0) and
                // lSkipIfEmpty is set. A fixed band advances by nBandHeight; any other band
                // advances by nMaxPos plus nWhiteSpace.
                if (!( nMaxPos == 0 ) || ! oBand.lSkipIfEmpty)
                {
                    if (oBand.lFixedSize)
                    {
                        nYPosition = (int) (nYPosition + oBand.nBandHeight);
                    }
                    else
                    {
                        nYPosition = (int) (nYPosition + nMaxPos   + oBand.nWhiteSpace);
                    }
                    if (( oBand.lForceEject || ( oBand.bEjectWhenBlk != XSharp.__Usual._NIL && (bool) ReportPro3_Rdd.Functions.ExecuteCodeBlock(oBand.bEjectWhenBlk) )))
                    {
                        // Pushes the position far down, so that for any print area ending below
                        // this value the next BandWillFit call fails and the page ends.
                        nYPosition = (int) 9999999;
                    }
                }
                // Counts how many times this band has printed for the current record.
                // PrintPageBody compares the count with nColsPerRec and resets it to 0 before
                // moving to the next record.
                oBand.nPrintedOnRec++;
                oBand.lPrintPending = false;
                // With columns, across-printing moves to the next column and returns to the band's
                // starting Y. Otherwise, unless the label name is USERDEFINED_REPORT, the position
                // becomes the starting Y plus TotalLabelHeight, replacing the advance made above.
                if (lProcessCols && nColCount != 0)
                {
                    if (lColPrintAcross && SetNextPrintColumn())
                    {
                        nYPosition = nYPositionOrg;
                    }
                    else if (!( cColLabelName == ReportPro3_Designer.Functions.USERDEFINED_REPORT ))
                    {
                        nYPosition = (int) (nYPositionOrg + TotalLabelHeight);
                    }
                }
                return true;
            }
        
        }
        public override bool PrintInit(Classmate.cPrinter oPrinter, int nLeft, int nTop, int nWidth, int nHeight, bool lResetGroups)
        {

            {
                // The X origin and starting Y come from the caller's rectangle. Example: nTop 100
                // and nHeight 50 give a last usable line of 149.
                nXPosition = nLeft;
                nYPosition = nTop;
                nPrintAreaLength = (int) nYPosition + nHeight - 1;
                oBkGndBand.PrintInit(oPrinter);
                ReportPro3_Designer.Functions.BandsPrintInit(aBands,oPrinter);
                if (lResetGroups)
                {
                    ReportPro3_Designer.Functions.GroupsPrintInit(aGroups);
                }
                // lEOF is cleared before the first SetReportVariables call. Variables are set and
                // reset both before and after GoTop, so they also reflect the first record.
                lEOF = false;
                SetReportVariables();
                ReportPro3_Rdd.Functions.VariablesReset(aVars,ReportPro3_Rdd.Functions.VR_SECTION);
                oDataSource.GoTop(oPrinter);
                lEOF = oDataSource.EOF;
                SetReportVariables();
                ReportPro3_Rdd.Functions.VariablesReset(aVars,ReportPro3_Rdd.Functions.VR_SECTION);
                return true;
            }
        
        }
        /// <summary>
        /// Returns -1 when the area fills or a group band fails. Otherwise it returns
        /// PrintPostBody's result after the data runs out.
        /// </summary>
        public override int PrintPageBody(Classmate.cPrinter oPrinter)
        {
            ReportPro3.rpBand oBand;
            int nCounter;

            {
                // nStartY marks the area top; BandWillFit uses it to always accept the first band.
                nStartY = nYPosition;
                nCol = 1;
                ReportPro3_Rdd.Functions.VariablesReset(aVars,ReportPro3_Rdd.Functions.VR_PAGE);
                if (oBkGndBand.OK2Print())
                {
                    PrintBand(oBkGndBand,false);
                }
                // The background band is printed at the top, then the position is reset so the
                // body also starts at the top and prints over the background.
                nYPosition = nStartY;
                oBand = oBodyBand;
                nCounter = (int) 0;
                while (!lEOF)
                {
                    if (oBand.OK2Print())
                    {
                        if (nGroups > 0)
                        {
                            if (!PrintPendingGroupHeaders(oPrinter))
                            {
                                return (int) (-1);
                            }
                        }
                        if (!BandWillFit(oBand))
                        {
                            return (int) -1;
                        }
                        ReportPro3_Rdd.Functions.VariablesUpdate(aVars,ReportPro3_Rdd.Functions.VU_BODYBAND);
                        PrintBand(oBand,true);
                        // continue skips the record advance, so the same record prints again until
                        // nPrintedOnRec reaches nColsPerRec. Example: with nColsPerRec 3 the body
                        // band prints three times before SkipNext.
                        if (oBand.nPrintedOnRec < nColsPerRec)
                        {
                            continue;
                        }
                    }
                    oBand.nPrintedOnRec = (int) 0;
                    // lEOF becomes true when SkipNext returns false. Grouping is then checked so
                    // that footers for any group that just ended print before the next record.
                    lEOF = ( ! oDataSource.SkipNext(oPrinter) );
                    if (nGroups != 0)
                    {
                        ValidateGrouping();
                        if (!PrintPendingGroupFooters(oPrinter))
                        {
                            return (int) (-1);
                        }
                    }
                    // Once more than GetYieldRate records have printed since the last check,
                    // oRpReport's printer is tested for Quit. Printing is aborted with a
                    // WrappedException when it is set, and the counter restarts otherwise.
                    if (!lEOF && (++nCounter > ReportPro3_Rdd.Functions.GetYieldRate()))
                    {
                        if (oRpReport.oPrinter.Quit) // 10/12/2004 Updated so designer properly checks for user to click the cancel button.
                        {
                            throw new XSharp.Internal.WrappedException(XSharp.__Usual.ToObject(XSharp.__Usual._NIL));
                        }
                        nCounter = (int) 0;
                    }
                }
                return PrintPostBody();
            }
        
        }
        public override bool SetFocus()
        {
            return false;
        }
    }
}
