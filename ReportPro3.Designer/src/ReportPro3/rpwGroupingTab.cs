/*
 * Wizard tab that builds the report's grouping list. Fields shown in oDCFieldList, next to the
 * oDCTableList combo, go into oDCGroupList through the add and remove buttons or by drag and drop.
 * Define and edit buttons work on the groups. The tab overrides the shared rpwBaseTab hooks as
 * well as the click, selection and drag-and-drop events.
 */
using Classmate;
using XSharp;
using ReportPro3_Rdd;
using Classmate_Function;
namespace ReportPro3
{
	public class rpwGroupingTab : rpwBaseTab
	{
		protected cTextControl oDCFieldText;

		protected cDragDropListBox oDCFieldList;

		protected cComboBox oDCTableList;

		protected cSpeedButton oCCAddBtn;

		protected cSpeedButton oCCRemoveBtn;

		protected cTextControl oDCGroupText;

		protected cDragDropListBox oDCGroupList;

		// Define a group
		protected cSpeedButton oCCDefineBtn;

		protected cSpeedButton oCCEditBtn;
		public virtual __Array _GetGroups()
		{
			return default(__Array);
		}
		public virtual void AddBtn()
		{
		}

		// Add a field to the group list
		public virtual void AddField(rpRDDField oFld)
		{
		}
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}
		public virtual void DefineBtn()
		{
		}
		public virtual void EditBtn()
		{
		}

		// Handle control states.  Called from both 'nState' and a virtual method.
		// Must be overridden to do specific stuff in subclasses
		public override void EnableControls()
		{
		}
		public override int OnControlClick(cControlClickEvent oEvent)
		{
			return default(int);
		}
		/// <summary>
		/// These four overrides make the tab both a drag source (OnControlItemDrag) and a drop
		/// target (DragOver, DragLeave, Drop) for its list boxes.
		/// </summary>
		public override int OnControlItemDrag(cControlItemDragEvent oEvent)
		{
			return default(int);
		}
		public override void OnDataSourceChanged(rpDataSource oDataSource)
		{
		}
		public override int OnIDropTarget_DragLeave()
		{
			return default(int);
		}
		public override int OnIDropTarget_DragOver(cDropTargetEvent oEvent)
		{
			return default(int);
		}
		public override int OnIDropTarget_Drop(cDropTargetEvent oEvent)
		{
			return default(int);
		}
		public override int OnListBoxSelect(cControlEvent oEvent)
		{
			return default(int);
		}
		public override void OnTabSelected()
		{
		}
		public override cWindow PostInit(cWindow oParent, __Usual uExtra)
		{
			return default(cWindow);
		}
		public virtual void RemoveBtn()
		{
		}
	}
}
