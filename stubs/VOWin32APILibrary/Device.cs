// Stand-in for the Win32 drawing and printing device that the report library draws through: the
// device contexts (DCs), pens, brushes, fonts, regions and bitmaps of gdi32/user32 as
// VOWin32APILibrary declares them, and the global-memory and file calls of kernel32 that go with
// them. A DC either draws onto a System.Drawing surface (a window's paint, a memory bitmap) or
// records what is drawn as an enhanced metafile in the published record layout (DeviceMetafile.cs):
// a metafile DC, and each page of a printer DC, which prints nowhere else. Every DC maps a logical
// unit to one device unit (MM_TEXT). Text is measured and drawn with System.Drawing.
//
// The managed entry for the GUI stand-in (windows, preview and printer):
//   DeviceContexts.Open(graphics[, hWnd])  a DC drawing onto the Graphics (e.g. of a Paint event);
//                                          with hWnd, BeginPaint of that window hands out this DC.
//   DeviceContexts.Close(hDC)              when the paint is over (the Graphics stays the caller's).
//   DeviceContexts.SurfaceOf(hDC)          the Graphics of a window or memory DC, null for a recording DC.
//   DeviceContexts.DrawImage(hDC, image, destination, source)  draws a picture; a recording DC keeps
//                                          it as EMR_STRETCHDIBITS.
//   DeviceContexts.CreatePrinter(dpiX, dpiY, width, height)  a printer DC with that resolution and
//                                          page size in dots; Functions.StartPage/EndPage record each
//                                          page as an enhanced metafile, which EndPage adds to
//                                          DeviceContexts.PrintedPages. Delete it with DeleteDC.
// A page's metafile is shown with PlayEnhMetaFile(hDC, hMetafile, &rect), which maps the page's
// drawn bounds (the header's rclBounds) onto rect, and read record by record with EnumEnhMetaFile.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;
using VO;
using XSharp;
using Color = System.Drawing.Color;
using WF = System.Windows.Forms;

namespace VOWin32APILibrary
{
    /// <summary>The handles of the device's DCs and objects, and the managed entry for the GUI stand-in.</summary>
    public static class DeviceContexts
    {
        /// <summary>The pages that printer DCs finished (EndPage), as enhanced-metafile handles, in order.</summary>
        public static readonly List<IntPtr> PrintedPages = new List<IntPtr>();

        /// <summary>GetStockObject(n) is the handle StockBase + n.</summary>
        internal const int StockBase = 0x8000;

        private static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
        private static readonly Dictionary<IntPtr, IntPtr> paints = new Dictionary<IntPtr, IntPtr>();
        private static int next = 0x10000;

        static DeviceContexts()
        {
            uint[] grays = { 0xFFFFFF, 0xC0C0C0, 0x808080, 0x404040, 0x000000 };
            for (int i = 0; i < grays.Length; i++)
            {
                objects[(IntPtr)(StockBase + i)] = new GdiBrush { Style = 0, Color = grays[i] };
            }
            objects[(IntPtr)(StockBase + 5)] = new GdiBrush { Style = 1 };
            objects[(IntPtr)(StockBase + 6)] = new GdiPen { Style = 0, Color = 0xFFFFFF };
            objects[(IntPtr)(StockBase + 7)] = new GdiPen { Style = 0, Color = 0 };
            objects[(IntPtr)(StockBase + 8)] = new GdiPen { Style = 5 };
            // SYSTEM_FONT here is Microsoft Sans Serif, bold, 13 pixels high. In gdi32 the system
            // font is the raster face System.
            objects[(IntPtr)(StockBase + 13)] = new GdiFont { Height = -13, Weight = 700, Face = "Microsoft Sans Serif" };
        }

        /// <summary>Opens a DC drawing onto g; with hWnd, BeginPaint of that window returns it until Close.</summary>
        public static IntPtr Open(Graphics g, IntPtr hWnd = default(IntPtr))
        {
            var dc = new Dc { G = g, HWnd = hWnd, DpiX = (int)g.DpiX, DpiY = (int)g.DpiY };
            RectangleF rVisible = g.VisibleClipBounds;
            dc.Width = (int)rVisible.Width;
            dc.Height = (int)rVisible.Height;
            IntPtr hDC = Add(dc);
            if (hWnd != IntPtr.Zero)
            {
                lock (objects)
                {
                    paints[hWnd] = hDC;
                }
            }
            return hDC;
        }

        /// <summary>Ends drawing through a DC that Open gave.</summary>
        public static void Close(IntPtr hDC)
        {
            if (Remove(hDC) is Dc dc && dc.HWnd != IntPtr.Zero)
            {
                lock (objects)
                {
                    if (paints.TryGetValue(dc.HWnd, out IntPtr h) && h == hDC)
                    {
                        paints.Remove(dc.HWnd);
                    }
                }
            }
        }

        /// <summary>The surface of a window or memory DC; null for a recording DC or an unknown handle.</summary>
        public static Graphics SurfaceOf(IntPtr hDC)
        {
            return (Get(hDC) as Dc)?.G;
        }

        /// <summary>A printer DC of nDpiX x nDpiY dots per inch and a page of nWidth x nHeight dots.</summary>
        public static IntPtr CreatePrinter(int nDpiX, int nDpiY, int nWidth, int nHeight)
        {
            return Add(new Dc { Printer = true, DpiX = nDpiX, DpiY = nDpiY, Width = nWidth, Height = nHeight });
        }

