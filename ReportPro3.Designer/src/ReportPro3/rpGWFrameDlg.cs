/*
 * Declares a tab page, derived from rpGWBaseTab, whose protected fields hold its dialog controls.
 * There are three groups, each opened by a group box and made of two check boxes and one push
 * button. A text label, a single-line edit and a vertical spinner follow the groups. The three
 * ...ColorBtn methods, one named after each group's push button, are virtual, so a subclass can
 * supply each button's action.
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
    /// The rpGWFrameDlg class.
    /// </summary>
    public class rpGWFrameDlg : rpGWBaseTab
    {
        
        /// <summary>
        /// Opens the Left group, which oDCLeft3DBtn, oDCLeftGridBtn and oCCLeftColorBtn follow;
        /// oDCSep2 and oDCSep3 open the Back and Floor groups, which have the same three kinds of
        /// control.
        /// </summary>
        protected Classmate.cGroupBox oDCSep1;
        
        protected Classmate.cCheckBox oDCLeft3DBtn;
        
        protected Classmate.cCheckBox oDCLeftGridBtn;
        
        protected Classmate.cPushButton oCCLeftColorBtn;
        
        protected Classmate.cGroupBox oDCSep2;
        
        protected Classmate.cCheckBox oDCBack3DBtn;
        
        protected Classmate.cCheckBox oDCBackGridBtn;
        
        protected Classmate.cPushButton oCCBackColorBtn;
        
        protected Classmate.cGroupBox oDCSep3;
        
        protected Classmate.cCheckBox oDCFloor3DBtn;
        
        protected Classmate.cCheckBox oDCFloorGridBtn;
        
        protected Classmate.cPushButton oCCFloorColorBtn;
        
        /// <summary>
        /// Label, edit and spinner for the rotation value; this is the page's only spinner, so
        /// OnSpinnerChange events here come from it.
        /// </summary>
        protected Classmate.cTextControl oDCRotationText;
        
        protected Classmate.cSingleLineEdit oDCRotationEdit;
        
        protected Classmate.cVerticalSpinner oDCRotationSpinner;
        
        public virtual void BackColorBtn()
        {
        }
        
        public virtual void FloorColorBtn()
        {
        }
        
        public virtual void LeftColorBtn()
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
        
        public override int OnSpinnerChange(Classmate.cSpinnerChangeEvent oEvent)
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
