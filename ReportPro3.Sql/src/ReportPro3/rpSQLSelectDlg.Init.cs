/*
 * Builds the SELECT editor: a 660 by 400 tab control holding the query, parameters and SQL pages,
 * then Test, OK and Cancel, followed by PostInit.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Sql.SelectDlgIds;

namespace ReportPro3
{
    public partial class rpSQLSelectDlg
    {
        /// <summary>The SELECT editor: its three tab pages (query, parameters, generated SQL) and the Test, OK and Cancel buttons.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpSQLSelectDlg(params __Usual[] args) : base(args)
        {
            oDCTabControl = new cTabControl(this, Ids.RPSQLSELECTDLG_TABCONTROL, __Usual._NIL, new cDimension(660, 400));
            // Each page is created with the dialog as its owner before it is added to the tab
            // control.
            oTPRPSQLSELECTTAB = new rpSQLSelectTab(this);
            oTPRPSQLPARAMTAB = new rpSQLParamTab(this);
            oTPRPSQLSHOWSQLTAB = new rpSQLShowSQLTab(this);
            // Pages are added in this order, so the query page comes first, then parameters, then
            // the generated SQL.
            oDCTabControl.AddTab("Query", oTPRPSQLSELECTTAB, 0);
            oDCTabControl.AddTab("Parameters", oTPRPSQLPARAMTAB, 0);
            oDCTabControl.AddTab("SQL", oTPRPSQLSHOWSQLTAB, 0);
            oCCTestBtn = new cPushButton(this, Ids.RPSQLSELECTDLG_TESTBTN, __Usual._NIL, __Usual._NIL, "Test") { NameSym = "TestBtn" };
            oCCOKBtn = new cPushButton(this, Ids.RPSQLSELECTDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPSQLSELECTDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            PostInit(Parent, __Usual._NIL);
        }
    }
}
