/*
 * Wizard tab that sets the report's sort order. Fields from oDCFieldList, next to the oDCTableList
 * combo, go into oDCOrderList through the add and remove buttons or by drag and drop. A direction
 * combo and a unique check box complete the choice. The tab overrides the shared rpwBaseTab hooks
 * and the click, selection and drag-and-drop events.
 */
using Classmate;
using XSharp;
using ReportPro3_Rdd;
using Classmate_Function;
using Classmate_Gui;
using VOWin32APILibrary;
using Classmate_Util;
using ReportPro3;
using System.Runtime.CompilerServices;
using ReportPro3_Compression;
namespace ReportPro3
{
	public class rpwSortingTab : rpwBaseTab
	{
		protected cTextControl oDCFieldText;

		protected cDragDropListBox oDCFieldList;

		protected cSpeedButton oCCAddBtn;

		protected cSpeedButton oCCRemoveBtn;

		protected cTextControl oDCOrderText;

		protected cDragDropListBox oDCOrderList;

		protected cComboBox oDCTableList;

		/// <summary>
		/// Sort direction and the unique option are separate controls, not entries in oDCOrderList.
		/// </summary>
		protected cComboBox oDCDirectionList;

		protected cCheckBox oDCUnique;
		public virtual void AddBtn()
		{
		}

		// Add a field to the order list
		public virtual void AddField(rpRDDField oFld)
		{
		}
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}

		// Handle control states.  Called from both 'nState' and a virtual method.
		// Must be overridden to do specific stuff in subclasses
		public override void EnableControls()
		{
		}
		/// <summary>
		/// Looks a field up by its name string rather than by rpRDDField reference, so two field
		/// objects with the same name count as the same entry.
		/// </summary>
		public virtual bool IsAlreadyAdded(string cFldName)
		{
			return default(bool);
		}
		public override int OnControlClick(cControlClickEvent oEvent)
		{
			return default(int);
		}
		public override int OnControlItemDrag(cControlItemDragEvent oEvent)
		{
			return default(int);
		}
		public override void OnDataSourceChanged(rpDataSource oDataSource)
		{
		}
		/// <summary>
		/// Drop-target overrides for the order list, paired with OnControlItemDrag above as the
		/// drag source.
		/// </summary>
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
