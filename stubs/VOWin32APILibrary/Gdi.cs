// Stand-in for the Win32 drawing calls of VOWin32APILibrary (GDI) and the VO structures they take.
// A device context here is a handle to a System.Drawing surface that its owner opens for the time
// of a paint (DeviceContexts.Open/Close); the calls draw on it with its current pen position,
// colours and selected objects. Written from the report library's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using XSharp;

namespace VO
{
    [StructLayout(LayoutKind.Sequential)]
    public struct _winPOINT
    {
        public int x;
        public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _winRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>What an owner-drawn control hands its owner for one item: the device, the item and its rectangle.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _winDRAWITEMSTRUCT
    {
        public uint CtlType;
        public uint CtlID;
        public uint itemID;
        public uint itemAction;
        public uint itemState;
        public void* hwndItem;
        public void* hdc;
        public _winRECT rcItem;
        public IntPtr itemData;
    }
}

namespace VOWin32APILibrary
{
    /// <summary>
    /// The device contexts of this stand-in: each handle stands for a System.Drawing surface,
    /// with the pen position, colours and objects that the drawing calls select into it.
    /// </summary>
    public static class DeviceContexts
    {
        internal class Dc
        {
            public Graphics G;
            public Point Pos;
            public uint TextColor;
            public uint BkColor = 0xFFFFFF;
            public IntPtr Pen = StockObject(7);
            public IntPtr Brush = StockObject(0);
        }

        private static readonly Dictionary<IntPtr, Dc> _dcs = new Dictionary<IntPtr, Dc>();
        private static int _next = 0x10000;

        /// <summary>Opens a device context on the surface and returns its handle.</summary>
        public static IntPtr Open(Graphics g)
        {
            lock (_dcs)
            {
                IntPtr h = (IntPtr)(_next += 4);
                _dcs[h] = new Dc { G = g };
                return h;
            }
        }

        /// <summary>Ends drawing through the handle.</summary>
        public static void Close(IntPtr hdc)
        {
            lock (_dcs)
            {
                _dcs.Remove(hdc);
            }
        }

        /// <summary>The surface of a device context, or null when the handle is not open.</summary>
        public static Graphics SurfaceOf(IntPtr hdc)
        {
            lock (_dcs)
            {
                return _dcs.TryGetValue(hdc, out Dc dc) ? dc.G : null;
            }
        }

        internal static unsafe Dc Find(void* hdc)
        {
            lock (_dcs)
            {
                _dcs.TryGetValue((IntPtr)hdc, out Dc dc);
                return dc;
            }
        }

        /// <summary>The handle of stock object n (GetStockObject): the same handle each time.</summary>
        internal static IntPtr StockObject(int n) => (IntPtr)(0x8000 + n);

        internal static Color ColorOf(uint colorRef) => Color.FromArgb((int)(colorRef & 0xFF), (int)((colorRef >> 8) & 0xFF), (int)((colorRef >> 16) & 0xFF));

        internal static uint ColorRef(Color c) => (uint)(c.R | (c.G << 8) | (c.B << 16));

        /// <summary>The pen of a selected pen handle; null for the null pen.</summary>
        internal static Pen PenOf(IntPtr h)
        {
            if (h == StockObject(8)) return null;
            if (h == StockObject(6)) return new Pen(Color.White);
            return new Pen(Color.Black);
        }

        /// <summary>The brush of a selected brush handle; null for the null (hollow) brush.</summary>
        internal static Brush BrushOf(IntPtr h)
        {
            if (h == StockObject(5)) return null;
            if (h == StockObject(4)) return new SolidBrush(Color.Black);
            return new SolidBrush(Color.White);
        }
    }

    public static partial class Functions
    {
        /// <summary>The system colour n (COLOR_WINDOW 5, COLOR_WINDOWTEXT 8, COLOR_HIGHLIGHT 13, COLOR_HIGHLIGHTTEXT 14) as a COLORREF.</summary>
        public static uint GetSysColor(int nIndex)
        {
            switch (nIndex)
            {
                case 5: return DeviceContexts.ColorRef(SystemColors.Window);
                case 8: return DeviceContexts.ColorRef(SystemColors.WindowText);
                case 13: return DeviceContexts.ColorRef(SystemColors.Highlight);
                case 14: return DeviceContexts.ColorRef(SystemColors.HighlightText);
                default: return DeviceContexts.ColorRef(SystemColors.Control);
            }
        }

        public static unsafe void* GetStockObject(int nObject) => (void*)DeviceContexts.StockObject(nObject);

