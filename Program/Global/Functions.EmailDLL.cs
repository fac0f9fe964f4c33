using XSharp;

namespace Global
{
    /// <summary>The globals only the e-mail and portal library (EmailDLL) uses; settings come from dane.ini.</summary>
    public static partial class Functions
    {
        // ---------- e-mail ----------
        /// <summary>How e-mail goes out: SEND (over SMTP), TEST (everything but the sending), OUTLOOK (composed in Outlook).</summary>
        public static string GEmailStatus = "";
        /// <summary>The program's own address: the sender, and where notifications go when asked.</summary>
        public static string GEmail = "";
        /// <summary>The recipient an Outlook mail gets when none is given.</summary>
        public static string GEmailTo = "";
        /// <summary>The SMTP server, its port, login and whether it uses SSL.</summary>
        public static string GEmailSmtp = "";
        public static int GEmailPort;
        public static string GEmailName = "";
        public static string GEmailPassword = "";
        public static bool GEmailSSL;

        // ---------- the e-government portal ----------
        /// <summary>The folder the portal's replacement (stubs/vs2012lib) keeps the filings, mailboxes and stored files in.</summary>
        public static string GUpvsPriecinok = "";
        /// <summary>Service variants of the portal and the forms (municipality switches).</summary>
        public static bool G_ZENMENEX;
        public static bool G_Telbetec;
        /// <summary>Confirming a filing's receipt is switched off.</summary>
        public static bool GBlokujPotvrdeniePrevzatiaPodania;
        /// <summary>The date of the installed portal library; its eDesk list call takes one argument more from 14.09.2022.</summary>
        public static __Date GDatumVS2012lib;
        /// <summary>The form printed for the portal and its switches.</summary>
        public static bool GFormular999;
        public static bool GFormular_UradnyList;
        public static string G_T_FORMULAR = "";
        public static bool G_MONITOR1;
        /// <summary>The print window's portal settings (item 5: the output format).</summary>
        public static __Array aTlacOknoUpvs = new __Array(new __Usual[] { "", "", "", "", "" });
        /// <summary>The registry's (post room's) last and previous year.</summary>
        public static string G_ROK_LAST = "";
        public static string G_ROK_PREDCH = "";

        // ---------- the current document ----------
        /// <summary>The second taxpayer's number, the registry record's number in its year and the sum of the document printed.</summary>
        public static int G_RODCIS1;
        public static int GEvcZaznamRok;
        public static __Usual G_TLAC_SUMA;
        /// <summary>The taxpayer register's window while it is open.</summary>
        public static object oEvidOkno;
    }
}
