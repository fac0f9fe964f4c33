// Stand-in for the Classmate controls on System.Windows.Forms: a control is created with
// (owner, id, origin, size, text) and takes its place in the owner's layout; its events reach
// the owner's On... methods. Changing a selection in code raises no event, as in Win32.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XSharp;
using WF = System.Windows.Forms;
using SD = System.Drawing;

namespace Classmate
{
    /// <summary>A control of a window, identified by its ControlID; NameSym names the owner's handler of its clicks.</summary>
    public unsafe partial class cControl : cWindow
    {
        private static WF.ToolTip _toolTip;
        public int ControlID { get; }
        /// <summary>The name of the owner's method that a click on this control runs.</summary>
        public string NameSym { get; set; } = "";
        /// <summary>The next control starts a new line of the owner's layout.</summary>
        internal bool BreakAfter
        {
            set
            {
                if (Parent?.oLayout != null) Parent.oLayout.SetFlowBreak(oNative, value);
            }
        }
        /// <summary>Set while the code changes the control, so that no event is raised.</summary>
        protected bool lQuiet;

        public cControl(params __Usual[] args) : base(args)
        {
            ControlID = args != null && args.Length > 1 && args[1].IsNumeric ? (int)args[1] : 0;
            if (args != null && args.Length > 3 && __Usual.ToObject(args[3]) is cDimension d)
                oNative.Size = new SD.Size(d.Width, d.Height);
            if (args != null && args.Length > 4 && args[4].IsString)
                oNative.Text = (string)args[4];
            if (Parent != null) Parent.AddControl(this);
        }

        protected override WF.Control CreateNative() => new WF.Label { AutoSize = true };

        public virtual string TextValue
        {
            get => oNative.Text;
            set => oNative.Text = value ?? "";
        }

        public string ToolTipText
        {
            set
            {
                if (_toolTip == null) _toolTip = new WF.ToolTip();
                _toolTip.SetToolTip(oNative, value ?? "");
            }
        }

        /// <summary>The messages a control takes here: LB_SETITEMHEIGHT (416) and a click at a point (513/514).</summary>
        public virtual int SendMessage(uint nMsg, int wParam, IntPtr lParam) => 0;

        public int SendMessage(uint nMsg, int wParam, int lParam) => SendMessage(nMsg, wParam, (IntPtr)lParam);

        /// <summary>Runs the method named NameSym in the owner or the owner's owners, if one has it.</summary>
        internal void RunHandler(cWindow oOwner)
        {
            if (string.IsNullOrEmpty(NameSym)) return;
            for (cWindow w = oOwner; w != null; w = w.Parent)
            {
                MethodInfo m = w.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                    .FirstOrDefault(x => string.Equals(x.Name, NameSym, StringComparison.OrdinalIgnoreCase) && x.GetParameters().Length == 0 && x.DeclaringType != typeof(cWindow) && x.DeclaringType != typeof(cBaseDialog));
                if (m != null)
                {
                    m.Invoke(w, null);
                    return;
                }
            }
        }
    }

    public class cTextControl : cControl
    {
        public cTextControl(params __Usual[] args) : base(args)
        {
            BreakAfter = true;
        }

        protected override WF.Control CreateNative() => new WF.Label { AutoSize = true, MaximumSize = new SD.Size(600, 0) };
    }

    public class cGroupBox : cTextControl
    {
        public cGroupBox(params __Usual[] args) : base(args) { }

        protected override WF.Control CreateNative() => new WF.Label { AutoSize = true, Font = new SD.Font(WF.Control.DefaultFont, SD.FontStyle.Bold) };
    }

    public class cIconControl : cControl
    {
        public cIconControl(params __Usual[] args) : base(args) { }

        protected override WF.Control CreateNative() => new WF.PictureBox { Image = SD.SystemIcons.Warning.ToBitmap(), Width = 36, Height = 36 };
    }

