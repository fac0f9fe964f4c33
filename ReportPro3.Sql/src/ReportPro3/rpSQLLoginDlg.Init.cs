/*
 * Builds the SQL login dialog from the ids in LoginDlgIds: a label and an edit for the user id, a
 * label and an edit for the password, then OK and Cancel, followed by PostInit.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Sql.LoginDlgIds;

namespace ReportPro3
{
    public partial class rpSQLLoginDlg
    {
        /// <summary>The login dialog: user id and password.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpSQLLoginDlg(params __Usual[] args) : base(args)
        {
            oDCUserIDText = new cTextControl(this, Ids.RPSQLLOGINDLG_USERIDTEXT, __Usual._NIL, __Usual._NIL, "UserID");
            oDCUserID = new cSingleLineEdit(this, Ids.RPSQLLOGINDLG_USERID);
            oDCPasswordText = new cTextControl(this, Ids.RPSQLLOGINDLG_PASSWORDTEXT, __Usual._NIL, __Usual._NIL, "Password");
            oDCPassword = new cSingleLineEdit(this, Ids.RPSQLLOGINDLG_PASSWORD);
            oCCOkBtn = new cPushButton(this, Ids.RPSQLLOGINDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPSQLLOGINDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            // PostInit runs only after all six controls exist.
            PostInit(Parent, __Usual._NIL);
        }
    }
}
