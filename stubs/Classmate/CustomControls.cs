// Stand-in for the Classmate controls that the report library's preview, archive viewer and
// designer dialogs use beyond the plain ones of Controls.cs: the owner-painted custom control
// (painted through the drawing device), scroll bars, the split bar, the designer's radio
// buttons, and the types of the masked edits, sliders, spinners, grid and bitmap control that its
// dialogs declare (no built dialog creates one). Written from the library's calls.
using System;
using System.Linq;
using XSharp;
using VOWin32APILibrary;
using WF = System.Windows.Forms;
using SD = System.Drawing;

namespace Classmate
{
    /// <summary>A control that paints itself: OnEraseBackground gets a DC as wParam, then OnPaint draws through BeginPaint.</summary>
    public class cCustomControl : cControl
    {
        /// <summary>The brush the background around the drawing is filled with.</summary>
        protected cBrush oBkGndBrush = new cBrush(new cColor(128, 128, 128));

        public cCustomControl(params __Usual[] args) : base(args)
        {
            oNative.Paint += (s, e) =>
            {
                IntPtr hErase = DeviceContexts.Open(e.Graphics);
                try
                {
                    OnEraseBackground(new cEvent { wParam = hErase });
                }
                finally
                {
                    DeviceContexts.Close(hErase);
                }
                IntPtr hDC = DeviceContexts.Open(e.Graphics, oNative.Handle);
                try
                {
                    OnPaint(new cEvent());
                }
                finally
                {
                    DeviceContexts.Close(hDC);
                }
            };
            oNative.MouseDown += (s, e) => OnMouseButtonDown(new cMouseEvent(e));
            oNative.MouseUp += (s, e) => OnMouseButtonUp(new cMouseEvent(e));
            oNative.MouseMove += (s, e) => OnMouseMove(new cMouseEvent(e));
            oNative.MouseDoubleClick += (s, e) => OnMouseButtonDoubleClick(new cMouseEvent(e));
            oNative.Resize += (s, e) => AlignControls();
        }

        protected override WF.Control CreateNative() => new Canvas();

        /// <summary>Lays out the control's own children after a size change.</summary>
        public virtual void AlignControls() { }

        private sealed class Canvas : WF.Control
        {
            public Canvas()
            {
                SetStyle(WF.ControlStyles.UserPaint | WF.ControlStyles.AllPaintingInWmPaint | WF.ControlStyles.OptimizedDoubleBuffer | WF.ControlStyles.ResizeRedraw, true);
                Width = 400;
                Height = 300;
            }
        }
    }

    public partial class cControl
    {
        /// <summary>How the control follows its owner's size: ALIGN_SIZEALL (6) fills the owner.</summary>
        public int AlignMode
        {
            set
            {
                if (value == ALIGN_SIZEALL)
                {
                    WF.Control oForm = oNative.FindForm() ?? oNative.Parent;
                    if (oNative.Parent is WF.FlowLayoutPanel && oForm != null)
                    {
                        oForm.Controls.Add(oNative);
                    }
                    oNative.Dock = WF.DockStyle.Fill;
                    oNative.BringToFront();
                }
                else
                {
                    oNative.Dock = WF.DockStyle.None;
                }
            }
        }
    }

    /// <summary>A range of whole numbers, Min to Max.</summary>
    public class cRange
    {
        public int Min { get; set; }
        public int Max { get; set; }

        public cRange(params __Usual[] args)
        {
            Min = args != null && args.Length > 0 ? (int)args[0] : 0;
            Max = args != null && args.Length > 1 ? (int)args[1] : Min;
        }
    }

    /// <summary>A scroll bar of a window; its moves reach the owner's OnScrollBarChange.</summary>
    public class cScrollBar : cControl
    {
        public cScrollBar(params __Usual[] args) : base(args)
        {
            var oBar = (WF.ScrollBar)oNative;
            oBar.SmallChange = 1;
            oBar.LargeChange = 1;
            oBar.Scroll += (s, e) =>
            {
                if (e.NewValue != e.OldValue)
                {
                    Parent?.OnScrollBarChange(new cScrollBarChangeEvent(this, e.NewValue));
                }
            };
        }

