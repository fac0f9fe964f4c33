using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using XSharp;
using VO;

namespace UTILDZN
{
    /// <summary>The library's functions for the printing part (TLAC).</summary>
    public static partial class Functions
    {
        /// <summary>
        /// Splits an address into the street and its number: {"Hlavná", "12/A"} from "Hlavná 12/A".
        /// The number is the last word when it starts with a digit; else it is "" and the whole
        /// text is the street.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cUlica" })]
        public static __Usual RozdelUlicu(params __Usual[] x)
        {
            string cUlica = XSharp.Core.Functions.AllTrim(Arg(x, 0));
            int n = cUlica.LastIndexOf(' ');
            if (n > 0 && char.IsDigit(cUlica[n + 1]))
                return new __Array(new __Usual[] { cUlica.Substring(0, n).TrimEnd(), cUlica.Substring(n + 1) });
            return new __Array(new __Usual[] { cUlica, "" });
        }

        /// <summary>
        /// Hands a select's rows to Excel: SQLExportDoExcel(name, select, lHlavicka) writes them into
        /// the file name.csv in G_TEMP_TXT (a row a line, the values separated by ";", the column
        /// names first when lHlavicka) and opens it as the program opens files. False when the
        /// select fails.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cNazov", "cSelect", "lHlavicka" })]
        public static unsafe __Usual SQLExportDoExcel(params __Usual[] x)
        {
            var oSel = new SQLSelect(Arg(x, 1), Global.Functions.oSpojenie1);
            if (!(bool)ShowSelError_xide(false, false, oSel))
                return false;
            var sb = new StringBuilder();
            if (x.Length > 2 && (bool)x[2])
                sb.Append(string.Join(";", Enumerable.Range(1, oSel.FCount).Select(n => oSel.FieldName(n).ToLowerInvariant()))).Append("\r\n");
            for (; !oSel.EoF; oSel.Skip())
                sb.Append(string.Join(";", Enumerable.Range(1, oSel.FCount).Select(n => HodnotaDoExcelu(oSel.FIELDGET(n))))).Append("\r\n");
            string cSubor = Path.Combine(TempPriecinok(), Arg(x, 0) + ".csv");
            File.WriteAllText(cSubor, sb.ToString(), new UTF8Encoding(true));
            VOWin32APILibrary.Functions.ShellExecute(null, "open", cSubor, IntPtr.Zero, IntPtr.Zero, 1);
            return true;
        }

        /// <summary>A value as the Slovak Excel reads it: numbers with a decimal comma, texts trimmed and quoted when they hold ; or ".</summary>
        private static string HodnotaDoExcelu(__Usual u)
        {
            if (u.IsNumeric)
                return ((double)u).ToString("0.##########", CultureInfo.InvariantCulture).Replace('.', ',');
            string c = u.IsNil ? "" : XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.AsString(u));
            return c.IndexOfAny(new[] { ';', '"', '\r', '\n' }) < 0 ? c : "\"" + c.Replace("\"", "\"\"") + "\"";
        }
    }
}
