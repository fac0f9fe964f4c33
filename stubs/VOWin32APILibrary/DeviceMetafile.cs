// Stand-in for the enhanced metafiles of the drawing device (see Device.cs): a metafile DC and each
// page of a printer DC record every drawing call as a record of the published EMF layout (EMR_HEADER
// first, EMR_EOF last), kept in unmanaged memory, so that the report library's record structures
// read them. EnumEnhMetaFile hands each record to the caller's callback; PlayEnhMetaFile replays
// the records onto a DC, mapping the picture's drawn bounds (rclBounds) onto the given rectangle.
// Objects of a walk: each create record's object is in the handle table before the callback sees
// the record (PlayEnhMetaFileRecord of it then keeps it), and all are deleted when the walk ends.
// A file name given to CreateEnhMetaFile is not written: the metafile stays in memory.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using VO;
using XSharp;

namespace VOWin32APILibrary
{
    internal sealed class EnhMetafile
    {
        public IntPtr Bits;
        public int Size;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct EmrCreatePen
    {
        public _winEMR emr;
        public uint ihPen;
        public uint lopnStyle;
        public _winPOINT lopnWidth;
        public uint lopnColor;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct EmrCreateBrushIndirect
    {
        public _winEMR emr;
        public uint ihBrush;
        public uint lbStyle;
        public uint lbColor;
        public uint lbHatch;
    }

    /// <summary>EMR_EXTCREATEFONTINDIRECTW with a plain LOGFONTW (92 bytes).</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct EmrExtCreateFontIndirectW
    {
        public _winEMR emr;
        public uint ihFont;
        public int lfHeight;
        public int lfWidth;
        public int lfEscapement;
        public int lfOrientation;
        public int lfWeight;
        public byte lfItalic;
        public byte lfUnderline;
        public byte lfStrikeOut;
        public byte lfCharSet;
        public byte lfOutPrecision;
        public byte lfClipPrecision;
        public byte lfQuality;
        public byte lfPitchAndFamily;
        public fixed char lfFaceName[32];
    }

    /// <summary>EMR_BITBLT; PatBlt writes it without a source bitmap.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct EmrBitBlt
    {
        public _winEMR emr;
        public _winRECT rclBounds;
        public int xDest;
        public int yDest;
        public int cxDest;
        public int cyDest;
        public uint dwRop;
        public int xSrc;
        public int ySrc;
        public fixed float xformSrc[6];
        public uint crBkColorSrc;
        public uint iUsageSrc;
        public uint offBmiSrc;
        public uint cbBmiSrc;
        public uint offBitsSrc;
        public uint cbBitsSrc;
    }

    /// <summary>EMR_FILLRGN and the header of its region data; the region's rectangles follow.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct EmrFillRgn
    {
        public _winEMR emr;
        public _winRECT rclBounds;
        public uint cbRgnData;
        public uint ihBrush;
        public uint dwSize;
        public uint iType;
        public uint nCount;
        public uint nRgnSize;
        public _winRECT rcBound;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct EmrEof
    {
        public _winEMR emr;
        public uint nPalEntries;
        public uint offPalEntries;
        public uint nSizeLast;
    }

    /// <summary>Writes the records of one metafile as a DC draws, and makes the metafile when it closes.</summary>
    internal sealed unsafe class Recorder
    {
        internal const uint EMR_HEADER = 1;
        internal const uint EMR_POLYGON = 3;
        internal const uint EMR_POLYLINE = 4;
        internal const uint EMR_EOF = 14;
        internal const uint EMR_SETBKMODE = 18;
        internal const uint EMR_SETTEXTALIGN = 22;
        internal const uint EMR_SETTEXTCOLOR = 24;
        internal const uint EMR_SETBKCOLOR = 25;
        internal const uint EMR_MOVETOEX = 27;
        internal const uint EMR_SAVEDC = 33;
        internal const uint EMR_RESTOREDC = 34;
        internal const uint EMR_SELECTOBJECT = 37;
        internal const uint EMR_CREATEPEN = 38;
        internal const uint EMR_CREATEBRUSHINDIRECT = 39;
        internal const uint EMR_DELETEOBJECT = 40;
        internal const uint EMR_ELLIPSE = 42;
        internal const uint EMR_RECTANGLE = 43;
        internal const uint EMR_ROUNDRECT = 44;
        internal const uint EMR_ARC = 45;
        internal const uint EMR_PIE = 47;
        internal const uint EMR_LINETO = 54;
        internal const uint EMR_GDICOMMENT = 70;
        internal const uint EMR_FILLRGN = 71;
        internal const uint EMR_BITBLT = 76;
        internal const uint EMR_STRETCHDIBITS = 81;
        internal const uint EMR_EXTCREATEFONTINDIRECTW = 82;
        internal const uint EMR_EXTTEXTOUTW = 84;

        private static readonly List<Recorder> opened = new List<Recorder>();
        private byte[] data = new byte[4096];
        private int length = sizeof(_WINENHMETAHEADER);
        private int records = 1;
        private readonly Dictionary<IntPtr, uint> indexes = new Dictionary<IntPtr, uint>();
        private readonly List<bool> slots = new List<bool> { true };
        private int left = int.MaxValue;
        private int top = int.MaxValue;
        private int right = int.MinValue;
        private int bottom = int.MinValue;
        private readonly bool hasFrame;
        private readonly _winRECT frame;
        private readonly int dpiX;
        private readonly int dpiY;
        private readonly int width;
        private readonly int height;

        /// <summary>A recording for the reference DC's resolution and size; lpFrame (0.01 mm) may be null.</summary>
        public Recorder(Dc oReference, _winRECT* lpFrame)
        {
            dpiX = oReference.DpiX;
            dpiY = oReference.DpiY;
            width = oReference.Width;
            height = oReference.Height;
            if (lpFrame != null)
            {
                hasFrame = true;
                frame = *lpFrame;
            }
            lock (opened)
            {
                opened.Add(this);
            }
        }

        /// <summary>The recordings not yet closed.</summary>
        public static Recorder[] Opened()
        {
            lock (opened)
            {
                return opened.ToArray();
            }
        }

        /// <summary>Ends a recording without making a metafile (its DC was deleted).</summary>
        public void Drop()
        {
            lock (opened)
            {
                opened.Remove(this);
            }
        }

        private static _winRECT Rect(int nLeft, int nTop, int nRight, int nBottom)
        {
            return new _winRECT { left = nLeft, top = nTop, right = nRight, bottom = nBottom };
        }

        private void Write(void* pRecord)
        {
            int nSize = (int)((_winEMR*)pRecord)->nSize;
            if (length + nSize > data.Length)
            {
                Array.Resize(ref data, Math.Max(data.Length * 2, length + nSize));
            }
            Marshal.Copy((IntPtr)pRecord, data, length, nSize);
            length += nSize;
            records++;
        }

        /// <summary>Widens the drawn bounds by a rectangle (device units, inclusive).</summary>
        public void Include(int x1, int y1, int x2, int y2)
        {
            left = Math.Min(left, Math.Min(x1, x2));
            top = Math.Min(top, Math.Min(y1, y2));
            right = Math.Max(right, Math.Max(x1, x2));
            bottom = Math.Max(bottom, Math.Max(y1, y2));
        }

        public void Plain(uint nType)
        {
            _winEMR r = new _winEMR { iType = nType, nSize = 8 };
            Write(&r);
        }

        /// <summary>A record of one value: SETBKMODE, SETTEXTALIGN, SETTEXTCOLOR, SETBKCOLOR, RESTOREDC, SELECTOBJECT, DELETEOBJECT.</summary>
        public void Value(uint nType, uint nValue)
        {
            _winEMRSELECTOBJECT r = new _winEMRSELECTOBJECT { ihObject = nValue };
            r.emr.iType = nType;
            r.emr.nSize = (uint)sizeof(_winEMRSELECTOBJECT);
            Write(&r);
        }

        public void Point(uint nType, int x, int y)
        {
            _winEMRLINETO r = new _winEMRLINETO { ptl = new _winPOINT { x = x, y = y } };
            r.emr.iType = nType;
            r.emr.nSize = (uint)sizeof(_winEMRLINETO);
            Write(&r);
        }

        public void Box(uint nType, int nLeft, int nTop, int nRight, int nBottom)
        {
            _winEMRELLIPSE r = new _winEMRELLIPSE { rclBox = Rect(nLeft, nTop, nRight, nBottom) };
            r.emr.iType = nType;
            r.emr.nSize = (uint)sizeof(_winEMRELLIPSE);
            Write(&r);
            Include(nLeft, nTop, nRight, nBottom);
        }

        public void RoundRect(int nLeft, int nTop, int nRight, int nBottom, int nWidth, int nHeight)
        {
            _winEMRROUNDRECT r = new _winEMRROUNDRECT { rclBox = Rect(nLeft, nTop, nRight, nBottom), szlCorner = new _winSIZE { cx = nWidth, cy = nHeight } };
            r.emr.iType = EMR_ROUNDRECT;
            r.emr.nSize = (uint)sizeof(_winEMRROUNDRECT);
            Write(&r);
            Include(nLeft, nTop, nRight, nBottom);
        }

        public void Arc(uint nType, int nLeft, int nTop, int nRight, int nBottom, int x1, int y1, int x2, int y2)
        {
            _winEMRARC r = new _winEMRARC { rclBox = Rect(nLeft, nTop, nRight, nBottom), ptlStart = new _winPOINT { x = x1, y = y1 }, ptlEnd = new _winPOINT { x = x2, y = y2 } };
            r.emr.iType = nType;
            r.emr.nSize = (uint)sizeof(_winEMRARC);
            Write(&r);
            Include(nLeft, nTop, nRight, nBottom);
        }

        public void Poly(uint nType, _winPOINT[] aPoints)
        {
            int nHead = sizeof(_winEMRPOLYLINE) - 8;
            byte[] aRecord = new byte[nHead + aPoints.Length * 8];
            fixed (byte* p = aRecord)
            {
                var r = (_winEMRPOLYLINE*)p;
                r->emr.iType = nType;
                r->emr.nSize = (uint)aRecord.Length;
                r->cptl = (uint)aPoints.Length;
                var pPoints = (_winPOINT*)r->aptl;
                for (int i = 0; i < aPoints.Length; i++)
                {
                    pPoints[i] = aPoints[i];
                    Include(aPoints[i].x, aPoints[i].y, aPoints[i].x, aPoints[i].y);
                }
                r->rclBounds = Rect(left, top, right, bottom);
                Write(p);
            }
        }

        public void PatBlt(int x, int y, int nWidth, int nHeight, uint nRop)
        {
            EmrBitBlt r = new EmrBitBlt { rclBounds = Rect(x, y, x + nWidth - 1, y + nHeight - 1), xDest = x, yDest = y, cxDest = nWidth, cyDest = nHeight, dwRop = nRop };
            r.emr.iType = EMR_BITBLT;
            r.emr.nSize = (uint)sizeof(EmrBitBlt);
            Write(&r);
            Include(x, y, x + nWidth - 1, y + nHeight - 1);
        }

        public void Dib(int xDest, int yDest, int cxDest, int cyDest, int xSrc, int ySrc, int cxSrc, int cySrc, byte* pBits, int nBits, byte* pInfo, int nInfo, uint nUsage, uint nRop)
        {
            int nHead = sizeof(_winEMRSTRETCHDIBITS);
            int nInfoPadded = (nInfo + 3) & ~3;
            byte[] aRecord = new byte[nHead + nInfoPadded + ((nBits + 3) & ~3)];
            fixed (byte* p = aRecord)
            {
                var r = (_winEMRSTRETCHDIBITS*)p;
                r->emr.iType = EMR_STRETCHDIBITS;
                r->emr.nSize = (uint)aRecord.Length;
                r->rclBounds = Rect(xDest, yDest, xDest + cxDest - 1, yDest + cyDest - 1);
                r->xDest = xDest;
                r->yDest = yDest;
                r->xSrc = xSrc;
                r->ySrc = ySrc;
                r->cxSrc = cxSrc;
                r->cySrc = cySrc;
                r->offBmiSrc = (uint)nHead;
                r->cbBmiSrc = (uint)nInfo;
                r->offBitsSrc = (uint)(nHead + nInfoPadded);
                r->cbBitsSrc = (uint)nBits;
                r->iUsageSrc = nUsage;
                r->dwRop = nRop;
                r->cxDest = cxDest;
                r->cyDest = cyDest;
                Buffer.MemoryCopy(pInfo, p + nHead, nInfo, nInfo);
                Buffer.MemoryCopy(pBits, p + nHead + nInfoPadded, nBits, nBits);
                Write(p);
            }
            Include(xDest, yDest, xDest + cxDest - 1, yDest + cyDest - 1);
        }

        public void Comment(uint nSize, byte* pData)
        {
            byte[] aRecord = new byte[12 + ((nSize + 3) & ~3u)];
            fixed (byte* p = aRecord)
            {
                var r = (_winEMRGDICOMMENT*)p;
                r->emr.iType = EMR_GDICOMMENT;
                r->emr.nSize = (uint)aRecord.Length;
                r->cbData = nSize;
                Buffer.MemoryCopy(pData, p + 12, nSize, nSize);
                Write(p);
            }
        }

        /// <summary>EMR_EXTTEXTOUTW: the reference point, the text, its advances and its cell (exclusive right and bottom).</summary>
        public void Text(int x, int y, uint nOptions, _winRECT sClip, string cText, int[] aDx, int nLeft, int nTop, int nRight, int nBottom)
        {
            int nHead = sizeof(_winEMREXTTEXTOUT);
            int nString = (cText.Length * 2 + 3) & ~3;
            byte[] aRecord = new byte[nHead + nString + cText.Length * 4];
            fixed (byte* p = aRecord)
            {
                var r = (_winEMREXTTEXTOUT*)p;
                r->emr.iType = EMR_EXTTEXTOUTW;
                r->emr.nSize = (uint)aRecord.Length;
                r->rclBounds = Rect(nLeft, nTop, nRight - 1, nBottom - 1);
                r->iGraphicsMode = 1;
                r->emrtext.ptlReference = new _winPOINT { x = x, y = y };
                r->emrtext.nChars = (uint)cText.Length;
                r->emrtext.offString = (uint)nHead;
                r->emrtext.fOptions = nOptions;
                r->emrtext.rcl = sClip;
                r->emrtext.offDx = (uint)(nHead + nString);
                var pChars = (char*)(p + nHead);
                var pDx = (int*)(p + nHead + nString);
                for (int i = 0; i < cText.Length; i++)
                {
                    pChars[i] = cText[i];
                    pDx[i] = aDx[i];
                }
                Write(p);
            }
            Include(nLeft, nTop, nRight - 1, nBottom - 1);
        }

        /// <summary>EMR_FILLRGN of a region in device units, with the brush made an object of the metafile.</summary>
        public void FillRgn(Region oRegion, IntPtr hBrush)
        {
            uint nBrush = ObjectIndex(hBrush);
            if (nBrush == uint.MaxValue)
            {
                return;
            }
            RectangleF[] aRects = oRegion.GetRegionScans(new Matrix());
            int nHead = sizeof(EmrFillRgn);
            byte[] aRecord = new byte[nHead + aRects.Length * 16];
            fixed (byte* p = aRecord)
            {
                var r = (EmrFillRgn*)p;
                var pRects = (_winRECT*)(p + nHead);
                int x1 = int.MaxValue, y1 = int.MaxValue, x2 = int.MinValue, y2 = int.MinValue;
                for (int i = 0; i < aRects.Length; i++)
                {
                    Rectangle rc = Rectangle.Round(aRects[i]);
                    pRects[i] = Rect(rc.Left, rc.Top, rc.Right, rc.Bottom);
                    x1 = Math.Min(x1, rc.Left);
                    y1 = Math.Min(y1, rc.Top);
                    x2 = Math.Max(x2, rc.Right);
                    y2 = Math.Max(y2, rc.Bottom);
                }
                r->emr.iType = EMR_FILLRGN;
                r->emr.nSize = (uint)aRecord.Length;
                r->rcBound = aRects.Length == 0 ? Rect(0, 0, 0, 0) : Rect(x1, y1, x2, y2);
                r->rclBounds = aRects.Length == 0 ? Rect(0, 0, -1, -1) : Rect(x1, y1, x2 - 1, y2 - 1);
                r->cbRgnData = (uint)(32 + aRects.Length * 16);
                r->ihBrush = nBrush;
                r->dwSize = 32;
                r->iType = 1;
                r->nCount = (uint)aRects.Length;
                r->nRgnSize = (uint)(aRects.Length * 16);
                Write(p);
                if (aRects.Length > 0)
                {
                    Include(x1, y1, x2 - 1, y2 - 1);
                }
            }
        }

        /// <summary>The metafile's number of an object (0x80000000 + n for stock object n), recording its creation the first time; uint.MaxValue when it is no pen, brush or font.</summary>
        public uint ObjectIndex(IntPtr h)
        {
            if (DeviceContexts.IsStock(h))
            {
                return 0x80000000u | (uint)((long)h - DeviceContexts.StockBase);
            }
            if (indexes.TryGetValue(h, out uint nIndex))
            {
                return nIndex;
            }
            object o = DeviceContexts.Get(h);
            if (!(o is GdiPen || o is GdiBrush || o is GdiFont))
            {
                return uint.MaxValue;
            }
            nIndex = (uint)slots.IndexOf(false);
            if (nIndex == uint.MaxValue)
            {
                nIndex = (uint)slots.Count;
                slots.Add(true);
            }
            slots[(int)nIndex] = true;
            indexes[h] = nIndex;
            if (o is GdiPen oPen)
            {
                EmrCreatePen r = new EmrCreatePen { ihPen = nIndex, lopnStyle = (uint)oPen.Style, lopnWidth = new _winPOINT { x = oPen.Width }, lopnColor = oPen.Color };
                r.emr.iType = EMR_CREATEPEN;
                r.emr.nSize = (uint)sizeof(EmrCreatePen);
                Write(&r);
            }
            else if (o is GdiBrush oBrush)
            {
                EmrCreateBrushIndirect r = new EmrCreateBrushIndirect { ihBrush = nIndex, lbStyle = (uint)oBrush.Style, lbColor = oBrush.Color, lbHatch = (uint)oBrush.Hatch };
                r.emr.iType = EMR_CREATEBRUSHINDIRECT;
                r.emr.nSize = (uint)sizeof(EmrCreateBrushIndirect);
                Write(&r);
            }
            else
            {
                var oFont = (GdiFont)o;
                EmrExtCreateFontIndirectW r = new EmrExtCreateFontIndirectW
                {
                    ihFont = nIndex,
                    lfHeight = oFont.Height,
                    lfWidth = oFont.Width,
                    lfEscapement = oFont.Escapement,
                    lfOrientation = oFont.Orientation,
                    lfWeight = oFont.Weight,
                    lfItalic = oFont.Italic,
                    lfUnderline = oFont.Underline,
                    lfStrikeOut = oFont.StrikeOut,
                    lfCharSet = oFont.CharSet,
                    lfOutPrecision = oFont.OutPrecision,
                    lfClipPrecision = oFont.ClipPrecision,
                    lfQuality = oFont.Quality,
                    lfPitchAndFamily = oFont.PitchAndFamily
                };
                string cFace = oFont.Face ?? "";
                for (int i = 0; i < Math.Min(cFace.Length, 31); i++)
                {
                    r.lfFaceName[i] = cFace[i];
                }
                r.emr.iType = EMR_EXTCREATEFONTINDIRECTW;
                r.emr.nSize = (uint)sizeof(EmrExtCreateFontIndirectW);
                Write(&r);
            }
            return nIndex;
        }

        public void Select(IntPtr h)
        {
            uint nIndex = ObjectIndex(h);
            if (nIndex != uint.MaxValue)
            {
                Value(EMR_SELECTOBJECT, nIndex);
            }
        }

        /// <summary>Records the deletion of an object this metafile made, and frees its number.</summary>
        public void Delete(IntPtr h)
        {
            if (indexes.TryGetValue(h, out uint nIndex))
            {
                Value(EMR_DELETEOBJECT, nIndex);
                indexes.Remove(h);
                slots[(int)nIndex] = false;
            }
        }

        /// <summary>Records the DC's current objects, colours, modes and position, so that a printer page stands alone.</summary>
        public void TakeState(Dc dc)
        {
            Select(dc.S.Pen);
            Select(dc.S.Brush);
            Select(dc.S.Font);
            Value(EMR_SETTEXTCOLOR, dc.S.TextColor);
            Value(EMR_SETBKCOLOR, dc.S.BkColor);
            Value(EMR_SETBKMODE, (uint)dc.S.BkMode);
            Value(EMR_SETTEXTALIGN, dc.S.TextAlign);
            Point(EMR_MOVETOEX, dc.S.X, dc.S.Y);
        }

        /// <summary>Ends the recording: EMR_EOF, the header, and the metafile's handle.</summary>
        public IntPtr Close()
        {
            Drop();
            EmrEof sEof = new EmrEof { offPalEntries = 16, nSizeLast = (uint)sizeof(EmrEof) };
            sEof.emr.iType = EMR_EOF;
            sEof.emr.nSize = (uint)sizeof(EmrEof);
            Write(&sEof);
            bool lEmpty = right < left;
            fixed (byte* p = data)
            {
                var h = (_WINENHMETAHEADER*)p;
                h->iType = EMR_HEADER;
                h->nSize = (uint)sizeof(_WINENHMETAHEADER);
                h->rclBounds = lEmpty ? Rect(0, 0, -1, -1) : Rect(left, top, right, bottom);
                if (hasFrame)
                {
                    h->rclFrame = frame;
                }
                else
                {
                    h->rclFrame = lEmpty ? Rect(0, 0, -1, -1) : Rect(left * 2540 / dpiX, top * 2540 / dpiY, right * 2540 / dpiX, bottom * 2540 / dpiY);
                }
                h->dSignature = 0x464D4520;
                h->nVersion = 0x10000;
                h->nBytes = (uint)length;
                h->nRecords = (uint)records;
                h->nHandles = (ushort)slots.Count;
                h->szlDevice = new _winSIZE { cx = width, cy = height };
                h->szlMillimeters = new _winSIZE { cx = width * 254 / dpiX / 10, cy = height * 254 / dpiY / 10 };
                h->szlMicrometers = new _winSIZE { cx = width * 25400 / dpiX, cy = height * 25400 / dpiY };
            }
            IntPtr pBits = Marshal.AllocHGlobal(length);
            Marshal.Copy(data, 0, pBits, length);
            return DeviceContexts.Add(new EnhMetafile { Bits = pBits, Size = length });
        }
    }

    public static partial class Functions
    {
        /// <summary>A metafile DC recording for the reference DC (the screen when null); lpRect is the picture's frame in 0.01 mm.</summary>
        public static unsafe void* CreateEnhMetaFile(void* hdcRef, __Psz lpFilename, _winRECT* lpRect, __Psz lpDescription)
        {
            // The description string is ignored, so the header carries none, whereas Windows
            // stores it in the header. With no reference DC the device size stays fixed at 1024 by
            // 768 pixels, whereas Windows takes it from the display.
            Dc oReference = DeviceContexts.Find(hdcRef);
            var dc = new Dc { Width = 1024, Height = 768 };
            if (oReference != null)
            {
                dc.DpiX = oReference.DpiX;
                dc.DpiY = oReference.DpiY;
                dc.Width = oReference.Width;
                dc.Height = oReference.Height;
            }
            dc.Rec = new Recorder(dc, lpRect);
            return (void*)DeviceContexts.Add(dc);
        }

        /// <summary>Ends a metafile DC and returns its metafile's handle.</summary>
        public static unsafe void* CloseEnhMetaFile(void* hdc)
        {
            Dc dc = DeviceContexts.Find(hdc);
            if (dc == null || dc.Rec == null || dc.Printer)
            {
                return null;
            }
            IntPtr hMetafile = dc.Rec.Close();
            dc.Rec = null;
            DeviceContexts.Remove((IntPtr)hdc);
            return (void*)hMetafile;
        }

        public static unsafe bool DeleteEnhMetaFile(void* hemf)
        {
            if (!(DeviceContexts.Get((IntPtr)hemf) is EnhMetafile oMetafile))
            {
                return false;
            }
            DeviceContexts.Remove((IntPtr)hemf);
            Marshal.FreeHGlobal(oMetafile.Bits);
            return true;
        }

        /// <summary>Copies up to nSize bytes of the header; with no buffer, returns the header's size.</summary>
        public static unsafe uint GetEnhMetaFileHeader(void* hemf, uint nSize, _WINENHMETAHEADER* lpemh)
        {
            var oMetafile = DeviceContexts.Get<EnhMetafile>(hemf);
            if (oMetafile == null)
            {
                return 0;
            }
            uint nHeader = ((_WINENHMETAHEADER*)oMetafile.Bits)->nSize;
            if (lpemh == null)
            {
                return nHeader;
            }
            uint nCopy = Math.Min(nSize, nHeader);
            Buffer.MemoryCopy((void*)oMetafile.Bits, lpemh, nCopy, nCopy);
            return nCopy;
        }

        /// <summary>Copies up to nSize bytes of the metafile; with no buffer, returns its size.</summary>
        public static unsafe uint GetEnhMetaFileBits(void* hemf, uint nSize, byte* lpbBuffer)
        {
            var oMetafile = DeviceContexts.Get<EnhMetafile>(hemf);
            if (oMetafile == null)
            {
                return 0;
            }
            if (lpbBuffer == null)
            {
                return (uint)oMetafile.Size;
            }
            uint nCopy = Math.Min(nSize, (uint)oMetafile.Size);
            Buffer.MemoryCopy((void*)oMetafile.Bits, lpbBuffer, nCopy, nCopy);
            return nCopy;
        }

        /// <summary>A metafile made from the bytes of one (GetEnhMetaFileBits); null when they are no enhanced metafile.</summary>
        public static unsafe void* SetEnhMetaFileBits(uint nSize, byte* pb)
        {
            var pHeader = (_WINENHMETAHEADER*)pb;
            if (pb == null || nSize < 88 || pHeader->iType != Recorder.EMR_HEADER || pHeader->dSignature != 0x464D4520)
            {
                return null;
            }
            IntPtr pBits = Marshal.AllocHGlobal((int)nSize);
            Buffer.MemoryCopy(pb, (void*)pBits, nSize, nSize);
            return (void*)DeviceContexts.Add(new EnhMetafile { Bits = pBits, Size = (int)nSize });
        }

        /// <summary>Replays the metafile onto the DC, its drawn bounds mapped onto lpRect.</summary>
        public static unsafe bool PlayEnhMetaFile(void* hdc, void* hemf, _winRECT* lpRect)
        {
            return Walk(hdc, hemf, lpRect, null, null);
        }

        /// <summary>
        /// Calls lpEnhMetaFunc (hdc, handle table, record, table size, lpData) for each record until it
        /// returns 0; records played with PlayEnhMetaFileRecord land on hdc mapped as PlayEnhMetaFile maps them.
        /// </summary>
        public static unsafe bool EnumEnhMetaFile(void* hdc, void* hemf, void* lpEnhMetaFunc, void* lpData, _winRECT* lpRect)
        {
            return lpEnhMetaFunc != null && Walk(hdc, hemf, lpRect, lpEnhMetaFunc, lpData);
        }

        /// <summary>Plays one record onto the DC; create records put their object into the table, delete records take it out.</summary>
        public static unsafe bool PlayEnhMetaFileRecord(void* hdc, _WINHANDLETABLE* lpHandletable, _WINENHMETARECORD* lpEnhMetaRecord, uint nHandles)
        {
            return lpEnhMetaRecord != null && Play(hdc, (void**)lpHandletable, nHandles, (_winEMR*)lpEnhMetaRecord);
        }

        private static unsafe bool Walk(void* hdc, void* hemf, _winRECT* lpRect, void* lpProc, void* lpData)
        {
            var oMetafile = DeviceContexts.Get<EnhMetafile>(hemf);
            if (oMetafile == null)
            {
                return false;
            }
            var pHeader = (_WINENHMETAHEADER*)oMetafile.Bits;
            uint nHandles = Math.Max(1u, pHeader->nHandles);
            void** pTable = (void**)Marshal.AllocHGlobal((int)nHandles * sizeof(void*));
            for (uint i = 0; i < nHandles; i++)
            {
                pTable[i] = null;
            }
            pTable[0] = hemf;
            Dc dc = DeviceContexts.Find(hdc);
            int nLevel = 0;
            float nSx = 0, nSy = 0, nOx = 0, nOy = 0;
            if (dc != null)
            {
                nLevel = SaveDC(hdc);
                nSx = dc.Sx;
                nSy = dc.Sy;
                nOx = dc.Ox;
                nOy = dc.Oy;
                if (lpRect != null)
                {
                    // This stub scales the drawn bounds (rclBounds) onto lpRect, unlike Windows,
                    // which maps the picture frame (rclFrame) onto it. A metafile whose frame
                    // leaves a margin around the drawing therefore fills lpRect differently here
                    // than under Windows.
                    _winRECT b = pHeader->rclBounds;
                    float kx = b.right > b.left ? (float)(lpRect->right - lpRect->left) / (b.right - b.left) : 1;
                    float ky = b.bottom > b.top ? (float)(lpRect->bottom - lpRect->top) / (b.bottom - b.top) : 1;
                    dc.Ox = nOx + nSx * (lpRect->left - kx * b.left);
                    dc.Oy = nOy + nSy * (lpRect->top - ky * b.top);
                    dc.Sx = nSx * kx;
                    dc.Sy = nSy * ky;
                }
            }
            var fProc = (delegate* unmanaged[Stdcall]<void*, void*, void*, int, void*, int>)lpProc;
            bool lOK = true;
            byte* p = (byte*)oMetafile.Bits;
            byte* pEnd = p + oMetafile.Size;
            while (p + 8 <= pEnd)
            {
                var pRecord = (_winEMR*)p;
                if (pRecord->nSize < 8 || pRecord->nSize > pEnd - p)
                {
                    break;
                }
                uint nType = pRecord->iType;
                // Only these three create records put an object into the table. Other object
                // records, such as EMR_EXTCREATEPEN or EMR_CREATEPALETTE, make no object here,
                // whereas Windows creates one for each of them.
                if (nType == Recorder.EMR_CREATEPEN || nType == Recorder.EMR_CREATEBRUSHINDIRECT || nType == Recorder.EMR_EXTCREATEFONTINDIRECTW)
                {
                    uint nIndex = ((uint*)pRecord)[2];
                    if (nIndex < nHandles)
                    {
                        if (pTable[nIndex] != null)
                        {
                            DeleteObject(pTable[nIndex]);
                        }
                        pTable[nIndex] = CreateObject(pRecord);
                    }
                }
                if (lpProc != null)
                {
                    if (fProc(hdc, pTable, pRecord, (int)nHandles, lpData) == 0)
                    {
                        lOK = false;
                        break;
                    }
                }
                else
                {
                    Play(hdc, pTable, nHandles, pRecord);
                }
                if (nType == Recorder.EMR_EOF)
                {
                    break;
                }
                p += pRecord->nSize;
            }
            if (dc != null)
            {
                RestoreDC(hdc, nLevel);
                dc.Sx = nSx;
                dc.Sy = nSy;
                dc.Ox = nOx;
                dc.Oy = nOy;
            }
            for (uint i = 1; i < nHandles; i++)
            {
                if (pTable[i] != null)
                {
                    DeleteObject(pTable[i]);
                }
            }
            Marshal.FreeHGlobal((IntPtr)pTable);
            return lOK;
        }

        /// <summary>The pen, brush or font of a create record.</summary>
        private static unsafe void* CreateObject(_winEMR* pRecord)
        {
            switch (pRecord->iType)
            {
                case Recorder.EMR_CREATEPEN:
                    var pPen = (EmrCreatePen*)pRecord;
                    return CreatePen((int)pPen->lopnStyle, pPen->lopnWidth.x, pPen->lopnColor);
                case Recorder.EMR_CREATEBRUSHINDIRECT:
                    var pBrush = (EmrCreateBrushIndirect*)pRecord;
                    return (void*)DeviceContexts.Add(new GdiBrush { Style = (int)pBrush->lbStyle, Color = pBrush->lbColor, Hatch = (int)pBrush->lbHatch });
                default:
                    var pFont = (EmrExtCreateFontIndirectW*)pRecord;
                    return (void*)DeviceContexts.Add(new GdiFont
                    {
                        Height = pFont->lfHeight,
                        Width = pFont->lfWidth,
                        Escapement = pFont->lfEscapement,
                        Orientation = pFont->lfOrientation,
                        Weight = pFont->lfWeight,
                        Italic = pFont->lfItalic,
                        Underline = pFont->lfUnderline,
                        StrikeOut = pFont->lfStrikeOut,
                        CharSet = pFont->lfCharSet,
                        OutPrecision = pFont->lfOutPrecision,
                        ClipPrecision = pFont->lfClipPrecision,
                        Quality = pFont->lfQuality,
                        PitchAndFamily = pFont->lfPitchAndFamily,
                        Face = new string(pFont->lfFaceName)
                    });
            }
        }

        private static unsafe void* TableObject(void** pTable, uint nHandles, uint nIndex)
        {
            if ((nIndex & 0x80000000u) != 0)
            {
                return (void*)(DeviceContexts.StockBase + (nIndex & 0x7FFFFFFFu));
            }
            return nIndex < nHandles ? pTable[nIndex] : null;
        }

        private static unsafe bool Play(void* hdc, void** pTable, uint nHandles, _winEMR* pRecord)
        {
            uint nValue = ((uint*)pRecord)[2];
            switch (pRecord->iType)
            {
                case Recorder.EMR_POLYGON:
                    return Polygon(hdc, (_winPOINT*)((_winEMRPOLYLINE*)pRecord)->aptl, (int)((_winEMRPOLYLINE*)pRecord)->cptl);
                case Recorder.EMR_POLYLINE:
                    return Polyline(hdc, (_winPOINT*)((_winEMRPOLYLINE*)pRecord)->aptl, (int)((_winEMRPOLYLINE*)pRecord)->cptl);
                case Recorder.EMR_SETBKMODE:
                    SetBkMode(hdc, (int)nValue);
                    return true;
                case Recorder.EMR_SETTEXTALIGN:
                    SetTextAlign(hdc, nValue);
                    return true;
                case Recorder.EMR_SETTEXTCOLOR:
                    SetTextColor(hdc, nValue);
                    return true;
                case Recorder.EMR_SETBKCOLOR:
                    SetBkColor(hdc, nValue);
                    return true;
                case Recorder.EMR_MOVETOEX:
                    return MoveToEx(hdc, ((_winEMRLINETO*)pRecord)->ptl.x, ((_winEMRLINETO*)pRecord)->ptl.y, null);
                case Recorder.EMR_LINETO:
                    return LineTo(hdc, ((_winEMRLINETO*)pRecord)->ptl.x, ((_winEMRLINETO*)pRecord)->ptl.y);
                case Recorder.EMR_SAVEDC:
                    return SaveDC(hdc) != 0;
                case Recorder.EMR_RESTOREDC:
                    return RestoreDC(hdc, (int)nValue);
                case Recorder.EMR_SELECTOBJECT:
                    SelectObject(hdc, TableObject(pTable, nHandles, nValue));
                    return true;
                case Recorder.EMR_CREATEPEN:
                case Recorder.EMR_CREATEBRUSHINDIRECT:
                case Recorder.EMR_EXTCREATEFONTINDIRECTW:
                    if (nValue < nHandles && pTable[nValue] == null)
                    {
                        pTable[nValue] = CreateObject(pRecord);
                    }
                    return true;
                case Recorder.EMR_DELETEOBJECT:
                    if (nValue < nHandles && pTable[nValue] != null)
                    {
                        DeleteObject(pTable[nValue]);
                        pTable[nValue] = null;
                    }
                    return true;
                case Recorder.EMR_ELLIPSE:
                case Recorder.EMR_RECTANGLE:
                    _winRECT b = ((_winEMRELLIPSE*)pRecord)->rclBox;
                    return pRecord->iType == Recorder.EMR_ELLIPSE ? Ellipse(hdc, b.left, b.top, b.right, b.bottom) : Rectangle(hdc, b.left, b.top, b.right, b.bottom);
                case Recorder.EMR_ROUNDRECT:
                    var pRound = (_winEMRROUNDRECT*)pRecord;
                    return RoundRect(hdc, pRound->rclBox.left, pRound->rclBox.top, pRound->rclBox.right, pRound->rclBox.bottom, pRound->szlCorner.cx, pRound->szlCorner.cy);
                case Recorder.EMR_ARC:
                case Recorder.EMR_PIE:
                    var pArc = (_winEMRARC*)pRecord;
                    return pRecord->iType == Recorder.EMR_ARC
                        ? Arc(hdc, pArc->rclBox.left, pArc->rclBox.top, pArc->rclBox.right, pArc->rclBox.bottom, pArc->ptlStart.x, pArc->ptlStart.y, pArc->ptlEnd.x, pArc->ptlEnd.y)
                        : Pie(hdc, pArc->rclBox.left, pArc->rclBox.top, pArc->rclBox.right, pArc->rclBox.bottom, pArc->ptlStart.x, pArc->ptlStart.y, pArc->ptlEnd.x, pArc->ptlEnd.y);
                case Recorder.EMR_GDICOMMENT:
                    return GdiComment(hdc, nValue, (byte*)pRecord + 12);
                case Recorder.EMR_FILLRGN:
                    var pFill = (EmrFillRgn*)pRecord;
                    var pRects = (_winRECT*)(pFill + 1);
                    var oRegion = new Region();
                    oRegion.MakeEmpty();
                    for (uint i = 0; i < pFill->nCount; i++)
                    {
                        oRegion.Union(System.Drawing.Rectangle.FromLTRB(pRects[i].left, pRects[i].top, pRects[i].right, pRects[i].bottom));
                    }
                    void* hRegion = (void*)DeviceContexts.Add(new GdiRegion { Region = oRegion });
                    bool lFilled = FillRgn(hdc, hRegion, TableObject(pTable, nHandles, pFill->ihBrush));
                    DeleteObject(hRegion);
                    return lFilled;
                case Recorder.EMR_BITBLT:
                    var pBlt = (EmrBitBlt*)pRecord;
                    // A BitBlt record that carries a source bitmap is not drawn and reports
                    // failure, unlike Windows, which plays it. Only the sourceless form that
                    // PatBlt writes is replayed.
                    return pBlt->cbBmiSrc == 0 && PatBlt(hdc, pBlt->xDest, pBlt->yDest, pBlt->cxDest, pBlt->cyDest, pBlt->dwRop);
                case Recorder.EMR_STRETCHDIBITS:
                    var pDib = (_winEMRSTRETCHDIBITS*)pRecord;
                    return StretchDIBits(hdc, pDib->xDest, pDib->yDest, pDib->cxDest, pDib->cyDest, pDib->xSrc, pDib->ySrc, pDib->cxSrc, pDib->cySrc,
                        (byte*)pRecord + pDib->offBitsSrc, (_WINBITMAPINFO*)((byte*)pRecord + pDib->offBmiSrc), pDib->iUsageSrc, pDib->dwRop) != 0;
                case Recorder.EMR_EXTTEXTOUTW:
                    var pText = (_winEMREXTTEXTOUT*)pRecord;
                    string cText = new string((char*)((byte*)pRecord + pText->emrtext.offString), 0, (int)pText->emrtext.nChars);
                    int* pDx = pText->emrtext.offDx == 0 ? null : (int*)((byte*)pRecord + pText->emrtext.offDx);
                    _winRECT sClip = pText->emrtext.rcl;
                    return Text(hdc, pText->emrtext.ptlReference.x, pText->emrtext.ptlReference.y, pText->emrtext.fOptions, (pText->emrtext.fOptions & 6) != 0 ? &sClip : null, cText, pDx);
                // Any record type without a case here, such as EMR_SETMAPMODE or
                // EMR_EXTSELECTCLIPRGN, is skipped yet reported as played, whereas Windows carries
                // it out on the DC.
                default:
                    return true;
            }
        }
    }
}
