public partial class ZalozkaKat : VO.DialogWindow
{
	/// <summary>
	/// Fields follow their ZALOZKAKAT_ IDs in ascending order, from this text at 100 to
	/// oDCFixedText9 at 135.
	/// </summary>
	protected VO.FixedText oDCFixedText6;
	protected VO.SingleLineEdit oDCfilterVlastnik;
	protected VO.PushButton oCCbtnOKKN;
	protected VO.CheckBox oDCchkKPV1;
	protected VO.CheckBox oDCchkKPV2;
	protected VO.CheckBox oDCchkKPV3;
	protected VO.CheckBox oDCchkParc;
	protected VO.FixedText oDCFixedText3;
	protected VO.FixedText oDCFixedText4;
	protected VO.CheckBox oDCchkVlastnik;
	protected VO.CheckBox oDCchkStavby;
	protected VO.FixedText oDCFixedText7;
	protected VO.FixedText oDCFixedText8;
	/// <summary>
	/// The group, at ID 113, comes before its twelve radio buttons at 114 through 125, and the
	/// buttons below follow those IDs rather than pairing up by name.
	/// </summary>
	protected VO.RadioButtonGroup oDCRadioButtonGroup2;
	protected VO.RadioButton oCCradBytyKNBPNOExist;
	protected VO.RadioButton oCCradNebytyKNBPNOExist;
	protected VO.RadioButton oCCradNebytyKNExist;
	protected VO.RadioButton oCCradNebytyKNNOExist;
	protected VO.RadioButton oCCradBytyKNExist;
	protected VO.RadioButton oCCradBytyKNNOExist;
	protected VO.RadioButton oCCradStavbyKNExist;
	protected VO.RadioButton oCCradStavbyKNNOExist;
	protected VO.RadioButton oCCradParcelyKNExist;
	protected VO.RadioButton oCCradParcelyKNNOExist;
	protected VO.RadioButton oCCradIcoKNExist;
	protected VO.RadioButton oCCradIcoKNNOExist;
	protected VO.GroupBox oDCGroupBox1;
	/// <summary>
	/// oDCchkKPV0 has ID 127, well apart from KPV1 to KPV3 at 103 to 105, so with the fields kept
	/// in ID order it sits after the group box instead of beside its siblings.
	/// </summary>
	protected VO.CheckBox oDCchkKPV0;
	protected VO.CheckBox oDCchkBezOslobodenych;
	protected VO.CheckBox oDCchkBezPlaticov;
	protected VO.CheckBox oDCchkBezSpoluvl;
	protected VO.SingleLineEdit oDCfilterLV;
	protected VO.FixedText oDCFixedText5;
	protected VO.CheckBox oDCchkIbaZmeny;
	protected VO.SingleLineEdit oDCfilterKU;
	protected VO.FixedText oDCFixedText9;
}