        /// <summary>Selects a pen or brush into the device and returns the one it replaces.</summary>
        public static unsafe void* SelectObject(void* hdc, void* hObject)
        {
            var dc = DeviceContexts.Find(hdc);
            if (dc == null) return null;
            IntPtr h = (IntPtr)hObject;
            IntPtr old;
            bool brush = h == DeviceContexts.StockObject(0) || h == DeviceContexts.StockObject(4) || h == DeviceContexts.StockObject(5);
            if (brush)
            {
                old = dc.Brush;
                dc.Brush = h;
            }
            else
            {
                old = dc.Pen;
                dc.Pen = h;
            }
            return (void*)old;
        }

        public static unsafe uint SetTextColor(void* hdc, uint crColor)
        {
            var dc = DeviceContexts.Find(hdc);
            if (dc == null) return 0;
            uint old = dc.TextColor;
            dc.TextColor = crColor;
            return old;
        }

        public static unsafe uint SetBkColor(void* hdc, uint crColor)
        {
            var dc = DeviceContexts.Find(hdc);
            if (dc == null) return 0;
            uint old = dc.BkColor;
            dc.BkColor = crColor;
            return old;
        }

        public static unsafe bool MoveToEx(void* hdc, int x, int y, VO._winPOINT* lpPoint)
        {
            var dc = DeviceContexts.Find(hdc);
            if (dc == null) return false;
            if (lpPoint != null)
            {
                lpPoint->x = dc.Pos.X;
                lpPoint->y = dc.Pos.Y;
            }
            dc.Pos = new Point(x, y);
            return true;
        }

        /// <summary>Draws a line with the selected pen from the current position, which moves to its end.</summary>
        public static unsafe bool LineTo(void* hdc, int x, int y)
        {
            var dc = DeviceContexts.Find(hdc);
            if (dc == null) return false;
            using (Pen pen = DeviceContexts.PenOf(dc.Pen))
            {
                if (pen != null) dc.G.DrawLine(pen, dc.Pos, new Point(x, y));
            }
            dc.Pos = new Point(x, y);
            return true;
        }

        /// <summary>Draws a rectangle outlined with the selected pen and filled with the selected brush.</summary>
        public static unsafe bool Rectangle(void* hdc, int left, int top, int right, int bottom)
        {
            var dc = DeviceContexts.Find(hdc);
            if (dc == null) return false;
            using (Brush brush = DeviceContexts.BrushOf(dc.Brush))
            {
                if (brush != null) dc.G.FillRectangle(brush, left, top, right - left, bottom - top);
            }
            using (Pen pen = DeviceContexts.PenOf(dc.Pen))
            {
                if (pen != null) dc.G.DrawRectangle(pen, left, top, right - left - 1, bottom - top - 1);
            }
            return true;
        }

        /// <summary>
        /// Writes cbCount characters at x, y in the text colour; ETO_OPAQUE (2) first fills the
        /// rectangle with the background colour and ETO_CLIPPED (4) keeps the text inside it.
        /// </summary>
        public static unsafe bool ExtTextOut(void* hdc, int x, int y, uint fuOptions, VO._winRECT* lprc, __Psz lpString, uint cbCount, int* lpDx)
        {
            var dc = DeviceContexts.Find(hdc);
            if (dc == null) return false;
            string text = (string)lpString;
            if (text.Length > cbCount) text = text.Substring(0, (int)cbCount);
            System.Drawing.Rectangle rc = lprc == null ? System.Drawing.Rectangle.Empty : new System.Drawing.Rectangle(lprc->left, lprc->top, lprc->right - lprc->left, lprc->bottom - lprc->top);
            if ((fuOptions & 2) != 0 && lprc != null)
            {
                using (var b = new SolidBrush(DeviceContexts.ColorOf(dc.BkColor))) dc.G.FillRectangle(b, rc);
            }
            Region clip = dc.G.Clip;
            if ((fuOptions & 4) != 0 && lprc != null) dc.G.SetClip(rc);
            System.Windows.Forms.TextRenderer.DrawText(dc.G, text, System.Windows.Forms.Control.DefaultFont, new Point(x, y), DeviceContexts.ColorOf(dc.TextColor));
            dc.G.Clip = clip;
            return true;
        }

        /// <summary>Draws the dotted rectangle that marks the focused item.</summary>
        public static unsafe bool DrawFocusRect(void* hdc, VO._winRECT* lprc)
        {
            var dc = DeviceContexts.Find(hdc);
            if (dc == null || lprc == null) return false;
            var rc = new System.Drawing.Rectangle(lprc->left, lprc->top, lprc->right - lprc->left, lprc->bottom - lprc->top);
            System.Windows.Forms.ControlPaint.DrawFocusRectangle(dc.G, rc);
            return true;
        }
    }
}
