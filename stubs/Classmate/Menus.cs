// Stand-in for the Classmate menus the report library's preview windows use: a menu of items
// and sub-menus on a WinForms menu strip, whose items run the owner window's method of their
// name (Menu_PageNext ...), the context menu's type, and accelerator keys that run a menu item by
// its id. An item without a caption (the language DLL gives none here) shows its method's name.
using System;
using System.Collections.Generic;
using System.Linq;
using XSharp;
using WF = System.Windows.Forms;

namespace Classmate
{
    /// <summary>A menu: items (an id, a caption and the method they run) and sub-menus.</summary>
    public class cMenu
    {
        private sealed class Item
        {
            public int nID;
            public string cCaption;
            public string cMethod;
            public cMenu oSubMenu;
        }

        private readonly List<Item> aItems = new List<Item>();
        private cWindow oOwner;
        private cMenu oParentMenu;
        internal WF.MenuStrip oStrip;

        /// <summary>Whether choosing an item also updates the owner's toolbar; kept, the toolbar here has its own state.</summary>
        public bool AutoUpdateToolbar { get; set; } = true;

        public cMenu(params __Usual[] args) { }

        public int ItemCount => aItems.Count;

        /// <summary>Adds an item that runs the owner's method cMethod.</summary>
        public bool AppendItem(int nItemID, string cCaption, string cMethod)
        {
            aItems.Add(new Item { nID = nItemID, cCaption = cCaption ?? "", cMethod = cMethod });
            Rebuild();
            return true;
        }

        /// <summary>Adds a sub-menu.</summary>
        public bool AppendItem(cMenu oSubMenu, string cCaption)
        {
            oSubMenu.oParentMenu = this;
            aItems.Add(new Item { cCaption = cCaption ?? "", oSubMenu = oSubMenu });
            Rebuild();
            return true;
        }

        public bool AppendSeparator()
        {
            aItems.Add(new Item());
            Rebuild();
            return true;
        }

        /// <summary>Deletes the item at position nItem (0-based) or, with lByPosition false, the item of that id.</summary>
        public bool DeleteItem(uint nItem, bool lByPosition)
        {
            int n = lByPosition ? (int)nItem : aItems.FindIndex(i => i.nID == nItem);
            if (n < 0 || n >= aItems.Count)
            {
                return false;
            }
            aItems.RemoveAt(n);
            Rebuild();
            return true;
        }

        /// <summary>The sub-menu at position nItem (0-based), or of that id.</summary>
        public cMenu GetSubMenu(uint nItem, bool lByPosition)
        {
            int n = lByPosition ? (int)nItem : aItems.FindIndex(i => i.nID == nItem);
            return n >= 0 && n < aItems.Count ? aItems[n].oSubMenu : null;
        }

        /// <summary>Runs the item of the id, in this menu or a sub-menu; false when there is none.</summary>
        internal bool RunItem(int nID)
        {
            foreach (Item oItem in aItems)
            {
                if (oItem.oSubMenu != null && oItem.oSubMenu.RunItem(nID))
                {
                    return true;
                }
                if (oItem.nID == nID && oItem.cMethod != null)
                {
                    return oOwner != null && oOwner.RunMethod(oItem.cMethod);
                }
            }
            return false;
        }

        /// <summary>Makes the menu the window's: its items run the window's methods.</summary>
        internal void Attach(cWindow oWindow)
        {
            oOwner = oWindow;
            foreach (Item oItem in aItems.Where(i => i.oSubMenu != null))
            {
                oItem.oSubMenu.oOwner = oWindow;
            }
            if (oStrip == null)
            {
                oStrip = new WF.MenuStrip();
            }
            Rebuild();
        }

        /// <summary>Builds the menu strip again (a sub-menu's change rebuilds the menu it is in).</summary>
        private void Rebuild()
        {
            if (oStrip == null)
            {
                oParentMenu?.Rebuild();
                return;
            }
            oStrip.Items.Clear();
            oStrip.Items.AddRange(Build(aItems));
        }

        private WF.ToolStripItem[] Build(List<Item> aList)
        {
            var aResult = new List<WF.ToolStripItem>();
            foreach (Item oItem in aList)
            {
                if (oItem.oSubMenu == null && oItem.cMethod == null)
                {
                    aResult.Add(new WF.ToolStripSeparator());
                    continue;
                }
                string cText = oItem.cCaption;
                if (cText.Length == 0)
                {
                    cText = oItem.cMethod != null ? oItem.cMethod.Replace("Menu_", "") : "...";
                }
                var oMenuItem = new WF.ToolStripMenuItem(cText);
                if (oItem.oSubMenu != null)
                {
                    oItem.oSubMenu.oOwner = oOwner;
                    oMenuItem.DropDownItems.AddRange(oItem.oSubMenu.Build(oItem.oSubMenu.aItems));
                }
                else
                {
                    string cMethod = oItem.cMethod;
                    oMenuItem.Click += (s, e) => oOwner?.RunMethod(cMethod);
                }
                aResult.Add(oMenuItem);
            }
            return aResult.ToArray();
        }
    }

    /// <summary>A context menu; only the designer's bands, which no built code shows, take one.</summary>
    public class cPopupMenu : cMenu { }

    /// <summary>Accelerator keys: a key (with Ctrl) runs the menu item of its id.</summary>
    public class cAccelerator
    {
        private readonly Dictionary<WF.Keys, int> aKeys = new Dictionary<WF.Keys, int>();

        public cAccelerator(params __Usual[] args) { }

        /// <summary>nVirtualKey is the Win32 key code (VK_NEXT 34 ...).</summary>
        public void AddAccelerator(int nVirtualKey, bool lControl, int nMenuID)
        {
            aKeys[(WF.Keys)nVirtualKey | (lControl ? WF.Keys.Control : WF.Keys.None)] = nMenuID;
        }

        internal int CommandOf(WF.Keys nKeyData)
        {
            return aKeys.TryGetValue(nKeyData, out int nID) ? nID : 0;
        }
    }
}
