/*
 * Lists the tables of an SQL connection so one can be picked. InitParams stores the connection,
 * sets the captions, fills the list through GetTables, selects the first entry and shows the
 * dialog. Table returns the displayed text, which may be qualified, and TableName returns the bare
 * name kept as each item's value. Double-clicking the list acts like the OK button.
 */
using System;
using System.Linq;

using XSharp;
using ReportPro3;
using Classmate;

namespace ReportPro3
{
	// rpSQLTablesDlg
	public partial class rpSQLTablesDlg : rpDialog
	{
        protected cTextControl oDCConnectionText;
        protected cTextControl oDCConnectionNameText;
        protected cTextControl oDCTableText;
        protected cListBox oDCTablesListBox;
        protected cPushButton oCCOkBtn;
        protected cPushButton oCCCancelBtn;
        protected rpSQLConnection oConnection;

        /// <summary>
        /// With no selection (CurrentItemNo negative) both Table and TableName return an empty
        /// string.
        /// </summary>
        public virtual string Table
	    { get
            {
			    if ( oDCTablesListBox.CurrentItemNo < 0 )
				    return String.Empty;
                else
                    return oDCTablesListBox.CurrentItem;
		    }
        }
        public virtual string TableName
	    { get
            {
			    if ( oDCTablesListBox.CurrentItemNo < 0 )
				    return String.Empty;
			    else
				    return (string)oDCTablesListBox.CurrentItemValue;
		    }
        }

        // rpSQLTablesDlg
        public virtual void GetTables()
        {
            cPointer oPointer = Pointer;
            Pointer = new cPointer(32514);
            rpSQLListTables oTable = new rpSQLListTables(oConnection);
            // Executed with all NIL arguments; each row is read by field number until Eof.
            oTable.Execute(__Usual._NIL, __Usual._NIL, __Usual._NIL, __Usual._NIL);
	        while ( oTable.Eof == false )
	        {
		        // Rows whose third field is empty are skipped; a non-empty second field is put in
		        // front with a dot, so "sales" and "Orders" show as sales.Orders while the item
		        // value stays Orders.
		        if ( !XSharp.RT.Functions.Empty(oTable.FieldGet(3u)) )
		        {
			        if ( XSharp.RT.Functions.Empty(oTable.FieldGet(2u)) )
				        oDCTablesListBox.AddItem((string)oTable.FieldGet(3u), oTable.FieldGet(3u));
					else
				        oDCTablesListBox.AddItem((string) ( oTable.FieldGet(2u) + (__Usual)"." + oTable.FieldGet(3u) ), oTable.FieldGet(3u));
				}
				oTable.Skip(1);
			}
            oTable.Close();
            // The saved pointer is put back after the listing is closed.
            Pointer = oPointer;
		}

        // rpSQLTablesDlg
        public virtual bool InitParams(rpSQLConnection oConnection )
        {
	        // Stored before GetTables runs, because GetTables lists tables from this connection.
	        this.oConnection = oConnection;

			Caption = ReportPro3_Rdd.Functions.rpLangString(4067u);
			oDCConnectionText.Caption = ReportPro3_Rdd.Functions.rpLangString(4065u);
			oDCConnectionNameText.Caption = oConnection.DataSource;
			oDCTableText.Caption = ReportPro3_Rdd.Functions.rpLangString(4279u);
			oCCOkBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4005u);
			oCCCancelBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4002u);

            GetTables();
               
			// Puts the first listed table in the selection before the dialog is shown.
			oDCTablesListBox.CurrentItemNo = 0;

			Show(1);
			return (Result == 1);
		}

        public override int OnControlClick(cControlClickEvent oEvent)
		{
			// A double-click on the table list calls OkBtn, and the base handler still runs
			// afterwards.
			if ( oEvent.IsDoubleClick && ((cControlEvent)oEvent).Control == oDCTablesListBox )
				OkBtn();
			return base.OnControlClick(oEvent);
		}
	} // rpSQLTablesDlg
} // ReportPro3
