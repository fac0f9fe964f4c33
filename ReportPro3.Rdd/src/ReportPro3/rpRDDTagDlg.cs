using XSharp;
using Classmate;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Rdd = ReportPro3_Rdd.Functions;
using Ids = ReportPro3_Rdd.RDDTagDlgIds;

namespace ReportPro3
{
    /// <summary>
    /// Lets the user pick a tag (order) of an index file open in a table's work area. With
    /// lRecordOrder the list starts with the record order, which is no tag.
    /// </summary>
    public class rpRDDTagDlg : rpDialog
    {
        protected cListBox oDCTagList;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;

        /// <summary>The tag dialog: the list of tags, OK and Cancel.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpRDDTagDlg(params __Usual[] args) : base(args)
        {
            oDCTagList = new cListBox(this, Ids.RPRDDTAGDLG_TAGLIST);
            oCCOkBtn = new cPushButton(this, Ids.RPRDDTAGDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPRDDTAGDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            PostInit(Parent, __Usual._NIL);
        }

        /// <summary>The tag chosen; "" for the record order.</summary>
        public virtual string Tag
        {
            get
            {
                if (oDCTagList.CurrentItemNo < 0)
                {
                    return "";
                }
                return (string)oDCTagList.CurrentItemValue;
            }
        }

        /// <summary>
        /// Lists the tags of cNtx in the work area, selects cTag and shows the dialog; true when it
        /// ends with OK.
        /// </summary>
        public virtual bool InitParams(int nArea, string cNtx, string cTag, bool lRecordOrder)
        {
            uint nOrder;
            string cName;
            cHelpTopic = "Select Tag";
            this.Caption = Rdd.rpLangString(4771u);
            oCCOkBtn.Caption = Rdd.rpLangString(4005u);
            oCCCancelBtn.Caption = Rdd.rpLangString(4002u);
            if (lRecordOrder)
            {
                oDCTagList.AddItem(Rdd.rpLangString(4772u), "");
            }
            nOrder = 1;
            while (!RT.Empty(cName = (string)RT.__AreaEval<__Usual>(nArea, () => RT.OrdName(new __Usual[] { nOrder, cNtx }))))
            {
                oDCTagList.AddItem(Core.Proper(cName), cName);
                nOrder += 1;
            }
            oDCTagList.CurrentItemNo = 0;
            for (int i = 0; i < oDCTagList.ItemCount; i++)
            {
                if (Core.Upper(Core.AllTrim((string)oDCTagList.GetItemValue((uint)i))) == Core.Upper(Core.AllTrim(cTag)))
                {
                    oDCTagList.CurrentItemNo = i;
                }
            }
            this.Show(1);
            return this.Result == 1;
        }
    }
}