    public partial class cSingleLineEdit : cTextControl
    {
        public cSingleLineEdit(params __Usual[] args) : base(args)
        {
            BreakAfter = false;
            oNative.TextChanged += (s, e) => Parent?.OnEditChange(new cControlEvent(this));
        }

        protected override WF.Control CreateNative() => new WF.TextBox { Width = 260 };
    }

    public class cMultiLineEdit : cSingleLineEdit
    {
        public cMultiLineEdit(params __Usual[] args) : base(args)
        {
            BreakAfter = true;
        }

        protected override WF.Control CreateNative() => new WF.TextBox { Multiline = true, Width = 600, Height = 80, ScrollBars = WF.ScrollBars.Vertical };

        private WF.TextBox Box => (WF.TextBox)oNative;

        /// <summary>Replaces the selection (or inserts at the caret) and leaves the caret after the text.</summary>
        public string SelectedText
        {
            set => Box.SelectedText = value ?? "";
        }

        public cSelection Selection
        {
            set
            {
                Box.SelectionStart = Math.Max(0, value.Start - 1);
                Box.SelectionLength = Math.Max(0, value.Finish - value.Start);
            }
        }

        /// <summary>Typing always inserts here; the setting is kept.</summary>
        public int InsertModeOverride { get; set; }
    }

    /// <summary>A button; its click runs the owner's method of its name.</summary>
    public class cButton : cControl
    {
        public cButton(params __Usual[] args) : base(args)
        {
            oNative.Click += (s, e) => Parent?.OnControlClick(new cControlClickEvent(this, false, true));
        }

        protected override WF.Control CreateNative() => new WF.Button { AutoSize = true };
    }

    public class cPushButton : cButton
    {
        public cPushButton(params __Usual[] args) : base(args) { }
    }

    public class cSpeedButton : cPushButton
    {
        public cSpeedButton(params __Usual[] args) : base(args) { }
    }

    public class cCheckBox : cButton
    {
        public cCheckBox(params __Usual[] args) : base(args)
        {
            BreakAfter = true;
        }

        protected override WF.Control CreateNative() => new WF.CheckBox { AutoSize = true };

        public bool Checked
        {
            get => ((WF.CheckBox)oNative).Checked;
            set => ((WF.CheckBox)oNative).Checked = value;
        }
    }

    /// <summary>The items of a list box or a combo box: texts, each with a value; item numbers are 0-based, -1 is none.</summary>
    public abstract class cListControl : cControl
    {
        protected readonly List<__Usual> aValues = new List<__Usual>();

        protected cListControl(params __Usual[] args) : base(args) { }

        /// <summary>The native control's items.</summary>
        protected abstract IList Items { get; }

        private WF.ListControl Lc => (WF.ListControl)oNative;

        public int AddItem(string cItem, __Usual uValue)
        {
            lQuiet = true;
            aValues.Add(uValue);
            int n = Items.Add(cItem ?? "");
            lQuiet = false;
            return n;
        }

        public int CurrentItemNo
        {
            get => Lc.SelectedIndex;
            set
            {
                lQuiet = true;
                Lc.SelectedIndex = value >= 0 && value < Items.Count ? value : -1;
                lQuiet = false;
            }
        }

        /// <summary>The text of the selected item; setting it selects the item of that text.</summary>
        public string CurrentItem
        {
            get => Lc.SelectedIndex < 0 ? "" : (string)Items[Lc.SelectedIndex];
            set => CurrentItemNo = Items.IndexOf(value ?? "");
        }

        public __Usual CurrentItemValue => Lc.SelectedIndex < 0 ? __Usual._NIL : aValues[Lc.SelectedIndex];

        public void Clear()
        {
            lQuiet = true;
            aValues.Clear();
            Items.Clear();
            lQuiet = false;
        }

        /// <summary>Replaces the items by the array's: texts, or {text, value} pairs.</summary>
        public void FillUsing(__Array aItems)
        {
            Clear();
            foreach (__Usual u in aItems)
            {
                if (u.IsArray) AddItem((string)u[0], ((__Array)u).Length > 1 ? u[1] : u[0]);
                else AddItem((string)u, u);
            }
        }
    }

