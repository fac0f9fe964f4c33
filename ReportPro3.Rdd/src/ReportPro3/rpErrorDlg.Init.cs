/*
 * Builds the error dialog's controls from their resource ids and then hands over to PostInit; what
 * the dialog shows and does with them is set up elsewhere.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.ErrorDlgIds;

namespace ReportPro3
{
    public partial class rpErrorDlg
    {
        /// <summary>The error dialog: the warning icon, the message, the suppress box, Close (cancels) and Copy.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpErrorDlg(params __Usual[] args) : base(args)
        {
            oDCWarningIcon = new cIconControl(this, Ids.RPERRORDLG_WARNINGICON);
            oDCErrorMsgText = new cTextControl(this, Ids.RPERRORDLG_ERRORMSGTEXT, __Usual._NIL, __Usual._NIL, "ErrorMsgText");
            oDCSuppressMsgBtn = new cCheckBox(this, Ids.RPERRORDLG_SUPPRESSMSGBTN, __Usual._NIL, __Usual._NIL, "SuppressMsg");
            // The Close button carries the name symbol CancelBtn, not one that matches its
            // caption.
            oCCCloseBtn = new cPushButton(this, Ids.RPERRORDLG_CLOSEBTN, __Usual._NIL, __Usual._NIL, "Close") { NameSym = "CancelBtn" };
            oCCCopyBtn = new cPushButton(this, Ids.RPERRORDLG_COPYBTN, __Usual._NIL, __Usual._NIL, "Copy") { NameSym = "CopyBtn" };
            // PostInit comes last, so every control field is already set when it runs.
            PostInit(Parent, __Usual._NIL);
        }
    }
}
