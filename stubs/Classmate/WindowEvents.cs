// Stand-in for the rest of Classmate's window class that the report library's printing,
// preview and designer windows use: their events (paint, size, mouse, scroll bars, timers,
// menus and the ones only the designer overrides), showing and ending a window, its place,
// icon, menu, toolbar and accelerator keys, and the event classes. A window paints through
// the drawing device: BeginPaint inside OnPaint hands out a DC on the paint's surface.
using System;
using System.Collections.Generic;
using System.Linq;
using XSharp;
using VOWin32APILibrary;
using WF = System.Windows.Forms;
using SD = System.Drawing;

namespace Classmate
{
    /// <summary>A message's wParam: a number, or a handle (an erase event's DC).</summary>
    public unsafe struct cWParam
    {
        private ulong nValue;

        public static implicit operator cWParam(uint n) => new cWParam { nValue = n };

        public static implicit operator cWParam(IntPtr h) => new cWParam { nValue = (ulong)(long)h };

        public static implicit operator uint(cWParam w) => (uint)w.nValue;

        public static explicit operator int(cWParam w) => (int)w.nValue;

        public static implicit operator void*(cWParam w) => (void*)w.nValue;
    }

    public unsafe partial class cWindow
    {
        public const int ICON_SMALL = 0;
        public const int MODELESS = 0;
        public const int OK = 1;
        public const int ALIGN_SIZEALL = 6;
        /// <summary>The system menu's Close (wParam of OnSysCommand).</summary>
        public const uint SC_CLOSE = 0xF060;

        private WF.Timer oTimer;
        private cMenu _menu;
        private cToolbar _toolBar;

        /// <summary>Wraps a window the library did not create (for example the host program's), so that it can own the library's windows.</summary>
        internal cWindow(WF.Control oExisting, bool lForeign)
        {
            oNative = oExisting;
        }

        /// <summary>The window that owns this one.</summary>
        protected cWindow oParent => Parent;

        private void HookEvents()
        {
            oNative.Resize += (s, e) => OnSize(new cSizeEvent());
            if (oNative is WF.Form f)
            {
                f.FormClosed += (s, e) => OnDestroy(new cEvent());
            }
        }

        /// <summary>Shows the window; a dialog's Show(1) is modal. True unless a dialog ended with 0.</summary>
        public virtual bool Show(int nShowState)
        {
            __Usual uResult = Show(new __Usual[] { nShowState });
            if (uResult.IsLogic)
            {
                return (bool)uResult;
            }
            return !uResult.IsNumeric || (int)uResult != 0;
        }

        public virtual void Show()
        {
            Show(new __Usual[0]);
        }

        /// <summary>Called when the window ends; the native window is released after it.</summary>
        public virtual bool Destroy()
        {
            KillTimer();
            return true;
        }

        /// <summary>Closes the window (a control: takes it off its owner) and destroys it.</summary>
        public virtual void EndWindow()
        {
            Destroy();
            if (oNative is WF.Form f)
            {
                f.Close();
            }
            else
            {
                oNative.Parent?.Controls.Remove(oNative);
                oNative.Dispose();
            }
        }

        public cPoint Origin
        {
            get => new cPoint(oNative.Left, oNative.Top);
            set => oNative.Location = new SD.Point(value.X, value.Y);
        }

        public cDimension Size
        {
            get => new cDimension(oNative.Width, oNative.Height);
            set => oNative.Size = new SD.Size(value.Width, value.Height);
        }

        /// <summary>The client area, at (0, 0).</summary>
        public cBoundingBox CanvasArea
        {
            get
            {
                SD.Rectangle r = oNative is WF.Form f && oLayout != null ? oLayout.ClientRectangle : oNative.ClientRectangle;
                return new cBoundingBox(r);
            }
        }

        public void RepaintBoundingBox(cBoundingBox oBox)
        {
            oNative.Invalidate(new SD.Rectangle(oBox.Left, oBox.Top, oBox.Width, oBox.Height));
        }

        /// <summary>Starts a timer that calls OnTimer every nMilliseconds.</summary>
        public void SetTimer(int nMilliseconds)
        {
            KillTimer();
            oTimer = new WF.Timer { Interval = Math.Max(1, nMilliseconds) };
            oTimer.Tick += (s, e) => OnTimer(new cEvent());
            oTimer.Start();
        }

        public void KillTimer()
        {
            if (oTimer != null)
            {
                oTimer.Stop();
                oTimer.Dispose();
                oTimer = null;
            }
        }

        /// <summary>Unattended, a modal dialog's timer fires once when it is shown, as its message loop would.</summary>
        internal void FireTimer()
        {
            if (oTimer != null)
            {
                OnTimer(new cEvent());
            }
        }

        public void SetIcon(int nType, cPreviewIcon oIcon)
        {
            if (oNative is WF.Form f && oIcon != null)
            {
                f.Icon = oIcon.Icon;
            }
        }

        /// <summary>The window's menu; its items run the window's methods of their names.</summary>
        public cMenu Menu
        {
            set
            {
                _menu = value;
                if (oNative is WF.Form f && value != null)
                {
                    value.Attach(this);
                    f.MainMenuStrip = value.oStrip;
                    f.Controls.Add(value.oStrip);
                }
            }
        }

        protected cMenu oMenu => _menu;

        /// <summary>The window's toolbar, along its top edge.</summary>
        public cToolbar ToolBar
        {
            get => _toolBar;
            set
            {
                _toolBar = value;
                if (value != null && value.oNative.Parent == null)
                {
                    oNative.Controls.Add(value.oNative);
                }
                value?.oNative.BringToFront();
                oLayout?.BringToFront();
            }
        }

