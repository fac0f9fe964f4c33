// Stand-in for the VO Win32 structures of the drawing and printing device (see Device.cs): the
// layouts of the Win32 SDK (ANSI forms, as VO declares them) and of the published enhanced-metafile
// records, so that the report library reads the records this device writes. Only the structures
// the report library names; its own _winEMRRPTEXTBOUNDRY and _winEMRUNION stand in its Internal.cs.
using System;
using System.Runtime.InteropServices;

namespace VO
{
    [StructLayout(LayoutKind.Sequential)]
    public struct _winPOINT
    {
        public int x;
        public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _winSIZE
    {
        public int cx;
        public int cy;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _winRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _winPAINTSTRUCT
    {
        public void* hdc;
        public int fErase;
        public _winRECT rcPaint;
        public int fRestore;
        public int fIncUpdate;
        public fixed byte rgbReserved[32];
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

    /// <summary>A font as CreateFontIndirect takes it and GetObject gives it back (60 bytes, ANSI face name).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _winLOGFONT
    {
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
        public fixed byte lfFaceName[32];
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _winTEXTMETRIC
    {
        public int tmHeight;
        public int tmAscent;
        public int tmDescent;
        public int tmInternalLeading;
        public int tmExternalLeading;
        public int tmAveCharWidth;
        public int tmMaxCharWidth;
        public int tmWeight;
        public int tmOverhang;
        public int tmDigitizedAspectX;
        public int tmDigitizedAspectY;
        public byte tmFirstChar;
        public byte tmLastChar;
        public byte tmDefaultChar;
        public byte tmBreakChar;
        public byte tmItalic;
        public byte tmUnderlined;
        public byte tmStruckOut;
        public byte tmPitchAndFamily;
        public byte tmCharSet;
    }

    /// <summary>The printer's settings block (DEVMODEA, 156 bytes).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _WINDEVMODE
    {
        public fixed byte dmDeviceName[32];
        public ushort dmSpecVersion;
        public ushort dmDriverVersion;
        public ushort dmSize;
        public ushort dmDriverExtra;
        public uint dmFields;
        public short dmOrientation;
        public short dmPaperSize;
        public short dmPaperLength;
        public short dmPaperWidth;
        public short dmScale;
        public short dmCopies;
        public short dmDefaultSource;
        public short dmPrintQuality;
        public short dmColor;
        public short dmDuplex;
        public short dmYResolution;
        public short dmTTOption;
        public short dmCollate;
        public fixed byte dmFormName[32];
        public ushort dmLogPixels;
        public uint dmBitsPerPel;
        public uint dmPelsWidth;
        public uint dmPelsHeight;
        public uint dmDisplayFlags;
        public uint dmDisplayFrequency;
        public uint dmICMMethod;
        public uint dmICMIntent;
        public uint dmMediaType;
        public uint dmDitherType;
        public uint dmReserved1;
        public uint dmReserved2;
        public uint dmPanningWidth;
        public uint dmPanningHeight;
    }

    /// <summary>Offsets of the driver, device and port names that follow this header in the same block.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _winDEVNAMES
    {
        public ushort wDriverOffset;
        public ushort wDeviceOffset;
        public ushort wOutputOffset;
        public ushort wDefault;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _winBITMAPINFOHEADER
    {
        public uint biSize;
        public int biWidth;
        public int biHeight;
        public ushort biPlanes;
        public ushort biBitCount;
        public uint biCompression;
        public uint biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public uint biClrUsed;
        public uint biClrImportant;
    }

    /// <summary>The header of a device-independent bitmap; its colour table (RGBQUADs) follows.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _WINBITMAPINFO
    {
        public _winBITMAPINFOHEADER bmiHeader;
        public fixed uint bmiColors[1];
    }

    /// <summary>The first record of an enhanced metafile (EMR_HEADER, 108 bytes).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _WINENHMETAHEADER
    {
        public uint iType;
        public uint nSize;
        public _winRECT rclBounds;
        public _winRECT rclFrame;
        public uint dSignature;
        public uint nVersion;
        public uint nBytes;
        public uint nRecords;
        public ushort nHandles;
        public ushort sReserved;
        public uint nDescription;
        public uint offDescription;
        public uint nPalEntries;
        public _winSIZE szlDevice;
        public _winSIZE szlMillimeters;
        public uint cbPixelFormat;
        public uint offPixelFormat;
        public uint bOpenGL;
        public _winSIZE szlMicrometers;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _WINENHMETARECORD
    {
        public uint iType;
        public uint nSize;
        public fixed uint dParm[1];
    }

    /// <summary>
    /// The object table of a metafile walk: entry i is at (&amp;objectHandle)[i]; entry 0 is the
    /// metafile, the others the objects its create records made.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _WINHANDLETABLE
    {
        public void* objectHandle;
    }

    /// <summary>The type and size that begin every metafile record.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _winEMR
    {
        public uint iType;
        public uint nSize;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _winEMRGDICOMMENT
    {
        public _winEMR emr;
        public uint cbData;
        public fixed byte Data[1];
    }

    /// <summary>The text part of EMR_EXTTEXTOUTW: the string (UTF-16) and the advances lie at the offsets from the record's start.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _winEMRTEXT
    {
        public _winPOINT ptlReference;
        public uint nChars;
        public uint offString;
        public uint fOptions;
        public _winRECT rcl;
        public uint offDx;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _winEMREXTTEXTOUT
    {
        public _winEMR emr;
        public _winRECT rclBounds;
        public uint iGraphicsMode;
        public float exScale;
        public float eyScale;
        public _winEMRTEXT emrtext;
    }

    /// <summary>EMR_MOVETOEX and EMR_LINETO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _winEMRLINETO
    {
        public _winEMR emr;
        public _winPOINT ptl;
    }

    /// <summary>EMR_SETTEXTCOLOR and EMR_SETBKCOLOR.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _winEMRSETTEXTCOLOR
    {
        public _winEMR emr;
        public uint crColor;
    }

    /// <summary>EMR_SELECTOBJECT and EMR_DELETEOBJECT; a stock object is 0x80000000 plus its number.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _winEMRSELECTOBJECT
    {
        public _winEMR emr;
        public uint ihObject;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _winEMRROUNDRECT
    {
        public _winEMR emr;
        public _winRECT rclBox;
        public _winSIZE szlCorner;
    }

    /// <summary>EMR_ELLIPSE and EMR_RECTANGLE.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _winEMRELLIPSE
    {
        public _winEMR emr;
        public _winRECT rclBox;
    }

    /// <summary>EMR_ARC and EMR_PIE.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _winEMRARC
    {
        public _winEMR emr;
        public _winRECT rclBox;
        public _winPOINT ptlStart;
        public _winPOINT ptlEnd;
    }

    /// <summary>EMR_POLYGON and EMR_POLYLINE: cptl points (x, y pairs) from aptl on.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _winEMRPOLYLINE
    {
        public _winEMR emr;
        public _winRECT rclBounds;
        public uint cptl;
        public fixed int aptl[2];
    }

    /// <summary>EMR_POLYGON16 and EMR_POLYLINE16: cpts points of two shorts from apts on.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _winEMRPOLYLINE16
    {
        public _winEMR emr;
        public _winRECT rclBounds;
        public uint cpts;
        public fixed short apts[2];
    }

    /// <summary>EMR_STRETCHDIBITS: the BITMAPINFO and the bits lie at the offsets from the record's start.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct _winEMRSTRETCHDIBITS
    {
        public _winEMR emr;
        public _winRECT rclBounds;
        public int xDest;
        public int yDest;
        public int xSrc;
        public int ySrc;
        public int cxSrc;
        public int cySrc;
        public uint offBmiSrc;
        public uint cbBmiSrc;
        public uint offBitsSrc;
        public uint cbBitsSrc;
        public uint iUsageSrc;
        public uint dwRop;
        public int cxDest;
        public int cyDest;
    }
}
