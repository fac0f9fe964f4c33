/*
 * A report section that may own a data source and may sit under a parent section, exposing fields,
 * tables and variables merged from its own source, its parent and its child sections. Most data
 * operations (connect, prepare, refresh, find table, export) forward to oDataSource when there is
 * one and otherwise return a neutral result. ExpBlk rewrites an expression string token by token
 * against the fields, functions and variables it can see, then compiles it into a codeblock and
 * trial-runs it, recording failures in shared Rdd state. InitExpressions and TagUsedFields walk
 * the child sections recursively. Destroy releases the registry ids held in Id and nDSID.
 */
using System;
using Classmate;
using XSharp;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Rdd = ReportPro3_Rdd.Functions;

namespace ReportPro3
{
    public class rpBaseSection : rpBaseDataSourceItem
    {
        /// <summary>
        /// Data source owned by this section; when null, Fields and Tables fall back to oParSection
        /// alone.
        /// </summary>
        public rpDataSource oDataSource;
        public uint Id;
        /// <summary>
        /// Registry id of oDataSource, assigned in ImportCfg and SelectSource and released in
        /// Destroy.
        /// </summary>
        public uint nDSID;
        public rpBaseSection oParSection;
        /// <summary>
        /// Child sections; every element is cast to rpBaseSection, and the loops index them from 1
        /// and subtract 1.
        /// </summary>
        public __Array aSections;
        /// <summary>
        /// Variables declared on this section; every element is cast to rpVariable.
        /// </summary>
        public __Array aVars;

        public override string AbstractName
        {
            get
            {
                return Rdd.rpLangString(4933u);
            }
        }

        /// <summary>
        /// Children of the data source, or a fresh empty array when this section has none.
        /// </summary>
        public override __Array Attributes
        {
            get
            {
                if (oDataSource == null)
                {
                    return new __Array();
                }
                else
                {
                    return oDataSource.Children;
                }
            }
        }

        public virtual bool Embedded
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Own source fields come first and the parent's follow. A merged array is built only when
        /// both exist; with just one, that source's array is returned as it is.
        /// </summary>
        public virtual __Array Fields
        {
            get
            {
                __Array aFields;
                aFields = RT.ArrayCreate(0u);
                if (oDataSource == null)
                {
                    if (oParSection == null)
                    {
                        return new __Array();
                    }
                    else
                    {
                        return oParSection.Fields;
                    }
                }
                else
                {
                    if (oParSection == null)
                    {
                        return oDataSource.Fields;
                    }
                    else
                    {
                        Rdd.AddArrayItems(oDataSource.Fields, aFields);
                        Rdd.AddArrayItems(oParSection.Fields, aFields);
                        return aFields;
                    }
                }
            }
        }

        public override __Array MenuOptions
        {
            get
            {
                if (oDataSource == null)
                {
                    return new __Array();
                }
                else
                {
                    return oDataSource.MenuOptions;
                }
            }
        }

        /// <summary>
        /// Maps each entry of Tables to its cAbsName, in the same order, so three tables give three
        /// names; every entry must be an rpRDDTable or the cast throws.
        /// </summary>
        public virtual __Array TableNames
        {
            get
            {
                __Array aAliasList;
                __Array aTableList;
                uint nTableCount, i;

                aTableList = RT.ArrayCreate(0u);
                aAliasList = Tables;
                nTableCount = RT.ALen(aAliasList);
                for (i = 1; i <= nTableCount; i++)
                {
                    rpRDDTable oRDDTable;
                    oRDDTable = (rpRDDTable)__Usual.ToObject(aAliasList[(int)i - 1]);
                    RT.AAdd(aTableList, oRDDTable.cAbsName);
                }

                return aTableList;
            }
        }

        /// <summary>
        /// Same precedence as Fields: own tables before the parent's, which the parent resolves
        /// recursively up the chain.
        /// </summary>
        public virtual __Array Tables
        {
            get
            {
                __Array aTabAlso, aTabEmb, aTableList;

                aTableList = RT.ArrayCreate(0u);
                if (oParSection == null)
                {
                    if (oDataSource == null)
                    {
                        return new __Array(); // nothing
                    }
                    else
                    {
                        return oDataSource.Tables;
                    }
                }
                else
                {
                    aTabEmb = oParSection.Tables;		/* Returns the tables of the parent */
                    if (oDataSource == null)
                    {
                        return aTabEmb;
                    }
                    else
                    {
                        aTabAlso = oDataSource.Tables;
                        Rdd.AddArrayItems(aTabAlso, aTableList);
                        Rdd.AddArrayItems(aTabEmb, aTableList);
                        return aTableList;
                    }
                }
            }
        }

