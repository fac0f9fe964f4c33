/*
 * Builds a crosstab from a report's source records in two scratch work areas, then lets the report
 * walk it. PrepareData or RefreshDataOnTrigger empties both areas and lets the base class read the
 * source. BuildCrossTab then folds each source record into a column area and a row area. The
 * column area holds one record per distinct column value, plus an optional summary column. The row
 * area holds one cell per row and column pair, plus an optional summary cell per row. While
 * lBuildingCT is set, GoTop is routed to the source. Afterwards FirstColumn, NextColumn, SkipNext
 * and SkipPrior keep both area pointers in step for the display properties, and Close releases the
 * areas and deletes their files.
 */
using Classmate;
using Classmate_Function;
using XSharp;
using static XSharp.RT.Functions;
using Functions = ReportPro3_Rdd.Functions;
using System.Diagnostics.CodeAnalysis;

namespace ReportPro3
{
    public partial class rpDataSourceCT : rpDataSource
	{
        /// <summary>
        /// Codes held in nFunction that choose how BuildCrossTab merges values and which label
        /// FunctionName returns.
        /// </summary>
        private const uint RPFUNCTION_AVERAGE = 1;
        private const uint RPFUNCTION_COUNT = 2;
        private const uint RPFUNCTION_MAXIMUM = 3;
        private const uint RPFUNCTION_MINIMUM = 4;
        private const uint RPFUNCTION_TOTAL = 5;

        /// <summary>
        /// Message ids passed to Functions.rpLangString for the summary labels, the compile-error
        /// prefixes and the states set while preparing or skipping.
        /// </summary>
        private const uint RPS_AVERAGE = 4009;
        private const uint RPS_COUNT = 4010;
        private const uint RPS_MAX = 4011;
        private const uint RPS_MIN = 4012;
        private const uint RPS_TOTAL = 4013;
        private const uint RPS_CANTCOMPILE_COL = 4021;
        private const uint RPS_CANTCOMPILE_ROW = 4032;
        private const uint RPS_CANTCOMPILE_FUNC = 4034;
        private const uint RPS_PREPDATA = 4109;
        private const uint RPS_SKIPNEXT = 4112;
        private const uint RPS_SKIPPRIOR = 4113;

        /// <summary>
        /// Table and index file names of the column area, deleted by Close; nColArea is its
        /// work-area number, and 0 means no area is open.
        /// </summary>
        protected string cColTableName;
        protected string cColIndexName;
        protected uint nColArea;
        /// <summary>
        /// Same trio for the row area, which holds the crosstab cells.
        /// </summary>
        protected string cRowTableName;
        protected string cRowIndexName;
        protected uint nRowArea;
        /// <summary>
        /// InitExpressions compiles each non-empty expression string into its matching block; the
        /// data blocks give the grouping keys, and the display blocks give the printed labels,
        /// formatted with the pictures.
        /// </summary>
        public string cColDataExp;
        public __Usual bColDataBlk;
        public string cColDisplayExp;
        public __Usual bColDisplayBlk;
        public string cColDisplayPicture;
        public string cRowDataExp;
        public __Usual bRowDataBlk;
        public string cRowDisplayExp;
        public __Usual bRowDisplayBlk;
        public string cRowDisplayPicture;
        public uint nFunction;
        public string cFunctionDataExp;
        public __Usual bFunctionDataBlk;
        public string cFunctionDisplayPicture;
        /// <summary>
        /// lCalcColSummary makes BuildCrossTab also merge values into each column record;
        /// lCalcRowSummary adds a summary column record and a summary cell per row.
        /// </summary>
        public bool lCalcColSummary;
        public bool lCalcRowSummary;
        /// <summary>
        /// True only while the base class reads the source, so GoTop walks source records instead
        /// of crosstab rows.
        /// </summary>
        protected bool lBuildingCT;
        /// <summary>
        /// Field position in both areas that holds the merged value, chosen by PrepareData from the
        /// type of the function expression's result.
        /// </summary>
        protected uint nCTDataField;

