/*
 * Declares a small rpDialog subclass with one title edit and OK and Cancel buttons. InitParams
 * takes the starting text, and Title is a read-only string set once to an empty string.
 */
using static XSharp.RT.Functions;
using XSharp;
using Classmate;

namespace ReportPro3
{
    public class rpGWColTitleDlg : rpDialog
    {
        protected cSingleLineEdit oDCTitleEdit;
        protected cPushButton oCCOKBtn;
        protected cPushButton oCCCancelBtn;
        public virtual string Title { get; } = "";

        public virtual bool InitParams(string cText)
        {
            return false;
        }
    }
}
