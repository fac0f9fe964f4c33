// Stand-in for VO's window menus (Menu) on System.Windows.Forms, the window's system menu and
// minimize box, and a data server's fields read by name (IVarGet) as VO reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using XSharp;
using WF = System.Windows.Forms;

namespace VO
{
    /// <summary>
    /// A window's menu bar. Its items have ids; choosing one calls the method named by the item's
    /// hyperlabel of the owner window, or else of the nearest of its owners that has one.
    /// </summary>
    public class Menu
    {
        internal readonly WF.MenuStrip Strip = new WF.MenuStrip();
        private readonly Dictionary<int, WF.ToolStripMenuItem> _items = new Dictionary<int, WF.ToolStripMenuItem>();
        internal Window Owner;

        public Menu(params __Usual[] args) { }

        /// <summary>Adds an item under the top menu cTop (at the top itself when cTop is empty).</summary>
        public void RegisterItem(int nID, HyperLabel oHyperLabel, string cTop = "")
        {
            var item = new WF.ToolStripMenuItem(oHyperLabel.Caption);
            item.Click += (s, e) =>
            {
                for (Window w = Owner; w != null; w = w.Owner)
                {
                    if (!Late.HasMethod(w, oHyperLabel.Name))
                        continue;
                    try { Late.Call(w, oHyperLabel.Name, new __Usual[0]); }
                    catch (Exception ex) when (!Unattended.On)
                    {
                        new ErrorBox(Owner, oHyperLabel.Caption, ex.Message).Show();
                    }
                    return;
                }
            };
            if (cTop.Length == 0)
                Strip.Items.Add(item);
            else
            {
                var top = Strip.Items.OfType<WF.ToolStripMenuItem>().FirstOrDefault(m => m.Text == cTop);
                if (top == null) { top = new WF.ToolStripMenuItem(cTop); Strip.Items.Add(top); }
                top.DropDownItems.Add(item);
            }
            if (nID != 0) _items[nID] = item;
        }

        public __Usual DisableItem(__Usual nID) { if (_items.TryGetValue((int)nID, out var i)) i.Enabled = false; return __Usual._NIL; }

        /// <summary>The item of the given caption, as the user finds it.</summary>
        public WF.ToolStripMenuItem Item(string caption) => Polozky(Strip.Items).FirstOrDefault(i => i.Text == caption);

        private static IEnumerable<WF.ToolStripMenuItem> Polozky(WF.ToolStripItemCollection items) =>
            items.OfType<WF.ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(Polozky(i.DropDownItems)));
    }

    public partial class Window
    {
        private Menu _menu;

        /// <summary>The window's menu bar.</summary>
        public Menu Menu
        {
            get => _menu;
            set
            {
                _menu = value;
                value.Owner = this;
                Form.MainMenuStrip = value.Strip;
                Form.Controls.Add(value.Strip);
                Panel.BringToFront();
            }
        }

        /// <summary>Shows or removes the window's system menu (and with it the close box).</summary>
        public virtual __Usual EnableSystemMenu(params __Usual[] args)
        {
            Form.ControlBox = args.Length == 0 || (bool)args[0];
            return __Usual._NIL;
        }

        public virtual __Usual EnableMinBox(params __Usual[] args)
        {
            Form.MinimizeBox = args.Length == 0 || (bool)args[0];
            return __Usual._NIL;
        }
    }

    /// <summary>As in VO, IVarGet of a name that is no member of the server reads its field.</summary>
    public abstract partial class DataServer : INoIVarGet
    {
        public __Usual NoIVarGet(string name) => FIELDGET(name);
        public void NoIVarPut(string name, __Usual value) => throw new Error("IVarPut", "No exported variable " + name + " in class " + GetType().Name);
        public __Usual NoMethod(string name, __Usual[] args) => throw new Error("Send", "No exported method " + name + " in class " + GetType().Name);
    }
}
