using XSharp;
using Classmate;

namespace ReportPro3
{
    /// <summary>
    /// The report's preview control: the Classmate preview of the printer's pages, with the
    /// export, which ends the preview for the export dialogs, and a restart of the preview.
    /// </summary>
    public class rpPreviewControl : cPreviewControl
    {
        /// <summary>rpPreviewControl(oOwner, nID, oOrigin, oSize, ..., oPrinter, oToolBar | symToolBarClass)</summary>
        public rpPreviewControl(params __Usual[] args) : base(args) { }

        public virtual void OnToolbarExport()
        {
            oPrinter._PreviewEnd(1000);
        }

        /// <summary>Runs the report again and shows its first page.</summary>
        public virtual void RestartPreview()
        {
            oPrinter._PreviewEnd(2);
            ShowPages(1);
        }
    }

    /// <summary>The preview toolbar: the archive viewer's buttons without its Open button.</summary>
    public partial class rpPreviewToolBar : rpAViewerToolBar
    {
        public rpPreviewToolBar(params __Usual[] args) : base(args) { }

        public override void AddToolbarItems()
        {
            base.AddToolbarItems();
            DeleteItem(0);
        }
    }

    public partial class rpAViewerToolBar
    {
        public rpAViewerToolBar(params __Usual[] args) : base(args) { }
    }

    /// <summary>
    /// The preview's menu: File (new reports, open, close, print, export, wizards, exit), Page
    /// (first, prior, next, last, go to, single, double, auto size), Window and Help; each item
    /// runs the window's Menu_ method of its name. Its captions are the toolbar's strings where
    /// there is one; the others show their method's name.
    /// </summary>
    public class rpPreviewMenu : cMenu
    {
        public rpPreviewMenu(params __Usual[] args) : base(args)
        {
            cMenu oFile = new cMenu();
            cMenu oNew = new cMenu();
            cMenu oWizards = new cMenu();
            cMenu oPage = new cMenu();
            cMenu oWindow = new cMenu();
            cMenu oHelp = new cMenu();
            oNew.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_NEWREPORT, "", "Menu_NewReport");
            oNew.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_NEWLABELREPORT, "", "Menu_NewLabelReport");
            oNew.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_NEWCROSSTABREPORT, "", "Menu_NewCrossTabReport");
            oWizards.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_STANDARDREPORTWIZARD, "", "Menu_StandardReportWizard");
            oWizards.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_LABELREPORTWIZARD, "", "Menu_LabelReportWizard");
            oWizards.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_CROSSTABREPORTWIZARD, "", "Menu_CrossTabReportWizard");
            // File: items 0, 1, 2 and 7 to 10 are the designer's; the preview window deletes them.
            oFile.AppendItem(oNew, "New");
            oFile.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_OPENREPORT, "", "Menu_OpenReport");
            oFile.AppendSeparator();
            oFile.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_FILECLOSE, ReportPro3_Rdd.Functions.rpLangString(4327u), "Menu_FileClose");
            oFile.AppendSeparator();
            oFile.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PRINT, ReportPro3_Rdd.Functions.rpLangString(4084u), "Menu_Print");
            oFile.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PRINTEXPORT, ReportPro3_Rdd.Functions.rpLangString(4193u), "Menu_PrintExport");
            oFile.AppendSeparator();
            oFile.AppendItem(oWizards, "Wizards");
            oFile.AppendSeparator();
            oFile.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_FILEEXIT, "", "Menu_FileExit");
            oPage.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGEFIRST, ReportPro3_Rdd.Functions.rpLangString(4074u), "Menu_PageFirst");
            oPage.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGEPRIOR, ReportPro3_Rdd.Functions.rpLangString(4082u), "Menu_PagePrior");
            oPage.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGENEXT, ReportPro3_Rdd.Functions.rpLangString(4080u), "Menu_PageNext");
            oPage.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGELAST, ReportPro3_Rdd.Functions.rpLangString(4078u), "Menu_PageLast");
            oPage.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGEGOTO, ReportPro3_Rdd.Functions.rpLangString(4076u), "Menu_PageGoto");
            oPage.AppendSeparator();
            oPage.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGESINGLE, ReportPro3_Rdd.Functions.rpLangString(4199u), "Menu_PageSingle");
            oPage.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGEDOUBLE, ReportPro3_Rdd.Functions.rpLangString(4200u), "Menu_PageDouble");
            oPage.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGEAUTOSIZE, ReportPro3_Rdd.Functions.rpLangString(4201u), "Menu_PageAutoSize");
            oWindow.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_WINDOWCASCADE, "", "Menu_WindowCascade");
            oWindow.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_WINDOWTILE, "", "Menu_WindowTile");
            oWindow.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_WINDOWTILEHORIZONTAL, "", "Menu_WindowTileHorizontal");
            oHelp.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_HELPINDEX, "", "Menu_HelpIndex");
            oHelp.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_HELPUSINGHELP, "", "Menu_HelpUsingHelp");
            oHelp.AppendItem(ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_HELPABOUT, "", "Menu_HelpAbout");
            AppendItem(oFile, "File");
            AppendItem(oPage, "Page");
            AppendItem(oWindow, "Window");
            AppendItem(oHelp, "Help");
        }
    }

    /// <summary>The preview's keys: Ctrl+P prints, PgUp/PgDn, Home and End turn the pages, Ctrl+G goes to a page.</summary>
    public class rpPreviewMenuAccelerator : cAccelerator
    {
        public rpPreviewMenuAccelerator(params __Usual[] args) : base(args)
        {
            AddAccelerator(80, true, ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PRINT);
            AddAccelerator(33, false, ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGEPRIOR);
            AddAccelerator(34, false, ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGENEXT);
            AddAccelerator(36, false, ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGEFIRST);
            AddAccelerator(35, false, ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGELAST);
            AddAccelerator(71, true, ReportPro3_Designer.Functions.IDM_RPPREVIEWMENU_MENU_PAGEGOTO);
        }
    }

    public partial class rpPrintPreviewDlg
    {
        /// <summary>rpPrintPreviewDlg(oOwner, oPrinter)</summary>
        public rpPrintPreviewDlg(params __Usual[] args) : base(args) { }
    }

    public partial class rpPrintPreviewMDIChild
    {
        /// <summary>rpPrintPreviewMDIChild(oOwner, oPrinter)</summary>
        public rpPrintPreviewMDIChild(params __Usual[] args) : base(args) { }
    }
}