        public virtual string ColumnSummary
        {
            get
            {
                __Usual xRes;
                int     nCnt;
                
                // Reads the merged value of the current column record, which BuildCrossTab fills
                // only when lCalcColSummary is set.
                xRes = this.nColArea._AreaEval(() => FieldGet(nCTDataField));
                // Averages are stored as running sums, so the count divides them here, e.g. a sum
                // of 30 over 4 records shows 7.5; a count of 0 shows 0 instead of dividing.
                if (nFunction == RPFUNCTION_AVERAGE)
                {
                    nCnt = (int)this.nColArea._AreaEval(() => FieldGet(_Field.COUNT));
                    if (nCnt > 0)
                    {
                        xRes = (__Float)xRes / (__Float)nCnt;
                    }
                    else
                    {
                        xRes = 0;
                    }
                }
                return Transform(xRes, this.cFunctionDisplayPicture);
            }
        }

        public virtual string ColumnTitle
        {
            // Label stored for the current column record, or FunctionName for the summary column.
            get { return (string)this.nColArea._AreaEval(() => FieldGet(_Field.LABEL)); }
        }

        public virtual string FunctionName
        {
            get
            {
                // Maps nFunction to its localized label, which BuildCrossTab stores as the summary
                // column's title; any other code falls through to a fixed error text.
                if (this.nFunction == RPFUNCTION_AVERAGE)
                {
                    return Functions.rpLangString((uint)RPS_AVERAGE);
                }
                else if (this.nFunction == RPFUNCTION_COUNT)
                {
                    return Functions.rpLangString((uint)RPS_COUNT);
                }
                else if (this.nFunction == RPFUNCTION_MAXIMUM)
                {
                    return Functions.rpLangString((uint)RPS_MAX);
                }
                else if (this.nFunction == RPFUNCTION_MINIMUM)
                {
                    return Functions.rpLangString((uint)RPS_MIN);
                }
                else if (this.nFunction == RPFUNCTION_TOTAL)
                {
                    return Functions.rpLangString((uint)RPS_TOTAL);
                }
                else
                {
                    return "Internal Error: Please notify AlnoVio Technical Support (55)";
                }
            }
        }

        public virtual string RowDisplayValue
        {
            // Label of the current row-area record, i.e. the row display expression's text for
            // that row.
            get { return (string)this.nRowArea._AreaEval(() => FieldGet(_Field.LABEL)); }
        }

        public virtual string SummaryDisplayValue
        {
            get
            {
                __Usual xRes;

                // Starts from the row record under the pointer, which NextColumn may have left on
                // a cell of an earlier column.
                xRes = this.nRowArea._AreaEval(() => FieldGet(nCTDataField));
               
                // A value is shown only when that cell belongs to the current column (equal padded
                // column values) or the current column is the summary column; otherwise the cell
                // has no data and the empty string is returned.
                if (this.nColArea._AreaEval(() => FieldGet(_Field.SUMMARYFLAG)) == (__Usual)"1" || this.nColArea._AreaEval(() => FieldGet(_Field.COLVALUE)) == this.nRowArea._AreaEval(() => FieldGet(_Field.COLVALUE)))
                {
                    // Same sum-over-count step as ColumnSummary, using the cell's own count.
                    if (nFunction == RPFUNCTION_AVERAGE)
                    {
                        int nCnt = (int)this.nRowArea._AreaEval(() => FieldGet(_Field.COUNT));
                        if (nCnt > 0)
                        {
                            xRes = (__Float)xRes / (__Float)nCnt;
                        }
                        else
                        {
                            xRes = 0;
                        }
                    }
                    return Transform(xRes, this.cFunctionDisplayPicture);
                }
                return "";
            }
        }

