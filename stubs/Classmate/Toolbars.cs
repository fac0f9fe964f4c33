// Stand-in for the Classmate toolbars the report library's preview and archive viewer use: a
// WinForms tool strip whose buttons are added from a toolbar item (id, style, state, tooltip and
// the command symbol), enabled and checked by id, and whose clicks run the event handler's
// method of the command's name. There is no image list here: a button shows its tooltip, or
// its command's name when the language DLL gives no tooltip.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XSharp;
using WF = System.Windows.Forms;

namespace Classmate
{
    /// <summary>The settings of a toolbar button; AddItem copies them.</summary>
    public class cToolBarItem
    {
        public int ImageIndex;
        public int MenuID;
        /// <summary>0 button, 1 separator, 2 check button, 6 button of a check group.</summary>
        public int ButtonStyle;
        /// <summary>TBSTATE_* bits: 1 checked, 4 enabled.</summary>
        public int ButtonState;
        public __Symbol symCommand;
        public string ToolTip = "";

        public cToolBarItem(params __Usual[] args) { }
    }

    /// <summary>A toolbar along the top of its window.</summary>
    public class cToolbar : cControl
    {
        private sealed class Button
        {
            public uint nID;
            public int nStyle;
            public string cCommand;
            public WF.ToolStripItem oItem;
        }

        private readonly List<Button> aButtons = new List<Button>();

        /// <summary>The object whose methods the buttons' commands run; the owner window when not set.</summary>
        public object EventHandler { get; set; }

        public cToolbar(params __Usual[] args) : base(args)
        {
        }

        protected override WF.Control CreateNative() => new WF.ToolStrip { Dock = WF.DockStyle.Top, GripStyle = WF.ToolStripGripStyle.Hidden };

        private WF.ToolStrip Strip => (WF.ToolStrip)oNative;

        /// <summary>Controls created on the toolbar sit at its end.</summary>
        internal override void AddControl(cControl oControl)
        {
            Children.Add(oControl);
            Strip.Items.Add(new WF.ToolStripControlHost(oControl.oNative));
        }

        public bool AddItem(cToolBarItem oItem)
        {
            var oButton = new Button { nID = (uint)oItem.MenuID, nStyle = oItem.ButtonStyle, cCommand = oItem.symCommand.ToString() };
            if (oItem.ButtonStyle == 1)
            {
                oButton.oItem = new WF.ToolStripSeparator();
            }
            else
            {
                string cText = oItem.ToolTip;
                if (string.IsNullOrEmpty(cText))
                {
                    cText = oButton.cCommand.StartsWith("ONTOOLBAR", StringComparison.OrdinalIgnoreCase) ? oButton.cCommand.Substring(9) : oButton.cCommand;
                }
                var oStripButton = new WF.ToolStripButton(cText)
                {
                    ToolTipText = oItem.ToolTip,
                    Enabled = (oItem.ButtonState & 4) != 0,
                    Checked = (oItem.ButtonState & 1) != 0,
                    DisplayStyle = WF.ToolStripItemDisplayStyle.Text
                };
                oStripButton.Click += (s, e) => Click(oButton);
                oButton.oItem = oStripButton;
            }
            aButtons.Add(oButton);
            Strip.Items.Insert(aButtons.Count - 1, oButton.oItem);
            return true;
        }

        /// <summary>Deletes the button at position nItem (0-based).</summary>
        public bool DeleteItem(int nItem)
        {
            if (nItem < 0 || nItem >= aButtons.Count)
            {
                return false;
            }
            Strip.Items.Remove(aButtons[nItem].oItem);
            aButtons.RemoveAt(nItem);
            return true;
        }

        public void EnableItem(uint nID, bool lEnable)
        {
            foreach (Button oButton in aButtons.Where(b => b.nID == nID))
            {
                oButton.oItem.Enabled = lEnable;
            }
        }

        public void CheckItem(uint nID, bool lCheck)
        {
            foreach (Button oButton in aButtons.Where(b => b.nID == nID && b.oItem is WF.ToolStripButton))
            {
                ((WF.ToolStripButton)oButton.oItem).Checked = lCheck;
            }
        }

        public bool IsChecked(uint nID)
        {
            Button oFound = aButtons.FirstOrDefault(b => b.nID == nID && b.oItem is WF.ToolStripButton);
            return oFound != null && ((WF.ToolStripButton)oFound.oItem).Checked;
        }

        /// <summary>A check button toggles, a button of a check group becomes the checked one of its group; then the command runs.</summary>
        private void Click(Button oButton)
        {
            var oItem = (WF.ToolStripButton)oButton.oItem;
            if (oButton.nStyle == 2)
            {
                oItem.Checked = !oItem.Checked;
            }
            else if (oButton.nStyle == 6)
            {
                int n = aButtons.IndexOf(oButton);
                int nFirst = n;
                int nLast = n;
                while (nFirst > 0 && aButtons[nFirst - 1].nStyle == 6)
                {
                    nFirst--;
                }
                while (nLast < aButtons.Count - 1 && aButtons[nLast + 1].nStyle == 6)
                {
                    nLast++;
                }
                for (int i = nFirst; i <= nLast; i++)
                {
                    ((WF.ToolStripButton)aButtons[i].oItem).Checked = i == n;
                }
            }
            RunCommand(oButton.cCommand);
        }

        /// <summary>Runs the handler's method of the command's name; false when it has none.</summary>
        public bool RunCommand(string cCommand)
        {
            object oTarget = EventHandler ?? Parent;
            if (oTarget == null)
            {
                return false;
            }
            MethodInfo m = oTarget.GetType().GetMethods().FirstOrDefault(x => string.Equals(x.Name, cCommand, StringComparison.OrdinalIgnoreCase) && x.GetParameters().Length == 0);
            if (m == null)
            {
                return false;
            }
            m.Invoke(oTarget, null);
            return true;
        }
    }

    /// <summary>The toolbar of a print preview: the buttons AddToolbarItems adds, and the page number box oPgText.</summary>
    public class cPreviewToolBar : cToolbar
    {
        protected cTextControl oPgText;

        public cPreviewToolBar(params __Usual[] args) : base(args)
        {
            AddToolbarItems();
        }

        public virtual void AddToolbarItems() { }

        /// <summary>Shows the page (or the first and last page) in view.</summary>
        public void SetPageNo(int nFirstPage, int nLastPage)
        {
            if (oPgText != null)
            {
                oPgText.Caption = nLastPage > nFirstPage ? nFirstPage + " - " + nLastPage : nFirstPage.ToString();
            }
        }
    }
}
