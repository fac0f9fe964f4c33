/*
 * Shows the names of report parameters on the parameter tab of the expression builder and inserts
 * a chosen one into the expression editor wrapped in percent signs. InitParams lists each
 * parameter's cName. Both a double-click and an OLE drag send the wrapped name, so a parameter
 * named START arrives as %START%.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XSharp;
using Classmate;

namespace ReportPro3
{
	public partial class rpExpBldrParamsTab : rpExpBldrBaseTab
	{
		protected cDragDropListBox oDCParamListBox;


		public virtual void InitParams(__Array aParams)
		{
			uint nLen, i;
			rpRDDParameter oParam;

			nLen = XSharp.RT.Functions.ALen(aParams);
			for (i = 1; i <= nLen; i++)
			{
				// Each element must hold an rpRDDParameter; only cName is read, and no item value
				// is stored.
				oParam = (rpRDDParameter)__Usual.ToObject(aParams[(int)i - 1]);
				oDCParamListBox.AddItem(oParam.cName, __Usual._NIL);
			}
			// Assigns and tests in one step: an empty array leaves the list disabled with no
			// current item, and otherwise the list is enabled and its first name selected.
			if (oDCParamListBox.Enabled = (nLen > 0))
			{
				oDCParamListBox.CurrentItemNo = 0;
			}
		}


		/// <exclude />
		public override int OnControlClick(cControlClickEvent oEvent)
		{
			if (oEvent.IsDoubleClick && (object)oEvent.Control == (object)oDCParamListBox)
			{
				// Uses the same wrapping as the drag text below, so both ways produce the same
				// expression text.
				oExpBldr.ExpEdit.SelectedText = "%" + oDCParamListBox.CurrentItem + "%";
			}
			return base.OnControlClick(oEvent);
		}


		/// <exclude />
		public override unsafe int OnControlItemDrag(cControlItemDragEvent oEvent)
		{
			// Native strings made for the drag structure are kept here and freed in finally on
			// every path.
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
				if ((object)oDD != (object)oDCParamListBox)
				{
					return 0;
				}
				// Fill the DragDrop structure
				nItem = (int)oEvent.Item;
				oBB = oDD.GetItemBoundingBox(nItem);
				oOrigin = oBB.Origin;
				// The wrapping happens before the structure is filled, so the dragged text already
				// carries the percent signs.
				cText = "%" + oDD.GetItemText(nItem) + "%";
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
				// Drops the COM reference from GetIDataObject once the drag call returns.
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
