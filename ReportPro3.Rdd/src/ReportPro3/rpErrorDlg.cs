/*
 * Modal error message box. InitParams builds the text from a language string for the ReportPro
 * state plus the optional error object. It substitutes a cleaned managed stack trace when the text
 * contains the empty-call-stack marker. The user can copy the text to the clipboard, and the
 * suppression checkbox is hidden unless the caller honours suppression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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
	public partial class rpErrorDlg : rpDialog
	{
		protected cIconControl oDCWarningIcon;
		protected cTextControl oDCErrorMsgText;
		protected cCheckBox oDCSuppressMsgBtn;
		protected cPushButton oCCCloseBtn;
		protected cPushButton oCCCopyBtn;
		public virtual bool SuppressErrors
		{
			get
			{
				return (oDCSuppressMsgBtn.Checked);
			}
		}
		public virtual void CopyBtn()
		{
			{
				System.Windows.Forms.Clipboard.SetText(oDCErrorMsgText.Caption);
			};
		}
		public override void CancelBtn()
		{
			// Stores the checkbox state as the global error-suppression setting before the dialog
			// closes with 0.
			SetReportProErrorSuppression(oDCSuppressMsgBtn.Checked);
			base.CancelBtn();
		}
		public virtual bool InitParams(uint nReportProState, Error oError, bool lHonorSuppress)
		{
			string cString;
			string cTemp;
			bool lFlag;
			// A state of 0 falls back to a fixed default language string.
			lFlag = (nReportProState != 0u);
			if (lFlag)
			{
				cTemp = rpLangString(nReportProState);
			}
			else
			{
				cTemp = rpLangString(4116u);
			}
			// With no error object, the message holds only the prefix and the state text.
			// Otherwise the error's ToString follows after a colon and a line break.
			lFlag = ((__Usual)oError) == __Usual._NIL;
			if (lFlag)
			{
				cString = ((rpLangString(4041u) + cTemp));
			}
			else
			{
				cString = ((rpLangString(4039u) + cTemp) + ": \r\n" + ((object)oError).ToString());
			}
			this.Caption = rpLangString(4101u);
			oDCSuppressMsgBtn.Caption = rpLangString(4020u);
			oCCCloseBtn.Caption = rpLangString(4004u);
			oCCCopyBtn.Caption = rpLangString(4332u);
			lFlag = !lHonorSuppress;
			if (lFlag)
			{
				oDCSuppressMsgBtn.Hide();
			}
			// AtC matches without regard to case. The trace skips two frames, starting above this
			// method's caller, and is cleaned before it replaces the marker.
			lFlag = AtC("-- Empty Call Stack --", cString) != 0u;
			if (lFlag)
			{
				cTemp = "";
				cTemp = new System.Diagnostics.StackTrace(2, false).ToString();
				cTemp = CleanCallStack(cTemp);
				cString = StrTran(new __Usual[] { cString, "-- Empty Call Stack --", cTemp});
			}
			oDCErrorMsgText.Caption = cString;
			this.Show(1);
			return (true);
		}
		/// <summary>
		/// Keeps one line per stack frame, drops runtime-function and reflection frames, and strips
		/// the first word of each line. For example, "   at Foo.Bar()" becomes " Foo.Bar()"
		/// followed by a line break.
		/// </summary>
		public static string CleanCallStack(string cCallStack)
		{
			string[] asStackLines;
			StringBuilder cReturn;
			cReturn = new System.Text.StringBuilder();
			asStackLines = cCallStack.Split(new char[] { '\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
			foreach (string sLine in asStackLines)
			{
				int nPos;
				string cLine;
				cLine = sLine;
				if (cLine.ToUpper().Contains("VULCANRTFUNCS.FUNCTIONS."))
				{
					continue;
				}
				if (cLine.ToUpper().Contains("SYSTEM.REFLECTION."))
				{
					continue;
				}
				if (cLine.ToUpper().Contains("SYSTEM.RUNTIMEMETHODHANDLE."))
				{
					continue;
				}
				cLine = cLine.TrimStart();
				nPos = cLine.IndexOf(" ");
				// A line with no space is kept whole.
				if (nPos >= 0)
				{
					cLine = cLine.Substring((nPos + 1), (cLine.Length - nPos - 1));
				}
				cReturn.Append(" ");
				cReturn.AppendLine(cLine);
			}
			return (cReturn.ToString());
		}
	}
}
