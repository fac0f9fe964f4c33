using XSharp;

namespace Global
{
    /// <summary>The globals only the cadastre part (001) uses.</summary>
    public static partial class Functions
    {
        /// <summary>The prefix of the cadastre import tables (vl, uz, pa, cs, bp, drp, DRS, pkk); a setting.</summary>
        public static string G_IKNtext = "";
        /// <summary>The cadastre is kept: ZapisKatasterIco writes the ICO mapping only then; a setting.</summary>
        public static bool G_KATASTER;
        /// <summary>The table of the taxpayers' fee types (rodcis, ks, rozdel); a setting.</summary>
        public static string G_DBESKRATKA = "";
        /// <summary>The condition on the fee type (ks) of kataster_ico rows; a setting.</summary>
        public static string G_KSPodmienka = "1=1";
        /// <summary>The postal code of the municipality, shown in the cadastre info window's caption; a setting.</summary>
        public static string G_PSC = "";
        /// <summary>The format (tax object kind) the info window shows: "pozemky", "byt" or another.</summary>
        public static string FORMATNAME = "";
        /// <summary>The size of the cadastre data window.</summary>
        public static VO.Dimension G_POPL_SIZE = new VO.Dimension(1000, 740);
        /// <summary>The column the list views sort by, the one sorted before, and the direction.</summary>
        public static __Symbol G_SORT_POLOZKA;
        public static __Symbol G_SORT_POLOZKA_OLD;
        public static bool G_SORT_DESCEND;
        /// <summary>The cadastre info window and its two lists (owners and users of parcels; buildings and flats).</summary>
        public static InfoKataster oInfoKataster;
        public static VO.ListView oRichKataster;
        public static VO.ListView oRichKataster1;

        /// <summary>The taxpayer register at the current taxpayer (G_RODCIS).</summary>
        public static VO.SQLSelect dbevidpopl
        {
            get
            {
                var oSel = new VO.SQLSelect("select * from evidpopl where rodcis=?", oSpojenie1);
                oSel.Execute(G_RODCIS);
                return oSel;
            }
        }
    }
}
