/*
 * Builds the table picker's controls in order. Each control is created with the dialog as its
 * owner and an id from TablesDlgIds, and joins the dialog's layout as it is constructed.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Sql.TablesDlgIds;

namespace ReportPro3
{
    public partial class rpSQLTablesDlg
    {
        /// <summary>The table picker: the connection's name and the list of its tables.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpSQLTablesDlg(params __Usual[] args) : base(args)
        {
            oDCConnectionText = new cTextControl(this, Ids.RPSQLTABLESDLG_CONNECTIONTEXT, __Usual._NIL, __Usual._NIL, "Connection");
            oDCConnectionNameText = new cTextControl(this, Ids.RPSQLTABLESDLG_CONNECTIONNAMETEXT);
            oDCTableText = new cTextControl(this, Ids.RPSQLTABLESDLG_TABLETEXT, __Usual._NIL, __Usual._NIL, "Table");
            oDCTablesListBox = new cListBox(this, Ids.RPSQLTABLESDLG_TABLESLISTBOX, __Usual._NIL, new cDimension(400, 260));
            // NameSym makes a click run the owner's public parameterless method named OkBtn,
            // matched ignoring case.
            oCCOkBtn = new cPushButton(this, Ids.RPSQLTABLESDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPSQLTABLESDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            // Runs only after every control exists.
            PostInit(Parent, __Usual._NIL);
        }
    }
}
