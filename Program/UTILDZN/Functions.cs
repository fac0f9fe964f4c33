// The parts call this library as UTILDZN.Functions and, in the cadastre part, as
// Utilities.Functions: one library under two names.
global using Utilities = UTILDZN;

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using XSharp;
using VO;

namespace UTILDZN
{
    /// <summary>
    /// The program's utility library: messages and logs, one-value selects, text helpers and the
    /// report table GENRPT.
    /// </summary>
    public static partial class Functions
    {
        private static string Arg(__Usual[] x, int i) => x != null && i < x.Length && !x[i].IsNil ? XSharp.RT.Functions.AsString(x[i]) : "";

        /// <summary>A message to the user: OZT(caption, text [, more text ...]).</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cCaption", "cText" })]
        public static __Usual OZT(params __Usual[] x)
        {
            string cText = string.Join(" ", Enumerable.Range(1, Math.Max(0, x.Length - 1)).Select(i => Arg(x, i)));
            new InfoBox(Global.Functions.oShellOkno, Arg(x, 0), cText).Show();
            return __Usual._NIL;
        }

        /// <summary>A yes/no question to the user; true for yes.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cCaption", "cText" })]
        public static __Usual OznamOtazka(params __Usual[] x)
        {
            var oBox = new VO.TextBox(Global.Functions.oShellOkno, Arg(x, 0), Arg(x, 1), 0x24);
            return oBox.Show() == 6;
        }

        /// <summary>Writes a line into the program's log: debugwrite(NIL, key, where, text ...).</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "uNil", "cKey", "cWhere", "cText" })]
        public static __Usual debugwrite(params __Usual[] x)
        {
            ZapisLog(string.Join(" | ", Enumerable.Range(1, Math.Max(0, x.Length - 1)).Select(i => Arg(x, i))));
            return __Usual._NIL;
        }

        /// <summary>Writes a message into the log instead of showing it: OztWrite(level, key, flag, text, message).</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "nLevel", "cKey", "lFlag", "cText", "cMessage" })]
        public static __Usual OztWrite(params __Usual[] x)
        {
            ZapisLog(Arg(x, 1) + " | " + Arg(x, 3) + " | " + Arg(x, 4));
            return __Usual._NIL;
        }

        /// <summary>The folder of temporary files (G_TEMP_TXT), made when it is missing.</summary>
        private static string TempPriecinok()
        {
            string cDir = XSharp.RT.Functions.LocalPath(Global.Functions.G_TEMP_TXT);
            if (cDir.Length > 0 && !Directory.Exists(cDir)) Directory.CreateDirectory(cDir);
            return cDir;
        }

        private static void ZapisLog(string cRiadok)
        {
            File.AppendAllText(Path.Combine(TempPriecinok(), "debug.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", CultureInfo.InvariantCulture) + cRiadok + Environment.NewLine);
        }

        /// <summary>True when the select ran; otherwise tells the user the server's error and returns false.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "lShowEmpty", "lQuiet", "oSelect" })]
        public static __Usual ShowSelError_xide(params __Usual[] x)
        {
            var oSel = x.Length > 2 ? __Usual.ToObject(x[2]) as DataServer : null;
            if (oSel == null)
            {
                OZT("Chyba SQL", "Výber sa nepodaril");
                return false;
            }
            if (oSel.Status.IsNil)
                return true;
            OZT("Chyba SQL", ((HyperLabel)__Usual.ToObject(oSel.Status)).Description);
            return false;
        }

        /// <summary>A select, created and run on the program's connection.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cSelect" })]
        public static __Usual SQLSel(params __Usual[] x)
        {
            var oSel = new SQLSelect(Arg(x, 0), Global.Functions.oSpojenie1);
            oSel.Execute();
            return oSel;
        }

        /// <summary>The first row's value of one column (or expression): NIL when no row is found.</summary>
        private static __Usual SelectValue(string cTable, string cColumn, string cWhere)
        {
            var oSel = new SQLSelect("select " + cColumn + " from " + cTable + (cWhere.Length > 0 ? " where " + cWhere : ""), Global.Functions.oSpojenie1);
            if (!oSel.Execute())
            {
                ShowSelError_xide(false, false, oSel);
                return __Usual._NIL;
            }
            __Usual uHodnota = oSel.EoF ? __Usual._NIL : oSel.FIELDGET(1);
            oSel.Close();
            return uHodnota;
        }

