/*
 * Lists the tables in a data-dictionary INI file's "TABLES" section and lets the user pick one,
 * optionally filtered by driver and by technology prefix. Each kept item stores the entry's
 * comma-separated value with the key's first three characters appended as an extra field. The
 * TableName, Table, Driver and ClassName properties read fields of the selected item through
 * _GetTableAttribute. As in the index dialog, no matches disables OK and a single match is
 * accepted without showing the dialog.
 */
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using Classmate;
using static Classmate_Function.Functions;
using static Classmate_Gui.Functions;
using static ReportPro3_Rdd.Functions;


namespace ReportPro3
{
	public partial class rpDDTableSelectDlg : rpDialog
	{
		protected cListBox oDCTableList;
		protected cPushButton oCCOkBtn;
		protected cPushButton oCCCancelBtn;
		/// <summary>
		/// Field 5 is the appended key prefix only when the stored value holds exactly four fields.
		/// For example, a value of "A,B,C,D" from key "SQLX" becomes "A,B,C,D,SQL", which maps to
		/// "rpSQLQuery". Any prefix other than "SQL" or "JAS" maps to "rpRDDTable".
		/// </summary>
		public virtual string ClassName
		{
			get
			{
				string cDriver;
				cDriver = _GetTableAttribute(5u);
				if (cDriver == "SQL")
				{
					return ("rpSQLQuery");
				}
				else if (cDriver == "JAS")
				{
					return ("rpJasQuery");
				}
				return ("rpRDDTable");
			}
		}
		public virtual string Driver
		{
			get
			{
				return (_GetTableAttribute(4u));
			}
		}
		public virtual string Table
		{
			get
			{
				return (_GetTableAttribute(3u));
			}
		}
		public virtual string TableName
		{
			get
			{
				return (_GetTableAttribute(1u));
			}
		}
		public virtual string _GetTableAttribute(uint nAttribute)
		{
			string cSep;
			string cItem;
			if (oDCTableList.CurrentItemNo < 0)
			{
				return ("");
			}
			cSep = ",";
			cItem = (string)oDCTableList.CurrentItemValue;
			return (AllTrim(Classmate_Gui.Functions.Token(ref cItem, ref cSep, nAttribute)));
		}
		public virtual bool InitParams(string cDataDict, string cDriver, string cTechnology)
		{
			cIniFile oIni;
			__Array aINI;
			uint nCount;
			uint i;
			string cSep;
			string cTemp;
			string cName;
			string cTable;
			string cTDriver;
			string cRDDTech;
			this.Caption = rpLangString(4983u);
			oCCOkBtn.Caption = rpLangString(4005u);
			oCCCancelBtn.Caption = rpLangString(4002u);
			cDataDict = UpperTrim(cDataDict);
			cDriver = UpperTrim(cDriver);
			cTechnology = UpperTrim(cTechnology);
			oIni = new cIniFile(cDataDict);
			aINI = oIni.GetSection("TABLES");
			nCount = ALen(aINI);
			cSep = ",";
			for (i = 1u; i <= nCount; i += 1u)
			{
				cTemp = (string)aINI[(int)i - 1, 1];
				cName = Classmate_Gui.Functions.Token(ref cTemp, ref cSep, 1u);
				cTable = Classmate_Gui.Functions.Token(ref cTemp, ref cSep, 2u);
				cTDriver = UpperTrim(Classmate_Gui.Functions.Token(ref cTemp, ref cSep, 4u));
				// Column 0 is the entry key. Its first three characters, upper-cased, serve as the
				// technology code.
				cRDDTech = UpperTrim(Left((string)aINI[(int)i - 1, 0], 3u));
				if (!Empty(cTable))
				{
					cName = (cName + " - " + cTable);
				}
				// An empty driver or technology argument turns off that filter. Otherwise the
				// entry must match exactly after both sides are upper-cased.
				if (((cDriver == "") || (cTDriver == cDriver)) && ((cTechnology == "") || (cTechnology == cRDDTech)))
				{
					// The technology code is appended after the original value, so field positions
					// 1 to 4 stay the same as in the INI file.
					cTemp = ((string)aINI[(int)i - 1, 1] + "," + cRDDTech);
					oDCTableList.AddItem(cName, cTemp);
				}
			}
			oDCTableList.CurrentItemNo = 0;
			// ItemCount is used rather than the section length because filtering may have dropped
			// entries.
			if (oDCTableList.ItemCount == 0)
			{
				oCCOkBtn.Enabled = false;
			}
			else if (oDCTableList.ItemCount == 1)
			{
				this.EndDialog(1);
				return (true);
			}
			this.Show(1);
			return (this.Result == 1);
		}
		public override int OnControlClick(cControlClickEvent oEvent)
		{
			if (oEvent.IsDoubleClick & oEvent.IsLeftButton)
			{
				if (oEvent.Control == oDCTableList)
				{
					this.EndDialog(1);
				}
			}
			return (base.OnControlClick(oEvent));
		}
	}
}
