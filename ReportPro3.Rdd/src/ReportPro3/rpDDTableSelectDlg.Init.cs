/*
 * Builds the table picker's three controls from DDSelectDlgIds, the ID set shared with the index
 * picker, then calls PostInit.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.DDSelectDlgIds;

namespace ReportPro3
{
    public partial class rpDDTableSelectDlg
    {
        /// <summary>The data dictionary's table picker: the table list, OK and Cancel.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpDDTableSelectDlg(params __Usual[] args) : base(args)
        {
            oDCTableList = new cListBox(this, Ids.RPDDSELECTDLG_LIST);
            oCCOkBtn = new cPushButton(this, Ids.RPDDSELECTDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPDDSELECTDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            // PostInit comes only after all three control fields are assigned.
            PostInit(Parent, __Usual._NIL);
        }
    }
}
