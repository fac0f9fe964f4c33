namespace ReportPro3
{
    public partial class rpCrossTabSection : ReportPro3.rpSection
    {
        public override string AbstractName
        {
        	get
        	{
        		return "";
        	}
        }
        public override XSharp.__Array MenuOptions
        {
            get
            {
                return null;
            }
        }
        public virtual bool ConfigureCrossTab(Classmate.cWindow oWindow)
        {
            return false;
        }
        public virtual bool CreateCTObjects()
        {
            return false;
        }
        public override bool DragEnd(bool lStayInBand)
        {
            return false;
        }
        public override bool ExportCfg(ReportPro3.rpFileIO oFileIO, [XSharp.Internal.DefaultParameterValueAttribute("", 0)] string cClassName)
        {
            return false;
        }
        /// <summary>
        /// Precondition: oDataSource must be an rpDataSourceCT, or the first cast throws
        /// InvalidCastException. The reads below must happen in exactly this order after the base
        /// read, because each one consumes the next stretch of the file.
        /// </summary>
        public override bool ImportCfg(ReportPro3.rpFileIO oFileIO, XSharp.__Float nXScale, XSharp.__Float nYScale, string cDfltPath, string cRptPath, string cDataDict)
        {
            int nSpec;
            uint nBytesAvail;
            string cBuffer = "";

            {
                // The base reads the shared section data first, which leaves the stream positioned
                // at the cross-tab block. Its result is ignored, so this method returns true even
                // if the base import reports failure.
                base.ImportCfg(oFileIO, nXScale, nYScale, cDfltPath, cRptPath, cDataDict);
                ReportPro3_Rdd.Functions.SetReportProState(4127u);
                // Val of the two-character spec field decides the layout: "01" gives 1 and the
                // eleven-field branch, while "00" gives 0 and the seven-field branch.
                nSpec = (int) XSharp.RT.Functions.Val(oFileIO.Read(2));
                // The ten-character length field gives the size of the field block, for example "
                // 120" gives 120. Exactly that many characters are read next, so the stream ends
                // up at whatever follows the block.
                nBytesAvail = (uint) XSharp.RT.Functions.Val(oFileIO.Read(10));
                cBuffer = oFileIO.Read((int) nBytesAvail);
                ReportPro3_Rdd.Functions.TokenInit(ref cBuffer, "\u0001", false);
                // The full layout reads, in order: column data, display expression and picture;
                // row data, display expression and picture; function number (through Val);
                // function data expression and picture; and the column and row summary flags. A
                // flag is true only when its token is exactly "Y". The short layout reads row data
                // and picture, column data and picture, function expression and picture, and
                // function number. It then copies each data expression into its display expression
                // and turns both summaries on.
                if (nSpec > 0)
                {
                    ((ReportPro3.rpDataSourceCT)oDataSource).cColDataExp
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cColDisplayExp
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cColDisplayPicture
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cRowDataExp
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cRowDisplayExp
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cRowDisplayPicture
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).nFunction
                     = (uint) XSharp.RT.Functions.Val(ReportPro3_Rdd.Functions.TokenNext(ref cBuffer));
                    ((ReportPro3.rpDataSourceCT)oDataSource).cFunctionDataExp
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cFunctionDisplayPicture
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).lCalcColSummary
                     = ( ReportPro3_Rdd.Functions.TokenNext(ref cBuffer) == "Y");
                    ((ReportPro3.rpDataSourceCT)oDataSource).lCalcRowSummary
                     = ( ReportPro3_Rdd.Functions.TokenNext(ref cBuffer) == "Y");
                }
                else
                {
                    ((ReportPro3.rpDataSourceCT)oDataSource).cRowDataExp
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cRowDisplayPicture
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cColDataExp
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cColDisplayPicture
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cFunctionDataExp
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).cFunctionDisplayPicture
                     = ReportPro3_Rdd.Functions.TokenNext(ref cBuffer);
                    ((ReportPro3.rpDataSourceCT)oDataSource).nFunction
                     = (uint) XSharp.RT.Functions.Val(ReportPro3_Rdd.Functions.TokenNext(ref cBuffer));
                    ((ReportPro3.rpDataSourceCT)oDataSource).cColDisplayExp
                     = 
                    ((ReportPro3.rpDataSourceCT)oDataSource).cColDataExp;
                    ((ReportPro3.rpDataSourceCT)oDataSource).cRowDisplayExp
                     = 
                    ((ReportPro3.rpDataSourceCT)oDataSource).cRowDataExp;
                    ((ReportPro3.rpDataSourceCT)oDataSource).lCalcColSummary
                     = true;
                    ((ReportPro3.rpDataSourceCT)oDataSource).lCalcRowSummary
                     = true;
                }
                // True is returned on every path, whatever the base import or the token count
                // produced.
                return true;
            }
        
        }
        /// <summary>
        /// Uses Clipper calling convention: the arguments arrive as an array in the order oWindow,
        /// aNames. A missing argument becomes NIL, and aNames is read but never passed on.
        /// </summary>
        [XSharp.Internal.ClipperCallingConventionAttribute(new[] {"oWindow","aNames"})]
        public virtual XSharp.__Usual Menu_ConfigureCrossTab([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] _p_args)
        {
            // A null argument array is treated as zero arguments, so both parameters fall back to
            // NIL.
            int __pcount = _p_args != null ? _p_args.Length : 0;
            XSharp.__Usual oWindow = __pcount >= 1 ? _p_args[0] : XSharp.__Usual._NIL;
            XSharp.__Usual aNames = __pcount >= 2 ? _p_args[1] : XSharp.__Usual._NIL;
            // The first argument must unwrap to a cWindow, or the cast throws. The bool result of
            // ConfigureCrossTab is returned wrapped in a usual.
            return (XSharp.__Usual) this.ConfigureCrossTab(((Classmate.cWindow) XSharp.__Usual.ToObject(oWindow)));
        }
        public override bool MenuInitialize(bool lSortOrder, bool lGrouping)
        {
            return false;
        }
        public override bool SelectSource(Classmate.cWindow oWindow, string cDataDict, XSharp.__Array aNames, bool lPrompt)
        {
            return false;
        }
    }
}
