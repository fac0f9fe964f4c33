/*
 * Declares the rpDialog subclass for setting up groups on an rpSection. It has a drag-and-drop
 * field list with a table combo box, a drag-and-drop group list, speed buttons named Add, Remove,
 * Define and Edit, and OK and Cancel. It keeps the section in oSection and two arrays, aFlds and
 * aGroups, and exposes the Groups property and _GetGroups, both typed __Array. Besides list
 * clicks, selection and item drags, it overrides OnIDropTarget_DragOver, OnIDropTarget_DragLeave
 * and OnIDropTarget_Drop, so drops onto this window reach the class. AddField takes a single
 * rpRDDField.
 */
using static XSharp.RT.Functions;
using Classmate;
using ReportPro3_Rdd;
using XSharp;

namespace ReportPro3
{
	public class rpGroupDlg : rpDialog
	{
        protected cTextControl oDCFieldText;
        protected cDragDropListBox oDCFieldListBox;
        protected cComboBox oDCTables;
        protected cSpeedButton oCCAddBtn;
        protected cSpeedButton oCCRemoveBtn;
        protected cTextControl oDCGroupText;
        protected cDragDropListBox oDCGroupListBox;
        protected cSpeedButton oCCDefineBtn;
        protected cSpeedButton oCCEditBtn;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        protected rpSection oSection;
        protected __Array aFlds;
        protected __Array aGroups;
        /// <summary>
        /// This property is read-only and set once to null, so without an override a read gives
        /// null, not an empty array.
        /// </summary>
        public virtual __Array Groups { get; } = null;
        public virtual __Array _GetGroups()
        {
            return null;
        }
        public virtual void AddBtn()
        {
        }
        public virtual void AddField(rpRDDField oFld)
        {
        }
        public virtual void DefineBtn()
        {
        }
        public virtual void EditBtn()
        {
        }
        public virtual void EnableControls()
        {
        }
        public virtual bool InitParams(rpSection oSection)
        {
            return false;
        }
        public virtual void LoadFieldList()
        {
        }
        public override int OnControlClick(cControlClickEvent oEvent)
        {
            return 0;
        }
        public override int OnControlItemDrag(cControlItemDragEvent oEvent)
        {
            return 0;
        }
        public override int OnIDropTarget_DragLeave()
        {
            return 0;
        }
        public override int OnIDropTarget_DragOver(cDropTargetEvent oEvent)
        {
            return 0;
        }
        public override int OnIDropTarget_Drop(cDropTargetEvent oEvent)
        {
            return 0;
        }
        public override int OnListBoxSelect(cControlEvent oEvent)
        {
            return 0;
        }

        public virtual void RemoveBtn()
        {
        }
    }
}
