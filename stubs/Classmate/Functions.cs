// Stand-in for the Classmate function libraries (Classmate_Function, Classmate_Gui,
// Classmate_Ole, Classmate_Util) that the report library calls: strings and file names, tokens,
// drag structures, text measures and OLE data objects. Written from the library's calls.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Classmate;
using XSharp;
using WF = System.Windows.Forms;

namespace Classmate_Function
{
    public static partial class Functions
    {
        public static string UpperTrim(string c) => (c ?? "").Trim().ToUpper();

        public static string Int2Str(int n) => n.ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Deletes the file (its name in any case, as on Windows); false when it could not be deleted.</summary>
        public static bool cmDeleteFile(string cFile)
        {
            try
            {
                string p = XSharp.RT.Functions.FindFile(cFile);
                if (!File.Exists(p)) return false;
                File.Delete(p);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static int NameStart(string c) => Math.Max(c.LastIndexOf('\\'), Math.Max(c.LastIndexOf('/'), c.LastIndexOf(':'))) + 1;

        private static int ExtStart(string c)
        {
            int dot = c.LastIndexOf('.');
            return dot >= NameStart(c) ? dot : -1;
        }

        /// <summary>The file name with its extension, without the folder: "c:\data\orders.dbf" gives "orders.dbf".</summary>
        public static string cmParseName(string c)
        {
            c = c ?? "";
            return c.Substring(NameStart(c));
        }

        /// <summary>The file name without folder and extension: "c:\data\orders.dbf" gives "orders".</summary>
        public static string cmParseWoExt(string c)
        {
            string name = cmParseName(c);
            int dot = name.LastIndexOf('.');
            return dot < 0 ? name : name.Substring(0, dot);
        }

        /// <summary>The path without the extension: "c:\data\orders.dbf" gives "c:\data\orders".</summary>
        public static string cmParseAllWoExt(string c)
        {
            c = c ?? "";
            int dot = ExtStart(c);
            return dot < 0 ? c : c.Substring(0, dot);
        }

        /// <summary>The extension with its dot: "orders.cdx" gives ".cdx"; "" without one.</summary>
        public static string cmParseExt(string c)
        {
            c = c ?? "";
            int dot = ExtStart(c);
            return dot < 0 ? "" : c.Substring(dot);
        }

        /// <summary>The id of the named clipboard format, registering it the first time.</summary>
        public static uint cmRegisterClipboardFormat(string cName) => (uint)WF.DataFormats.GetFormat(cName).Id;

        /// <summary>
        /// Loads a library for its resources: a handle when the file exists, else null. No Win32
        /// resources can be read from it here (LoadString finds none).
        /// </summary>
        public static unsafe void* cmLoadLibrary(string cFile)
        {
            string p = XSharp.RT.Functions.LocalPath(cFile);
            if (string.IsNullOrEmpty(p) || !File.Exists(p)) return null;
            return (void*)Marshal.StringToHGlobalAnsi(p);
        }

        public static void ThrowOutOfMemoryError(string cSubSystem) => throw new OutOfMemoryException(cSubSystem);
    }
}

namespace Classmate_Gui
{
    public static partial class Functions
    {
        private static IntPtr _dragText;

        /// <summary>The nToken-th (1-based) part of the text between any of the separator characters; "" past the last.</summary>
        public static string Token(ref string cString, ref string cSep, uint nToken)
        {
            string[] parts = (cString ?? "").Split((cSep ?? "").ToCharArray());
            return nToken >= 1 && nToken <= parts.Length ? parts[nToken - 1] : "";
        }

