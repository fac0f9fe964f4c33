using System;
using Classmate;
using XSharp;
using ReportPro3_Rdd;
using Classmate_Function;
using System.Collections.Generic;
using Classmate_Gui;
using VOWin32APILibrary;
using Classmate_Util;
using ReportPro3;
using Classmate_Ole;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ReportPro3_Compression;
namespace ReportPro3
{
	/* 
	rpwFieldsTab
	This is a tab that lets the user add/remove and order fields within
	reports (columns) and labels (labels)
	The main methods that need overriding in sub-classes are:
		- EnableControls--some things need to be done and some not done
		- AddFieldsToReportForm
		- AddFieldsToReportTable
	*/
	public class rpwFieldsTab : rpwBaseTab
	{
		protected cTextControl oDCAvailableText;

		protected cDragDropListBox oDCFieldList;

		protected cSpeedButton oCCSelectBtn;

		protected cSpeedButton oCCSelectAllBtn;

		protected cSpeedButton oCCRemoveBtn;

		protected cSpeedButton oCCRemoveAllBtn;

		protected cTextControl oDCSelectedText;

		protected cDragDropListBox oDCSelectedList;

		protected cSpeedButton oCCBrowseBtn;

		protected cComboBox oDCTableList;

		protected cTextControl oDCHeadingText;

		protected cSingleLineEdit oDCHeadingEdit;

		// Go through areas in a band
		// Adds fields to the array of fields in the report--but the report must be a columnar report.
		public virtual void AddFieldsToReportForm(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars, rpwStyleTab oTab)
		{
		}

		// Add fields in the selected fields list box to the columnar report.
		// Also add alternate area
		public virtual void AddFieldsToReportTable(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars, rpwStyleTab oTab)
		{
		}

		// Handles clicks from both the select and the drag/drop operation.
		// Returns true if it was added, false if not.
		// Assumes we're dealing with rpRDDField items - must change if this changes.
		public virtual bool AddFieldsToSelectedLB(__Array aItems)
		{
			return default(bool);
		}

		// Show the browse dialog for a field.
		// The browse dialog is created by the RDD.  It can be 3rd-party (not our code)
		// or a bare-bones version defined by us.
		public virtual void BrowseBtn()
		{
			// Selected items hold list indexes; only the first selected field is browsed.
			__Array aSel = oDCFieldList.SelectedItems;
			rpRDDField oFld;
			rpRDDFieldBrowser oRDDFieldBrowser;
			rpFldBrowseDlg oDlg;
			// User must select an item before hitting this button.
			if (aSel.Length != 0)
			{
				// The item value is taken to be an rpRDDField; any other item type would fail this
				// cast.
				oFld = (rpRDDField)__Usual.ToObject(oDCFieldList.GetItemValue((uint) aSel[0]));
				// Wait cursor
				this.Pointer = new cPointer(32514);
				oRDDFieldBrowser = oFld.Browser;
				if (oRDDFieldBrowser == null)
				{
					// Not every field has a browser, so the user is told instead of getting a
					// dialog.
					ReportPro3_Rdd.Functions.InfoMsg(this, ReportPro3_Rdd.Functions.rpLangString((uint) 4204), ReportPro3_Rdd.Functions.rpLangString((uint) 4205));
				}
				else
				{
					oDlg = new rpFldBrowseDlg(this);
					oDlg.InitParams(oFld.cAbsName, oRDDFieldBrowser);
				}
				// Arrow cursor
				this.Pointer = new cPointer(32512);
			}
		}
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}

		// Handle control states.  Called from both 'nState' and a virtual method.
		// Must be overridden to do specific stuff in subclasses
		public override void EnableControls()
		{
		}

