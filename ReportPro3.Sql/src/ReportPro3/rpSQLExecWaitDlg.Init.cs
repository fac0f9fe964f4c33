using XSharp;
using Classmate;
using Ids = ReportPro3_Sql.ExecWaitDlgIds;

namespace ReportPro3
{
    public partial class rpSQLExecWaitDlg
    {
        /// <summary>The wait dialog: its message and the Cancel button.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpSQLExecWaitDlg(params __Usual[] args) : base(args)
        {
            oDCMessage = new cTextControl(this, Ids.RPSQLEXECWAITDLG_MESSAGE, __Usual._NIL, __Usual._NIL, "Message");
            oCCCancelBtn = new cPushButton(this, Ids.RPSQLEXECWAITDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            PostInit(Parent, __Usual._NIL);
        }
    }

    // The four frames of the wait dialog's turning pointer (the library's cursor resources RPCT1 to
    // RPCT4); no cursor resources here, so each is the system's wait pointer.

    public class RPCT1 : cPointer
    {
        public RPCT1() : base(32514) { }
    }

    public class RPCT2 : cPointer
    {
        public RPCT2() : base(32514) { }
    }

    public class RPCT3 : cPointer
    {
        public RPCT3() : base(32514) { }
    }

    public class RPCT4 : cPointer
    {
        public RPCT4() : base(32514) { }
    }
}
