/*
 * Holds the parts of a report graph (an X axis that supplies one label per record, a Y axis with a
 * display picture, data columns carrying up to four value expressions, fonts and a legend), plus
 * report groups and a printable line object. The parts share one data path. ImportCfg reads a
 * length-prefixed record and splits it on Chr(1) into expression strings. InitExpressions compiles
 * those strings into code blocks through the section's ExpBlk. Fetch runs the blocks once per
 * record and appends the results to aData. Label and SetQuadValue then read that data back by the
 * graph's 1-based nRecord, and Zap empties it so collection can restart.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using XSharp;
using XSharp.Internal;
using Classmate;
using static XSharp.RT.Functions;
using static ReportPro3_Rdd.Functions;
using static ReportPro3_Designer.Functions;

namespace ReportPro3
{
    public class rpGraphAxisX
    {
        /// <summary>
        /// Released by Destroy; GCHandle.Free throws if the handle is not allocated, so Destroy
        /// must run exactly once per allocated handle.
        /// </summary>
        protected GCHandle gch;
        public rpGraph oGraph;
        public uint hAxis;
        public rpGraphFont oTitleFont;
        public rpGraphFont oHeaderFont;
        public rpGraphFont oLabelFont;
        public string cGetLabel;
        public __Usual bGetLabel;
        /// <summary>
        /// Collected labels, one per Fetch while a label block is set; element 0 belongs to record
        /// 1.
        /// </summary>
        protected __Array aData;

        /// <summary>
        /// Expects an array laid out as {expression text, compiled block}. Anything shorter than
        /// two elements leaves both cleared, so Label and Fetch then do nothing.
        /// </summary>
        public virtual __Array AxisInfo
        {
            set
            {
                __Array aInfo = value;
                cGetLabel = "";
                bGetLabel = __Usual._NIL;
                if (ALen(aInfo) > 1)
                {
                    cGetLabel = (string)aInfo[0];
                    bGetLabel = aInfo[1];
                }
            }
        }

        public virtual cColor Color
        {
            get { return null; }
            set { }
        }

        public virtual string Header
        {
            get { return ""; }
            set { }
        }

        public virtual string Label
        {
            get
            {
                // All three checks must pass. Example: with nRecord 3, nLastRec 5 and only two
                // labels fetched, the third test fails and an empty string is returned instead of
                // indexing past the data.
                if ((oGraph.nRecord <= oGraph.nLastRec) && (bGetLabel != __Usual._NIL) && (oGraph.nRecord <= ALen(aData)))
                {
                    return AsString(aData[oGraph.nRecord - 1]);
                }
                return "";
            }
        }

        public virtual int LabelEvery
        {
            get { return 0; }
            set { }
        }

        public virtual string Title
        {
            get { return ""; }
            set { }
        }

        public virtual bool Destroy()
        {
            gch.Free();
            return true;
        }

        public virtual bool ExportCfg(rpFileIO oFileIO)
        {
            return false;
        }

        public virtual void Fetch()
        {
            // With no label block set nothing is appended, so aData stays empty and Label returns
            // "" for every record.
            if (bGetLabel != __Usual._NIL)
            {
                AAdd(aData, ExecuteCodeBlock(bGetLabel));
            }
        }

        public virtual bool ImportCfg(rpFileIO oFileIO, rpBaseSection oSection, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath, int nLoadState = 0)
        {
            uint nF, nV;
            string cString = "";
            // The two-character field is read only to move the stream to the ten-character length
            // field. That length then decides how many characters form the record; for example,
            // "0000000012" reads 12 characters.
            nF = (uint)Val(oFileIO.Read(2));
            nV = (uint)Val(oFileIO.Read(10));
            cString = oFileIO.Read((int)nV);
            TokenInit(ref cString, XSharp.Core.Functions.Chr(1), false);
            // Only the first Chr(1)-separated token is used here, as the label expression.
            cGetLabel = TokenNext(ref cString);
            return true;
        }

        public virtual bool InitExpressions(rpBaseSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars, int nState = 0)
        {
            Error oError;
            // Cleared first so an empty expression, or one that fails to compile, leaves no block
            // behind from an earlier call.
            bGetLabel = __Usual._NIL;
            if (!Empty(cGetLabel))
            {
                // On failure the block stays NIL and a localized error is shown, yet the method
                // still returns true, so loading carries on without labels.
                if ((bGetLabel = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cGetLabel)) == __Usual._NIL)
                {
                    oError = new RpError();
                    oError.Description = rpLangString(4148) + cGetLabel;
                    ShowErrorDlg(oError, true);
                }
            }
            return true;
        }

        public virtual void TagUsedFields(__Array aFlds, uint nFlds)
        {
            // Passes the label expression text so the fields it refers to are marked in aFlds.
            ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, cGetLabel);
        }

        public virtual void Zap()
        {
            // Emptying the collected labels means the next Fetch fills element 0 again, matching
            // record 1.
            ASize(aData, 0);
        }
    }

    public class rpGraphAxisY
    {
        protected GCHandle gch;
        public rpGraph oGraph;
        public uint hAxis;
        public rpGraphFont oTitleFont;
        public rpGraphFont oHeaderFont;
        public rpGraphFont oLabelFont;
        public string cPicture;

        public virtual bool AutoSize
        {
            get { return false; }
            set { }
        }

        public virtual bool AutoStep
        {
            get { return false; }
            set { }
        }

        public virtual double Base
        {
            get { return 0; }
            set { }
        }

        public virtual cColor Color
        {
            get { return null; }
            set { }
        }

        public virtual string Header
        {
            get { return ""; }
            set { }
        }

        public virtual double Max
        {
            get { return 0; }
            set { }
        }

        public virtual double Min
        {
            get { return 0; }
            set { }
        }

        public virtual double StepMajor
        {
            get { return 0; }
            set { }
        }

        public virtual cColor StepMajorColor
        {
            get { return null; }
            set { }
        }

        public virtual double StepMinor
        {
            get { return 0; }
            set { }
        }

        public virtual cColor StepMinorColor
        {
            get { return null; }
            set { }
        }

        public virtual string Title
        {
            get { return ""; }
            set { }
        }

        public virtual bool Destroy()
        {
            gch.Free();
            return true;
        }

        public virtual bool ExportCfg(rpFileIO oFileIO)
        {
            return false;
        }

        public virtual bool ImportCfg(rpFileIO oFileIO, rpBaseSection oSection, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath, int nLoadState = 0)
        {
            uint nF, nV;
            string cString = "";
            nF = (uint)Val(oFileIO.Read(2));
            nV = (uint)Val(oFileIO.Read(10));
            cString = oFileIO.Read((int)nV);
            TokenInit(ref cString, XSharp.Core.Functions.Chr(1), false);
            // The Y axis keeps only the first token of its record, as the picture used to format
            // values.
            cPicture = TokenNext(ref cString);
            return true;
        }
    }

    public class rpGraphColumn
    {
        protected GCHandle gch;
        public rpGraph oGraph;
        public uint hColumn;
        /// <summary>
        /// One row per Fetch, each row holding the results of the value blocks that were set, in
        /// block order.
        /// </summary>
        public __Array aData;
        public __Usual bGetValue1;
        public string cGetValue1;
        public __Usual bGetValue2;
        public string cGetValue2;
        public __Usual bGetValue3;
        public string cGetValue3;
        public __Usual bGetValue4;
        public string cGetValue4;
        public rpGraphFont oTitleFont;

        public virtual bool AutoShadow
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Layout is {title, exp1, blk1, exp2, blk2, exp3, blk3, exp4, blk4}. A pair is taken only
        /// when the array also reaches its block. Example: length 5 gives title, value 1 and value
        /// 2 with depth 2, while length 4 gives value 1 only with depth 1.
        /// </summary>
        public virtual __Array ColInfo
        {
            set
            {
                __Array aInfo = value;
                // Reset all data
                Title = "";
                cGetValue1 = "";
                bGetValue1 = __Usual._NIL;
                cGetValue2 = "";
                bGetValue2 = __Usual._NIL;
                cGetValue3 = "";
                bGetValue3 = __Usual._NIL;
                cGetValue4 = "";
                bGetValue4 = __Usual._NIL;
                int nDepth = 0;
                uint nLen = ALen(aInfo);
                if (nLen > 0)
                {
                    // Title
                    Title = (string)aInfo[0];
                }
                if (nLen > 2)
                {
                    // Value 1
                    cGetValue1 = (string)aInfo[1];
                    bGetValue1 = aInfo[2];
                    nDepth = 1;
                }
                if (nLen > 4)
                {
                    // Value 2
                    cGetValue2 = (string)aInfo[3];
                    bGetValue2 = aInfo[4];
                    nDepth = 2;
                }
                if (nLen > 6)
                {
                    // Value 3
                    cGetValue3 = (string)aInfo[5];
                    bGetValue3 = aInfo[6];
                    nDepth = 3;
                }
                if (nLen > 8)
                {
                    // Value 4
                    cGetValue4 = (string)aInfo[7];
                    bGetValue4 = aInfo[8];
                    nDepth = 4;
                }
                // Depth ends as the number of complete pairs found, and is pushed to the native
                // column through the Depth setter.
                Depth = nDepth;
            }
        }

        public virtual cColor Color
        {
            get { return null; }
            set { }
        }

        public virtual cColor ColorFill
        {
            get { return null; }
            set { }
        }

        public virtual cColor ColorFill1
        {
            get { return null; }
            set { }
        }

        public virtual cColor ColorFill2
        {
            get { return null; }
            set { }
        }

        public virtual cColor ColorFill3
        {
            get { return null; }
            set { }
        }

        public virtual cColor ColorFill4
        {
            get { return null; }
            set { }
        }

        public virtual cColor ColorFillShadow
        {
            get { return null; }
            set { }
        }

        public virtual int Depth
        {
            get
            {
                // Depth lives on the native column behind hColumn, not in a field, so reads
                // reflect whatever was last assigned there.
                return oAccess(hColumn, 33686105u, 0u);
            }
            set
            {
                int nDepth = value;
                oAssign(hColumn, 33686105u, (uint)nDepth, 0u);
            }
        }

        public virtual int OffsetX
        {
            get { return 0; }
            set { }
        }

        public virtual int OffsetZ
        {
            get { return 0; }
            set { }
        }

        public virtual int PenWidth
        {
            set { }
        }

        public virtual int PosInGraph
        {
            set { }
        }

        public virtual string Title
        {
            get
            {
                // The native side returns a string pointer, which is wrapped and copied into a
                // managed string.
                __Psz cTitle = new __Psz((IntPtr)oAccess(hColumn, 33685904u, 0u));
                return Psz2String(cTitle);
            }
            set
            {
                string cTitle = value;
                // The native buffer is freed as soon as oAssign returns, so the pointer passed is
                // valid only for that call.
                __Psz pszTitle = StringAlloc(cTitle);
                oAssign(hColumn, 33685904u, (uint)pszTitle, 0u);
                MemFree((IntPtr)pszTitle);
            }
        }

        public virtual int WidthX
        {
            get { return 0; }
            set { }
        }

        public virtual int WidthZ
        {
            get { return 0; }
            set { }
        }

        public virtual bool Destroy()
        {
            // The native column is deleted only when a handle exists. gch is freed in either case,
            // so the same once-only rule as the axes applies.
            if (!Empty(hColumn))
            {
                oDel(hColumn);
            }
            gch.Free();
            return true;
        }

        public virtual bool ExportCfg(rpFileIO oFileIO)
        {
            return false;
        }

        public virtual void Fetch()
        {
            // A fresh row is built for each record. Example: with blocks 1 and 3 set the row is
            // {value1, value3}, two elements with no gap.
            __Array aInfo = ArrayNew(0);
            if (bGetValue1 != __Usual._NIL)
            {
                AAdd(aInfo, ExecuteCodeBlock(bGetValue1));
            }
            if (bGetValue2 != __Usual._NIL)
            {
                AAdd(aInfo, ExecuteCodeBlock(bGetValue2));
            }
            if (bGetValue3 != __Usual._NIL)
            {
                AAdd(aInfo, ExecuteCodeBlock(bGetValue3));
            }
            if (bGetValue4 != __Usual._NIL)
            {
                AAdd(aInfo, ExecuteCodeBlock(bGetValue4));
            }
            // The row is appended even when no block is set, so row count stays equal to the
            // number of Fetch calls.
            AAdd(aData, (__Usual)aInfo);
        }

        public virtual __Usual GetDataValue(int nGet)
        {
            __Array aInfo;
            // nGet is 1-based, and only the first value of that row is returned.
            aInfo = (__Array)aData[nGet - 1];
            return aInfo[0];
        }

        public virtual string GetValueExp(int nGet)
        {
            return "";
        }

        public virtual bool ImportCfg(rpFileIO oFileIO, rpBaseSection oSection, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath, int nLoadState = 0)
        {
            uint nF, nV;
            string cString = "";
            nF = (uint)Val(oFileIO.Read(2));
            nV = (uint)Val(oFileIO.Read(10));
            cString = oFileIO.Read((int)nV);
            TokenInit(ref cString, XSharp.Core.Functions.Chr(1), false);
            // Tokens are read in fixed order: title, then value expressions 1 to 4.
            Title = TokenNext(ref cString);
            cGetValue1 = TokenNext(ref cString);
            cGetValue2 = TokenNext(ref cString);
            cGetValue3 = TokenNext(ref cString);
            cGetValue4 = TokenNext(ref cString);
            return true;
        }

        public virtual bool InitExpressions(rpBaseSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
        {
            Error oError;
            int nDepth = 0;
            bGetValue1 = __Usual._NIL;
            bGetValue2 = __Usual._NIL;
            bGetValue3 = __Usual._NIL;
            bGetValue4 = __Usual._NIL;
            if (!Empty(cGetValue1))
            {
                if ((bGetValue1 = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cGetValue1)) == __Usual._NIL)
                {
                    // A failed expression is replaced by a block returning 0, so Fetch still fills
                    // that slot and the values after it keep their positions in the row.
                    bGetValue1 = (object)new CodeBlock(new ZeroArgFunc<__Usual>(() => 0), "{|| 0 }");
                    oError = new RpError();
                    oError.Description = rpLangString(4149) + cGetValue1;
                    ShowErrorDlg(oError, true);
                }
                // Depth follows the highest-numbered non-empty expression rather than a count.
                // Example: if only cGetValue3 is set, nDepth ends at 3.
                nDepth = 1;
            }
            if (!Empty(cGetValue2))
            {
                if ((bGetValue2 = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cGetValue2)) == __Usual._NIL)
                {
                    bGetValue2 = (object)new CodeBlock(new ZeroArgFunc<__Usual>(() => 0), "{|| 0 }");
                    oError = new RpError();
                    oError.Description = rpLangString(4149) + cGetValue2;
                    ShowErrorDlg(oError, true);
                }
                nDepth = 2;
            }
            if (!Empty(cGetValue3))
            {
                if ((bGetValue3 = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cGetValue3)) == __Usual._NIL)
                {
                    bGetValue3 = (object)new CodeBlock(new ZeroArgFunc<__Usual>(() => 0), "{|| 0 }");
                    oError = new RpError();
                    oError.Description = rpLangString(4149) + cGetValue3;
                    ShowErrorDlg(oError, true);
                }
                nDepth = 3;
            }
            if (!Empty(cGetValue4))
            {
                if ((bGetValue4 = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cGetValue4)) == __Usual._NIL)
                {
                    bGetValue4 = (object)new CodeBlock(new ZeroArgFunc<__Usual>(() => 0), "{|| 0 }");
                    oError = new RpError();
                    oError.Description = rpLangString(4149) + cGetValue4;
                    ShowErrorDlg(oError, true);
                }
                nDepth = 4;
            }
            Depth = nDepth;
            // Returns true even when expressions failed; failures are reported only through the
            // error dialog.
            return true;
        }

        public virtual bool IsSymbolCircle()
        {
            return false;
        }

        public virtual bool IsSymbolCircleFilled()
        {
            return false;
        }

        public virtual bool IsSymbolCross1()
        {
            return false;
        }

        public virtual bool IsSymbolCross2()
        {
            return false;
        }

        public virtual bool IsSymbolDiamond()
        {
            return false;
        }

        public virtual bool IsSymbolDiamondFilled()
        {
            return false;
        }

        public virtual bool IsSymbolSquare()
        {
            return false;
        }

        public virtual bool IsSymbolSquareFilled()
        {
            return false;
        }

        public virtual bool IsSymbolStar()
        {
            return false;
        }

        public virtual bool IsSymbolTriangleBottom()
        {
            return false;
        }

        public virtual bool IsSymbolTriangleTop()
        {
            return false;
        }

        public virtual bool IsSymbolTriangleTopFilled()
        {
            return false;
        }

        public virtual bool SetGetValue(__Array aInfo, int nGet)
        {
            return false;
        }

        public virtual bool SetNextGetValue(__Array aInfo)
        {
            return false;
        }

        public virtual unsafe void SetQuadValue(QuadReal8* sQuadValue)
        {
            // Collects the native strings made by String2Psz so the finally block can release them
            // on every exit path, including the early returns.
            List<IntPtr> aClean = new List<IntPtr>();
            try
            {
                // Past the last record the structure is left untouched rather than zeroed.
                if (oGraph.nRecord > oGraph.nLastRec)
                {
                    return;
                }

                ushort norec = (ushort)oGraph.nRecord;

                // A record within range but not yet fetched reports zeros for all four values.
                if (norec > ALen(aData))
                {
                    sQuadValue->r8Value1 = 0;
                    sQuadValue->r8Value2 = 0;
                    sQuadValue->r8Value3 = 0;
                    sQuadValue->r8Value4 = 0;
                    return;
                }

                __Usual aUsual;
                double dValue;
                int nPos = 0;
                if (bGetValue1 != __Usual._NIL)
                {
                    // Fetch packs the row with only the blocks that are set, so each value is read
                    // from the next position in the row rather than by its block number.
                    aUsual = aData[norec - 1, nPos++];
                    if (UsualType(aUsual) == (uint)__UsualType.Date)
                    {
                        // A date is turned into DToS text (YYYYMMDD) with a "000000" time part
                        // appended, and bDateTime2Value converts that into a double. Any other
                        // value is cast to double directly.
                        bDateTime2Value(&dValue, new __Psz(CompilerServices.String2Psz(DToS((__Date)aUsual) + "000000", aClean)));
                        // Slots whose block is unset are not written. Example: with blocks 1 and 3
                        // set and row {10, 20}, r8Value1 becomes 10, r8Value3 becomes 20 and
                        // r8Value2 keeps its prior content.
                        sQuadValue->r8Value1 = dValue;
                    }
                    else
                    {
                        sQuadValue->r8Value1 = (double)aUsual;
                    }
                }

                if (bGetValue2 != __Usual._NIL)
                {
                    aUsual = aData[norec - 1, nPos++];
                    if (UsualType(aUsual) == (uint)__UsualType.Date)
                    {
                        bDateTime2Value(&dValue, new __Psz(CompilerServices.String2Psz(DToS((__Date)aUsual) + "000000", aClean)));
                        sQuadValue->r8Value2 = dValue;
                    }
                    else
                    {
                        sQuadValue->r8Value2 = (double)aUsual;
                    }
                }

                if (bGetValue3 != __Usual._NIL)
                {
                    aUsual = aData[norec - 1, nPos++];
                    if (UsualType(aUsual) == (uint)__UsualType.Date)
                    {
                        bDateTime2Value(&dValue, new __Psz(CompilerServices.String2Psz(DToS((__Date)aUsual) + "000000", aClean)));
                        sQuadValue->r8Value3 = dValue;
                    }
                    else
                    {
                        sQuadValue->r8Value3 = (double)aUsual;
                    }
                }

                if (bGetValue4 != __Usual._NIL)
                {
                    aUsual = aData[norec - 1, nPos++];
                    if (UsualType(aUsual) == (uint)__UsualType.Date)
                    {
                        bDateTime2Value(&dValue, new __Psz(CompilerServices.String2Psz(DToS((__Date)aUsual) + "000000", aClean)));
                        sQuadValue->r8Value4 = dValue;
                    }
                    else
                    {
                        sQuadValue->r8Value4 = (double)aUsual;
                    }
                }
            }
            finally
            {
                // Runs after the early returns as well, so strings allocated before an exception
                // are also freed.
                CompilerServices.String2PszRelease(aClean);
            }
        }

        public virtual void SymbolCircle()
        {
        }

        public virtual void SymbolCircleFilled()
        {
        }

        public virtual void SymbolCross1()
        {
        }

        public virtual void SymbolCross2()
        {
        }

        public virtual void SymbolDiamond()
        {
        }

        public virtual void SymbolDiamondFilled()
        {
        }

        public virtual void SymbolSquare()
        {
        }

        public virtual void SymbolSquareFilled()
        {
        }

        public virtual void SymbolStar()
        {
        }

        public virtual void SymbolTriangleBottom()
        {
        }

        public virtual void SymbolTriangleBottomFilled()
        {
        }

        public virtual void SymbolTriangleTop()
        {
        }

        public virtual void SymbolTriangleTopFilled()
        {
        }

        public virtual void TagUsedFields(__Array aFlds, uint nFlds)
        {
            // All four expressions are passed, empty ones included, so every field any value block
            // refers to gets tagged.
            ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, cGetValue1);
            ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, cGetValue2);
            ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, cGetValue3);
            ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, cGetValue4);
        }

        public virtual void Zap()
        {
            // Clears the collected rows so the next Fetch becomes row 1 and SetQuadValue zeroes
            // records not yet refetched.
            ASize(aData, 0);
        }
    }

    public class rpGraphFont
    {
        public uint hFont;

        public virtual bool Bold
        {
            get { return false; }
            set { }
        }

        public virtual cColor Color
        {
            get { return null; }
            set { }
        }

        public virtual bool Italic
        {
            get { return false; }
            set { }
        }

        public virtual string Name
        {
            get { return ""; }
            set { }
        }

        public virtual bool Underline
        {
            get { return false; }
            set { }
        }

        public rpGraphFont(__Usual dwLLBusinessOwner = default(__Usual), __Usual lifontobject = default(__Usual))
        {
            // Both arguments are converted to uint and passed to oAccess, and its result becomes
            // the font handle.
            hFont = (uint)oAccess((uint)dwLLBusinessOwner, (uint)lifontobject);
        }
    }

    public class rpGraphLegend
    {
        protected GCHandle gch;
        public rpGraph oGraph;
        public uint hLegend;

        public virtual cColor ColorBack
        {
            get { return null; }
            set { }
        }

        public virtual cColor ColorOutLine
        {
            get { return null; }
            set { }
        }

        public virtual bool Visible
        {
            get { return false; }
            set { }
        }

        public virtual bool Destroy()
        {
            // Only the pinned handle is released; the legend holds no other resource here.
            gch.Free();
            return true;
        }

        public virtual bool IsOnBest()
        {
            return false;
        }

        public virtual bool IsOnBottom()
        {
            return false;
        }

        public virtual bool IsOnLeft()
        {
            return false;
        }

        public virtual bool IsOnRight()
        {
            return false;
        }

        public virtual bool IsOnTop()
        {
            return false;
        }

        public virtual void OnBest()
        {
        }

        public virtual void OnBottom()
        {
        }

        public virtual void OnLeft()
        {
        }

        public virtual void OnRight()
        {
        }

        public virtual void OnTop()
        {
        }
    }

    public partial class rpGroup
    {
        public string cName;
        public string cOldName;
        public string cExp;
        public __Usual bBlk;
        public __Symbol symName;
        public rpBand oHeader;
        public rpBand oFooter;
        public __Usual xValue;
        public int nMembers;

        public rpGroup()
        {
            // Fields start as null at construction, so these lines give every group empty strings
            // instead of null for its name and expression texts.
            cName = cName ?? "";
            cOldName = cOldName ?? "";
            cExp = cExp ?? "";
        }

        public virtual object Clone()
        {
            // MemberwiseClone is shallow, so the copy shares oHeader, oFooter and the compiled
            // bBlk with the original.
            return this.MemberwiseClone();
        }

        public virtual bool ExportCfg(rpFileIO oFileIO)
        {
            return false;
        }

        public virtual bool ImportCfg(rpFileIO oFileIO)
        {
            uint nF, nV;
            string cString = "";
            // Sets the ReportPro state before reading, so errors raised during the read are tied
            // to this loading step.
            SetReportProState(4121);
            nF = (uint)Val(oFileIO.Read(2));
            nV = (uint)Val(oFileIO.Read(10));
            cString = oFileIO.Read((int)nV);
            TokenInit(ref cString, XSharp.Core.Functions.Chr(1), false);
            // The record holds the group name first, then the grouping expression.
            cName = TokenNext(ref cString);
            cExp = TokenNext(ref cString);
            return true;
        }

        public virtual bool InitExpressions(rpBaseSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
        {
            Error oError;
            SetReportProState(4135);
            if ((this.bBlk = oSection.ExpBlk(aFlds, nFlds, aVars, nVars, cExp)) == __Usual._NIL)
            {
                // A failed expression becomes a block returning TRUE so PrintInit can still run.
                // Unlike the graph parts, this method reports the failure by returning false.
                bBlk = (object)new CodeBlock(new ZeroArgFunc<__Usual>(() => true), "{|| TRUE}");
                oError = new RpError();
                oError.Description = rpLangString(4026) + cExp;
                ShowErrorDlg(oError, true);
                return false;
            }
            return true;
        }

        public virtual bool PrintInit()
        {
            // Captures the grouping value at the start of printing. bBlk must already be set by
            // InitExpressions, and both bands must exist.
            xValue = ExecuteCodeBlock(bBlk);
            nMembers = 0;
            // The header is marked pending and the footer cleared, so the group opens with its
            // header and no footer is owed yet.
            oHeader.lPrintPending = true;
            oFooter.lPrintPending = false;
            return true;
        }

        public virtual void TagUsedFields(__Array aFlds, uint nFlds)
        {
            ReportPro3_Rdd.Functions.TagUsedFields(aFlds, nFlds, cExp);
        }
    }

    public partial class rpLine : rpRectangle
    {
        public int ArrowStyle;

        public override __Array Attributes
        {
            get { return null; }
        }

        public override __Array MenuOptions
        {
            get { return null; }
        }

        public override int ObjType
        {
            // Identifies line objects among report objects by type code 3.
            get { return 3; }
        }

        public override int HitStretchPoint(cPoint oPoint)
        {
            return 0;
        }

        public override bool ImportCfg(rpFileIO oFileIO, rpSection oSection, __Float nXScale, __Float nYScale, string cDfltPath, string cRptPath, string cDataDict, int nLoadState)
        {
            // The caller's nLoadState is replaced by this object's own load state before the base
            // rectangle loader runs.
            return base.ImportCfg(oFileIO, oSection, nXScale, nYScale, cDfltPath, cRptPath, cDataDict, 4122);
        }

        public override bool InitExpressions(rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars, int nState)
        {
            // As with loading, the passed state is replaced by the line's own state for the base
            // expression setup.
            return base.InitExpressions(oSection, aFlds, nFlds, aVars, nVars, 4136);
        }

        public override bool Paint(DeviceContext oDC, int nYOffset, bool lFocused, bool lProof, bool lFakeBorder, string cReserved)
        {
            return false;
        }

        public override bool PaintSelected(DeviceContext oDC, int nYOffset, bool lFocused)
        {
            return false;
        }

        public override unsafe int Print(rpPrinter oDC, int nXOffset, int nYOffset, int nMaxPos, bool lRePrint, string cReserved)
        {
            // On a reprint nothing is drawn and 0 is returned.
            if (lRePrint)
            {
                return 0;
            }
            else
            {
                ((DeviceContext)oDC)._CreatePen(LeftStyle, LeftThickness, LeftColor);
                // The pen is built from the left-edge style, thickness and colour. The line then
                // runs from (Left, Top) to (Right, Bottom), shifted by the offsets. Example:
                // offsets 100 and 50 with Left 10, Top 20, Right 110 and Bottom 20 draw from (110,
                // 70) to (210, 70).
                VOWin32APILibrary.Functions.MoveToEx(((DeviceContext)oDC).hDC, nXOffset + Left, nYOffset + Top, null);
                VOWin32APILibrary.Functions.LineTo(((DeviceContext)oDC).hDC, nXOffset + Right, nYOffset + Bottom);
                // Reports the bottom print position taken from nPrintBdrBottom rather than from
                // the line's own coordinates.
                return nPrintBdrBottom;
            }
        }

        public virtual void SetLineStyle(__Usual nThickness, __Usual nStyle, __Usual oColor)
        {
        }
    }
}