        public virtual bool BuildCrossTab(cPrinter oPrinter)
		{
            Codeblock cbCalc;
            bool lRes;
            int x;
            int nCnt;
            string cFill = "";
            string cRowValue = "";
            string cColValue = "";
            __Usual xVal;
            __Usual xRes;

            lRes = true;
			
			// The block merges the stored value x1 with the new value x2; lNew is true for a
			// record's first value, so minimum and maximum take x2 as is instead of comparing it
			// with the empty field.
			if (this.nFunction == RPFUNCTION_MINIMUM)
			{
				cbCalc = new LambdaCodeblock(new TernaryFunction<__Usual, __Usual, __Usual, __Usual>((x1, x2, lNew) => (bool)lNew ? x2 : x1 < x2 ? x1 : x2), "{ |x1,x2,lNew| IIF(lNew,x2,IIF(x1<x2,x1,x2))}");
			}
			else if (this.nFunction == RPFUNCTION_MAXIMUM)
			{
				cbCalc = new LambdaCodeblock(new TernaryFunction<__Usual, __Usual, __Usual, __Usual>((x1, x2, lNew) => (bool)lNew ? x2 : x1 > x2 ? x1 : x2), "{ |x1,x2,lNew| IIF(lNew,x2,IIF(x1>x2,x1,x2))}");
			}
			else if (this.nFunction == RPFUNCTION_TOTAL || this.nFunction == RPFUNCTION_AVERAGE)
			{
				// Average shares the running sum; the division by COUNT happens when the value is
				// displayed.
				cbCalc = new LambdaCodeblock(new TernaryFunction<__Usual, __Usual, __Usual, __Usual>((x1, x2, lNew) => x1 + x2), "{ |x1,x2,lNew| x1+x2}");
			}
			else
			{
				// When PrepareData has picked the COUNT field as the data field, keeping x1 writes
				// back the count that was just incremented.
				cbCalc = new LambdaCodeblock(new TernaryFunction<__Usual, __Usual, __Usual, __Usual>((x1, x2, lNew) => x1), "{ |x1,x2,lNew| x1}"); // Last value wins
			}

            // Raised before the build and lowered after the catch on every path; any exception
            // during the build ends it with lRes false.
            Functions.IncErrorTrapCount();

            try
            {
                x = 0;
                // 64 spaces, the padded width of row and column values, used as the column part of
                // each row's summary key.
                cFill = XSharp.Core.Functions.Space(64);
                // The row-summary column record is appended before any real column, flagged "1"
                // and titled with the function name; the per-record code below returns to it with
                // VoDbGoBottom.
                if (this.lCalcRowSummary)
                {
                    this.nColArea._AreaClosure(() => VoDbAppend(true));
                    this.nColArea._AreaClosure(() => VoDbFieldPut(_Field.SUMMARYFLAG, "1"));
                    this.nColArea._AreaClosure(() => VoDbFieldPut(_Field.LABEL, this.FunctionName));
                }
                // base.GoTop is called directly so the loop walks the source records and not the
                // crosstab rows that this class's GoTop positions.
                base.GoTop(oPrinter);
                while (!this.EOF)
                {
                    // Both keys are padded to 64 characters so seek keys line up, e.g. row "A" and
                    // column "B" give the cell key "A" plus 63 spaces, "0", then "B" plus 63
                    // spaces.
                    cRowValue = PadR(Functions.ExecuteTransformCodeBlock(this.bRowDataBlk, ""), 64, " ");
                    cColValue = PadR(Functions.ExecuteTransformCodeBlock(this.bColDataBlk, ""), 64, " ");
                    xVal = Functions.ExecuteCodeBlock(this.bFunctionDataBlk);
                    // Column records are sought by flag "0" followed by the padded value; a
                    // missing one is appended with its label computed from the current source
                    // record.
                    this.nColArea._AreaClosure(() => VoDbSeek("0" + cColValue, false));
                    if (!this.nColArea._AreaEval(() => Found()))
                    {
                        this.nColArea._AreaClosure(() => VoDbAppend(true));
                        this.nColArea._AreaClosure(() => VoDbFieldPut(_Field.SUMMARYFLAG, "0"));
                        this.nColArea._AreaClosure(() => VoDbFieldPut(_Field.COLVALUE, cColValue));
                        this.nColArea._AreaClosure(() => VoDbFieldPut(_Field.LABEL, Functions.ExecuteTransformCodeBlock(this.bColDisplayBlk, this.cColDisplayPicture)));
                    }
                    // The count is read before it is incremented, so nCnt < 1 tells the merge
                    // block that this is the record's first value.
                    if (this.lCalcColSummary)
                    {
                        nCnt = (int)this.nColArea._AreaEval(() => FieldGet(_Field.COUNT));
                        this.nColArea._AreaClosure(() => VoDbFieldPut(_Field.COUNT, ((int)(nCnt + 1))));
                        xRes = this.nColArea._AreaEval(() => FieldGet(nCTDataField));
                        
                        xRes = cbCalc.Eval(xRes, xVal, nCnt < 1);

                        this.nColArea._AreaClosure(() => VoDbFieldPut(nCTDataField, xRes));
                        if (this.lCalcRowSummary)
                        {
                            // VoDbGoBottom is relied on to land on the summary column record added
                            // before the loop, which also receives every value.
                            this.nColArea._AreaClosure(() => VoDbGoBottom());
                            nCnt = (int)this.nColArea._AreaEval(() => FieldGet(_Field.COUNT));
                            this.nColArea._AreaClosure(() => VoDbFieldPut(_Field.COUNT, ((int)(nCnt + 1))));
                            xRes = this.nColArea._AreaEval(() => FieldGet(nCTDataField));
                            
                            xRes = cbCalc.Eval(xRes, xVal, nCnt < 1);
                          
                            this.nColArea._AreaClosure(() => VoDbFieldPut(nCTDataField, xRes));
                        }
                    }
                    // There is one cell record per row and column pair, keyed row value, "0",
                    // column value; a new cell stores both values and the row label.
                    this.nRowArea._AreaClosure(() => VoDbSeek(cRowValue + "0" + cColValue, false));
                    if (!this.nRowArea._AreaEval(() => Found()))
                    {
                        this.nRowArea._AreaClosure(() => VoDbAppend(true));
                        this.nRowArea._AreaClosure(() => VoDbFieldPut(_Field.SUMMARYFLAG, "0"));
                        this.nRowArea._AreaClosure(() => VoDbFieldPut(_Field.VALUE, cRowValue));
                        this.nRowArea._AreaClosure(() => VoDbFieldPut(_Field.COLVALUE, cColValue));
                        this.nRowArea._AreaClosure(() => VoDbFieldPut(_Field.LABEL, Functions.ExecuteTransformCodeBlock(this.bRowDisplayBlk, this.cRowDisplayPicture)));
                    }
                    // Same count-then-merge step as for columns, applied to the cell.
                    nCnt = (int)this.nRowArea._AreaEval(() => FieldGet(_Field.COUNT));
                    this.nRowArea._AreaClosure(() => VoDbFieldPut(_Field.COUNT, ((int)(nCnt + 1))));
                    xRes = this.nRowArea._AreaEval(() => FieldGet(nCTDataField));

                    xRes = cbCalc.Eval(xRes, xVal, nCnt < 1);

                    this.nRowArea._AreaClosure(() => VoDbFieldPut(nCTDataField, xRes));
                    if (this.lCalcRowSummary)
                    {
                        // Each row's summary cell uses flag "1" and 64 spaces as the column part,
                        // so under this key it follows that row's "0" cells, and NextColumn
                        // reaches it last.
                        this.nRowArea._AreaClosure(() => VoDbSeek(cRowValue + "1" + cFill, false));
                        if (!this.nRowArea._AreaEval(() => Found()))
                        {
                            this.nRowArea._AreaClosure(() => VoDbAppend(true));
                            this.nRowArea._AreaClosure(() => VoDbFieldPut(_Field.SUMMARYFLAG, "1"));
                            this.nRowArea._AreaClosure(() => VoDbFieldPut(_Field.VALUE, cRowValue));
                            this.nRowArea._AreaClosure(() => VoDbFieldPut(_Field.LABEL, Functions.ExecuteTransformCodeBlock(this.bRowDisplayBlk, this.cRowDisplayPicture)));
                        }
                        nCnt = (int)this.nRowArea._AreaEval(() => FieldGet(_Field.COUNT));
                        this.nRowArea._AreaClosure(() => VoDbFieldPut(_Field.COUNT, ((int)(nCnt + 1))));
                        xRes = this.nRowArea._AreaEval(() => FieldGet(nCTDataField));
                        
                        xRes = cbCalc.Eval(xRes, xVal, nCnt < 1);

                        this.nRowArea._AreaClosure(() => VoDbFieldPut(nCTDataField, xRes));
                    }
                    // Quit is polled once every nYieldRate + 1 records, e.g. after the 11th when
                    // nYieldRate is 10; a quit leaves lRes false and leaves the loop.
                    base.SkipNext(oPrinter);
                    x += 1;
                    if (x > Functions.nYieldRate)
                    {
                        if (oPrinter.Quit)
                        {
                            lRes = false;
                            break;
                        }
                        x = 0;
                    }
                }
            }
            catch
            {
                lRes = false;
            }
            Functions.DecErrorTrapCount();
            // On success this class's GoTop runs (lBuildingCT is already false) and puts both
            // areas on their first records; on failure or quit both areas are emptied and BOF and
            // EOF are set, so the report sees no rows.
            if (lRes)
            {
                this.GoTop(oPrinter);
            }
            else
            {
                this.nColArea._AreaClosure(() => VoDbZap());
                this.nRowArea._AreaClosure(() => VoDbZap());
                BOF = true;
                EOF = true;
            }
			return lRes;
		}

