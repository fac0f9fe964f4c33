using XSharp;
using XSharp.Internal;

namespace EmailDLL
{
    public static partial class Functions
    {
        /// <summary>
        /// The eDesk lookup of the RB_TEAM portals, which VratIdentitu hands over to: the lookup of
        /// VratIdentitu_ZENMENEX, which goes to the same two services (IRSP2 when G_IRSP2, else
        /// TUCS) with the same seven arguments and gives the same URI/status table.
        /// </summary>
        [ClipperCallingConvention(new string[] { "eDeskID", "givenName", "familyName", "personalID", "corporateBodyID", "prodcis", "pOpakTlac" })]
        public static __Usual VratIdentitu_RB_TEAM(params __Usual[] args) => VratIdentitu_ZENMENEX(args);
    }

    /// <summary>
    /// The names (VO symbols) of the registry record's columns (r_zaznam) that WS_ZapisDoDMS reads,
    /// and of the Outlook mail item's recipient.
    /// </summary>
    internal static class MailItemNames
    {
        internal static readonly __Symbol _to = new __Symbol("TO");
        internal static readonly __Symbol _smer_posty = new __Symbol("SMER_POSTY");
        internal static readonly __Symbol _vec = new __Symbol("VEC");
        internal static readonly __Symbol _cislo_konania = new __Symbol("CISLO_KONANIA");
        internal static readonly __Symbol _druh_posty1 = new __Symbol("DRUH_POSTY1");
        internal static readonly __Symbol _druh_posty2 = new __Symbol("DRUH_POSTY2");
        internal static readonly __Symbol _evc_zaznam_rok = new __Symbol("EVC_ZAZNAM_ROK");
        internal static readonly __Symbol _odoslane_popis = new __Symbol("ODOSLANE_POPIS");
        internal static readonly __Symbol _odoslane_kto = new __Symbol("ODOSLANE_KTO");
        internal static readonly __Symbol _pridelene_popis = new __Symbol("PRIDELENE_POPIS");
        internal static readonly __Symbol _pridelene_komu = new __Symbol("PRIDELENE_KOMU");
        internal static readonly __Symbol _druh_media = new __Symbol("DRUH_MEDIA");
        internal static readonly __Symbol _interna = new __Symbol("INTERNA");
        internal static readonly __Symbol _rok_dennik = new __Symbol("ROK_DENNIK");
    }
}
