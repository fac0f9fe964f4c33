/*
 * Creates the field browse dialog's info text, data list box and Close button from their resource
 * ids, then calls PostInit once all three exist.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.FldBrowseDlgIds;

namespace ReportPro3
{
    public partial class rpFldBrowseDlg
    {
        /// <summary>The field browse dialog: the field's type line, its sample values and Close.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpFldBrowseDlg(params __Usual[] args) : base(args)
        {
            oDCInfo = new cTextControl(this, Ids.RPFLDBROWSEDLG_INFO, __Usual._NIL, __Usual._NIL, "Info");
            oDCDataListBox = new cListBox(this, Ids.RPFLDBROWSEDLG_DATALISTBOX);
            // Here the Close button's name symbol is CloseBtn, which matches its caption.
            oCCCloseBtn = new cPushButton(this, Ids.RPFLDBROWSEDLG_CLOSEBTN, __Usual._NIL, __Usual._NIL, "Close") { NameSym = "CloseBtn" };
            PostInit(Parent, __Usual._NIL);
        }
    }
}
