/*
 * Declares a tab page, derived from rpGWBaseTab, whose protected fields hold six radio buttons, a
 * group box and three check boxes. It also has a push button with its own text label, and a title
 * row made of a text label, a single-line edit and a font push button. OnEditChange is overridden
 * here along with the click, paint, init and tab-selection handlers. BkGndColorBtn and
 * TitleFontBtn are the virtual actions behind the two push buttons.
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
    /// The rpGWGraphStyleDlg class.
    /// </summary>
    public class rpGWGraphStyleDlg : rpGWBaseTab
    {
        
        /// <summary>
        /// Six radio buttons, one per chart style named in each field; oDCSep1 below separates them
        /// from the 3D, filled and rotate check boxes.
        /// </summary>
        protected Classmate.cRadioButton oCCBarBtn;
        
        protected Classmate.cRadioButton oCCLineBtn;
        
        protected Classmate.cRadioButton oCCPieBtn;
        
        protected Classmate.cRadioButton oCCHBarBtn;
        
        protected Classmate.cRadioButton oCCStackedBtn;
        
        protected Classmate.cRadioButton oCCStackedPctBtn;
        
        protected Classmate.cGroupBox oDCSep1;
        
        protected Classmate.cCheckBox oDCThreeDBtn;
        
        protected Classmate.cCheckBox oDCFilledBtn;
        
        protected Classmate.cCheckBox oDCRotateBtn;
        
        protected Classmate.cPushButton oCCBkGndColorBtn;
        
        protected Classmate.cTextControl oDCBKGndColorText;
        
        protected Classmate.cTextControl oDCTitleText;
        
        protected Classmate.cSingleLineEdit oDCTitleEdit;
        
        protected Classmate.cPushButton oCCTitleFontBtn;
        
        public virtual void BkGndColorBtn()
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
