// Stand-in for the X# RDD (XSharp.RT.Functions' work-area functions and the DBFCDX/DBFNTX/DBFMDX
// drivers): real dBASE files (.DBF) with their memo files (.FPT for DBFCDX, .DBT otherwise),
// work areas with aliases, the selected-area stack, orders, seek, filters and relations.
//
// Index files: the real NTX/CDX/MDX formats are not to be had. An index file of this stand-in
// (extension .NTX, .CDX or .MDX by driver) is a text file holding its orders' definitions, one a
// line: "ORDER<TAB>tag<TAB>key expression<TAB>for condition<TAB>unique (T/F)<TAB>descending (T/F)".
// When the file is opened, each order is built in memory by evaluating its key (with the macro
// compiler) for every record; the orders follow appends and field changes of the work area.
// Written from the callers; not the X# runtime itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace XSharp.RDD
{
    /// <summary>Conditions of an order being created (VoDbOrdCreate's last argument).</summary>
    public class DbOrderCondInfo
    {
        public string ForExpression;
        public ICodeblock ForBlock;
        public bool Descending;
    }
}

namespace XSharp
{
    /// <summary>Calls run inside a work area given by number (the report library's cross-tab areas).</summary>
    public static class AreaExtensions
    {
        public static __Usual _AreaEval(this uint nArea, Func<__Usual> f) => RT.Functions.__AreaEval<__Usual>(nArea, f);
        public static void _AreaClosure(this uint nArea, Action a) => RT.Functions.__AreaEval<bool>(nArea, () => { a(); return true; });
    }
}

namespace XSharp.RT
{
    public static partial class Functions
    {
        // ---------- opening, closing, creating ----------
        public static bool VoDbUseArea(bool lNewArea, string cDriver, string cDataFile, string cAlias, bool lShared, bool lReadOnly) => throw new NotImplementedException();
        public static bool VoDbUseArea(bool lNewArea, Type oRddType, string cDataFile, string cAlias, bool lShared, bool lReadOnly) => throw new NotImplementedException();
        public static bool VoDbCloseArea() => throw new NotImplementedException();
        public static bool DbCloseArea() => VoDbCloseArea();
        public static bool DbCloseAll() => throw new NotImplementedException();
        /// <summary>Creates a table from {{name, type, length, decimals}, ...}; args: file, structure, driver, lNew, alias.</summary>
        public static bool DbCreate(params __Usual[] args) => global::VO.DbServer.Create((string)args[0], (__Array)args[1]);

        // ---------- work areas ----------
        public static uint VoDbGetSelect() => throw new NotImplementedException();
        public static uint VoDbSetSelect(int nArea) => throw new NotImplementedException();
        public static bool VoDbSelect(uint nNew, out uint nOld) => throw new NotImplementedException();
        /// <summary>The number of the area of an alias (or number); with no argument the selected area.</summary>
        public static uint Select(params __Usual[] args) => throw new NotImplementedException();
        public static bool DbSelectArea(params __Usual[] args) => throw new NotImplementedException();
        public static string Alias(params __Usual[] args) => throw new NotImplementedException();
        public static void __pushWorkarea(__Usual alias) => throw new NotImplementedException();
        public static void __popWorkarea() => throw new NotImplementedException();
        /// <summary>Runs the function with the given area (number or alias) selected, then selects the previous area again.</summary>
        public static T __AreaEval<T>(__Usual area, Func<T> f) => throw new NotImplementedException();
        public static __Usual RddInfo(params __Usual[] args) => throw new NotImplementedException();
        /// <summary>The collation of string keys: "BINARY" (ordinal), "CLIPPER" or "WINDOWS" (culture).</summary>
        public static string SetCollation(string cCollation) => throw new NotImplementedException();
        public static string SetCollation() => throw new NotImplementedException();
        public static bool SetDeleted() => throw new NotImplementedException();
        public static bool SetDeleted(bool lNew) => throw new NotImplementedException();

        // ---------- moving ----------
        public static bool VoDbGoTop() => throw new NotImplementedException();
        public static bool VoDbGoBottom() => throw new NotImplementedException();
        public static bool VoDbGoto(__Usual uRecord) => throw new NotImplementedException();
        public static bool VoDbSkip(int nRecords) => throw new NotImplementedException();
        public static bool VoDbSeek(__Usual uKey, bool lSoftSeek) => throw new NotImplementedException();
        public static bool VoDbSeek(__Usual uKey, bool lSoftSeek, bool lLast) => throw new NotImplementedException();
        public static bool VoDbEof() => throw new NotImplementedException();
        public static bool VoDbBof() => throw new NotImplementedException();
        public static bool VoDbFound() => throw new NotImplementedException();
        public static uint VoDbRecno() => throw new NotImplementedException();
        public static bool DbGoTop() => VoDbGoTop();
        public static bool DbGoBottom() => VoDbGoBottom();
        public static bool DbGoto(__Usual uRecord) => VoDbGoto(uRecord);
        public static bool DbSkip(params __Usual[] args) => VoDbSkip(args.Length > 0 && !args[0].IsNil ? (int)args[0] : 1);
        public static bool DbSeek(params __Usual[] args) => VoDbSeek(args.Length > 0 ? args[0] : __Usual._NIL, args.Length > 1 && (bool)args[1], args.Length > 2 && (bool)args[2]);
        public static bool Eof() => VoDbEof();
        public static bool Bof() => VoDbBof();
        public static bool Found() => VoDbFound();
        public static uint RecNo() => VoDbRecno();
        public static uint LastRec() => throw new NotImplementedException();
        public static uint RecCount() => LastRec();

