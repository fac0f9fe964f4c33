/*
 * Declares the base class, derived from rpBaseSectionCFGDlg, for the tab pages of rpGWDlg. It
 * keeps the owning rpGWDlg in oGW, two flags, lStable and lChanged, and read-only properties for
 * the active section, designer, owning dialog, names, report and sample graph, each set once to
 * null. rpGWColsDlg and rpGWDatasourceDlg override TabSelected and TabExiting.
 */
using static XSharp.RT.Functions;
using ReportPro3_Rdd;
using Classmate;
using XSharp;

namespace ReportPro3
{
    public class rpGWBaseTab : rpBaseSectionCFGDlg
    {
        protected rpGWDlg oGW;
        protected bool lStable;
        protected bool lChanged;
        public virtual rpBaseSection ActiveSection { get; } = null;
        public virtual rpDesigner DesignWindow { get; } = null;
        public virtual rpGWDlg GraphWizard { get; } = null;
        public virtual __Array Names { get; } = null;
        public virtual rpReport Report { get; } = null;
        public virtual rpGraph SampleGraph { get; } = null;
        public virtual void RepaintSample()
        {
        }
        public virtual void TabExiting()
        {
        }
        public virtual void TabSelected()
        {
        }
    }
}
