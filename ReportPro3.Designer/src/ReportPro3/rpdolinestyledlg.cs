/*
 * Declares the rpDialog subclass for an rpLine's style. It holds an example control, a line list
 * box, and red, green and blue channels, each built from a text label, a horizontal slider and a
 * masked edit, plus Apply All, OK and Cancel buttons. Values leave through the public __Usual
 * fields LineThickness, LineStyle and LineColor. CurrentColor gives a colour as a uint.
 */
using static XSharp.RT.Functions;
using Classmate;
using ReportPro3_Rdd;
using XSharp;

namespace ReportPro3
{
    public class rpDOLineStyleDlg : rpDialog
    {
        protected rpDOExampleControl oDCDOExample;
        protected rpDOLineListBox oDCLinesListBox;
        protected cGroupBox oDCColorGroupBox;
        protected cTextControl oDCRedText;
        protected cHorizontalSlider oDCRedSlider;
        protected cMaskedEdit oDCRedEdit;
        protected cTextControl oDCGreenText;
        protected cHorizontalSlider oDCGreenSlider;
        protected cMaskedEdit oDCGreenEdit;
        protected cTextControl oDCBlueText;
        protected cHorizontalSlider oDCBlueSlider;
        protected cMaskedEdit oDCBlueEdit;
        protected cPushButton oCCApplyAllBtn;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        public __Usual LineThickness;
        public __Usual LineStyle;
        public __Usual LineColor;
        protected rpLine oObject;
        protected bool lActive;
        /// <summary>
        /// This read-only auto-property is set once to 0, so unless a subclass overrides it every
        /// read returns 0.
        /// </summary>
        public virtual uint CurrentColor { get; } = 0;

        public virtual void ApplyAllBtn()
        {
        }
        public virtual bool InitParams(rpLine oObject, bool lPoly)
        {
            return false;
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
    }
}
