/*
 * Declares several designer dialogs, two report wizards and the hierarchical list items that the
 * dialogs use. The dialogs keep their controls in protected fields and expose values through
 * read-only virtual properties. rpPageSetupDlg switches which paper-size inputs are editable.
 * rpPrintGoPageDlg and rpPrintMsgDlg set captions from language strings after base initialisation.
 * rpReportLogDlg counts failed password attempts in nTries and closes after the third.
 * rpVariablesDlg reorders variables by swapping two array entries, rebuilding its list box from
 * the array, storing the array in the section and reloading the edits, in that order.
 */
using System.Runtime.CompilerServices;
using XSharp;
using VO = XSharp.VO;
using Xs = XSharp;
namespace ReportPro3
{
    using global::Classmate;
    using global::ReportPro3_Rdd;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    
    /// <summary>
    /// The rpLabelListDlg class.
    /// </summary>
    public class rpLabelListDlg : rpDialog
    {

        #region ("Initialization")
        
        protected Classmate.cListBox oDCLabelListBox;
        
        protected Classmate.cPushButton oCCOkBtn;
        
        protected Classmate.cPushButton oCCCancelBtn;
        
        protected XSharp.__Array aConfig;
        
        protected uint nEle;
        
        /// <summary>
        /// Each layout value below is a read-only virtual property: it has a getter only, so a
        /// subclass changes a value by overriding it, not by assigning to it.
        /// </summary>
        public virtual int BottomMargin { 
            get {
                return 0;
            }
        }
        
        public virtual int ColHeight { 
            get {
                return 0;
            }
        }
        
        public virtual int Columns { 
            get {
                return 0;
            }
        }
        
        public virtual int ColWidth { 
            get {
                return 0;
            }
        }
        
        public virtual int HColGap { 
            get {
                return 0;
            }
        }
        
        public virtual string LabelName { 
            get {
                return "";
            }
        }
        
        public virtual bool LandScape { 
            get {
                return false;
            }
        }
        
        public virtual int LeftMargin { 
            get {
                return 0;
            }
        }
        
        public virtual int PaperLength { 
            get {
                return 0;
            }
        }
        
        public virtual int PaperSize { 
            get {
                return 0;
            }
        }
        
        public virtual int PaperWidth { 
            get {
                return 0;
            }
        }
        
        public virtual int RightMargin { 
            get {
                return 0;
            }
        }
        
        public virtual int TopMargin { 
            get {
                return 0;
            }
        }
        
        public virtual int VColGap { 
            get {
                return 0;
            }
        }
        
        public virtual bool InitParams()
        {
            return false;
        }
        #endregion
        
        #region ("Events")
        
        public override int OnClose(Classmate.cEvent oEvent)
        {
            return 0;
        }
        
        public override int OnControlClick(Classmate.cControlClickEvent oEvent)
        {
            return 0;
        }
        #endregion
    }
    
    /// <summary>
    /// The rpLabelWizard class.
    /// </summary>
    public class rpLabelWizard : rpBaseWizard
    {
        #region ("Initialization")
        
        /// <summary>
        /// Takes cDataDict as a string; ProduceReport below overrides the rpBaseWizard method of
        /// the same name.
        /// </summary>
        public virtual bool InitParams(string cDataDict)
        {
            return false;
        }
        #endregion
        
        #region ("Report")
        
        public override void ProduceReport()
        {
        }
        #endregion
    }
    
    /// <summary>
    /// The rpObjInspectDlg class.
    /// </summary>
    public class rpObjInspectDlg : rpDialog
    {

        #region ("Initialization")
        
        /// <summary>
        /// Hierarchical list box for the inspected objects; _AddAttributes pairs an rpObjInspItem
        /// with an rpRectangle, and _AddSubItems pairs one with an X# array of attributes.
        /// </summary>
        protected rpHierarchicalListBox oDCObjList;
        
        protected Classmate.cPushButton oCCCloseBtn;
        
        public virtual void _AddAttributes(rpObjInspItem oItem, rpRectangle oObj)
        {
        }
        
        public virtual void _AddSubItems(rpObjInspItem oItem, XSharp.__Array aAttribs)
        {
        }
        
