// Stand-in for the Win32 print dialog structure as VO declares it: the printer's settings
// (DEVMODE) and names (DEVNAMES) in global-memory blocks, as the Classmate printer keeps them
// for the report library (see Device.cs); and the pen and brush that GetObject describes to the
// report library's exporters. Only the members the library uses.
using System.Runtime.InteropServices;

namespace VO
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _winPRINTDLG
    {
        public uint lStructSize;
        public void* hwndOwner;
        public void* hDevMode;
        public void* hDevNames;
        public void* hDC;
        public uint Flags;
        public ushort nFromPage;
        public ushort nToPage;
        public ushort nMinPage;
        public ushort nMaxPage;
        public ushort nCopies;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _winLOGPEN
    {
        public uint lopnStyle;
        public _winPOINT lopnWidth;
        public uint lopnColor;
    }

    /// <summary>BS_SOLID 0, BS_NULL 1, BS_HATCHED 2 (with its HS_ hatch).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _winLOGBRUSH
    {
        public uint lbStyle;
        public uint lbColor;
        public System.IntPtr lbHatch;
    }
}
