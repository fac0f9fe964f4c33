using XSharp;
using static XSharp.RT.Functions;
using Functions = ReportPro3_Rdd.Functions;

namespace ReportPro3
{
    public partial class rpDataSourceCT
    {
        /// <summary>
        /// A cross-tab data source of the section. Its two temporary tables are created and opened
        /// here, each with its index: the columns keyed by summary flag and column value, the cells
        /// by row value, summary flag and column value (keys of CT_KEY_SIZE characters).
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oSection", "cDataDictionary" })]
        public rpDataSourceCT(params __Usual[] args) : base(args)
        {
            cColDataExp = "";
            cColDisplayExp = "";
            cColDisplayPicture = "";
            cRowDataExp = "";
            cRowDisplayExp = "";
            cRowDisplayPicture = "";
            cFunctionDataExp = "";
            cFunctionDisplayPicture = "";
            nFunction = RPFUNCTION_TOTAL;
            nCTDataField = _Field.TOTAL;
            nColArea = CreateTempTable("SUMFLAG+COLVALUE", out cColTableName, out cColIndexName);
            nRowArea = CreateTempTable("VALUE+SUMFLAG+COLVALUE", out cRowTableName, out cRowIndexName);
        }

        /// <summary>Creates, opens and indexes one temporary cross-tab table; returns its work area.</summary>
        private uint CreateTempTable(string cKey, out string cTableName, out string cIndexName)
        {
            __Array aStruct = new __Array(new __Usual[] {
                new __Array(new __Usual[] { "SUMFLAG", "C", 1, 0 }),
                new __Array(new __Usual[] { "VALUE", "C", Functions.CT_KEY_SIZE, 0 }),
                new __Array(new __Usual[] { "COLVALUE", "C", Functions.CT_KEY_SIZE, 0 }),
                new __Array(new __Usual[] { "LABEL", "C", 128, 0 }),
                new __Array(new __Usual[] { "TOTAL", "N", 20, 4 }),
                new __Array(new __Usual[] { "INTTOTAL", "C", Functions.CT_KEY_SIZE, 0 }),
                new __Array(new __Usual[] { "DATETOTAL", "D", 8, 0 }),
                new __Array(new __Usual[] { "COUNT", "N", 10, 0 }) });
            uint nArea;
            cTableName = Functions.TempFile("DBF");
            DbCreate(cTableName, aStruct, "DBFCDX");
            nArea = Functions.OpenRDDTable(true, "DBFCDX", cTableName, "", false, false, true);
            __pushWorkarea(nArea);
            cIndexName = Functions.TempFile((string)DbOrderInfo(8));
            DbCreateIndex(cIndexName, cKey);
            __popWorkarea();
            return nArea;
        }
    }
}
