/*
 * Builds the page that shows the generated statement: a single 620 by 300 multi-line edit created
 * from its id in ShowSQLTabIds, then PostInit.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Sql.ShowSQLTabIds;

namespace ReportPro3
{
    public partial class rpSQLShowSQLTab
    {
        /// <summary>The generated-SQL tab of the SELECT editor: the statement's text.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpSQLShowSQLTab(params __Usual[] args) : base(args)
        {
            oDCSQLEdit = new cMultiLineEdit(this, Ids.RPSQLSHOWSQLTAB_SQLEDIT, __Usual._NIL, new cDimension(620, 300));
            PostInit(Parent, __Usual._NIL);
        }
    }
}
