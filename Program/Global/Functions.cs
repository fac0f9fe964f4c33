using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using XSharp;
using VO;

namespace Global
{
    /// <summary>
    /// The program's global module: the settings read at the start, the shared SQL connection and
    /// windows, and the start itself.
    /// </summary>
    public static partial class Functions
    {
        // ---------- objects the start creates ----------
        public static SQLConnection oSpojenie1;
        public static ShellOkno oShellOkno;
        public static HodinyOkno oHodinyOkno;
        public static HodinyOkno oInfoOkno;

        // ---------- the current taxpayer and the current job ----------
        /// <summary>The current taxpayer's number (VS, rodcis in evidpopl).</summary>
        public static int G_RODCIS;
        /// <summary>The current taxpayer's surname or name, given name, birth number and ICO (from evidpopl).</summary>
        public static string G_PRIEZV = "";
        public static string G_MENO = "";
        public static string G_RC = "";
        public static string G_ICO = "";
        /// <summary>Where the running job was called from (written into the logs).</summary>
        public static string G_TLAC_MIESTO = "";
        /// <summary>Title, header, sum line and order of the report the job prints (GENRPT).</summary>
        public static string G_TLAC_RP2NADPIS = "";
        public static string G_TLAC_RP2HLAV = "";
        public static string G_TLAC_RP2SUCET = "";
        public static string G_TLAC_RP2ORDER = "";
        /// <summary>A sub-select of the taxpayers' numbers (rodcis) that the reports limit themselves to.</summary>
        public static string EvidStmt = "select rodcis from evidpopl";

        // ---------- settings (dane.ini beside the exe) ----------
        /// <summary>The ODBC connection string of the program's database.</summary>
        public static string SQL_ODBC = "";
        public static string SQL_DATABAZA = "";
        public static string SQL_UCTZDROJ = "";
        public static string SQL_KOD_LOGIN = "";
        public static string GServerName = "";
        public static string G_POSTA_DATABAZA = "";
        /// <summary>The tax year the program works in, e.g. "2024"; table names carry it.</summary>
        public static string G_ROK = "";
        /// <summary>The municipality (customer) the program runs for.</summary>
        public static string G_VERSION = "";
        public static string G_NazovProgramu = "Dane a poplatky";
        public static string CCODE = "";
        /// <summary>Folders: print templates, temporary text and print files.</summary>
        public static string G_TlacVzor = "";
        public static string G_TEMP_TXT = "";
        public static string G_TEMP_TLAC = "";
        /// <summary>The fee types (payment symbols, ks) the program works with; the first is the main one.</summary>
        public static __Array G_INDKS = new __Array(new __Usual[] { "02" });
        public static string G_KSYMBOL = "02";
        /// <summary>The tax year's table names and formats (table name without the year).</summary>
        public static string G_DBBYT = "";
        public static __Array G_FORMAT = new __Array();
        public static __Array G_FORMAT_BEZ_ROK = new __Array();
        /// <summary>The division (rozdel) of the fee; 2 = property tax.</summary>
        public static int G_ROZDEL;
        /// <summary>The property tax is kept (else the local fees only).</summary>
        public static bool G_DANZNEHN = true;
        /// <summary>The developer's test mode: sample files instead of the portal.</summary>
        public static bool G_THINK;
        /// <summary>The e-government portal: its address, whether it is used, and the service variants.</summary>
        public static string GHttp_OPBK = "";
        public static bool G_IR_Work;
        public static bool G_IRSP2;
        public static bool G_RB_TEAM;
        /// <summary>The post room (registry) code of this user.</summary>
        public static string G_KOD_POSTA = "";
        /// <summary>The shared portal login object (document store).</summary>
        public static OleAutoObject GOLEAutoObjectFenrevia;

        /// <summary>
        /// Reads "name=value" lines into the fields of this class of the same name (any case).
        /// Lines starting with ";" or "#" and unknown names are skipped.
        /// </summary>
        public static void NacitajNastavenia(string cSubor)
        {
            foreach (string riadok in File.ReadAllLines(cSubor))
            {
                string r = riadok.Trim();
                int n = r.IndexOf('=');
                if (r.Length == 0 || r[0] == ';' || r[0] == '#' || n < 1) continue;
                FieldInfo f = typeof(Functions).GetField(r.Substring(0, n).Trim(), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                if (f != null) f.SetValue(null, Hodnota(r.Substring(n + 1).Trim(), f.FieldType));
            }
        }

        private static object Hodnota(string c, Type t)
        {
            if (t == typeof(string)) return c;
            if (t == typeof(bool)) return c == "1" || c.Equals("true", StringComparison.OrdinalIgnoreCase) || c.Equals(".T.", StringComparison.OrdinalIgnoreCase);
            if (t == typeof(__Usual)) return (__Usual)c;
            if (t == typeof(__Array)) return new __Array(Array.ConvertAll(c.Split(';'), x => (__Usual)x.Trim()));
            if (t == typeof(__Date)) return XSharp.RT.Functions.CToD(c);
            return Convert.ChangeType(c, t, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The start: connects to the database, makes the shared portal login, creates the shell
        /// and the two shared windows. Returns false, after telling the user, when the database
        /// can't be reached.
        /// </summary>
        public static bool Start()
        {
            oSpojenie1 = new SQLConnection(SQL_ODBC);
            if (!oSpojenie1.Connect())
            {
                new ErrorBox(__Usual._NIL, G_NazovProgramu, "Nie je spojenie s databázou: " + oSpojenie1.ErrorMessage).Show();
                return false;
            }
            EmailDLL.Functions.CreateOleObjectFenreVia();
            oShellOkno = new ShellOkno_external_class(__Usual._NIL);
            oHodinyOkno = new HodinyOkno(oShellOkno);
            oInfoOkno = new HodinyOkno(oShellOkno);
            return true;
        }

        [STAThread]
        public static int Main(string[] args)
        {
            string cDir = AppDomain.CurrentDomain.BaseDirectory;
            Directory.SetCurrentDirectory(cDir);
            NacitajNastavenia(Path.Combine(cDir, "dane.ini"));
            System.Windows.Forms.Application.EnableVisualStyles();
            if (!Start())
                return 1;
            // The report library (the reports' preview) is up while the shell is.
            ReportPro3_Designer.Functions.ReportProInit();
            oShellOkno.Show();
            System.Windows.Forms.Application.Run(oShellOkno.WinFormsForm);
            ReportPro3_Designer.Functions.ReportProUnInit();
            oSpojenie1.Disconnect();
            return 0;
        }
    }
}
