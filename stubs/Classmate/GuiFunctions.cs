// Stand-in for the rest of the Classmate function libraries that the report library's printing
// and designer parts call: colours, the printer's DEVMODE, the screen's resolution, the
// application object and number formatting. Written from the library's calls.
using System;
using System.Globalization;
using Classmate;
using XSharp;
using WF = System.Windows.Forms;

namespace Classmate_Gui
{
    public static partial class Functions
    {
        /// <summary>The string id of the preview window's title in the library's language strings.</summary>
        public const uint MSTR_PRINTPREVIEW_TITLE = 4324;

        /// <summary>A COLORREF: red in the low byte, blue in the third.</summary>
        public static uint RGB(uint nRed, uint nGreen, uint nBlue) => (nRed & 0xFF) | ((nGreen & 0xFF) << 8) | ((nBlue & 0xFF) << 16);

        public static uint RGBRed(uint nColor) => nColor & 0xFF;

        public static uint RGBGreen(uint nColor) => (nColor >> 8) & 0xFF;

        public static uint RGBBlue(uint nColor) => (nColor >> 16) & 0xFF;

        /// <summary>The printer's DEVMODE, locked; UnLockDevMode releases it.</summary>
        public static unsafe void* LockDevMode(VO._winPRINTDLG* sPD)
        {
            return sPD == null || sPD->hDevMode == null ? null : VOWin32APILibrary.Functions.GlobalLock(sPD->hDevMode);
        }

        public static unsafe void UnLockDevMode(VO._winPRINTDLG* sPD)
        {
            if (sPD != null && sPD->hDevMode != null)
            {
                VOWin32APILibrary.Functions.GlobalUnlock(sPD->hDevMode);
            }
        }

        /// <summary>The screen's pixels per inch across.</summary>
        public static int CalcHPixelsPerInch()
        {
            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                return (int)g.DpiX;
            }
        }

        public static int CalcVPixelsPerInch()
        {
            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                return (int)g.DpiY;
            }
        }

        /// <summary>The running application.</summary>
        public static cApp GetAppObject() => cApp.oApp;
    }
}

namespace Classmate_Function
{
    public static partial class Functions
    {
        /// <summary>The number right-aligned in nLength characters with nDecimals decimals.</summary>
        public static string Float2Str(__Float nValue, int nLength, int nDecimals)
        {
            return ((double)nValue).ToString("F" + Math.Max(0, nDecimals), CultureInfo.InvariantCulture).PadLeft(nLength);
        }
    }
}