        public virtual XSharp.__Array _BuildHierarchy()
        {
            return null;
        }
        
        public virtual bool InitParams()
        {
            return false;
        }
        #endregion
        
        #region ("Events")
        
        public override int OnContextMenu(Classmate.cEvent oEvent)
        {
            return 0;
        }
        
        public override int OnGetMinMaxInfo(Classmate.cEvent oEvent)
        {
            return 0;
        }
        
        public override int OnSize(Classmate.cSizeEvent oEvent)
        {
            return 0;
        }
        #endregion
        
        #region ("Operations")
        
        public virtual void Refresh()
        {
        }
        #endregion
    }
    
    /// <summary>
    /// The rpObjInspItem class.
    /// </summary>
    public class rpObjInspItem : rpHLB_Item
    {
        
        /// <summary>
        /// Typed as object, so an entry can carry any kind of value.
        /// </summary>
        public object Obj;
        
        /// <summary>
        /// Five positional arguments, the last being the object; as in the other items, the params
        /// array is unpacked by count.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cText", "nBMRow", "lCanOpen", "lIsOpen", "oObj" })]
        public rpObjInspItem([System.Runtime.CompilerServices.CompilerGenerated()] params XSharp.__Usual[] x) : 
                base(new XSharp.__Usual[0])
        {
            // A null array counts as zero arguments. Example: with three arguments, cText, nBMRow
            // and lCanOpen take x[0] to x[2], and lIsOpen and oObj are NIL.
            int y = (x != null ? x.Length : 0);
            XSharp.__Usual cText = (y >= 1 ? x[0] : XSharp.__Usual._NIL);
            XSharp.__Usual nBMRow = (y >= 2 ? x[1] : XSharp.__Usual._NIL);
            XSharp.__Usual lCanOpen = (y >= 3 ? x[2] : XSharp.__Usual._NIL);
            XSharp.__Usual lIsOpen = (y >= 4 ? x[3] : XSharp.__Usual._NIL);
            XSharp.__Usual oObj = (y >= 5 ? x[4] : XSharp.__Usual._NIL);
        }
    }
    
    /// <summary>
    /// The rpPageSetupDlg class.
    /// </summary>
    public class rpPageSetupDlg : rpDialog
    {

        #region ("Initialization")
        
        /// <summary>
        /// Four label and masked-edit pairs for the left, top, right and bottom margins, grouped
        /// under oDCMarginsGroup.
        /// </summary>
        protected Classmate.cGroupBox oDCMarginsGroup;
        
        protected Classmate.cTextControl oDCLeftMarginText;
        
        protected Classmate.cMaskedEdit oDCLeftMarginEdit;
        
        protected Classmate.cTextControl oDCTopMarginText;
        
        protected Classmate.cMaskedEdit oDCTopMarginEdit;
        
        protected Classmate.cTextControl oDCRightMarginText;
        
        protected Classmate.cMaskedEdit oDCRightMarginEdit;
        
        protected Classmate.cTextControl oDCBottomMarginText;
        
        protected Classmate.cMaskedEdit oDCBottomMarginEdit;
        
        /// <summary>
        /// Paper group: size and source combo boxes, orientation radio buttons, and the custom-size
        /// check box that EnableControls reads.
        /// </summary>
        protected Classmate.cGroupBox oDCPageSizeGroup;
        
        protected Classmate.cComboBox oDCPaperSizes;
        
        protected Classmate.cComboBox oDCPaperSource;
        
        protected Classmate.cRadioButton oCCPortraitBtn;
        
        protected Classmate.cRadioButton oCCLandscapeBtn;
        
        protected Classmate.cCheckBox oDCCustomSizeBtn;
        
        /// <summary>
        /// Width and length masked edits, editable only while oDCCustomSizeBtn is checked, as set
        /// by EnableControls.
        /// </summary>
        protected Classmate.cTextControl oDCPageWidthText;
        
        protected Classmate.cMaskedEdit oDCPaperWidthEdit;
        
        protected Classmate.cTextControl oDCPageLengthText;
        
        protected Classmate.cMaskedEdit oDCPaperLengthEdit;
        
