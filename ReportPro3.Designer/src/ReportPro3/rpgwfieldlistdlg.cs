/*
 * Declares the field-list dialog paired with rpGWColsDlg: a drag-and-drop field list, a title edit
 * and an add button. PostInit sets the captions from language strings and returns the window. Its
 * system-close handling does not close the dialog itself; it asks the parent rpGWColsDlg to hide
 * the field list.
 */
using static XSharp.RT.Functions;
using XSharp;
using ReportPro3_Rdd;
using Classmate;
namespace ReportPro3
{
    public class rpGWFieldListDlg : rpDialog
    {
        protected cDragDropListBox oDCFldsListBox;
        protected cTextControl oDCTitleText;
        protected cSingleLineEdit oDCTitleEdit;
        protected cPushButton oCCAddBtn;
        public virtual void AddBtn()
        {
        }
        public virtual void InitFieldList(rpBaseSection oSection)
        {
        }
        public override int OnControlClick(cControlClickEvent oEvent)
        {
            return 0;
        }
        public override int OnListBoxSelect(cControlEvent oEvent)
        {
            return 0;
        }
        public override int OnSize(cSizeEvent oEvent)
        {
            return 0;
        }
        public override int OnSysCommand(cEvent oEvent)
        {
            uint uEventID = oEvent.wParam;
            // The mask 0xFFF0 is there because Windows uses the low four bits of a system-command
            // code internally. Only SC_CLOSE is intercepted, and every other command goes to the
            // base.
            if ((uEventID & 0xFFF0) == SC_CLOSE)
            {
                // The cast requires oParent to be an rpGWColsDlg. Any other parent makes the cast
                // throw when the close command arrives.
                rpGWColsDlg oWin = (rpGWColsDlg)(object)oParent;
                oWin.HideFieldList();
                // Returning 1 skips the base handler, so the default close does not run and hiding
                // is left to the parent.
                return 1;
            }
            else return base.OnSysCommand(oEvent);
        }
        public override cWindow PostInit(cWindow oParent, __Usual uExtra)
        {
            cHelpTopic = "";
            Caption = Functions.rpLangString(4949);
            oDCTitleText.Caption = Functions.rpLangString(4948);
            oCCAddBtn.Caption = Functions.rpLangString(4532);
            return this;
        }
    }
}
