using Classmate;
using XSharp;
using ReportPro3_Rdd;
using Classmate_Function;
namespace ReportPro3
{
	/*
	Properties
	Set from outside, used from others rpwFieldsTab, for example.
	(duplicates methods above, but didn't want to run the code...)
	*/
	public class rpwStyleTab : rpwBaseTab
	{
		protected cGroupBox oDCOptionsGroup;

		protected cRadioButton oCCTableViewBtn;

		protected cRadioButton oCCFormViewBtn;

		protected cCheckBox oDCTitleSectionBtn;

		protected cCheckBox oDCSummarySectionBtn;

		protected cCheckBox oDCTitleTextBtn;

		protected cTextControl oDCDateFieldText;

		protected cComboBox oDCDateFieldCombo;

		protected cTextControl oDCPgNoFieldText;

		protected cComboBox oDCPageNoCombo;

		protected cGroupBox oDCFontGroupBox;

		protected cTextControl oDCTitleFontText;

		protected cSingleLineEdit oDCTitleFontEdit;

		protected cSpeedButton oCCTitleFontBtn;

		protected cTextControl oDCFieldFontText;

		protected cSingleLineEdit oDCFieldFontEdit;

		protected cSpeedButton oCCFieldFontBtn;

		protected cTextControl oDCLabelFontText;

		protected cSingleLineEdit oDCLabelFontEdit;

		protected cSpeedButton oCCLabelFontBtn;

		// Font is a cFont, color is an RGB value
		protected cFont oTitleFont;

		protected uint nTitleColor;

		protected cFont oFieldFont;

		protected uint nFieldColor;

		protected cFont oLabelFont;

		protected uint nLabelColor;
		public virtual uint FieldColor => nFieldColor;
		public virtual cFont FieldFont => oFieldFont;
		public virtual uint LabelColor => nLabelColor;
		public virtual cFont LabelFont => oLabelFont;
		/// <summary>
		/// True for a columnar table layout, false for a form layout.
		/// </summary>
		public virtual bool TableView => oCCTableViewBtn.Pressed;
		public virtual uint TitleColor => nTitleColor;
		public virtual cFont TitleFont => oTitleFont;
		public override void BuildReport(rpDesigner oDesigner, rpReport oReport, rpSection oSection, __Array aFlds, uint nFlds, __Array aVars, uint nVars)
		{
		}
		public virtual void FieldFontBtn()
		{
			// Get the font (any size)
			uint nColor = nFieldColor;
			if (GetFont(oFieldFont, ref nColor))
			{
				nFieldColor = nColor;

				// Set edit box as specified by the font that the user chose.
				SetFontEdit(oDCFieldFontEdit, oFieldFont, nFieldColor);
			}
		}

		// Font dialog - needs DEVMODE
		public virtual bool GetFont(cFont oFont, ref uint nColor)
		{
			return default(bool);
		}
		public virtual void LabelFontBtn()
		{
			uint nColor = nLabelColor;
			if (GetFont(oLabelFont, ref nColor))
			{
				nLabelColor = nColor;
				SetFontEdit(oDCLabelFontEdit, oLabelFont, nLabelColor);
			}
		}
		public override cWindow PostInit(cWindow oParent, __Usual uExtra)
		{
			return default(cWindow);
		}

		// Sets the text of an edit control to that specified in a cFont
		public virtual void SetFontEdit(cSingleLineEdit oEdit, cFont oFont, uint nColor)
		{
			string cVal = "";
			cVal = oFont.FaceName;
			// Height is read in twentieths of a point; e.g. a height of -240 shows as "12.0". Abs
			// drops the sign so a negative height is shown the same way.
			cVal += ", " + Classmate_Function.Functions.Float2Str((__Float)XSharp.RT.Functions.Abs(oFont.Height) / (__Float)20, 10, 1);
			if (oFont.Bold)
			{
				cVal += ", Bold";
			}

			if (oFont.Italic)
			{
				cVal += ", Italic";
			}

			if (oFont.Underline)
			{
				cVal += ", Underline";
			}

			if (oFont.Strikethru)
			{
				cVal += ", Strikethru";
			}

			oEdit.TextValue = cVal;
			// The edit text is drawn in the chosen color as a preview.
			oEdit.TextColor = new cColor(nColor);
		}
		public virtual void TitleFontBtn()
		{
			uint nColor = nTitleColor;
			if (GetFont(oTitleFont, ref nColor))
			{
				nTitleColor = nColor;
				SetFontEdit(oDCTitleFontEdit, oTitleFont, nTitleColor);
			}
		}
	}
}