        /// <summary>Fills a drag structure: the module and window it comes from, the item and its text.</summary>
        public static unsafe void FillSTDDragStructure(STDDragStructure* pDrag, void* hInstance, int nWindowID, int nControlID, cPoint oOrigin, cPoint oPosition, string cText, int nItem)
        {
            if (_dragText != IntPtr.Zero) Marshal.FreeHGlobal(_dragText);
            _dragText = Marshal.StringToHGlobalAnsi(cText ?? "");
            pDrag->hInstance = hInstance;
            pDrag->nWindowID = nWindowID;
            pDrag->nControlID = nControlID;
            pDrag->nOriginX = oOrigin.X;
            pDrag->nOriginY = oOrigin.Y;
            pDrag->nPositionX = oPosition.X;
            pDrag->nPositionY = oPosition.Y;
            pDrag->nItem = nItem;
            pDrag->pszText = new __Psz(_dragText);
        }

        public static unsafe string StringFromSTDDragStructure(STDDragStructure* pDrag) => (string)pDrag->pszText;

        /// <summary>The image to show while the item is dragged.</summary>
        public static unsafe cImageList ImageListFromSTDDragStructure(STDDragStructure* pDrag) => new cImageList();

        public static unsafe int CalcTextWidth(void* hWnd, string cText, cFont oFont) => WF.TextRenderer.MeasureText(cText ?? "", oFont?.Font ?? WF.Control.DefaultFont).Width;

        public static unsafe int CalcTextHeight(void* hWnd, string cText, cFont oFont) => WF.TextRenderer.MeasureText(cText ?? "", oFont?.Font ?? WF.Control.DefaultFont).Height;

        /// <summary>Centres the window over the other one (null: the screen).</summary>
        public static unsafe void CenterWindow(void* hWnd, void* hParent)
        {
            WF.Control c = WF.Control.FromHandle((IntPtr)hWnd);
            if (c == null) return;
            WF.Control p = hParent == null ? null : WF.Control.FromHandle((IntPtr)hParent);
            System.Drawing.Rectangle area = p != null ? p.RectangleToScreen(p.ClientRectangle) : WF.Screen.FromControl(c).WorkingArea;
            c.Location = new System.Drawing.Point(area.Left + (area.Width - c.Width) / 2, area.Top + (area.Height - c.Height) / 2);
        }

        /// <summary>Shows the topic of a help file; nothing when the file is not there.</summary>
        public static bool HelpShowTopic(cWindow oWindow, string cFile, string cTopic)
        {
            string p = XSharp.RT.Functions.LocalPath(cFile);
            if (!File.Exists(p) || Classmate.Unattended.On) return false;
            WF.Help.ShowHelp(null, p, WF.HelpNavigator.KeywordIndex, cTopic);
            return true;
        }

        /// <summary>
        /// The window object of a window handle, or null; a window the library did not make (the
        /// host program's) gets a window object standing for it, so that it can own the library's windows.
        /// </summary>
        public static cWindow WindowObjectFromHandle(IntPtr hWnd)
        {
            WF.Control oControl = WF.Control.FromHandle(hWnd);
            if (oControl == null)
            {
                return null;
            }
            return oControl.Tag as cWindow ?? new cWindow(oControl, true);
        }
    }
}

namespace Classmate_Ole
{
    public static partial class Functions
    {
        /// <summary>The interface id of OLE's IDataObject.</summary>
        public const string IID_IDataObject = "{0000010E-0000-0000-C000-000000000046}";

        public static Guid cGuidToGuid(string cGuid) => new Guid(cGuid);

        /// <summary>A data object holding a copy of nSize bytes at pData in the clipboard format.</summary>
        public static unsafe cCBDataObject CreateCBDataObjectFromMem(void* pData, uint nSize, uint nFormat, uint nTymed, int nIndex)
        {
            if (pData == null) return null;
            byte[] data = new byte[nSize];
            Marshal.Copy((IntPtr)pData, data, 0, (int)nSize);
            return new cCBDataObject(data, (ushort)nFormat);
        }
    }
}

namespace Classmate_Util
{
    /// <summary>Classmate's utility namespace; the report library names it only in using directives.</summary>
    internal static class Namespace { }
}
