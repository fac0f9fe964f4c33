/*
 * Builds the sort order dialog's controls in its constructor, each tied to a resource ID from
 * SortOrderDlgIds. PostInit is called only once all of them are assigned.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.SortOrderDlgIds;

namespace ReportPro3
{
    public partial class rpSortOrderDlg
    {
        /// <summary>
        /// The sort order dialog: the fields with Add and Remove, the order list, the table and
        /// direction lists, the unique box, OK and Cancel. Order starts empty.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpSortOrderDlg(params __Usual[] args) : base(args)
        {
            // A new empty array for each dialog, so no two dialogs share one order list.
            aOrders = new __Array();
            oDCFieldText = new cTextControl(this, Ids.RPSORTORDERDLG_FIELDTEXT, __Usual._NIL, __Usual._NIL, "Fields");
            oDCFieldListBox = new cDragDropListBox(this, Ids.RPSORTORDERDLG_FIELDLISTBOX);
            // The speed buttons show > and < as captions. NameSym gives each button a symbol name
            // apart from its field name.
            oCCAddBtn = new cSpeedButton(this, Ids.RPSORTORDERDLG_ADDBTN, __Usual._NIL, __Usual._NIL, ">") { NameSym = "AddBtn" };
            oCCRemoveBtn = new cSpeedButton(this, Ids.RPSORTORDERDLG_REMOVEBTN, __Usual._NIL, __Usual._NIL, "<") { NameSym = "RemoveBtn" };
            oDCOrderText = new cTextControl(this, Ids.RPSORTORDERDLG_ORDERTEXT, __Usual._NIL, __Usual._NIL, "Order");
            oDCOrderListBox = new cDragDropListBox(this, Ids.RPSORTORDERDLG_ORDERLISTBOX);
            oDCTableList = new cComboBox(this, Ids.RPSORTORDERDLG_TABLELIST);
            oDCDirectionList = new cComboBox(this, Ids.RPSORTORDERDLG_DIRECTIONLIST);
            oDCUnique = new cCheckBox(this, Ids.RPSORTORDERDLG_UNIQUE, __Usual._NIL, __Usual._NIL, "Unique");
            oCCOkBtn = new cPushButton(this, Ids.RPSORTORDERDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPSORTORDERDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            // PostInit must stay last, after every control field is set. It is passed the dialog's
            // Parent and NIL.
            PostInit(Parent, __Usual._NIL);
        }
    }
}