    /// <summary>A list of texts, each with a value.</summary>
    public unsafe class cListBox : cListControl
    {
        public cListBox(params __Usual[] args) : base(args)
        {
            var lb = (WF.ListBox)oNative;
            lb.SelectedIndexChanged += (s, e) =>
            {
                if (!lQuiet) Parent?.OnListBoxSelect(new cControlEvent(this));
            };
            lb.MouseDoubleClick += (s, e) =>
            {
                OnMouseButtonDoubleClick(new cMouseEvent(e));
                Parent?.OnControlClick(new cControlClickEvent(this, true, e.Button == WF.MouseButtons.Left));
            };
            lb.MouseDown += (s, e) => OnMouseButtonDown(new cMouseEvent(e));
            MethodInfo draw = GetType().GetMethod("OnOwnerDraw_DrawItem");
            if (draw.DeclaringType != typeof(cWindow))
            {
                lb.DrawMode = WF.DrawMode.OwnerDrawFixed;
                lb.DrawItem += DrawItem;
            }
        }

        protected override WF.Control CreateNative() => new WF.ListBox { Width = 260, Height = 160, IntegralHeight = false };

        private WF.ListBox Lb => (WF.ListBox)oNative;

        protected override IList Items => Lb.Items;

        /// <summary>Hands one item's painting to OnOwnerDraw_DrawItem, with a device context on the item's surface.</summary>
        private void DrawItem(object sender, WF.DrawItemEventArgs e)
        {
            IntPtr hdc = VOWin32APILibrary.DeviceContexts.Open(e.Graphics);
            try
            {
                VO._winDRAWITEMSTRUCT dis = default(VO._winDRAWITEMSTRUCT);
                dis.CtlType = 2;
                dis.CtlID = (uint)ControlID;
                dis.itemID = (uint)e.Index;
                dis.itemAction = 1;
                dis.itemState = ((e.State & WF.DrawItemState.Selected) != 0 ? 1u : 0u) | ((e.State & WF.DrawItemState.Focus) != 0 ? 16u : 0u);
                dis.hdc = (void*)hdc;
                dis.rcItem = new VO._winRECT { left = e.Bounds.Left, top = e.Bounds.Top, right = e.Bounds.Right, bottom = e.Bounds.Bottom };
                OnOwnerDraw_DrawItem(new cEvent(0, (IntPtr)(&dis)));
            }
            finally
            {
                VOWin32APILibrary.DeviceContexts.Close(hdc);
            }
        }

        public int ItemCount => Lb.Items.Count;

        public int TopItemNo
        {
            get => Lb.TopIndex;
            set => Lb.TopIndex = Math.Max(0, value);
        }

        /// <summary>Inserts before item nItem; a negative or too large number appends.</summary>
        public int InsertItem(string cItem, int nItem, __Usual uValue)
        {
            if (nItem < 0 || nItem > Lb.Items.Count) return AddItem(cItem, uValue);
            lQuiet = true;
            aValues.Insert(nItem, uValue);
            Lb.Items.Insert(nItem, cItem ?? "");
            lQuiet = false;
            return nItem;
        }

        public bool DeleteItem(uint nItem)
        {
            if (nItem >= Lb.Items.Count) return false;
            lQuiet = true;
            aValues.RemoveAt((int)nItem);
            Lb.Items.RemoveAt((int)nItem);
            lQuiet = false;
            return true;
        }

        public __Usual GetItemValue(uint nItem) => nItem < aValues.Count ? aValues[(int)nItem] : __Usual._NIL;

        public string GetItemText(int nItem) => nItem >= 0 && nItem < Lb.Items.Count ? (string)Lb.Items[nItem] : "";

        public cBoundingBox GetItemBoundingBox(int nItem) => new cBoundingBox(Lb.GetItemRectangle(Math.Max(0, nItem)));

