/*
 * Keeps the shared function list and the list of extension libraries held in Functions.
 * InitExpFunctionArray replaces Functions.aFunctions with the built-in signatures. InitEFLs then
 * appends whatever each library named in the FunctionLibs INI section returns from its
 * rpFunctionList method, and records that library's name in Functions.aEFLDLLs. Because
 * InitExpFunctionArray replaces the whole array, calling it after InitEFLs discards the library
 * entries. The two Free methods only set the arrays held in Functions to null.
 */
namespace ReportPro3_Rdd
{
    internal static class FunctionLibraryManager
    {
        /// <summary>
        /// Only clears the reference held in Functions.aDSDLLs; nothing is unloaded here.
        /// </summary>
        internal static void FreeRPDataSourceDLLs()
        {
            Functions.aDSDLLs = null;
        }


        /// <summary>
        /// Returns this assembly's folder with a trailing separator; InitEFLs puts it in front of
        /// each library name.
        /// </summary>
        internal static string ModulePath()
        {
            System.Reflection.Assembly oAssembly;
            string cPath;
            string cDelim;


            oAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            cPath = System.IO.Path.GetDirectoryName(oAssembly.Location);
            cDelim = System.IO.Path.DirectorySeparatorChar.ToString();

            return cPath + cDelim;
        }


        /// <summary>
        /// Entries are processed in section order; a library listed twice is loaded twice and its
        /// functions are appended twice.
        /// </summary>
        internal static void InitEFLs(Classmate.cIniFile oIni, string cDir)
        {
            XSharp.__Array aSection;
            uint dwLen;
            uint dwCtr;
            string cDLL;
            System.Reflection.Assembly oAssembly;
            System.Reflection.MethodInfo methodInfo;
            XSharp.__Array aFunctions;


            aSection = oIni.GetSection("FunctionLibs");
            dwLen = XSharp.RT.Functions.ALen(aSection);
            for (dwCtr = 1; dwCtr <= dwLen; dwCtr += 1)
            {
                // Reset for every entry, so a missing file, a missing rpFunctionList or a failed
                // call leaves it empty, and that library is neither added nor recorded.
                aFunctions = new XSharp.__Array(new XSharp.__Usual[0]);
                cDLL = (string)aSection[checked((int)dwCtr - 1), 1];

                // The name from the section's second column is resolved against the module folder,
                // and checking for the file first means an absent library is simply skipped.
                if (System.IO.File.Exists(ModulePath() + cDLL))
                {
                    oAssembly = Functions.RPVulcanLoadLibrary(ModulePath() + cDLL);

                    methodInfo = Functions.GetMethodFromAssembly(oAssembly, "rpFunctionList");

                    if (methodInfo != null)
                    {
                        try
                        {
                            // A null target works only for a static method; the single argument
                            // passed is an empty __Usual array.
                            aFunctions = (XSharp.__Array)methodInfo.Invoke(null, new object[] { new XSharp.__Usual[0] });
                        }
                        catch (System.Exception)
                        {
                            aFunctions = new XSharp.__Array(new XSharp.__Usual[0]);
                        }
                    }
                }
                // aEFLDLLs is created when the first library contributes functions, so it stays
                // null when none do.
                if (XSharp.RT.Functions.ALen(aFunctions) != 0)
                {
                    Functions.AddArrayItems(aFunctions, Functions.aFunctions);
                    if ((object)Functions.aEFLDLLs == null)
                    {
                        Functions.aEFLDLLs = new XSharp.__Array(new XSharp.__Usual[0]);
                    }
                    // The recorded name is the bare section value, not the full path that was
                    // loaded.
                    XSharp.RT.Functions.AAdd(Functions.aEFLDLLs, cDLL);
                }
            }
        }


        internal static void FreeEFLs()
        {
            Functions.aEFLDLLs = null;
        }


