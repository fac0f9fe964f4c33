/*
 * Fills the field tab of the expression builder. InitParams stores the table and field arrays,
 * lists every table plus a closing entry from rpLangString(4042u), and shows the field list for
 * that entry, which lists all fields. Choosing a table clears the field list and refills it with
 * only the fields whose absolute name starts with that table name and a dot. A field reaches the
 * expression editor by double-click or by an OLE drag that carries a filled drag structure. The
 * browse button opens a dialog with sample data from the selected field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XSharp;
using Classmate;

namespace ReportPro3
{
	public partial class rpExpBldrFieldTab : rpExpBldrBaseTab
	{
		protected cDragDropListBox oDCFieldListBox;
		protected cSpeedButton oCCBrowseBtn;
		protected cComboBox oDCTableListBox;

		/// <summary>
		/// Each element is cast to rpRDDTable and only its cAbsName is read, so every entry must
		/// hold an rpRDDTable.
		/// </summary>
		protected __Array aTables;		// List of table objects
		/// <summary>
		/// IniFldListBox sorts a clone of this array, so the order the caller gave stays unchanged
		/// here.
		/// </summary>
		protected __Array aFlds;			// List of field objects

		public virtual void BrowseBtn()
		{
			rpRDDField oRDDField;
			rpRDDFieldBrowser oBrowser;
			rpFldBrowseDlg oDlg;

			// With no selected field the current item number is below zero and the button does
			// nothing.
			if (oDCFieldListBox.CurrentItemNo >= 0)
			{
				oRDDField = (rpRDDField)__Usual.ToObject(oDCFieldListBox.CurrentItemValue);		// rpRDDField object
				// The pointer is changed while the browser is fetched and used, and set back at
				// the end of this branch on both paths.
				this.Pointer = new cPointer(new __Usual[] { 32514 });
				oBrowser = oRDDField.Browser;
				// A field without a browser gets an information message instead of the browse
				// dialog.
				if (oBrowser == null)
				{
					ReportPro3_Rdd.Functions.InfoMsg(new __Usual((object)this), ReportPro3_Rdd.Functions.rpLangString(4204u), ReportPro3_Rdd.Functions.rpLangString(4205u));
				}
				else
				{
					oDlg = new rpFldBrowseDlg(new __Usual[] { new __Usual((object)this) });
					oDlg.InitParams(oRDDField.cAbsName, oBrowser);
				}
				this.Pointer = new cPointer(new __Usual[] { 32512 });
			}
		}


		/// <exclude />
		public virtual void IniDataSetListBox()
		{
			uint nLen, i;
			rpRDDTable oTable;

			nLen = XSharp.RT.Functions.ALen(aTables);
			for (i = 1; i <= nLen; i++)
			{
				// The loop counter runs from 1 as in VO arrays, while the indexer counts from
				// zero, hence i - 1.
				oTable = (rpRDDTable)__Usual.ToObject(aTables[(int)i - 1]);
				oDCTableListBox.AddItem(oTable.cAbsName, __Usual._NIL);
			}
			// This entry goes after all tables, and IniFldListBox compares against the same string
			// to list every field.
			oDCTableListBox.AddItem(ReportPro3_Rdd.Functions.rpLangString(4042u), __Usual._NIL);
			oDCTableListBox.CurrentItemNo = 0;
		}


		/// <exclude />
		public virtual void IniFldListBox(string cTable)
		{
			uint nLen, i, iLen;
			rpRDDField oRDDField;
			__Array aNewFlds;

			nLen = XSharp.RT.Functions.ALen(aFlds);
			aNewFlds = XSharp.RT.Functions.AClone(aFlds);
			// Sorts the clone in ascending order of Name using string.Compare, although the list
			// shows cAbsName, so the visible order follows the short field names.
			XSharp.RT.Functions.ASort(aNewFlds, 1, nLen, new __Usual((object)new CodeBlock3(new BinaryFunction<__Usual, __Usual, __Usual>((x, y) => string.Compare(((rpRDDField)__Usual.ToObject(x)).Name, ((rpRDDField)__Usual.ToObject(y)).Name) < 0), " {|x,y| ((RpRddField)x):Name < ((RpRddField)y):Name}")));
			// Items are only added here, never cleared, so a refill needs Clear first, as
			// OnListBoxSelect does.
			if (cTable == ReportPro3_Rdd.Functions.rpLangString(4042u))
			{
				for (i = 1; i <= nLen; i++)
				{
					oRDDField = (rpRDDField)__Usual.ToObject(aNewFlds[(int)i - 1]);
					oDCFieldListBox.AddItem(oRDDField.cAbsName, new __Usual((object)oRDDField));
				}
			}
			else
			{
				// For example, table CUST gives the prefix CUST. with iLen 5, so CUST.NAME matches
				// and CUSTOMER.ID does not; the dot stops a longer table name from matching.
				cTable += ".";
				iLen = XSharp.Core.Functions.SLen(cTable);
				for (i = 1; i <= nLen; i++)
				{
					oRDDField = (rpRDDField)__Usual.ToObject(aNewFlds[(int)i - 1]);
					if (cTable == XSharp.Core.Functions.Left(oRDDField.cAbsName, iLen))
					{
						oDCFieldListBox.AddItem(oRDDField.cAbsName, new __Usual((object)oRDDField));
					}
				}
			}
			// The first item is selected even when no field matched.
			oDCFieldListBox.CurrentItemNo = 0;
		}


		public virtual void InitParams(__Array aTables, __Array aFlds)
		{
			this.aTables = aTables;
			this.aFlds = aFlds;

			// Both fill methods read the arrays stored just above, so the assignments must come
			// first.
			this.IniDataSetListBox();
			this.IniFldListBox(ReportPro3_Rdd.Functions.rpLangString(4042u));
		}


		/// <exclude />
		public override int OnControlClick(cControlClickEvent oEvent)
		{
			// A double-click replaces the editor's selected text with the field's absolute name as
			// shown in the list.
			if (oEvent.IsDoubleClick && (object)oEvent.Control == (object)oDCFieldListBox)
			{
				oExpBldr.ExpEdit.SelectedText = oDCFieldListBox.CurrentItem;
			}
			return base.OnControlClick(oEvent);
		}


		/// <exclude />
		public override unsafe int OnControlItemDrag(cControlItemDragEvent oEvent)
		{
			// Collects the native strings made by String2Psz so the finally block frees them on
			// every return path, including the early ones.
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
				// Drags that start in any other control are ignored.
				if ((object)oDD != (object)oDCFieldListBox)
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
				// Packs the module handle, the expression builder's class name as a native string,
				// the control id, the item origin, the drag position, the item text and the item
				// index into sDragData.
				Classmate_Gui.Functions.FillSTDDragStructure(&sDragData, VOWin32APILibrary.Functions.GetModuleHandle(new __Psz(IntPtr.Zero)), (int)new __Psz(XSharp.Internal.CompilerServices.String2Psz(cClassName, aPsz)), oDD.ControlID, oOrigin, oP, cText, nItem);

				// Create a CBDataObject and put te data in it.
				oDataObject = Classmate_Ole.Functions.CreateCBDataObjectFromMem((void*)&sDragData, (uint)sizeof(STDDragStructure), (uint)oExpBldr.CBFormat, 1u, -1);
				// Without a data object no drag is started.
				if (oDataObject == null)
				{
					return 0;
				}

				// Only supporting Copy for the moment
				pDataObject = (void*)(IntPtr)ReportPro3_Rdd.Functions.GetIDataObject(oDataObject);
				this.StartDrag(pDataObject, 1u);
				// The pointer from GetIDataObject is released once StartDrag returns, so this
				// method keeps no COM reference.
				Marshal.Release((IntPtr)pDataObject);
				return 0;
			}
			finally
			{
				XSharp.Internal.CompilerServices.String2PszRelease(aPsz);
			}
		}


		public override int OnListBoxSelect(cControlEvent oEvent)
		{
			if ((object)oEvent.Control == (object)oDCTableListBox)
			{
				oDCFieldListBox.Clear();
				this.IniFldListBox(XSharp.Core.Functions.AllTrim(oDCTableListBox.CurrentItem));
			}
			return base.OnListBoxSelect(oEvent);
		}


		public override cWindow PostInit(cWindow oParent, __Usual uExtra)
		{
			// Only sets the browse button's tool tip and returns this tab.
			oCCBrowseBtn.ToolTipText = ReportPro3_Rdd.Functions.rpLangString(4657u);
			return this;
		}
	}
}
