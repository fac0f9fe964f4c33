// Stand-in for the Win32 window, module, string and resource calls of VOWin32APILibrary that the
// report library makes, and the common dialog's notification structures. Windows are the
// System.Windows.Forms windows of this process; no Win32 resource DLL can be loaded here, so
// LoadString finds no string.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using WF = System.Windows.Forms;
using XSharp;

namespace VO
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _winNMHDR
    {
        public void* hwndFrom;
        public IntPtr idFrom;
        public uint _code;
    }

    /// <summary>The open-file dialog's settings as its notifications pass them: the file chosen.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _winOPENFILENAME
    {
        public uint lStructSize;
        public void* hwndOwner;
        public __Psz lpstrFile;
        public uint nMaxFile;
    }

    /// <summary>A notification of the open-file dialog (CDN_INITDONE, CDN_FILEOK ...).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _winOFNOTIFY
    {
        public _winNMHDR hdr;
        public _winOPENFILENAME* lpOFN;
        public __Psz pszFile;
    }
}

namespace VOWin32APILibrary
{
    public static partial class Functions
    {
        /// <summary>The window of this program that is active, or null.</summary>
        public static unsafe void* GetActiveWindow()
        {
            WF.Form f = WF.Form.ActiveForm;
            return f == null ? null : (void*)f.Handle;
        }

        /// <summary>The window holding the given one (a control's form, a form's owner), or null.</summary>
        public static unsafe void* GetParent(void* hWnd)
        {
            WF.Control c = WF.Control.FromHandle((IntPtr)hWnd);
            if (c == null) return null;
            WF.Control p = c.Parent ?? (c as WF.Form)?.Owner;
            return p == null ? null : (void*)p.Handle;
        }

        /// <summary>Windows here keep no extra window words: nothing is stored and 0 is returned.</summary>
        public static unsafe int SetWindowLong(void* hWnd, int nIndex, int dwNewLong) => 0;

        /// <summary>
        /// Compares the first cchCount characters of two texts; flag 1 (NORM_IGNORECASE) ignores
        /// case. Returns 1 when the first is less, 2 when equal, 3 when greater.
        /// </summary>
        public static int CompareString(uint Locale, uint dwCmpFlags, __Psz lpString1, int cchCount1, __Psz lpString2, int cchCount2)
        {
            string s1 = Text(lpString1, cchCount1);
            string s2 = Text(lpString2, cchCount2);
            var options = (dwCmpFlags & 1) != 0 ? CompareOptions.IgnoreCase : CompareOptions.None;
            int r = CultureInfo.CurrentCulture.CompareInfo.Compare(s1, s2, options);
            return r < 0 ? 1 : (r == 0 ? 2 : 3);
        }

        /// <summary>The first n characters at the pointer; up to its zero byte when n is negative.</summary>
        private static string Text(__Psz p, int n) => n < 0 ? (string)p : XSharp.RT.Functions.Mem2String(p, (uint)n);

        /// <summary>No module here holds Win32 string resources: nothing is copied and 0 is returned.</summary>
        public static unsafe int LoadString(void* hInstance, uint uID, __Psz lpBuffer, int nBufferMax) => 0;
    }
}
