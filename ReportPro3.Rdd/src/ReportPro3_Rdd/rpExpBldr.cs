/*
 * Control ids for the expression builder's field and function tabs, plus static token-scanning
 * state.
 */
namespace ReportPro3_Rdd
{
    internal static class ExpBldrFieldTabIds
    {
        internal const int RPEXPBLDRFIELDTAB_FIELDLISTBOX = 100;
        internal const int RPEXPBLDRFIELDTAB_BROWSEBTN = 101;
        internal const int RPEXPBLDRFIELDTAB_TABLELISTBOX = 102;
    }

    internal static class ExpBldrFunctionTabIds
    {
        internal const int RPEXPBLDRFUNCTIONTAB_FUNCTIONLISTBOX = 100;
    }

    /// <summary>
    /// Static fields shared across the whole process, so every user reads and overwrites one set of
    /// values.
    /// </summary>
    internal static class TokenState
    {
        internal static uint nLeftTokenPos;
        internal static uint nRightTokenPos;
        internal static uint nStringLen;
        internal static byte Separator;
    }
}