        /// <summary>
        /// Own aVars come first, then each child's Variables in child order. Because that call
        /// recurses, all descendants are included: two own variables plus a child with one and a
        /// grandchild with one give four entries.
        /// </summary>
        public virtual __Array Variables
        {
            get
            {
                __Array aVariables;
                rpBaseSection oSection;
                uint nSections;
                uint i;

                aVariables = RT.ArrayCreate(0u);
                Rdd.AddArrayItems(aVars, aVariables);

                if ((nSections = RT.ALen(aSections)) == 0)
                {
                    return aVariables;
                }

                for (i = 1; i <= nSections; i++)
                {
                    oSection = (rpBaseSection)__Usual.ToObject(aSections[(int)i - 1]);
                    Rdd.AddArrayItems(oSection.Variables, aVariables);
                }

                return aVariables;
            }
        }

        /// <summary>
        /// A section without a source counts as connected; otherwise the ReportPro state code is
        /// set before delegating.
        /// </summary>
        public virtual bool Connect2Source(cWindow oWindow, string cDataPath, string cRptPath, __Array aNames)
        {
            if (oDataSource == null)
            {
                return true;
            }
            else
            {
                Rdd.SetReportProState(4106u);
                return oDataSource.Connect2Source(oWindow, cDataPath, cRptPath, aNames);
            }
        }

        /// <summary>
        /// Closes and unregisters the source only if present, but always clears it, empties aVars
        /// and unregisters Id; child sections are not touched here.
        /// </summary>
        public virtual bool Destroy(__Array aNames)
        {
            if (oDataSource != null)
            {
                oDataSource.Close(aNames);
                Rdd.UnRegisterObject(nDSID);
            }

            oDataSource = null;

            RT.ASize(aVars, 0u);
            Rdd.UnRegisterObject(Id);

            return true;
        }

        /// <summary>
        /// Null aFlds or aVars are replaced by this section's merged Fields or Variables, with the
        /// count recomputed. When the arrays are passed in, the given counts are used as they are.
        /// </summary>
        public virtual unsafe __Usual ExpBlk(__Array aFlds, uint nFlds, __Array aVars, uint nVars, string cExp)
        {
            string cExpression = "";
            uint nExpLen;
            uint nPos;
            uint nTokenEnd;
            byte* cMem;

            __Usual uRetVal;

            if (RT.Empty(cExp))
            {
                return __Usual._NIL; 	// Nothing to do
            }

            // Resets the shared error slot and last macro, so after the call they reflect only
            // this expression.
            Rdd.oExpBlkError = null;
            Rdd.cExpBlkLastMacro = "";	// Used to rebuild code if error .. see ResolveExpBlkSymbol()

            cExpression = "";
            if (aFlds is null)
            {
                aFlds = Fields;
                nFlds = RT.ALen(aFlds);
            }
            if (aVars is null)
            {
                aVars = Variables;
                nVars = RT.ALen(aVars);
            }

            nExpLen = Core.SLen(cExp);
            nPos = 1;
            nTokenEnd = 0;

            // Copies the expression into an unmanaged byte buffer for the token scanner; if
            // allocation fails, an error dialog is shown and NIL returned.
            cMem = (byte*)RT.MemAlloc(nExpLen + 10u).ToPointer(); // Just a bit more for safety
            if (cMem == null)
            {
                Error oError;
                oError = new RpError();
                oError.Description = Rdd.rpLangString(4198u);
                Rdd.ShowErrorDlg(oError, true);
                return __Usual._NIL;
            }

            RT.MemCopyString((IntPtr)cMem, cExp, nExpLen);
            // Writes a separator just past the last character, so a token that runs to the end of
            // the text still finds a terminating byte.
            cMem[nExpLen] = (byte)' '; // Last character: what ever, just not a token character

            cExpression = "";
            while (true)
            {
                // nPos is 1-based; NextTokenPos returns the last position of the token that starts
                // there, using these characters as separators.
                nTokenEnd = Rdd.NextTokenPos(cMem, nPos, nExpLen, "$!&*()-+=[]{}<>,./@ \t\n\r");	    /* Token seperators */

                // Field, function and variable lookups are tried in that order and short-circuit;
                // a match appends its replacement and advances nPos itself. Otherwise the token is
                // copied verbatim: with nPos 1 and nTokenEnd 3, three bytes are copied from offset
                // 0.
                if (!Rdd.ExpBlk_Search4Field(aFlds, nFlds, cMem, nExpLen, ref nPos, nTokenEnd, ref cExpression)
                    && !Rdd.ExpBlk_Search4Function(this, cMem, nExpLen, ref nPos, nTokenEnd, ref cExpression)
                    && !Rdd.ExpBlk_Search4Variable(aVars, nVars, cMem, nExpLen, ref nPos, nTokenEnd, ref cExpression))
                {
                    // UGLY code, but VO compatible: just append
                    cExpression += RT.Mem2String((IntPtr)(cMem + nPos - 1), nTokenEnd - nPos + 1);
                    // Note.. we finished our checking at this "end of token": immedeately jump to next search position
                    nPos = nTokenEnd + 1;
                }

                // Ends once the position has passed the last real character; the sentinel byte is
                // never read as text.
                if (nPos > nExpLen)
                {
                    break;
                }
            }

            // The buffer is released before compiling, so it is freed whichever way evaluation
            // turns out.
            RT.MemFree((IntPtr)cMem);

            if (!RT.Empty(cExpression))
            {
                // Wraps the rewritten text as a parameterless codeblock. Evaluate compiles it, and
                // Eval runs it once as a trial with its result discarded, so the method returns
                // the compiled block itself.
                cExpression = "{ || " + cExpression + " }";

                // Counts this section as an active error trap while compiling and running; the
                // matching decrement comes after the try block.
                Rdd.IncErrorTrapCount();

                try
                {
                    uRetVal = RT.Evaluate(cExpression);
                    RT.Eval(uRetVal);
                }
                catch (Exception oErr)
                {
                    // Any compile or runtime exception is stored in Rdd.oExpBlkError for the
                    // caller to inspect, and NIL is returned.
                    if (oErr != null)
                    {
                        Rdd.oExpBlkError = oErr;
                    }

                    uRetVal = __Usual._NIL;
                }

                Rdd.DecErrorTrapCount();		// Decrementing after Eval(): inside runtime errors need to count ..
            }
            else
            {
                // An expression that rewrites to nothing yields NIL without being compiled.
                uRetVal = __Usual._NIL;
            }

            return uRetVal;
        }