		// Safer way to access band areas
		public virtual void FindBands(rpSection oSection, ref rpBand oHeaderBand, ref rpBand oHeadingBand, ref rpBand oBodyBand)
		{
			// All three outputs are reset first, so a band that is not found comes back as null.
			oHeaderBand = default(rpBand);
			oHeadingBand = null;
			oBodyBand = null;
			var temp = oSection.aBands;
			var len = temp.Length;
			// aBands is read in order, so the heading band found last before the body band wins.
			for (uint i = 1; i <= len; i++)
			{
				rpBand oBand = (rpBand)__Usual.ToObject(temp[(int)i - 1]);
				// A band of type -1 also counts as the heading band, since the header and heading
				// join there.
				if (oBand.nBandType == -1)
				{
					oHeaderBand = oBand;

					// start looking for body area down where these two hooked together
					oHeadingBand = oBand;
				}
				else
				{
					if (oBand.IsGroupHeaderType)
					{
						oHeadingBand = oBand;
					}
					else
					{
						// The search stops at the first band of type 500, taken as the body band;
						// later bands are ignored.
						if (oBand.nBandType == 500)
						{
							oBodyBand = oBand;
							break;
						}
					}
				}
			}
		}
		public override int OnControlClick(cControlClickEvent oEvent)
		{
			return default(int);
		}
		public override unsafe int OnControlItemDrag(cControlItemDragEvent oEvent)
		{
			// Holds the native strings made for the drag structure; they are released in the
			// finally block.
			var aPsz = new List<nint>();
			try
			{
				cDragDropListBox oLB;
				int nItemNum;
				cBoundingBox oItemBox;
				cPoint oTopLeft, oMouse;
				string cItemText = "";
				STDDragStructure oDragStruct;
				IntPtr pDataObject;
				cCBDataObject oDataObject;
				oLB = (cDragDropListBox)oEvent.Control;
				// Drags are started only from the two field list boxes.
				if (oLB != oDCFieldList && oLB != oDCSelectedList)
				{
					return 0;
				}

				nItemNum = (int)oEvent.Item;
				oItemBox = oLB.GetItemBoundingBox(nItemNum);
				oTopLeft = oItemBox.Origin;
				cItemText = oLB.GetItemText(nItemNum);

				// The mouse position is set according to the item origin, not the mouse
				oMouse = oEvent.Position;
				// The class name is stored in the drag data, and the drop code can use it to match
				// drags from this tab.
				Classmate_Gui.Functions.FillSTDDragStructure(&oDragStruct, VOWin32APILibrary.Functions.GetModuleHandle(new __Psz(IntPtr.Zero)), (int)new __Psz(XSharp.Internal.CompilerServices.String2Psz(XSharp.RT.Functions.ClassName(this), aPsz)), oLB.ControlID, oTopLeft, oMouse, cItemText, nItemNum);
				oDataObject = Classmate_Ole.Functions.CreateCBDataObjectFromMem(&oDragStruct, (uint) sizeof(Classmate.STDDragStructure), (uint) nCBFormat, 1, -1);
				// If the data object cannot be created, no drag starts.
				if (oDataObject == null)
				{
					return 0;
				}

				pDataObject = (IntPtr)ReportPro3_Rdd.Functions.GetIDataObject(oDataObject);
				if (oLB == oDCFieldList)
				{
					// Allowed effects: copy.
					this.StartDrag(pDataObject.ToPointer(), 1);
				}
				else
				{
					// Allowed effects: move and copy.
					this.StartDrag(pDataObject.ToPointer(), 2);
				}

				// Releases the COM reference got from GetIDataObject once StartDrag returns.
				Marshal.Release(pDataObject);
				EnableControls();
				return 0;
			}
			finally
			{
				XSharp.Internal.CompilerServices.String2PszRelease(aPsz);
			}
		}
		public override void OnDataSourceChanged(rpDataSource oDataSource)
		{
		}
		public override int OnEditChange(cControlEvent oEvent)
		{
			return default(int);
		}
		/// <summary>
		/// The arrow is drawn only for a valid drag, so there is nothing to clear otherwise.
		/// </summary>
		public override int OnIDropTarget_DragLeave()
		{
			// Ask the listbox to stop displaying the insertion mark.
			// Note that this doesn't prevent us to receive the drop.
			if (lGoodDrag)
			{
				oDCSelectedList.DrawInsertArrow(-1);
			}

			return 0;
		}
		/// <summary>
		/// Only drags with this tab's clipboard format are accepted; any other drag gets no drop
		/// effect.
		/// </summary>
		public override unsafe int OnIDropTarget_DragOver(cDropTargetEvent oEvent)
		{
			STDDragStructure oDragStruct;
			if (lGoodDrag && oEvent.GetBinData((ushort)nCBFormat, &oDragStruct, (uint)sizeof(Classmate.STDDragStructure)))
			{
				// The drag image can now call its drag method (for multi-window) ?
				oIDropTarget.DragImage.DragShow(false);

				// Is the mouse over the target listbox ? BTW, this is the same windown that is the drag source.
				if (oEvent.WindowUnderMouse == oDCSelectedList)
				{
					// Must add half the height of an item to set it right.
					var oMyMouse = oDCSelectedList.Screen2Client(this.Client2Screen(oEvent.Position));
					// Half an item height moves the point down; e.g. with 16-pixel items, a point
					// 8 or more pixels into an item gives the next index, so the arrow goes to the
					// nearest gap.
					oMyMouse.Y += oDCSelectedList.GetItemHeight() / 2;
					int nItem = oDCSelectedList.GetItemFromPoint(oMyMouse);

					// Ask the view to display the insertion mark.
					// UDC ListBox: Use SendControlMsg( nListNum, LB_INSERTMARKSET, 1, item )
					oDCSelectedList.DrawInsertArrow(nItem);

					// Set the drop effect: copy or move
					oEvent.Effect = 3u;
				}
				else
				{
					// We're not over the target listbox, so make sure there's no mark displayed.
					oDCSelectedList.DrawInsertArrow(-1);

					// Give the listbox a chance to scroll, too.
					this.DragScrollListBox(oDCSelectedList, oEvent.Position);
					// No drop
					oEvent.Effect = 0u;
				}

				// Refresh the drag image.
				oIDropTarget.DragImage.DragShow(true);
			}
			else
			{
				// No drop
				oEvent.Effect = 0u;
			}

			return 0;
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

		// Removed the selected item
		public virtual void RemoveAllBtn()
		{
		}

		// Removed the selected item
		public virtual void RemoveBtn()
		{
		}

		// Select all items that aren't already selected in the Selected listbox
		public virtual void SelectAllBtn()
		{
		}
		public virtual void SelectBtn()
		{
		}
	}
}
