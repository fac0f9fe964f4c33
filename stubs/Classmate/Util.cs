// Stand-in for the Classmate utility classes the report library uses: INI files (read and
// written as real files), the error class, bitmaps, and the drag and
// drop data (a data object of one registered clipboard format, also seen by COM as IDataObject).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using XSharp;
using ComTypes = System.Runtime.InteropServices.ComTypes;
using WF = System.Windows.Forms;
using SD = System.Drawing;

namespace Classmate
{
    /// <summary>An INI file: [sections] of key=value lines, names without regard to case.</summary>
    public partial class cIniFile
    {
        private readonly string _file;

        /// <summary>The INI file of the name; an existing path that differs only in case is taken, as on Windows.</summary>
        public cIniFile(string cFile)
        {
            _file = XSharp.RT.Functions.LocalPath(cFile ?? "");
            if (_file.Length > 0 && !File.Exists(_file)) _file = XSharp.RT.Functions.FindFile(Path.GetFullPath(_file));
        }

        private List<KeyValuePair<string, List<KeyValuePair<string, string>>>> Read()
        {
            var sections = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();
            if (!File.Exists(_file)) return sections;
            List<KeyValuePair<string, string>> current = null;
            foreach (string raw in File.ReadAllLines(_file, XSharp.RT.Functions.FileEncoding))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';') continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    current = new List<KeyValuePair<string, string>>();
                    sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(line.Substring(1, line.Length - 2).Trim(), current));
                    continue;
                }
                int eq = line.IndexOf('=');
                if (current == null || eq < 0) continue;
                current.Add(new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
            }
            return sections;
        }

        private static List<KeyValuePair<string, string>> Section(List<KeyValuePair<string, List<KeyValuePair<string, string>>>> sections, string cSection)
        {
            return sections.FirstOrDefault(s => string.Equals(s.Key, cSection, StringComparison.OrdinalIgnoreCase)).Value;
        }

        /// <summary>The section's entries as {{key, value}, ...}; empty when there is none.</summary>
        public __Array GetSection(string cSection)
        {
            var result = new __Array();
            var entries = Section(Read(), cSection);
            if (entries == null) return result;
            foreach (var kv in entries) result.Add(new __Array(new __Usual[] { kv.Key, kv.Value }));
            return result;
        }

        /// <summary>The value of the key, or the default when the file, section or key is missing.</summary>
        public string GetString(string cSection, string cKey, string cDefault)
        {
            var entries = Section(Read(), cSection);
            if (entries == null) return cDefault;
            foreach (var kv in entries)
                if (string.Equals(kv.Key, cKey, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return cDefault;
        }

        /// <summary>Sets the key's value, adding the section and key when they are missing.</summary>
        public bool WriteString(string cSection, string cKey, string cValue)
        {
            var sections = Read();
            var entries = Section(sections, cSection);
            if (entries == null)
            {
                entries = new List<KeyValuePair<string, string>>();
                sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(cSection, entries));
            }
            int n = entries.FindIndex(kv => string.Equals(kv.Key, cKey, StringComparison.OrdinalIgnoreCase));
            var entry = new KeyValuePair<string, string>(cKey, cValue ?? "");
            if (n < 0) entries.Add(entry);
            else entries[n] = entry;
            Write(sections);
            return true;
        }

        private void Write(List<KeyValuePair<string, List<KeyValuePair<string, string>>>> sections)
        {
            var sb = new StringBuilder();
            foreach (var s in sections)
            {
                sb.Append('[').Append(s.Key).Append("]\r\n");
                foreach (var kv in s.Value) sb.Append(kv.Key).Append('=').Append(kv.Value).Append("\r\n");
                sb.Append("\r\n");
            }
            File.WriteAllText(_file, sb.ToString(), XSharp.RT.Functions.FileEncoding);
        }
    }

    /// <summary>The error class of the library.</summary>
    public class CmError : XSharp.Error
    {
        public CmError() : base() { }
    }

    /// <summary>A bitmap, drawn on a device context.</summary>
    public class cBitmap
    {
        protected SD.Image oImage;

        public cDimension Size => new cDimension(oImage.Width, oImage.Height);

        /// <summary>Draws the part of the bitmap at (nSourceX, nSourceY) of the given size at (nX, nY).</summary>
        public unsafe bool Draw(void* hDC, int nX, int nY, int nWidth, int nHeight, int nSourceX, int nSourceY)
        {
            SD.Graphics g = VOWin32APILibrary.DeviceContexts.SurfaceOf((IntPtr)hDC);
            if (g == null) return false;
            g.DrawImage(oImage, new SD.Rectangle(nX, nY, nWidth, nHeight), new SD.Rectangle(nSourceX, nSourceY, nWidth, nHeight), SD.GraphicsUnit.Pixel);
            return true;
        }
    }

    /// <summary>What a drag carries from a list: where it started and the item's text.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct STDDragStructure
    {
        public void* hInstance;
        public int nWindowID;
        public int nControlID;
        public int nOriginX;
        public int nOriginY;
        public int nPositionX;
        public int nPositionY;
        public int nItem;
        public __Psz pszText;
    }

    /// <summary>Data to drag: the bytes of one registered clipboard format.</summary>
    [ComVisible(true)]
    public class cCBDataObject : ComTypes.IDataObject
    {
        private readonly byte[] _data;
        private readonly ushort _format;

        public cCBDataObject(byte[] aData, ushort nFormat)
        {
            _data = aData;
            _format = nFormat;
        }

        /// <summary>The name of a registered clipboard format.</summary>
        internal static string FormatName(ushort nFormat) => WF.DataFormats.GetFormat(nFormat).Name;

        /// <summary>The data object behind an IDataObject pointer made from it.</summary>
        internal static cCBDataObject FromPointer(IntPtr p) => p == IntPtr.Zero ? null : Marshal.GetObjectForIUnknown(p) as cCBDataObject;

        internal WF.DataObject ToDataObject() => new WF.DataObject(FormatName(_format), _data);

        public int QueryGetData(ref ComTypes.FORMATETC format) => format.cfFormat == (short)_format ? 0 : unchecked((int)0x80040064);

        /// <summary>The bytes in global memory (TYMED_HGLOBAL).</summary>
        public void GetData(ref ComTypes.FORMATETC format, out ComTypes.STGMEDIUM medium)
        {
            medium = default(ComTypes.STGMEDIUM);
            if (format.cfFormat != (short)_format) throw new COMException("Format not held", unchecked((int)0x80040064));
            IntPtr h = Marshal.AllocHGlobal(_data.Length);
            Marshal.Copy(_data, 0, h, _data.Length);
            medium.tymed = ComTypes.TYMED.TYMED_HGLOBAL;
            medium.unionmember = h;
        }

        public void GetDataHere(ref ComTypes.FORMATETC format, ref ComTypes.STGMEDIUM medium) => throw new NotSupportedException();

        public int GetCanonicalFormatEtc(ref ComTypes.FORMATETC formatIn, out ComTypes.FORMATETC formatOut)
        {
            formatOut = formatIn;
            return unchecked((int)0x00040130);
        }

        public void SetData(ref ComTypes.FORMATETC formatIn, ref ComTypes.STGMEDIUM medium, bool release) => throw new NotSupportedException();

        public ComTypes.IEnumFORMATETC EnumFormatEtc(ComTypes.DATADIR direction) => throw new NotSupportedException();

        public int DAdvise(ref ComTypes.FORMATETC pFormatetc, ComTypes.ADVF advf, ComTypes.IAdviseSink adviseSink, out int connection)
        {
            connection = 0;
            return unchecked((int)0x80040003);
        }

        public void DUnadvise(int connection) => throw new NotSupportedException();

        public int EnumDAdvise(out ComTypes.IEnumSTATDATA enumAdvise)
        {
            enumAdvise = null;
            return unchecked((int)0x80040003);
        }
    }
}
