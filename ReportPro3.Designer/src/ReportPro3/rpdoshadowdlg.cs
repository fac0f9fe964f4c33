/*
 * Declares the rpDialog subclass for the shadow of an rpRectangle. It holds an example control, a
 * fill-style list box, and eight speed buttons whose names give a direction: up-left, up,
 * up-right, right, down-right, down, down-left and left. Red, green and blue channels are each
 * built from a label, a horizontal slider and a masked edit, plus Sync Border, Apply All, OK and
 * Cancel push buttons. Each of these buttons has a matching public method with the same name minus
 * the prefix, such as MoveUpLeftBtn or SyncBorderBtn. Edited values leave through ShadowX,
 * ShadowY, ShadowColor and ShadowStyle.
 */
using XSharp;
using static XSharp.RT.Functions;
using ReportPro3_Rdd;
using Classmate;
namespace ReportPro3
{
    public class rpDOShadowDlg : rpDialog
    {
        protected rpDOExampleControl oDCDOExample;
        protected cListBox oDCFillStyleListBox;
        protected cSpeedButton oCCMoveUpLeftBtn;
        protected cSpeedButton oCCMoveUpBtn;
        protected cSpeedButton oCCMoveUpRightBtn;
        protected cSpeedButton oCCMoveRightBtn;
        protected cSpeedButton oCCMoveDownRightBtn;
        protected cSpeedButton oCCMoveDownBtn;
        protected cSpeedButton oCCMoveDownLeftBtn;
        protected cSpeedButton oCCMoveLeftBtn;
        protected cGroupBox oDCColorGroup;
        protected cTextControl oDCRedText;
        protected cHorizontalSlider oDCRedSlider;
        protected cMaskedEdit oDCRedEdit;
        protected cTextControl oDCGreenText;
        protected cHorizontalSlider oDCGreenSlider;
        protected cMaskedEdit oDCGreenEdit;
        protected cTextControl oDCBlueText;
        protected cHorizontalSlider oDCBlueSlider;
        protected cMaskedEdit oDCBlueEdit;
        protected cPushButton oCCSyncBorderBtn;
        protected cPushButton oCCApplyAllBtn;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        /// <summary>
        /// The offset is kept as two separate values, one per axis. Like the other __Usual fields,
        /// each holds NIL until assigned.
        /// </summary>
        public __Usual ShadowX;
        public __Usual ShadowY;
        public __Usual ShadowColor;
        public __Usual ShadowStyle;
        protected rpRectangle oObject;
        protected bool lActive;
        /// <summary>
        /// This read-only uint is set once to 0, so unless a subclass overrides it every read gives
        /// 0. rpDOLineStyleDlg declares the same property.
        /// </summary>
        public virtual uint CurrentColor { get; } = 0;

        public virtual void ApplyAllBtn()
        {
        }
        public virtual bool InitParams(rpRectangle oObject, bool lPoly)
        {
            return false;
        }
        public virtual void MoveDownBtn()
        {
        }
        public virtual void MoveDownLeftBtn()
        {
        }
        public virtual void MoveDownRightBtn()
        {
        }
        public virtual void MoveLeftBtn()
        {
        }
        public virtual void MoveRightBtn()
        {
        }
        public virtual void MoveUpBtn()
        {
        }
        public virtual void MoveUpLeftBtn()
        {
        }
        public virtual void MoveUpRightBtn()
        {
        }
        public override int OnEditChange(cControlEvent oEvent)
        {
            return 0;
        }
        public override int OnListBoxSelect(cControlEvent oEvent)
        {
            return 0;
        }
        public override int OnSliderChange(cSliderChangeEvent oEvent)
        {
            return 0;
        }
        public virtual void RepaintExample()
        {
        }
        public virtual void SyncBorderBtn()
        {
        }
    }
}
