/*
 * Keeps a wait dialog open while an asynchronous SQL statement runs. On each timer tick it polls
 * the statement and ends the dialog with the statement's result once that result is anything but
 * 2. Cancel only asks the statement to stop, and the dialog still closes through the next poll.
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
public unsafe partial class rpSQLExecWaitDlg : rpDialog
{
	protected cTextControl oDCMessage;
	protected cPushButton oCCCancelBtn;
	protected rpSQLStatement statement;
	protected uint nCycle;
	protected cPointer oPointer1;
	protected cPointer oPointer2;
	protected cPointer oPointer3;
	protected cPointer oPointer4;

	public override void CancelBtn() 
	{
		oDCMessage.Caption = rpLangString(4165);
		oDCMessage.Repaint();
		oDCMessage.UpdateWindow();
		statement.AsyncCancel();
	}

	public virtual bool InitParams(rpSQLStatement oSQLStatement) 
	{
		statement = oSQLStatement;
		oDCMessage.Caption = rpLangString(4164);
		oCCCancelBtn.Caption = rpLangString(4002);
		oPointer1 = new RPCT1();
		oPointer2 = new RPCT2();
		oPointer3 = new RPCT3();
		oPointer4 = new RPCT4();
		nCycle = 1;
		Pointer = new cPointer(32512);
		SetTimer(1000);
		Show(1);
		return true;
	}

	public override int OnTimer(cEvent oEvent) 
	{
		if (nCycle == 1)
		{
			Pointer = oPointer1;
		}
		else if (nCycle == 2)
		{
			Pointer = oPointer2;
		}
		else if (nCycle == 3)
		{
			Pointer = oPointer3;
		}
		else
		{
			Pointer = oPointer4;
			// The cycle runs 1, 2, 3, 4: at 4 it is zeroed and the increment below makes it 1
			// again, so the four cursors repeat in order.
			nCycle = 0;
		}
		nCycle+=1;
		short nResult = 0;
		nResult = statement.AsyncExecute();
		if (nResult != 2)
		{
			KillTimer();
			EndDialog((int)nResult);
		}
		return base.OnTimer(oEvent);
	}

}
}
