using XSharp;
using Rdd = ReportPro3_Rdd.Functions;

namespace ReportPro3
{
    public partial class rpRDDTable
    {
        /// <summary>
        /// A table of the data source, not yet open: its driver, its file and its parent table
        /// (null for the primary table). Its id is registered, so that RPDSGetField finds it.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oDataSource", "cDriver", "cTable", "oParent" })]
        public rpRDDTable(params __Usual[] args)
        {
            int nArgs = args != null ? args.Length : 0;
            oDataSource = nArgs >= 1 ? (rpDataSource)__Usual.ToObject(args[0]) : null;
            cDriver = nArgs >= 2 && args[1].IsString ? (string)args[1] : "";
            cTable = nArgs >= 3 && args[2].IsString ? (string)args[2] : "";
            oParent = nArgs >= 4 ? (rpRDDTable)__Usual.ToObject(args[3]) : null;
            cOrgName = "";
            cAbsName = "";
            cNtx = "";
            cNtxTag = "";
            cSeekExp = "";
            cWhileExp = "";
            cFilterExp = "";
            cRelationExp = "";
            cParentExp = "";
            cJoinType = Rdd.RDDRT_ONE2MANY;
            cTempNtx = "";
            bSeekBlk = __Usual._NIL;
            bWhileBlk = new CodeBlock(new ResultFunction<__Usual>(() => true), "{|| TRUE}");
            aChildTables = new __Array();
            aRel = new __Array();
            nID = Rdd.RegisterObject(this);
        }
    }
}