        /// <summary>Draws the source part of a picture stretched onto the destination, as StretchDIBits does.</summary>
        public static unsafe bool DrawImage(IntPtr hDC, Image oImage, Rectangle rDestination, Rectangle rSource)
        {
            using (var oBitmap = new Bitmap(oImage))
            {
                int nWidth = oBitmap.Width;
                int nHeight = oBitmap.Height;
                BitmapData oData = oBitmap.LockBits(new Rectangle(0, 0, nWidth, nHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                // A bottom-up 32-bit DIB: the last row of the picture comes first.
                byte[] aBits = new byte[nWidth * 4 * nHeight];
                for (int nRow = 0; nRow < nHeight; nRow++)
                {
                    Marshal.Copy(oData.Scan0 + oData.Stride * (nHeight - 1 - nRow), aBits, nRow * nWidth * 4, nWidth * 4);
                }
                oBitmap.UnlockBits(oData);
                _WINBITMAPINFO sInfo = default(_WINBITMAPINFO);
                sInfo.bmiHeader.biSize = (uint)sizeof(_winBITMAPINFOHEADER);
                sInfo.bmiHeader.biWidth = nWidth;
                sInfo.bmiHeader.biHeight = nHeight;
                sInfo.bmiHeader.biPlanes = 1;
                sInfo.bmiHeader.biBitCount = 32;
                sInfo.bmiHeader.biSizeImage = (uint)aBits.Length;
                fixed (byte* pBits = aBits)
                {
                    return Functions.StretchDIBits((void*)hDC, rDestination.X, rDestination.Y, rDestination.Width, rDestination.Height,
                        rSource.X, nHeight - rSource.Bottom, rSource.Width, rSource.Height, pBits, &sInfo, 0, 0x00CC0020) != 0;
                }
            }
        }

        internal static IntPtr Add(object o)
        {
            lock (objects)
            {
                next += 4;
                objects[(IntPtr)next] = o;
                return (IntPtr)next;
            }
        }

        internal static object Get(IntPtr h)
        {
            lock (objects)
            {
                objects.TryGetValue(h, out object o);
                return o;
            }
        }

        internal static unsafe T Get<T>(void* h) where T : class
        {
            return Get((IntPtr)h) as T;
        }

        internal static unsafe Dc Find(void* hDC)
        {
            return Get((IntPtr)hDC) as Dc;
        }

        /// <summary>Takes a handle out of use; stock objects stay.</summary>
        internal static object Remove(IntPtr h)
        {
            lock (objects)
            {
                if (IsStock(h) || !objects.TryGetValue(h, out object o))
                {
                    return null;
                }
                objects.Remove(h);
                return o;
            }
        }

        internal static bool IsStock(IntPtr h)
        {
            long n = (long)h - StockBase;
            return n >= 0 && n < 32;
        }

        internal static IntPtr PaintDC(IntPtr hWnd)
        {
            lock (objects)
            {
                paints.TryGetValue(hWnd, out IntPtr hDC);
                return hDC;
            }
        }

        internal static Color ColorOf(uint nColorRef)
        {
            return Color.FromArgb((int)(nColorRef & 0xFF), (int)((nColorRef >> 8) & 0xFF), (int)((nColorRef >> 16) & 0xFF));
        }

        internal static uint ColorRef(Color c)
        {
            return (uint)(c.R | (c.G << 8) | (c.B << 16));
        }
    }

    internal sealed class GdiPen
    {
        public int Style;
        public int Width;
        public uint Color;
    }

    internal sealed class GdiBrush
    {
        public int Style;
        public uint Color;
        public int Hatch;
    }

    internal sealed class GdiRegion
    {
        public Region Region;
    }

    internal sealed class GdiBitmap
    {
        public Bitmap Bitmap;
    }

    /// <summary>A logical font and its measures, taken from System.Drawing's font of that face.</summary>
    internal sealed class GdiFont
    {
        public int Height;
        public int Width;
        public int Escapement;
        public int Orientation;
        public int Weight;
        public byte Italic;
        public byte Underline;
        public byte StrikeOut;
        public byte CharSet;
        public byte OutPrecision;
        public byte ClipPrecision;
        public byte Quality;
        public byte PitchAndFamily;
        public string Face;

        private static readonly Graphics measurer = Graphics.FromImage(new Bitmap(1, 1));
        private static readonly Dictionary<string, Dictionary<char, float>> widths = new Dictionary<string, Dictionary<char, float>>();
        private static readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();
        internal static readonly StringFormat Typographic = NewFormat();

        private static StringFormat NewFormat()
        {
            var oFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
            oFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
            return oFormat;
        }

        public FontStyle Style
        {
            get
            {
                FontStyle nStyle = Weight >= 600 ? FontStyle.Bold : FontStyle.Regular;
                if (Italic != 0) nStyle |= FontStyle.Italic;
                if (Underline != 0) nStyle |= FontStyle.Underline;
                if (StrikeOut != 0) nStyle |= FontStyle.Strikeout;
                return nStyle;
            }
        }

        /// <summary>The face at the given em height in pixels; faces missing here fall back to a default one.</summary>
        public Font At(float nEm)
        {
            string cKey = Face + "|" + (int)Style + "|" + nEm.ToString("0.00");
            lock (fonts)
            {
                if (!fonts.TryGetValue(cKey, out Font oFont))
                {
                    oFont = new Font(string.IsNullOrEmpty(Face) ? "Microsoft Sans Serif" : Face, Math.Max(nEm, 0.5f), Style, GraphicsUnit.Pixel);
                    fonts[cKey] = oFont;
                }
                return oFont;
            }
        }

        private FontFamily Family => At(100).FontFamily;

        /// <summary>The em height in logical units: lfHeight below 0 is the em, above 0 the cell height.</summary>
        public float Em
        {
            get
            {
                if (Height < 0) return -Height;
                if (Height == 0) return 16;
                FontStyle nStyle = Style;
                return Height * (float)Family.GetEmHeight(nStyle) / (Family.GetCellAscent(nStyle) + Family.GetCellDescent(nStyle));
            }
        }

        public int Ascent => (int)Math.Round(Em * Family.GetCellAscent(Style) / Family.GetEmHeight(Style));

        public int Descent => (int)Math.Round(Em * Family.GetCellDescent(Style) / Family.GetEmHeight(Style));

        public int LineSpacing => (int)Math.Round(Em * Family.GetLineSpacing(Style) / Family.GetEmHeight(Style));

        /// <summary>The advance of a character in logical units (measured once per face at em 100).</summary>
        public float Advance(char c)
        {
            string cKey = Face + "|" + (int)Style;
            float nWidth;
            lock (widths)
            {
                if (!widths.TryGetValue(cKey, out Dictionary<char, float> aFace))
                {
                    aFace = new Dictionary<char, float>();
                    widths[cKey] = aFace;
                }
                if (!aFace.TryGetValue(c, out nWidth))
                {
                    lock (measurer)
                    {
                        nWidth = measurer.MeasureString(c.ToString(), At(100), PointF.Empty, Typographic).Width;
                    }
                    aFace[c] = nWidth;
                }
            }
            return nWidth * Em / 100;
        }
    }

    /// <summary>What SaveDC keeps and RestoreDC brings back.</summary>
    internal sealed class DcState
    {
        public IntPtr Pen = (IntPtr)(DeviceContexts.StockBase + 7);
        public IntPtr Brush = (IntPtr)DeviceContexts.StockBase;
        public IntPtr Font = (IntPtr)(DeviceContexts.StockBase + 13);
        public uint TextColor;
        public uint BkColor = 0xFFFFFF;
        public int BkMode = 2;
        public uint TextAlign;
        public int X;
        public int Y;
        public int BreakExtra;
        public int BreakCount;
        public int BreaksDone;
        public GraphicsState Surface;
        public Graphics SurfaceOf;

        public DcState Copy()
        {
            return (DcState)MemberwiseClone();
        }
    }

    /// <summary>
    /// A device context: its surface (G) or its recording (Rec), its state, and the mapping that a
    /// metafile's playback puts on it (logical x to x * Sx + Ox).
    /// </summary>
    internal sealed class Dc
    {
        public Graphics G;
        public bool OwnsG;
        public IntPtr HWnd;
        public IntPtr Bitmap;
        public IntPtr OwnBitmap;
        public bool Printer;
        public Recorder Rec;
        public int DpiX = 96;
        public int DpiY = 96;
        public int Width;
        public int Height;
        public DcState S = new DcState();
        public Stack<DcState> Saved = new Stack<DcState>();
        public float Sx = 1;
        public float Sy = 1;
        public float Ox;
        public float Oy;

        public int MX(int x) => (int)Math.Round(x * Sx + Ox);

        public int MY(int y) => (int)Math.Round(y * Sy + Oy);

        public PointF P(int x, int y) => new PointF(x * Sx + Ox, y * Sy + Oy);

        public RectangleF R(int nLeft, int nTop, int nRight, int nBottom)
        {
            PointF p1 = P(nLeft, nTop);
            PointF p2 = P(nRight, nBottom);
            return RectangleF.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
        }

        public GdiFont Font()
        {
            return DeviceContexts.Get(S.Font) as GdiFont ?? (GdiFont)DeviceContexts.Get((IntPtr)(DeviceContexts.StockBase + 13));
        }

        public Pen PenOf()
        {
            var oPen = DeviceContexts.Get(S.Pen) as GdiPen;
            // The style is the pen's low four bits (PS_STYLE_MASK).
            int nStyle = oPen == null ? 5 : oPen.Style & 0x0F;
            if (nStyle == 5)
            {
                return null;
            }
            var oDrawPen = new Pen(DeviceContexts.ColorOf(oPen.Color), Math.Max(1f, oPen.Width * (Sx + Sy) / 2));
            DashStyle[] aDashes = { DashStyle.Solid, DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot, DashStyle.DashDotDot };
            // PS_INSIDEFRAME (6) and any higher style draw here as a plain solid pen centred on
            // the outline. gdi32 keeps an inside-frame pen within the shape's bounding rectangle.
            oDrawPen.DashStyle = nStyle < aDashes.Length ? aDashes[nStyle] : DashStyle.Solid;
            return oDrawPen;
        }

        public Brush BrushOf(IntPtr hBrush)
        {
            var oBrush = DeviceContexts.Get(hBrush) as GdiBrush;
            if (oBrush == null || oBrush.Style == 1)
            {
                return null;
            }
            if (oBrush.Style == 2)
            {
                HatchStyle[] aHatches = { HatchStyle.Horizontal, HatchStyle.Vertical, HatchStyle.ForwardDiagonal, HatchStyle.BackwardDiagonal, HatchStyle.Cross, HatchStyle.DiagonalCross };
                Color cBack = S.BkMode == 2 ? DeviceContexts.ColorOf(S.BkColor) : Color.Transparent;
                return new HatchBrush(aHatches[Math.Min(Math.Max(oBrush.Hatch, 0), 5)], DeviceContexts.ColorOf(oBrush.Color), cBack);
            }
            return new SolidBrush(DeviceContexts.ColorOf(oBrush.Color));
        }

        /// <summary>Fills the shape with the selected brush (when asked) and outlines it with the selected pen.</summary>
        public void Paint(GraphicsPath oPath, bool lFill)
        {
            if (lFill)
            {
                using (Brush oBrush = BrushOf(S.Brush))
                {
                    if (oBrush != null) G.FillPath(oBrush, oPath);
                }
            }
            using (Pen oPen = PenOf())
            {
                if (oPen != null) G.DrawPath(oPen, oPath);
            }
        }
    }

    public static partial class Functions
    {
        public const uint BLACKNESS = 0x00000042;
        public const int WHITE_BRUSH = 0;
        public const int BLACK_PEN = 7;
        public const int RGN_DIFF = 4;
        public const int DMPAPER_USER = 256;
        public const int FW_NORMAL = 400;
        public const uint HELP_HELPONHELP = 4;

        // Device contexts

        /// <summary>A memory DC like hdc (or the screen), with a 1 x 1 bitmap until another is selected.</summary>
        public static unsafe void* CreateCompatibleDC(void* hdc)
        {
            Dc oLike = DeviceContexts.Find(hdc);
            // The starting bitmap here is a 1 x 1 colour bitmap, so drawing into it keeps colours.
            // gdi32 gives a new memory DC a 1 x 1 monochrome bitmap.
            var oBitmap = new Bitmap(1, 1);
            var dc = new Dc { G = Graphics.FromImage(oBitmap), OwnsG = true, OwnBitmap = DeviceContexts.Add(new GdiBitmap { Bitmap = oBitmap }), Width = 1, Height = 1 };
            dc.Bitmap = dc.OwnBitmap;
            if (oLike != null)
            {
                dc.DpiX = oLike.DpiX;
                dc.DpiY = oLike.DpiY;
            }
            return (void*)DeviceContexts.Add(dc);
        }

        public static unsafe void* CreateCompatibleBitmap(void* hdc, int cx, int cy)
        {
            return (void*)DeviceContexts.Add(new GdiBitmap { Bitmap = new Bitmap(Math.Max(cx, 1), Math.Max(cy, 1)) });
        }

        /// <summary>Deletes a DC; a metafile that is still being recorded on it is dropped.</summary>
        public static unsafe bool DeleteDC(void* hdc)
        {
            if (!(DeviceContexts.Remove((IntPtr)hdc) is Dc dc))
            {
                return false;
            }
            dc.Rec?.Drop();
            if (dc.OwnsG)
            {
                dc.G.Dispose();
            }
            if (DeviceContexts.Remove(dc.OwnBitmap) is GdiBitmap oOwn)
            {
                oOwn.Bitmap.Dispose();
            }
            return true;
        }

        /// <summary>LOGPIXELSX/Y, HORZRES/VERTRES and PHYSICALWIDTH/HEIGHT (dots), HORZSIZE/VERTSIZE (mm), TECHNOLOGY.</summary>
        public static unsafe int GetDeviceCaps(void* hdc, int nIndex)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return 0;
            }
            switch (nIndex)
            {
                case 2:
                    if (dc.Printer) return 2;
                    if (dc.Rec != null) return 5;
                    return 1;
                case 4: return dc.Width * 254 / dc.DpiX / 10;
                case 6: return dc.Height * 254 / dc.DpiY / 10;
                // PHYSICALWIDTH and PHYSICALHEIGHT equal HORZRES and VERTRES here, as if the page
                // had no unprintable margin. A real printer reports the full paper size.
                case 8:
                case 110: return dc.Width;
                case 10:
                case 111: return dc.Height;
                case 88: return dc.DpiX;
                case 90: return dc.DpiY;
                // Every other index gives 0 in this stub, including BITSPIXEL, PLANES, RASTERCAPS
                // and PHYSICALOFFSETX/Y. gdi32 answers these with the device's own values.
                default: return 0;
            }
        }

