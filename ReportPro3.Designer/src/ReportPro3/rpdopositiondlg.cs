/*
 * Declares the rpDialog subclass that edits a cBoundingBox's left, top, width and height through
 * four masked edits. The radio buttons oCCObjectCoords and oCCHumanCoords switch the unit mode,
 * which lHumanCoords records. Values leave through the public __Usual fields Left, Top, Width and
 * Height. OnClose holds the logic: when the dialog ends with Result 1, it saves the lHumanCoords
 * choice to RpWin.INI in the work directory. It then hands the close to the base.
 */
using System;
using static XSharp.RT.Functions;
using XSharp;
using Classmate;
using Classmate_Function;

namespace ReportPro3
{
    public class rpDOPositionDlg : rpDialog
    {
        protected cTextControl oDCLeftText;
        protected cMaskedEdit oDCLeftEdit;
        protected cTextControl oDCTopText;
        protected cMaskedEdit oDCTopEdit;
        protected cTextControl oDCWidthText;
        protected cMaskedEdit oDCWidthEdit;
        protected cTextControl oDCHeightText;
        protected cMaskedEdit oDCHeightEdit;
        protected cRadioButton oCCObjectCoords;
        protected cRadioButton oCCHumanCoords;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        protected cGroupBox oDCGroupBox1;
        protected cGroupBox oDCGroupBox2;
        public __Usual Left;
        public __Usual Top;
        public __Usual Width;
        public __Usual Height;
        protected bool lActive;
        protected bool lHumanCoords;
        public virtual int Edit2ObjCoord(cMaskedEdit oEdit, bool lHorizontal)
        {
            return 0;
        }
        public virtual bool InitParams(cBoundingBox oBB)
        {
            return false;
        }
        public virtual void ObjCoord2Edit(cMaskedEdit oEdit, int nValue, bool lHorizontal)
        {
        }
        public override int OnClose(cEvent oEvent)
        {
            // Only a Result of 1 writes the setting. Any other ending leaves the INI file as it
            // was, and the mode chosen in this session is not kept for next time.
            if (Result == 1)
            {
                // The path is WorkDir() joined directly to the file name, so it relies on
                // WorkDir() ending in a path separator. rpExportTypeDlg opens the same RpWin.INI.
                cIniFile oFile = new cIniFile(XSharp.Core.Functions.WorkDir() + "RpWin.INI");
                oFile.WriteString("Environment", "HumanCoordinates", lHumanCoords ? "TRUE" : "FALSE");
            }
            // The base handler runs on every path, after any write, so the close goes ahead
            // whatever Result was.
            return base.OnClose(oEvent);
        }
        public override int OnControlClick(cControlClickEvent oEvent)
        {
            return 0;
        }
        public override int OnEditChange(cControlEvent oEvent)
        {
            return 0;
        }
    }
}
