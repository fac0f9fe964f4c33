// Stand-in for the VO GUI classes (windows, dialogs, controls, list views, message boxes) on
// System.Windows.Forms. Dialogs have no resources here: controls are laid out in creation order.
// A push button's click calls the owner's method named like the button, else ButtonClick.
using System;
using System.Collections.Generic;
using System.Linq;
using XSharp;
using WF = System.Windows.Forms;
using SD = System.Drawing;

namespace VO
{
    /// <summary>Switch for unattended runs (tests): nothing waits for a user.</summary>
    public static class Unattended
    {
        /// <summary>When on, modal dialogs open modeless and message boxes answer at once.</summary>
        public static bool On;
        /// <summary>What a question box answers when On (6 = Yes, 7 = No).</summary>
        public static int Reply = 6;
        /// <summary>The caption and text of every message box shown, in order.</summary>
        public static readonly List<string> Messages = new List<string>();
    }

    public class Point
    {
        public int X { get; set; }
        public int Y { get; set; }
        public Point(__Usual x, __Usual y) { X = (int)x; Y = (int)y; }
        public static implicit operator __Usual(Point p) => new __Usual(p);
    }

    public class Dimension
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public Dimension(__Usual w, __Usual h) { Width = (int)w; Height = (int)h; }
        public static implicit operator __Usual(Dimension d) => new __Usual(d);
    }

    public class Color
    {
        public readonly SD.Color Value;
        public Color(__Usual r, __Usual g, __Usual b) { Value = SD.Color.FromArgb((int)r, (int)g, (int)b); }
        public static implicit operator __Usual(Color c) => new __Usual(c);
    }

    /// <summary>An event given to the window's handlers: the control it came from.</summary>
    public class ControlEvent
    {
        public Control Control { get; }
        public __Symbol NameSym => Control?.NameSym ?? default(__Symbol);
        public ListViewColumn ListViewColumn { get; }
        public ControlEvent(Control c, ListViewColumn column = null) { Control = c; ListViewColumn = column; }
        public static implicit operator __Usual(ControlEvent e) => new __Usual(e);
    }

    public partial class Window
    {
        protected internal WF.Form Form;
        protected WF.FlowLayoutPanel Panel;
        public Window Owner { get; protected set; }
        public readonly List<Control> Controls = new List<Control>();

        public Window(params __Usual[] args)
        {
            Owner = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as Window : null;
            Form = new WF.Form { StartPosition = WF.FormStartPosition.Manual, Width = 800, Height = 600, KeyPreview = true };
            Panel = new WF.FlowLayoutPanel { Dock = WF.DockStyle.Fill, AutoScroll = true, Padding = new WF.Padding(6) };
            Form.Controls.Add(Panel);
            Form.Text = GetType().Name;
            Form.FormClosing += (s, e) =>
            {
                if (e.CloseReason == WF.CloseReason.UserClosing && !(bool)QueryClose()) e.Cancel = true;
            };
        }

        public static implicit operator __Usual(Window w) => new __Usual(w);

        public WF.Form WinFormsForm => Form;

        /// <summary>Places a new control of this window at the end of the layout.</summary>
        private RadioButtonGroup _group;

        internal virtual void AddControl(Control c)
        {
            Controls.Add(c);
            if (c is RadioButton && _group != null) { _group.Native.Controls.Add(c.Native); return; }
            if (c is RadioButtonGroup g) _group = g;
            else if (c is GroupBox) _group = null;
            if (c is GroupBox && !(c is RadioButtonGroup) && Panel.Controls.Count > 0)
                Panel.SetFlowBreak(Panel.Controls[Panel.Controls.Count - 1], true);
            Panel.Controls.Add(c.Native);
            if (c is ListView || c is GroupBox) Panel.SetFlowBreak(c.Native, true);
        }

        public string Caption { get => Form.Text; set => Form.Text = value ?? ""; }
        /// <summary>
        /// Origin and Size can only be set here, while VO windows also return them when read.
        /// </summary>
        public virtual __Usual Origin
        {
            set { if (__Usual.ToObject(value) is Point p) Form.Location = new SD.Point(p.X, p.Y); }
        }
        public virtual __Usual Size
        {
            set { if (__Usual.ToObject(value) is Dimension d) Form.Size = new SD.Size(d.Width, d.Height); }
        }
        public virtual bool IsVisible() => Form.Visible;
        public virtual __Usual Show(params __Usual[] args)
        {
            if (Owner != null && !Form.Visible && Owner.Form != Form && Owner.Form.Visible && !Form.IsMdiChild) Form.Owner = Owner.Form;
            Form.Show();
            return __Usual._NIL;
        }
        public virtual __Usual Hide(params __Usual[] args) { Form.Hide(); return __Usual._NIL; }
        public virtual __Usual Close(params __Usual[] args) { Form.Close(); return true; }
        public virtual __Usual EndWindow(params __Usual[] args) { Form.Close(); return __Usual._NIL; }
        public virtual __Usual QueryClose(params __Usual[] args) => true;
        public virtual __Usual PostInit(params __Usual[] args) => __Usual._NIL;

        /// <summary>Check boxes, radio buttons and unnamed buttons report here.</summary>
        public virtual __Usual ButtonClick(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewColumnClick(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual ListViewItemChanged(params __Usual[] args) => __Usual._NIL;
        public virtual __Usual EditChange(params __Usual[] args) => __Usual._NIL;

        /// <summary>A push button's click: the method of the button's name in this window or an owner, else ButtonClick.</summary>
        internal void Clicked(Control c)
        {
            string name = c.NameSym.ToString();
            if (c is PushButton && name.Length > 0)
            {
                for (Window w = this; w != null; w = w.Owner)
                {
                    if (Late.HasMethod(w, name) && !IsBaseHandler(name))
                    {
                        Late.Call(w, name, new __Usual[0]);
                        return;
                    }
                }
            }
            ButtonClick(new ControlEvent(c));
        }

        private static bool IsBaseHandler(string name) => typeof(Window).GetMethods().Any(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));

        public Control GetControl(string name) => Controls.FirstOrDefault(c => string.Equals(c.NameSym.ToString(), name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>A dialog; Show runs it modally unless it was created modeless (third argument false).</summary>
    public class DialogWindow : Window
    {
        public bool IsModal { get; protected set; } = true;
        public int Result { get; protected set; }
        private bool _modalOpen;

        public DialogWindow(params __Usual[] args) : base(args)
        {
            if (args != null && args.Length > 2 && args[2].IsLogic) IsModal = (bool)args[2];
            Form.Width = 900;
            Form.Height = 650;
        }

        public override __Usual Show(params __Usual[] args)
        {
            if (Embedded) { Form.Show(); return __Usual._NIL; }
            if (!IsModal || Unattended.On) return base.Show(args);
            _modalOpen = true;
            Form.ShowDialog(Owner?.Form != null && Owner.Form.Visible ? Owner.Form : null);
            _modalOpen = false;
            return Result;
        }

        public virtual __Usual EndDialog(params __Usual[] args)
        {
            Result = args != null && args.Length > 0 ? (int)args[0] : 0;
            if (_modalOpen) Form.DialogResult = WF.DialogResult.OK;
            Form.Close();
            return __Usual._NIL;
        }

        /// <summary>True when the dialog is a page inside a tab control.</summary>
        internal bool Embedded;
    }

    /// <summary>A data window; here a plain window with the same layout.</summary>
    public class DataWindow : DialogWindow
    {
        public DataWindow(params __Usual[] args) : base(args) { IsModal = false; }
    }

    /// <summary>The application's main window; its menu holds the jobs.</summary>
    public class ShellWindow : Window
    {
        public WF.MenuStrip MenuBar { get; }

        public ShellWindow(params __Usual[] args) : base(args)
        {
            MenuBar = new WF.MenuStrip();
            Form.MainMenuStrip = MenuBar;
            Form.Controls.Add(MenuBar);
            Panel.BringToFront();
            Form.Width = 1024;
            Form.Height = 720;
        }

        /// <summary>Adds a menu item under the named top menu; choosing it runs the action.</summary>
        public WF.ToolStripMenuItem AddMenuItem(string menu, string caption, Action action)
        {
            var top = MenuBar.Items.OfType<WF.ToolStripMenuItem>().FirstOrDefault(m => m.Text == menu);
            if (top == null) { top = new WF.ToolStripMenuItem(menu); MenuBar.Items.Add(top); }
            var item = new WF.ToolStripMenuItem(caption);
            item.Click += (s, e) =>
            {
                try { action(); }
                catch (Exception ex) when (!Unattended.On)
                {
                    new ErrorBox(this, caption, ex.Message).Show();
                }
            };
            top.DropDownItems.Add(item);
            return item;
        }

        /// <summary>The menu item of the given caption, as the user finds it.</summary>
        public WF.ToolStripMenuItem MenuItem(string caption) =>
            MenuBar.Items.OfType<WF.ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<WF.ToolStripMenuItem>()).FirstOrDefault(i => i.Text == caption);
    }

    /// <summary>The base of all controls: a WinForms control with a VO name, value and owner.</summary>
    public class Control
    {
        protected internal WF.Control Native;
        public Window Owner { get; }
        public int ControlID { get; }
        private __Symbol _name;
        protected __Usual _value;
        protected bool _edited;

        public Control(params __Usual[] args)
        {
            Owner = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as Window : null;
            ControlID = args != null && args.Length > 1 && args[1].IsNumeric ? (int)args[1] : 0;
            Native = CreateNative();
            Native.Tag = this;
            // The third argument, the position VO places the control at, is ignored; the control
            // goes where its creation order puts it in the owner's flow layout.
            if (args != null && args.Length > 3 && __Usual.ToObject(args[3]) is Dimension d) Native.Size = new SD.Size(d.Width, d.Height);
            if (args != null && args.Length > 4 && args[4].IsString) Caption = (string)args[4];
            Owner?.AddControl(this);
        }

        public static implicit operator __Usual(Control c) => new __Usual(c);

        protected virtual WF.Control CreateNative() => new WF.Label { AutoSize = true };

        public __Symbol NameSym { get => _name; }
        public HyperLabel HyperLabel
        {
            set
            {
                _name = new __Symbol(value.Name);
                if (!string.IsNullOrEmpty(value.Caption) && value.Caption != value.Name) Caption = value.Caption;
            }
        }
        public virtual string Caption { get => Native.Text; set => Native.Text = value ?? ""; }
        public virtual string TextValue { get => Native.Text; }
        public string CurrentText { get => Native.Text; }

        /// <summary>The value last assigned, or the text as the user changed it (a number stays a number).</summary>
        public virtual __Usual Value
        {
            get
            {
                if (!_edited) return _value;
                string t = Native.Text;
                return _value.IsNumeric ? XSharp.RT.Functions.Val(t) : (__Usual)t;
            }
            set
            {
                _value = value;
                Native.Text = value.IsNil ? "" : XSharp.RT.Functions.AsString(value);
                _edited = false;
            }
        }

        public virtual __Usual Show(params __Usual[] args) { Native.Show(); return __Usual._NIL; }
        public virtual __Usual Hide(params __Usual[] args) { Native.Hide(); return __Usual._NIL; }
        public virtual __Usual SetFocus(params __Usual[] args) { Native.Focus(); return __Usual._NIL; }
        public bool IsVisible() => Native.Visible;
    }

    public class TextControl : Control
    {
        public TextControl(params __Usual[] args) : base(args) { }
    }

    public class FixedText : TextControl
    {
        public FixedText(params __Usual[] args) : base(args) { }
    }

    public class SingleLineEdit : TextControl
    {
        public SingleLineEdit(params __Usual[] args) : base(args) { }
        protected override WF.Control CreateNative()
        {
            var t = new WF.TextBox { Width = 140 };
            t.TextChanged += (s, e) =>
            {
                if (t.Focused || t.Modified) _edited = true;
                // As EN_CHANGE in VO, every change of the text reaches the owner's EditChange.
                Owner?.EditChange(new ControlEvent(this));
            };
            return t;
        }
        /// <summary>Types text as the user would.</summary>
        public void Type(string text) { Native.Text = text; _edited = true; }
    }

    public class Button : TextControl
    {
        public Button(params __Usual[] args) : base(args) { }
        public void Click() => Owner?.Clicked(this);
    }

    public class PushButton : Button
    {
        public PushButton(params __Usual[] args) : base(args) { }
        protected override WF.Control CreateNative()
        {
            var b = new WF.Button { AutoSize = true };
            b.Click += (s, e) => Click();
            return b;
        }
    }

    public class CheckBox : Button
    {
        public CheckBox(params __Usual[] args) : base(args) { }
        protected override WF.Control CreateNative()
        {
            var b = new WF.CheckBox { AutoSize = true };
            b.Click += (s, e) => Click();
            return b;
        }
        public bool Checked { get => ((WF.CheckBox)Native).Checked; set => ((WF.CheckBox)Native).Checked = value; }
        public override __Usual Value { get => Checked; set => Checked = (bool)value; }
    }

    public class RadioButton : Button
    {
        public RadioButton(params __Usual[] args) : base(args) { }
        protected override WF.Control CreateNative()
        {
            var b = new WF.RadioButton { AutoSize = true };
            b.Click += (s, e) => Click();
            return b;
        }
        public bool Pressed { get => ((WF.RadioButton)Native).Checked; set => ((WF.RadioButton)Native).Checked = value; }
        public override __Usual Value { get => Pressed; set => Pressed = (bool)value; }
    }

    public class GroupBox : TextControl
    {
        public GroupBox(params __Usual[] args) : base(args) { }
        /// <summary>
        /// Drawn as a bold caption label, not as the frame around other controls that the VO
        /// GroupBox shows.
        /// </summary>
        protected override WF.Control CreateNative() => new WF.Label { AutoSize = true, Font = new SD.Font(WF.Control.DefaultFont, SD.FontStyle.Bold) };
    }

    public class HorizontalScrollBar : Control
    {
        public HorizontalScrollBar(params __Usual[] args) : base(args) { }
        protected override WF.Control CreateNative() => new WF.HScrollBar { Width = 300 };
    }

    /// <summary>A group of radio buttons; the radio buttons created after it belong to it, until the next group.</summary>
    public class RadioButtonGroup : GroupBox
    {
        public RadioButtonGroup(params __Usual[] args) : base(args) { }
        protected override WF.Control CreateNative() => new WF.FlowLayoutPanel { AutoSize = true, BorderStyle = WF.BorderStyle.FixedSingle, MaximumSize = new SD.Size(860, 0) };
        /// <summary>
        /// The caption is dropped and reads give an empty string, although the VO radio button
        /// group shows its caption as the group's title.
        /// </summary>
        public override string Caption { get => ""; set { } }
    }

    public class TabControl : Control
    {
        private readonly Dictionary<string, Window> _pages = new Dictionary<string, Window>(StringComparer.OrdinalIgnoreCase);
        public TabControl(params __Usual[] args) : base(args) { }
        protected override WF.Control CreateNative() => new WF.TabControl { Width = 860, Height = 480 };

        /// <summary>Adds a page: a dialog shown inside the tab.</summary>
        public __Usual AppendTab(__Usual name, __Usual caption, __Usual page, params __Usual[] rest)
        {
            var w = (Window)__Usual.ToObject(page);
            var tab = new WF.TabPage((string)caption) { Name = (string)name };
            if (w is DialogWindow d) d.Embedded = true;
            // The page's controls move into the tab; its own form stays unshown, so that a modal
            // dialog holding the tabs does not disable it as another form.
            tab.Controls.Add(w.Form.Controls.OfType<WF.FlowLayoutPanel>().First());
            ((WF.TabControl)Native).TabPages.Add(tab);
            _pages[(string)name] = w;
            return true;
        }

        public Window GetPage(__Usual name) => _pages.TryGetValue((string)name, out var w) ? w : null;
    }

    public class ListViewColumn
    {
        public __Usual NameSym { get; set; }
        public __Usual Width { get; set; }
        public __Usual Caption { get; set; }
        public __Usual Alignment { get; set; }
        public ListViewColumn(params __Usual[] args)
        {
            if (args != null && args.Length > 0) Width = args[0];
            if (args != null && args.Length > 1) Caption = args[1];
        }
        public static implicit operator __Usual(ListViewColumn c) => new __Usual(c);
    }

    /// <summary>A row of a list view: a value and a text for each column name.</summary>
    public class ListViewItem
    {
        internal readonly Dictionary<string, __Usual> Values = new Dictionary<string, __Usual>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, string> Texts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public int ItemIndex { get; set; }
        public ListViewItem(params __Usual[] args) { }
        public static implicit operator __Usual(ListViewItem i) => new __Usual(i);

        private static string Key(__Usual sym) => sym.IsNil ? "" : (string)sym;

        public __Usual SetValue(params __Usual[] args)
        {
            __Usual value = args[0], sym = args.Length > 1 ? args[1] : __Usual._NIL;
            Values[Key(sym)] = value;
            Texts.Remove(Key(sym));
            return value;
        }
        public __Usual GetValue(__Usual sym) => Values.TryGetValue(Key(sym), out var v) ? v : __Usual._NIL;
        public string GetText(__Usual sym)
        {
            if (Texts.TryGetValue(Key(sym), out var t)) return t;
            return Values.TryGetValue(Key(sym), out var v) && !v.IsNil ? XSharp.RT.Functions.AsString(v) : "";
        }

        internal ListViewItem Copy()
        {
            var c = new ListViewItem { ItemIndex = ItemIndex };
            foreach (var kv in Values) c.Values[kv.Key] = kv.Value;
            foreach (var kv in Texts) c.Texts[kv.Key] = kv.Value;
            return c;
        }
    }

    public class ListView : Control
    {
        private readonly List<ListViewColumn> _columns = new List<ListViewColumn>();
        private readonly List<ListViewItem> _items = new List<ListViewItem>();
        private string _sortMethod;

        public ListView(params __Usual[] args) : base(args) { }
        protected override WF.Control CreateNative()
        {
            var lv = new WF.ListView { View = WF.View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Width = 860, Height = 160 };
            lv.ColumnClick += (s, e) => Owner?.ListViewColumnClick(new ControlEvent(this, _columns[e.Column]));
            lv.SelectedIndexChanged += (s, e) => Owner?.ListViewItemChanged(new ControlEvent(this));
            return lv;
        }
        private WF.ListView Lv => (WF.ListView)Native;

        public __Usual AddColumn(__Usual column, params __Usual[] rest)
        {
            var c = (ListViewColumn)__Usual.ToObject(column);
            _columns.Add(c);
            int chars = c.Width.IsNil ? 10 : (int)c.Width;
            Lv.Columns.Add((string)c.Caption, Math.Max(16, chars * 8), (bool)(c.Alignment == 1) ? WF.HorizontalAlignment.Right : WF.HorizontalAlignment.Left);
            return true;
        }

        public int ColumnCount => _columns.Count;

        public __Usual TextBackgroundColor { set { if (__Usual.ToObject(value) is Color c) Lv.BackColor = c.Value; } }
        public __Usual BackgroundColor { set { if (__Usual.ToObject(value) is Color c) Lv.BackColor = c.Value; } }

        /// <summary>Adds a copy of the item, so that one item object can be filled and added for every row.</summary>
        public __Usual AddItem(__Usual item)
        {
            var it = ((ListViewItem)__Usual.ToObject(item)).Copy();
            it.ItemIndex = _items.Count + 1;
            _items.Add(it);
            Lv.Items.Add(Row(it));
            return it.ItemIndex;
        }

        private WF.ListViewItem Row(ListViewItem it)
        {
            var texts = _columns.Select(c => it.GetText(c.NameSym)).ToArray();
            return new WF.ListViewItem(texts.Length == 0 ? new[] { "" } : texts);
        }

        public __Usual DeleteAll()
        {
            _items.Clear();
            Lv.Items.Clear();
            return true;
        }

        public int ItemCount => _items.Count;

        /// <summary>The selected row, or NULL_OBJECT when none is selected.</summary>
        public __Usual GetSelectedItem()
        {
            if (Lv.SelectedIndices.Count == 0) return new __Usual((object)null);
            return new __Usual(_items[Lv.SelectedIndices[0]]);
        }

        public __Usual SelectItem(__Usual nItem, params __Usual[] rest)
        {
            int i = (int)nItem - 1;
            Lv.SelectedIndices.Clear();
            if (i < 0 || i >= _items.Count) return false;
            Lv.Items[i].Selected = true;
            Lv.Items[i].Focused = true;
            return true;
        }

        public __Usual SelectNextItem()
        {
            int i = Lv.SelectedIndices.Count == 0 ? 0 : Lv.SelectedIndices[0] + 1;
            return SelectItem(i + 1);
        }

        public __Usual EnableSort(__Usual method) { _sortMethod = (string)method; return true; }

        /// <summary>Sorts the rows with the list view's sort method (item1, item2 -> -1, 0, 1).</summary>
        public __Usual SortItems()
        {
            if (string.IsNullOrEmpty(_sortMethod)) return false;
            Comparison<ListViewItem> cmp = (a, b) => (int)Late.Call(this, _sortMethod, new __Usual[] { a, b });
            var sorted = _items.Select((it, idx) => new { it, idx }).ToList();
            sorted.Sort((x, y) => { int r = cmp(x.it, y.it); return r != 0 ? r : x.idx.CompareTo(y.idx); });
            _items.Clear();
            _items.AddRange(sorted.Select(x => x.it));
            Lv.BeginUpdate();
            Lv.Items.Clear();
            for (int k = 0; k < _items.Count; k++) { _items[k].ItemIndex = k + 1; Lv.Items.Add(Row(_items[k])); }
            Lv.EndUpdate();
            return true;
        }

        public IReadOnlyList<ListViewItem> Items => _items;
        public IReadOnlyList<ListViewColumn> Columns => _columns;
    }

    /// <summary>A message box: Show returns the button pressed (6 Yes, 7 No, 1 OK).</summary>
    public class TextBox
    {
        public string Caption { get; set; }
        public string Message { get; set; }
        public int Type { get; set; }

        public TextBox(__Usual owner, __Usual caption, __Usual text, __Usual type = default(__Usual))
        {
            // The owner argument is not used, so the box is shown without a parent window.
            Caption = caption.IsNil ? "" : (string)caption;
            Message = text.IsNil ? "" : XSharp.RT.Functions.AsString(text);
            Type = type.IsNil ? 0 : (int)type;
        }

        public virtual int Show(params __Usual[] args)
        {
            Unattended.Messages.Add(Caption + ": " + Message);
            bool question = (Type & 0x0F) == 4 || (Type & 0x0F) == 3 || (Type & 0x0F) == 1;
            if (Unattended.On) return question ? Unattended.Reply : 1;
            // Only the low four bits of Type choose the buttons. Bits above them, such as those
            // InfoBox and ErrorBox pass, have no effect here, and other low values fall back to a
            // single OK button.
            var buttons = (Type & 0x0F) == 4 ? WF.MessageBoxButtons.YesNo : (Type & 0x0F) == 3 ? WF.MessageBoxButtons.YesNoCancel : (Type & 0x0F) == 1 ? WF.MessageBoxButtons.OKCancel : WF.MessageBoxButtons.OK;
            return (int)WF.MessageBox.Show(Message, Caption, buttons);
        }
    }

    public class InfoBox : TextBox
    {
        public InfoBox(__Usual owner, __Usual caption, __Usual text) : base(owner, caption, text, 0x40) { }
    }

    public class ErrorBox : TextBox
    {
        public ErrorBox(__Usual owner, __Usual caption, __Usual text) : base(owner, caption, text, 0x10) { }
    }
}