        /// <summary>Saves the DC's state and returns its level (1 for the first save).</summary>
        public static unsafe int SaveDC(void* hdc)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return 0;
            }
            DcState oSaved = dc.S.Copy();
            oSaved.Surface = dc.G?.Save();
            oSaved.SurfaceOf = dc.G;
            dc.Saved.Push(oSaved);
            dc.Rec?.Plain(Recorder.EMR_SAVEDC);
            return dc.Saved.Count;
        }

        /// <summary>Brings back the state of save level nSavedDC, or of the save -nSavedDC levels back when negative.</summary>
        public static unsafe bool RestoreDC(void* hdc, int nSavedDC)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return false;
            }
            int nLevel = nSavedDC;
            if (nSavedDC < 0)
            {
                nLevel = dc.Saved.Count + nSavedDC + 1;
            }
            if (nLevel < 1 || nLevel > dc.Saved.Count)
            {
                return false;
            }
            dc.Rec?.Value(Recorder.EMR_RESTOREDC, (uint)(nLevel - 1 - dc.Saved.Count));
            while (dc.Saved.Count >= nLevel)
            {
                dc.S = dc.Saved.Pop();
            }
            // A memory DC's surface changes with its bitmap; the clipping saved on another one is gone.
            if (dc.G != null && dc.S.Surface != null && dc.S.SurfaceOf == dc.G)
            {
                dc.G.Restore(dc.S.Surface);
            }
            return true;
        }

        public static unsafe int SetBkMode(void* hdc, int nMode)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return 0;
            }
            int nOld = dc.S.BkMode;
            dc.S.BkMode = nMode;
            dc.Rec?.Value(Recorder.EMR_SETBKMODE, (uint)nMode);
            return nOld;
        }

        public static unsafe uint SetTextColor(void* hdc, uint crColor)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return 0xFFFFFFFF;
            }
            uint nOld = dc.S.TextColor;
            dc.S.TextColor = crColor;
            dc.Rec?.Value(Recorder.EMR_SETTEXTCOLOR, crColor);
            return nOld;
        }

        public static unsafe uint SetBkColor(void* hdc, uint crColor)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return 0xFFFFFFFF;
            }
            uint nOld = dc.S.BkColor;
            dc.S.BkColor = crColor;
            dc.Rec?.Value(Recorder.EMR_SETBKCOLOR, crColor);
            return nOld;
        }

        /// <summary>TA_UPDATECP 1, TA_RIGHT 2, TA_CENTER 6, TA_BOTTOM 8, TA_BASELINE 24 (the others are 0).</summary>
        public static unsafe uint SetTextAlign(void* hdc, uint fMode)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return 0xFFFFFFFF;
            }
            uint nOld = dc.S.TextAlign;
            dc.S.TextAlign = fMode;
            dc.Rec?.Value(Recorder.EMR_SETTEXTALIGN, fMode);
            return nOld;
        }

        /// <summary>Spreads nBreakExtra logical units over the next nBreakCount spaces that text output writes.</summary>
        public static unsafe bool SetTextJustification(void* hdc, int nBreakExtra, int nBreakCount)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return false;
            }
            dc.S.BreakExtra = nBreakCount > 0 ? nBreakExtra : 0;
            dc.S.BreakCount = nBreakCount;
            dc.S.BreaksDone = 0;
            return true;
        }

        /// <summary>Paints the window through the DC opened for it (DeviceContexts.Open), else through a new one on the window.</summary>
        public static unsafe void* BeginPaint(void* hWnd, _winPAINTSTRUCT* lpPaint)
        {
            IntPtr hDC = DeviceContexts.PaintDC((IntPtr)hWnd);
            if (hDC == IntPtr.Zero)
            {
                WF.Control oControl = WF.Control.FromHandle((IntPtr)hWnd);
                if (oControl == null)
                {
                    return null;
                }
                hDC = DeviceContexts.Open(oControl.CreateGraphics(), (IntPtr)hWnd);
                DeviceContexts.Find((void*)hDC).OwnsG = true;
            }
            Dc dc = DeviceContexts.Find((void*)hDC);
            if (lpPaint != null)
            {
                *lpPaint = default(_winPAINTSTRUCT);
                lpPaint->hdc = (void*)hDC;
                // rcPaint always covers the whole surface here, and no background is erased.
                // user32 gives the bounds of the window's update region and erases the background
                // when the window asks for it.
                lpPaint->rcPaint.right = dc.Width;
                lpPaint->rcPaint.bottom = dc.Height;
            }
            return (void*)hDC;
        }

        /// <summary>Ends a paint; a DC that BeginPaint opened itself is closed.</summary>
        public static unsafe bool EndPaint(void* hWnd, _winPAINTSTRUCT* lpPaint)
        {
            Dc dc = lpPaint == null ? null : DeviceContexts.Find(lpPaint->hdc);
            if (dc != null && dc.OwnsG)
            {
                DeviceContexts.Close((IntPtr)lpPaint->hdc);
                dc.G.Dispose();
            }
            return true;
        }

        /// <summary>Starts a page of a printer DC: what is drawn until EndPage is recorded as the page's metafile.</summary>
        public static unsafe int StartPage(void* hdc)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null || !dc.Printer || dc.Rec != null)
            {
                return 0;
            }
            var sPage = new _winRECT { right = dc.Width * 2540 / dc.DpiX, bottom = dc.Height * 2540 / dc.DpiY };
            dc.Rec = new Recorder(dc, &sPage);
            dc.Rec.TakeState(dc);
            return 1;
        }

        /// <summary>Ends a printer DC's page: its metafile goes to DeviceContexts.PrintedPages.</summary>
        public static unsafe int EndPage(void* hdc)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null || !dc.Printer || dc.Rec == null)
            {
                return 0;
            }
            IntPtr hPage = dc.Rec.Close();
            dc.Rec = null;
            lock (DeviceContexts.PrintedPages)
            {
                DeviceContexts.PrintedPages.Add(hPage);
            }
            return 1;
        }

        // Objects

        /// <summary>WHITE/LTGRAY/GRAY/DKGRAY/BLACK/NULL_BRUSH 0-5, WHITE/BLACK/NULL_PEN 6-8, SYSTEM_FONT 13.</summary>
        public static unsafe void* GetStockObject(int nObject)
        {
            // Only stock objects 0-8 and 13 exist here. GetStockObject of the fonts 10-12, 14, 16
            // and 17, of DEFAULT_PALETTE (15) or of DC_BRUSH and DC_PEN (18, 19) gives null,
            // whereas gdi32 returns a handle for each of them.
            IntPtr h = (IntPtr)(DeviceContexts.StockBase + nObject);
            return DeviceContexts.Get(h) == null ? null : (void*)h;
        }

        /// <summary>PS_SOLID 0, PS_DASH 1, PS_DOT 2, PS_DASHDOT 3, PS_DASHDOTDOT 4, PS_NULL 5; width 0 is one device unit.</summary>
        public static unsafe void* CreatePen(int fnPenStyle, int nWidth, uint crColor)
        {
            return (void*)DeviceContexts.Add(new GdiPen { Style = fnPenStyle, Width = nWidth, Color = crColor });
        }

        public static unsafe void* CreateSolidBrush(uint crColor)
        {
            return (void*)DeviceContexts.Add(new GdiBrush { Style = 0, Color = crColor });
        }

        /// <summary>HS_HORIZONTAL 0, HS_VERTICAL 1, HS_FDIAGONAL 2, HS_BDIAGONAL 3, HS_CROSS 4, HS_DIAGCROSS 5.</summary>
        public static unsafe void* CreateHatchBrush(int fnStyle, uint crColor)
        {
            return (void*)DeviceContexts.Add(new GdiBrush { Style = 2, Color = crColor, Hatch = fnStyle });
        }

        public static unsafe void* CreateFontIndirect(_winLOGFONT* lplf)
        {
            var oFont = new GdiFont
            {
                Height = lplf->lfHeight,
                Width = lplf->lfWidth,
                Escapement = lplf->lfEscapement,
                Orientation = lplf->lfOrientation,
                Weight = lplf->lfWeight,
                Italic = lplf->lfItalic,
                Underline = lplf->lfUnderline,
                StrikeOut = lplf->lfStrikeOut,
                CharSet = lplf->lfCharSet,
                OutPrecision = lplf->lfOutPrecision,
                ClipPrecision = lplf->lfClipPrecision,
                Quality = lplf->lfQuality,
                PitchAndFamily = lplf->lfPitchAndFamily,
                Face = Marshal.PtrToStringAnsi((IntPtr)lplf->lfFaceName)
            };
            if (oFont.Face.Length > 31)
            {
                oFont.Face = oFont.Face.Substring(0, 31);
            }
            return (void*)DeviceContexts.Add(oFont);
        }

        /// <summary>Fills the LOGFONT of a font, LOGPEN of a pen or LOGBRUSH of a brush (up to cbBuffer bytes); with no buffer, returns its size.</summary>
        public static unsafe int GetObject(void* hgdiobj, int cbBuffer, void* lpvObject)
        {
            object oObject = DeviceContexts.Get((IntPtr)hgdiobj);
            if (oObject is GdiPen oPen)
            {
                _winLOGPEN sPen = new _winLOGPEN { lopnStyle = (uint)oPen.Style, lopnWidth = new _winPOINT { x = oPen.Width }, lopnColor = oPen.Color };
                return CopyObject(&sPen, sizeof(_winLOGPEN), cbBuffer, lpvObject);
            }
            if (oObject is GdiBrush oBrush)
            {
                _winLOGBRUSH sBrush = new _winLOGBRUSH { lbStyle = (uint)oBrush.Style, lbColor = oBrush.Color, lbHatch = (IntPtr)oBrush.Hatch };
                return CopyObject(&sBrush, sizeof(_winLOGBRUSH), cbBuffer, lpvObject);
            }
            var oFont = oObject as GdiFont;
            // A bitmap or a region also gives 0 in this stub. gdi32 fills a BITMAP structure for a
            // bitmap handle.
            if (oFont == null)
            {
                return 0;
            }
            if (lpvObject == null)
            {
                return sizeof(_winLOGFONT);
            }
            _winLOGFONT sFont = default(_winLOGFONT);
            sFont.lfHeight = oFont.Height;
            sFont.lfWidth = oFont.Width;
            sFont.lfEscapement = oFont.Escapement;
            sFont.lfOrientation = oFont.Orientation;
            sFont.lfWeight = oFont.Weight;
            sFont.lfItalic = oFont.Italic;
            sFont.lfUnderline = oFont.Underline;
            sFont.lfStrikeOut = oFont.StrikeOut;
            sFont.lfCharSet = oFont.CharSet;
            sFont.lfOutPrecision = oFont.OutPrecision;
            sFont.lfClipPrecision = oFont.ClipPrecision;
            sFont.lfQuality = oFont.Quality;
            sFont.lfPitchAndFamily = oFont.PitchAndFamily;
            byte[] aFace = Encoding.Default.GetBytes(oFont.Face ?? "");
            Marshal.Copy(aFace, 0, (IntPtr)sFont.lfFaceName, Math.Min(aFace.Length, 31));
            int nCopy = Math.Min(cbBuffer, sizeof(_winLOGFONT));
            Buffer.MemoryCopy(&sFont, lpvObject, nCopy, nCopy);
            return nCopy;
        }

        private static unsafe int CopyObject(void* pObject, int nSize, int cbBuffer, void* lpvObject)
        {
            if (lpvObject == null)
            {
                return nSize;
            }
            int nCopy = Math.Min(cbBuffer, nSize);
            Buffer.MemoryCopy(pObject, lpvObject, nCopy, nCopy);
            return nCopy;
        }

        /// <summary>
        /// Selects a pen, brush, font or (into a memory DC) a bitmap and returns the one it replaces.
        /// A region becomes the clipping of a drawing DC; then the region's kind is returned, as Win32 does.
        /// </summary>
        public static unsafe void* SelectObject(void* hdc, void* hgdiobj)
        {
            Dc dc = DeviceContexts.Find(hdc);
            object o = DeviceContexts.Get((IntPtr)hgdiobj);
            if (dc == null || o == null)
            {
                return null;
            }
            IntPtr hOld;
            switch (o)
            {
                case GdiPen _:
                    hOld = dc.S.Pen;
                    dc.S.Pen = (IntPtr)hgdiobj;
                    break;
                case GdiBrush _:
                    hOld = dc.S.Brush;
                    dc.S.Brush = (IntPtr)hgdiobj;
                    break;
                case GdiFont _:
                    hOld = dc.S.Font;
                    dc.S.Font = (IntPtr)hgdiobj;
                    break;
                case GdiBitmap oBitmap:
                    if (dc.Bitmap == IntPtr.Zero)
                    {
                        return null;
                    }
                    hOld = dc.Bitmap;
                    dc.Bitmap = (IntPtr)hgdiobj;
                    dc.G.Dispose();
                    dc.G = Graphics.FromImage(oBitmap.Bitmap);
                    dc.Width = oBitmap.Bitmap.Width;
                    dc.Height = oBitmap.Bitmap.Height;
                    return (void*)hOld;
                case GdiRegion oRegion:
                    // Here a selected region only clips the drawing surface. A recording DC gets
                    // no record of it, so the metafile plays back unclipped. gdi32 records the new
                    // clipping in the metafile.
                    dc.G?.SetClip(oRegion.Region, CombineMode.Replace);
                    return (void*)RegionKind(oRegion.Region);
                default:
                    return null;
            }
            dc.Rec?.Select((IntPtr)hgdiobj);
            return (void*)hOld;
        }

        /// <summary>Deletes an object; a metafile being recorded that uses it records the deletion.</summary>
        public static unsafe bool DeleteObject(void* hObject)
        {
            if (DeviceContexts.IsStock((IntPtr)hObject))
            {
                return true;
            }
            if (!(DeviceContexts.Get((IntPtr)hObject) is object o) || o is Dc || o is EnhMetafile)
            {
                return false;
            }
            foreach (Recorder oRecorder in Recorder.Opened())
            {
                oRecorder.Delete((IntPtr)hObject);
            }
            DeviceContexts.Remove((IntPtr)hObject);
            (o as GdiRegion)?.Region.Dispose();
            (o as GdiBitmap)?.Bitmap.Dispose();
            return true;
        }

        // Regions

        public static unsafe void* CreateRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect)
        {
            var r = System.Drawing.Rectangle.FromLTRB(Math.Min(nLeftRect, nRightRect), Math.Min(nTopRect, nBottomRect), Math.Max(nLeftRect, nRightRect), Math.Max(nTopRect, nBottomRect));
            return (void*)DeviceContexts.Add(new GdiRegion { Region = new Region(r) });
        }

        /// <summary>RGN_AND 1, RGN_OR 2, RGN_XOR 3, RGN_DIFF 4, RGN_COPY 5; returns NULLREGION 1, SIMPLEREGION 2 or COMPLEXREGION 3 (0 on error).</summary>
        public static unsafe int CombineRgn(void* hrgnDest, void* hrgnSrc1, void* hrgnSrc2, int fnCombineMode)
        {
            var oDest = DeviceContexts.Get<GdiRegion>(hrgnDest);
            var oSource1 = DeviceContexts.Get<GdiRegion>(hrgnSrc1);
            var oSource2 = DeviceContexts.Get<GdiRegion>(hrgnSrc2);
            if (oDest == null || oSource1 == null || (oSource2 == null && fnCombineMode != 5))
            {
                return 0;
            }
            Region oResult = oSource1.Region.Clone();
            switch (fnCombineMode)
            {
                case 1: oResult.Intersect(oSource2.Region); break;
                case 2: oResult.Union(oSource2.Region); break;
                case 3: oResult.Xor(oSource2.Region); break;
                case 4: oResult.Exclude(oSource2.Region); break;
            }
            oDest.Region.Dispose();
            oDest.Region = oResult;
            return RegionKind(oResult);
        }

        private static int RegionKind(Region oRegion)
        {
            int nRects = oRegion.GetRegionScans(new Matrix()).Length;
            return nRects == 0 ? 1 : (nRects == 1 ? 2 : 3);
        }

        /// <summary>Fills a region (logical units) with a brush.</summary>
        public static unsafe bool FillRgn(void* hdc, void* hrgn, void* hbr)
        {
            Dc dc = DeviceContexts.Find(hdc);
            var oRegion = DeviceContexts.Get<GdiRegion>(hrgn);
            if (dc == null || oRegion == null)
            {
                return false;
            }
            using (Region oMapped = oRegion.Region.Clone())
            {
                oMapped.Transform(new Matrix(dc.Sx, 0, 0, dc.Sy, dc.Ox, dc.Oy));
                dc.Rec?.FillRgn(oMapped, (IntPtr)hbr);
                if (dc.G != null)
                {
                    using (Brush oBrush = dc.BrushOf((IntPtr)hbr))
                    {
                        if (oBrush != null) dc.G.FillRegion(oBrush, oMapped);
                    }
                }
            }
            return true;
        }

        // Drawing

        public static unsafe bool MoveToEx(void* hdc, int X, int Y, _winPOINT* lpPoint)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return false;
            }
            if (lpPoint != null)
            {
                lpPoint->x = dc.S.X;
                lpPoint->y = dc.S.Y;
            }
            dc.S.X = X;
            dc.S.Y = Y;
            dc.Rec?.Point(Recorder.EMR_MOVETOEX, dc.MX(X), dc.MY(Y));
            return true;
        }

        /// <summary>Draws a line with the selected pen from the current position, which moves to its end.</summary>
        public static unsafe bool LineTo(void* hdc, int nXEnd, int nYEnd)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return false;
            }
            if (dc.Rec != null)
            {
                dc.Rec.Include(dc.MX(dc.S.X), dc.MY(dc.S.Y), dc.MX(nXEnd), dc.MY(nYEnd));
                dc.Rec.Point(Recorder.EMR_LINETO, dc.MX(nXEnd), dc.MY(nYEnd));
            }
            if (dc.G != null)
            {
                using (Pen oPen = dc.PenOf())
                {
                    // System.Drawing draws the line up to and including its end point. gdi32's
                    // LineTo leaves the end point itself unpainted.
                    if (oPen != null) dc.G.DrawLine(oPen, dc.P(dc.S.X, dc.S.Y), dc.P(nXEnd, nYEnd));
                }
            }
            dc.S.X = nXEnd;
            dc.S.Y = nYEnd;
            return true;
        }

        /// <summary>A rectangle outlined with the selected pen and filled with the selected brush.</summary>
        public static unsafe bool Rectangle(void* hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect)
        {
            return Shape(hdc, Recorder.EMR_RECTANGLE, nLeftRect, nTopRect, nRightRect, nBottomRect, (oPath, r) => oPath.AddRectangle(r));
        }

        public static unsafe bool Ellipse(void* hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect)
        {
            return Shape(hdc, Recorder.EMR_ELLIPSE, nLeftRect, nTopRect, nRightRect, nBottomRect, (oPath, r) => oPath.AddEllipse(r));
        }

        /// <summary>A rectangle with corners rounded by ellipses of nWidth x nHeight.</summary>
        public static unsafe bool RoundRect(void* hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidth, int nHeight)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return false;
            }
            dc.Rec?.RoundRect(dc.MX(nLeftRect), dc.MY(nTopRect), dc.MX(nRightRect), dc.MY(nBottomRect), (int)Math.Round(nWidth * dc.Sx), (int)Math.Round(nHeight * dc.Sy));
            return Shape(dc, nLeftRect, nTopRect, nRightRect, nBottomRect, (oPath, r) =>
            {
                float nW = Math.Min(Math.Abs(nWidth * dc.Sx), r.Width);
                float nH = Math.Min(Math.Abs(nHeight * dc.Sy), r.Height);
                if (nW <= 0 || nH <= 0)
                {
                    oPath.AddRectangle(r);
                    return;
                }
                oPath.AddArc(r.X, r.Y, nW, nH, 180, 90);
                oPath.AddArc(r.Right - nW, r.Y, nW, nH, 270, 90);
                oPath.AddArc(r.Right - nW, r.Bottom - nH, nW, nH, 0, 90);
                oPath.AddArc(r.X, r.Bottom - nH, nW, nH, 90, 90);
                oPath.CloseFigure();
            });
        }

        /// <summary>An elliptic arc, counter-clockwise from the radial through the start point to the one through the end point.</summary>
        public static unsafe bool Arc(void* hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nXStartArc, int nYStartArc, int nXEndArc, int nYEndArc)
        {
            return ArcShape(hdc, Recorder.EMR_ARC, nLeftRect, nTopRect, nRightRect, nBottomRect, nXStartArc, nYStartArc, nXEndArc, nYEndArc);
        }

        public static unsafe bool Pie(void* hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nXRadial1, int nYRadial1, int nXRadial2, int nYRadial2)
        {
            return ArcShape(hdc, Recorder.EMR_PIE, nLeftRect, nTopRect, nRightRect, nBottomRect, nXRadial1, nYRadial1, nXRadial2, nYRadial2);
        }

        public static unsafe bool Polygon(void* hdc, _winPOINT* lpPoints, int nCount)
        {
            return Poly(hdc, Recorder.EMR_POLYGON, lpPoints, nCount);
        }

        public static unsafe bool Polyline(void* hdc, _winPOINT* lppt, int cPoints)
        {
            return Poly(hdc, Recorder.EMR_POLYLINE, lppt, cPoints);
        }

        /// <summary>BLACKNESS and WHITENESS fill the rectangle black or white, PATCOPY with the selected brush.</summary>
        public static unsafe bool PatBlt(void* hdc, int nXLeft, int nYLeft, int nWidth, int nHeight, uint dwRop)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return false;
            }
            dc.Rec?.PatBlt(dc.MX(nXLeft), dc.MY(nYLeft), (int)Math.Round(nWidth * dc.Sx), (int)Math.Round(nHeight * dc.Sy), dwRop);
            if (dc.G != null)
            {
                RectangleF r = dc.R(nXLeft, nYLeft, nXLeft + nWidth, nYLeft + nHeight);
                // A raster operation other than these three, such as DSTINVERT or PATINVERT,
                // leaves the surface unchanged here. gdi32 applies it to the destination pixels.
                Brush oBrush = null;
                if (dwRop == BLACKNESS)
                {
                    oBrush = new SolidBrush(Color.Black);
                }
                else if (dwRop == 0x00FF0062)
                {
                    oBrush = new SolidBrush(Color.White);
                }
                else if (dwRop == 0x00F00021)
                {
                    oBrush = dc.BrushOf(dc.S.Brush);
                }
                using (oBrush)
                {
                    if (oBrush != null) dc.G.FillRectangle(oBrush, r);
                }
            }
            return true;
        }

        /// <summary>
        /// Draws a device-independent bitmap (uncompressed, 1 to 32 bits a pixel) stretched from its
        /// source rectangle onto the destination; returns the lines drawn.
        /// </summary>
        public static unsafe int StretchDIBits(void* hdc, int XDest, int YDest, int nDestWidth, int nDestHeight, int XSrc, int YSrc, int nSrcWidth, int nSrcHeight,
            void* lpBits, _WINBITMAPINFO* lpBitsInfo, uint iUsage, uint dwRop)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null || lpBits == null || lpBitsInfo == null)
            {
                return 0;
            }
            _winBITMAPINFOHEADER* pHeader = &lpBitsInfo->bmiHeader;
            // The colour table: a palette up to 8 bits a pixel, the three masks of BI_BITFIELDS (3).
            int nColors = (int)pHeader->biClrUsed;
            if (pHeader->biBitCount <= 8 && nColors == 0)
            {
                nColors = 1 << pHeader->biBitCount;
            }
            else if (pHeader->biBitCount > 8 && pHeader->biCompression == 3)
            {
                nColors = 3;
            }
            int nInfoSize = (int)pHeader->biSize + nColors * 4;
            int nStride = (pHeader->biWidth * pHeader->biBitCount + 31) / 32 * 4;
            int nBitsSize = pHeader->biSizeImage != 0 ? (int)pHeader->biSizeImage : nStride * Math.Abs(pHeader->biHeight);
            dc.Rec?.Dib(dc.MX(XDest), dc.MY(YDest), (int)Math.Round(nDestWidth * dc.Sx), (int)Math.Round(nDestHeight * dc.Sy), XSrc, YSrc, nSrcWidth, nSrcHeight,
                (byte*)lpBits, nBitsSize, (byte*)lpBitsInfo, nInfoSize, iUsage, dwRop);
            // On a drawing surface, dwRop and iUsage are ignored and the picture is simply copied,
            // with the colour table read as RGB entries. gdi32 applies the raster operation and,
            // with DIB_PAL_COLORS, palette indices.
            if (dc.G != null)
            {
                // The DIB goes through a BMP file in memory, which System.Drawing reads.
                byte[] aFile = new byte[14 + nInfoSize + nBitsSize];
                aFile[0] = (byte)'B';
                aFile[1] = (byte)'M';
                BitConverter.GetBytes(aFile.Length).CopyTo(aFile, 2);
                BitConverter.GetBytes(14 + nInfoSize).CopyTo(aFile, 10);
                Marshal.Copy((IntPtr)lpBitsInfo, aFile, 14, nInfoSize);
                Marshal.Copy((IntPtr)lpBits, aFile, 14 + nInfoSize, nBitsSize);
                using (var oStream = new MemoryStream(aFile))
                using (var oBitmap = new Bitmap(oStream))
                {
                    // Source rows of a bottom-up DIB count from its last line.
                    int nTop = pHeader->biHeight > 0 ? oBitmap.Height - YSrc - nSrcHeight : YSrc;
                    dc.G.DrawImage(oBitmap, dc.R(XDest, YDest, XDest + nDestWidth, YDest + nDestHeight), new RectangleF(XSrc, nTop, nSrcWidth, nSrcHeight), GraphicsUnit.Pixel);
                }
            }
            return Math.Abs(nSrcHeight);
        }

        /// <summary>Adds a comment to a metafile being recorded; other DCs ignore it.</summary>
        public static unsafe bool GdiComment(void* hdc, uint cbSize, byte* lpData)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return false;
            }
            dc.Rec?.Comment(cbSize, lpData);
            return true;
        }

        // Text

        /// <summary>Writes cbCount characters with the selected font and colours, as VO declares ExtTextOut.</summary>
        public static unsafe bool ExtTextOut(void* hdc, int X, int Y, uint fuOptions, _winRECT* lprc, __Psz lpString, uint cbCount, int* lpDx)
        {
            string cText = lpString;
            return Text(hdc, X, Y, fuOptions, lprc, cText.Length > cbCount ? cText.Substring(0, (int)cbCount) : cText, lpDx);
        }

        /// <summary>gdi32's ExtTextOutA: lpString points to nCount bytes of ANSI text (the program's code page 1250). ETO_OPAQUE 2, ETO_CLIPPED 4.</summary>
        public static unsafe bool ExtTextOutA(void* hdc, int X, int Y, uint fOptions, void* lprc, void* lpString, uint nCount, int* lpDx)
        {
            return Text(hdc, X, Y, fOptions, (_winRECT*)lprc, lpString == null ? "" : XSharp.RT.Functions.AnsiEncoding.GetString((byte*)lpString, (int)nCount), lpDx);
        }

        public static unsafe bool GetTextExtentPoint32(void* hdc, __Psz lpString, int c, _winSIZE* lpSize)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null || lpSize == null)
            {
                return false;
            }
            string cText = lpString;
            GdiFont oFont = dc.Font();
            float nWidth = 0;
            for (int i = 0; i < Math.Min(c, cText.Length); i++)
            {
                nWidth += oFont.Advance(cText[i]);
            }
            lpSize->cx = (int)Math.Round(nWidth);
            lpSize->cy = oFont.Ascent + oFont.Descent;
            return true;
        }

        public static unsafe bool GetTextMetrics(void* hdc, _winTEXTMETRIC* lptm)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null || lptm == null)
            {
                return false;
            }
            GdiFont oFont = dc.Font();
            *lptm = default(_winTEXTMETRIC);
            lptm->tmAscent = oFont.Ascent;
            lptm->tmDescent = oFont.Descent;
            lptm->tmHeight = oFont.Ascent + oFont.Descent;
            lptm->tmInternalLeading = Math.Max(0, lptm->tmHeight - (int)Math.Round(oFont.Em));
            lptm->tmExternalLeading = Math.Max(0, oFont.LineSpacing - lptm->tmHeight);
            lptm->tmAveCharWidth = (int)Math.Round(oFont.Advance('x'));
            lptm->tmMaxCharWidth = (int)Math.Round(oFont.Advance('W'));
            lptm->tmWeight = oFont.Weight;
            lptm->tmDigitizedAspectX = dc.DpiX;
            lptm->tmDigitizedAspectY = dc.DpiY;
            // The character range, the default character and the break character are fixed values
            // here, whatever the font. The average and maximum widths are just the advances of 'x'
            // and 'W'. gdi32 takes all of these from the font itself.
            lptm->tmFirstChar = 32;
            lptm->tmLastChar = 255;
            lptm->tmDefaultChar = (byte)'?';
            lptm->tmBreakChar = 32;
            lptm->tmItalic = oFont.Italic;
            lptm->tmUnderlined = oFont.Underline;
            lptm->tmStruckOut = oFont.StrikeOut;
            lptm->tmPitchAndFamily = oFont.PitchAndFamily;
            lptm->tmCharSet = oFont.CharSet;
            return true;
        }

        /// <summary>
        /// Text output for every form: the reference point is (X, Y), or the current position with
        /// TA_UPDATECP, which then moves past the text; the alignment places the text's cell around it.
        /// </summary>
        internal static unsafe bool Text(void* hdc, int X, int Y, uint fOptions, _winRECT* lprc, string cText, int* lpDx)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return false;
            }
            GdiFont oFont = dc.Font();
            int nChars = cText.Length;
            int[] aDx = new int[nChars];
            if (lpDx != null)
            {
                for (int i = 0; i < nChars; i++)
                {
                    aDx[i] = lpDx[i];
                }
            }
            else
            {
                // Advances are rounded as they add up, so the whole width stays the measured one.
                float nSum = 0;
                int nPrevious = 0;
                for (int i = 0; i < nChars; i++)
                {
                    nSum += oFont.Advance(cText[i]);
                    if (cText[i] == ' ' && dc.S.BreakCount > 0)
                    {
                        nSum += dc.S.BreakExtra / dc.S.BreakCount + (dc.S.BreaksDone < dc.S.BreakExtra % dc.S.BreakCount ? 1 : 0);
                        dc.S.BreaksDone++;
                    }
                    aDx[i] = (int)Math.Round(nSum) - nPrevious;
                    nPrevious += aDx[i];
                }
            }
            int nWidth = 0;
            foreach (int nDx in aDx)
            {
                nWidth += nDx;
            }
            int nHeight = oFont.Ascent + oFont.Descent;
            uint nAlign = dc.S.TextAlign;
            int nX = (nAlign & 1) != 0 ? dc.S.X : X;
            int nY = (nAlign & 1) != 0 ? dc.S.Y : Y;
            int nLeft = nX;
            if ((nAlign & 6) == 6)
            {
                nLeft = nX - nWidth / 2;
            }
            else if ((nAlign & 6) == 2)
            {
                nLeft = nX - nWidth;
            }
            int nTop = nY;
            if ((nAlign & 24) == 24)
            {
                nTop = nY - oFont.Ascent;
            }
            else if ((nAlign & 24) == 8)
            {
                nTop = nY - nHeight;
            }
            // With TA_UPDATECP the position moves past the text (left- or right-aligned; centred stays).
            if ((nAlign & 1) != 0 && (nAlign & 6) != 6)
            {
                dc.S.X = nLeft == nX ? nX + nWidth : nLeft;
            }
            if (dc.Rec != null)
            {
                _winRECT sClip = lprc == null ? new _winRECT { right = -1, bottom = -1 } : new _winRECT { left = dc.MX(lprc->left), top = dc.MY(lprc->top), right = dc.MX(lprc->right), bottom = dc.MY(lprc->bottom) };
                int[] aMapped = new int[nChars];
                for (int i = 0; i < nChars; i++)
                {
                    aMapped[i] = (int)Math.Round(aDx[i] * dc.Sx);
                }
                dc.Rec.Text(dc.MX(nX), dc.MY(nY), fOptions, sClip, cText, aMapped, dc.MX(nLeft), dc.MY(nTop), dc.MX(nLeft + nWidth), dc.MY(nTop + nHeight));
            }
            if (dc.G != null)
            {
                DrawText(dc, fOptions, lprc, cText, aDx, oFont, nLeft, nTop, nWidth, nHeight);
            }
            return true;
        }

        private static unsafe void DrawText(Dc dc, uint fOptions, _winRECT* lprc, string cText, int[] aDx, GdiFont oFont, int nLeft, int nTop, int nWidth, int nHeight)
        {
            GraphicsState oBefore = dc.G.Save();
            if (lprc != null)
            {
                RectangleF rClip = dc.R(lprc->left, lprc->top, lprc->right, lprc->bottom);
                if ((fOptions & 2) != 0)
                {
                    using (var oBack = new SolidBrush(DeviceContexts.ColorOf(dc.S.BkColor)))
                    {
                        dc.G.FillRectangle(oBack, rClip);
                    }
                }
                if ((fOptions & 4) != 0)
                {
                    dc.G.IntersectClip(rClip);
                }
            }
            RectangleF rCell = dc.R(nLeft, nTop, nLeft + nWidth, nTop + nHeight);
            if (dc.S.BkMode == 2 && (fOptions & 2) == 0)
            {
                using (var oBack = new SolidBrush(DeviceContexts.ColorOf(dc.S.BkColor)))
                {
                    dc.G.FillRectangle(oBack, rCell);
                }
            }
            // Words are drawn one by one at their advances, so justified spaces show.
            Font oDrawFont = oFont.At(oFont.Em * dc.Sy);
            using (var oInk = new SolidBrush(DeviceContexts.ColorOf(dc.S.TextColor)))
            {
                float nX = rCell.X;
                int i = 0;
                while (i < cText.Length)
                {
                    if (cText[i] == ' ')
                    {
                        nX += aDx[i] * dc.Sx;
                        i++;
                        continue;
                    }
                    int j = i;
                    int nWord = 0;
                    while (j < cText.Length && cText[j] != ' ')
                    {
                        nWord += aDx[j];
                        j++;
                    }
                    dc.G.DrawString(cText.Substring(i, j - i), oDrawFont, oInk, nX, rCell.Y, GdiFont.Typographic);
                    nX += nWord * dc.Sx;
                    i = j;
                }
            }
            dc.G.Restore(oBefore);
        }

        // User interface colours and marks (owner-drawn lists)

        /// <summary>COLOR_WINDOW 5, COLOR_WINDOWTEXT 8, COLOR_HIGHLIGHT 13, COLOR_HIGHLIGHTTEXT 14, else the control colour.</summary>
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

        /// <summary>Draws the dotted rectangle that marks the focused item.</summary>
        public static unsafe bool DrawFocusRect(void* hdc, _winRECT* lprc)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null || lprc == null)
            {
                return false;
            }
            if (dc.G != null)
            {
                RectangleF r = dc.R(lprc->left, lprc->top, lprc->right, lprc->bottom);
                // This stub draws an ordinary dotted rectangle, so drawing it a second time does
                // not remove it. gdi32's DrawFocusRect draws by XOR, and a second call with the
                // same rectangle erases the first.
                WF.ControlPaint.DrawFocusRectangle(dc.G, System.Drawing.Rectangle.Round(r));
            }
            return true;
        }

        // Memory, files, modules and help

        private static readonly Dictionary<IntPtr, uint> globals = new Dictionary<IntPtr, uint>();

        /// <summary>A block of global memory; its handle is its address. GMEM_ZEROINIT (0x40) clears it.</summary>
        public static unsafe void* GlobalAlloc(uint uFlags, uint dwBytes)
        {
            IntPtr p = Marshal.AllocHGlobal((IntPtr)Math.Max(dwBytes, 1u));
            if ((uFlags & 0x40) != 0)
            {
                for (uint i = 0; i < dwBytes; i++)
                {
                    ((byte*)p)[i] = 0;
                }
            }
            lock (globals)
            {
                globals[p] = dwBytes;
            }
            return (void*)p;
        }

        public static unsafe void* GlobalLock(void* hMem)
        {
            return hMem;
        }

        /// <summary>Unlocks the block; it is then no longer locked, so false, as Win32 gives.</summary>
        public static unsafe bool GlobalUnlock(void* hMem)
        {
            return false;
        }

        public static unsafe uint GlobalSize(void* hMem)
        {
            lock (globals)
            {
                globals.TryGetValue((IntPtr)hMem, out uint nSize);
                return nSize;
            }
        }

        /// <summary>Frees a block of GlobalAlloc; returns null on success and the handle when it is no such block.</summary>
        public static unsafe void* GlobalFree(void* hMem)
        {
            lock (globals)
            {
                if (!globals.Remove((IntPtr)hMem))
                {
                    return hMem;
                }
            }
            Marshal.FreeHGlobal((IntPtr)hMem);
            return null;
        }

        public static unsafe void RtlCopyMemory(void* Destination, void* Source, uint Length)
        {
            Buffer.MemoryCopy(Source, Destination, Length, Length);
        }

        /// <summary>Reads from an open file; hFile is the system's handle of the file (what FOpen gives).</summary>
        public static unsafe bool ReadFile(void* hFile, void* lpBuffer, uint nNumberOfBytesToRead, uint* lpNumberOfBytesRead, void* lpOverlapped)
        {
            if (lpNumberOfBytesRead != null)
            {
                *lpNumberOfBytesRead = 0;
            }
            try
            {
                using (var oStream = new FileStream(new SafeFileHandle((IntPtr)hFile, false), FileAccess.Read, 1))
                {
                    byte[] aData = new byte[nNumberOfBytesToRead];
                    int nRead = oStream.Read(aData, 0, aData.Length);
                    Marshal.Copy(aData, 0, (IntPtr)lpBuffer, nRead);
                    if (lpNumberOfBytesRead != null)
                    {
                        *lpNumberOfBytesRead = (uint)nRead;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool DeleteFile(__Psz lpFileName)
        {
            string cFile = XSharp.RT.Functions.LocalPath(lpFileName);
            if (!File.Exists(cFile))
            {
                return false;
            }
            File.Delete(cFile);
            return true;
        }

        /// <summary>No module is loaded here.</summary>
        public static unsafe void* GetModuleHandle(__Psz lpModuleName)
        {
            // This stub gives null even for a null name. kernel32 returns the program's own module
            // for a null name, and the handle of any loaded module for its name.
            return null;
        }

        public static unsafe bool FreeLibrary(void* hLibModule)
        {
            // Any non-null handle counts as freed here and nothing is unloaded. kernel32 fails for
            // a handle that is not a loaded module.
            return hLibModule != null;
        }

        /// <summary>There is no Windows help here: nothing opens and false is returned.</summary>
        public static unsafe bool WinHelp(void* hWndMain, __Psz lpszHelp, uint uCommand, uint dwData)
        {
            return false;
        }

        // Shapes

        private static unsafe bool Shape(void* hdc, uint nType, int nLeft, int nTop, int nRight, int nBottom, Action<GraphicsPath, RectangleF> fAdd)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return false;
            }
            dc.Rec?.Box(nType, dc.MX(nLeft), dc.MY(nTop), dc.MX(nRight), dc.MY(nBottom));
            return Shape(dc, nLeft, nTop, nRight, nBottom, fAdd);
        }

        private static bool Shape(Dc dc, int nLeft, int nTop, int nRight, int nBottom, Action<GraphicsPath, RectangleF> fAdd)
        {
            // Shapes here fill all the way to the right and bottom coordinates. gdi32 leaves the
            // right and bottom edge out of what Rectangle and similar calls paint.
            RectangleF r = dc.R(nLeft, nTop, nRight, nBottom);
            if (dc.G != null && r.Width > 0 && r.Height > 0)
            {
                using (var oPath = new GraphicsPath())
                {
                    fAdd(oPath, r);
                    dc.Paint(oPath, true);
                }
            }
            return true;
        }

        private static unsafe bool ArcShape(void* hdc, uint nType, int nLeft, int nTop, int nRight, int nBottom, int nX1, int nY1, int nX2, int nY2)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null)
            {
                return false;
            }
            dc.Rec?.Arc(nType, dc.MX(nLeft), dc.MY(nTop), dc.MX(nRight), dc.MY(nBottom), dc.MX(nX1), dc.MY(nY1), dc.MX(nX2), dc.MY(nY2));
            return Shape(dc, nLeft, nTop, nRight, nBottom, (oPath, r) =>
            {
                // Counter-clockwise on the page is a negative sweep for System.Drawing.
                float nStart = Angle(r, dc.P(nX1, nY1));
                float nSweep = (nStart - Angle(r, dc.P(nX2, nY2))) % 360;
                if (nSweep <= 0)
                {
                    nSweep += 360;
                }
                if (nType == Recorder.EMR_PIE)
                {
                    oPath.AddPie(r.X, r.Y, r.Width, r.Height, nStart, -nSweep);
                }
                else
                {
                    oPath.AddArc(r, nStart, -nSweep);
                }
            });
        }

        private static float Angle(RectangleF r, PointF p)
        {
            return (float)(Math.Atan2(p.Y - (r.Y + r.Height / 2), p.X - (r.X + r.Width / 2)) * 180 / Math.PI);
        }

        private static unsafe bool Poly(void* hdc, uint nType, _winPOINT* lpPoints, int nCount)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null || lpPoints == null || nCount < 2)
            {
                return false;
            }
            var aPoints = new PointF[nCount];
            var aMapped = new _winPOINT[nCount];
            for (int i = 0; i < nCount; i++)
            {
                aPoints[i] = dc.P(lpPoints[i].x, lpPoints[i].y);
                aMapped[i] = new _winPOINT { x = dc.MX(lpPoints[i].x), y = dc.MY(lpPoints[i].y) };
            }
            dc.Rec?.Poly(nType, aMapped);
            if (dc.G != null)
            {
                using (var oPath = new GraphicsPath())
                {
                    if (nType == Recorder.EMR_POLYGON)
                    {
                        oPath.AddPolygon(aPoints);
                    }
                    else
                    {
                        oPath.AddLines(aPoints);
                    }
                    dc.Paint(oPath, nType == Recorder.EMR_POLYGON);
                }
            }
            return true;
        }
    }
}