        protected cToolbar oToolBar => _toolBar;

        /// <summary>The window's accelerator keys; a key runs the menu item of its id.</summary>
        public cAccelerator Accelerator
        {
            set
            {
                if (oNative is WF.Form f && value != null)
                {
                    f.KeyDown += (s, e) =>
                    {
                        int nId = value.CommandOf(e.KeyData);
                        if (nId != 0 && _menu != null && _menu.RunItem(nId))
                        {
                            e.Handled = true;
                        }
                    };
                }
            }
        }

        /// <summary>Runs the method of this window (or its owners) of the name; false when none has it.</summary>
        internal bool RunMethod(string cName)
        {
            for (cWindow w = this; w != null; w = w.Parent)
            {
                var m = w.GetType().GetMethods().FirstOrDefault(x => string.Equals(x.Name, cName, StringComparison.OrdinalIgnoreCase) && x.GetParameters().Length == 0);
                if (m != null)
                {
                    m.Invoke(w, null);
                    return true;
                }
            }
            return false;
        }

        public virtual int OnCreate(cEvent oEvent) => 0;

        public virtual int OnInitDialog(cEvent oEvent) => 0;

        public virtual int OnDestroy(cEvent oEvent) => 0;

        public virtual int OnPaint(cEvent oEvent) => 0;

        public virtual int OnEraseBackground(cEvent oEvent) => 0;

        public virtual int OnSize(cSizeEvent oEvent) => 0;

        public virtual int OnTimer(cEvent oEvent) => 0;

        public virtual int OnSysCommand(cEvent oEvent) => 0;

        public virtual int OnMouseMove(cMouseEvent oEvent) => 0;

        public virtual int OnMouseButtonUp(cMouseEvent oEvent) => 0;

        public virtual int OnMouseWheel(cMouseEvent oEvent) => 0;

        public virtual int OnKeyDown(cKeyEvent oEvent) => 0;

        public virtual int OnKeyUp(cKeyEvent oEvent) => 0;

        public virtual int OnGetDlgCode(cEvent oEvent) => 0;

        public virtual int OnContextMenu(cEvent oEvent) => 0;

        public virtual int OnGetMinMaxInfo(cEvent oEvent) => 0;

        public virtual int OnControlFocusChange(cControlFocusChangeEvent oEvent) => 0;

        public virtual int OnMenuInit(cMenuInitEvent oEvent) => 0;

        public virtual int OnMenuSelect(cMenuSelectEvent oEvent) => 0;

        public virtual int OnMDIActivate(cEvent oEvent) => 0;

        public virtual int OnDropFiles(cFileDropEvent oEvent) => 0;

        public virtual int OnSliderChange(cSliderChangeEvent oEvent) => 0;

        public virtual int OnSpinnerChange(cSpinnerChangeEvent oEvent) => 0;

        public virtual int OnSplitBarChange(cSplitBarChangeEvent oEvent) => 0;

        public virtual int OnTabControlSelectionChange(cTabControlSelectionChangeEvent oEvent) => 0;

        public virtual int OnListViewItemChange(cListViewItemChangeEvent oEvent) => 0;

        public virtual int OnListViewItemSelect(cListViewItemSelectEvent oEvent) => 0;

        public virtual int OnListViewKeyDown(cListViewKeyEvent oEvent) => 0;

        /// <summary>A scroll bar of the window moved: by default the bar takes its new position.</summary>
        public virtual int OnScrollBarChange(cScrollBarChangeEvent oEvent)
        {
            if (oEvent.ScrollBar != null)
            {
                oEvent.ScrollBar.Position = oEvent.ToPosition;
            }
            return 0;
        }

        public virtual void OnReportStart(object oReport) { }

        public virtual void OnReportEnd(object oReport) { }
    }

    public class cSizeEvent : cEvent { }

    public partial class cMouseEvent
    {
        /// <summary>Where the mouse is, in the window's client coordinates.</summary>
        public cPoint Position => new cPoint((int)((long)lParam & 0xFFFF), (int)(((long)lParam >> 16) & 0xFFFF));
    }

    public class cKeyEvent : cEvent { }

    /// <summary>A scroll bar moved to ToPosition; Position of the bar is still the old one.</summary>
    public class cScrollBarChangeEvent : cEvent
    {
        public cScrollBar ScrollBar { get; }
        public int ToPosition { get; }
        public bool IsVerticalScroll => ScrollBar is cVerticalScrollBar;

        public cScrollBarChangeEvent(cScrollBar oScrollBar, int nToPosition)
        {
            ScrollBar = oScrollBar;
            ToPosition = nToPosition;
        }
    }

    /// <summary>A split bar is dragged (IsChanging) or was dropped.</summary>
    public class cSplitBarChangeEvent : cEvent
    {
        public bool IsChanging { get; }

        public cSplitBarChangeEvent(bool lChanging)
        {
            IsChanging = lChanging;
        }
    }

    public class cMenuInitEvent : cEvent { }

    public class cMenuSelectEvent : cEvent { }

    public class cControlFocusChangeEvent : cControlEvent
    {
        public cControlFocusChangeEvent(cControl oControl) : base(oControl) { }
    }

    public class cSliderChangeEvent : cControlEvent
    {
        public cSliderChangeEvent(cControl oControl) : base(oControl) { }
    }

    public class cSpinnerChangeEvent : cControlEvent
    {
        public cSpinnerChangeEvent(cControl oControl) : base(oControl) { }
    }

    public class cListViewItemChangeEvent : cEvent { }

    public class cListViewItemSelectEvent : cEvent { }

    public class cListViewKeyEvent : cEvent { }

    public class cFileDropEvent : cEvent { }
}
