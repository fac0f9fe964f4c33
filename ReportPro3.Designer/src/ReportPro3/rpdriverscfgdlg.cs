/*
 * Declares the rpDialog subclass for a driver entry: three labelled single-line edits with OK and
 * Cancel buttons. They are mirrored by the read-only string properties Description, Driver and
 * ClassName, each set once to an empty string. InitParams takes the driver as a string, and typing
 * in the edits reaches OnEditChange.
 */
using static XSharp.RT.Functions;
using XSharp;
using Classmate;
using ReportPro3_Rdd;

namespace ReportPro3
{
    public class rpDriversCfgDlg : rpDialog
    {
        protected cTextControl oDCDescriptionText;
        protected cSingleLineEdit oDCDescription;
        protected cTextControl oDCDriverText;
        protected cSingleLineEdit oDCDriver;
        protected cTextControl oDCClassNameText;
        protected cSingleLineEdit oDCClassName;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        public virtual string ClassName { get; } = "";
        public virtual string Description { get; } = "";
        public virtual string Driver { get; } = "";

        public virtual bool InitParams(string cDriver)
        {
            return false;
        }
        public override int OnEditChange(cControlEvent oEvent)
        {
            return 0;
        }
    }
}
