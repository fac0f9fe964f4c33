public partial class DlgVyberVlastnik : VO.DialogWindow
{
	/// <summary>
	/// Control fields are declared in the order of their DLGVYBERVLASTNIK_ IDs in
	/// KatasterDialogIds, from 100 for this list view to 126 for oCCbtnHladajVS, with one field per
	/// ID.
	/// </summary>
	protected VO.ListView oDClistVlastnik;
	protected VO.PushButton oCCbtnPohlad;
	protected VO.PushButton oCCbtnNavrat;
	protected VO.PushButton oCCbtnOKZapis;
	protected VO.SingleLineEdit oDCpriezvisko;
	protected VO.SingleLineEdit oDCmeno;
	protected VO.SingleLineEdit oDCulica;
	protected VO.FixedText oDCFixedText1;
	protected VO.PushButton oCCbtnHladaj;
	protected VO.SingleLineEdit oDCico;
	protected VO.FixedText oDCTxtZapis;
	protected VO.GroupBox oDCGroupBox1;
	protected VO.GroupBox oDCGroupBox2;
	protected VO.PushButton oCCClearAll;
	protected VO.ListView oDCListUzivatel;
	protected VO.SingleLineEdit oDCico_rc;
	protected VO.SingleLineEdit oDClv;
	protected VO.PushButton oCCbtnOslobod;
	protected VO.FixedText oDCFixedText2;
	protected VO.FixedText oDCFixedText3;
	protected VO.FixedText oDCFixedText4;
	protected VO.FixedText oDCFixedText5;
	protected VO.SingleLineEdit oDCVS;
	protected VO.PushButton oCCbtnZapisRodcis;
	protected VO.FixedText oDCFixedText6;
	protected VO.PushButton oCCbtnZapisRodcis1;
	protected VO.PushButton oCCbtnHladajVS;

	/// <summary>
	/// This is the only field here that is not a control, and with no initializer it is null until
	/// assigned.
	/// </summary>
	protected string P_ico;
}
