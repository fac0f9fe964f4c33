/*
 * Declares two types. rpGWSectionCfgItem is a hierarchical list-box item, derived from rpHLB_Item,
 * that carries a parent and a child data-source item. rpGWXAxisDlg is a tab page, derived from
 * rpGWBaseTab, whose controls form a label-interval row, a title row and a header row, each with a
 * font button.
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
    /// The rpGWSectionCfgItem class.
    /// </summary>
    public class rpGWSectionCfgItem : rpHLB_Item
    {
        
        public rpBaseDataSourceItem oParent;
        
        public rpBaseDataSourceItem oChild;
        
        /// <summary>
        /// The attribute lists the positional parameter names in call order; the constructor
        /// receives them as one params array of __Usual values and passes an empty array to
        /// rpHLB_Item.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cText", "nBMRow", "lCanOpen", "lIsOpen", "oParent", "oChild" })]
        public rpGWSectionCfgItem([System.Runtime.CompilerServices.CompilerGenerated()] params XSharp.__Usual[] x) : 
                base(new XSharp.__Usual[0])
        {
            // y counts the supplied arguments, and a null array counts as none; each name below
            // takes x[i] only when at least i+1 arguments came in, otherwise NIL. Example: two
            // arguments set cText and nBMRow, and lCanOpen through oChild are NIL.
            int y = (x != null ? x.Length : 0);
            XSharp.__Usual cText = (y >= 1 ? x[0] : XSharp.__Usual._NIL);
            XSharp.__Usual nBMRow = (y >= 2 ? x[1] : XSharp.__Usual._NIL);
            XSharp.__Usual lCanOpen = (y >= 3 ? x[2] : XSharp.__Usual._NIL);
            XSharp.__Usual lIsOpen = (y >= 4 ? x[3] : XSharp.__Usual._NIL);
            XSharp.__Usual oParent = (y >= 5 ? x[4] : XSharp.__Usual._NIL);
            XSharp.__Usual oChild = (y >= 6 ? x[5] : XSharp.__Usual._NIL);
        }
    }
    /// <summary>
    /// The rpGWXAxisDlg class.
    /// </summary>
    public class rpGWXAxisDlg : rpGWBaseTab
    {
        
        /// <summary>
        /// Text label, edit and vertical spinner for the label interval, with a font button after
        /// them; oDCSep1 separates this row from the title and header rows.
        /// </summary>
        protected Classmate.cTextControl oDCLabelEveryText;
        
        protected Classmate.cSingleLineEdit oDCLabelEveryEdit;
        
        protected Classmate.cVerticalSpinner oDCLabelEverySpinner;
        
        protected Classmate.cPushButton oCCLabelFontBtn;
        
        protected Classmate.cGroupBox oDCSep1;
        
        protected Classmate.cTextControl oDCTitleText;
        
        protected Classmate.cSingleLineEdit oDCTitleEdit;
        
        protected Classmate.cPushButton oCCTitleFontBtn;
        
        protected Classmate.cTextControl oDCHeaderText;
        
        protected Classmate.cSingleLineEdit oDCHeaderEdit;
        
        protected Classmate.cPushButton oCCHeaderFontBtn;
        
        public virtual void HeaderFontBtn()
        {
        }
        
        public virtual void LabelFontBtn()
        {
        }
        
        public override int OnEditChange(Classmate.cControlEvent oEvent)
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
        
        public virtual void TitleFontBtn()
        {
        }
    }
}
