/*
 * Shows sample values for one field: InitParams writes the type, length and decimals into the info
 * text, lists up to 100 records, closes the browser and then shows the dialog, returning true when
 * its result is 1.
 */
using System;
using XSharp;
using Classmate;

namespace ReportPro3
{
	public partial class rpFldBrowseDlg : rpDialog
	{
		protected cTextControl oDCInfo;
		protected cListBox oDCDataListBox;
		protected cPushButton oCCCloseBtn;


		public virtual bool InitParams(string cCaption, rpRDDFieldBrowser oBrowser)
		{
			uint nRec = 0;
			string cInfo, cData;

			this.Caption = cCaption;

			oCCCloseBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4004u);

			cInfo = oBrowser.Type;
			// Str pads to width 20 with no decimals and LTrim removes the padding, so a length of
			// 10 shows as 10.
			cInfo += ",  " + ReportPro3_Rdd.Functions.rpLangString(4178u) + " = " + XSharp.Core.Functions.LTrim(XSharp.RT.Functions.Str(new __Usual[] { (__Usual)oBrowser.Length, 20, 0 }));
			cInfo += ",  " + ReportPro3_Rdd.Functions.rpLangString(4179u) + " = " + XSharp.Core.Functions.LTrim(XSharp.RT.Functions.Str(new __Usual[] { (__Usual)oBrowser.Decimals, 10, 0 }));
			oDCInfo.TextValue = cInfo;

			// The pre-increment runs nRec from 1 to 100, and the loop stops earlier at EOF; Close
			// runs in both cases.
			while (++nRec <= 100 && !oBrowser.EOF)
			{
				cData = oBrowser.GetData();
				if (XSharp.RT.Functions.Empty(cData))
				{
					// Empty values get a placeholder so that blank records still show a line.
					cData = "<nil>";
				}
				oDCDataListBox.AddItem(cData, __Usual._NIL);
				oBrowser.Skip();
			}
			oBrowser.Close();

			this.Show(1);
			return this.Result == 1;
		}
	}
}
