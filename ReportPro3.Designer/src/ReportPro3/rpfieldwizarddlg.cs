/*
 * Declares a field-picker dialog with a table combo box, a drag-and-drop field list, a browse
 * speed button and a close button, plus oOriginalSize holding a cDimension. Show is the method
 * with logic: it shows the window through the base, then calls PositionControls and Repaint, and
 * returns true whatever the base returned.
 */
using static XSharp.RT.Functions;
using Classmate;
using Classmate_Function;
using XSharp;
using ReportPro3_Rdd;
namespace ReportPro3
{
    public class rpFieldWizardDlg : rpDialog
    {
        protected cTextControl oDCTableText;
        protected cComboBox oDCTableList;
        protected cDragDropListBox oDCFieldList;
        protected cSpeedButton oCCBrowseBtn;
        protected cPushButton oCCCloseBtn;
        protected cDimension oOriginalSize;

        public virtual void BrowseBtn()
        {
        }
        public override void CloseBtn()
        {
        }
        public virtual void IniDataSetList(rpSection oSection)
        {
        }
        public virtual void IniFieldList(rpSection oSection)
        {
        }
        public virtual bool InitParams()
        {
            return false;
        }
        public override int OnControlItemDrag(cControlItemDragEvent oEvent)
        {
            return 0;
        }
        public override int OnGetMinMaxInfo(cEvent oEvent)
        {
            return 0;
        }
        public override int OnListBoxSelect(cControlEvent oEvent)
        {
            return 0;
        }
        public override int OnSize(cSizeEvent oEvent)
        {
            return 0;
        }
        public override int OnSysCommand(cEvent oEvent)
        {
            return 0;
        }
        public virtual void PositionControls()
        {
        }
        public virtual void Refresh()
        {
        }
        public override bool Show(int nShowState)
        {
            // PositionControls runs only after the base Show, and Repaint runs after that, so the
            // repaint reflects the new positions.
            base.Show(nShowState);
            PositionControls();
            Repaint();
            return true;
        }
    }
}
