/*
 * Reads table and index locations from a data dictionary kept as an INI file, and matches dotted
 * field references in expression text. DDGetRDDTableLocation scans the TABLES section and
 * DDGetRDDIndexLocation scans the section named after the table plus :INDEXES. Both split each
 * entry's second column at commas, and the first match wins. Results come back through ref
 * parameters, which stay untouched when false is returned. ExpBlk_Search4LocalField walks a raw
 * byte buffer using 1-based positions and appends matched field names to the caller's output
 * string.
 */
using System;
using System.Collections.Generic;
using XSharp;
using System.Windows.Forms;


namespace ReportPro3_Rdd
{
    internal static class DataDictionaryLocator
    {
        
        /// <summary>
        /// Token positions in an index entry; DDGetRDDIndexLocation reads token 2, matching
        /// DD_NTX_FILE, as a literal.
        /// </summary>
        internal const int DD_NTX_DESCRIPTION = 1;
        internal const int DD_NTX_FILE = 2;
        internal const int DD_NTX_TAG = 3;
        /// <summary>
        /// Token positions in a TABLES entry; DDGetRDDTableLocation reads tokens 1, 3 and 4 as
        /// literals, matching DD_TABLENAME, DD_TABLE and DD_DRIVER.
        /// </summary>
        internal const int DD_TABLENAME = 1;
        internal const int DD_DESCRIPTION = 2;
        internal const int DD_TABLE = 3;
        internal const int DD_DRIVER = 4;
        internal const int DD_TECHNOLOGY = 5;

        internal static bool DDGetRDDIndexLocation(string cDataDict, string cTableName, string cMissingIndexFile, ref string cIndexLocation)
        {
			Classmate.cIniFile oIni;
			__Array aSection;
			uint nLen;
			uint nIndex;
			string cDelim = "";
			string cSection = "";
			string cIndex = "";

			// An empty dictionary path returns false at once, so no INI file is opened and the ref
			// results keep their incoming values.
			if (XSharp.RT.Functions.Empty(cDataDict))
			{
				return false;
			}

			cTableName = Classmate_Function.Functions.UpperTrim(cTableName);
			// The wanted file name and each dictionary entry both pass through the same
			// UpperTrim(cmParseName(...)) chain, so they are compared in one normalized form.
			cMissingIndexFile = Classmate_Function.Functions.UpperTrim(Classmate_Function.Functions.cmParseName(cMissingIndexFile));

			oIni = new Classmate.cIniFile(cDataDict);


			aSection = oIni.GetSection(cTableName + ":INDEXES");
			nLen = XSharp.RT.Functions.ALen(aSection);
			cDelim = ",";

			for (nIndex = 1; nIndex <= nLen; nIndex += 1)
			{
				cSection = (string) aSection[checked((int) nIndex - 1), 1];
				cIndex = Classmate_Gui.Functions.Token(ref cSection, ref cDelim, 2);

				if (Classmate_Function.Functions.UpperTrim(Classmate_Function.Functions.cmParseName(cIndex)) == cMissingIndexFile)
				{
					// The raw token is returned, not the normalized name that was used for the
					// comparison.
					cIndexLocation = cIndex;
					return true;
				}
			}

			return false;

        }

