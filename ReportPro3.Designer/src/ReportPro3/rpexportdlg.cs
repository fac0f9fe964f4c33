/*
 * Runs an export as a small progress dialog tied to an rpPrinter. PostInit takes the printer from
 * uExtra and fills the captions from it and the language strings. Show then starts a timer with
 * interval 100. On the first tick the timer is killed and the export is started through
 * _ExportStart, and the printer is terminated if that returns false. SetPageNo rewrites the page
 * label, and both the Abort button and the system close command call Terminate on the printer.
 */
using Classmate;
using XSharp;
using XSharp.Internal;
using ReportPro3_Rdd;
using static XSharp.RT.Functions;
using System.Runtime.CompilerServices;
using Classmate_Function;

namespace ReportPro3
{
    public partial class rpExportDlg : rpDialog
    {
        protected cTextControl oDCUserText;
        protected cTextControl oDCPageNo;
        protected cPushButton oCCAbortBtn;
        protected rpPrinter oPrinter;
        public virtual void AbortBtn()
        {
            oPrinter.Terminate();
        }
        public override int OnSysCommand(cEvent oEvent)
        {
            // The mask 0xFFF0 is there because Windows uses the low four bits of a system-command
            // code internally. Returning 1 skips the base handler, so the default close does not
            // run here.
            if ((oEvent.wParam & 0xFFF0) == SC_CLOSE)
            {
                oPrinter.Terminate();
                return 1;
            }
            else return base.OnSysCommand(oEvent);
        }

        public override int OnTimer(cEvent oEvent)
        {
            // Killing the timer first makes it fire once, so _ExportStart runs a single time after
            // the dialog is shown.
            KillTimer();
            if (!oPrinter._ExportStart())
            {
                oPrinter.Terminate();
            }
            return 0;
        }

        public override cWindow PostInit(cWindow oParent, __Usual uExtra)
        {
            // uExtra must hold an rpPrinter. AbortBtn, OnSysCommand and OnTimer all use oPrinter,
            // so PostInit has to run before any of them.
            oPrinter = (rpPrinter)__Usual.ToObject(uExtra);
            Caption = oPrinter.ExportCaption;
            oDCUserText.Caption = oPrinter.ExportMessage;
            oCCAbortBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4002);
            return this;
        }
        [ClipperCallingConvention(new string[] { "nPage" })]
        public virtual void SetPageNo(params __Usual[] x)
        {
            int _x = x != null ? x.Length : 0;
            __Usual nPage = _x >= 1 ? x[0] : __Usual._NIL;
            // For example, page 3 gives language string 4099 followed by Int2Str(3).
            oDCPageNo.Caption = ReportPro3_Rdd.Functions.rpLangString(4099) + Classmate_Function.Functions.Int2Str((int)nPage);
            // UpdateWindow repaints the label at once, so the new number shows without waiting for
            // a normal paint.
            oDCPageNo.UpdateWindow();
        }
        public override bool Show(int nShowState)
        {
            SetTimer(100);
            return base.Show(nShowState);
        }
    }
}
