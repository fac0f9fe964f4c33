public partial class ZalozkaDzN : VO.DialogWindow
{
	/// <summary>
	/// Fields follow their ZALOZKADZN_ IDs in ascending order, from 100 for this button up to 122
	/// for oDCFixedText7.
	/// </summary>
	protected VO.PushButton oCCbtnOKDzN;
	protected VO.CheckBox oDCchkPrav;
	protected VO.CheckBox oDCchkFyz;
	protected VO.CheckBox oDCchkByt;
	protected VO.CheckBox oDCchkStavby;
	protected VO.GroupBox oDCGroupBox5;
	protected VO.CheckBox oDCchkPozemky;
	protected VO.FixedText oDCFixedText5;
	/// <summary>
	/// The group, at ID 108, comes before its ten radio buttons at 109 through 118; the buttons
	/// carry the oCC prefix, while the group and the check boxes carry oDC.
	/// </summary>
	protected VO.RadioButtonGroup oDCRadioButtonGroup1;
	protected VO.RadioButton oCCradNeBytyDZNExist;
	protected VO.RadioButton oCCradNeBytyDZNBPNOExist;
	protected VO.RadioButton oCCradNeBytyDZNNOExist;
	protected VO.RadioButton oCCradBytyDZNExist;
	protected VO.RadioButton oCCradBytyDZNBPNOExist;
	protected VO.RadioButton oCCradBytyDZNNOExist;
	protected VO.RadioButton oCCradParcelyDZNExist;
	protected VO.RadioButton oCCradParcelyDZNNOExist;
	protected VO.RadioButton oCCradICODZNExist;
	protected VO.RadioButton oCCradICODZNNOExist;
	protected VO.CheckBox oDCchkAll;
	protected VO.GroupBox oDCGroupBox1;
	protected VO.FixedText oDCFixedText6;
	protected VO.FixedText oDCFixedText7;
}