        /// <summary>
        /// Runs the base close first, then closes each open area and deletes its files; the cleared
        /// numbers and names make a repeated Close skip those steps.
        /// </summary>
        public override bool Close(__Array aNames)
        {
            base.Close(aNames);
            if (this.nColArea != 0)
            {
                this.nColArea._AreaClosure(() => VoDbCloseArea());
            }
            if (!Empty(this.cColTableName))
            {
                Classmate_Function.Functions.cmDeleteFile(this.cColTableName);
            }
            if (!Empty(this.cColIndexName))
            {
                Classmate_Function.Functions.cmDeleteFile(this.cColIndexName);
            }
            if (this.nRowArea != 0)
            {
                this.nRowArea._AreaClosure(() => VoDbCloseArea());
            }
            if (!Empty(this.cRowTableName))
            {
                Classmate_Function.Functions.cmDeleteFile(this.cRowTableName);
            }
            if (!Empty(this.cRowIndexName))
            {
                Classmate_Function.Functions.cmDeleteFile(this.cRowIndexName);
            }
            this.nColArea = 0;
            this.cColTableName = "";
            this.cColIndexName = "";
            this.nRowArea = 0;
            this.cRowTableName = "";
            this.cRowIndexName = "";
            return true;
        }

		/// <summary>
		/// Always writes the class name "rpDataSourceCT", whatever cClassName is passed.
		/// </summary>
		public override bool ExportCfg(rpFileIO oFileIO, string cClassName="rpDataSource")
		{
			return base.ExportCfg(oFileIO,"rpDataSourceCT");
		}

