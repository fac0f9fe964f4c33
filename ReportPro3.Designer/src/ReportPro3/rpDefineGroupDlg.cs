/*
 * Dialog that holds the controls for naming a group and entering its expression: labels, two
 * single-line edits, an expression speed button, and OK and Cancel buttons. It also holds the
 * section, group array, group object and usual value it works with. Its ExpBlock, Expression and
 * Name properties return empty values. InitParams, ValidateExp and ValidateName return false, and
 * OkBtn overrides the base dialog's handler with an empty body.
 */
namespace ReportPro3
{
    public class rpDefineGroupDlg : ReportPro3.rpDialog
    {
        public virtual XSharp.__Usual ExpBlock
        {
        	get
        	{
        		return default(XSharp.__Usual);
        	}
        }
        public virtual string Expression
        {
        	get
        	{
        		return "";
        	}
        }
        public virtual string Name
        {
        	get
        	{
        		return "";
        	}
        }
        // cTextControl
        protected Classmate.cTextControl oDCGroupNameText;
        // cSingleLineEdit
        protected Classmate.cSingleLineEdit oDCNameEdit;
        // cTextControl
        protected Classmate.cTextControl oDCGroupExpText;
        // cSingleLineEdit
        protected Classmate.cSingleLineEdit oDCExpEdit;
        // cSpeedButton
        protected Classmate.cSpeedButton oCCExpBtn;
        // cPushButton
        protected Classmate.cPushButton oCCOKBtn;
        // cPushButton
        protected Classmate.cPushButton oCCCancelBtn;
        /// <summary>
        /// Section, group array and group object are the same three things InitParams takes as
        /// parameters.
        /// </summary>
        protected ReportPro3.rpSection oSection;
        protected XSharp.__Array aGroup;
        protected ReportPro3.rpGroup oGroup;
        /// <summary>
        /// Declared as a usual, so it can hold NIL or any value type, matching ExpBlock's type.
        /// </summary>
        protected XSharp.__Usual bBlk;
        public virtual void ExpBtn()
        {
        
        }
        public virtual bool InitParams(ReportPro3.rpSection oSection, XSharp.__Array aGroup, ReportPro3.rpGroup oGroup)
        {
            return false;
        }
        public override void OkBtn()
        {
        
        }
        public virtual bool ValidateExp()
        {
            return false;
        }
        public virtual bool ValidateName()
        {
            return false;
        }
    }
}
