/*
 * Shows the index entries stored in a data-dictionary INI file for one table and lets the user
 * pick one. InitParams fills the list from the "<TABLE>:INDEXES" section, keeping each entry's
 * full comma-separated value as the item value and its first field as the label. The Index and Tag
 * properties then read the second and third fields of the selected item through
 * _GetIndexAttribute. An empty section disables OK, and a single entry is accepted without showing
 * the dialog.
 */
using System;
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
	public partial class rpDDIndexSelectDlg : rpDialog
	{
		protected cListBox oDCIndexList;
		protected cPushButton oCCOkBtn;
		protected cPushButton oCCCancelBtn;
		public virtual string Index
		{
			get
			{
				return (_GetIndexAttribute(2u));
			}
		}
		public virtual string Tag
		{
			get
			{
				return (_GetIndexAttribute(3u));
			}
		}
		/// <summary>
		/// Returns the nAttribute-th comma-separated field of the selected item's stored value,
		/// trimmed, or "" when nothing is selected (CurrentItemNo below zero).
		/// </summary>
		public virtual string _GetIndexAttribute(uint nAttribute)
		{
			string cSep;
			string cItem;
			if (oDCIndexList.CurrentItemNo < 0)
			{
				return ("");
			}
			cSep = ",";
			cItem = (string)oDCIndexList.CurrentItemValue;
			return (AllTrim(Classmate_Gui.Functions.Token(ref cItem, ref cSep, nAttribute)));
		}
		public virtual bool InitParams(string cDataDict, string cTableName)
		{
			cIniFile oIni;
			__Array aINI;
			uint nCount;
			uint i;
			string cSep;
			string cTemp;
			string cName;
			this.Caption = rpLangString(4677u);
			oCCOkBtn.Caption = rpLangString(4005u);
			oCCCancelBtn.Caption = rpLangString(4002u);
			cDataDict = UpperTrim(cDataDict);
			cTableName = UpperTrim(cTableName);
			oIni = new cIniFile(cDataDict);
			aINI = oIni.GetSection((cTableName + ":INDEXES"));
			nCount = ALen(aINI);
			cSep = ",";
			for (i = 1u; i <= nCount; i += 1u)
			{
				// Column 1 of each section row holds the entry's value string.
				cTemp = (string)aINI[(int)i - 1, 1];
				cName = Classmate_Gui.Functions.Token(ref cTemp, ref cSep, 1u);
				oDCIndexList.AddItem(cName, cTemp);
			}
			// Selecting item 0 first means that when there is exactly one entry, the Index and Tag
			// properties read that entry after EndDialog returns without the dialog being shown.
			oDCIndexList.CurrentItemNo = 0;
			if (nCount == 0u)
			{
				oCCOkBtn.Enabled = false;
			}
			else if (nCount == 1u)
			{
				this.EndDialog(1);
				return (true);
			}
			this.Show(1);
			return (this.Result == 1);
		}
		public override int OnControlClick(cControlClickEvent oEvent)
		{
			// A left double-click on the list accepts the clicked entry, the same as OK.
			if (oEvent.IsDoubleClick & oEvent.IsLeftButton)
			{
				if (oEvent.Control == oDCIndexList)
				{
					this.EndDialog(1);
				}
			}
			return (base.OnControlClick(oEvent));
		}
	}
}