        /// <summary>
        /// Goes to the first column record and soft-seeks the row area to its current row value,
        /// landing on that row's first cell so NextColumn can advance both in step.
        /// </summary>
        public virtual bool FirstColumn()
        {
            this.nColArea._AreaClosure(() => VoDbGoTop());
            this.nRowArea._AreaClosure(() => VoDbSeek(this.nRowArea._AreaEval(() => FieldGet(_Field.VALUE)), true));
            return true;
        }

        /// <summary>
        /// While the crosstab is being built this defers to the source records; afterwards it tops
        /// both areas and reports whether the row area has any record.
        /// </summary>
        public override bool GoTop(cPrinter oPrinter)
		{
            if (this.lBuildingCT)
            {
                return base.GoTop(oPrinter);
            }
            else
            {
                this.nColArea._AreaClosure(() => VoDbGoTop());
                this.nRowArea._AreaClosure(() => VoDbGoTop());
                EOF = this.nRowArea._AreaEval(() => Eof());
                return !EOF;
            }
        }

		/// <summary>
		/// Compiles each non-empty expression through the section's ExpBlk; a NIL result shows an
		/// error dialog with the message and the expression text but does not stop the remaining
		/// expressions, and the method returns true in every case.
		/// </summary>
		public override bool InitExpressions(rpBaseSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
			base.InitExpressions(oSection,aFlds,nFlds,aVars,nVars);

            Error oErr;
            __Usual xVal;

			if (!Empty(this.cColDataExp))
			{
				this.bColDataBlk = xVal = this.oSection.ExpBlk(aFlds, nFlds, aVars, nVars, this.cColDataExp);
				if (xVal == __Usual._NIL)
				{
					oErr = new RpError();
                    // Column data and column display share this compile message, as the two row
                    // expressions share theirs.
                    oErr.Description = Functions.rpLangString((uint)RPS_CANTCOMPILE_COL) +  this.cColDataExp;
					Functions.ShowErrorDlg(oErr, true);
				}
			}

			if (!Empty(this.cColDisplayExp))
			{
				this.bColDisplayBlk = xVal = this.oSection.ExpBlk(aFlds, nFlds, aVars, nVars, this.cColDisplayExp);
				if (xVal == __Usual._NIL)
				{
					oErr = new RpError();
                    oErr.Description = Functions.rpLangString((uint)RPS_CANTCOMPILE_COL) + this.cColDisplayExp;
					Functions.ShowErrorDlg(oErr, true);
				}
			}

			if (!Empty(this.cRowDataExp))
			{
				this.bRowDataBlk = xVal = this.oSection.ExpBlk(aFlds, nFlds, aVars, nVars, this.cRowDataExp);
				if (xVal == __Usual._NIL)
				{
					oErr = new RpError();
                    oErr.Description = Functions.rpLangString((uint)RPS_CANTCOMPILE_ROW) + this.cRowDataExp;
					Functions.ShowErrorDlg(oErr, true);
				}
			}

			if (!Empty(this.cRowDisplayExp))
			{
				this.bRowDisplayBlk = xVal = this.oSection.ExpBlk(aFlds, nFlds, aVars, nVars, this.cRowDisplayExp);
				if (xVal == __Usual._NIL)
				{
					oErr = new RpError();
                    oErr.Description = Functions.rpLangString((uint)RPS_CANTCOMPILE_ROW) + this.cRowDisplayExp;
					Functions.ShowErrorDlg(oErr, true);
				}
			}

			// Count needs no data expression, so none is compiled for that function.
			if (this.nFunction != RPFUNCTION_COUNT)
			{
				if (!Empty(this.cFunctionDataExp))
				{
					this.bFunctionDataBlk = xVal = this.oSection.ExpBlk(aFlds, nFlds, aVars, nVars, this.cFunctionDataExp);
					if (xVal == __Usual._NIL)
					{
						oErr = new RpError();
                        oErr.Description = Functions.rpLangString((uint)RPS_CANTCOMPILE_FUNC) + this.cFunctionDataExp;
						Functions.ShowErrorDlg(oErr, true);
					}
				}
			}

			return true;
		}

