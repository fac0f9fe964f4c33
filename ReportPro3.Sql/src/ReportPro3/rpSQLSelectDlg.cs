/*
 * Collects the parts of a SQL SELECT on a select tab and a parameter tab, shows the assembled
 * statement on a third tab, and can test-run it against the query's connection. The text
 * properties read the select tab's controls. OnTabControlSelectionChange and TestBtn build the
 * statement through CreateSQLSelectStatement with the same order-by and DISTINCT rules. InitParams
 * must run first, because it stores oSQLQuery, sets the captions, initialises both tabs and then
 * shows the dialog. OnClose copies the parameter list into a field so that SQLParams can still
 * answer once the window handle is zero.
 */
using System;

using XSharp;
using ReportPro3;
using Classmate;

namespace ReportPro3
{
	// rpSQLSelectDlg
	public partial class rpSQLSelectDlg : rpDialog
	{
        protected cTabControl oDCTabControl;
        protected rpSQLSelectTab oTPRPSQLSELECTTAB;
        protected rpSQLParamTab oTPRPSQLPARAMTAB;
        protected rpSQLShowSQLTab oTPRPSQLSHOWSQLTAB;
        protected cPushButton oCCTestBtn;
        protected cPushButton oCCOKBtn;
        protected cPushButton oCCCancelBtn;
        protected rpSQLQuery oSQLQuery;
        /// <summary>
        /// Parameter list copied at close: the parameter tab's list when Result is 1, null
        /// otherwise.
        /// </summary>
        protected __Array aSQLParams;

        /// <summary>
        /// Every text property trims its control, so a blank entry yields an empty string, which
        /// the Empty checks below treat as not given.
        /// </summary>
        public virtual string Delimiter => XSharp.Core.Functions.AllTrim(((cTextControl)oTPRPSQLSELECTTAB.oDCDelimiterEdit).TextValue);
        public virtual bool Distinct => oTPRPSQLSELECTTAB.oDCDistinctBtn.Checked;
        public virtual string Filter => XSharp.Core.Functions.AllTrim(((cTextControl)oTPRPSQLSELECTTAB.oDCFilterEdit).TextValue);
        public virtual string From => XSharp.Core.Functions.AllTrim(((cTextControl)oTPRPSQLSELECTTAB.oDCTablesEdit).TextValue);
        public virtual string GroupBy => XSharp.Core.Functions.AllTrim(((cTextControl)oTPRPSQLSELECTTAB.oDCGroupByEdit).TextValue);
        public virtual string Having => XSharp.Core.Functions.AllTrim(((cTextControl)oTPRPSQLSELECTTAB.oDCHavingEdit).TextValue);
        public virtual bool NullAsDefault => oTPRPSQLSELECTTAB.oDCNullAsDefault.Checked;
        public virtual string OrderBy => XSharp.Core.Functions.AllTrim(((cTextControl)oTPRPSQLSELECTTAB.oDCSortEdit).TextValue);
        public virtual __Array SQLParams
        { get
		    {
                // While the window exists, parameters come live from the tab; with hWnd zero the
                // copy from OnClose is returned, null after a cancel.
                if ( hWnd == IntPtr.Zero )
                    return aSQLParams;
			    else
                    return oTPRPSQLPARAMTAB.SQLParams;
            }
        }
        public virtual rpSQLQuery SQLQuery => oSQLQuery;
        public virtual string SQLUnion => XSharp.Core.Functions.AllTrim(((cTextControl)oTPRPSQLSELECTTAB.oDCUnionEdit).TextValue);
        public virtual string UserCols => XSharp.Core.Functions.AllTrim(((cTextControl)oTPRPSQLSELECTTAB.oDCColEdit).TextValue);
        public virtual string Where => XSharp.Core.Functions.AllTrim(((cTextControl)oTPRPSQLSELECTTAB.oDCRelEdit).TextValue);

