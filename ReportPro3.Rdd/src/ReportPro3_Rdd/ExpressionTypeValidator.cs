/*
 * Checks a value's runtime type against a bit mask of allowed types and builds the matching error
 * text from language strings. Bit 1 allows logic, bit 2 allows numeric (Float or Long), bit 4
 * allows date and bit 8 allows string. A mask of 0 allows anything.
 */
namespace ReportPro3_Rdd
{
    internal static class ExpressionTypeValidator
    {
        internal const int RPEXPBUILDERDLG_ANDBTN = 115;
        internal const int RPEXPBUILDERDLG_CANCELBTN = 105;
        internal const int RPEXPBUILDERDLG_CLEARBTN = 103;
        internal const int RPEXPBUILDERDLG_CPBTN = 114;
        internal const int RPEXPBUILDERDLG_DVBTN = 112;
        internal const int RPEXPBUILDERDLG_EQBTN = 106;
        internal const int RPEXPBUILDERDLG_EXPEDITBOX = 101;
        internal const int RPEXPBUILDERDLG_GTBTN = 108;
        internal const int RPEXPBUILDERDLG_LTBTN = 107;
        internal const int RPEXPBUILDERDLG_MNBTN = 110;
        internal const int RPEXPBUILDERDLG_MTBTN = 111;
        internal const int RPEXPBUILDERDLG_NOTBTN = 117;
        internal const int RPEXPBUILDERDLG_OKBTN = 104;
        internal const int RPEXPBUILDERDLG_OPBTN = 113;
        internal const int RPEXPBUILDERDLG_ORBTN = 116;
        internal const int RPEXPBUILDERDLG_PLBTN = 109;
        internal const int RPEXPBUILDERDLG_TABCONTROL = 100;
        internal const int RPEXPBUILDERDLG_TESTBTN = 102;

        /// <summary>
        /// One set bit whose type matches is enough. Example: mask 10 (2 plus 8) accepts a Long or
        /// a String but rejects a Date. Mask 16 sets none of the four bits, so every value is
        /// rejected.
        /// </summary>
        internal static bool CheckValueType(int nEnforceType, XSharp.__Usual xValue)
        {
            if (nEnforceType == 0)
            {
                return true;
            }

            if (((nEnforceType & 1) == 1) && (XSharp.RT.Functions.UsualType(xValue) == (uint)XSharp.__UsualType.Logic))
            {
                return true;
            }

            if (((nEnforceType & 2) == 2) && ((XSharp.RT.Functions.UsualType(xValue) == (uint)XSharp.__UsualType.Float) || (XSharp.RT.Functions.UsualType(xValue) == (uint)XSharp.__UsualType.Long)))
            {
                return true;
            }

            if (((nEnforceType & 4) == 4) && (XSharp.RT.Functions.UsualType(xValue) == (uint)XSharp.__UsualType.Date))
            {
                return true;
            }

            if (((nEnforceType & 8) == 8) && (XSharp.RT.Functions.UsualType(xValue) == (uint)XSharp.__UsualType.String))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Lists every allowed type in the mask between the opening string 4156 and the closing
        /// string 4158, and puts 4157 only between entries. Example: mask 6 gives 4156, 4151, 4157,
        /// 4159, 4158; mask 0 gives only 4156 and 4158.
        /// </summary>
        internal static string TypeErrorMsg(int nEnforceType, XSharp.__Usual xValue)
        {
            string cMsg;
            bool lNumFound;


            // lNumFound is set by whichever type is appended first, not only by the numeric one,
            // and it decides whether a separator goes before the next entry.
            lNumFound = false;
            cMsg = Functions.rpLangString(4156u);

            if ((nEnforceType & 1) == 1)
            {
                cMsg += Functions.rpLangString(4045u);
                lNumFound = true;
            }

            if ((nEnforceType & 2) == 2)
            {
                if (lNumFound)
                {
                    cMsg += Functions.rpLangString(4157u);
                }

                cMsg += Functions.rpLangString(4151u);
                lNumFound = true;
            }

            if ((nEnforceType & 4) == 4)
            {
                if (lNumFound)
                {
                    cMsg += Functions.rpLangString(4157u);
                }

                cMsg += Functions.rpLangString(4159u);
                lNumFound = true;
            }

            if ((nEnforceType & 8) == 8)
            {
                if (lNumFound)
                {
                    cMsg += Functions.rpLangString(4157u);
                }

                cMsg += Functions.rpLangString(4160u);
                lNumFound = true;
            }
            cMsg += Functions.rpLangString(4158u);

            return cMsg;
        }
    }
}
