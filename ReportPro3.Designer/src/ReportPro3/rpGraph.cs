using XSharp;
using static XSharp.RT.Functions;
using static ReportPro3_Rdd.Functions;
using static ReportPro3_Designer.Functions;

namespace ReportPro3
{
    /// <summary>
    /// A graph of a band, drawn by the native graph engine (LLB32/LLO32) from its columns'
    /// values over the section's records (here only its box prints: the engine is not there); the engine reads them back through the callbacks
    /// (GoTop, GoBottom, Skip over nRecord 1 to nLastRec). Its record follows the box's: "01",
    /// the length in 10 characters, the graph's title and Chr(1), the number of columns in 5
    /// characters, each column's record, then the X axis's and the Y axis's.
    /// </summary>
    public class rpGraph : rpRectangle
    {
        public int nRecord;
        public int nLastRec;
        public bool lInDesign;
        public string Title;
        protected __Array aColumns;
        protected rpGraphAxisX oAxisX;
        protected rpGraphAxisY oAxisY;
        protected rpDataSource oDataSource;

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oOrigin", "oSize", "oDataSource" })]
        public rpGraph(params __Usual[] args) : base(args)
        {
            oDataSource = args != null && args.Length > 3 ? __Usual.ToObject(args[3]) as rpDataSource : null;
            aColumns = new __Array();
            oAxisX = new rpGraphAxisX();
            oAxisX.oGraph = this;
            oAxisY = new rpGraphAxisY();
            oAxisY.oGraph = this;
            Title = "";
        }

        public override int ObjType => 14;

        public virtual void GoTop()
        {
            nRecord = 1;
        }

        public virtual void GoBottom()
        {
            nRecord = nLastRec;
        }

        /// <summary>Moves nSkip records within 1 to nLastRec; returns how many it moved.</summary>
        public virtual int Skip(int nSkip)
        {
            int nFrom = nRecord;
            nRecord = System.Math.Max(1, System.Math.Min(nLastRec, nRecord + nSkip));
            return nRecord - nFrom;
        }

        public override bool ImportCfg(rpFileIO oFileIO, rpSection oSection, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath, string cDataDict, int nLoadState)
        {
            uint nChars;
            uint nColumns;
            string cData = "";
            base.ImportCfg(oFileIO, oSection, nXScale, nYScale, cDfltPath, cRptPath, cDataDict, 4120);
            Val(oFileIO.Read(2));
            nChars = (uint)Val(oFileIO.Read(10));
            cData = oFileIO.Read((int)nChars);
            TokenInit(ref cData, "\u0001", false);
            Title = TokenNext(ref cData);
            nColumns = (uint)Val(oFileIO.Read(5));
            for (uint n = 1; n <= nColumns; n++)
            {
                rpGraphColumn oColumn = new rpGraphColumn();
                oColumn.oGraph = this;
                oColumn.ImportCfg(oFileIO, oSection, nXScale, nYScale, cDfltPath, cRptPath, 0);
                AAdd(aColumns, oColumn);
            }
            oAxisX.ImportCfg(oFileIO, oSection, nXScale, nYScale, cDfltPath, cRptPath, 0);
            oAxisY.ImportCfg(oFileIO, oSection, nXScale, nYScale, cDfltPath, cRptPath, 0);
            return true;
        }

        /// <summary>The columns' and the axis's expressions need the graph engine; without it the graph reports the missing DLL.</summary>
        public override bool InitExpressions(rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars, int nState)
        {
            base.InitExpressions(oSection, aFlds, nFlds, aVars, nVars, nState);
            if (!LLBRegister())
            {
                return false;
            }
            ReportPro3_Designer.GraphColumnBatch.GCInitExpressions(aColumns, oSection, aFlds, nFlds, aVars, nVars);
            oAxisX.InitExpressions(oSection, aFlds, nFlds, aVars, nVars, 0);
            return true;
        }

        public override void TagUsedFields(__Array aFlds, uint nFlds)
        {
            base.TagUsedFields(aFlds, nFlds);
            for (uint n = 1; n <= ALen(aColumns); n++)
            {
                ((rpGraphColumn)__Usual.ToObject(aColumns[(int)n - 1])).TagUsedFields(aFlds, nFlds);
            }
            oAxisX.TagUsedFields(aFlds, nFlds);
        }
    }
}
