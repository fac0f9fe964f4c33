using XSharp;

namespace ReportPro3
{
    public partial class rpSQLQuery
    {
        /// <summary>
        /// A SQL query of the data source, not yet connected: its data source and parent table as
        /// 010 creates it (oDataSource, "", "", oParent), no fields, user columns or parameters,
        /// and empty clauses. Its id is registered by the table it is.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oDataSource", "cDriver", "cTable", "oParent" })]
        public rpSQLQuery(params __Usual[] args) : base(args)
        {
            aFlds = new __Array();
            aUserCols = new __Array();
            aSQLParams = new __Array();
            cUserID = "";
            cPassword = "";
            cSQLUserCols = "";
            cSQLFrom = "";
            cSQLWhere = "";
            cSQLFilter = "";
            cSQLGroupBy = "";
            cSQLHaving = "";
            cSQLUnion = "";
            cSQLOrderBy = "";
            cSQLColDelim = "";
        }
    }
}
