/*
 * Declares a tab page, derived from rpGWBaseTab, whose protected fields hold a visibility check
 * box and five position radio buttons grouped under a separator. Three push buttons sit under a
 * second separator. Each push button has a matching virtual method (BkGndColorBtn, BorderColorBtn,
 * LegendFontBtn) that a subclass can override.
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
    /// The rpGWLegendDlg class.
    /// </summary>
    public class rpGWLegendDlg : rpGWBaseTab
    {
        
        protected Classmate.cCheckBox oDCVisibleBtn;
        
        protected Classmate.cGroupBox oDCSep1;
        
        /// <summary>
        /// Five position radio buttons named Top, Left, Best, Right and Bottom, placed between
        /// oDCSep1 and oDCSep2 in declaration order.
        /// </summary>
        protected Classmate.cRadioButton oCCTopBtn;
        
        protected Classmate.cRadioButton oCCLeftBtn;
        
        protected Classmate.cRadioButton oCCBestBtn;
        
        protected Classmate.cRadioButton oCCRightBtn;
        
        protected Classmate.cRadioButton oCCBottomBtn;
        
        protected Classmate.cGroupBox oDCSep2;
        
        protected Classmate.cPushButton oCCBorderColorBtn;
        
        protected Classmate.cPushButton oCCBkGndColorBtn;
        
        protected Classmate.cPushButton oCCLegendFontBtn;
        
        public virtual void BkGndColorBtn()
        {
        }
        
        public virtual void BorderColorBtn()
        {
        }
        
        public virtual void LegendFontBtn()
        {
        }
        
        public override int OnControlClick(Classmate.cControlClickEvent oEvent)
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
    }
}
