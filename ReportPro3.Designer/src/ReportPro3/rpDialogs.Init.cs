/*
 * Constructors for five dialogs. Three of them build each control from the dialog's resource id in
 * its Ids class; the other two only hand the Clipper-style arguments to their base. Every control
 * gets this dialog as owner, NIL origin and size, and an empty starting text, except the combo
 * box, which takes only the owner and the id. Only rpExportDlg runs more code after its controls
 * exist.
 */
using XSharp;
using Classmate;
using ReportPro3_Designer;

namespace ReportPro3
{
    public partial class rpExportDlg
    {
        /// <summary>The export's progress: rpExportDlg(oOwner, oPrinter); the message, the page and Abort.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oPrinter" })]
        public rpExportDlg(params __Usual[] args) : base(args)
        {
            // The message line and the page number below it both start blank.
            oDCUserText = new cTextControl(this, ExportDlgIds.RPEXPORTDLG_USERTEXT, __Usual._NIL, __Usual._NIL, "");
            oDCPageNo = new cTextControl(this, ExportDlgIds.RPEXPORTDLG_PAGENO, __Usual._NIL, __Usual._NIL, "");
            oCCAbortBtn = new cPushButton(this, ExportDlgIds.RPEXPORTDLG_ABORTBTN, __Usual._NIL, __Usual._NIL, "") { NameSym = "AbortBtn" };
            // PostInit runs only after the three controls exist. It gets the owner window and the
            // second argument (oPrinter), or NIL when the caller passed fewer than two arguments.
            PostInit(Parent, args != null && args.Length > 1 ? args[1] : __Usual._NIL);
        }
    }

    public partial class rpExportTypeDlg
    {
        /// <summary>The export format: the message, the formats' list, Advanced, OK and Cancel.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "uExtra" })]
        public rpExportTypeDlg(params __Usual[] args) : base(args)
        {
            // The uExtra argument is never read here; it reaches only the base constructor.
            oDCMessage = new cTextControl(this, ExportTypeDlgIds.RPEXPORTTYPEDLG_MESSAGE, __Usual._NIL, __Usual._NIL, "");
            // The formats list is built from its id alone, with no position, size or text, unlike
            // the controls around it.
            oDCExportType = new cComboBox(this, ExportTypeDlgIds.RPEXPORTTYPEDLG_EXPORTTYPE);
            oCCAdvancedBtn = new cPushButton(this, ExportTypeDlgIds.RPEXPORTTYPEDLG_ADVANCEDBTN, __Usual._NIL, __Usual._NIL, "") { NameSym = "AdvancedBtn" };
            oCCOkBtn = new cPushButton(this, ExportTypeDlgIds.RPEXPORTTYPEDLG_OKBTN, __Usual._NIL, __Usual._NIL, "") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, ExportTypeDlgIds.RPEXPORTTYPEDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "") { NameSym = "CancelBtn" };
        }
    }

    public partial class rpReportLogDlg
    {
        /// <summary>The report's password: its text, the edit, OK and Cancel.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpReportLogDlg(params __Usual[] args) : base(args)
        {
            oDCPasswordText = new cTextControl(this, ReportLogDlgIds.RPREPORTLOGDLG_PASSWORDTEXT, __Usual._NIL, __Usual._NIL, "");
            // The password edit starts empty, so no earlier entry is shown.
            oDCPassword = new cSingleLineEdit(this, ReportLogDlgIds.RPREPORTLOGDLG_PASSWORD, __Usual._NIL, __Usual._NIL, "");
            oCCOkBtn = new cPushButton(this, ReportLogDlgIds.RPREPORTLOGDLG_OKBTN, __Usual._NIL, __Usual._NIL, "") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, ReportLogDlgIds.RPREPORTLOGDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "") { NameSym = "CancelBtn" };
        }
    }

    public partial class rpPrintGoPageDlg
    {
        /// <summary>rpPrintGoPageDlg(oOwner): Classmate's dialog with the library's captions.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpPrintGoPageDlg(params __Usual[] args) : base(args) { }
    }

    public partial class rpPrintMsgDlg
    {
        /// <summary>rpPrintMsgDlg(oOwner, oPrinter): Classmate's print progress with the library's captions.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "oPrinter" })]
        public rpPrintMsgDlg(params __Usual[] args) : base(args) { }
    }
}
