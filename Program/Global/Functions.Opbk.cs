using XSharp;

namespace Global
{
    /// <summary>The globals only the intake of portal filings (Opbk) uses; settings come from dane.ini.</summary>
    public static partial class Functions
    {
        // ---------- settings ----------
        /// <summary>The intake of portal filings is in use (any text).</summary>
        public static string G_OPBK = "";
        /// <summary>The intake screen is not shown; the program is read-only for this user.</summary>
        public static bool G_OPBK_NEZOBRAZOVAT;
        public static bool G_IbaCitanie;
        /// <summary>The municipality is a part of Bratislava.</summary>
        public static bool G_Bratislava;
        /// <summary>The filing types (portal form codes) of each format of G_FORMAT.</summary>
        public static __Array G_TYP_WS = new __Array();
        /// <summary>The code book of the formats, fee types and portal forms (a table name).</summary>
        public static string GCISPRISTUP = "cispristup";
        /// <summary>The condition that picks this office's row of the table kody.</summary>
        public static string G_CCODE_podmienka = "";
        /// <summary>Yearly tables of the dog fee and the two vending-machine taxes, the buildings and the land.</summary>
        public static string G_DBPES = "";
        public static string G_DBAUTNEVYH = "";
        public static string G_DBAUTPRED = "";
        public static string G_DBSTAVBY = "";
        public static string G_DBPOZEMKY = "";
        /// <summary>Birth numbers are written with a slash.</summary>
        public static bool G_RC_LOMITKO;
        /// <summary>GDPR switches ("rcico": birth numbers and IČO are encrypted by the Crypt function of the database GCryptZdroj).</summary>
        public static string G_DAP_GDPR = "";
        public static string GCryptZdroj = "";
        /// <summary>The new taxpayers' numbers: all lie below G_NEZNAMY_0; the ranges (e.g. "&lt; 5000") of legal persons, natural persons, property tax and fees.</summary>
        public static int G_NEZNAMY_0;
        public static string G_MAXPRAV = "";
        public static string G_MAXFYZ = "";
        public static string G_MAXDZN = "";
        public static string G_MAXPOPL = "";
        /// <summary>The town district of new billing addresses.</summary>
        public static int G_ID_MCASTI;

        // ---------- state ----------
        /// <summary>The filings waiting on the portal and those received but not processed (the intake screen's two lists).</summary>
        public static __Array auData1 = new __Array();
        public static __Array auData2 = new __Array();
        /// <summary>The header of the filing read last: {label, value} rows.</summary>
        public static __Array aHeader = new __Array();
        /// <summary>The items of the fee picker: {description, fee} rows.</summary>
        public static __Array A_FillUsing = new __Array();
        /// <summary>The intake screen while it is open.</summary>
        public static Opbk.InfoUPVS oInfoUPVS;
    }
}
