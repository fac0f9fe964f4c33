// Stand-in for the Classmate drawing objects the report library uses: fonts (a LOGFONT that the
// device turns into a font handle, and a System.Drawing font for windows), colours, brushes and
// the preview's icon. Written from the library's calls.
using System;
using XSharp;
using SD = System.Drawing;
using WF = System.Windows.Forms;

namespace Classmate
{
    /// <summary>
    /// A font as a LOGFONT: Height is in the units of the device it is drawn on (negative for the
    /// character height; the report library gives twips, -200 for 10 points).
    /// </summary>
    public unsafe class cFont
    {
        public string FaceName = "Arial";
        public int Height;
        public int Width;
        public bool Bold;
        public bool Italic;
        public bool Underline;
        public bool Strikethru;
        public int Escapement;
        public int Orientation;
        public byte CharSet;
        public byte Pitch;
        public byte Family;
        private void* hFont;
        private string cHandleKey;

        /// <summary>cFont(nFamily, nPointSize, cFaceName); a lone number is the point size.</summary>
        public cFont(params __Usual[] args)
        {
            int nPoints = 10;
            if (args != null && args.Length == 1 && args[0].IsNumeric)
            {
                nPoints = (int)args[0];
            }
            else if (args != null && args.Length > 1 && args[1].IsNumeric)
            {
                nPoints = (int)args[1];
            }
            if (args != null && args.Length > 2 && args[2].IsString)
            {
                FaceName = (string)args[2];
            }
            Height = -nPoints * 20;
        }

        internal cFont(SD.Font oFont)
        {
            FaceName = oFont.Name;
            Height = -(int)Math.Round(oFont.SizeInPoints * 20);
            Bold = oFont.Bold;
            Italic = oFont.Italic;
            Underline = oFont.Underline;
            Strikethru = oFont.Strikeout;
        }

        /// <summary>The font for a window: its size in points from Height (twips).</summary>
        internal SD.Font Font
        {
            get
            {
                float nPoints = Math.Max(1f, Math.Abs(Height) / 20f);
                SD.FontStyle nStyle = (Bold ? SD.FontStyle.Bold : 0) | (Italic ? SD.FontStyle.Italic : 0) | (Underline ? SD.FontStyle.Underline : 0) | (Strikethru ? SD.FontStyle.Strikeout : 0);
                return new SD.Font(FaceName, nPoints, nStyle);
            }
        }

        /// <summary>The device's font of the current settings; made again when a setting changed.</summary>
        public void* Handle()
        {
            string cKey = FaceName + "|" + Height + "|" + Width + "|" + Bold + Italic + Underline + Strikethru + "|" + Escapement + "|" + Orientation + "|" + CharSet;
            if (hFont != null && cKey == cHandleKey)
            {
                return hFont;
            }
            Destroy();
            VO._winLOGFONT sFont = default(VO._winLOGFONT);
            sFont.lfHeight = Height;
            sFont.lfWidth = Width;
            sFont.lfEscapement = Escapement;
            sFont.lfOrientation = Orientation;
            sFont.lfWeight = Bold ? 700 : 400;
            sFont.lfItalic = (byte)(Italic ? 1 : 0);
            sFont.lfUnderline = (byte)(Underline ? 1 : 0);
            sFont.lfStrikeOut = (byte)(Strikethru ? 1 : 0);
            sFont.lfCharSet = CharSet;
            sFont.lfPitchAndFamily = (byte)(Pitch | Family);
            byte[] aFace = System.Text.Encoding.Default.GetBytes(FaceName ?? "");
            for (int i = 0; i < aFace.Length && i < 31; i++)
            {
                sFont.lfFaceName[i] = aFace[i];
            }
            hFont = VOWin32APILibrary.Functions.CreateFontIndirect(&sFont);
            cHandleKey = cKey;
            return hFont;
        }

        public bool Destroy()
        {
            if (hFont != null)
            {
                VOWin32APILibrary.Functions.DeleteObject(hFont);
                hFont = null;
            }
            return true;
        }
    }

    /// <summary>A colour of red, green and blue parts; cColor(nRGB) takes a COLORREF.</summary>
    public class cColor
    {
        public uint Red;
        public uint Green;
        public uint Blue;

        public cColor(params __Usual[] args)
        {
            if (args != null && args.Length >= 3)
            {
                Red = (uint)args[0];
                Green = (uint)args[1];
                Blue = (uint)args[2];
            }
            else if (args != null && args.Length == 1)
            {
                uint nRGB = (uint)args[0];
                Red = nRGB & 0xFF;
                Green = (nRGB >> 8) & 0xFF;
                Blue = (nRGB >> 16) & 0xFF;
            }
        }

        public uint ColorRef => (Red & 0xFF) | ((Green & 0xFF) << 8) | ((Blue & 0xFF) << 16);

        internal SD.Color Color => SD.Color.FromArgb((int)(Red & 0xFF), (int)(Green & 0xFF), (int)(Blue & 0xFF));
    }

    /// <summary>A solid brush of a colour (the system's button face by default).</summary>
    public unsafe class cBrush
    {
        private readonly uint nColor;
        private void* hBrush;

        public cBrush(params __Usual[] args)
        {
            nColor = args != null && args.Length > 0 && __Usual.ToObject(args[0]) is cColor oColor ? oColor.ColorRef : VOWin32APILibrary.Functions.GetSysColor(15);
        }

        public void* Handle()
        {
            if (hBrush == null)
            {
                hBrush = VOWin32APILibrary.Functions.CreateSolidBrush(nColor);
            }
            return hBrush;
        }
    }

    /// <summary>The print preview's window icon.</summary>
    public class cPreviewIcon
    {
        internal readonly SD.Icon Icon = SD.SystemIcons.Application;

        public cPreviewIcon(params __Usual[] args) { }
    }
}

namespace Classmate
{
    public partial class cBoundingBox
    {
        /// <summary>Right minus Left; setting it moves Right.</summary>
        public int Width
        {
            get => Right - Left;
            set => Right = Left + value;
        }

        public int Height
        {
            get => Bottom - Top;
            set => Bottom = Top + value;
        }

        /// <summary>The box with its edges in order (a line's box may run right to left or bottom to top).</summary>
        public int AbsLeft => Math.Min(Left, Right);

        public int AbsTop => Math.Min(Top, Bottom);

        public int AbsRight => Math.Max(Left, Right);

        public int AbsBottom => Math.Max(Top, Bottom);

        public int AbsWidth => Math.Abs(Right - Left);

        public int AbsHeight => Math.Abs(Bottom - Top);

        /// <summary>True when the point lies in the box (its right and bottom edges outside).</summary>
        public bool PointInside(cPoint oPoint) => oPoint.X >= AbsLeft && oPoint.X < AbsRight && oPoint.Y >= AbsTop && oPoint.Y < AbsBottom;

        public virtual object Clone() => MemberwiseClone();
    }
}