        internal static bool DDGetRDDTableLocation(string cDataDict, string cTableName, ref string cTableLocation, ref string cRDD)
        {
			Classmate.cIniFile oIni;
			__Array aSection;
			uint nLen;
			uint nIndex;
			string cDelim = "";
			string cSection = "";
			string cName = "";
			string cTable = "";
			string cDriver = "";
			string cType = "";

			if (XSharp.RT.Functions.Empty(cDataDict))
			{
				return false;
			}

			cTableName = Classmate_Function.Functions.UpperTrim(cTableName);

			oIni = new Classmate.cIniFile(cDataDict);


			aSection = oIni.GetSection("TABLES");
			nLen = XSharp.RT.Functions.ALen(aSection);
			cDelim = ",";

			for (nIndex = 1; nIndex <= nLen; nIndex += 1)
			{
				cSection = (string) aSection[checked((int) nIndex - 1), 1];
				cName = Classmate_Function.Functions.UpperTrim(Classmate_Gui.Functions.Token(ref cSection, ref cDelim, 1));
				cTable = Classmate_Function.Functions.UpperTrim(Classmate_Gui.Functions.Token(ref cSection, ref cDelim, 3));
				cDriver = Classmate_Function.Functions.UpperTrim(Classmate_Gui.Functions.Token(ref cSection, ref cDelim, 4));
				// Only rows whose first column begins with RDD qualify, so a row with the same
				// table name under another prefix is skipped.
				cType = Classmate_Function.Functions.UpperTrim(XSharp.Core.Functions.Left((string) aSection[checked((int) nIndex - 1), 0], 3));
				if ((cType == "RDD") && (cName == cTableName))
				{
					cTableLocation = cTable;
					// An empty driver token leaves cRDD as the caller passed it, which keeps the
					// caller's default driver.
					if (!XSharp.RT.Functions.Empty(cDriver))
					{
						cRDD = cDriver;
					}
					return true;
				}
			}

			return false;

        }




        /// <summary>
        /// Expects the character at 1-based position nStop to be a period, then extends the token
        /// up to three times. Each time it compares the text from nStart to the new token end with
        /// every field's cAbsName. Example: in A.B+ with nStart 1 and nStop 2, if NextTokenPos
        /// returns 4, nLenField is 3 and A.B is compared. On a match, cName and + are appended and
        /// nStart becomes 5.
        /// </summary>
        internal static unsafe bool ExpBlk_Search4LocalField(XSharp.__Array aFlds, uint nFlds, byte* ptrWork, uint nLen, ref uint nStart, uint nStop, ref string cNew)
        {
			List<IntPtr> MemoryStrings = new List<IntPtr>();

			try
			{

				/* First, it could be a .FIELD. */
				if (XSharp.Core.Functions.Chr((uint)ptrWork[checked((int)(nStop - 1U))]) != ".")
				{
					return false;
				}

				for (uint nToken = 0x2U; nToken <= 0x4U; nToken += 0x1U)
				{
					/* Get to the next closing '.' */
					nStop = ReportPro3_Rdd.Functions.NextTokenPos(ptrWork, nStop + 1U, nLen, "$!&*()-+=[]{}<>,./@ ");

					uint nLenField = nStop - nStart;

					for (uint nCtr = 1U; nCtr <= nFlds; nCtr += 1U)
					{
						ReportPro3.rpRDDField oField = (ReportPro3.rpRDDField)XSharp.__Usual.ToObject(aFlds[(int)(nCtr - 1U)]);
						uint nAbsLen = XSharp.Core.Functions.SLen(oField.cAbsName);

						byte* cCompare = checked((ptrWork + nStart) - 1);

						// The length test runs first, so CompareString never reads past the field
						// name; Win32 CompareString returns 2 for equal, and flag 1 ignores case.
						if ((nLenField == nAbsLen) && (VOWin32APILibrary.Functions.CompareString(0U, 0x1U, new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(oField.cAbsName, MemoryStrings)), checked((int)nLenField), new XSharp.__Psz((IntPtr)cCompare), checked((int)nLenField)) == 2))
						{

							cNew += oField.cName + XSharp.Core.Functions.Chr((uint)ptrWork[checked((int)(nStop - 1U))]);

							nStart = nStop + 1U;

							return true;

						}
					}

					/* We expect to conclude with a 2nd period. */
					if (XSharp.Core.Functions.Chr((uint)ptrWork[checked((int)(nStop - 1U))]) != ".")
					{
						return false;
					}
				}

				/* Not a local field. */
				return false;

			}
			finally
			{
				// Frees the unmanaged copies made by String2Psz on every return path, including
				// the early returns.
				XSharp.Internal.CompilerServices.String2PszRelease(MemoryStrings);
			}
        }

    }
}
