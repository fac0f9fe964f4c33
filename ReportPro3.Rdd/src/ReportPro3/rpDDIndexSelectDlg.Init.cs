/*
 * Builds the index picker's three controls from DDSelectDlgIds, the ID set the table picker also
 * uses, then calls PostInit.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.DDSelectDlgIds;

namespace ReportPro3
{
    public partial class rpDDIndexSelectDlg
    {
        /// <summary>The data dictionary's index picker: the index list, OK and Cancel.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpDDIndexSelectDlg(params __Usual[] args) : base(args)
        {
            oDCIndexList = new cListBox(this, Ids.RPDDSELECTDLG_LIST);
            oCCOkBtn = new cPushButton(this, Ids.RPDDSELECTDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPDDSELECTDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            // PostInit comes only after all three control fields are assigned.
            PostInit(Parent, __Usual._NIL);
        }
    }
}