        public cRange Range
        {
            get => new cRange(((WF.ScrollBar)oNative).Minimum, ((WF.ScrollBar)oNative).Maximum);
            set
            {
                var oBar = (WF.ScrollBar)oNative;
                oBar.Minimum = value.Min;
                oBar.Maximum = Math.Max(value.Min, value.Max);
            }
        }

        public int Position
        {
            get => ((WF.ScrollBar)oNative).Value;
            set
            {
                var oBar = (WF.ScrollBar)oNative;
                oBar.Value = Math.Max(oBar.Minimum, Math.Min(oBar.Maximum, value));
            }
        }
    }

    public class cVerticalScrollBar : cScrollBar
    {
        public cVerticalScrollBar(params __Usual[] args) : base(args) { }

        protected override WF.Control CreateNative() => new WF.VScrollBar { Width = WF.SystemInformation.VerticalScrollBarWidth, Visible = false };
    }

    public class cHorizontalScrollBar : cScrollBar
    {
        public cHorizontalScrollBar(params __Usual[] args) : base(args) { }

        protected override WF.Control CreateNative() => new WF.HScrollBar { Height = WF.SystemInformation.HorizontalScrollBarHeight, Visible = false };
    }

    /// <summary>A bar between two panes that the user drags; OnSplitBarChange tells the owner.</summary>
    public class cVerticalSplitBar : cControl
    {
        private int nDragX = -1;

        public cVerticalSplitBar(params __Usual[] args) : base(args)
        {
            oNative.Cursor = WF.Cursors.VSplit;
            oNative.MouseDown += (s, e) => nDragX = e.X;
            oNative.MouseMove += (s, e) =>
            {
                if (nDragX < 0 || e.Button != WF.MouseButtons.Left)
                {
                    return;
                }
                oNative.Left += e.X - nDragX;
                Parent?.OnSplitBarChange(new cSplitBarChangeEvent(true));
            };
            oNative.MouseUp += (s, e) =>
            {
                nDragX = -1;
                Parent?.OnSplitBarChange(new cSplitBarChangeEvent(false));
            };
        }

        protected override WF.Control CreateNative() => new WF.Panel { Width = 6, BackColor = SD.SystemColors.ControlDark };
    }

    public class cRadioButton : cButton
    {
        public cRadioButton(params __Usual[] args) : base(args) { }

        protected override WF.Control CreateNative() => new WF.RadioButton { AutoSize = true };

        public bool Pressed
        {
            get => ((WF.RadioButton)oNative).Checked;
            set => ((WF.RadioButton)oNative).Checked = value;
        }
    }

    /// <summary>Controls the library's designer dialogs declare but no built dialog creates.</summary>
    public class cMaskedEdit : cSingleLineEdit { }

    public class cHorizontalSlider : cControl { }

    public class cVerticalSpinner : cControl { }

    public class cGrid : cControl { }

    public class cBitmapControl : cControl { }

    public partial class cSingleLineEdit
    {
        public cColor TextColor
        {
            set => oNative.ForeColor = value.Color;
        }
    }

    public partial class cDragDropListBox
    {
        /// <summary>The numbers (1-based) of the selected items.</summary>
        public __Array SelectedItems
        {
            get
            {
                var aItems = new __Array();
                foreach (int n in ((WF.ListBox)oNative).SelectedIndices)
                {
                    aItems.Add(n + 1);
                }
                return aItems;
            }
        }
    }
}

namespace Classmate
{
    public partial class cTabControl
    {
        /// <summary>Shows the tab nTab (0-based).</summary>
        public void SelectTab(int nTab)
        {
            var oTabs = (System.Windows.Forms.TabControl)oNative;
            if (nTab >= 0 && nTab < oTabs.TabPages.Count)
            {
                oTabs.SelectedIndex = nTab;
            }
        }
    }
}
