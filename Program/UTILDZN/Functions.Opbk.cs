using XSharp;
using VO;

namespace UTILDZN
{
    /// <summary>The library's functions for the intake of portal filings (Opbk).</summary>
    public static partial class Functions
    {
        /// <summary>The attachments of a filing on the portal (the names the portal lists); an empty array when there are none.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cIdUpvs" })]
        public static __Usual NaplnPrilohy(params __Usual[] x)
        {
            var o = new OleAutoObject("vs2012lib.fenrevia.irsp.irsp");
            if (!o.fInit) return new __Array();
            XSharp.RT.Functions.Send(o, "VytvorKlienta", Global.Functions.GHttp_OPBK);
            XSharp.RT.Functions.Send(o, "NastavPrihlasovacieUdaje",
                XSharp.Core.Functions.AllTrim((string)SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_MENO'")),
                XSharp.Core.Functions.AllTrim((string)SelectValueString(Global.Functions.SQL_UCTZDROJ + ".dbo.paramsam", "HODNOTA", "kod='IRSP_DAP_HESLO'")));
            return (__Array)XSharp.RT.Functions.IVarGet(__Usual.ToObject(XSharp.RT.Functions.Send(o, "ZistiPrilohyKPodaniu", x[0])), "result") ?? new __Array();
        }

        /// <summary>
        /// The name of the portal service (form) of a filing type: the description (popis) in the
        /// code book GCISPRISTUP of this year's row whose typ_ws holds the type (for RB_TEAM
        /// portals without IRSP2 the type is first turned into the local code, as PrevodTypNaKS
        /// does); "" when there is none.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "cTyp" })]
        public static __Usual PopisSluzby(params __Usual[] x)
        {
            string cTyp = Arg(x, 0), cMiesto = Global.Functions.G_TLAC_MIESTO;
            Global.Functions.G_TLAC_MIESTO = "PopisSluzieb";
            if (Global.Functions.G_RB_TEAM && !Global.Functions.G_IRSP2)
                cTyp = (string)EmailDLL.Functions.TransformTypWS(cTyp, 2);
            Global.Functions.G_TLAC_MIESTO = cMiesto;
            var oSel = new SQLSelect("select popis from " + Global.Functions.GCISPRISTUP + " where ltrim(rtrim(a_rok))=? and typ_ws like ?", Global.Functions.oSpojenie1);
            oSel.Execute(Global.Functions.G_ROK, "%" + cTyp + "%");
            return oSel.EoF ? "" : XSharp.Core.Functions.AllTrim((string)oSel.FIELDGET(1));
        }
    }
}
