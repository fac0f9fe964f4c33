using XSharp;
using Classmate;
using ReportPro3_Designer;

namespace ReportPro3
{
    /// <summary>The designer's ruler along the top of a report's bands.</summary>
    public class rpRulerBar : cCustomControl
    {
        public rpRulerBar(params __Usual[] args) : base(args) { }
    }

    /// <summary>The designer's bar beside the bands, one button for each band.</summary>
    public class rpBandBar : cCustomControl
    {
        public rpBandBar(params __Usual[] args) : base(args) { }
    }

    /// <summary>The designer's tabs of the report's sections.</summary>
    public class rpTabBar : cCustomControl
    {
        public rpTabBar(params __Usual[] args) : base(args) { }
    }

    /// <summary>The example a style dialog draws of the object it styles.</summary>
    public class rpDOExampleControl : cCustomControl
    {
        public rpDOExampleControl(params __Usual[] args) : base(args) { }
    }

    /// <summary>The line style dialog's list of line widths and styles.</summary>
    public class rpDOLineListBox : cListBox
    {
        public rpDOLineListBox(params __Usual[] args) : base(args) { }
    }

    /// <summary>
    /// A wizard: its steps are tab pages (rpwBaseTab), one for each class, and ProduceReport
    /// builds the report from them.
    /// </summary>
    public class rpBaseWizard : rpDialog
    {
        protected cTabControl oDCTabControl;
        protected __Array aTabs;

        public rpBaseWizard(params __Usual[] args) : base(args)
        {
            aTabs = new __Array();
        }

        /// <summary>Shows the step of the tab page's class.</summary>
        public virtual void SelectTab(__Symbol symTab)
        {
            for (int n = 1; n <= XSharp.RT.Functions.ALen(aTabs); n++)
            {
                if ((__Symbol)XSharp.RT.Functions.ClassName(__Usual.ToObject(aTabs[n - 1])) == symTab)
                {
                    oDCTabControl.SelectTab(n - 1);
                }
            }
        }

        public virtual void ProduceReport()
        {
        }
    }

    /// <summary>The About box: the library's version; rpSplash(oOwner, lShow) shows it at once when lShow is set.</summary>
    public class rpSplash : rpDialog
    {
        protected cTextControl oDCVersionText;
        protected cPushButton oCCOkBtn;

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner", "lShow" })]
        public rpSplash(params __Usual[] args) : base(args)
        {
            oDCVersionText = new cTextControl(this, SplashIds.RPSPLASH_VERSIONTEXT, __Usual._NIL, __Usual._NIL, ReportPro3_Rdd.Functions.RP_VERSION);
            oCCOkBtn = new cPushButton(this, SplashIds.RPSPLASH_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            if (args != null && args.Length > 1 && args[1].IsLogic && (bool)args[1])
            {
                Show(1);
            }
        }
    }
}
