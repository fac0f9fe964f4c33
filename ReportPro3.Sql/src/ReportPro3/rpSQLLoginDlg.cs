/*
 * Asks for the user ID and password of a SQL query and fills both boxes by decrypting the
 * credentials stored on the query. When opened to connect, OK tries a connection with the typed
 * plain values and stays open showing the error if it fails; otherwise OK just closes. UserID and
 * Password return the typed values encrypted again with the same key.
 */
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static Classmate_Gui.Functions;
using static ReportPro3_Rdd.Functions;
using Classmate;
using ReportPro3_Rdd;
using ReportPro3_Sql;

namespace ReportPro3
{
public unsafe partial class rpSQLLoginDlg : rpDialog
{
	private const string ENCRYPT_KEY = "ENCRYPTION_KEY_PLACEHOLDER";

	protected cSingleLineEdit oDCUserID;
	protected cTextControl oDCUserIDText;
	protected cSingleLineEdit oDCPassword;
	protected cTextControl oDCPasswordText;
	protected cPushButton oCCOkBtn;
	protected cPushButton oCCCancelBtn;
	protected rpSQLQuery oSQLQuery;
	protected bool lConnect;

	public virtual string Password 
	{
		get
		{
			return Encrypt(oDCPassword.TextValue, ENCRYPT_KEY);
		}
	}

	public virtual string UserID 
	{
		get
		{
			return Encrypt(oDCUserID.TextValue, ENCRYPT_KEY);
		}
	}
	public virtual bool InitParams(rpSQLQuery oSQLQuery, bool lConnect) 
	{
		this.oSQLQuery = oSQLQuery;
		this.lConnect = lConnect;
		if (lConnect)
		{
			Caption = rpLangString(4064) + " " + AllTrim(oSQLQuery.cAbsName);
		}
		else
		{
			Caption = rpLangString(4068) + " " + AllTrim(oSQLQuery.cAbsName);
		}
		oDCUserIDText.Caption = rpLangString(4142);
		oDCPasswordText.Caption = rpLangString(4069);
		oCCOkBtn.Caption = rpLangString(4005);
		oCCCancelBtn.Caption = rpLangString(4002);
		oDCUserID.TextValue = Decrypt(oSQLQuery.cUserID, ENCRYPT_KEY);
		oDCPassword.TextValue = Decrypt(oSQLQuery.cPassword, ENCRYPT_KEY);
		oDCUserID.SetFocus();
		Show(1);
		// True when the dialog ended through OkBtn's EndDialog(1).
		return Result == 1;
	}

	public override void OkBtn() 
	{
		if (!lConnect)
		{
			EndDialog(1);
		}
		else
		{
			// The connection gets the plain typed text, not the encrypted form that the properties
			// return.
			if (oSQLQuery.oConnection.Connect(oSQLQuery.cDriver, oDCUserID.TextValue, oDCPassword.TextValue))
			{
				EndDialog(1);
			}
			else
			{
				var oError = oSQLQuery.oConnection.Error;
				ErrorMsg((object)null, rpLangString(4063), oError.Description);
			}
		}
	}

}
}