        public int GetItemFromPoint(cPoint oPoint) => Lb.IndexFromPoint(oPoint.X, oPoint.Y);

        public int GetItemHeight() => Lb.ItemHeight;

        public override int SendMessage(uint nMsg, int wParam, IntPtr lParam)
        {
            if (nMsg == 416)
            {
                // LB_SETITEMHEIGHT
                if ((int)lParam > 0) Lb.ItemHeight = Math.Min(255, (int)lParam);
            }
            else if (nMsg == 513)
            {
                // WM_LBUTTONDOWN: the item at the point becomes the selected one.
                long l = (long)lParam;
                int n = Lb.IndexFromPoint((int)(l & 0xFFFF), (int)((l >> 16) & 0xFFFF));
                if (n >= 0) Lb.SelectedIndex = n;
            }
            return 0;
        }
    }

    /// <summary>A list box whose items can be dragged; the drag start reaches the owner's OnControlItemDrag.</summary>
    public partial class cDragDropListBox : cListBox
    {
        private SD.Point _down;
        private int _downItem = -1;

        public cDragDropListBox(params __Usual[] args) : base(args)
        {
            oNative.MouseDown += (s, e) =>
            {
                _down = e.Location;
                _downItem = e.Button == WF.MouseButtons.Left ? GetItemFromPoint(new cPoint(e.X, e.Y)) : -1;
            };
            oNative.MouseMove += (s, e) =>
            {
                if (_downItem < 0 || e.Button != WF.MouseButtons.Left) return;
                SD.Size drag = WF.SystemInformation.DragSize;
                if (Math.Abs(e.X - _down.X) < drag.Width && Math.Abs(e.Y - _down.Y) < drag.Height) return;
                int n = _downItem;
                _downItem = -1;
                Parent?.OnControlItemDrag(new cControlItemDragEvent(this, n, new cPoint(e.X, e.Y)));
            };
        }

        /// <summary>Marks where a drop would insert (-1: nowhere); no arrow is drawn here.</summary>
        public void DrawInsertArrow(int nItem)
        {
        }
    }

    /// <summary>A drop-down list of texts, each with a value.</summary>
    public class cComboBox : cListControl
    {
        public cComboBox(params __Usual[] args) : base(args)
        {
            ((WF.ComboBox)oNative).SelectedIndexChanged += (s, e) =>
            {
                if (!lQuiet) Parent?.OnListBoxSelect(new cControlEvent(this));
            };
        }

        protected override WF.Control CreateNative() => new WF.ComboBox { DropDownStyle = WF.ComboBoxStyle.DropDownList, Width = 200 };

        protected override IList Items => ((WF.ComboBox)oNative).Items;
    }

    /// <summary>Tabs, each holding a dialog as its page.</summary>
    public partial class cTabControl : cControl
    {
        public cTabControl(params __Usual[] args) : base(args)
        {
            BreakAfter = true;
            HookSelection();
        }

        protected override WF.Control CreateNative() => new WF.TabControl { Width = 620, Height = 230 };

        /// <summary>Adds a page: the dialog's controls move into a new tab of the caption.</summary>
        public bool AddTab(string cCaption, cWindow oPage, int nImage)
        {
            var tab = new WF.TabPage(cCaption ?? "") { Tag = oPage };
            WF.Control layout = oPage.oNative.Controls.OfType<WF.FlowLayoutPanel>().FirstOrDefault();
            if (layout != null) tab.Controls.Add(layout);
            ((WF.TabControl)oNative).TabPages.Add(tab);
            return true;
        }
    }

    public class cMonthCalendar : cControl
    {
        public cMonthCalendar(params __Usual[] args) : base(args)
        {
            BreakAfter = true;
        }

        protected override WF.Control CreateNative() => new WF.MonthCalendar { MaxSelectionCount = 1 };

        public __Date SelectedDate
        {
            get => new __Date(((WF.MonthCalendar)oNative).SelectionStart);
            set => ((WF.MonthCalendar)oNative).SetDate(value.ToDateTime());
        }
    }
}
