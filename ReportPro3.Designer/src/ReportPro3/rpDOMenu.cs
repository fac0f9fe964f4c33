/*
 * Defines the command handlers offered for drawing objects in the designer, along with protected
 * state for the host window, the designer, an object array, a cut-and-paste flag, a changed flag
 * and a repaint area. The constructor accepts up to four positional Clipper-style arguments, each
 * taken as NIL when not passed. Execute and Show return false, and each Menu_ handler and
 * EvenHorizontalSpacing has an empty body.
 */
namespace ReportPro3
{
    public class rpDOMenu
    {
        protected Classmate.cWindow oWindow;
        protected ReportPro3.rpDesigner oDesigner;
        /// <summary>
        /// Starts as a zero-length array, so ALen on it gives 0 before any objects are added.
        /// </summary>
        protected XSharp.__Array aObjects = XSharp.__Array.__ArrayNew(new[] {0});
        protected bool lAllowCutAndPaste;
        protected bool lChanged;
        protected Classmate.cBoundingBox oRepaintArea;
        /// <summary>
        /// Arguments are positional in the order oWindow, oDesigner, aObjects, lAllowCutAndPaste.
        /// With fewer than four, each missing one becomes NIL.
        /// </summary>
        [XSharp.Internal.ClipperCallingConventionAttribute(new[] {"oWindow","oDesigner","aObjects","lAllowCutAndPaste"})]
        public rpDOMenu([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] _p_args)
        {
            // A null argument array counts as zero arguments, so every parameter falls back to
            // NIL.
            int __pcount = _p_args != null ? _p_args.Length : 0;
            XSharp.__Usual oWindows = __pcount >= 1 ? _p_args[0] : XSharp.__Usual._NIL;
            XSharp.__Usual oDesigners = __pcount >= 2 ? _p_args[1] : XSharp.__Usual._NIL;
            XSharp.__Usual aObjs = __pcount >= 3 ? _p_args[2] : XSharp.__Usual._NIL;
            XSharp.__Usual lAllowCutAndPastes = __pcount >= 4 ? _p_args[3] : XSharp.__Usual._NIL;
        }
        public virtual void EvenHorizontalSpacing()
        {
        
        }
        public virtual bool Execute(XSharp.__Symbol symMethod)
        {
            return false;
        }
        public virtual bool Show()
        {
            return false;
        }
        public virtual void Menu_AutoSize()
        {
        
        }
        public virtual void Menu_BringToFront()
        {
        
        }
        public virtual void Menu_Copy()
        {
        
        }
        public virtual void Menu_Cut()
        {
        
        }
        public virtual void Menu_Delete()
        {
        
        }
        public virtual void Menu_Paste()
        {
        
        }
        public virtual void Menu_SendToBack()
        {
        
        }
        public virtual void Menu_SetAlignment()
        {
        
        }
        public virtual void Menu_SetBackground()
        {
        
        }
        public virtual void Menu_SetBorder()
        {
        
        }
        public virtual void Menu_SetFieldSpecs()
        {
        
        }
        public virtual void Menu_SetFont()
        {
        
        }
        public virtual void Menu_SetLineStyle()
        {
        
        }
        public virtual void Menu_SetPictureSpec()
        {
        
        }
        public virtual void Menu_SetPosition()
        {
        
        }
        public virtual void Menu_SetPrintWhen()
        {
        
        }
        public virtual void Menu_SetShadow()
        {
        
        }
        public virtual void Menu_SetTextAlignment()
        {
        
        }
        public virtual void Menu_ShowGraphWizard()
        {
        
        }
    }
}