        /// <summary>
        /// Each entry is a display signature, a function name with placeholder parameter names; any
        /// previous contents, including library functions, are replaced.
        /// </summary>
        internal static void InitExpFunctionArray()
        {
            Functions.aFunctions = new XSharp.__Array(new XSharp.__Usual[] {
                "Abs( nValue )",
                "AddMonth( dDate , nMonths )",
                "AddressBlk( cName , cAdd1 , cAdd2 , cCity , cState , cZip )",
                "Alltrim( cText )",
                "Asc( cText )",
                "At( cSearch , cTarget )",
                "AtLineNoCase( cSearch , cTarget )",
                "AtLineNum( cSearch , cTarget )",
                "AtNoCase( cSearch , cTarget )",
                "BeginningOfMonth( dDate )",
                "CDOW( dDate )",
                "Ceiling( nNumber )",
                "Chr( nASCIICode )",
                "CMonth( dDate )",
                "Cosine( nNumber )",
                "Cotangent( nNumber )",
                "CTOD( cDateText )",
                "Day( dDate )",
                "DefaultValue( xValue , xDefaultValue )",
                "DeleteTrailingWhiteSpace( cText )",
                "Descend( uValue )",
                "DOW( dDate )",
                "DTOC( dDate )",
                "DTOS( dDate )",
                "ElapsedTime( cStartTime , cEndTime )",
                "Empty( uValue )",
                "EndOfMonth( dDate )",
                "GroupMembers( nGroupNumber )",
                "HardCR( cText )",
                "HoursBetween( dStartDate , cStartTime , dEndDate , cEndTime )",
                "iif( lCondition , uIfTrueValue , uIfFalseValue )",
                "InExport()",
                "InPreview()",
                "InPrint()",
                "Integer( nValue )",
                "IsAlpha( cChar )",
                "IsBetween( nValue , nMin , nMax )",
                "IsDigit( cChar2Test )",
                "IsLower( cChar2Test )",
                "IsUpper( cChar2Test )",
                "Left( cText , nNumberofCharacters )",
                "Len( cText )",
                "Log( nValue )",
                "Lower( cText2Convert2Lower )",
                "LTrim( cText2Trim )",
                "Max( ndValue1 , ndValue2 )",
                "MakeDate( nYear , nMonth , nDay )",
                "MakeTime( nHours , nMinutes , nSeconds )",
                "MemoLine( cText , nLineLength , nLineNumber , nTabSize , lWrap )",
                "MemoTran( cText , cReplaceHardCR , cReplaceSoftCR )",
                "Min( ndValue1 , ndValue2 )",
                "MLCount( cText , nLineLength , nTabSize , lWrap )",
                "Modulus( nDividend , nDivisor )",
                "MinutesBetween( dStartDate , cStartTime , dEndDate , cEndTime )",
                "Month( dDate )",
                "Num2CDOW( nDayNumber )",
                "Num2CMonth( nMonthNumber )",
                "NumTrim( nNumber )",
                "OccursIn( cSearch , cTarget )",
                "Pad( cdnValue , nLength , cFillChar )",
                "Padc( cdnValue , nLength , cFillChar )",
                "Padl( cdnValue , nLength , cFillChar )",
                "Padr( cdnValue , nLength , cFillChar )",
                "Power( nBase , nExponent )",
                "PgCount()",
                "PgNo()",
                "Properize( cText )",
                "Rand( nSeedNumber )",
                "RAt( cSearch , cTarget )",
                "Replicate( cText , nNumberofCharacters )",
                "Right( cText , nNumberofCharacters )",
                "Round( nNumber , nDecimals )",
                "RpEOF()",
                "RpSectionEOF()",
                "RpSQLCol( nColumn )",
                "Sec2Days( nSeconds )",
                "Sine( nNumber )",
                "Space( nNumberofSpaces )",
                "SqRt( nNumber )",
                "SQLTimeStamp2Date( cTimeStamp )",
                "StoD( cDateString)",
                "Str( nNumber , nLength , nDecimals )",
                "StrTran( cTarget , cSearch , cReplace , nStartingPos , nCount )",
                "Stuff( cTarget , nStartingPos , nChars2Delete , cText2Insert )",
                "SubStr( cText , nStartingPos , nNumberofCharacters )",
                "Tangent( nNumber )",
                "Time()",
                "Today()",
                "Trim( cText2Trim )",
                "Upper( cText2Convert )",
                "Val( cText )",
                "ValType( uValue )",
                "Year( dDate )",
                "ValueIsNil( xValue )",
                "XForm( xValue, cPicture )" });
        }
    }
}
