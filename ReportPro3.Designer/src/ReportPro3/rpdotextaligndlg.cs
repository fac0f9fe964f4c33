/*
 * Declares a small rpDialog subclass with four alignment radio buttons in a group box and OK and
 * Cancel buttons. InitParams takes the starting alignment as a uint, and the read-only uint
 * Alignment property starts at 0.
 */
using static XSharp.RT.Functions;
using ReportPro3_Rdd;
using XSharp;
using Classmate;

namespace ReportPro3
{
    public class rpDOTextAlignDlg : rpDialog
    {
        protected cGroupBox oDCGroupBox;
        protected cRadioButton oCCLeftAlignmentBtn;
        protected cRadioButton oCCCenterAlignmentBtn;
        protected cRadioButton oCCRightAlignmentBtn;
        protected cRadioButton oCCFullJustifyBtn;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        public virtual uint Alignment { get; } = 0;
        public virtual bool InitParams(uint nAlignment)
        {
            return false;
        }
    }
}