        // rpSQLSelectDlg
        public virtual bool InitParams(rpSQLQuery oSQLQuery )
        {
            cHelpTopic = "SQL Select Statement";

            Caption = ReportPro3_Rdd.Functions.rpLangString(4873u);
            oCCTestBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4890u);
            oCCOKBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4005u);
            oCCCancelBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4002u);

            oDCTabControl.SetTabCaption( 0u, ReportPro3_Rdd.Functions.rpLangString(5052u) );
            oDCTabControl.SetTabCaption( 1u, ReportPro3_Rdd.Functions.rpLangString(5053u) );
            oDCTabControl.SetTabCaption( 2u, ReportPro3_Rdd.Functions.rpLangString(5054u) );
            
            // Stored before the tabs are initialised and before Show, since the tab handler and
            // TestBtn read oSQLQuery.
            this.oSQLQuery = oSQLQuery;
         
            oTPRPSQLSELECTTAB.InitParams(oSQLQuery);
            oTPRPSQLPARAMTAB.InitParams(oSQLQuery);
            
            Show(1);
            
            // True only when Result equals 1 once Show returns.
            return (Result == 1);
        }

        // rpSQLSelectDlg
		public override int OnClose(cEvent oEvent)
		{
			// With Result 1 the tab's list is kept; any other Result clears the copy, so SQLParams
			// then yields null.
			if ( Result == 1 )
				aSQLParams = oTPRPSQLPARAMTAB.SQLParams;
			else
				aSQLParams = null;
			return base.OnClose(oEvent);
		}

        // rpSQLSelectDlg
		public override int OnTabControlSelectionChange(cTabControlSelectionChangeEvent oEvent)
		{ 
            string cOrderBy = String.Empty, cDelim = String.Empty, cSQLQuery = String.Empty;
			bool lDistinct = false;
			rpDataSource oDataSource = null;
			__Array aExtraBoth = __Array.__ArrayNew(0);

			// The statement is rebuilt only after the change completes (not while IsChanging) and
			// only when the show-SQL tab is the one now selected.
			if ( !oEvent.IsChanging && oDCTabControl.SelectedTabPage == oTPRPSQLSHOWSQLTAB ) 
			{
				cOrderBy = OrderBy;
				// A blank user order-by falls back to the data source's sort order, but only when
				// this query is the data source's primary and that sort order has entries.
				if ( XSharp.RT.Functions.Empty(cOrderBy) )
				{
					lDistinct = false;
					oDataSource = oSQLQuery.oDataSource;
					if ( oDataSource.oPrimary == oSQLQuery && XSharp.RT.Functions.ALen(oDataSource.aSortOrder) > 0 ) 
					{
						// The query's column delimiter is swapped for the dialog's Delimiter just
						// for BuildOptimizedSort and then put back, so the stored query keeps its
						// own delimiter.
						cDelim = oSQLQuery.cSQLColDelim;
						oSQLQuery.cSQLColDelim = Delimiter;
						cOrderBy = oSQLQuery.BuildOptimizedSort(oDataSource.aSortOrder, oDataSource.lUniqueSort);
						oSQLQuery.cSQLColDelim = cDelim;
						// The unique-sort flag becomes DISTINCT only if a sort clause was
						// produced; the Distinct checkbox forces DISTINCT either way, while a
						// user-typed order-by uses the checkbox alone.
						if ( !XSharp.RT.Functions.Empty(cOrderBy) )
							lDistinct = oDataSource.lUniqueSort;
					}
					if ( Distinct )
						lDistinct = true;
				}
				else
					lDistinct = Distinct;

				// Differs from TestBtn's call in the second flag and in passing SQLParams without
				// evaluating the parameter blocks first.
				cSQLQuery = ReportPro3_Sql.Functions.CreateSQLSelectStatement(false, true, lDistinct, 
				                                                UserCols, oSQLQuery.aFlds, From, 
				                                                Where, Filter, GroupBy, Having, 
				                                                SQLUnion, cOrderBy, Delimiter, SQLParams, aExtraBoth);
				((cTextControl)oTPRPSQLSHOWSQLTAB.oDCSQLEdit).TextValue = cSQLQuery;
			}

			return base.OnTabControlSelectionChange(oEvent);
		}

        // rpSQLSelectDlg
        public virtual void TestBtn()
        {
            // This local aSQLParams hides the field of the same name.
            __Array aSQLParams = __Array.__ArrayNew(0), aExtraBoth = __Array.__ArrayNew(0);
            uint nPos, nLimit;
            rpSQLParameter oParam;
            string cOrderBy = String.Empty;
			string cDelim = String.Empty;
            string cSQLQuery = String.Empty;
	        bool lDistinct = false;
	        cPointer oPointer;
	        rpSQLStatement oSQL;
			Error oError;
			rpDataSource oDataSource = oSQLQuery.oDataSource;
			
			aSQLParams = this.SQLParams;
			nLimit = XSharp.RT.Functions.ALen(aSQLParams);
			// Each parameter's code block is evaluated and its result stored through SetValue
			// before the statement is built; the loop counts from 1, hence the index nPos-1.
			for ( nPos = 1 ; nPos <= nLimit ; nPos++ )
			{
				oParam = (rpSQLParameter)__Usual.ToObject(aSQLParams[ (int)nPos-1 ]);
			
				oParam.SetValue( ReportPro3_Rdd.Functions.ExecuteCodeBlock(oParam.bBlk), 0);
			}
			
			cOrderBy = OrderBy;
			if ( XSharp.RT.Functions.Empty(cOrderBy) )
			{
				lDistinct = false;
				oDataSource = oSQLQuery.oDataSource;
				if ( oDataSource.oPrimary == oSQLQuery && XSharp.RT.Functions.ALen(oDataSource.aSortOrder) > 0 ) 
				{
					cDelim = oSQLQuery.cSQLColDelim;
					oSQLQuery.cSQLColDelim = Delimiter;
					cOrderBy = oSQLQuery.BuildOptimizedSort(oDataSource.aSortOrder, oDataSource.lUniqueSort);
					oSQLQuery.cSQLColDelim = cDelim;
					if ( !XSharp.RT.Functions.Empty(cOrderBy) )
						lDistinct = oDataSource.lUniqueSort;
				}
				if ( Distinct )
					lDistinct = true;
			}
			else
				lDistinct = Distinct;

			// The same aExtraBoth array given to CreateSQLSelectStatement is passed on to Execute.
			cSQLQuery = ReportPro3_Sql.Functions.CreateSQLSelectStatement(false, false, lDistinct, 
				                                                UserCols, oSQLQuery.aFlds, From, 
				                                                Where, Filter, GroupBy, Having, 
				                                                SQLUnion, cOrderBy, Delimiter, aSQLParams, aExtraBoth);

	        // The current pointer is saved and put back after the statement is closed.
	        oPointer = Pointer;
            Pointer = new cPointer(32514);
            oSQL = new rpSQLStatement(oSQLQuery.oConnection);
            oSQL.SetStatementOption(1, 1u);
            if ( oSQL.Execute(cSQLQuery, aExtraBoth) )
            {
				ReportPro3_Rdd.Functions.InfoMsg(this, ReportPro3_Rdd.Functions.rpLangString(5063u), ReportPro3_Rdd.Functions.rpLangString(4876u));
			}
			else
			{
				// On failure the message shows the statement's Error description; on success an
				// informational message is shown instead.
				oError = oSQL.Error;
				ReportPro3_Rdd.Functions.ErrorMsg(this, ReportPro3_Rdd.Functions.rpLangString(5063u), oError.Description);
			}
            // Closed on both the success and the failure path.
            oSQL.Close();
            Pointer = oPointer;
        }
	} // rpSQLSelectDlg
} // ReportPro3
