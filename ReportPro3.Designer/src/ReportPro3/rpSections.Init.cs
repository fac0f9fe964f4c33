/*
 * Builds the embedded and cross-tab sections from the same four Clipper-style arguments, handing
 * the whole array to the base constructor first and then, for the two embedded kinds, keeping the
 * owner object from the third slot.
 */
using XSharp;

namespace ReportPro3
{
    public partial class rpEmbeddedSection
    {
        /// <summary>rpEmbeddedSection(oRpReport, nType, oOwnerObj, oParSection): the section printed in its object's box.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oRpReport", "nType", "oOwnerObj", "oParSection" })]
        public rpEmbeddedSection(params __Usual[] args) : base(args)
        {
            // A null array, fewer than three arguments or a third argument of another type leaves
            // oOwnerObj null.
            oOwnerObj = args != null && args.Length > 2 ? __Usual.ToObject(args[2]) as rpEmbeddedSectionObj : null;
        }
    }

    public partial class rpCrossTabSection
    {
        /// <summary>
        /// Keeps nothing of its own; all four arguments go to the base.
        /// </summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oRpReport", "nType", "oOwnerObj", "oParSection" })]
        public rpCrossTabSection(params __Usual[] args) : base(args) { }
    }

    public partial class rpEmbeddedCTSection
    {
        /// <summary>rpEmbeddedCTSection(oRpReport, nType, oOwnerObj, oParSection): the cross-tab printed in its object's box.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oRpReport", "nType", "oOwnerObj", "oParSection" })]
        public rpEmbeddedCTSection(params __Usual[] args) : base(args)
        {
            oOwnerObj = args != null && args.Length > 2 ? __Usual.ToObject(args[2]) as rpEmbeddedSectionObj : null;
        }
    }
}
