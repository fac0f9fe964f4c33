/*
 * Lets the user pick an index file and tag for one table. InitParams must run first, because it
 * stores the rpRDDTable that every handler reads, fills the edits from cNtx and cNtxTag, and shows
 * the dialog. The tag button is enabled only when an index name is present and the driver ends in
 * CDX or MDX; IndexNameBtn, InitParams and OnEditChange each apply this rule. ValidIndex checks
 * the named file with OpenRDDIndexValid in the table's work area, where OrdName(1) gives a default
 * tag, and both OkBtn and TagNameBtn depend on it.
 */
using System;
using XSharp;
using Classmate;

namespace ReportPro3
{
	public partial class rpIndexChangeDlg : rpDialog
	{
		protected cGroupBox oDCIndexGroupBox;
		protected cSpeedButton oCCIndexNameBtn;
		protected cSingleLineEdit oDCIndexNameEdit;
		protected cGroupBox oDCTagGroupBox;
		protected cSpeedButton oCCTagNameBtn;
		protected cSingleLineEdit oDCTagNameEdit;
		protected cPushButton oCCOkBtn;
		protected cPushButton oCCCancelBtn;
		protected rpRDDTable oTable;


		/// <summary>
		/// Returns the raw edit text, which may be empty, because OkBtn accepts an empty index
		/// without validation.
		/// </summary>
		public virtual string Index
		{
			get { return oDCIndexNameEdit.TextValue; }
		}


		/// <summary>
		/// Returns the tag edit as it stands; ValidIndex or the pickers may have filled it.
		/// </summary>
		public virtual string Tag
		{
			get { return oDCTagNameEdit.TextValue; }
		}


		public virtual void IndexNameBtn()
		{
			cOpenFileDialog dlg;
			// Captured by the validation block and the area evaluations below, so all of them act
			// on the table's own work area.
			uint nArea = (uint)oTable.nArea;
			string cExt, cFileSpec;

			// For example, driver DBFCDX gives CDX, so the first filter is *.CDX with the
			// localized index label, and the second filter lists all files.
			cExt = XSharp.Core.Functions.Upper(XSharp.Core.Functions.Right(oTable.cDriver, 3u));
			cFileSpec = cExt + " " + ReportPro3_Rdd.Functions.rpLangString(4649u); 	// Index
			dlg = new cOpenFileDialog(new __Usual[] { new __Usual((object)this) });
			dlg.Caption = ReportPro3_Rdd.Functions.rpLangString(4680u) + " " + oTable.cAbsName;
			dlg.InitialDirectory = ReportPro3_Rdd.Functions.DefaultDataPath();
			dlg.Filters = new __Array(new __Usual[] {
				(__Usual)new __Array(new __Usual[] { cFileSpec, "*." + cExt }),
				(__Usual)new __Array(new __Usual[] { ReportPro3_Rdd.Functions.rpLangString(4053u), "*.*" })
				});

			// The block checks a chosen file with OpenRDDIndexValid against the table's area; the
			// second argument is only the block's source text.
			dlg.CBValid = new __Usual((object)new CodeBlock2(new UnaryFunction<__Usual, __Usual>(x => ReportPro3_Rdd.Functions.OpenRDDIndexValid((string)x, nArea)), "{|x| OpenRDDIndexValid(x,nArea)}"));

			if (dlg.Show(1))
			{
				oDCIndexNameEdit.TextValue = dlg.File;

				// OrdName(1) is evaluated inside the table's area, once to test it and once to
				// read it; NIL clears the tag, and otherwise the first order name is shown
				// Proper-cased.
				if (XSharp.RT.Functions.IsNil(XSharp.RT.Functions.__AreaEval<__Usual>(nArea, () => XSharp.RT.Functions.OrdName(new __Usual[] { 1 }))))
				{
					oDCTagNameEdit.TextValue = "";
				}
				else
				{
					oDCTagNameEdit.TextValue = XSharp.Core.Functions.Proper((string)XSharp.RT.Functions.__AreaEval<__Usual>(nArea, () => XSharp.RT.Functions.OrdName(new __Usual[] { 1 })));
				}

				// Enable the tag button whenever an index with tags (*.CDX, *.MDX)is assigned
				oCCTagNameBtn.Enabled = XSharp.Core.Functions.Instr(XSharp.Core.Functions.Upper(XSharp.Core.Functions.Right(oTable.cDriver, 3u)), "CDX,MDX");
			}

			return;
		}


		public virtual bool InitParams(rpRDDTable oTable)
		{
			cHelpTopic = "Select Index";
			this.oTable = oTable;
			this.Caption = ReportPro3_Rdd.Functions.rpLangString(4677u);
			oDCIndexGroupBox.Caption = ReportPro3_Rdd.Functions.rpLangString(4679u);
			oDCTagGroupBox.Caption = ReportPro3_Rdd.Functions.rpLangString(4681u);
			oCCOkBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4005u);
			oCCCancelBtn.Caption = ReportPro3_Rdd.Functions.rpLangString(4002u);

