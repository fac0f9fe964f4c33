/*
 * Constructors for four window classes, each handing its arguments to the base class first. The
 * tree list box starts with empty hierarchy and visible-item arrays, and the section dialog adds
 * nothing of its own. The date picker and the driver dialog create their controls from the ids in
 * DatePickerIds and DriverDialogIds, then call PostInit.
 */
using XSharp;
using Classmate;
using DriverIds = ReportPro3_Rdd.DriverDialogIds;
using DateIds = ReportPro3_Rdd.DatePickerIds;

namespace ReportPro3
{
    public partial class rpHierarchicalListBox
    {
        /// <summary>An owner-drawn tree list of the window; it starts with no items.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "nId" })]
        public rpHierarchicalListBox(params __Usual[] args) : base(args)
        {
            // Both arrays start empty rather than unset, so their length reads zero until items
            // are added.
            aHierarchy = new __Array();
            aVisible = new __Array();
        }
    }

    public partial class rpBaseSectionCFGDlg
    {
        /// <summary>
        /// Takes only the owner and adds nothing to what the base constructor does.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpBaseSectionCFGDlg(params __Usual[] args) : base(args)
        {
        }
    }

    public partial class rpDatePicker
    {
        /// <summary>The date picker: the calendar, OK and Cancel.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpDatePicker(params __Usual[] args) : base(args)
        {
            oDCCalendar = new cMonthCalendar(this, DateIds.RPDATEPICKER_CALENDAR);
            // NameSym gives the button a symbol. OK and Cancel use OkBtn and CancelBtn here, as
            // they do in the other dialogs of this document.
            oCCOKBtn = new cPushButton(this, DateIds.RPDATEPICKER_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, DateIds.RPDATEPICKER_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            // PostInit comes last, once every control field is set.
            PostInit(Parent, __Usual._NIL);
        }
    }

    public partial class rpDBDriverDlg
    {
        /// <summary>The driver dialog: the list of drivers, OK and Cancel.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpDBDriverDlg(params __Usual[] args) : base(args)
        {
            oDCRddListBox = new cListBox(this, DriverIds.RPDBDRIVERDLG_RDDLISTBOX);
            oCCOkBtn = new cPushButton(this, DriverIds.RPDBDRIVERDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, DriverIds.RPDBDRIVERDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            PostInit(Parent, __Usual._NIL);
        }
    }
}