        public virtual bool NextColumn()
        {
            string cVal = "";

            // Moves to the next column record and returns false past the last one; the row pointer
            // then follows so it stays on the cell matching this column.
            this.nColArea._AreaClosure(() => VoDbSkip(1));
            if (this.nColArea._AreaEval(() => Eof()))
            {
                return false;
            }
            // The row pointer advances when its cell belongs to an earlier column, or when the
            // column reached is the summary column and the cell is not a summary cell.
            if ((this.nColArea._AreaEval(() => FieldGet(_Field.SUMMARYFLAG)) == (__Usual)"1"
                && !(this.nRowArea._AreaEval(() => FieldGet(_Field.SUMMARYFLAG)) == (__Usual)"1"))
                || this.nColArea._AreaEval(() => FieldGet(_Field.COLVALUE)) > this.nRowArea._AreaEval(() => FieldGet(_Field.COLVALUE)))
            {
                cVal = (string)this.nRowArea._AreaEval(() => FieldGet(_Field.VALUE));
                this.nRowArea._AreaClosure(() => VoDbSkip(1));
                // If the next record belongs to another row, step back so the pointer stays on
                // this row's last cell.
                if (!(cVal == (string)this.nRowArea._AreaEval(() => FieldGet(_Field.VALUE))))
                {
                    this.nRowArea._AreaClosure(() => VoDbSkip(-1));
                }
            }
            return true;
        }

        public override bool PrepareData(bool lSample, cPrinter oPrinter)
        {
            string cType = "";
            bool lRes;

            Functions.SetReportProState((uint)RPS_PREPDATA);
            this.nColArea._AreaClosure(() => VoDbZap());
            this.nRowArea._AreaClosure(() => VoDbZap());
            // Evaluates the function expression once and picks the data field by the value's type:
            // dates use DATETOTAL, numbers TOTAL, count with any other type COUNT, and everything
            // else INTTOTAL.
            cType = ValType(Functions.ExecuteCodeBlock(this.bFunctionDataBlk));
            if (cType == "D")
            {
                this.nCTDataField = _Field.DATETOTAL;
            }
            else if (cType == "N")
            {
                this.nCTDataField = _Field.TOTAL;
            }
            else if (this.nFunction == RPFUNCTION_COUNT)
            {
                this.nCTDataField = _Field.COUNT;
            }
            else
            {
                this.nCTDataField = _Field.INTTOTAL;
            }
            // Makes GoTop defer to the source while the base prepares it.
            this.lBuildingCT = true;
            lRes = base.PrepareData(lSample, oPrinter);
            this.lBuildingCT = false;
            // Sample runs skip the build, which leaves both emptied areas empty.
            if (lRes && !lSample)
            {
                return this.BuildCrossTab(oPrinter);
            }
            else
            {
                return lRes;
            }
        }

