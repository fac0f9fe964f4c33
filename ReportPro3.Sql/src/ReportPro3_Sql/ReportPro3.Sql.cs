/*
 * Supports an SQL-backed report data source. It builds SELECT, FROM and WHERE text from table
 * objects and clause strings, decodes column values read from work-area fields, and splits
 * relation strings. It also keeps a shared, reference-counted list of open SQL connections. The
 * clause helpers hand off to SqlClauseBuilder and then cut a fixed number of characters from the
 * end of the builder's text. Connections are registered by rpAddSQLConnection or SetConnection,
 * shared through rpFindSQLConnection, which raises a count, and released by rpCloseSQLConnection,
 * which lowers it and closes the connection once it drops below one.
 */
using System;
using System.Collections.Generic;
using XSharp;
using XSharp.Internal;
/// <summary>
/// Runtime symbols for menu command and button names, each built once in the static initializer.
/// </summary>
internal static class ToolbarSymbols
{
	internal static readonly XSharp.__Symbol _menu_addtable = new XSharp.__Symbol("MENU_ADDTABLE");
	internal static readonly XSharp.__Symbol _menu_addsqltable = new XSharp.__Symbol("MENU_ADDSQLTABLE");
	internal static readonly XSharp.__Symbol _menu_setrelationship = new XSharp.__Symbol("MENU_SETRELATIONSHIP");
	internal static readonly XSharp.__Symbol _menu_changedatasource = new XSharp.__Symbol("MENU_CHANGEDATASOURCE");
	internal static readonly XSharp.__Symbol _menu_setlogin = new XSharp.__Symbol("MENU_SETLOGIN");
	internal static readonly XSharp.__Symbol _menu_setsql = new XSharp.__Symbol("MENU_SETSQL");
	internal static readonly XSharp.__Symbol _menu_delete = new XSharp.__Symbol("MENU_DELETE");
	internal static readonly XSharp.__Symbol _menu_deletesqltable = new XSharp.__Symbol("MENU_DELETESQLTABLE");
	internal static readonly XSharp.__Symbol _addbtn = new XSharp.__Symbol("ADDBTN");
	internal static readonly XSharp.__Symbol _deletebtn = new XSharp.__Symbol("DELETEBTN");
	internal static readonly XSharp.__Symbol _selectbtn = new XSharp.__Symbol("SELECTBTN");
	internal static readonly XSharp.__Symbol _filterbtn = new XSharp.__Symbol("FILTERBTN");
	internal static readonly XSharp.__Symbol _groupbtn = new XSharp.__Symbol("GROUPBTN");
	internal static readonly XSharp.__Symbol _havingbtn = new XSharp.__Symbol("HAVINGBTN");
	internal static readonly XSharp.__Symbol _sortbtn = new XSharp.__Symbol("SORTBTN");
	internal static readonly XSharp.__Symbol _unionbtn = new XSharp.__Symbol("UNIONBTN");
	internal static readonly XSharp.__Symbol _distinctbtn = new XSharp.__Symbol("DISTINCTBTN");
	internal static readonly XSharp.__Symbol _nullasdefault = new XSharp.__Symbol("NULLASDEFAULT");
	internal static readonly XSharp.__Symbol _cancelbtn = new XSharp.__Symbol("CANCELBTN");
	internal static readonly XSharp.__Symbol _okbtn = new XSharp.__Symbol("OKBTN");
	internal static readonly XSharp.__Symbol _innerbtn = new XSharp.__Symbol("INNERBTN");
	internal static readonly XSharp.__Symbol _outerbtn = new XSharp.__Symbol("OUTERBTN");
	internal static readonly XSharp.__Symbol _louterbtn = new XSharp.__Symbol("LOUTERBTN");
	internal static readonly XSharp.__Symbol _routerbtn = new XSharp.__Symbol("ROUTERBTN");
	internal static readonly XSharp.__Symbol _ltbtn = new XSharp.__Symbol("LTBTN");
	internal static readonly XSharp.__Symbol _ltebtn = new XSharp.__Symbol("LTEBTN");
	internal static readonly XSharp.__Symbol _ebtn = new XSharp.__Symbol("EBTN");
	internal static readonly XSharp.__Symbol _nebtn = new XSharp.__Symbol("NEBTN");
	internal static readonly XSharp.__Symbol _gtebtn = new XSharp.__Symbol("GTEBTN");
	internal static readonly XSharp.__Symbol _gtbtn = new XSharp.__Symbol("GTBTN");
	internal static readonly XSharp.__Symbol _testbtn = new XSharp.__Symbol("TESTBTN");
}

