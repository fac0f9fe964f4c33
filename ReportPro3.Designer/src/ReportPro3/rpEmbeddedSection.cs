/*
 * Prints an embedded section inside a given rectangle of a page. PrintInit records the origin and
 * last usable line, resets section variables, moves the data source to its first record, and
 * resets the background band, bands and optionally groups. PrintPageBody prints the background
 * band, then prints the body band for each record with pending group headers and footers until
 * EOF. It returns -1 when a band does not fit or a group band fails. nYPosition is shared state
 * that BandWillFit checks and PrintBand advances.
 */
namespace ReportPro3
{
    public partial class rpEmbeddedSection : ReportPro3.rpSection
    {
        protected ReportPro3.rpEmbeddedSectionObj oOwnerObj;
        /// <summary>
        /// Current vertical print position; it starts at the rectangle top and moves down as bands
        /// print.
        /// </summary>
        protected int nYPosition;
        /// <summary>
        /// Left edge of the rectangle, used as the X offset for every object printed.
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
        /// Returns false when the band does not fit in the remaining area and no other column can
        /// take it.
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
                // A fixed band measures nBandHeight plus nBandPadding. Any other band measures the
                // highest AbsBottom of its printable objects plus nWhiteSpace and nBandPadding.
                // Example: one printable object with AbsBottom 40, white space 0, padding 4 gives
                // 44.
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
                // Only a nonzero-height band that would pass nPrintAreaLength, after something has
                // already printed below nStartY, can fail. A band at the very top is always
                // accepted.
                if (nYPosition + nBandHeight > nPrintAreaLength && nYPosition > nStartY && nBandHeight > 0)
                {
                    // The only way past an overflow is down-column layout (nColCount nonzero, not
                    // across) with SetNextPrintColumn succeeding. In across layout an overflow
                    // always fails.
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
        public override bool PrintBand(ReportPro3.rpBand oBand, bool lProcessCols)
        {
            int nYPositionOrg;
            int nMaxPos;
            int nObj;
            uint uiObj;
            ReportPro3.rpRectangle oObj;
            int nHeight;

            {
                // nYPositionOrg keeps the band's top, so every object prints from the same Y and
                // column handling can return to it.
                nYPositionOrg = nYPosition;
                nMaxPos = (int) 0;
                SetReportVariables();
                for (nObj = 1; nObj <= XSharp.RT.Functions.ALen(oBand.aObjList); nObj++)
                {
                    uiObj = (uint) nObj;
                    oObj = (ReportPro3.rpRectangle) XSharp.__Usual.ToObject(oBand.aObjList[(int) uiObj - 1]);
                    if (oObj.Ok2Print())
                    {
                        // nHeight is the value returned by the object's Print. The largest one
                        // sets how far a non-fixed band advances.
                        nHeight = (int) oObj.Print(oRpReport.oPrinter,nXPosition,nYPositionOrg,nPrintAreaLength,false,"");
                        if (nHeight > nMaxPos)
                        {
                            nMaxPos = nHeight;
                        }
                    }
                }
                // A band that printed nothing and has lSkipIfEmpty set leaves the position
                // unchanged. Example: a non-fixed band with nMaxPos 20 and white space 3 moves the
                // position down 23.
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
                        // Pushes the position beyond any print area ending below this value, so
                        // the next BandWillFit call reports no room.
                        nYPosition = (int) 9999999;
                    }
                }
                // Counts prints of this band for the current record. PrintPageBody repeats the
                // record until the count reaches nColsPerRec.
                oBand.nPrintedOnRec++;
                oBand.lPrintPending = false;
                // Across-printing returns to the band top in the next column. Down printing sets
                // the position to the band top plus TotalLabelHeight, except when the label name
                // is USERDEFINED_REPORT.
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
                nXPosition = nLeft;
                nYPosition = nTop;
                // Last usable line inside the area, e.g. nTop 200 and nHeight 100 give 299.
                nPrintAreaLength = (int) nYPosition + nHeight - 1;
                // Section variables are reset both before and after GoTop, so they start cleared
                // for the first record.
                ReportPro3_Rdd.Functions.VariablesReset(aVars,ReportPro3_Rdd.Functions.VR_SECTION);
                oDataSource.GoTop(oPrinter);
                lEOF = oDataSource.EOF;
                ReportPro3_Rdd.Functions.VariablesReset(aVars,ReportPro3_Rdd.Functions.VR_SECTION);
                oBkGndBand.PrintInit(oPrinter);
                ReportPro3_Designer.Functions.BandsPrintInit(aBands,oPrinter);
                // Groups restart only when the caller asks. Otherwise their state carries over
                // from an earlier pass.
                if (lResetGroups)
                {
                    ReportPro3_Designer.Functions.GroupsPrintInit(aGroups);
                }
                return true;
            }
        
        }
        public override int PrintPageBody(Classmate.cPrinter oPrinter)
        {
            ReportPro3.rpBand oBand;
            int nCounter;

            {
                // nStartY records where this area starts; BandWillFit needs it to accept the first
                // band.
                nStartY = nYPosition;
                nCol = 1;
                ReportPro3_Rdd.Functions.VariablesReset(aVars,ReportPro3_Rdd.Functions.VR_PAGE);
                if (oBkGndBand.OK2Print())
                {
                    PrintBand(oBkGndBand,false);
                }
                // After the background band the position returns to the area top, so the body
                // prints over the background.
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
                        if (oBand.nPrintedOnRec < nColsPerRec)
                        {
                            // continue keeps the current record, so the body band repeats until
                            // nPrintedOnRec reaches nColsPerRec.
                            continue;
                        }
                    }
                    oBand.nPrintedOnRec = (int) 0;
                    // The record advance and group validation come after printing, so footers for
                    // a group that just ended print before the next header.
                    lEOF = ( ! oDataSource.SkipNext(oPrinter) );
                    if (nGroups != 0)
                    {
                        ValidateGrouping();
                        if (!PrintPendingGroupFooters(oPrinter))
                        {
                            return (int) (-1);
                        }
                    }
                    // Once more than GetYieldRate records have printed since the last check, the
                    // oPrinter argument's Quit flag is checked. When it is set, a WrappedException
                    // aborts printing; otherwise the counter restarts.
                    if (!lEOF && (++nCounter > ReportPro3_Rdd.Functions.GetYieldRate()))
                    {
                        if (oPrinter.Quit) // 10/12/2004 Updated so designer properly checks for user to click the cancel button.
                        {
                            throw new XSharp.Internal.WrappedException(XSharp.__Usual.ToObject(XSharp.__Usual._NIL));
                        }
                        nCounter = (int) 0;
                    }
                }
                // Reached only when the data runs out; PrintPostBody's result becomes this
                // method's return value.
                return PrintPostBody();
            }
        
        }
        public override bool SetFocus()
        {
            return false;
        }
    }
}
