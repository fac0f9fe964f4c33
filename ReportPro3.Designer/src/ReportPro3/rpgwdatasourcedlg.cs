/*
 * Declares the tab page of rpGWDlg for the data source, derived from rpGWBaseTab. The radio
 * buttons oCCSectionDSBtn and oCCDefineDSBtn switch the mode, and a hierarchical list box shows
 * the source items. AddChild and DeleteChild are overridden; each takes a parent
 * rpBaseDataSourceItem, a position and an attribute flag. AddKids, BuildHierarchy and FindObject
 * work on __Array trees of items. Menu options are kept in aMenuOptions, an rpGWSectionCfgItem in
 * oItem, and OnContextMenu and Menu_Select handle the menu.
 */
using static XSharp.RT.Functions;
using ReportPro3_Rdd;
using XSharp;
using XSharp.Internal;
using Classmate;
using Classmate_Function;
namespace ReportPro3
{
    public class rpGWDatasourceDlg : rpGWBaseTab
    {
        protected cTextControl oDCDatasourceText;
        protected cRadioButton oCCSectionDSBtn;
        protected cRadioButton oCCDefineDSBtn;
        protected rpHierarchicalListBox oDCDSListBox;
        protected rpGWSectionCfgItem oItem;
        protected __Array aMenuOptions;
        public override bool AddChild(rpBaseDataSourceItem oParent, rpBaseDataSourceItem oChild, int nPosition, bool lAttribute)
        {
            return false;
        }
        public virtual void AddKids(__Array aTarget, rpBaseDataSourceItem oParent, __Array aKids)
        {
        }
        public virtual __Array BuildHierarchy()
        {
            return null;
        }
        public override bool DeleteChild(rpBaseDataSourceItem oParent, int nPosition, bool lAttribute)
        {
            return false;
        }
        /// <summary>
        /// lAttribute is passed by ref, so one call gives the caller both the found item and a
        /// flag.
        /// </summary>
        public virtual rpGWSectionCfgItem FindObject(__Array aArray, rpBaseDataSourceItem oObject, ref bool lAttribute)
        {
            return null;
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
        public override int OnControlClick(cControlClickEvent oEvent)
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
    }
}
