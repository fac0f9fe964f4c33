/*
 * Declares an rpDialog subclass holding the controls of a style dialog for an rpField: an example
 * control, an expression edit with a speed button, a picture edit, four radio buttons in a group
 * box, three check boxes and three push buttons. The public __Usual fields Expression, RTFStream,
 * Alignment, Picture, VerticalShrink and PrintDuplicates carry the edited values. ExpBlk is the
 * member with logic: it hands the Expression text to oSection.ExpBlk and returns what that gives.
 * So oSection must be set before ExpBlk is read while Expression holds a value.
 */
using XSharp;
using static XSharp.RT.Functions;
using Classmate;
using ReportPro3_Rdd;

namespace ReportPro3
{
    public class rpDOFieldStyleDlg : rpDialog
    {
        protected rpDOExampleControl oDCDOExample;
        protected cTextControl oDCExpressionText;
        protected cSingleLineEdit oDCExpressionEdit;
        protected cSpeedButton oCCExpressionBtn;
        protected cTextControl oDCPictureText;
        protected cSingleLineEdit oDCPictureEdit;
        protected cGroupBox oDCRadioBox;
        protected cRadioButton oCCLeftAlignmentBtn;
        protected cRadioButton oCCCenterAlignmentBtn;
        protected cRadioButton oCCRightAlignmentBtn;
        protected cRadioButton oCCFullJustifyBtn;
        protected cCheckBox oDCPrintDuplicatesBtn;
        protected cCheckBox oDCVerticalShrinkBtn;
        protected cCheckBox oDCRTFStreamBtn;
        protected cPushButton oCCApplyAllBtn;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        protected rpField oObject;
        protected rpBaseSection oSection;
        protected bool lActive;
        public virtual __Usual ExpBlk
        {
            get
            {
                // A NIL Expression returns NIL before oSection is touched, so reading ExpBlk with
                // no expression set does not need a section.
                if (IsNil(Expression))
                {
                    return __Usual._NIL;
                }
                else return oSection.@ExpBlk(null, 0, null, 0, (string)Expression);
            }
        }
        /// <summary>
        /// Left unassigned, each of these __Usual fields holds NIL. ExpBlk casts Expression to
        /// string before passing it on.
        /// </summary>
        public __Usual Expression;
        public __Usual RTFStream;
        public __Usual Alignment;
        public __Usual Picture;
        public __Usual VerticalShrink;
        public __Usual PrintDuplicates;
        public virtual void ApplyAllBtn()
        {
        }
        public virtual void EnableForRTF()
        {
        }
        public virtual void ExpressionBtn()
        {
        }
        public virtual bool InitParams(rpRectangle oObject, rpBaseSection oSection, bool lPoly)
        {
            return false;
        }
        public override int OnControlClick(cControlClickEvent oEvent)
        {
            return 0;
        }
        public override int OnEditChange(cControlEvent oEvent)
        {
            return 0;
        }
        public virtual void RepaintExample()
        {
        }
    }
}
