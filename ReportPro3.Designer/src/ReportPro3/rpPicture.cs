using System;
using XSharp;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static ReportPro3_Rdd.Functions;
using static ReportPro3_Designer.Functions;

namespace ReportPro3
{
    /// <summary>
    /// A picture of a band from a file (found as given, in the report's folder or in the default
    /// path), stretched to its box or, with RP_PICTURE_STRETCH_RETAIN, to its proportions. Its
    /// record follows the box's: "01", the length in 5 characters, then the file name and the
    /// stretch mode separated by Chr(1).
    /// </summary>
    public class rpPicture : rpRectangle
    {
        public string FileName;
        public int StretchMode;
        protected string cPictureFile;

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize" })]
        public rpPicture(params __Usual[] args) : base(args)
        {
            FileName = "";
            cPictureFile = "";
        }

        public override int ObjType => 4;

        public override bool ImportCfg(rpFileIO oFileIO, rpSection oSection, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath, string cDataDict, int nLoadState)
        {
            uint nChars;
            string cData = "";
            base.ImportCfg(oFileIO, oSection, nXScale, nYScale, cDfltPath, cRptPath, cDataDict, 4120);
            Val(oFileIO.Read(2));
            nChars = (uint)Val(oFileIO.Read(5));
            cData = oFileIO.Read((int)nChars);
            TokenInit(ref cData, "\u0001", false);
            FileName = TokenNext(ref cData);
            StretchMode = (int)Val(TokenNext(ref cData));
            cPictureFile = FileName;
            if (!File(cPictureFile) && File(cRptPath + Classmate_Function.Functions.cmParseName(FileName)))
            {
                cPictureFile = cRptPath + Classmate_Function.Functions.cmParseName(FileName);
            }
            else if (!File(cPictureFile) && File(cDfltPath + Classmate_Function.Functions.cmParseName(FileName)))
            {
                cPictureFile = cDfltPath + Classmate_Function.Functions.cmParseName(FileName);
            }
            return true;
        }

        /// <summary>Prints the box and the picture in its client box; a missing picture leaves the box empty.</summary>
        public override unsafe int Print(rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, string cReserved)
        {
            int nBottom;
            if (lRePrint)
            {
                return 0;
            }
            nBottom = base.Print(oDC, nXOffset, nYOffset, nMaxPos, lRePrint, cReserved);
            if (!File(cPictureFile))
            {
                return nBottom;
            }
            using (var oImage = System.Drawing.Image.FromFile(LocalPath(cPictureFile)))
            {
                int nWidth = nPrintClientRight - nPrintClientLeft;
                int nHeight = nPrintClientBottom - nPrintClientTop;
                if (StretchMode == RP_PICTURE_STRETCH_RETAIN && oImage.Width > 0 && oImage.Height > 0)
                {
                    double nScale = Math.Min((double)nWidth / oImage.Width, (double)nHeight / oImage.Height);
                    nWidth = (int)(oImage.Width * nScale);
                    nHeight = (int)(oImage.Height * nScale);
                }
                VOWin32APILibrary.DeviceContexts.DrawImage((IntPtr)oDC.hDC, oImage, new System.Drawing.Rectangle(nPrintClientLeft + nXOffset, nPrintClientTop + nYOffset, nWidth, nHeight), new System.Drawing.Rectangle(0, 0, oImage.Width, oImage.Height));
            }
            return nBottom;
        }
    }
}
