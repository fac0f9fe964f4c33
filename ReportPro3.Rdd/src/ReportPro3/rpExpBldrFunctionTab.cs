/*
 * Lists function names on the expression builder's function tab and puts a chosen name into the
 * expression editor, either on double-click or through an OLE drag. InitParams fills the list box
 * directly from the given array and selects the first item. The drag handler builds the same drag
 * structure and data object as the other expression builder tabs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XSharp;
using Classmate;

namespace ReportPro3
{
	public partial class rpExpBldrFunctionTab : rpExpBldrBaseTab
	{
		protected cDragDropListBox oDCFunctionListBox;


		public virtual void InitParams(__Array aFunctions)
		{
			// FillUsing takes the array as given, so its order becomes the list order.
			oDCFunctionListBox.FillUsing(aFunctions);
			oDCFunctionListBox.CurrentItemNo = 0;
		}


		/// <exclude />
		public override int OnControlClick(cControlClickEvent oEvent)
		{
			if (oEvent.IsDoubleClick && (object)oEvent.Control == (object)oDCFunctionListBox)
			{
				// The name is inserted exactly as listed and replaces the editor's selected text.
				oExpBldr.ExpEdit.SelectedText = oDCFunctionListBox.CurrentItem;
			}
			return base.OnControlClick(oEvent);
		}


		/// <exclude />
		public override unsafe int OnControlItemDrag(cControlItemDragEvent oEvent)
		{
			// Native strings from String2Psz are gathered here and freed in finally, also on the
			// early returns.
			List<IntPtr> aPsz = new List<IntPtr>();
			try
			{
				cDragDropListBox oDD;
				int nItem;
				cBoundingBox oBB;
				cPoint oOrigin, oP;
				cCBDataObject oDataObject;
				string cClassName;
				string cText;
				STDDragStructure sDragData;
				void* pDataObject;

				oDD = (cDragDropListBox)oEvent.Control;
				if ((object)oDD != (object)oDCFunctionListBox)
				{
					return 0;
				}
				// Fill the DragDrop structure
				nItem = (int)oEvent.Item;
				oBB = oDD.GetItemBoundingBox(nItem);
				oOrigin = oBB.Origin;
				cText = oDD.GetItemText(nItem);
				oP = oEvent.Position;

				cClassName = XSharp.RT.Functions.ClassName(oExpBldr);
				Classmate_Gui.Functions.FillSTDDragStructure(&sDragData, VOWin32APILibrary.Functions.GetModuleHandle(new __Psz(IntPtr.Zero)), (int)new __Psz(XSharp.Internal.CompilerServices.String2Psz(cClassName, aPsz)), oDD.ControlID, oOrigin, oP, cText, nItem);

				// Create a CBDataObject and put te data in it.
				oDataObject = Classmate_Ole.Functions.CreateCBDataObjectFromMem((void*)&sDragData, (uint)sizeof(STDDragStructure), (uint)oExpBldr.CBFormat, 1u, -1);
				// If no data object is created, no drag starts.
				if (oDataObject == null)
				{
					return 0;
				}

				// Only supporting Copy for the moment
				pDataObject = (void*)(IntPtr)ReportPro3_Rdd.Functions.GetIDataObject(oDataObject);
				this.StartDrag(pDataObject, 1u);
				// The data object pointer is released after StartDrag returns, so no COM reference
				// stays with this tab.
				Marshal.Release((IntPtr)pDataObject);
				return 0;
			}
			finally
			{
				XSharp.Internal.CompilerServices.String2PszRelease(aPsz);
			}
		}
	}
}
