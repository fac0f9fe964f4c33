/*
 * Base dialog for the ReportPro dialogs. OkBtn ends with result 1 and Cancel or Close end with 0,
 * and subclasses read this through Result == 1. The class also holds list-box drag helpers, F1
 * help, and the first stage of accepting drag-and-drop data in a registered clipboard format.
 */
using System;
using System.Collections.Generic;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using Classmate;
using static Classmate_Function.Functions;
using static Classmate_Gui.Functions;
using static ReportPro3_Rdd.Functions;


namespace ReportPro3
{
	public partial class rpDialog : cDialog
	{
		/// <summary>
		/// Clipboard format id used to read drag data. It stays 0 unless a subclass registers one,
		/// as the expression builder does.
		/// </summary>
		unsafe protected int nCBFormat;
		/// <summary>
		/// Set only by DragEnter, and only when the drag comes from this same module and from a
		/// dialog of this class.
		/// </summary>
		unsafe protected bool lGoodDrag;
		protected int nHelpID;
		protected string cHelpTopic;
		public virtual void CancelBtn()
		{
			this.EndDialog(0);
		}
		public virtual void OkBtn()
		{
			this.EndDialog(1);
		}
		public virtual void CloseBtn()
		{
			this.EndDialog(0);
		}
		public virtual void DragScrollListBox(cListBox oLB, cPoint oPoint)
		{
			cBoundingBox oRect;
			oRect = oLB.WindowArea;
			if ((oPoint.X >= oRect.Left) & (oPoint.X <= oRect.Right))
			{
				// Auto-scrolls by one row when the point is beside the list, less than 15 units
				// beyond its Top or Bottom edge.
				if ((oPoint.Y < oRect.Top) & (oPoint.Y > (oRect.Top - 15)))
				{
					oLB.TopItemNo = (oLB.TopItemNo - 1);
				}
				else if ((oPoint.Y > oRect.Bottom) & (oPoint.Y < (oRect.Bottom + 15)))
				{
					oLB.TopItemNo = (oLB.TopItemNo + 1);
				}
			}
		}
		public virtual void DropInListBox(cListBox oLB, int nInsert, string cText, __Usual xValue, int nDelete)
		{
			int nTop;
			nTop = oLB.TopItemNo;
			if (nDelete > -1)
			{
				// Deleting an item that sits before the insertion point shifts later items up by
				// one. For example, moving item 2 to position 5 deletes item 2 and then inserts at
				// 4.
				if (nDelete < nInsert)
				{
					nInsert -= 1;
				}
				oLB.DeleteItem((uint)nDelete);
			}
			oLB.InsertItem(cText, nInsert, xValue);
			// A negative insert position is treated as the end of the list, so the new item is
			// selected as the last one.
			if (nInsert < 0)
			{
				oLB.CurrentItemNo = (oLB.ItemCount - 1);
			}
			else
			{
				oLB.CurrentItemNo = nInsert;
			}
			// Restoring the saved top row keeps the list from jumping after the delete and insert.
			oLB.TopItemNo = nTop;
		}
		public override int OnCommand(cEvent oEvent)
		{
			// Command id 2 is the Windows IDCANCEL, which is sent for Escape and the close box, so
			// it is routed through CancelBtn overrides.
			if (oEvent.wParam == 2u)
			{
				this.CancelBtn();
			}
			return (base.OnCommand(oEvent));
		}
		public override int OnHelp(cEvent oEvent)
		{
			HelpShowTopic(this, (WorkDir() + "rp300.HLP"), cHelpTopic);
			return (1);
		}
		unsafe public override int OnIDropTarget_DragEnter(cDropTargetEvent oEvent)
		{
			System.Collections.Generic.List<IntPtr> toFreeLst;
			STDDragStructure sDStruct;
			toFreeLst = new System.Collections.Generic.List<System.IntPtr>();
			try
			{
				lGoodDrag = false;
				// A drag is accepted only when the payload carries this process's module handle
				// and, at nWindowID, a string equal to this dialog's class name. Effect stays 0
				// here, and DragOver overrides decide what is allowed.
				if (oEvent.GetBinData((ushort)this.nCBFormat, (void*)(&sDStruct), (uint)sizeof(STDDragStructure)))
				{
					if ((IntPtr)(sDStruct.hInstance) == (IntPtr)VOWin32APILibrary.Functions.GetModuleHandle(new __Psz(IntPtr.Zero)))
					{
						if (new __Psz((IntPtr)(sDStruct.nWindowID)) == new __Psz(XSharp.Internal.CompilerServices.String2Psz(XSharp.RT.Functions.ClassName(this), toFreeLst)))
						{
							lGoodDrag = true;
							oIDropTarget.DragImage = ImageListFromSTDDragStructure(&sDStruct);
						}
					}
				}
				oEvent.Effect = 0u;
				return (0);
			}
			finally
			{
				// Frees the unmanaged strings that String2Psz created for the class-name
				// comparison.
				XSharp.Internal.CompilerServices.String2PszRelease(toFreeLst);
			}
		}
	}
}
