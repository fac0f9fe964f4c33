using System;
using System.IO;
using XSharp;
using XSharp.Internal;
using VO;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static Global.Functions;
using static UTILDZN.Functions;

namespace TLAC
{
    public static partial class Functions
    {
        /// <summary>The ids of the template library's menu items that OpenTlacSQL disables to pick a template.</summary>
        public const int IDM_KNIZNICAMENU_Rôzne_Nová_veta_ID = 27101;
        public const int IDM_KNIZNICAMENU_Rôzne_Vymaž_vetu_ID = 27102;
        public const int IDM_KNIZNICAMENU_Oprava_ID = 27103;

        /// <summary>The street and its number, as RozdelUlicu last split an address.</summary>
        public static __Array aUlica = new __Array();

        /// <summary>
        /// Runs a program of this machine on a file: RunWord(command, file, program), where the
        /// command is the program's command line before the file ("write " opens the file in
        /// WordPad, "write /p " prints it). The file goes to ShellExecute, as the program opens its
        /// files: printed for "/p", else opened. True when the file could be handed on.
        /// </summary>
        [ClipperCallingConvention(new string[] { "cPrikaz", "cSubor", "cProgram" })]
        public static unsafe __Usual RunWord(params __Usual[] x)
        {
            string cPrikaz = x.Length > 0 ? (string)x[0] : "";
            string cSubor = x.Length > 1 ? (string)x[1] : "";
            string cSloveso = At("/p", Lower(cPrikaz)) != 0 ? "print" : "open";
            return (long)VOWin32APILibrary.Functions.ShellExecute(null, cSloveso, cSubor, IntPtr.Zero, IntPtr.Zero, 1) > 32;
        }

        /// <summary>
        /// Prepares a template for Word: NaplnVzor({TlacVzor, lvzor, lvzor1, ldocx}) sets lvzor to the
        /// template's file name and ldocx to whether it is a .docx or .docm (lvzor1 stays as given);
        /// with GVzorCezCopyDoTlac it copies the template to c:\tlac\vzor_lvzor, the copy Word then
        /// opens. False, after telling the user, when the template is missing or can't be copied.
        /// </summary>
        [ClipperCallingConvention(new string[] { "TlacVzor", "lvzor", "lvzor1", "ldocx" })]
        public static __Usual NaplnVzor(params __Usual[] x)
        {
            string cVzor = (string)x[0];
            if (!File(cVzor))
            {
                OZT("Neexistuje vzor", cVzor);
                return false;
            }
            string cMeno = Path.GetFileName(LocalPath(cVzor));
            x[1] = cMeno;
            x[3] = At(".docx", Lower(cMeno)) != 0 || At(".docm", Lower(cMeno)) != 0;
            if (GVzorCezCopyDoTlac)
            {
                try
                {
                    System.IO.Directory.CreateDirectory(LocalPath("c:\\tlac"));
                    System.IO.File.Copy(LocalPath(cVzor), LocalPath("c:\\tlac\\vzor_" + cMeno), true);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    OZT("Vzor sa nedá skopírovať", e.Message);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows a report (.rpt) of the report library in its preview, owned by the shell (lTlac:
        /// printed instead, after the print dialog). The program's connection is handed to the
        /// library under the database's name (SQL_DATABAZA) for the report's SQL queries; the
        /// report's tables are looked for in G_TEMP_TXT first (GENRPT, where the jobs write their
        /// rows); the filter (an expression of the tables' fields) chooses its rows and the order
        /// (TABLE.FIELD [DESC], ...; without one the job's G_TLAC_RP2ORDER) sorts them. A missing
        /// or invalid report is told to the user; false then. The job's report texts are emptied
        /// once the report is done.
        /// </summary>
        public static unsafe __Usual PrintReport(SQLConnection oSpojenie, string cZostava, string cFilter, string cPoradie, ShellWindow oShell, bool lTlac)
        {
            if (!File(cZostava))
            {
                OZT("Neexistuje zostava", cZostava);
                return false;
            }
            ReportPro3_Designer.Functions.ReportProSetConnection(ReportPro3_Rdd.Functions.CONNECTION_ODBC, SQL_DATABAZA, (void*)oSpojenie.EnvHandle, (void*)oSpojenie.ConnHandle);
            Classmate.cWindow oOkno = Classmate_Gui.Functions.WindowObjectFromHandle(oShell.WinFormsForm.Handle);
            ReportPro3.rpReport oZostava = new ReportPro3.rpReport(oOkno, cZostava, G_TEMP_TXT + "\\");
            bool lOk = oZostava.IsValid;
            if (!lOk)
            {
                OZT("Chybná zostava", cZostava);
            }
            else
            {
                oZostava.SetFilter(cFilter);
                oZostava.SetSortOrder(Empty(cPoradie) ? G_TLAC_RP2ORDER : cPoradie);
                lOk = lTlac ? oZostava.Print(true) : oZostava.Preview(oOkno, false);
            }
            oZostava.Destroy();
            ReportPro3_Designer.Functions.ReportProSetConnection(ReportPro3_Rdd.Functions.CONNECTION_ODBC, SQL_DATABAZA, null, null);
            // The next report shows only the texts its own job sets.
            G_TLAC_RP2NADPIS = "";
            G_TLAC_RP2HLAV = "";
            G_TLAC_RP2SUCET = "";
            return lOk;
        }

        /// <summary>
        /// The texts of the report a job prints, for the report's expressions (the report library
        /// finds this function by name): ZostavaText("NADPIS"), "HLAV" or "SUCET" give the heading,
        /// header or sum line the job set (G_TLAC_RP2NADPIS, G_TLAC_RP2HLAV, G_TLAC_RP2SUCET).
        /// </summary>
        public static string ZostavaText(string cCo)
        {
            switch (Upper(cCo))
            {
                case "NADPIS":
                    return G_TLAC_RP2NADPIS;
                case "HLAV":
                    return G_TLAC_RP2HLAV;
                case "SUCET":
                    return G_TLAC_RP2SUCET;
                default:
                    return "";
            }
        }
    }

    /// <summary>The field names (VO symbols) the printing part reads: the bank account's and the template's number of copies.</summary>
    internal static class e
    {
        internal static readonly __Symbol _iban = new __Symbol("IBAN");
        internal static readonly __Symbol _bic = new __Symbol("BIC");
        internal static readonly __Symbol _konsym = new __Symbol("KONSYM");
        internal static readonly __Symbol _t_pocetkopii = new __Symbol("T_POCETKOPII");
    }
}
