/*
 * Two preview windows, a dialog and an MDI child, each create an rpPreviewControl with id 1000
 * that is bound to oPrinter, and each passes restart requests on to that control. The MDI child
 * also builds its menu, accelerator and toolbar, trims the menu, and sends toolbar events to the
 * control. Its page and print menu commands call the control's toolbar handlers. Several menu
 * handlers do nothing and only return NIL.
 */
using Classmate;

using System;
using XSharp;

namespace ReportPro3
{
	public partial class rpPrintPreviewDlg : cPrintPreviewDialog
	{
		/// <summary>
		/// Both icon slots get a preview icon, and the caption comes from the printer before the
		/// preview control is built.
		/// </summary>
		public override int OnInitDialog(cEvent oEvent) {

			this.SetIcon(0, new cPreviewIcon());
			this.SetIcon(1, new cPreviewIcon());

			this.Caption = oPrinter.PreviewCaption;

			// The dialog passes a toolbar symbol here, while the MDI child passes its own toolbar
			// instance.
			oPreviewControl = new rpPreviewControl(this, 1000, __Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL, oPrinter, DesignerSymbols._rppreviewtoolbar);

			oPreviewControl.AlignMode = 6;

			return 0;
		}

		public virtual void RestartPreview() {
			// oPreviewControl is typed as the base control and RestartPreview belongs to
			// rpPreviewControl, so the cast throws if any other control type was assigned.
			rpPreviewControl oControl = (rpPreviewControl) oPreviewControl;

			oControl.RestartPreview();
			return;
		}
	}

	public partial class rpPrintPreviewMDIChild : cPrintPreviewMDIChild
	{
	/// <summary>
	/// These handlers count as handled menu commands but take no action.
	/// </summary>
	public virtual __Usual Menu_CrossTabReportWizard() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_FileClose() {
		this.EndWindow();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_FileExit() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_HelpAbout() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_HelpIndex() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_HelpUsingHelp() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_LabelReportWizard() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_NewCrossTabReport() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_NewLabelReport() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_NewReport() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_OpenReport() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_PageAutoSize() {
		// Flips the check mark on toolbar item 10009, then calls the control's split-bar lock
		// handler.
		oToolBar.CheckItem(10009u, ! (oToolBar.IsChecked(10009u)) );
		oPreviewControl.OnToolbarSplitbarLock();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_PageDouble() {
		oPreviewControl.OnToolbarDoublePage();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_PageFirst() {
		oPreviewControl.OnToolbarFirstPage();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_PageGoto() {
		oPreviewControl.OnToolbarGotoPage();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_PageLast() {
		oPreviewControl.OnToolbarLastPage();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_PageNext() {
		oPreviewControl.OnToolbarNextPage();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_PagePrior() {
		oPreviewControl.OnToolbarPrevPage();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_PageSingle() {
		oPreviewControl.OnToolbarSinglePage();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_Print() {
		oPreviewControl.OnToolbarPrint();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_PrintExport() {
		// OnToolbarExport exists only on rpPreviewControl, hence the cast.
		rpPreviewControl oPrevControl = (rpPreviewControl) oPreviewControl;
		oPrevControl.OnToolbarExport();
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_StandardReportWizard() {
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_WindowCascade() {
		// Tile passes 0 and TileHorizontal passes 1 to the same shell call.
		this.ShellWindow.CascadeChildWindows(0);
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_WindowTile() {
		this.ShellWindow.TileChildWindows(0);
		return __Usual._NIL; 
	} 

	public virtual __Usual Menu_WindowTileHorizontal() {
		this.ShellWindow.TileChildWindows(1);
		return __Usual._NIL; 
	} 

	public override int OnCreate(cEvent oEvent) {
		this.SetIcon(1, new cPreviewIcon());
		this.Caption = oPrinter.PreviewCaption;

		this.Menu = new rpPreviewMenu(this);
		// This is turned off before the toolbar is created and attached.
		oMenu.AutoUpdateToolbar = false;

		Accelerator = new rpPreviewMenuAccelerator();

		this.ToolBar = new rpPreviewToolBar(this);

		// Removes the last top-level menu item.
		oMenu.DeleteItem((uint)(oMenu.ItemCount - 1), true);

		cMenu oMenuSub = oMenu.GetSubMenu(0u, true);
		// Items are deleted in descending order, so if removal is by position, each deletion
		// leaves the lower indices still to be removed in place.
		oMenuSub.DeleteItem(10u, true);
		oMenuSub.DeleteItem(9u, true);
		oMenuSub.DeleteItem(8u, true);
		oMenuSub.DeleteItem(7u, true);
		oMenuSub.DeleteItem(2u, true);
		oMenuSub.DeleteItem(1u, true);
		oMenuSub.DeleteItem(0u, true);

		// The toolbar must exist before this call because it is passed in. Afterwards the
		// toolbar's events are routed to the control.
		oPreviewControl = new rpPreviewControl(this, 1000, __Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL, oPrinter, oToolBar);

		this.ToolBar.EventHandler = oPreviewControl;

		oPreviewControl.AlignMode = 6;

		return 0;
	} 

	/// <summary>
	/// Returns 0 without calling the base handler.
	/// </summary>
	public override int OnMenuInit(cMenuInitEvent oEvent) {
		return 0;
	} 

	public override int OnMenuSelect(cMenuSelectEvent oEvent) {
		return base.OnMenuSelect(oEvent);
	} 

	public virtual void RestartPreview() {
		rpPreviewControl oControl = (rpPreviewControl) oPreviewControl;

		oControl.RestartPreview();
		return;
	}}
}