        // ---------- fields and records ----------
        public static uint FCount() => throw new NotImplementedException();
        public static string FieldName(uint nPos) => throw new NotImplementedException();
        public static uint FieldPos(string cName) => throw new NotImplementedException();
        public static uint FieldPosSym(__Symbol sName) => FieldPos(sName.ToString());
        public static __Usual FieldGet(params __Usual[] args) => throw new NotImplementedException();
        public static __Usual FieldPut(__Usual nPos, __Usual uValue) => throw new NotImplementedException();
        public static __Usual FieldGetSym(__Symbol sName) => FieldGet(FieldPos(sName.ToString()));
        public static bool VoDbFieldGet(uint nPos, ref __Usual uValue) => throw new NotImplementedException();
        public static bool VoDbFieldPut(uint nPos, __Usual uValue) => throw new NotImplementedException();
        /// <summary>A field's name (1), type (2), length (3) or decimals (4).</summary>
        public static bool VoDbFieldInfo(uint nOrdinal, uint nPos, ref __Usual uValue) => throw new NotImplementedException();
        public static bool VoDbAppend(bool lReleaseLocks) => throw new NotImplementedException();
        public static bool DbAppend(params __Usual[] args) => VoDbAppend(true);
        public static bool VoDbZap() => throw new NotImplementedException();
        public static bool DbZap() => VoDbZap();
        public static bool VoDbDelete() => throw new NotImplementedException();
        public static bool VoDbDeleted() => throw new NotImplementedException();
        public static bool Deleted() => VoDbDeleted();

        // ---------- filters ----------
        public static bool VoDbSetFilter(__Usual cbFilter, string cFilter) => throw new NotImplementedException();
        public static bool VoDbClearFilter() => throw new NotImplementedException();
        public static bool DbSetFilter(__Usual cbFilter, __Usual cFilter) => VoDbSetFilter(cbFilter, (string)cFilter);
        public static bool DbClearFilter() => VoDbClearFilter();

        // ---------- orders ----------
        public static bool VoDbOrdCreate(string cBagName, __Usual uOrder, string cExpression, __Usual cbExpression, bool lUnique, RDD.DbOrderCondInfo oCondInfo) => throw new NotImplementedException();
        /// <summary>Order information by DBOI_* number: args bag name, order, new setting.</summary>
        public static bool VoDbOrderInfo(uint nOrdinal, string cBagName, __Usual uOrder, ref __Usual uValue) => throw new NotImplementedException();
        /// <summary>Args: index file, key expression, key block, unique.</summary>
        public static bool DbCreateIndex(params __Usual[] args) => throw new NotImplementedException();
        /// <summary>Args: index file, order.</summary>
        public static bool DbSetIndex(params __Usual[] args) => throw new NotImplementedException();
        /// <summary>Args: order, index file; with no file all the area's index files are closed.</summary>
        public static bool DbClearIndex(params __Usual[] args) => throw new NotImplementedException();
        /// <summary>Args: order (number or tag), index file.</summary>
        public static bool DbSetOrder(params __Usual[] args) => throw new NotImplementedException();
        /// <summary>Args: DBOI_* number, index file, order, new setting.</summary>
        public static __Usual DbOrderInfo(params __Usual[] args) => throw new NotImplementedException();
        public static __Usual OrdName(params __Usual[] args) => throw new NotImplementedException();
        public static __Usual OrdNumber(params __Usual[] args) => throw new NotImplementedException();
        /// <summary>Sets the controlling order (tag or number, index file); gives the previous order's tag.</summary>
        public static __Usual OrdSetFocus(params __Usual[] args) => throw new NotImplementedException();
        public static bool OrdListClear(params __Usual[] args) => throw new NotImplementedException();
        public static bool OrdListAdd(params __Usual[] args) => DbSetIndex(args);
        public static string IndexKey(params __Usual[] args) => throw new NotImplementedException();
        public static int IndexOrd() => throw new NotImplementedException();
        public static string IndexExt() => throw new NotImplementedException();

        // ---------- relations ----------
        /// <summary>Args: child alias or area, key block, key text.</summary>
        public static bool DbSetRelation(params __Usual[] args) => throw new NotImplementedException();
        public static bool DbClearRelation() => throw new NotImplementedException();
        /// <summary>The key text of the area's nth relation, "" when there is none.</summary>
        public static string DbRelation(uint nRelation) => throw new NotImplementedException();
        /// <summary>The child area of the area's nth relation, 0 when there is none.</summary>
        public static uint DbRSelect(uint nRelation) => throw new NotImplementedException();
    }
}
