public partial class DlgZostavy : VO.DialogWindow
{
	protected VO.PushButton oCCbtnNavrat;
	/// <summary>
	/// Tab control that holds the two page fields below, each a DialogWindow subclass of its own.
	/// </summary>
	protected VO.TabControl oDCZalozkyZost;
	protected ZalozkaKat oTPZALOZKAKAT;
	protected ZalozkaDzN oTPZALOZKADZN;
	/// <summary>
	/// These strings start empty, not null.
	/// </summary>
	protected string stmtKPV = "";
	protected string stmtPRAVFYZ = "";
	protected string stmtOBJEKTY = "";
	protected string nadpisOBJEKTY = "";
	protected string stmtZmeny = "";
}