internal static class Module1
{
	/// <summary>
	/// Runs the module's start-up procedures; InitProcedures has an empty body, so this call does
	/// nothing.
	/// </summary>
	public static void RunInitProcs() => ReportPro3_Sql.Functions.InitProcedures();
}

namespace ReportPro3_Sql
{
	public static class Functions
	{
		public const System.Int32 SQL_TYPE_UNKNOWN = -9999;
		public const System.Int32 MAX_ROWS = 1073741823;
		/// <summary>
		/// Join kinds are kept as one-character string codes, not numbers.
		/// </summary>
		public const System.String JOIN_INNER = "1";
		public const System.String JOIN_LEFT_OUTER = "4";
		public const System.String JOIN_OUTER = "2";
		public const System.String JOIN_RIGHT_OUTER = "3";
		public const System.Int32 MAX_STRING_SIZE = 32767;
		public const System.String ODBC_KEY = "ODBC_KEY_PLACEHOLDER";
		public const System.Int32 SQL_NO_DATA = 100;
		public const System.Int32 SQL_QL_END = 2;
		public const System.Int32 SQL_QUALIFIER_LOCATION = 114;
		public const System.Int32 TYPE_EXTENDED = 1;
		public const System.Int32 TYPE_FULLBUFFER = 2;
		public const System.Int32 TYPE_NORMAL = 0;
		public static System.Boolean lMacro4IndexKey;
		public static System.Boolean rpDataSourceDLLInit() {
			return true;
		}
		public static System.Int32 rpDataSourceDLLVersion() {
			return 306;
		}
		/// <summary>
		/// Treats 0 and 1, the ODBC success and success-with-info return codes, as success; every
		/// other code, including SQL_NO_DATA (100), counts as failure.
		/// </summary>
		public static System.Boolean SQLSuccess(System.Int16 nCode) {
			return ((System.Int32)nCode)==0 || ((System.Int32)nCode)==1;
		}
		/// <summary>
		/// Counts the comma-separated entries in a column list, ignoring commas inside parentheses.
		/// "A, SUM(B,C), D" has two top-level commas, so the result is 3. Empty input gives 0, and
		/// nonempty input without a top-level comma gives 1.
		/// </summary>
		public static System.UInt32 CalcUserColumns(System.String cCols) {
			System.UInt32 nDepth;
			System.UInt32 nCount;
			System.UInt32 nLen;
			System.String cChar="";
			nDepth=0;
			nCount=0;
			nLen=XSharp.Core.Functions.SLen(cCols);
			if (nLen!=0)
			{
				nCount=1;
				System.UInt32 nPos;
				// Positions are 1-based, as SubStr expects.
				for (nPos=1; nPos<=nLen; nPos++)
				{
					cChar=XSharp.RT.Functions.SubStr(cCols,nPos,1);
					if (cChar=="(")
					{
						nDepth++;
					}
					else
					{
						if (cChar==")")
						{
							nDepth--;
						}
						else
						{
							if (cChar==",")
							{
								if (nDepth==0)
								{
									nCount++;
								}
							}
						}
					}
				}
			}
			return nCount;
		}
		/// <summary>
		/// Builds FROM text from the primary table. It tries the first builder form, then the
		/// second with its flag set to true, and gives "" if both fail. A null table also gives "".
		/// </summary>
		public static System.String CreateFromClause(ReportPro3.rpSQLTable oPrimary, System.String cDelimiter) {
			System.String cRetVal="";
			if((object)oPrimary == null) {
				return "";
			}
			cRetVal="";
			if (!SqlClauseBuilder.CreateSQL1FromClause(oPrimary , cDelimiter , ref cRetVal))
			{
				// Reset so that any text the failed first attempt wrote through the ref argument
				// is discarded before the second attempt.
				cRetVal="";
				if (!SqlClauseBuilder.CreateSQL2FromClause(oPrimary , cDelimiter , ref cRetVal , true))
				{
					cRetVal="";
				}
			}
			System.UInt32 nLen;
			// Drops the final two characters and then trims; text of two characters or fewer is
			// kept whole. For example, "T1, T2, " (8 characters) becomes "T1, T2".
			if ((nLen=XSharp.Core.Functions.SLen(cRetVal))>2u)
			{
				cRetVal=XSharp.Core.Functions.Left(cRetVal,nLen-2u);
			}
			return XSharp.Core.Functions.AllTrim(cRetVal);
		}
		/// <summary>
		/// Assembles a SELECT in a fixed clause order: columns, FROM, WHERE, GROUP BY, HAVING,
		/// UNION, ORDER BY. With lSample set, it leaves out DISTINCT, the field column list, the
		/// filter, grouping, union and ordering, but still uses user columns and cWhere. lPretty
		/// puts CRLF before each clause after the column list.
		/// </summary>
		public static System.String CreateSQLSelectStatement(System.Boolean lSample, System.Boolean lPretty, System.Boolean lDistinct, System.String cUserCol, XSharp.__Array aFlds, System.String cFrom, System.String cWhere, System.String cFilter, System.String cGroupby, System.String cHaving, System.String cUnion, System.String cOrderBy, System.String cColDelim, XSharp.__Array aParamsIn, XSharp.__Array aParamsOut) {
			System.String cRetVal="";
			System.String cTemp="";
			cRetVal="SELECT ";
			if (!lSample && lDistinct)
			{
				cRetVal+="DISTINCT ";
			}
			// Built even in sample mode, because user columns are joined with it in both modes.
			cTemp=SqlClauseBuilder.CreateColClause(aFlds,cColDelim);
			// With no user columns, sample mode or an empty field list gives "SELECT * ".
			// Otherwise the user text comes first, followed by ", " and the field list when that
			// list is nonempty.
			if (XSharp.RT.Functions.Empty(cUserCol))
			{
				if (!lSample && !XSharp.RT.Functions.Empty(cTemp))
				{
					cRetVal=cRetVal+cTemp+" ";
				}
				else
				{
					cRetVal+="* ";
				}
			}
			else
			{
				cRetVal=cRetVal+XSharp.Core.Functions.AllTrim(cUserCol)+(XSharp.RT.Functions.Empty(cTemp)?"":", "+cTemp)+" ";
			}
			cRetVal=cRetVal+(lPretty?"\r\n":"")+"FROM "+cFrom+" ";
			// The filter goes through InsertSQLParameters with both parameter arrays. When cWhere
			// is present the filter is ANDed on; otherwise the filter becomes the WHERE. Example:
			// cWhere "A=1", filter "B=2" and lPretty false give "WHERE (A=1) AND (B=2) ".
			if (!XSharp.RT.Functions.Empty(cWhere))
			{
				cRetVal=cRetVal+(lPretty?"\r\n":"")+"WHERE ("+cWhere+") ";
				if (!lSample && !XSharp.RT.Functions.Empty(cFilter))
				{
					cRetVal=cRetVal+(lPretty?"\r\n":"")+"AND ("+SqlClauseBuilder.InsertSQLParameters(cFilter,aParamsIn,aParamsOut)+") ";
				}
			}
			else
			{
				if (!lSample && !XSharp.RT.Functions.Empty(cFilter))
				{
					cRetVal=cRetVal+(lPretty?"\r\n":"")+"WHERE ("+SqlClauseBuilder.InsertSQLParameters(cFilter,aParamsIn,aParamsOut)+") ";
				}
			}
			if (!lSample && !XSharp.RT.Functions.Empty(cGroupby))
			{
				cRetVal=cRetVal+(lPretty?"\r\n":"")+"GROUP BY "+XSharp.Core.Functions.AllTrim(cGroupby)+" ";
				// HAVING is written only inside a GROUP BY; a HAVING with no grouping is dropped.
				if (!XSharp.RT.Functions.Empty(cHaving))
				{
					cRetVal=cRetVal+(lPretty?"\r\n":"")+"HAVING "+XSharp.Core.Functions.AllTrim(cHaving)+" ";
				}
			}
			if (!lSample && !XSharp.RT.Functions.Empty(cUnion))
			{
				cRetVal=cRetVal+(lPretty?"\r\n":"")+"UNION "+XSharp.Core.Functions.AllTrim(cUnion)+" ";
			}
			if (!lSample && !XSharp.RT.Functions.Empty(cOrderBy))
			{
				// ORDER BY is the last clause and gets no trailing space; every earlier clause
				// ends with one.
				cRetVal=cRetVal+(lPretty?"\r\n":"")+"ORDER BY "+cOrderBy;
			}
			return cRetVal;
		}
		/// <summary>
		/// Builds the join conditions between tables for a WHERE from the primary table. A failed
		/// build or a null table gives "".
		/// </summary>
		public static System.String CreateTableWhereClause(ReportPro3.rpSQLTable oPrimary, System.String cDelimiter) {
			System.String cRetVal="";
			if((object)oPrimary == null) {
				return "";
			}
			cRetVal="";
			if (!SqlClauseBuilder.CreateSQL1TableWhereClause(oPrimary , cDelimiter , ref cRetVal))
			{
				cRetVal="";
			}
			// Cuts the last five characters when the text is longer than four characters, then
			// trims. Text of exactly five characters becomes empty.
			if (XSharp.Core.Functions.SLen(cRetVal)>4u)
			{
				cRetVal=XSharp.Core.Functions.Left(cRetVal,XSharp.Core.Functions.SLen(cRetVal)-5u);
			}
			return XSharp.Core.Functions.AllTrim(cRetVal);
		}
		/// <summary>
		/// Formats a date as YYYY-MM-DD by switching the runtime's global date format, converting,
		/// and switching back. The restore keeps the shared format unchanged for other DToC
		/// callers.
		/// </summary>
		public static System.String DToCSQL(XSharp.__Date dDate) {
			System.String cRetVal="";
			System.String cOldFormat="";
			cOldFormat=XSharp.Core.Functions.GetDateFormat();
			XSharp.Core.Functions.SetDateFormat(@"YYYY-MM-DD");
			cRetVal=XSharp.RT.Functions.DToC(dDate);
			XSharp.Core.Functions.SetDateFormat(cOldFormat);
			return cRetVal;
		}
		/// <summary>
		/// Reads the pending ODBC error for the given environment, connection and statement handles
		/// into an RpError with subsystem "SQL". The native code goes to Gencode, the state text to
		/// SubCodeText and the message to Description. The error is returned, not thrown.
		/// </summary>
		public static unsafe XSharp.Error GetSQLError(void* hEnv, void* hDbc, void* hStmt) {
			Error oRet=new ReportPro3.RpError();
			oRet.SubSystem=@"SQL";
			void* pStr1;
			void* pStr2;
			// Two unmanaged buffers: 6 bytes for the state text and 513 for the message, while the
			// call is given 511 as the message limit. Both buffers are freed before returning.
			pStr1=(void*)(IntPtr)XSharp.RT.Functions.MemAlloc((UInt32)6);
			pStr2=(void*)(IntPtr)XSharp.RT.Functions.MemAlloc((UInt32)513);
			Int16 wErrorCode;
			Int16 iLen;
			VOWin32APILibrary.Functions.SQLError(hEnv,hDbc,hStmt,new XSharp.__Psz((IntPtr)pStr1),&wErrorCode,new XSharp.__Psz((IntPtr)pStr2),511,&iLen);
			oRet.Gencode=(UInt32)wErrorCode;
			oRet.SubCodeText=XSharp.RT.Functions.Psz2String(new XSharp.__Psz((IntPtr)pStr1));
			oRet.Description=XSharp.RT.Functions.Psz2String(new XSharp.__Psz((IntPtr)pStr2));
			XSharp.RT.Functions.MemFree((IntPtr)pStr1);
			XSharp.RT.Functions.MemFree((IntPtr)pStr2);
			return oRet;
		}
		/// <summary>
		/// Sets lUsed on every element; each element must be an rpSQLField, or the cast throws.
		/// </summary>
		public static void SetSQLFieldUsedFlag(XSharp.__Array aFlds, System.Boolean lUsed) {
			System.UInt32 nLen;
			nLen=XSharp.RT.Functions.ALen(aFlds);
			System.UInt32 nArea;
			for (nArea=1; nArea<=nLen; nArea++)
			{
				((ReportPro3.rpSQLField)XSharp.__Usual.ToObject(aFlds[(System.Int32)nArea-1])).lUsed=lUsed;
			}
			return ;
		}
		/// <summary>
		/// SQLBit(nArea, nFld, nFldLen)
		/// </summary>
		[ClipperCallingConvention(new string[] { "nArea", "nFld", "nFldLen" })]
		public static XSharp.__Usual SQLBIT(params XSharp.__Usual[] aArgs) {
			// Each SQLxx reader evaluates FieldGet in work area nArea for field nFld+1 and decodes
			// it with Bin2L. When that decodes to -1, the reader returns a fallback instead of
			// reading field nFld.
			XSharp.__Usual nArea=aArgs!=null && aArgs.Length>=1 ? aArgs[0] : XSharp.__Usual._NIL;
			XSharp.__Usual nFld=aArgs!=null && aArgs.Length>=2 ? aArgs[1] : XSharp.__Usual._NIL;
			String cName="";
			// A -1 indicator gives false. Otherwise the result is true unless the value's first
			// character is "0", so "1" or any other leading character reads as true.
			if (XSharp.Core.Functions.Bin2L((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld+1))) == -1)
			{
				return false;
			}
			cName=(System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld));
			return XSharp.Core.Functions.SubStr3(cName,1,1) != "0";
		}
		/// <summary>
		/// SQLC(nArea, nFld, nFldLen)
		/// </summary>
		[ClipperCallingConvention(new string[] { "nArea", "nFld", "nFldLen" })]
		public static XSharp.__Usual SQLC(params XSharp.__Usual[] aArgs) {
			XSharp.__Usual nArea=aArgs!=null && aArgs.Length>=1 ? aArgs[0] : XSharp.__Usual._NIL;
			XSharp.__Usual nFld=aArgs!=null && aArgs.Length>=2 ? aArgs[1] : XSharp.__Usual._NIL;
			XSharp.__Usual nFldLen=aArgs!=null && aArgs.Length>=3 ? aArgs[2] : XSharp.__Usual._NIL;
			// The indicator holds a length: the value is cut to that length and padded with spaces
			// to nFldLen. For example, indicator 3, value "abcdef" and nFldLen 5 give "abc  ". A
			// -1 indicator gives nFldLen spaces.
			System.Int32 nSize=XSharp.Core.Functions.Bin2L((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld+1)));
			if (nSize==-1)
			{
				return XSharp.Core.Functions.Space((System.UInt32)nFldLen);
			}
			return XSharp.RT.Functions.PadR(XSharp.Core.Functions.Left((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld)),(System.UInt32)nSize),(System.Int32)nFldLen," ");
		}
		/// <summary>
		/// SQLD(nArea, nFld, nFldLen)
		/// </summary>
		[ClipperCallingConvention(new string[] { "nArea", "nFld", "nFldLen" })]
		public static XSharp.__Usual SQLD(params XSharp.__Usual[] aArgs) {
			XSharp.__Usual nArea=aArgs!=null && aArgs.Length>=1 ? aArgs[0] : XSharp.__Usual._NIL;
			XSharp.__Usual nFld=aArgs!=null && aArgs.Length>=2 ? aArgs[1] : XSharp.__Usual._NIL;
			String cDate="";
			if (XSharp.Core.Functions.Bin2L((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld+1)))==-1)
			{
				return XSharp.__Date.NullDate();
			}
			// Only the first 11 characters go to CToDAnsi; a -1 indicator gives a null date.
			cDate=XSharp.Core.Functions.Left((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld)),11);
			return XSharp.RT.Functions.CToDAnsi(cDate);
		}
		/// <summary>
		/// SQLLi(nArea, nFld, nFldLen)
		/// </summary>
		[ClipperCallingConvention(new string[] { "nArea", "nFld", "nFldLen" })]
		public static unsafe XSharp.__Usual SQLLI(params XSharp.__Usual[] aArgs) {
			XSharp.__Usual nArea=aArgs!=null && aArgs.Length>=1 ? aArgs[0] : XSharp.__Usual._NIL;
			XSharp.__Usual nFld=aArgs!=null && aArgs.Length>=2 ? aArgs[1] : XSharp.__Usual._NIL;
			List<IntPtr> psz=new List<IntPtr>();
			try {
				Int32 nTemp;
				String cName="";
				if (XSharp.Core.Functions.Bin2L((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld+1))) == -1)
				{
					return 0;
				}
				cName=(System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld));
				// Copies the first four bytes of the value's ANSI buffer into an Int32, reading
				// the stored bytes as a binary integer rather than parsing text. The buffer from
				// String2Psz is released in finally on every exit path. A missing value returns 0.
				XSharp.RT.Functions.MemCopy((IntPtr)(&nTemp),XSharp.Internal.CompilerServices.String2Psz(cName, psz),(UInt32)4);
				
				return nTemp;
			}
			finally {
				XSharp.Internal.CompilerServices.String2PszRelease(psz);
			}
		}
		/// <summary>
		/// SQLR4(nArea, nFld, nFldLen)
		/// </summary>
		[ClipperCallingConvention(new string[] { "nArea", "nFld", "nFldLen" })]
		public static unsafe XSharp.__Usual SQLR4(params XSharp.__Usual[] aArgs) {
			XSharp.__Usual nArea=aArgs!=null && aArgs.Length>=1 ? aArgs[0] : XSharp.__Usual._NIL;
			XSharp.__Usual nFld=aArgs!=null && aArgs.Length>=2 ? aArgs[1] : XSharp.__Usual._NIL;
			List<IntPtr> psz=new List<IntPtr>();
			try {
				Single nTemp;
				System.String cTemp;
				if (XSharp.Core.Functions.Bin2L((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld+1))) == -1)
				{
					return 0;
				}
				cTemp=(System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld));
				// Same byte copy as SQLLI, but the four bytes go into a Single.
				XSharp.RT.Functions.MemCopy((IntPtr)(&nTemp),XSharp.Internal.CompilerServices.String2Psz(cTemp, psz),(UInt32)4);
				
				return nTemp;
			}
			finally {
				XSharp.Internal.CompilerServices.String2PszRelease(psz);
			}
		}
		/// <summary>
		/// SQLR8(nArea, nFld, nFldLen)
		/// </summary>
		[ClipperCallingConvention(new string[] { "nArea", "nFld", "nFldLen" })]
		public static unsafe XSharp.__Usual SQLR8(params XSharp.__Usual[] aArgs) {
			XSharp.__Usual nArea=aArgs!=null && aArgs.Length>=1 ? aArgs[0] : XSharp.__Usual._NIL;
			XSharp.__Usual nFld=aArgs!=null && aArgs.Length>=2 ? aArgs[1] : XSharp.__Usual._NIL;
			List<IntPtr> psz=new List<IntPtr>();
			try {
				Double nTemp;
				System.String cTemp;
				if (XSharp.Core.Functions.Bin2L((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld+1))) == -1)
				{
					return 0;
				}
				cTemp=(System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld));
				// Eight bytes are copied and read as a Double.
				XSharp.RT.Functions.MemCopy((IntPtr)(&nTemp),XSharp.Internal.CompilerServices.String2Psz(cTemp, psz),(UInt32)8);
				
				return nTemp;
			}
			finally {
				XSharp.Internal.CompilerServices.String2PszRelease(psz);
			}
		}
		/// <summary>
		/// SQLSI(nArea, nFld, nFldLen)
		/// </summary>
		[ClipperCallingConvention(new string[] { "nArea", "nFld", "nFldLen" })]
		public static unsafe XSharp.__Usual SQLSI(params XSharp.__Usual[] aArgs) {
			XSharp.__Usual nArea=aArgs!=null && aArgs.Length>=1 ? aArgs[0] : XSharp.__Usual._NIL;
			XSharp.__Usual nFld=aArgs!=null && aArgs.Length>=2 ? aArgs[1] : XSharp.__Usual._NIL;
			List<IntPtr> psz=new List<IntPtr>();
			try {
				Int16 nTemp;
				System.String cTemp;
				if (XSharp.Core.Functions.Bin2L((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld+1))) == -1)
				{
					return 0;
				}
				cTemp=(System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld));
				// Two bytes are copied and read as an Int16.
				XSharp.RT.Functions.MemCopy((IntPtr)(&nTemp),XSharp.Internal.CompilerServices.String2Psz(cTemp, psz),(UInt32)2);
				
				return nTemp;
			}
			finally {
				XSharp.Internal.CompilerServices.String2PszRelease(psz);
			}
		}
		/// <summary>
		/// SQLTS(nArea, nFld, nFldLen)
		/// </summary>
		[ClipperCallingConvention(new string[] { "nArea", "nFld", "nFldLen" })]
		public static XSharp.__Usual SQLTS(params XSharp.__Usual[] aArgs) {
			XSharp.__Usual nArea=aArgs!=null && aArgs.Length>=1 ? aArgs[0] : XSharp.__Usual._NIL;
			XSharp.__Usual nFld=aArgs!=null && aArgs.Length>=2 ? aArgs[1] : XSharp.__Usual._NIL;
			String cTemp="";
			if (XSharp.Core.Functions.Bin2L((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld+1))) == -1)
			{
				return 0;
			}
			// Converts the first ten characters with CToDAnsi. A missing value returns the number
			// 0, not a null date as in SQLD.
			cTemp=XSharp.Core.Functions.Left((System.String)XSharp.RT.Functions.__AreaEval<XSharp.__Usual>(nArea,()=>XSharp.RT.Functions.FieldGet(nFld)),10);
			return XSharp.RT.Functions.CToDAnsi(cTemp);
		}
		/// <summary>
		/// ThrowError(cSubSystem, nGenCode, nSubCode, nOsCode, cOperation, cDescription)
		/// </summary>
		public static void ThrowError(System.String cSubSystem, System.UInt32 nGenCode, System.UInt32 nSubCode, System.UInt32 nOsCode, System.String cOperation, System.String cDescription) {
			// Fills an RpError from the arguments and throws it, so the method never returns
			// normally.
			Error oErr=new ReportPro3.RpError();
			oErr.SubSystem=cSubSystem;
			oErr.Gencode=nGenCode;
			oErr.SubCode=nSubCode;
			oErr.OSCode=nOsCode;
			oErr.Operation=cOperation;
			oErr.Description=cDescription;
			throw oErr;
		}
		/// <summary>
		/// Relation strings have a part before ";" and a part after it. This splits the part before
		/// ";" on commas, or the whole string when there is no ";". Example: "A=B,C=D;x,y" gives
		/// {"A=B","C=D"}.
		/// </summary>
		public static XSharp.__Array SQLTableRelation2SQLArray(System.String sRel) {
			System.String sTemp="";
			System.UInt32 nPos;
			XSharp.__Array aRel=new XSharp.__Array();
			// Works on a clone, since TokenInit and TokenNext take the string by reference.
			sTemp=XSharp.Core.Functions.SClone(sRel);
			if ((nPos = XSharp.Core.Functions.At2(";",sTemp)) != 0)
			{
				sTemp=XSharp.Core.Functions.Left(sTemp,nPos-1);
			}
			ReportPro3_Rdd.Functions.TokenInit(ref sTemp,",",false);
			while (!ReportPro3_Rdd.Functions.TokenEnd())
			{
				XSharp.RT.Functions.AAdd(aRel,ReportPro3_Rdd.Functions.TokenNext(ref sTemp));
			}
			return aRel;
		}
		/// <summary>
		/// Returns the text before the first ";", or the whole string when none is present.
		/// </summary>
		public static System.String SQLTableRelation2SQLString(System.String cRel) {
			System.UInt32 nPos;
			if ((nPos = XSharp.Core.Functions.At2(";",cRel)) != 0)
			{
				cRel=XSharp.Core.Functions.Left(cRel,nPos-1);
			}
			return cRel;
		}
		/// <summary>
		/// Splits the text after the first ";" on commas, so "A=B;x,y" gives {"x","y"}. Without ";"
		/// the whole string is split.
		/// </summary>
		public static XSharp.__Array SQLTableRelation2UserArray(System.String cRel) {
			System.UInt32 nPos;
			XSharp.__Array aRel=new XSharp.__Array();
			if ((nPos = XSharp.Core.Functions.At2(";",cRel)) != 0)
			{
				cRel=XSharp.Core.Functions.Right(cRel,XSharp.Core.Functions.SLen(cRel)-nPos);
			}
			ReportPro3_Rdd.Functions.TokenInit(ref cRel,",",false);
			while (!ReportPro3_Rdd.Functions.TokenEnd())
			{
				XSharp.RT.Functions.AAdd(aRel,ReportPro3_Rdd.Functions.TokenNext(ref cRel));
			}
			return aRel;
		}
		/// <summary>
		/// Returns the trimmed text after ";" with one trailing comma removed, so " A=B;x,y, "
		/// gives "x,y". Empty input, or nothing after ";", returns "". Without ";" the whole
		/// trimmed string is used.
		/// </summary>
		public static System.String SQLTableRelation2UserString(System.String cRel) {
			System.UInt32 nLen;
			System.UInt32 nPos;
			cRel=XSharp.Core.Functions.AllTrim(cRel);
			if ((nLen = XSharp.Core.Functions.SLen(cRel)) == 0)
			{
				return "";
			}
			if ((nPos = XSharp.Core.Functions.At2(";",cRel)) != 0)
			{
				cRel=XSharp.Core.Functions.AllTrim(XSharp.Core.Functions.Right(cRel,nLen-nPos));
				if ((nLen = XSharp.Core.Functions.SLen(cRel)) == 0)
				{
					return "";
				}
			}
			if (XSharp.Core.Functions.Right(cRel,1)==@",")
			{
				// nLen was refreshed after the cut above, so it matches the current string here.
				cRel=XSharp.Core.Functions.Left(cRel,nLen-1);
			}
			return cRel;
		}
		public static void rpAddSQLConnection(ReportPro3.rpSQLConnection oConnection) {
			// Registry entries are two-element arrays {connection, reference count}, and a new
			// entry starts at a count of 1. Adding the same connection twice creates two entries.
			XSharp.RT.Functions.AAdd(SqlConnectionRegistry.aSQLConnections,new XSharp.__Array(new XSharp.__Usual[] {(XSharp.__Usual)oConnection,(XSharp.__Usual)1}));
		}
		/// <summary>
		/// Lowers the count of the entry holding this exact connection object and returns the new
		/// count. Returns 0 when the connection is not registered.
		/// </summary>
		public static System.Int32 rpCloseSQLConnection(ReportPro3.rpSQLConnection oConn, [XSharp.Internal.DefaultParameterValue((object)false, 0)] System.Boolean lForce) {
			System.UInt32 nLen;
			System.UInt32 nPos;
			nLen=XSharp.RT.Functions.ALen(SqlConnectionRegistry.aSQLConnections);
			System.Int32 nRetVal;
			for (nPos=1; nPos<=nLen; nPos++)
			{
				if ((XSharp.__Usual)oConn==SqlConnectionRegistry.aSQLConnections[(System.Int32)nPos-1,0])
				{
					SqlConnectionRegistry.aSQLConnections[(System.Int32)nPos-1, 1] -= 1;
					// At a count below 1, or when lForce is set, the entry is removed (ADel, then
					// the array shrinks by one) and the connection is closed. With lForce the
					// returned count can still be above zero even though the connection is now
					// closed.
					if ((nRetVal=(Int32)SqlConnectionRegistry.aSQLConnections[(System.Int32)nPos-1,1])<1 || lForce)
					{
						XSharp.RT.Functions.ADel(SqlConnectionRegistry.aSQLConnections, nPos);
						XSharp.RT.Functions.ASize(SqlConnectionRegistry.aSQLConnections, nLen-1);
						oConn.Close();
					}
					return nRetVal;
				}
			}
			return 0;
		}
		public static System.Object rpFindSQLConnection(System.String cDataSource) {
			// Matches on data source name, with both sides upper-cased and trimmed. A hit raises
			// that entry's count by one, so each successful lookup must be balanced by
			// rpCloseSQLConnection. No match returns null.
			cDataSource=Classmate_Function.Functions.UpperTrim(cDataSource);
			System.UInt32 nLen;
			System.UInt32 nPos;
			nLen=XSharp.RT.Functions.ALen(SqlConnectionRegistry.aSQLConnections);
			for (nPos=1; nPos<=nLen; nPos++)
			{
				ReportPro3.rpSQLConnection oConn=(ReportPro3.rpSQLConnection)XSharp.__Usual.ToObject(SqlConnectionRegistry.aSQLConnections[(System.Int32)nPos-1,0]);
				if (Classmate_Function.Functions.UpperTrim(oConn.DataSource)==cDataSource)
				{
					SqlConnectionRegistry.aSQLConnections[(System.Int32)nPos - 1, 1] += 1;
					return oConn;
				}
			}
			return null;
		}
		/// <summary>
		/// Registers or drops a connection for a handle pair supplied from outside. A zero first
		/// handle force-closes any connection registered under cName. Otherwise, nothing is added
		/// when the registered connection already holds both handles. In every other case a new
		/// connection wrapping the handles is registered, even if one with the same name exists.
		/// The method returns true on every path.
		/// </summary>
		public static unsafe System.Boolean SetConnection(System.UInt32 nType, System.String cName, void* hHandle1, void* hHandle2) {
			ReportPro3.rpSQLConnection oSource;
			// The lookup raises a found entry's count, and on the matching-handles path that
			// raised count stays in place.
			oSource=(ReportPro3.rpSQLConnection)rpFindSQLConnection(cName);
			if ((IntPtr)hHandle1==IntPtr.Zero)
			{
				if (oSource!=null)
				{
					System.GC.Collect();
					Functions.rpCloseSQLConnection(oSource, true);
				}
			}
			else
			{
				if (oSource!=null && (IntPtr)oSource.HEnvironment==(IntPtr)hHandle1 && (IntPtr)oSource.HConnection==(IntPtr)hHandle2)
				{
					oSource=null;
				}
				else
				{
					Functions.rpAddSQLConnection(new ReportPro3.rpSQLConnection((XSharp.__Usual)cName, (XSharp.__Usual)(IntPtr)hHandle1, (XSharp.__Usual)(IntPtr)hHandle2));
				}
			}
			return true;
		}
		/// <summary>
		/// Both procedure hooks have empty bodies; RunInitProcs calls InitProcedures.
		/// </summary>
		public static void InitProcedures() {
		}
		public static void ExitProcedures() {
		}
	}
}
