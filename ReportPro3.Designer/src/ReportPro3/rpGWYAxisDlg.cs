/*
 * Declares a tab page, derived from rpGWBaseTab, whose protected fields hold an auto-scale check
 * box and three groups of controls, each headed by a separator. The first group has min, max and
 * base edits with a format combo box and a label font button. The second has major and minor step
 * edits with a colour button for each. The third has title and header edits, each paired with a
 * font button, and an auto-step check box is declared last. OnListBoxSelect is overridden
 * alongside the click, edit-change and paint handlers, and each push button has a matching virtual
 * method a subclass can override.
 */
using System.Runtime.CompilerServices;
using XSharp;
using VO = XSharp.VO;
using Xs = XSharp;
namespace ReportPro3
{
    using global::Classmate;
    using global::ReportPro3_Rdd;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    
    /// <summary>
    /// The rpGWYAxisDlg class.
    /// </summary>
    public class rpGWYAxisDlg : rpGWBaseTab
    {
        
        protected Classmate.cCheckBox oDCAutoScaleBtn;
        
        protected Classmate.cGroupBox oDCSep1;
        
        /// <summary>
        /// Each text control labels the control declared right after it: the min, max and base
        /// edits, then the format combo box.
        /// </summary>
        protected Classmate.cTextControl oDCMinText;
        
        protected Classmate.cSingleLineEdit oDCMinValueEdit;
        
        protected Classmate.cTextControl oDCMaxText;
        
        protected Classmate.cSingleLineEdit oDCMaxValueEdit;
        
        protected Classmate.cTextControl oDCBaseText;
        
        protected Classmate.cSingleLineEdit oDCBaseEdit;
        
        protected Classmate.cTextControl oDCFormatText;
        
        protected Classmate.cComboBox oDCFormatComboBox;
        
        protected Classmate.cPushButton oCCLabelFontBtn;
        
        protected Classmate.cGroupBox oDCSep2;
        
        /// <summary>
        /// Major and minor step edits; oCCMajorColorBtn and oCCMinorColorBtn after them pair with
        /// the MajorColorBtn and MinorColorBtn methods.
        /// </summary>
        protected Classmate.cTextControl oDCMajorStepText;
        
        protected Classmate.cSingleLineEdit oDCMajorStepEdit;
        
        protected Classmate.cTextControl oDCMinorStepText;
        
        protected Classmate.cSingleLineEdit oDCMinorStepEdit;
        
        protected Classmate.cPushButton oCCMajorColorBtn;
        
        protected Classmate.cPushButton oCCMinorColorBtn;
        
        protected Classmate.cGroupBox oDCSep3;
        
        protected Classmate.cTextControl oDCTitleText;
        
        protected Classmate.cSingleLineEdit oDCTitleEdit;
        
        protected Classmate.cPushButton oCCTitleFontBtn;
        
        protected Classmate.cTextControl oDCHeaderText;
        
        protected Classmate.cSingleLineEdit oDCHeaderEdit;
        
        protected Classmate.cPushButton oCCHeaderFontBtn;
        
        protected Classmate.cCheckBox oDCAutoStepBtn;
        
        public virtual void HeaderFontBtn()
        {
        }
        
        public virtual void LabelFontBtn()
        {
        }
        
        public virtual void MajorColorBtn()
        {
        }
        
        public virtual void MinorColorBtn()
        {
        }
        
        public override int OnControlClick(Classmate.cControlClickEvent oEvent)
        {
            return 0;
        }
        
        public override int OnEditChange(Classmate.cControlEvent oEvent)
        {
            return 0;
        }
        
        public override int OnListBoxSelect(Classmate.cControlEvent oEvent)
        {
            return 0;
        }
        
        public override int OnPaint(Classmate.cEvent oEvent)
        {
            return 0;
        }
        
        public override Classmate.cWindow PostInit(Classmate.cWindow oParent, XSharp.__Usual uExtra)
        {
            return null;
        }
        
        public override void TabSelected()
        {
        }
        
        public virtual void TitleFontBtn()
        {
        }
    }
}
