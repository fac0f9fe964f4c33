/*
 * Creates the index dialog's controls from their resource ids: each group box comes before the
 * picker button and edit it frames, then OK and Cancel are added, and PostInit is called last.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.IndexChangeDlgIds;

namespace ReportPro3
{
    public partial class rpIndexChangeDlg
    {
        /// <summary>The index dialog: the index file with its picker, the tag with its picker, OK and Cancel.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpIndexChangeDlg(params __Usual[] args) : base(args)
        {
            oDCIndexGroupBox = new cGroupBox(this, Ids.RPINDEXCHANGEDLG_INDEXGROUPBOX, __Usual._NIL, __Usual._NIL, "Index");
            // The index and tag pickers are both speed buttons captioned with an ellipsis, and
            // they are told apart only by id and name symbol.
            oCCIndexNameBtn = new cSpeedButton(this, Ids.RPINDEXCHANGEDLG_INDEXNAMEBTN, __Usual._NIL, __Usual._NIL, "...") { NameSym = "IndexNameBtn" };
            oDCIndexNameEdit = new cSingleLineEdit(this, Ids.RPINDEXCHANGEDLG_INDEXNAMEEDIT);
            oDCTagGroupBox = new cGroupBox(this, Ids.RPINDEXCHANGEDLG_TAGGROUPBOX, __Usual._NIL, __Usual._NIL, "Tag");
            oCCTagNameBtn = new cSpeedButton(this, Ids.RPINDEXCHANGEDLG_TAGNAMEBTN, __Usual._NIL, __Usual._NIL, "...") { NameSym = "TagNameBtn" };
            oDCTagNameEdit = new cSingleLineEdit(this, Ids.RPINDEXCHANGEDLG_TAGNAMEEDIT);
            // OK and Cancel get the name symbols OkBtn and CancelBtn, as in the other dialogs
            // here.
            oCCOkBtn = new cPushButton(this, Ids.RPINDEXCHANGEDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPINDEXCHANGEDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            PostInit(Parent, __Usual._NIL);
        }
    }
}