        /// <summary>
        /// Rebuilds like PrepareData, but keeps the data field chosen by the last PrepareData and
        /// builds regardless of the base refresh result.
        /// </summary>
        public override bool RefreshDataOnTrigger(cPrinter oPrinter)
        {
            Functions.SetReportProState((uint)RPS_PREPDATA);

            this.nColArea._AreaClosure(() => VoDbZap());
            this.nRowArea._AreaClosure(() => VoDbZap());

            this.lBuildingCT = true;
            base.RefreshDataOnTrigger(oPrinter);
            this.lBuildingCT = false;
            return BuildCrossTab(oPrinter);
        }

        /// <summary>
        /// Advances the row area past every record sharing the current row value, i.e. past one
        /// row's cells and summary cell, onto the next row's first record; EOF then reports whether
        /// any row is left.
        /// </summary>
        public virtual bool SkipNext()
        {
            string cVal = "";

            Functions.SetReportProState((uint)RPS_SKIPNEXT);
            cVal = (string)this.nRowArea._AreaEval(() => FieldGet(_Field.VALUE));
            while (this.nRowArea._AreaEval(() => FieldGet(_Field.VALUE)) == (__Usual)cVal && !this.nRowArea._AreaEval(() => Eof()))
            {
                this.nRowArea._AreaClosure(() => VoDbSkip(1));
            }
            BOF = false;
            EOF = this.nRowArea._AreaEval(() => Eof());
            return !EOF;
        }

        /// <summary>
        /// At the start of the row area it only sets BOF; otherwise it steps back while the row
        /// value matches and stops on the previous row's last record or at the beginning, returning
        /// true in both cases.
        /// </summary>
        public override bool SkipPrior()
        {
            string cVal = "";

            if (this.nRowArea._AreaEval(() => Bof()))
            {
                BOF = true;
                return false;
            }
            else
            {
                Functions.SetReportProState((uint)RPS_SKIPPRIOR);
                cVal = (string)this.nRowArea._AreaEval(() => FieldGet(_Field.VALUE));
                while (this.nRowArea._AreaEval(() => FieldGet(_Field.VALUE)) == (__Usual)cVal && !this.nRowArea._AreaEval(() => Bof()))
                {
                    this.nRowArea._AreaClosure(() => VoDbSkip(-1));
                }
                BOF = this.nRowArea._AreaEval(() => Bof());
                EOF = this.nRowArea._AreaEval(() => Eof());
                return true;
            }

        }

        /// <summary>
        /// Adds the fields named in the five crosstab expressions to those the base marks as used.
        /// </summary>
        public override void TagUsedFields(__Array aFlds, uint nFlds)
        {
            base.TagUsedFields(aFlds, nFlds);
            Functions.TagUsedFields(aFlds, nFlds, this.cColDataExp);
            Functions.TagUsedFields(aFlds, nFlds, this.cColDisplayExp);
            Functions.TagUsedFields(aFlds, nFlds, this.cRowDataExp);
            Functions.TagUsedFields(aFlds, nFlds, this.cRowDisplayExp);
            Functions.TagUsedFields(aFlds, nFlds, this.cFunctionDataExp);
        }

        /// <summary>
        /// Field positions in both scratch tables: flag "1" marks summary records, VALUE and
        /// COLVALUE hold padded keys, LABEL holds display text, three typed merged values follow,
        /// and COUNT counts the values merged into each record.
        /// </summary>
        private static class _Field
        {
            public const uint SUMMARYFLAG = 1;
            public const uint VALUE = 2;
            public const uint COLVALUE = 3;
            public const uint LABEL = 4;
            public const uint TOTAL = 5;
            public const uint INTTOTAL = 6;
            public const uint DATETOTAL = 7;
            public const uint COUNT = 8;
        }

    } // class rpDataSourceCT
} // namespace
