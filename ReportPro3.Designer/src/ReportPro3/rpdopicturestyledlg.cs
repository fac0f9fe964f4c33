/*
 * Declares the rpDialog subclass for an rpPicture's style. Three radio buttons, oCCFileBtn,
 * oCCExpFileBtn and oCCExpBMPBtn, sit in a source group box, with two speed buttons beside a
 * single-line source edit, check boxes for retaining aspect and embedding, and Apply All, OK and
 * Cancel buttons. The picture and its section are kept in oObject and oSection. Results leave
 * through the public __Usual fields Source, Expression, ExpIsFile, RetainAspectRatio and
 * EmbedPicture.
 */
using static XSharp.RT.Functions;
using Classmate;
using ReportPro3_Rdd;
using XSharp;

namespace ReportPro3
{
    public class rpDOPictureStyleDlg : rpDialog
    {
        protected rpDOExampleControl oDCDOExample;
        protected cGroupBox oDCSourceGroup;
        protected cRadioButton oCCFileBtn;
        protected cRadioButton oCCExpFileBtn;
        protected cRadioButton oCCExpBMPBtn;
        protected cSpeedButton oCCFileNameBtn;
        protected cSpeedButton oCCExpressionBtn;
        protected cSingleLineEdit oDCSourceEdit;
        protected cCheckBox oDCRetainAspectBtn;
        protected cCheckBox oDCEmbedPictureBtn;
        protected cPushButton oCCApplyAllBtn;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        protected rpPicture oObject;
        protected rpBaseSection oSection;
        protected bool lActive;
        /// <summary>
        /// This read-only property is set once to default(__Usual), so only an override makes it
        /// return anything else.
        /// </summary>
        public virtual __Usual SourceExp { get; } = default(__Usual);
        public __Usual Source;
        public __Usual Expression;
        public __Usual ExpIsFile;
        public __Usual RetainAspectRatio;
        public __Usual EmbedPicture;
        public virtual void EnableControls()
        {
        }
        public virtual void ExpressionBtn()
        {
        }
        public virtual void FileNameBtn()
        {
        }
        public virtual bool InitParams(rpPicture oPicture, rpBaseSection oSection, bool lPoly)
        {
            return false;
        }
        public override int OnClose(cEvent oEvent)
        {
            return 0;
        }
        public override int OnControlClick(cControlClickEvent oEvent)
        {
            return 0;
        }
        public virtual void SetPictureStyle()
        {
        }
    }
}
