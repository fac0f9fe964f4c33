using System.Linq;
using XSharp;
using VO;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static Global.Functions;

namespace Opbk
{
    public static partial class Functions
    {
        /// <summary>
        /// The RB_TEAM variant of NaplnauData1Upvs, which InfoUPVSInit calls when G_RB_TEAM is set:
        /// NaplnauData1Upvs itself, which lists the filings and reads their headers through the
        /// RB_TEAM portal when G_RB_TEAM is set, with the same rules for the rows and statuses.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public static __Usual NaplnauData1Upvs_RB_TEAM(params __Usual[] x)
        {
            return NaplnauData1Upvs();
        }

        /// <summary>
        /// Empties the form arrays that a filing's form fills and InsEvidPopl reads: {name, value}
        /// rows, as many as InsEvidPopl reads of each; the attachments' list is emptied too.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public static __Usual NulujGlobalArray(params __Usual[] x)
        {
            aUserValues = Prazdne(22);
            aUserAdresa = Prazdne(6);
            aUserPrechAdresa = Prazdne(6);
            aUserFaktAdresa = Prazdne(7);
            aContactValues = Prazdne(5);
            aBankaValues = Prazdne(3);
            aZastupcaValues = Prazdne(10);
            aPrilohy = new __Array();
            return __Usual._NIL;
        }

        private static __Array Prazdne(int n) => new __Array(Enumerable.Range(0, n).Select(i => (__Usual)new __Array(new __Usual[] { "", "" })));
    }

    /// <summary>The names (VO symbols) of the tax tables' and the taxpayer register's columns that the intake reads.</summary>
    internal static class AddressColumns
    {
        internal static readonly __Symbol _rodcis = new __Symbol("RODCIS");
        internal static readonly __Symbol _pov_rodcis = new __Symbol("POV_RODCIS");
        internal static readonly __Symbol _rodcis1 = new __Symbol("RODCIS1");
        internal static readonly __Symbol _id_upvs = new __Symbol("ID_UPVS");
        internal static readonly __Symbol _priezvisko = new __Symbol("PRIEZVISKO");
        internal static readonly __Symbol _typ_ws = new __Symbol("TYP_WS");
        internal static readonly __Symbol _popis_ws = new __Symbol("POPIS_WS");
        internal static readonly __Symbol _ks = new __Symbol("KS");
        internal static readonly __Symbol _rc = new __Symbol("RC");
        internal static readonly __Symbol _idgovis = new __Symbol("IDGOVIS");
        internal static readonly __Symbol _datum_podania = new __Symbol("DATUM_PODANIA");
    }
}
