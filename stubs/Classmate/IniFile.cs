// Stand-in for the rest of Classmate's INI file class that the report library calls: numbers,
// logical values, upper-case texts, and deleting a section (see Util.cs).
using System;
using System.Globalization;

namespace Classmate
{
    public partial class cIniFile
    {
        /// <summary>The value as a whole number (its leading digits); the default when it is missing.</summary>
        public int GetInt(string cSection, string cKey, int nDefault)
        {
            string cValue = GetString(cSection, cKey, null);
            if (cValue == null)
            {
                return nDefault;
            }
            return (int)XSharp.RT.Functions.Val(cValue);
        }

        /// <summary>The value as a logical value: Y, T, TRUE, .T., YES or a non-zero number are true.</summary>
        public bool GetLogic(string cSection, string cKey, bool lDefault)
        {
            string cValue = GetString(cSection, cKey, null);
            if (cValue == null || cValue.Trim().Length == 0)
            {
                return lDefault;
            }
            switch (cValue.Trim().ToUpperInvariant())
            {
                case "Y":
                case "T":
                case ".T.":
                case "TRUE":
                case "YES":
                case "ON":
                    return true;
                default:
                    return (double)XSharp.RT.Functions.Val(cValue) != 0;
            }
        }

        public string GetStringUpper(string cSection, string cKey, string cDefault)
        {
            return (GetString(cSection, cKey, cDefault) ?? "").ToUpper();
        }

        public bool WriteInt(string cSection, string cKey, int nValue)
        {
            return WriteString(cSection, cKey, nValue.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Removes the section and its entries.</summary>
        public bool DeleteSection(string cSection)
        {
            var sections = Read();
            int n = sections.FindIndex(s => string.Equals(s.Key, cSection, StringComparison.OrdinalIgnoreCase));
            if (n < 0)
            {
                return true;
            }
            sections.RemoveAt(n);
            Write(sections);
            return true;
        }
    }
}