        /// <summary>
        /// Writes a one-character flag, "Y" followed by the source's own configuration, or "N" when
        /// there is no source.
        /// </summary>
        public virtual bool ExportCfg(rpFileIO oFileIO, string cClassName = "")
        {
            if (oDataSource == null)
            {
                oFileIO.Write("N");		// do not need to specify the class
            }
            else
            {
                oFileIO.Write("Y");
                oDataSource.ExportCfg(oFileIO, "rpDataSource");
            }

            return true;
        }

        /// <summary>
        /// Searches only this section's own source, and unlike Tables it does not consult the
        /// parent.
        /// </summary>
        public virtual rpRDDTable FindTable(string cName)
        {
            if (oDataSource == null)
            {
                return null;
            }
            else
            {
                return oDataSource.FindTable(cName);
            }
        }

        /// <summary>
        /// Mirrors the flag written by ExportCfg. After "Y" it reads a five-character length, then
        /// a class name of that length, and instantiates ReportPro3.&lt;name&gt; with this section
        /// and the data dictionary. After "N" it still returns true and leaves oDataSource
        /// unchanged.
        /// </summary>
        public virtual bool ImportCfg(rpFileIO oFileIO, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath, string cDataDict)
        {
            uint nLength;
            string cClassname = "";
            Error oError;

            if (oFileIO.Read(1) == "Y")
            {
                Rdd.SetReportProState(4118u);
                nLength = (uint)RT.Val(oFileIO.Read(5));
                cClassname = oFileIO.Read((int)nLength);
                try
                {
                    // Any failure to create the class is rethrown as an RpError whose description
                    // ends with the class name.
                    oDataSource = (rpDataSource)RT.CreateInstance(RT.String2Symbol("ReportPro3." + cClassname), new __Usual(this), cDataDict);
                }
                catch
                {
                    oError = new RpError();
                    oError.Description = Rdd.rpLangString(4022u) + cClassname;
                    throw oError;
                }
                // Registered before the source reads its own configuration from the same stream.
                nDSID = Rdd.RegisterObject(oDataSource);
                oDataSource.ImportCfg(oFileIO);
            }

            return true;
        }

