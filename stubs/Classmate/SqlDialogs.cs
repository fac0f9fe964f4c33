// Stand-in for the members of Classmate's windows and controls that only the report library's
// SQL data source (011) calls: a window's handle, the tab control's pages and its selection
// event. Written from the library's calls; not Classmate itself.
using System;
using XSharp;
using WF = System.Windows.Forms;

namespace Classmate
{
    /// <summary>The base of every window: its Win32 handle.</summary>
    public abstract unsafe class cBaseWindow
    {
        public abstract void* Handle(uint nType);

        public abstract bool Repaint();
    }

    public unsafe partial class cWindow : cBaseWindow
    {
        public override void* Handle(uint nType) => (void*)hWnd;
    }

    /// <summary>Another tab is being selected (IsChanging) or has been selected.</summary>
    public class cTabControlSelectionChangeEvent : cControlEvent
    {
        public bool IsChanging { get; }

        public cTabControlSelectionChangeEvent(cControl oControl, bool lChanging = false) : base(oControl)
        {
            IsChanging = lChanging;
        }
    }

    public partial class cTabControl
    {
        private WF.TabControl Tc => (WF.TabControl)oNative;

        /// <summary>The dialog shown as the selected tab's page.</summary>
        public cWindow SelectedTabPage => Tc.SelectedTab?.Tag as cWindow;

        /// <summary>Sets the caption of tab nTab (0-based).</summary>
        public bool SetTabCaption(uint nTab, string cCaption)
        {
            if (nTab >= Tc.TabPages.Count)
            {
                return false;
            }
            Tc.TabPages[(int)nTab].Text = cCaption ?? "";
            return true;
        }

        /// <summary>A change of tab reaches the owner's OnTabControlSelectionChange before and after it.</summary>
        private void HookSelection()
        {
            Tc.Selecting += (s, e) => Parent?.OnTabControlSelectionChange(new cTabControlSelectionChangeEvent(this, true));
            Tc.SelectedIndexChanged += (s, e) => Parent?.OnTabControlSelectionChange(new cTabControlSelectionChangeEvent(this, false));
        }
    }
}
