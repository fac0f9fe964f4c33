/*
 * Checks that Spusti connects the program, and that the shell window's StmtExec and Rollback write
 * to and undo changes in the database. Both are called late-bound through Send.
 */
using Xunit;
using XSharp;

public class StartTests
{
    [Fact]
    public void StartConnectsTheShellWhichWritesAndRollsBack()
    {
        Prostredie.Spusti();
        Assert.True(Global.Functions.oSpojenie1.Connected);
        Assert.NotNull(Global.Functions.oShellOkno);

        Assert.True((bool)XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "StmtExec", "insert into paramsam values('TEST_START','1')"));
        Assert.Equal("1", (string)Prostredie.Hodnota("select hodnota from paramsam where kod='TEST_START'"));
        // Rollback removes the uncommitted insert, so the same select then finds no row and
        // Hodnota returns NIL.
        XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "Rollback");
        Assert.True(Prostredie.Hodnota("select hodnota from paramsam where kod='TEST_START'").IsNil);
    }

    [Fact]
    public void StmtExecReportsAFailedStatement()
    {
        Prostredie.Spusti();
        Assert.False((bool)XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "StmtExec", "insert into tabulka_ktora_nie_je values(1)", false));
        XSharp.RT.Functions.Send(Global.Functions.oShellOkno, "Rollback");
    }
}