        /// <summary>
        /// Each child is initialised first with its own merged Fields and Variables, not with the
        /// arrays passed here.
        /// </summary>
        public virtual bool InitExpressions(__Array aFlds, uint nFlds, __Array aVars, uint nVars)
        {
            uint nSections;
            __Array aChildFlds, aChildVars;
            rpBaseSection oSubSection;
            uint s;
            uint nChildFlds, nChildVars;
            uint nOwnVars;
            rpVariable oVariable;
            bool lOldState;

            nSections = RT.ALen(aSections);
            s = 1;
            while (s <= nSections)
            {
                oSubSection = (rpBaseSection)__Usual.ToObject(aSections[(int)s - 1]);

                aChildFlds = oSubSection.Fields;
                nChildFlds = RT.ALen(aChildFlds);
                aChildVars = oSubSection.Variables;
                nChildVars = RT.ALen(aChildVars);
                oSubSection.InitExpressions(aChildFlds, nChildFlds, aChildVars, nChildVars);
                s++;
            }

            // The first pass over own variables runs with error suppression on, because some
            // expressions can only resolve once the data source is initialised below.
            lOldState = Rdd.SetReportProErrorSuppression(true);
            nOwnVars = RT.ALen(this.aVars);
            for (s = 1; s <= nOwnVars; s++)
            {
                oVariable = (rpVariable)__Usual.ToObject(this.aVars[(int)s - 1]);
                oVariable.InitExpressions(this, aFlds, nFlds, aVars, nVars);
            }
            Rdd.SetReportProErrorSuppression(lOldState);	// Restore
            if (oDataSource != null)
            {
                Rdd.SetReportProState(4132u);
                oDataSource.InitExpressions(this, aFlds, nFlds, aVars, nVars);
            }

            // For Variables that are defined on ReportOnly and are used within the SECTION (the don't need to declare RDDFIELDS or VARIABLES, InitExpressions() could not setup ..)
            nOwnVars = RT.ALen(this.aVars);
            // Second pass, under the caller's restored suppression setting, now that the data
            // source has set up its expressions.
            for (s = 1; s <= nOwnVars; s++)
            {
                oVariable = (rpVariable)__Usual.ToObject(this.aVars[(int)s - 1]);
                oVariable.InitExpressions(this, aFlds, nFlds, aVars, nVars);
            }

            return true;
        }

        /// <summary>
        /// No source means nothing to prepare, which counts as success.
        /// </summary>
        public virtual bool PrepareData(bool lSample, cPrinter oPrinter)
        {
            if (oDataSource == null)
            {
                return true;
            }
            else
            {
                Rdd.SetReportProState(4109u);
                return oDataSource.PrepareData(lSample, oPrinter);
            }
        }

        /// <summary>
        /// Unlike PrepareData, a section without a source reports false, meaning nothing was
        /// refreshed.
        /// </summary>
        public virtual bool RefreshDataOnTrigger(cPrinter oPrinter)
        {
            if (oDataSource == null)
            {
                return false;
            }
            else
            {
                Rdd.SetReportProState(4109u);
                return oDataSource.RefreshDataOnTrigger(oPrinter);
            }
        }

        /// <summary>
        /// Any existing source is closed and replaced by a new rpDataSource bound to this section
        /// and dictionary; the new one is registered before its selection result is returned.
        /// </summary>
        public virtual bool SelectSource(cWindow oWindow, string cDataDict, __Array aNames, bool lPrompt)
        {
            if (oDataSource != null)
            {
                oDataSource.Close(aNames);
            }

            oDataSource = new rpDataSource(new __Usual[] { new __Usual(this), cDataDict });

            nDSID = Rdd.RegisterObject(oDataSource);

            return oDataSource.SelectSource(oWindow, aNames);
        }

        /// <summary>
        /// The source and own variables tag against the arrays passed in, while each child section
        /// gets its own merged Fields array instead.
        /// </summary>
        public virtual void TagUsedFields(__Array aFlds, uint nFlds)
        {
            uint nCount;
            uint i;
            uint nSections;

            if (oDataSource != null)
            {
                oDataSource.TagUsedFields(aFlds, nFlds);
            }

            nCount = RT.ALen(aVars);
            for (i = 1; i <= nCount; i++)
            {
                rpVariable oVariable;

                oVariable = (rpVariable)__Usual.ToObject(aVars[(int)i - 1]);
                oVariable.TagUsedFields(aFlds, nFlds);
            }

            nSections = RT.ALen(aSections);
            for (i = 1; i <= nSections; i++)
            {
                rpBaseSection oSection;

                oSection = (rpBaseSection)__Usual.ToObject(aSections[(int)i - 1]);

                aFlds = oSection.Fields;
                nFlds = RT.ALen(aFlds);
                oSection.TagUsedFields(aFlds, nFlds);
            }
        }
    }
}