        protected Classmate.cPushButton oCCOkBtn;
        
        protected Classmate.cPushButton oCCCancelBtn;
        
        protected Classmate.cPrinter oPrinter;
        
        protected XSharp.__Array aPapers;
        
        protected bool lActive;
        
        public virtual int BottomMargin { 
            get {
                return 0;
            }
        }
        
        public virtual bool Landscape { 
            get {
                return false;
            }
        }
        
        public virtual int LeftMargin { 
            get {
                return 0;
            }
        }
        
        public virtual int PaperBin { 
            get {
                return 0;
            }
        }
        
        public virtual int PaperLength { 
            get {
                return 0;
            }
        }
        
        public virtual int PaperSize { 
            get {
                return 0;
            }
        }
        
        public virtual int PaperWidth { 
            get {
                return 0;
            }
        }
        
        public virtual int RightMargin { 
            get {
                return 0;
            }
        }
        
        public virtual int TopMargin { 
            get {
                return 0;
            }
        }
        
        /// <summary>
        /// Keeps the two ways of giving a paper size apart. When this method has run, either the
        /// size combo box is enabled or the width and length edits are, never both. Example:
        /// checking custom size locks the combo box and unlocks both edits; unchecking it does the
        /// reverse. Call it after the check box changes so the inputs match its state.
        /// </summary>
        public virtual void EnableControls()
        {
            if (oDCCustomSizeBtn.Checked)
            {
                this.oDCPaperSizes.Enabled = false;
                this.oDCPaperWidthEdit.Enabled = true;
                this.oDCPaperLengthEdit.Enabled = true;
            }
            else
            {
                this.oDCPaperSizes.Enabled = true;
                this.oDCPaperWidthEdit.Enabled = false;
                this.oDCPaperLengthEdit.Enabled = false;
            }
        }
        
        public virtual void GetPaperSize()
        {
        }
        
        public virtual bool InitParams(rpSection oSection)
        {
            return false;
        }
        #endregion
        
        #region ("Events")
        
        public override int OnControlClick(Classmate.cControlClickEvent oEvent)
        {
            return 0;
        }
        
        public override int OnListBoxSelect(Classmate.cControlEvent oEvent)
        {
            return 0;
        }
        #endregion
    }
    
    /// <summary>
    /// The rpPrintGoPageDlg class.
    /// </summary>
    public partial class rpPrintGoPageDlg : Classmate.cPrintGoPageDialog
    {
        
        /// <summary>
        /// Runs before the base handler: when wParam equals 2, CancelBtn runs first. The base
        /// OnCommand still receives the same event afterwards, and its result is returned, so the
        /// inherited handling is kept.
        /// </summary>
        public override int OnCommand(Classmate.cEvent oEvent)
        {
            if (oEvent.wParam == 2u)
            {
                this.CancelBtn();
            }
            return base.OnCommand(oEvent);
        }
        
