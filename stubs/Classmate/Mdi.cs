// Stand-in for the Classmate MDI windows and the application object the report library uses: the
// shell window (an MDI container) and its child windows, which sit in the shell when their owner
// is one and are owned top-level windows otherwise. Written from the library's calls.
using System;
using XSharp;
using WF = System.Windows.Forms;

namespace Classmate
{
    /// <summary>The application's main window, holding MDI child windows.</summary>
    public class cMDIShell : cWindow
    {
        public cMDIShell(params __Usual[] args) : base(args)
        {
            var f = (WF.Form)oNative;
            f.IsMdiContainer = true;
            f.Controls.Remove(oLayout);
            oLayout = null;
            f.Width = 1024;
            f.Height = 768;
        }

        /// <summary>Arranges the child windows overlapping.</summary>
        public void CascadeChildWindows(int nStyle)
        {
            ((WF.Form)oNative).LayoutMdi(WF.MdiLayout.Cascade);
        }

        /// <summary>Arranges the child windows side by side (0) or one above the other (1).</summary>
        public void TileChildWindows(int nStyle)
        {
            ((WF.Form)oNative).LayoutMdi(nStyle == 1 ? WF.MdiLayout.TileHorizontal : WF.MdiLayout.TileVertical);
        }
    }

    /// <summary>A child window of a shell; OnCreate runs when it is first shown.</summary>
    public class cMDIChild : cWindow
    {
        private bool lCreated;

        public cMDIChild(params __Usual[] args) : base(args)
        {
            var f = (WF.Form)oNative;
            f.Controls.Remove(oLayout);
            oLayout = null;
            f.FormClosing += (s, e) => OnClose(new cEvent());
            if (Parent?.oNative is WF.Form oShell && oShell.IsMdiContainer)
            {
                f.MdiParent = oShell;
            }
        }

        /// <summary>The shell the window sits in.</summary>
        public cMDIShell ShellWindow => Parent as cMDIShell;

        public override __Usual Show(params __Usual[] args)
        {
            if (!lCreated)
            {
                lCreated = true;
                OnCreate(new cEvent());
            }
            if (((WF.Form)oNative).IsMdiChild)
            {
                oNative.Show();
                return __Usual._NIL;
            }
            return base.Show(args);
        }
    }

    /// <summary>The running application.</summary>
    public class cApp
    {
        internal static readonly cApp oApp = new cApp();

        /// <summary>Lets the windows handle the events that are waiting.</summary>
        public void ExecWhileEvents()
        {
            WF.Application.DoEvents();
        }
    }
}