        /// <summary>SelectValueString(table, column, where): the value as text, "" when there is none.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cTable", "cColumn", "cWhere" })]
        public static __Usual SelectValueString(params __Usual[] x)
        {
            __Usual u = SelectValue(Arg(x, 0), Arg(x, 1), Arg(x, 2));
            return u.IsNil ? "" : XSharp.RT.Functions.AsString(u);
        }

        /// <summary>SelectValueNumeric(table, column, where): the value as the server gives it, 0 when there is none.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cTable", "cColumn", "cWhere" })]
        public static __Usual SelectValueNumeric(params __Usual[] x)
        {
            __Usual u = SelectValue(Arg(x, 0), Arg(x, 1), Arg(x, 2));
            return u.IsNil ? 0 : u;
        }

        /// <summary>SelectPocet(table, where): how many rows meet the condition.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cTable", "cWhere" })]
        public static __Usual SelectPocet(params __Usual[] x)
        {
            __Usual u = SelectValue(Arg(x, 0), "count(*)", Arg(x, 1));
            return u.IsNil ? 0 : (int)u;
        }

        /// <summary>UpdateTable(table, set, where, lCommit): runs the update through the shell, committing when asked.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cTable", "cSet", "cWhere", "lCommit" })]
        public static __Usual UpdateTable(params __Usual[] x)
        {
            var oShell = Global.Functions.oShellOkno;
            if (!(bool)oShell.StmtExec("update " + Arg(x, 0) + " set " + Arg(x, 1) + " where " + Arg(x, 2)))
            {
                oShell.Rollback();
                return false;
            }
            if (x.Length > 3 && (bool)x[3])
                oShell.Commit();
            return true;
        }

        /// <summary>Whether the table has the column.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cTable", "cColumn" })]
        public static __Usual ExistujeVTabulke(params __Usual[] x)
        {
            var oSel = new SQLSelect("select " + Arg(x, 1) + " from " + Arg(x, 0) + " where 1=0", Global.Functions.oSpojenie1);
            return oSel.Execute();
        }

        /// <summary>The text left-aligned in a field of n characters (cut when longer).</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cText", "nLen" })]
        public static __Usual leftJustify(params __Usual[] x)
        {
            int n = x.Length > 1 ? (int)x[1] : 0;
            string c = XSharp.Core.Functions.AllTrim(Arg(x, 0));
            return c.Length >= n ? c.Substring(0, n) : c.PadRight(n);
        }

        /// <summary>The text right-aligned in a field of n characters (its last n when longer).</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cText", "nLen" })]
        public static __Usual rightJustify(params __Usual[] x)
        {
            int n = x.Length > 1 ? (int)x[1] : 0;
            string c = XSharp.Core.Functions.AllTrim(Arg(x, 0));
            return c.Length >= n ? c.Substring(c.Length - n) : c.PadLeft(n);
        }

        /// <summary>The text without diacritics (č → c, Ľ → L).</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cText" })]
        public static __Usual BezDiakrit(params __Usual[] x)
        {
            var sb = new StringBuilder();
            foreach (char ch in Arg(x, 0).Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark) sb.Append(ch);
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        private static string _lastStamp = "";

        /// <summary>A time stamp that is a key of a new row (tmst): unique within the program's run.</summary>
        public static __Usual ZistiTimeStamp(params __Usual[] x)
        {
            string c = DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            if (string.CompareOrdinal(c, _lastStamp) <= 0)
                c = (long.Parse(_lastStamp, CultureInfo.InvariantCulture) + 1).ToString(CultureInfo.InvariantCulture);
            _lastStamp = c;
            return c;
        }

        /// <summary>
        /// Creates the report table GENRPT (a DBF in G_TEMP_TXT) with the given fields and opens it;
        /// the report named to PrezeranieZostavy prints its rows. NULL when it can't be made.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "aStruct" })]
        public static __Usual CreateGENRPT(params __Usual[] x)
        {
            string cFile = Path.Combine(TempPriecinok(), "GENRPT.DBF");
            try
            {
                XSharp.RT.Functions.DbCreate(cFile, x[0]);
                return new DbServer(cFile);
            }
            catch (IOException e)
            {
                OZT("GENRPT", e.Message);
                return new __Usual((object)null);
            }
        }
    }
}
