/*
 * Searches report table trees and dotted field references in expression text. LocateSQLQuery walks
 * the tables depth first: it checks each table, then its aChildTables, then later siblings. It
 * returns the nID of the first table that is an instance of the _rpsqlquery symbol's class and
 * matches the alias, or 0. TagUsedField compares dotted text in a raw byte buffer against field
 * names and marks the matching field as used.
 */
using System;
using System.Collections.Generic;
using ReportPro3;

namespace ReportPro3_Rdd
{
    internal static class RddFieldSearch
    {
        internal static uint LocateSQLQuery(XSharp.__Array aTables, string cAlias)
        {
            uint nFound = 0;
            uint nMax;
            uint nCtr;
            ReportPro3.rpRDDTable oTable;

            nMax = XSharp.RT.Functions.ALen(aTables);
            for (nCtr = 1; nCtr <= nMax; nCtr += 1)
            {
                oTable = (ReportPro3.rpRDDTable)XSharp.__Usual.ToObject(aTables[checked((int)nCtr - 1)]);

                // An empty alias matches any query table; otherwise the alias is compared as given
                // with the upper-cased cAbsName, so it must already be upper case to match.
                if (XSharp.RT.Functions.IsInstanceOf(oTable, (string)ReportSymbols._rpsqlquery) && ((cAlias == "") || (cAlias == XSharp.Core.Functions.Upper(oTable.cAbsName))))
                {
                    return oTable.nID;
                }

                if ((XSharp.RT.Functions.ALen(oTable.aChildTables) > 0) && ((nFound = LocateSQLQuery(oTable.aChildTables, cAlias)) != 0))
                {
                    return nFound;
                }
            }

            return nFound;
        }


        /// <summary>
        /// Positions are 1-based and nStop arrives by value; on a match nStart moves just past the
        /// terminating character. Up to three token extensions are tried before giving up.
        /// </summary>
        internal static unsafe bool TagUsedField(XSharp.__Array aFlds, uint nFlds, byte* pWork, uint nLen, ref uint nStart, uint nStop)
        {
            List<IntPtr> MemoryStrings = new List<IntPtr>();

            try
            {
                for (uint nToken = 2; nToken <= 4; nToken += 1)
                {
                    nStop = ReportPro3_Rdd.Functions.NextTokenPos(pWork, nStop + 1, nLen, "$!&*()-+=[]{}<>,./@ ");
                    uint nLenField = nStop - nStart;
                    for (uint nCtr = 1; nCtr <= nFlds; nCtr += 1)
                    {
                        ReportPro3.rpRDDField oField = (ReportPro3.rpRDDField)XSharp.__Usual.ToObject(aFlds[(int)(nCtr - 1)]);
                        uint nAbsLen = XSharp.Core.Functions.SLen(oField.cAbsName);
                        byte* cCompare = checked((pWork + nStart) - 1);
                        if ((nLenField == nAbsLen) && (VOWin32APILibrary.Functions.CompareString(0U, 0x1U, new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(oField.cAbsName, MemoryStrings)), checked((int)nLenField), new XSharp.__Psz((IntPtr)cCompare), checked((int)nLenField)) == 2))
                        {
                            // The field is flagged through SetUsed rather than having its name
                            // written to any output text.
                            oField.SetUsed();
                            nStart = nStop + 1;
                            return true;
                        }
                    }

                    /* We expect to conclude with a 2nd period. */
                    if (XSharp.Core.Functions.Chr((uint)pWork[checked((int)(nStop - 1))]) != ".")
                    {
                        return false;
                    }
                }

                /* Not a local field. */
                return false;
            }
            finally
            {
                XSharp.Internal.CompilerServices.String2PszRelease(MemoryStrings);
            }
        }
    }
}