			// Fill in the values
			oDCIndexNameEdit.TextValue = this.oTable.cNtx;

			// The edit gets the stored tag only when it is not empty.
			if (XSharp.RT.Functions.Empty(this.oTable.cNtxTag))
			{
				oDCTagNameEdit.TextValue = "";
			}
			else
			{
				oDCTagNameEdit.TextValue = this.oTable.cNtxTag;
			}

			// Without a stored index, any tag is cleared and the tag button is disabled.
			if (XSharp.RT.Functions.Empty(this.oTable.cNtx))
			{
				oDCTagNameEdit.TextValue = "";
				oCCTagNameBtn.Enabled = false;
			}
			else
			{
				// Instr tests whether the three-letter driver suffix occurs in CDX,MDX, so DBFCDX
				// enables the tag button and DBFNTX does not.
				if (XSharp.Core.Functions.Instr(XSharp.Core.Functions.Upper(XSharp.Core.Functions.Right(this.oTable.cDriver, 3u)), "CDX,MDX"))
				{
					oCCTagNameBtn.Enabled = true;
				}
				else
				{
					oCCTagNameBtn.Enabled = false;
				}
			}
			// Focus goes to the index edit before the modal Show; OkBtn ends the dialog with 1,
			// which makes this method return true.
			oDCIndexNameEdit.SetFocus();
			this.Show(1);

			return this.Result == 1;
		}


		public override void OkBtn()
		{
			// An empty index skips validation. Otherwise the index must validate, or the dialog
			// stays open.
			if (XSharp.RT.Functions.Empty(oDCIndexNameEdit.TextValue) || this.ValidIndex())
			{
				this.EndDialog(1);
			}

			return;
		}


		public override int OnEditChange(cControlEvent oEvent)
		{
			if ((object)oEvent.Control == (object)oDCIndexNameEdit)
			{
				// Emptying the index edit clears the tag and disables its button; any other text
				// applies the driver rule again.
				if (XSharp.RT.Functions.Empty(oDCIndexNameEdit.TextValue))
				{
					oDCTagNameEdit.TextValue = "";
					oCCTagNameBtn.Enabled = false;
				}
				else
				{
					if (XSharp.Core.Functions.Instr(XSharp.Core.Functions.Upper(XSharp.Core.Functions.Right(oTable.cDriver, 3u)), "CDX,MDX"))
					{
						oCCTagNameBtn.Enabled = true;
					}
					else
					{
						oCCTagNameBtn.Enabled = false;
					}
				}
			}
			return base.OnEditChange(oEvent);
		}


		public virtual void TagNameBtn()
		{
			rpRDDTagDlg dlg;

			// The tag dialog opens only after ValidIndex succeeds, which may also fill an empty
			// tag from the index.
			if (this.ValidIndex())
			{
				dlg = new rpRDDTagDlg(new __Usual[] { new __Usual((object)this) });
				// Receives the table's stored cNtx rather than the edit text, together with the
				// current tag; a returned tag is Proper-cased.
				if (dlg.InitParams(oTable.nArea, oTable.cNtx, oDCTagNameEdit.TextValue, true))
				{
					oDCTagNameEdit.TextValue = XSharp.Core.Functions.Proper(dlg.Tag);
				}
			}

			return;
		}


		public virtual bool ValidIndex()
		{
			bool lRes = false;
			// Captured by the area evaluations so that OrdName reads the table's own work area.
			uint nArea = (uint)oTable.nArea;
			string cIndexName;
			string cTag;

			// Returns false for an empty name, a missing file, or a failed OpenRDDIndexValid, and
			// each of these clears the tag and disables the tag button; on success the button
			// keeps its state.
			cIndexName = oDCIndexNameEdit.TextValue;
			if (XSharp.RT.Functions.Empty(cIndexName))
			{
				oDCTagNameEdit.TextValue = "";
				oCCTagNameBtn.Enabled = false;
			}
			else
			{
				if (XSharp.Core.Functions.File(cIndexName) && ReportPro3_Rdd.Functions.OpenRDDIndexValid(cIndexName, nArea))
				{
					cTag = oDCTagNameEdit.TextValue;
					// An empty tag is filled with the first order name of the opened index; a
					// non-empty tag is kept as it is.
					if (XSharp.RT.Functions.Empty(cTag))
					{
						// OrdName(1) is evaluated in the table's area, once to test it and once to
						// read it.
						if (XSharp.RT.Functions.Empty(XSharp.RT.Functions.__AreaEval<__Usual>(nArea, () => XSharp.RT.Functions.OrdName(new __Usual[] { 1 }))))
						{
							oDCTagNameEdit.TextValue = "";
						}
						else
						{
							oDCTagNameEdit.TextValue = (string)XSharp.RT.Functions.__AreaEval<__Usual>(nArea, () => XSharp.RT.Functions.OrdName(new __Usual[] { 1 }));
						}
					}
					lRes = true;
				}
				else
				{
					oDCTagNameEdit.TextValue = "";
					oCCTagNameBtn.Enabled = false;
				}
			}

			return lRes;
		}
	}
}
