using XSharp;
using Classmate;
using static XSharp.RT.Functions;
using static ReportPro3_Rdd.Functions;
using static ReportPro3_Designer.Functions;

namespace ReportPro3
{
    /// <summary>
    /// A section of a report: its data source and variables (rpBaseSection), its groups and its
    /// bands, printed page by page. The bands are known by their type: -100 the background
    /// (printed first on every page), -1 the page header, 1 to 499 the header of group 1 to 499,
    /// 500 the body (once per record), 1000 - n the footer of group n, 1001 the page footer
    /// (at the bottom of every page) and 1002 the summary (once after the last record). Labels
    /// print the body in nColCount columns nColWidth apart, across or down first.
    ///
    /// Its record in the report file (ImportCfg reads it, ExportCfg writes it):
    ///   "02", the length in 10 characters, then the label columns (nColCount, nColsPerRec,
    ///     lColPrintAcross Y/N, cColLabelName, nColWidth, TotalLabelHeight) each ended by Chr(1);
    ///   the data source: "N", or "Y" and its record (rpBaseSection);
    ///   the number of variables in 5 characters and each one's record (rpVariable);
    ///   the number of groups in 5 characters and each one's record (rpGroup);
    ///   the number of bands in 5 characters and each one's record (rpBand, with its objects).
    /// </summary>
    public partial class rpSection : rpBaseSection
    {
        public const int BAND_BACKGROUND = -100;
        public const int BAND_PAGEHEADER = -1;
        public const int BAND_BODY = 500;
        public const int BAND_GROUPFOOTERS = 1000;
        public const int BAND_PAGEFOOTER = 1001;
        public const int BAND_SUMMARY = 1002;

        public rpReport oRpReport;
        public __Array aBands;
        public __Array aGroups;
        public int nGroups;
        public rpBand oBodyBand;
        public rpBand oBkGndBand;
        public rpBand oPageHeaderBand;
        public rpBand oPageFooterBand;
        public rpBand oSummaryBand;
        public bool lEOF;
        public int nPrintAreaLength;
        public int nStartY;
        public int nCol;
        public int nColCount;
        public int nColsPerRec;
        public bool lColPrintAcross;
        public string cColLabelName;
        public int nColWidth;
        public int TotalLabelHeight;
        protected int nXPosition;
        protected int nYPosition;
        protected int nAreaLeft;
        protected int nAreaTop;
        protected int nAreaBottom;
        protected bool lSummaryPrinted;

        /// <summary>rpSection(oRpReport, nType, oOwnerObj, oParSection): a section of the report, registered.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oRpReport", "nType", "oOwnerObj", "oParSection" })]
        public rpSection(params __Usual[] args)
        {
            oRpReport = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as rpReport : null;
            oParSection = args != null && args.Length > 3 ? __Usual.ToObject(args[3]) as rpBaseSection : null;
            aVars = new __Array();
            aSections = new __Array();
            aBands = new __Array();
            aGroups = new __Array();
            cColLabelName = STANDARD_REPORT;
            nColsPerRec = 1;
            Id = RegisterObject(this);
        }

        /// <summary>The band that is the height of its lowest printable object (or its fixed height), with its padding.</summary>
        protected virtual int BandHeight(rpBand oBand)
        {
            int nMaxPos;
            if (oBand.lFixedSize)
            {
                return oBand.nBandHeight + oBand.nBandPadding;
            }
            nMaxPos = 0;
            for (int nObj = 1; nObj <= ALen(oBand.aObjList); nObj++)
            {
                rpRectangle oObj = (rpRectangle)__Usual.ToObject(oBand.aObjList[nObj - 1]);
                if (oObj.Ok2Print() && oObj.AbsBottom > nMaxPos)
                {
                    nMaxPos = oObj.AbsBottom;
                }
            }
            return nMaxPos + oBand.nWhiteSpace + oBand.nBandPadding;
        }

