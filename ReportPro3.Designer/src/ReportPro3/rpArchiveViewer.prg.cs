/*
 * Shows pages of a report archive, read from a COM structured storage, in one or more side-by-side
 * page panes separated by vertical split bars inside an MDI child window. The control holds the
 * list of panes and split bars. Each navigation handler works out a start page and calls
 * GetMetaPages, which loads every pane, resizes and repaints it, then refreshes the toolbar.
 * CalcPageSizes lays the panes out across the canvas after alignment, split-bar drags and
 * pane-count changes. GetPrintMetaPage reads one page stream and rebuilds its enhanced metafile
 * for printing or export, and the MDI child routes its menu commands to the control's toolbar
 * handlers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using XSharp;
using Vo = XSharp.VO;
using XSharp.RDD;
using XSharp.RDD.Enums;
using Classmate;
using ReportPro3;
using VOWin32APILibrary;
using XSharp.RT;
using static XSharp.__Usual;
using static XSharp.RT.Functions;
using static Classmate_Function.Functions;
using static Classmate_Gui.Functions;
using static ReportPro3_Compression.Functions;
using static ReportPro3_Rdd.Functions;

namespace ReportPro3
{
	public partial class rpArchiveViewerControl : cCustomControl
	{
		public virtual int LastPageNo { get { return nLastPageNo ; } }
		public virtual rpPrinter Printer { get { return oPrinter ; } }
		protected rpPrinter oPrinter = null;
		protected string cRptTitle = null;
		/// <summary>
		/// COM storage pointer that GetPrintMetaPage reads from; it must be non-zero there, and
		/// Destroy releases it.
		/// </summary>
		protected unsafe void* pIStorage = (void*)IntPtr.Zero;
		public String cFileName = null;
		protected int nLastPageNo = 0;
		/// <summary>
		/// 0 means page streams hold raw metafile bits; 1 means they hold LZSS-compressed bits that
		/// are expanded on read.
		/// </summary>
		protected int nCompression = 0;
		/// <summary>
		/// Panes in left-to-right order showing consecutive pages; the first element's page number
		/// is the first page on screen, and ATail gives the last.
		/// </summary>
		protected __Array aPages = null;
		/// <summary>
		/// CalcPageSizes reads one bar per gap, so with n panes this array needs at least n-1
		/// entries.
		/// </summary>
		protected __Array aSplitBars = null;
		protected cToolbar oRPAToolbar = null;
		public override void AlignControls() 
		{
			base.AlignControls();
			// Runs after base alignment so the panes are laid out against the canvas at its new
			// size.
			CalcPageSizes();
			return ;
		}

		public virtual void CalcPageSizes() 
		{
			cBoundingBox oBBox = CanvasArea;
			if ((Int64)(((uint)((__Array)aPages).Length))>1)
			{
				// When item 10009 is checked, or there is no toolbar, panes get equal computed
				// widths; otherwise each pane ends at its split bar's current X position.
				bool bSB_JustifyLeft = ((object)oRPAToolbar==(object)null) || oRPAToolbar.IsChecked(10009);
				cBoundingBox oNewBBox = (cBoundingBox)oBBox.Clone();
				// Example: canvas 0..800, two panes, bar width 6 gives nPW 400, first pane 0..397,
				// bar 397..403, last pane 403..800.
				int nPW = (int)(oBBox.Width  / (Int64)(((uint)((__Array)aPages).Length)));
				uint dwSC = (((uint)((__Array)aPages).Length)-1);
				rpAViewerPage oPage;
				for (uint dw = 1;dw<=dwSC; dw++)
				{
					oPage = (rpAViewerPage)ToObject(aPages[(int)dw-1]);
					cVerticalSplitBar oSplitBar = (cVerticalSplitBar)ToObject(aSplitBars[(int)dw-1]);
					cPoint oSPt = oSplitBar.Origin;
					cDimension oSSize = oSplitBar.Size;
					if (bSB_JustifyLeft)
						oNewBBox.Right = (oNewBBox.Left+(int)(((Int64)(nPW))-(((Int64)(oSSize.Width))/2)));
					else
						oNewBBox.Right = (int)(((Int64)(oSPt.X)));
					oPage.WindowArea = oNewBBox;
					oPage.Repaint();
					oPage.UpdateWindow();
					oNewBBox.Left = (int)(oNewBBox.Right);
					oNewBBox.Right = (int)((oNewBBox.Left)+(int)(((Int64)(oSSize.Width))));
					oSplitBar.WindowArea = oNewBBox;
					oSplitBar.UpdateWindow();
					oNewBBox.Left = (int)(oNewBBox.Right);
				}
				// The last pane always stretches to the canvas's right edge, so any rounding loss
				// from the division lands there.
				oPage = (rpAViewerPage)ToObject(aPages[(int)dwSC]);
				oNewBBox.Right = (int)(oBBox.Right);
				oPage.WindowArea = oNewBBox;
				oPage.Repaint();
				oPage.UpdateWindow();
				return ;
			}
			else if ((((uint)((__Array)aPages).Length))==1)
			{
				// With a single pane it fills the whole canvas; with no panes nothing is laid out.
				rpAViewerPage oPage = (rpAViewerPage)ToObject(aPages[0]);
				oPage.WindowArea = oBBox;
				oPage.Repaint();
				oPage.UpdateWindow();
				return ;
			}
			return ;
		}

		public override unsafe bool Destroy() 
		{
			if ((object)oPrinter!=(object)null)
				oPrinter.Destroy();
			// Fields are cleared after release so a second Destroy call skips the printer and
			// storage release.
			oPrinter = null;
			if (((IntPtr)pIStorage) != IntPtr.Zero)
				Marshal.Release((IntPtr)pIStorage);
			pIStorage = (void*)IntPtr.Zero;
			cFileName = "";
			cRptTitle = "";
			aPages = null;
			aSplitBars = null;
			return base.Destroy();
		}

		public virtual void EnableToolBarButtons() 
		{
			rpAViewerToolBar oRPATB = (rpAViewerToolBar)oRPAToolbar;
			if ((object)oRPATB==(object)null)
				return ;
			// No archive loaded: every item is disabled and the method returns before aPages is
			// read.
			if (Empty(cFileName))
			{
				oRPATB.EnableItem(10001,false);
				oRPATB.EnableItem(5000,false);
				oRPATB.EnableItem(10002,false);
				oRPATB.EnableItem(10003,false);
				oRPATB.EnableItem(10004,false);
				oRPATB.EnableItem(10005,false);
				oRPATB.EnableItem(10006,false);
				oRPATB.EnableItem(10007,false);
				oRPATB.EnableItem(10008,false);
				oRPATB.EnableItem(10009,false);
				return ;
			}
			oRPATB.EnableItem(10001,true);
			oRPATB.EnableItem(5000,true);
			// From here on aPages must be non-empty, because its first and last panes give the
			// visible page range.
			rpAViewerPage oPage = (rpAViewerPage)ToObject(aPages[0]);
			int nFirstPage = (Int32)(oPage.nPageNo);
			oPage = (rpAViewerPage)ToObject(ATail(aPages));
			int nLastPage = (Int32)(oPage.nPageNo);
			// Items 10002/10003 are enabled only when pages before the first visible one exist;
			// 10004/10005 only when the last visible page is below nLastPageNo.
			if (nFirstPage>1)
			{
				oRPATB.EnableItem(10002,true);
				oRPATB.EnableItem(10003,true);
			}
			else
			{
				oRPATB.EnableItem(10002,false);
				oRPATB.EnableItem(10003,false);
			}
			if (nLastPage<nLastPageNo)
			{
				oRPATB.EnableItem(10004,true);
				oRPATB.EnableItem(10005,true);
			}
			else
			{
				oRPATB.EnableItem(10004,false);
				oRPATB.EnableItem(10005,false);
			}
			oRPATB.EnableItem(10006,true);
			oRPATB.EnableItem(10007,true);
			oRPATB.EnableItem(10008,true);
			// A single pane has no split bar to move, so item 10009 is forced checked and
			// disabled, with 10007 checked and 10008 cleared.
			if (((Int64)(((uint)((__Array)aPages).Length)))<2)
			{
				oRPATB.CheckItem(10007,true);
				oRPATB.CheckItem(10008,false);
				oRPATB.CheckItem(10009,true);
				oRPATB.EnableItem(10009,false);
			}
			else
			{
				oRPATB.CheckItem(10007,false);
				oRPATB.CheckItem(10008,true);
				oRPATB.EnableItem(10009,true);
			}
			oRPATB.SetPageNo(nFirstPage,nLastPage);
			return ;
		}

		public virtual void GetMetaPages(int nStartAt) 
		{
			int dwPCount = (int)((__Array)aPages).Length;
			// Clamps so the last pane does not pass the final page. Example: nLastPageNo 10, two
			// panes, nStartAt 10 gives 9, so pages 9 and 10 are shown; a negative start from
			// OnToolbarPrevPage becomes 1.
			if ((nStartAt+dwPCount-1)>nLastPageNo)
				nStartAt =  nLastPageNo-dwPCount+1;
			if (nStartAt<1)
				nStartAt =  1;
			// Every pane loads its page first; the second loop then sizes, enables and repaints
			// them all.
			for (int dw = 1; dw <= dwPCount; dw += 1)
			{
				rpAViewerPage oPage = (rpAViewerPage)ToObject(aPages[dw-1]);
				oPage.GetMetaPage(nStartAt+dw-1);
			}
			for (int dw = 1; dw <= dwPCount; dw += 1)
			{
				rpAViewerPage oPage = (rpAViewerPage)ToObject(aPages[dw-1]);
				oPage.CalcPageSize();
				oPage.Enabled = true;
				oPage.Repaint();
				oPage.UpdateWindow();
			}
			EnableToolBarButtons();
			return ;
		}

		/// <summary>
		/// Reads stream "PAGE" plus the page number, laid out as a 4-byte header length, the
		/// header, a 4-byte metafile size, a 4-byte compressed size, then the bits. It returns
		/// false if the storage is missing, the page is out of range or any step fails.
		/// </summary>
		public virtual unsafe bool GetPrintMetaPage(int nPage, RPAPageExportData* sPED) 
		{
			if ((((IntPtr)pIStorage) != IntPtr.Zero) && (nPage>=1) && (nPage<=nLastPageNo))
			{
				void* pStr;
				int hr = 0;
				if ((IntPtr)(pStr= (void*) Marshal.StringToBSTR("PAGE"+Int2Str(nPage)))!= IntPtr.Zero)
				{
					xIStorage pIStr = (xIStorage)Marshal.GetTypedObjectForIUnknown((IntPtr)pIStorage, typeof(xIStorage));
					void* pStr2;
					// Mode 16 is STGM_SHARE_EXCLUSIVE with read access (STGM_READ is 0), as
					// structured storage requires when opening streams.
					if (OLESuccess(hr = pIStr.OpenStream(pStr,(void*)IntPtr.Zero,16,0,&pStr2)))
					{
						xIStream pIStr2 = (xIStream)Marshal.GetTypedObjectForIUnknown((IntPtr)pStr2, typeof(xIStream));
						uint dwRead;
						uint dwLR;
						if (OLESuccess(hr = pIStr2.Read(&dwRead, 4,&dwLR)))
						{
							void* pBuf;
							if ((IntPtr)(pBuf = (void*) MemAlloc(dwRead))!=IntPtr.Zero)
							{
								MemClear(((IntPtr)pBuf),dwRead);
								if (OLESuccess(hr = pIStr2.Read(pBuf, dwRead,&dwLR)))
								{
									// At most 48 header bytes are copied into sPED; a shorter
									// header leaves the remaining fields untouched.
									MemCopy((IntPtr)sPED,((IntPtr)pBuf),(uint)(Min(((__Usual) dwRead),((__Usual)48u))));
									// Cleared before the metafile steps, so the caller sees a zero
									// handle if any later read or allocation fails.
									sPED->hMetaFile = (void*) IntPtr.Zero;
									uint dwSizeMet;
									if (OLESuccess(hr = pIStr2.Read(&dwSizeMet, 4,&dwLR)))
									{
										uint dwCompSizeMet;
										if (OLESuccess(hr = pIStr2.Read(&dwCompSizeMet, 4,&dwLR)))
										{
											void* pMetBuf;
											// The size check keeps the +4 padding from wrapping
											// the unsigned size before allocation.
											if ((dwSizeMet <= uint.MaxValue - 4) && (IntPtr)(pMetBuf = (void*) MemAlloc(dwSizeMet+4))!=IntPtr.Zero)
											{
												if (nCompression == 0)
												{
													if (OLESuccess(hr = pIStr2.Read(pMetBuf, dwSizeMet,&dwLR)))
														sPED->hMetaFile = (void*)VOWin32APILibrary.Functions.SetEnhMetaFileBits(dwSizeMet, (byte*) pMetBuf);
												}
												else
												{
													void* pCompBuf;
													if ((dwCompSizeMet <= uint.MaxValue - 4) && (IntPtr)(pCompBuf = (void*) MemAlloc(dwCompSizeMet+4))!=IntPtr.Zero)
													{
														if (OLESuccess(hr = pIStr2.Read(pCompBuf, dwCompSizeMet,&dwLR)))
														{
															// The compressed bytes are expanded into pMetBuf,
															// whose size dwSizeMet comes from the stream.
															if (nCompression == 1)
																LZSSExpandBuffer(pCompBuf, dwCompSizeMet, pMetBuf, dwSizeMet);
															sPED->hMetaFile = (void*)VOWin32APILibrary.Functions.SetEnhMetaFileBits(dwSizeMet, (byte*) pMetBuf);
														}
														MemFree(((IntPtr)pCompBuf));
													}
													else
														hr = STG_E_INSUFFICIENTMEMORY;
												}
												MemFree(((IntPtr)pMetBuf));
											}
											else
												hr = STG_E_INSUFFICIENTMEMORY;
										}
									}
								}
								MemFree(((IntPtr)pBuf));
							}
							else
								hr = STG_E_INSUFFICIENTMEMORY;
						}
						// The stream is released and the BSTR freed on every path once they were
						// obtained.
						Marshal.Release((IntPtr)pStr2);
					}
					Marshal.FreeBSTR((IntPtr)pStr);
				}
				return OLESuccess(hr);
			}
			return false ;
		}

		public override int OnSplitBarChange(cSplitBarChangeEvent oEvent) 
		{
			// Layout is recomputed only once a drag ends, not on each move.
			if (!oEvent.IsChanging)
				CalcPageSizes();
			return base.OnSplitBarChange(oEvent);
		}

		public virtual void OnToolbarClose()
		{
			oParent.EndWindow();
			return;
		}
		public virtual void OnToolbarDoublePage() 
		{
			rpAViewerPage oPage;
			// Leaves only the first pane and no split bars, then adds one pane and one bar, so
			// there are always exactly two panes afterwards.
			uint dwCnt = ((uint)((__Array)aPages).Length);
			for (uint dw = 2; dw <= dwCnt; dw += 1)
			{
				oPage = (rpAViewerPage)ToObject(aPages[(int)dw-1]);
				oPage.Hide();
				oPage.EndWindow();
			}
			ASize(aPages, 1);
			dwCnt =  ((uint)((__Array)aSplitBars).Length);
			for (uint dw = 1; dw <= dwCnt; dw += 1)
			{
				cVerticalSplitBar oSpl = (cVerticalSplitBar)ToObject(aSplitBars[(int)dw-1]);
				oSpl.Hide();
				oSpl.EndWindow();
			}
			ASize(aSplitBars, 0);
			rpAViewerPage oPageNew = new rpAViewerPage(new __Usual[] {this});
			AAdd(aPages, oPageNew);
			cVerticalSplitBar oSplNew = new cVerticalSplitBar(new __Usual[] {this, 100});
			// The new bar can be dragged only when there is a toolbar and item 10009 is unchecked.
			oSplNew.Enabled = ((object)oRPAToolbar!=(object)null) && (!oRPAToolbar.IsChecked(10009));
			AAdd(aSplitBars, oSplNew);
			oPage = (rpAViewerPage)ToObject(aPages[0]);
			// Reloads from the first pane's page, so the added pane shows the page after it.
			this.GetMetaPages(oPage.nPageNo);
			CalcPageSizes();
			EnableToolBarButtons();
			return ;
		}

		public virtual void OnToolbarExport()
		{
			rpAPrintServer oPS = new rpAPrintServer();
			// The print server is attached only for this call and detached afterwards; oPrinter
			// must already exist.
			oPrinter.PrintServer = oPS;
			if (oPS.InitParams(this,oPrinter,cRptTitle))
				oPrinter.PrintExport();
			oPS.Destroy();
			oPrinter.PrintServer = null;
			return ;
		}

		public virtual void OnToolbarFirstPage() 
		{
			int FirstPage= 1;
			GetMetaPages(FirstPage);
			return ;
		}

		public virtual void OnToolbarGotoPage() 
		{
			rpPrintGoPageDlg oDlg =new rpPrintGoPageDlg(new __Usual[] {this});
			// Show(1) opens the dialog modally; pages are reloaded only when it returns OK.
			oDlg.Show(1);
			if (oDlg.Result == OK)
				GetMetaPages(oDlg.PageNo);
			return ;
		}

		public virtual void OnToolbarLastPage() 
		{
			// GetMetaPages clamps this start, so the last pane ends on the final page.
			int IntGetMetaPages= nLastPageNo;
			GetMetaPages(IntGetMetaPages);
			return ;
		}

		public virtual void OnToolbarNextPage() 
		{
			rpAViewerPage oPage = (rpAViewerPage)ToObject(ATail(aPages));
			// Example: panes showing pages 3 and 4 give a start of 5.
			int FN = oPage.nPageNo+1;
			GetMetaPages(FN);
			return ;
		}

		public virtual void OnToolbarOpen() 
		{
			LoadRPA("");
			return ;
		}

		public virtual void OnToolbarPrevPage() 
		{
			int nPC = (Int32)(((uint)((__Array)aPages).Length));
			rpAViewerPage oPage = (rpAViewerPage)ToObject(aPages[0]);
			// Steps back a full pane count. Example: pages 5 and 6 with two panes give a start of
			// 3.
			int nStartAt = oPage.nPageNo-nPC;
			GetMetaPages(nStartAt);
			return ;
		}

		public virtual void OnToolbarPrint() 
		{
			rpAPrintServer oPS = new rpAPrintServer();
			oPrinter.PrintServer = oPS;
			if ((oPS.InitParams(this,oPrinter,cRptTitle)) && (oPrinter.ShowPrintDlg()))
				oPrinter.Print();
			oPS.Destroy();
			oPrinter.PrintServer = null;
			return ;
		}

		public virtual void OnToolbarSinglePage() 
		{
			// Drops every pane but the first and all split bars without reloading, so the
			// remaining pane keeps its page.
			uint dwCnt = ((uint)((__Array)aPages).Length);
			for (uint dw = 2; dw <= dwCnt; dw += 1)
			{
				rpAViewerPage oPage = (rpAViewerPage)ToObject(aPages[(int)dw-1]);
				oPage.Hide();
				oPage.EndWindow();
			}
			ASize(aPages, 1);
			dwCnt =  ((uint)((__Array)aSplitBars).Length);
			for (uint dw = 1; dw <= dwCnt; dw += 1)
			{
				Classmate.cVerticalSplitBar oSpl = (cVerticalSplitBar)ToObject(aSplitBars[(int)dw-1]);
				oSpl.Hide();
				oSpl.EndWindow();
			}
			ASize(aSplitBars, 0);
			CalcPageSizes();
			EnableToolBarButtons();
		}

		public virtual void OnToolbarSplitbarLock() 
		{
			// Split bars can be dragged only while item 10009 is unchecked; layout is then redone
			// under the new mode.
			bool bSB_JustifyLeft = ((object)oRPAToolbar==(object)null) || oRPAToolbar.IsChecked(10009);
			uint dwCnt = ((uint)((__Array)aSplitBars).Length);
			for (uint dw = 1; dw <= dwCnt; dw += 1)
			{
				cVerticalSplitBar oSpl = (cVerticalSplitBar)ToObject(aSplitBars[(int)dw-1]);
				oSpl.Enabled = !bSB_JustifyLeft;
			}
			CalcPageSizes();
			return ;
		}
	}
}
namespace ReportPro3 {
		public unsafe class rpArchiveViewerMDIChild : cMDIChild
	{
		
		protected rpArchiveViewerControl oViewerControl = null;
		public virtual bool LoadReportArchive(String cFile) 
		{
			// The caption changes only when loading succeeds, showing language string 4326 and the
			// file name.
			if (oViewerControl.LoadRPA(cFile))
			{
				Caption = rpLangString(4326)+" "+oViewerControl.cFileName;
				return true;
			}
			else
				return false;
		}

		public virtual void Menu_CrossTabReportWizard() 
		{
		}

		public virtual void Menu_FileClose() 
		{
			EndWindow();
		}

		public virtual void Menu_FileExit() 
		{
		}

		public virtual void Menu_HelpAbout() 
		{
		}

		public virtual void Menu_HelpIndex() 
		{
		}

		public virtual void Menu_HelpUsingHelp() 
		{
		}

		public virtual void Menu_LabelReportWizard() 
		{
		}

		public virtual void Menu_NewCrossTabReport() 
		{
		}

		public virtual void Menu_NewLabelReport() 
		{
		}

		public virtual void Menu_NewReport() 
		{
		}

		public virtual void Menu_OpenReport() 
		{
		}

		public virtual void Menu_PageAutoSize() 
		{
			// The check state is toggled first because OnToolbarSplitbarLock reads it.
			oToolBar.CheckItem(10009, !oToolBar.IsChecked(10009));
			oViewerControl.OnToolbarSplitbarLock();
		}

		public virtual void Menu_PageDouble() 
		{
			oViewerControl.OnToolbarDoublePage();
		}

		public virtual void Menu_PageFirst() 
		{
			oViewerControl.OnToolbarFirstPage();
		}

		public virtual void Menu_PageGoto() 
		{
			oViewerControl.OnToolbarGotoPage();
		}

		public virtual void Menu_PageLast() 
		{
			oViewerControl.OnToolbarLastPage();
		}

		public virtual void Menu_PageNext() 
		{
			oViewerControl.OnToolbarNextPage();
		}

		public virtual void Menu_PagePrior() 
		{
			oViewerControl.OnToolbarPrevPage();
		}

		public virtual void Menu_PageSingle() 
		{
			oViewerControl.OnToolbarSinglePage();
		}

		public virtual void Menu_Print() 
		{
			oViewerControl.OnToolbarPrint();
		}

		public virtual void Menu_PrintExport() 
		{
			rpArchiveViewerControl oVC = (rpArchiveViewerControl)(object) oViewerControl;
			oVC.OnToolbarExport();
		}

		public virtual void Menu_StandardReportWizard() 
		{
		}

		public virtual void Menu_WindowCascade() 
		{
			ShellWindow.CascadeChildWindows(0);
		}

		public virtual void Menu_WindowTile() 
		{
			ShellWindow.TileChildWindows(0);
		}

		public virtual void Menu_WindowTileHorizontal() 
		{
			ShellWindow.TileChildWindows(1);
		}

		/// <summary>
		/// Builds the icon, caption, menu, accelerator and toolbar, trims some toolbar and menu
		/// items, then creates the viewer control sized to the whole window. Toolbar events go to
		/// the control. The submenu items are deleted from the highest index to the lowest, so if
		/// the indexes are positions, each deletion leaves the lower ones in place.
		/// </summary>
		public override int OnCreate(cEvent oEvent) 
		{
			SetIcon(ICON_SMALL, new cPreviewIcon());
			Caption = rpLangString(MSTR_PRINTPREVIEW_TITLE);
			Menu = new rpPreviewMenu(new __Usual[]{this});
			((cMenu)oMenu).AutoUpdateToolbar = false;
			Accelerator = new rpPreviewMenuAccelerator();
			ToolBar = new rpAViewerToolBar(new __Usual[] {this});
			oToolBar.DeleteItem(0);
			oMenu.DeleteItem((uint)( oMenu.ItemCount-1 ), true);
			cMenu oM = oMenu.GetSubMenu(0, true);
			oM.DeleteItem(10, true);
			oM.DeleteItem(9, true);
			oM.DeleteItem(8, true);
			oM.DeleteItem(7, true);
			oM.DeleteItem(2, true);
			oM.DeleteItem(1, true);
			oM.DeleteItem(0, true);
			oViewerControl = new rpArchiveViewerControl(new __Usual[] {this, 1000, __Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL, oToolBar});
			oViewerControl.AlignMode = ALIGN_SIZEALL;
			ToolBar.EventHandler = oViewerControl;
			int	iReturn = 0;
			return iReturn;
		}

		public override int OnMenuInit(cMenuInitEvent oEvent) 
		{
			return 0;
		}

		public override int OnMenuSelect(cMenuSelectEvent oEvent) 
		{
			return base.OnMenuSelect(oEvent);
		}

	}

}
