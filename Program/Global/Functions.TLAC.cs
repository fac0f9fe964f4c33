using XSharp;
using Word = Microsoft.Office.Interop.Word;

namespace Global
{
    /// <summary>The globals only the printing part (007) uses: its settings and the Word it drives.</summary>
    public static partial class Functions
    {
        // ---------- settings ----------
        /// <summary>The user's code (SQL_KOD) and the code the settings file gives (SQL_KOD_Z_INI).</summary>
        public static string SQL_KOD = "";
        public static string SQL_KOD_Z_INI = "";
        /// <summary>The database of the population register (its dbo.eo_ulica).</summary>
        public static string G_EVIDOBYV = "";
        /// <summary>The template library is the table tlaclib1 (else tlaclib).</summary>
        public static bool G_Tlaclib1;
        /// <summary>The user's code of the Staré Mesto clerk who prints cancellations of entry permits.</summary>
        public static string GVjazdZrusenie = "";
        /// <summary>The screen's type (800 for 800x600): where windows open.</summary>
        public static int G_TYP_OBRAZOVKY;
        /// <summary>Jobs write their printout into the report table GENRPT instead of a text file.</summary>
        public static bool G_PAR_GENRPT;
        /// <summary>The developer's machine: test files in c:\aaaa.</summary>
        public static bool G_THINKPAD;
        /// <summary>Word is shown while it fills a template; the template is copied to c:\tlac first.</summary>
        public static bool GWordVisible;
        public static bool GVzorCezCopyDoTlac;

        // ---------- the payments and instalments (the payment analysis) ----------
        /// <summary>The payments table.</summary>
        public static string G_DBUHRADY = "uhrady";
        /// <summary>The payment symbols of the property tax from 2013, as an SQL list: ('02').</summary>
        public static string G_KSUHRADYDZN2013 = "('02')";
        /// <summary>The column of the payment symbol in the payments table and in splatky and doklady.</summary>
        public static string G_KSPodmienkaIbaKSUhrady = "kspopl";
        public static string G_KSPodmienkaIbaKS = "ks";
        /// <summary>The year's condition on splatky and doklady, the district's and the payments' conditions.</summary>
        public static string G_RokPodmienka = "1=1";
        public static __Usual G_Okruh = "1=1";
        public static string G_StmtUhrDan = "1=1";
        /// <summary>Days from the delivery of the assessment to the first instalment's due date.</summary>
        public static string G_PocetDni = "15";

        // ---------- the current print ----------
        /// <summary>The library window was opened as the template library (else to pick a template).</summary>
        public static bool G_TLACKNIZNICA;
        /// <summary>The text cut out for the e-delivery XML comes from a range (else from a saved file).</summary>
        public static bool G_TXTPREXML_RANGE;
        /// <summary>The Word that prints, its documents and the opened template, and its version.</summary>
        public static Word.ApplicationClass G_oApp;
        public static Word.Documents G_oDocs;
        public static Word.Document G_oVzor;
        public static string GWordVerzia = "";
    }
}
