/*
 * MDI child window that hosts one report being designed. It holds the rpReport, the ruler, band
 * and tab bars, the current section number and a ten-slot undo list. AddUndo saves the current
 * report to a new temp file and rotates the undo list, deleting the oldest file. Show connects the
 * report to its data source before showing the window. IsValid and Names read straight through to
 * oRpReport. Most other properties and event handlers return fixed values.
 */
namespace ReportPro3
{
    public class rpDesigner : Classmate.cMDIChild
    {
        /// <summary>
        /// Used without a null check by IsValid, Names and AddUndo, so it must be set before any of
        /// them runs. Show is the only member here that checks it for null.
        /// </summary>
        public ReportPro3.rpReport oRpReport;
        public ReportPro3.rpRulerBar oRulerBar;
        public ReportPro3.rpBandBar oBandBar;
        public ReportPro3.rpTabBar oTabBar;
        // logical
        public bool lReportUpdated;
        // numeric
        public int nSection;
        // logical
        protected bool lBkGndMode;
        // numeric
        public uint nWorkTool;
        public Classmate.cMultiLineEdit oEdit;
        /// <summary>
        /// Created with ten elements in the constructor. Slot 1 (index 0) holds the oldest undo
        /// file and slot 10 (index 9) the newest. Slots stay NIL until AddUndo fills them.
        /// </summary>
        protected XSharp.__Array aUndo;
        public ReportPro3.rpFieldWizardDlg oFieldWizard;
        public virtual bool BackGroundMode
        {
        	get
        	{
        		return false;
        	}
        	set
        	{
        		var x = value;
        	}
        }
        public override string Caption
        {
        	set
        	{
        		var x = value;
        	}
        }
        public virtual int GridHResolution
        {
        	get
        	{
        		return 0;
        	}
        }
        public virtual bool GridIsOn
        {
        	get
        	{
        		return false;
        	}
        }
        public virtual int GridVResolution
        {
        	get
        	{
        		return 0;
        	}
        }
        public virtual Classmate.cIDropTarget IDropTarget
        {
        	get
        	{
        		// Returns oIDropTarget inherited from cMDIChild.
        		return this.oIDropTarget;
        	}
        }
        public virtual bool IsValid
        {
        	get
        	{
        		// Throws NullReferenceException when no report is loaded, because oRpReport is
        		// dereferenced directly.
        		return this.oRpReport.IsValid;
        	}
        }
        public virtual XSharp.__Array Names
        {
        	get
        	{
        		// Same null requirement as IsValid: oRpReport must be set.
        		return this.oRpReport.aNames;
        	}
        }
        public virtual ReportPro3.rpPrinter Printer
        {
        	get
        	{
        		return null;
        	}
        }
        public virtual bool ProofIsOn
        {
        	get
        	{
        		return false;
        	}
        }
        public virtual ReportPro3.rpSection Section
        {
        	get
        	{
        		return null;
        	}
        }
        public virtual int SectionNo
        {
        	get
        	{
        		// Reads nSection directly, so the value is whatever was last stored in that public
        		// field.
        		return this.nSection;
        	}
        	set
        	{
        		var x = value;
        	}
        }
        public virtual XSharp.__Array Sections
        {
        	get
        	{
        		return null;
        	}
        }
        public virtual bool SnapIsOn
        {
        	get
        	{
        		return false;
        	}
        }
        public virtual Classmate.cBoundingBox WorkArea
        {
        	get
        	{
        		return null;
        	}
        }
        /// <summary>
        /// Clipper calling convention with parameters oParent, nStyle. The base constructor gets an
        /// empty argument array, so neither value reaches cMDIChild.
        /// </summary>
        [XSharp.Internal.ClipperCallingConventionAttribute(new[] {"oParent","nStyle"})]
        public rpDesigner([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] _p_args) : base (new XSharp.__Usual[0])
        {
            int __pcount = _p_args != null ? _p_args.Length : 0;
            XSharp.__Usual oParent = __pcount >= 1 ? _p_args[0] : XSharp.__Usual._NIL;
            XSharp.__Usual nStyle = __pcount >= 2 ? _p_args[1] : XSharp.__Usual._NIL;
            // Exactly ten slots are required, because AddUndo always writes index 9.
            this.aUndo = XSharp.RT.Functions.ArrayNew(10u);
        }
        public virtual bool _NewReport(int nReportType, string cDataDict)
        {
            return false;
        }
        /// <summary>
        /// Keeps the last ten saved states of the report as temp files. Slot 1's file is deleted if
        /// the slot holds one. ADel then shifts slots 2 to 10 down by one and sets slot 10 to NIL.
        /// A fresh "UND" temp file name is stored in slot 10, and the report is written to it.
        /// During the first nine calls slot 1 is still NIL, so nothing is deleted. On the eleventh
        /// call the oldest file is removed and the other nine move down one slot. oRpReport must be
        /// set.
        /// </summary>
        public virtual void AddUndo()
        {
            // if not NIL(aUndo[1])             
            if (!XSharp.RT.Functions.IsNil(this.aUndo[0]))
            {
            
                // cmDeleteFile(aUndo[1])          
                Classmate_Function.Functions.cmDeleteFile(((string) this.aUndo[0]));
            }
            // ADel(aUndo, 1)                      
            XSharp.RT.Functions.ADel(this.aUndo,1u);
            // aUndo[10] := TempFile("UND")       
            this.aUndo[9] = ReportPro3_Rdd.Functions.TempFile("UND");
            // oRpReport:WriteRpt2File(aUndo[10])  
            this.oRpReport.WriteRpt2File(((string) this.aUndo[9]));
        }
        public override bool Destroy()
        {
            return false;
        }
        public virtual void FieldWizardShow(bool lShow)
        {
        
        }
        public virtual void ForcePaint()
        {
        
        }
        public virtual bool LoadReport(string cFile, string cDataDict)
        {
            return false;
        }
        public virtual void MenuInitialize()
        {
        
        }
        public virtual bool NewCrossTabReport(string cDataDict)
        {
            return false;
        }
        public virtual bool NewLabelReport(string cDataDict)
        {
            return false;
        }
        public virtual bool NewReport(string cDataDict)
        {
            return false;
        }
        public virtual bool QueryCanClose()
        {
            return true;
        }
        public override bool Repaint()
        {
            return false;
        }
        public virtual void RepaintWorkArea()
        {
        
        }
        public virtual void ReportUpdated()
        {
        
        }
        public virtual bool SaveReport()
        {
            return false;
        }
        public virtual bool SaveReportAs()
        {
            return false;
        }
        public override bool Show(int nShowState)
        {
            // if oRpReport != NULL_OBJECT        
            if (this.oRpReport != null)
            {
            
                // oRpReport:Connect2Source()     
                this.oRpReport.Connect2Source();
            }
            // Connect2Source runs before base.Show, so the report is already linked to its data
            // when the window appears. The base Show result is returned unchanged.
            return base.Show(nShowState);
        }
        public virtual void Menu_ConfigureReport()
        {
        
        }
        public virtual void Menu_ConfigureReportPro()
        {
        
        }
        public virtual void Menu_CrossTabReportWizard()
        {
        
        }
        public virtual void Menu_FieldWizard()
        {
        
        }
        public virtual void Menu_FileClose()
        {
        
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
        public virtual void Menu_ObjectInspector()
        {
        
        }
        public virtual void Menu_OpenReport()
        {
        
        }
        public virtual void Menu_Print()
        {
        
        }
        public virtual void Menu_PrinterSetup()
        {
        
        }
        public virtual void Menu_PrintExport()
        {
        
        }
        public virtual void Menu_PrintPreview()
        {
        
        }
        public virtual void Menu_ProofMode()
        {
        
        }
        public virtual void Menu_Save()
        {
        
        }
        public virtual void Menu_SaveAs()
        {
        
        }
        public virtual void Menu_SectionCFG()
        {
        
        }
        public virtual void Menu_StandardReportWizard()
        {
        
        }
        public virtual void Menu_ToggleGrid()
        {
        
        }
        public virtual void Menu_ToggleSnap()
        {
        
        }
        public virtual void Menu_Undo()
        {
        
        }
        public virtual void Menu_WindowCascade()
        {
        
        }
        public virtual void Menu_WindowTile()
        {
        
        }
        public virtual void Menu_WindowTileHorizontal()
        {
        
        }
        public override int OnClose(Classmate.cEvent oEvent)
        {
            return 0;
        }
        public override int OnCommand(Classmate.cEvent oEvent)
        {
            return 0;
        }
        public override int OnControlFocusChange(Classmate.cControlFocusChangeEvent oEvent)
        {
            return 0;
        }
        public override int OnCreate(Classmate.cEvent oEvent)
        {
            return 0;
        }
        public override int OnEraseBackground(Classmate.cEvent oEvent)
        {
            return 0;
        }
        public override int OnGetDlgCode(Classmate.cEvent oEvent)
        {
            return 4;
        }
        public override int OnHelp(Classmate.cEvent oEvent)
        {
            return 0;
        }
        public override int OnIDropTarget_DragEnter(Classmate.cDropTargetEvent oEvent)
        {
            return 0;
        }
        public override int OnIDropTarget_DragLeave()
        {
            return 0;
        }
        public override int OnIDropTarget_DragOver(Classmate.cDropTargetEvent oEvent)
        {
            return 0;
        }
        public override int OnIDropTarget_Drop(Classmate.cDropTargetEvent oEvent)
        {
            return 0;
        }
        public override int OnKeyDown(Classmate.cKeyEvent oEvent)
        {
            return 0;
        }
        public override int OnKeyUp(Classmate.cKeyEvent oEvent)
        {
            return 0;
        }
        public override int OnMDIActivate(Classmate.cEvent oEvent)
        {
            return 0;
        }
        public override int OnMenuInit(Classmate.cMenuInitEvent oEvent)
        {
            return 0;
        }
        public override int OnMenuSelect(Classmate.cMenuSelectEvent oEvent)
        {
            return 0;
        }
        public override int OnMouseButtonDoubleClick(Classmate.cMouseEvent oEvent)
        {
            return 0;
        }
        public override int OnMouseButtonDown(Classmate.cMouseEvent oEvent)
        {
            return 0;
        }
        public override int OnMouseButtonUp(Classmate.cMouseEvent oEvent)
        {
            return 0;
        }
        public override int OnMouseMove(Classmate.cMouseEvent oEvent)
        {
            return 0;
        }
        public override int OnPaint(Classmate.cEvent oEvent)
        {
            return 0;
        }
        public override void OnReportEnd(object oReport)
        {
        
        }
        public override void OnReportStart(object oReport)
        {
        
        }
        public override int OnScrollBarChange(Classmate.cScrollBarChangeEvent oEvent)
        {
            return 0;
        }
        public override int OnSize(Classmate.cSizeEvent oEvent)
        {
            return 0;
        }
        public override int OnMouseWheel(Classmate.cMouseEvent oEvent)
        {
            return 0;
        }
    }
}
