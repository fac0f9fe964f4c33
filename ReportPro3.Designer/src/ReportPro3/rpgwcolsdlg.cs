/*
 * Declares a tab page of rpGWDlg, derived from rpGWBaseTab, for columns. It has a hierarchical
 * list box of columns, an edit and a button for the X axis label, and a check box named for the
 * field list. A separate rpGWFieldListDlg is held in oFldDlg. The page overrides TabSelected and
 * TabExiting, Refresh, PostInit, OnContextMenu and OnDestroy. HideFieldList is the method
 * rpGWFieldListDlg calls when its system close is chosen.
 */
using static XSharp.RT.Functions;
using Classmate;
using ReportPro3_Rdd;
using XSharp;
using XSharp.Internal;
using Classmate_Function;

namespace ReportPro3
{
    public class rpGWColsDlg : rpGWBaseTab
    {
        protected cTextControl oDCDataPointText;
        protected rpHierarchicalListBox oDCColsListBox;
        protected cTextControl oDCLabelsText;
        protected cSingleLineEdit oDCXAxisLabelEdit;
        protected cPushButton oCCXAxisLabelBtn;
        protected cCheckBox oDCFieldListBtn;
        /// <summary>
        /// rpGWFieldListDlg casts its oParent back to rpGWColsDlg, so this dialog must be created
        /// with this page as its parent.
        /// </summary>
        protected rpGWFieldListDlg oFldDlg;
        protected rpGWColCfgItem oItem;
        public virtual void AddColumn(string cExp, string cTitle)
        {

        }
        public virtual __Array BuildHierarchy()
        {
            return null;
        }

        public virtual void HideFieldList()
        {
        }

        [ClipperCallingConvention(new string[] { "oMenuEvent" })]
        public virtual void Menu_Select(params __Usual[] x)
        {
            int _x = x != null ? x.Length : 0;
            __Usual oMenuEvent = _x >= 1 ? x[0] : __Usual._NIL;
        }
        public override int OnContextMenu(cEvent oEvent)
        {
            return 0;
        }
        public override int OnDestroy(cEvent oEvent)
        {
            return 0;
        }
        public override cWindow PostInit(cWindow oParent, __Usual uExtra)
        {
            return null;
        }
        public override void Refresh()
        {
        }
        public override void TabExiting()
        {
        }
        public override void TabSelected()
        {
        }
        public virtual void XAxisLabelBtn()
        {

        }
    }
}