        /// <summary>
        /// A band fits when it ends above the print area's bottom, or when it is the first on the
        /// page (or a down-first label column is still free).
        /// </summary>
        public virtual bool BandWillFit(rpBand oBand)
        {
            int nBandHeight = BandHeight(oBand);
            if (nYPosition + nBandHeight > nPrintAreaLength && nYPosition > nStartY && nBandHeight > 0)
            {
                if (!(nColCount != 0 && !lColPrintAcross) || !SetNextPrintColumn())
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Destroy(__Array aNames)
        {
            for (int n = 1; n <= ALen(aBands); n++)
            {
                ((rpBand)__Usual.ToObject(aBands[n - 1])).Destroy();
            }
            if (oBkGndBand != null)
            {
                oBkGndBand.Destroy();
            }
            return base.Destroy(aNames);
        }

        /// <summary>The designer's end of a drag; nothing to do outside the designer.</summary>
        public virtual bool DragEnd(bool lStayInBand)
        {
            return false;
        }

        /// <summary>Writes the section's record (see the class), its data source, variables, groups and bands.</summary>
        public override bool ExportCfg(rpFileIO oFileIO, string cClassName = "")
        {
            string cData;
            cData = Str(nColCount, 5, 0) + "\u0001";
            cData += Str(nColsPerRec, 5, 0) + "\u0001";
            cData += (lColPrintAcross ? "Y" : "N") + "\u0001";
            cData += cColLabelName + "\u0001";
            cData += Str(nColWidth, 10, 0) + "\u0001";
            cData += Str(TotalLabelHeight, 10, 0) + "\u0001";
            oFileIO.Write("02");
            oFileIO.Write(Str(XSharp.Core.Functions.SLen(cData), 10, 0));
            oFileIO.Write(cData);
            base.ExportCfg(oFileIO, cClassName);
            oFileIO.Write(Str(ALen(aVars), 5, 0));
            for (int n = 1; n <= ALen(aVars); n++)
            {
                ((rpVariable)__Usual.ToObject(aVars[n - 1])).ExportCfg(oFileIO);
            }
            oFileIO.Write(Str(ALen(aGroups), 5, 0));
            for (int n = 1; n <= ALen(aGroups); n++)
            {
                ((rpGroup)__Usual.ToObject(aGroups[n - 1])).ExportCfg(oFileIO);
            }
            oFileIO.Write(Str(ALen(aBands) + (oBkGndBand == null ? 0 : 1), 5, 0));
            if (oBkGndBand != null)
            {
                oBkGndBand.ExportCfg(oFileIO);
            }
            for (int n = 1; n <= ALen(aBands); n++)
            {
                ((rpBand)__Usual.ToObject(aBands[n - 1])).ExportCfg(oFileIO);
            }
            return true;
        }

        /// <summary>
        /// Reads the section's record (see the class): the label columns, the data source, the
        /// variables (numbered by this section), the groups (each reset point "_" + its name) and
        /// the bands, each put in its place by its type. Missing background, body and group bands
        /// are made empty.
        /// </summary>
        public override bool ImportCfg(rpFileIO oFileIO, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath, string cDataDict)
        {
            uint nLen;
            uint nCount;
            string cData = "";
            SetReportProState(4116u);
            Val(oFileIO.Read(2));
            nLen = (uint)Val(oFileIO.Read(10));
            cData = oFileIO.Read((int)nLen);
            TokenInit(ref cData, "\u0001", false);
            nColCount = (int)Val(TokenNext(ref cData));
            nColsPerRec = System.Math.Max(1, (int)Val(TokenNext(ref cData)));
            lColPrintAcross = TokenNext(ref cData) == "Y";
            cColLabelName = TokenNext(ref cData);
            nColWidth = (int)Val(TokenNext(ref cData));
            TotalLabelHeight = (int)Val(TokenNext(ref cData));
            base.ImportCfg(oFileIO, nXScale, nYScale, cDfltPath, cRptPath, cDataDict);
            nCount = (uint)Val(oFileIO.Read(5));
            for (uint n = 1; n <= nCount; n++)
            {
                rpVariable oVariable = new rpVariable(Id);
                oVariable.ImportCfg(oFileIO);
                AAdd(aVars, oVariable);
            }
            nCount = (uint)Val(oFileIO.Read(5));
            for (uint n = 1; n <= nCount; n++)
            {
                rpGroup oGroup = new rpGroup();
                oGroup.ImportCfg(oFileIO);
                oGroup.symName = String2Symbol("_" + XSharp.Core.Functions.Upper(XSharp.Core.Functions.AllTrim(oGroup.cName)));
                AAdd(aGroups, oGroup);
            }
            nGroups = (int)ALen(aGroups);
            nCount = (uint)Val(oFileIO.Read(5));
            for (uint n = 1; n <= nCount; n++)
            {
                rpBand oBand = new rpBand(this, 0, "", 0);
                oBand.ImportCfg(oFileIO, this, nXScale, nYScale, cDfltPath, cRptPath, cDataDict);
                PlaceBand(oBand);
            }
            if (oBkGndBand == null)
            {
                oBkGndBand = new rpBand(this, BAND_BACKGROUND, "", 0);
            }
            if (oBodyBand == null)
            {
                PlaceBand(new rpBand(this, BAND_BODY, "", 0));
            }
            for (int n = 1; n <= nGroups; n++)
            {
                rpGroup oGroup = (rpGroup)__Usual.ToObject(aGroups[n - 1]);
                if (oGroup.oHeader == null)
                {
                    PlaceBand(new rpBand(this, n, oGroup.cName, 0));
                }
                if (oGroup.oFooter == null)
                {
                    PlaceBand(new rpBand(this, BAND_GROUPFOOTERS - n, oGroup.cName, 0));
                }
            }
            return true;
        }

        /// <summary>Puts a band in its place by its type; the background band is kept apart from aBands.</summary>
        protected virtual void PlaceBand(rpBand oBand)
        {
            int nType = oBand.nBandType;
            if (nType == BAND_BACKGROUND)
            {
                oBkGndBand = oBand;
                return;
            }
            AAdd(aBands, oBand);
            if (nType == BAND_PAGEHEADER)
            {
                oPageHeaderBand = oBand;
            }
            else if (nType == BAND_BODY)
            {
                oBodyBand = oBand;
            }
            else if (nType == BAND_PAGEFOOTER)
            {
                oPageFooterBand = oBand;
            }
            else if (nType == BAND_SUMMARY)
            {
                oSummaryBand = oBand;
            }
            else if (nType > 0 && nType <= nGroups)
            {
                ((rpGroup)__Usual.ToObject(aGroups[nType - 1])).oHeader = oBand;
            }
            else if (nType > BAND_BODY && nType < BAND_GROUPFOOTERS && BAND_GROUPFOOTERS - nType <= nGroups)
            {
                ((rpGroup)__Usual.ToObject(aGroups[BAND_GROUPFOOTERS - nType - 1])).oFooter = oBand;
            }
        }

        /// <summary>Compiles the section's expressions (data source, variables), then its groups' and bands' (with their objects').</summary>
        public override bool InitExpressions(__Array aFlds, uint nFlds, __Array aVars, uint nVars)
        {
            base.InitExpressions(aFlds, nFlds, aVars, nVars);
            for (int n = 1; n <= nGroups; n++)
            {
                ((rpGroup)__Usual.ToObject(aGroups[n - 1])).InitExpressions(this, aFlds, nFlds, aVars, nVars);
            }
            oBkGndBand.InitExpressions(this, aFlds, nFlds, aVars, nVars);
            for (int n = 1; n <= ALen(aBands); n++)
            {
                ((rpBand)__Usual.ToObject(aBands[n - 1])).InitExpressions(this, aFlds, nFlds, aVars, nVars);
            }
            return true;
        }

        /// <summary>The designer's menu state; nothing to do outside the designer.</summary>
        public virtual bool MenuInitialize(bool lSortOrder, bool lGrouping)
        {
            return false;
        }

        /// <summary>
        /// Prints a band's objects at the current position; the band takes the height of its
        /// tallest printed object (or its fixed height). A band forcing a page eject ends the
        /// page. With lProcessCols the next label column (or row) follows.
        /// </summary>
        public virtual bool PrintBand(rpBand oBand, bool lProcessCols)
        {
            int nYPositionOrg;
            int nMaxPos;
            int nHeight;
            nYPositionOrg = nYPosition;
            nMaxPos = 0;
            SetReportVariables();
            for (int nObj = 1; nObj <= ALen(oBand.aObjList); nObj++)
            {
                rpRectangle oObj = (rpRectangle)__Usual.ToObject(oBand.aObjList[nObj - 1]);
                if (oObj.Ok2Print())
                {
                    nHeight = oObj.Print(oRpReport.oPrinter, nXPosition, nYPositionOrg, nPrintAreaLength, false, "");
                    if (nHeight > nMaxPos)
                    {
                        nMaxPos = nHeight;
                    }
                }
            }
            if (nMaxPos != 0 || !oBand.lSkipIfEmpty)
            {
                if (oBand.lFixedSize)
                {
                    nYPosition = nYPosition + oBand.nBandHeight;
                }
                else
                {
                    nYPosition = nYPosition + nMaxPos + oBand.nWhiteSpace;
                }
                nYPosition = nYPosition + oBand.nBandPadding;
                if (oBand.lForceEject || (oBand.bEjectWhenBlk != __Usual._NIL && (bool)ExecuteCodeBlock(oBand.bEjectWhenBlk)))
                {
                    nYPosition = 9999999;
                }
            }
            oBand.nPrintedOnRec++;
            oBand.lPrintPending = false;
            if (lProcessCols && nColCount != 0)
            {
                if (lColPrintAcross && SetNextPrintColumn())
                {
                    nYPosition = nYPositionOrg;
                }
                else if (!(cColLabelName == USERDEFINED_REPORT))
                {
                    nYPosition = nYPositionOrg + TotalLabelHeight;
                }
            }
            return true;
        }

        /// <summary>Ends a print run: the bands' objects let go of what they held.</summary>
        public virtual bool PrintEnd(rpPrinter oPrinter)
        {
            oBkGndBand.PrintEnd(oPrinter);
            for (int n = 1; n <= ALen(aBands); n++)
            {
                ((rpBand)__Usual.ToObject(aBands[n - 1])).PrintEnd(oPrinter);
            }
            return true;
        }

        /// <summary>
        /// Starts printing in the area nLeft, nTop, nWidth x nHeight (twips): the variables reset,
        /// the data at its first record, the bands and (with lResetGroups) the groups ready.
        /// </summary>
        public virtual bool PrintInit(cPrinter oPrinter, int nLeft, int nTop, int nWidth, int nHeight, bool lResetGroups)
        {
            nAreaLeft = nLeft;
            nAreaTop = nTop;
            nAreaBottom = nTop + nHeight - 1;
            nXPosition = nLeft;
            nYPosition = nTop;
            nPrintAreaLength = nAreaBottom;
            nCol = 1;
            lSummaryPrinted = false;
            VariablesReset(aVars, VR_SECTION);
            if (oDataSource == null)
            {
                lEOF = false;
            }
            else
            {
                oDataSource.GoTop(oPrinter);
                lEOF = oDataSource.EOF;
            }
            oBkGndBand.PrintInit(oPrinter);
            BandsPrintInit(aBands, oPrinter);
            if (lResetGroups)
            {
                GroupsPrintInit(aGroups);
            }
            return true;
        }

        /// <summary>
        /// Prints a page: the background, the page header, then the records' group headers, body
        /// bands and group footers as long as they fit above the page footer, which ends the page.
        /// -1 when the page filled before the end, else what PrintPostBody gives.
        /// </summary>
        public virtual int PrintPageBody(cPrinter oPrinter)
        {
            int nCounter;
            nYPosition = nAreaTop;
            nXPosition = nAreaLeft;
            nStartY = nYPosition;
            nCol = 1;
            VariablesReset(aVars, VR_PAGE);
            VariablesUpdate(aVars, VU_PAGE);
            if (oBkGndBand.OK2Print())
            {
                PrintBand(oBkGndBand, false);
            }
            nYPosition = nStartY;
            if (oPageHeaderBand != null && oPageHeaderBand.OK2Print())
            {
                PrintBand(oPageHeaderBand, false);
            }
            nStartY = nYPosition;
            nPrintAreaLength = nAreaBottom - (oPageFooterBand == null ? 0 : BandHeight(oPageFooterBand));
            if (nGroups > 0 && !PrintPendingGroupFooters(oPrinter))
            {
                return EndPage(-1);
            }
            nCounter = 0;
            while (!lEOF)
            {
                if (oBodyBand.OK2Print())
                {
                    if (nGroups > 0 && !PrintPendingGroupHeaders(oPrinter))
                    {
                        return EndPage(-1);
                    }
                    if (!BandWillFit(oBodyBand))
                    {
                        return EndPage(-1);
                    }
                    if (oBodyBand.nPrintedOnRec == 0)
                    {
                        VariablesUpdate(aVars, VU_BODYBAND);
                        for (int n = 1; n <= nGroups; n++)
                        {
                            ((rpGroup)__Usual.ToObject(aGroups[n - 1])).nMembers++;
                        }
                    }
                    PrintBand(oBodyBand, true);
                    // A record is printed again until it fills nColsPerRec label columns.
                    if (oBodyBand.nPrintedOnRec < nColsPerRec)
                    {
                        continue;
                    }
                }
                oBodyBand.nPrintedOnRec = 0;
                lEOF = oDataSource == null || !oDataSource.SkipNext(oPrinter);
                if (nGroups != 0)
                {
                    ValidateGrouping();
                    if (!PrintPendingGroupFooters(oPrinter))
                    {
                        return EndPage(-1);
                    }
                }
                // The cancel flag is looked at every yield rate records.
                if (!lEOF && (++nCounter > GetYieldRate()))
                {
                    if (oPrinter.Quit)
                    {
                        throw new XSharp.Internal.WrappedException(XSharp.__Usual.ToObject(XSharp.__Usual._NIL));
                    }
                    nCounter = 0;
                }
            }
            return PrintPostBody();
        }

        /// <summary>Prints the page footer at the bottom of the area and passes nResult on.</summary>
        protected virtual int EndPage(int nResult)
        {
            if (oPageFooterBand != null && oPageFooterBand.OK2Print())
            {
                nXPosition = nAreaLeft;
                nYPosition = nAreaBottom - BandHeight(oPageFooterBand) + 1;
                nPrintAreaLength = nAreaBottom;
                PrintBand(oPageFooterBand, false);
            }
            return nResult;
        }

        /// <summary>
        /// Prints the group headers waiting to print, outer groups first; a group's variables and
        /// member count start again with its header. False when a header does not fit.
        /// </summary>
        public virtual bool PrintPendingGroupHeaders(cPrinter oPrinter)
        {
            for (int n = 1; n <= nGroups; n++)
            {
                rpGroup oGroup = (rpGroup)__Usual.ToObject(aGroups[n - 1]);
                if (!oGroup.oHeader.lPrintPending)
                {
                    continue;
                }
                if (oGroup.oHeader.OK2Print() && !BandWillFit(oGroup.oHeader))
                {
                    return false;
                }
                VariablesReset(aVars, oGroup.symName);
                oGroup.nMembers = 0;
                if (oGroup.oHeader.OK2Print())
                {
                    PrintBand(oGroup.oHeader, false);
                }
                oGroup.oHeader.lPrintPending = false;
            }
            return true;
        }

        /// <summary>
        /// Prints the group footers waiting to print, inner groups first, with the data moved back
        /// to the group's last record (and on again after). False when a footer does not fit.
        /// </summary>
        public virtual bool PrintPendingGroupFooters(cPrinter oPrinter)
        {
            bool lPending = false;
            for (int n = 1; n <= nGroups; n++)
            {
                if (((rpGroup)__Usual.ToObject(aGroups[n - 1])).oFooter.lPrintPending)
                {
                    lPending = true;
                }
            }
            if (!lPending)
            {
                return true;
            }
            if (!oBodyBand.lBackedUp && oDataSource != null)
            {
                // Back to the last record that passed the filter (the group's last).
                while (oDataSource.SkipPrior() && !(bool)ExecuteCodeBlock(oDataSource.bFilterBlk))
                {
                }
                oBodyBand.lBackedUp = true;
            }
            for (int n = nGroups; n >= 1; n--)
            {
                rpGroup oGroup = (rpGroup)__Usual.ToObject(aGroups[n - 1]);
                if (!oGroup.oFooter.lPrintPending)
                {
                    continue;
                }
                if (oGroup.oFooter.OK2Print())
                {
                    if (!BandWillFit(oGroup.oFooter))
                    {
                        return false;
                    }
                    PrintBand(oGroup.oFooter, false);
                }
                oGroup.oFooter.lPrintPending = false;
            }
            if (oBodyBand.lBackedUp)
            {
                oBodyBand.lBackedUp = false;
                if (lEOF)
                {
                    oDataSource.EOF = true;
                }
                else
                {
                    oDataSource.SkipNext(oPrinter);
                }
            }
            return true;
        }

        /// <summary>
        /// After the last record: the group footers still waiting, the summary, then the page
        /// footer. -2 when all printed, -1 when the rest goes on the next page.
        /// </summary>
        public virtual int PrintPostBody()
        {
            if (nGroups != 0 && !PrintPendingGroupFooters(oRpReport.oPrinter))
            {
                return EndPage(-1);
            }
            if (!lSummaryPrinted && oSummaryBand != null && oSummaryBand.OK2Print())
            {
                if (!BandWillFit(oSummaryBand))
                {
                    return EndPage(-1);
                }
                PrintBand(oSummaryBand, false);
            }
            lSummaryPrinted = true;
            return EndPage(-2);
        }

        /// <summary>The designer's focus; nothing to do outside the designer.</summary>
        public virtual bool SetFocus()
        {
            return false;
        }

        /// <summary>
        /// Moves to the next label column (across, or down first from the top of the page's
        /// area); after the last one back to the first. False when there was no column left.
        /// </summary>
        public virtual bool SetNextPrintColumn()
        {
            if (nCol < nColCount)
            {
                nCol++;
                nXPosition = nXPosition + nColWidth;
                if (!lColPrintAcross)
                {
                    nYPosition = nStartY;
                }
                return true;
            }
            nCol = 1;
            nXPosition = nAreaLeft;
            return false;
        }

        /// <summary>Sets what the report expressions ask about the print: the section's end of data, the report's, and the groups.</summary>
        public virtual void SetReportVariables()
        {
            lRptSectionEOF = lEOF;
            aRptGroups = aGroups;
            if (oRpReport != null && oRpReport.MainSection == this)
            {
                lRptEOF = lEOF;
            }
        }

        /// <summary>
        /// After moving to the next record: at the end of the data every group ends; else the
        /// outermost group whose value changed ends with all groups inside it, and they start again.
        /// </summary>
        public virtual void ValidateGrouping()
        {
            bool lBreak = lEOF;
            for (int n = 1; n <= nGroups; n++)
            {
                rpGroup oGroup = (rpGroup)__Usual.ToObject(aGroups[n - 1]);
                if (!lEOF)
                {
                    __Usual xValue = ExecuteCodeBlock(oGroup.bBlk);
                    if (!lBreak && !(xValue == oGroup.xValue))
                    {
                        lBreak = true;
                    }
                    oGroup.xValue = xValue;
                }
                if (lBreak)
                {
                    oGroup.oFooter.lPrintPending = true;
                    oGroup.oHeader.lPrintPending = !lEOF;
                }
            }
        }

        public override void TagUsedFields(__Array aFlds, uint nFlds)
        {
            base.TagUsedFields(aFlds, nFlds);
            for (int n = 1; n <= nGroups; n++)
            {
                ((rpGroup)__Usual.ToObject(aGroups[n - 1])).TagUsedFields(aFlds, nFlds);
            }
            oBkGndBand.TagUsedFields(aFlds, nFlds);
            for (int n = 1; n <= ALen(aBands); n++)
            {
                ((rpBand)__Usual.ToObject(aBands[n - 1])).TagUsedFields(aFlds, nFlds);
            }
        }
    }
}
