/*
 * Creates the expression builder's controls from their resource ids: the tab control, a multi-line
 * edit for the expression, four push buttons (Test, Clear, OK, Cancel) and twelve operator speed
 * buttons. PostInit is called once all of them exist.
 */
using XSharp;
using Classmate;
using Ids = ReportPro3_Rdd.ExpressionTypeValidator;

namespace ReportPro3
{
    public partial class rpExpBuilderDlg
    {
        /// <summary>The expression builder: the tabs, the expression box, its buttons and the operator buttons.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
        public rpExpBuilderDlg(params __Usual[] args) : base(args)
        {
            oDCTabControl = new cTabControl(this, Ids.RPEXPBUILDERDLG_TABCONTROL);
            oDCExpEditBox = new cMultiLineEdit(this, Ids.RPEXPBUILDERDLG_EXPEDITBOX);
            oCCTestBtn = new cPushButton(this, Ids.RPEXPBUILDERDLG_TESTBTN, __Usual._NIL, __Usual._NIL, "Test") { NameSym = "TestBtn" };
            oCCClearBtn = new cPushButton(this, Ids.RPEXPBUILDERDLG_CLEARBTN, __Usual._NIL, __Usual._NIL, "Clear") { NameSym = "ClearBtn" };
            oCCOkBtn = new cPushButton(this, Ids.RPEXPBUILDERDLG_OKBTN, __Usual._NIL, __Usual._NIL, "OK") { NameSym = "OkBtn" };
            oCCCancelBtn = new cPushButton(this, Ids.RPEXPBUILDERDLG_CANCELBTN, __Usual._NIL, __Usual._NIL, "Cancel") { NameSym = "CancelBtn" };
            // Field names and name symbols do not always match, as with EqualButton2 against
            // EqualButton here and PlusButton against PLBtn below; a change to either must keep
            // track of both.
            EqualButton2 = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_EQBTN, __Usual._NIL, __Usual._NIL, "=") { NameSym = "EqualButton" };
            oCCLTBtn = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_LTBTN, __Usual._NIL, __Usual._NIL, "<") { NameSym = "LTBtn" };
            GreaterThanButton2 = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_GTBTN, __Usual._NIL, __Usual._NIL, ">") { NameSym = "GreaterThanButton" };
            PlusButton = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_PLBTN, __Usual._NIL, __Usual._NIL, "+") { NameSym = "PLBtn" };
            MinusButton = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_MNBTN, __Usual._NIL, __Usual._NIL, "-") { NameSym = "MnBtn" };
            MultiplyButton2 = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_MTBTN, __Usual._NIL, __Usual._NIL, "*") { NameSym = "MultiplyButton" };
            DivideButton2 = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_DVBTN, __Usual._NIL, __Usual._NIL, "/") { NameSym = "DivideButton" };
            // Each operator button's caption is the literal operator text, so the two parenthesis
            // buttons read ( and ).
            oCCOPBtn = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_OPBTN, __Usual._NIL, __Usual._NIL, "(") { NameSym = "OPBtn" };
            CloseParenButton2 = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_CPBTN, __Usual._NIL, __Usual._NIL, ")") { NameSym = "CloseParenButton" };
            // The logical operators are captioned in xBase dotted form, .AND., .OR. and .NOT.,
            // which is how expressions in that language spell them.
            oCCAndBtn = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_ANDBTN, __Usual._NIL, __Usual._NIL, ".AND.") { NameSym = "AndBtn" };
            oCCOrBtn = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_ORBTN, __Usual._NIL, __Usual._NIL, ".OR.") { NameSym = "OrBtn" };
            NotButton = new cSpeedButton(this, Ids.RPEXPBUILDERDLG_NOTBTN, __Usual._NIL, __Usual._NIL, ".NOT.") { NameSym = "NotBtn" };
            // PostInit runs after the last operator button, so every control field is set when it
            // is called.
            PostInit(Parent, __Usual._NIL);
        }
    }
}
