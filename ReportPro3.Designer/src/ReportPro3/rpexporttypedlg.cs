/*
 * Lets the user pick an export format and remembers the pick. InitParams sets the captions from
 * language strings and fills the combo box with five pairs of display text and exporter object. It
 * reselects the text last saved under Internal/ExportLast in RpWin.INI, shows the dialog, and
 * returns true only when it ended with 1. ExportObject follows the item's exporter: it is set in
 * InitParams and again on each list selection, which also sets whether the Advanced button is
 * enabled. OkBtn saves the current item's text back to the INI and ends with 1.
 */
using System.Text;
using static XSharp.RT.Functions;
using ReportPro3_Rdd;
using XSharp;
using Classmate;

namespace ReportPro3
{
    public partial class rpExportTypeDlg : rpDialog
    {
        protected cTextControl oDCMessage;
        protected cComboBox oDCExportType;
        protected cPushButton oCCAdvancedBtn;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        public rpExportBase ExportObject;

        public virtual void AdvancedBtn()
        {
            ExportObject.AdvancedOptions(this);
        }
        public virtual bool InitParams()
        {
            cHelpTopic = "Export";
            Caption = Functions.rpLangString(4180);
            oDCMessage.Caption = Functions.rpLangString(4182);
            oCCOkBtn.Caption = Functions.rpLangString(4005);
            oCCCancelBtn.Caption = Functions.rpLangString(4002);
            oCCAdvancedBtn.Caption = Functions.rpLangString(4181);
            // Each entry is a two-element array of display text and exporter instance. The code
            // later casts CurrentItemValue to rpExportBase, which shows the second element is the
            // value each item carries.
            __Array x = new __Array(new __Usual[] {
                         new __Array(new __Usual[] { Functions.rpLangString(4185), (__Usual)(new rpExportRTF()) }),
                         new __Array(new __Usual[] { Functions.rpLangString(4186), (__Usual)(new rpExportHTML()) }),
                         new __Array(new __Usual[] { Functions.rpLangString(4194), (__Usual)(new rpExportASCII()) }),
                         new __Array(new __Usual[] { "ReportPro " + Functions.rpLangString(4325), (__Usual)(new rpExportRPA()) }),
                         new __Array(new __Usual[] { "Acrobat PDF", (__Usual)(new rpExportPDF()) }) });
            oDCExportType.FillUsing(x);
            cIniFile oFile = new cIniFile(XSharp.Core.Functions.WorkDir() + "RpWin.INI");
            // If the saved text matches no item (the default is an empty string), CurrentItemNo is
            // -1 and the next line selects entry 0.
            oDCExportType.CurrentItem = oFile.GetString("Internal", "ExportLast", "");
            if (oDCExportType.CurrentItemNo == -1) oDCExportType.CurrentItemNo = 0;
            ExportObject = (rpExportBase)__Usual.ToObject(oDCExportType.CurrentItemValue);
            // The null check covers an item that carries no object; in that case the Advanced
            // button is left as it is.
            if (ExportObject != null && !ExportObject.HasAdvancedOptions)
            {
                oCCAdvancedBtn.Hide();
            }
            // Result is read straight after Show, so this relies on Show returning only once the
            // dialog has ended.
            Show(1);
            return Result == 1;
        }
        public override void OkBtn()
        {
            cIniFile oFile = new cIniFile(XSharp.Core.Functions.WorkDir() + "RpWin.INI");
            // The display text is stored rather than an index, and InitParams matches it back
            // through CurrentItem. The saved choice is therefore found again only while that text
            // stays the same.
            oFile.WriteString("Internal", "ExportLast", oDCExportType.CurrentItem);
            EndDialog(1);
        }
        public override int OnListBoxSelect(cControlEvent oEvent)
        {
            ExportObject = (rpExportBase)__Usual.ToObject(oDCExportType.CurrentItemValue);
            // HasAdvancedOptions is read here with no null check, so every list item must carry an
            // exporter.
            oCCAdvancedBtn.Enabled = ExportObject.HasAdvancedOptions;
            return base.OnListBoxSelect(oEvent);
        }
    }
}