        public override Classmate.cWindow PostInit(Classmate.cWindow oParent, XSharp.__Usual uExtra)
        {
            // Base PostInit runs first, so any caption that base initialisation sets is replaced
            // by the lines after it; the dialog returns itself.
            base.PostInit(oParent, uExtra);
            this.Caption = ReportPro3_Rdd.Functions.rpLangString(4202u);
            oDCFixedText.Caption = ReportPro3_Rdd.Functions.rpLangString(4098u);
            // Ids 4005 and 4002 are the same ones rpReportLogDlg uses for its OK and Cancel button
            // captions.
            oCCOkBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4005u);
            oCCCancelBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4002u);
            return this;
        }
    }
    
    /// <summary>
    /// The rpPrintMsgDlg class.
    /// </summary>
    public partial class rpPrintMsgDlg : Classmate.cPrintMsgDialog
    {
        
        public override Classmate.cWindow PostInit(Classmate.cWindow oParent, XSharp.__Usual uExtra)
        {
            // Same order as rpPrintGoPageDlg.PostInit: base first, then only the Cancel caption is
            // replaced, with the shared id 4002.
            base.PostInit(oParent, uExtra);
            oCCCancelBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4002u);
            return this;
        }
    }
    
    /// <summary>
    /// The rpReportCfgDlg class.
    /// </summary>
    public class rpReportCfgDlg : rpDialog
    {

        #region ("Initialization")
        
        /// <summary>
        /// Title, comments and print-to-file rows, each a text label before its edit; the comments
        /// use a multi-line edit.
        /// </summary>
        protected Classmate.cTextControl oDCTitleText;
        
        protected Classmate.cSingleLineEdit oDCTitleEdit;
        
        protected Classmate.cTextControl oDCCommentsText;
        
        protected Classmate.cMultiLineEdit oDCCommentsEdit;
        
        protected Classmate.cTextControl oDCPrintToFileText;
        
        protected Classmate.cSingleLineEdit oDCPrintToFileEdit;
        
        protected Classmate.cCheckBox oDCSupport1ofN;
        
        /// <summary>
        /// Grid spacing group: horizontal and vertical masked edits plus Inches and Pixels radio
        /// buttons.
        /// </summary>
        protected Classmate.cGroupBox oDCGridGroup;
        
        protected Classmate.cTextControl oDCHorzGridText;
        
        protected Classmate.cMaskedEdit oDCHorizontalGridEdit;
        
        protected Classmate.cTextControl oDCVertGridText;
        
        protected Classmate.cMaskedEdit oDCVerticalGridEdit;
        
        protected Classmate.cRadioButton oCCInchesBtn;
        
        protected Classmate.cRadioButton oCCPixelsBtn;
        
        /// <summary>
        /// Password group, with a second edit for typing the same password again.
        /// </summary>
        protected Classmate.cGroupBox oDCPasswordGroup;
        
        protected Classmate.cTextControl oDCPasswordText;
        
        protected Classmate.cSingleLineEdit oDCPasswordEdit;
        
        protected Classmate.cTextControl oDCRetypePasswordText;
        
        protected Classmate.cSingleLineEdit oDCRetypePasswordEdit;
        
        protected Classmate.cPushButton oCCOkBtn;
        
        protected Classmate.cPushButton oCCCancelBtn;
        
        public bool IsPixels;
        
        private string cPassword;
        
        /// <summary>
        /// HGrid, VGrid, Password, PrintFileName, ReportComments, ReportTitle and Support1ofN are
        /// read-only virtual properties named after the edits above.
        /// </summary>
        public virtual int HGrid { 
            get {
                return 0;
            }
        }
        
        public virtual string Password { 
            get {
                return "";
            }
        }
        
        public virtual string PrintFileName { 
            get {
                return "";
            }
        }
        
        public virtual string ReportComments { 
            get {
                return "";
            }
        }
        
        public virtual string ReportTitle { 
            get {
                return "";
            }
        }
        
        public virtual bool Support1ofN { 
            get {
                return false;
            }
        }
        
        public virtual int VGrid { 
            get {
                return 0;
            }
        }
        
        public virtual bool InitParams(rpReport oRpReport)
        {
            return false;
        }
        #endregion
        
        #region ("Events")
        
        public override void OkBtn()
        {
        }
        
        public override int OnControlClick(Classmate.cControlClickEvent oEvent)
        {
            return 0;
        }
        #endregion
    }
    
    /// <summary>
    /// The rpReportLogDlg class.
    /// </summary>
    public partial class rpReportLogDlg : rpDialog
    {

        #region ("variables")
        
        protected Classmate.cTextControl oDCPasswordText;
        
        protected Classmate.cSingleLineEdit oDCPassword;
        
        protected Classmate.cPushButton oCCOkBtn;
        
        protected Classmate.cPushButton oCCCancelBtn;
        
        /// <summary>
        /// Stored password in the form Decrypt takes; InitParams sets it, and OkBtn decrypts it for
        /// each comparison.
        /// </summary>
        private string cPassword;
        
        /// <summary>
        /// Failed OkBtn attempts in the current prompt: InitParams resets it to 0, and the dialog
        /// ends with 0 when it reaches 3.
        /// </summary>
        protected uint nTries;
        #endregion

        #region ("Initialization")
        
        /// <summary>
        /// Shows the password prompt and returns true only when Result is 7, the code OkBtn passes
        /// to EndDialog on a match. Three failed attempts end the dialog with 0, which yields
        /// false.
        /// </summary>
        public virtual bool InitParams(string cPassword)
        {
            this.cHelpTopic = "";
            this.Caption = ReportPro3_Rdd.Functions.rpLangString(5051u);
            oDCPasswordText.Caption = ReportPro3_Rdd.Functions.rpLangString(4930u);
            oCCOkBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4005u);
            oCCCancelBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4002u);
            // OkBtn reads cPassword and nTries, so both are set before Show; Result is read right
            // after Show returns.
            this.cPassword = cPassword;
            nTries = 0;
            this.Show(1);
            return (this.Result == 7);
        }
        #endregion
        
        #region ("Operations")
        
        /// <summary>
        /// Compares the passwords without regard to case: the input is trimmed and upper-cased, the
        /// decrypted stored password is upper-cased, and the two must be equal. Example: typing "
        /// abc " gives "ABC", which matches a stored password that decrypts to "Abc".
        /// </summary>
        public override void OkBtn()
        {
            string cPass = "";
            cPass = XSharp.Core.Functions.Upper(XSharp.Core.Functions.AllTrim(oDCPassword.TextValue));
            bool lValid = (cPass == XSharp.Core.Functions.Upper(ReportPro3_Rdd.Functions.Decrypt(cPassword, "")));
            if (lValid)
            {
                this.EndDialog(7);
            }
            else
            {
                // Each mismatch shows an error and counts the attempt. After attempts 1 and 2,
                // focus returns to the password edit for another try; the third makes nTries 3 and
                // ends the dialog with 0.
                ReportPro3_Rdd.Functions.ErrorMsg(this, ReportPro3_Rdd.Functions.rpLangString(4203u), ReportPro3_Rdd.Functions.rpLangString(5032u));
                nTries = (nTries + 1);
                if (nTries < 3)
                {
                    this.oDCPassword.SetFocus();
                }
                else
                {
                    this.EndDialog(0);
                }
            }
        }
        #endregion
    }
    
    /// <summary>
    /// The rpSectionCfgDlg class.
    /// </summary>
    public class rpSectionCfgDlg : rpBaseSectionCFGDlg
    {

        #region ("Initialization")
        
        protected rpHierarchicalListBox oDCDSListBox;
        
        protected Classmate.cTextControl oDCStatusText;
        
        protected Classmate.cPushButton oCCCloseBtn;
        
        protected rpDesigner oDesigner;
        
        protected bool lChanged;
        
        /// <summary>
        /// Typed rpSectionCfgItem, the item class declared below, not rpGWSectionCfgItem.
        /// </summary>
        protected rpSectionCfgItem oItem;
        
        protected XSharp.__Array aMenuOptions;
        
        protected rpSection oParSection;
        
        public virtual void _AddKids(XSharp.__Array aTarget, rpBaseDataSourceItem oParent, XSharp.__Array aKids)
        {
        }
        
        public virtual XSharp.__Array _BuildHierarchy()
        {
            return null;
        }
        
        /// <summary>
        /// lAttribute is passed by reference, so the method can hand a second result back to the
        /// caller besides the returned item.
        /// </summary>
        public virtual rpSectionCfgItem _FindObject(XSharp.__Array aArray, rpBaseDataSourceItem oObject, ref bool lAttribute)
        {
            return null;
        }
        
        /// <summary>
        /// AddChild and DeleteChild override rpBaseSectionCFGDlg; both locate the change by parent
        /// and nPosition, and they carry an lAttribute flag of the same kind that _FindObject
        /// passes back.
        /// </summary>
        public override bool AddChild(rpBaseDataSourceItem oParent, rpBaseDataSourceItem oChild, int nPosition, bool lAttribute)
        {
            return false;
        }
        
        public override bool DeleteChild(rpBaseDataSourceItem oParent, int nPosition, bool lAttribute)
        {
            return false;
        }
        
        public virtual bool InitParams(rpDesigner oDesigner)
        {
            return false;
        }
        
        /// <summary>
        /// Clipper-convention method: its single argument arrives as element 0 of the params array
        /// and is NIL when the caller passes nothing or null.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oMenuEvent" })]
        public virtual void Menu_Select([System.Runtime.CompilerServices.CompilerGenerated()] params XSharp.__Usual[] x)
        {
            int y = (x != null ? x.Length : 0);
            XSharp.__Usual oMenuEvent = (y >= 1 ? x[0] : XSharp.__Usual._NIL);
        }
        #endregion
        
        #region ("Events")
        
        public override int OnClose(Classmate.cEvent oEvent)
        {
            return 0;
        }
        
        public override int OnContextMenu(Classmate.cEvent oEvent)
        {
            return 0;
        }
        
        public override int OnControlItemDrag(Classmate.cControlItemDragEvent oEvent)
        {
            return 0;
        }
        
        public override int OnGetMinMaxInfo(Classmate.cEvent oEvent)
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
        
        public override int OnListBoxSelect(Classmate.cControlEvent oEvent)
        {
            return 0;
        }
        
        public override int OnSize(Classmate.cSizeEvent oEvent)
        {
            return 0;
        }
        #endregion
        
        #region ("Operations")
        
        public override void Refresh()
        {
        }
        
        public virtual void UpdateStatus()
        {
        }
        #endregion
    }
    
    /// <summary>
    /// The rpSectionCfgItem class.
    /// </summary>
    public class rpSectionCfgItem : rpHLB_Item
    {
        /// <summary>
        /// Takes the same six positional arguments as rpGWSectionCfgItem, but unlike that class it
        /// declares no oParent or oChild fields of its own.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cText", "nBMRow", "lCanOpen", "lIsOpen", "oParent", "oChild" })]
        public rpSectionCfgItem([System.Runtime.CompilerServices.CompilerGenerated()] params XSharp.__Usual[] x) : 
                base(new XSharp.__Usual[0])
        {
            // Missing trailing arguments become NIL. Example: four arguments set cText through
            // lIsOpen and leave oParent and oChild NIL.
            int y = (x != null ? x.Length : 0);
            XSharp.__Usual cText = (y >= 1 ? x[0] : XSharp.__Usual._NIL);
            XSharp.__Usual nBMRow = (y >= 2 ? x[1] : XSharp.__Usual._NIL);
            XSharp.__Usual lCanOpen = (y >= 3 ? x[2] : XSharp.__Usual._NIL);
            XSharp.__Usual lIsOpen = (y >= 4 ? x[3] : XSharp.__Usual._NIL);
            XSharp.__Usual oParent = (y >= 5 ? x[4] : XSharp.__Usual._NIL);
            XSharp.__Usual oChild = (y >= 6 ? x[5] : XSharp.__Usual._NIL);
        }
    }
    
    /// <summary>
    /// The rpSectionTypeDlg class.
    /// </summary>
    public class rpSectionTypeDlg : rpDialog
    {

        #region ("Initialization")
        
        /// <summary>
        /// Section list plus a triggered check box; InitParams takes aSections and lAllowTrigger,
        /// and SectionType and Triggered are read-only properties.
        /// </summary>
        protected Classmate.cListBox oDCSectionListBox;
        
        protected Classmate.cCheckBox oDCTriggeredCheckBox;
        
        protected Classmate.cPushButton oCCOkBtn;
        
        protected Classmate.cPushButton oCCCancelBtn;
        
        public virtual int SectionType { 
            get {
                return 0;
            }
        }
        
        public virtual bool Triggered { 
            get {
                return false;
            }
        }
        
        public virtual bool InitParams(XSharp.__Array aSections, bool lAllowTrigger)
        {
            return false;
        }
        #endregion
        
        #region ("Events")
        
        public override int OnControlClick(Classmate.cControlClickEvent oEvent)
        {
            return 0;
        }
        
        public override int OnListBoxSelect(Classmate.cControlEvent oEvent)
        {
            return 0;
        }
        #endregion
    }
    
    /// <summary>
    /// The rpStandardWizard class.
    /// </summary>
    public class rpStandardWizard : rpBaseWizard
    {
        #region ("Initialization")
        
        /// <summary>
        /// Same shape as rpLabelWizard: InitParams takes cDataDict, and ProduceReport overrides the
        /// rpBaseWizard method.
        /// </summary>
        public virtual bool InitParams(string cDataDict)
        {
            return false;
        }
        #endregion
        
        #region ("Report")
        
        public override void ProduceReport()
        {
        }
        #endregion
    }
    
    /// <summary>
    /// The rpVariablesDlg class.
    /// </summary>
    public class rpVariablesDlg : rpDialog
    {

        #region ("Initialization")
        
        /// <summary>
        /// Drag-and-drop list with one entry per variable; SwapVars fills it with each rpVariable's
        /// cName as the text and the variable itself as the value.
        /// </summary>
        protected Classmate.cDragDropListBox oDCVariableList;
        
        protected Classmate.cTextControl oDCNameText;
        
        protected Classmate.cSingleLineEdit oDCNameEdit;
        
        protected Classmate.cTextControl oDCResetText;
        
        protected Classmate.cComboBox oDCResetLevel;
        
        protected Classmate.cTextControl oDCInitText;
        
        protected Classmate.cSingleLineEdit oDCInitialValueEdit;
        
        protected Classmate.cSpeedButton oCCIniExpBtn;
        
        /// <summary>
        /// EnableControls reads the update-level combo box's current value as a symbol.
        /// </summary>
        protected Classmate.cTextControl oDCUpdateText;
        
        protected Classmate.cComboBox oDCUpdateLevel;
        
        protected Classmate.cTextControl oDCExpText;
        
        protected Classmate.cSingleLineEdit oDCExpressionEdit;
        
        protected Classmate.cSpeedButton oCCExpBtn;
        
        protected Classmate.cPushButton oCCNewBtn;
        
        protected Classmate.cPushButton oCCDeleteBtn;
        
        protected Classmate.cPushButton oCCOKBtn;
        
        protected Classmate.cPushButton oCCCancelBtn;
        
        /// <summary>
        /// Up and Down buttons, which EnableUpDown enables from the current list position.
        /// </summary>
        protected Classmate.cPushButton oCCUpBtn;
        
        protected Classmate.cPushButton oCCDownBtn;
        
        /// <summary>
        /// Section whose aVars array SwapVars replaces with the reordered array.
        /// </summary>
        protected rpSection oSection;
        
        protected XSharp.__Array aSaveVars;
        
        /// <summary>
        /// Zero-based list position of the selected variable; SwapVars sets it to the destination
        /// position.
        /// </summary>
        protected int nCurrentEle;
        
        public virtual XSharp.__Array Variables { 
            get {
                return null;
            }
        }
        
        public virtual XSharp.__Array _GetVars()
        {
            return null;
        }

        #endregion
        
        #region ("Operations")
        
        public virtual void AddBlankVar()
        {
        }
        
        public virtual void DeleteBtn()
        {
        }
        
        /// <summary>
        /// Enables a move only where there is a neighbour: Up needs a position above 0, Down needs
        /// one below the last, and both need at least two entries. Example: with three entries at
        /// position 0, Up is disabled and Down enabled; at position 2 it is the other way round;
        /// with one entry both are disabled.
        /// </summary>
        public virtual void EnableUpDown()
        {
            bool lEnable = ((this.oDCVariableList.CurrentItemNo > 0) && (this.oDCVariableList.ItemCount >= 2));
            this.oCCUpBtn.Enabled = lEnable;
            lEnable = ((this.oDCVariableList.CurrentItemNo < (this.oDCVariableList.ItemCount - 1)) && (this.oDCVariableList.ItemCount >= 2));
            this.oCCDownBtn.Enabled = lEnable;
        }
        
        public virtual void EnableControls()
        {
            // The expression edit and its button are disabled only when the update level is
            // VU_CONSTANT, and any other level enables both; the combo box's current value must be
            // a symbol for this cast.
            bool lEnable = ((XSharp.__Symbol)oDCUpdateLevel.CurrentItemValue != ReportPro3_Rdd.Functions.VU_CONSTANT);
            this.oDCExpressionEdit.Enabled = lEnable;
            this.oCCExpBtn.Enabled = lEnable;
        }
        
        public virtual void ExpBtn()
        {
        }
        
        public virtual void IniExpBtn()
        {
        }
        
        public virtual bool InitParams(rpSection oSection)
        {
            return false;
        }
        
        public virtual void LoadEdits()
        {
        }
        
        public virtual void NewBtn()
        {
        }
        
        public override void OkBtn()
        {
        }
        #endregion
        
        #region ("Events")
        
        public override int OnClose(Classmate.cEvent oEvent)
        {
            return 0;
        }
        
        public override int OnControlFocusChange(Classmate.cControlFocusChangeEvent oEvent)
        {
            return 0;
        }
        
        public override int OnControlItemDrag(Classmate.cControlItemDragEvent oEvent)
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
        
        public override int OnListBoxSelect(Classmate.cControlEvent oEvent)
        {
            return 0;
        }
        
        public virtual bool ValidateAssignExp()
        {
            return false;
        }
        
        public virtual bool ValidateIniExp()
        {
            return false;
        }
        
        public virtual bool ValidateName()
        {
            return false;
        }
        
        public virtual bool ValidateVar()
        {
            return false;
        }
        #endregion
        
        #region ("Implementation")
        
        /// <summary>
        /// Swaps two variables given as zero-based list positions, then rebuilds the list. Adding 1
        /// here and subtracting 1 at each index leaves the original positions in effect. Example:
        /// SwapVars(1, 2) swaps array elements 1 and 2 and selects position 2.
        /// </summary>
        public virtual void SwapVars(int nFrom, int nTo)
        {
            nFrom += 1;
            nTo += 1;
            XSharp.__Array aArray = _GetVars();
            uint n = 0;
            uint nEle = 0;
            // Both entries are read before either is written, so these two locals are all the swap
            // needs.
            rpVariable oFromVar = (rpVariable)XSharp.__Usual.ToObject(aArray[nFrom - 1]);
            rpVariable oToVar = (rpVariable)XSharp.__Usual.ToObject(aArray[nTo - 1]);
            aArray[nFrom - 1] = oToVar;
            aArray[nTo - 1] = oFromVar;
            // The list is cleared and refilled from the whole array, so its order matches the
            // swapped array.
            this.oDCVariableList.Clear();
            nEle = XSharp.RT.Functions.ALen(aArray);
            for (n = 1 ; n <= nEle ; n += 1)
            {
                rpVariable oVar = (rpVariable)XSharp.__Usual.ToObject(aArray[(int)n - 1]);
                this.oDCVariableList.AddItem(oVar.cName, oVar);
            }
            // The reordered array is stored back into the section, so the section keeps the new
            // order too.
            this.oSection.aVars = aArray;
            // The selection and nCurrentEle follow the moved variable to its new position;
            // LoadEdits runs last, after the selection is set.
            this.oDCVariableList.CurrentItemNo = (nCurrentEle = (nTo - 1));
            LoadEdits();
        }
        
        /// <summary>
        /// Moves the selected variable one place down. ValidateVar must pass first; a swap then
        /// happens only with at least two entries and a position before the last. Example: with
        /// four entries at position 3, the order stays the same. The method returns true on every
        /// path.
        /// </summary>
        public virtual XSharp.__Usual DownBtn()
        {
            if (ValidateVar())
            {
                if (this.oDCVariableList.ItemCount >= 2)
                {
                    // This local hides the nCurrentEle field; SwapVars updates the field itself.
                    int nCurrentEle = (this.oDCVariableList.CurrentItemNo);
                    if (nCurrentEle < (this.oDCVariableList.ItemCount - 1))
                    {
                        SwapVars(nCurrentEle, nCurrentEle + 1);
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Mirror of DownBtn: once ValidateVar passes and there are at least two entries, it swaps
        /// the selected variable with the one above unless the selection is at position 0. The
        /// method returns true on every path.
        /// </summary>
        public virtual XSharp.__Usual UpBtn()
        {
            if (ValidateVar())
            {
                if (this.oDCVariableList.ItemCount >= 2)
                {
                    int nCurrentEle = (this.oDCVariableList.CurrentItemNo);
                    if (nCurrentEle > 0)
                    {
                        SwapVars(nCurrentEle, nCurrentEle - 1);
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
