using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' settings: the local database (or DANE_ODBC), and no window or message box that
/// waits for a user. The program is started once, as Main starts it.
/// </summary>
public static class Prostredie
{
    private static bool _spustene;

    public static void Spusti()
    {
        if (_spustene) return;
        VO.Unattended.On = true;
        Global.Functions.SQL_ODBC = Environment.GetEnvironmentVariable("DANE_ODBC")
            ?? "Driver={PostgreSQL Unicode};Server=localhost;Port=5432;Database=dane;Uid=dane;Pwd=dane;";
        Global.Functions.G_ROK = "2024";
        Assert.True(Global.Functions.Start(), "the start could not connect to the local database");
        Global.Functions.SQL_DATABAZA = Global.Functions.SQL_UCTZDROJ = Global.Functions.G_POSTA_DATABAZA = (string)Hodnota("select current_database()");
        _spustene = true;
    }

    /// <summary>The first value of a one-row select on the program's connection.</summary>
    public static XSharp.__Usual Hodnota(string sql)
    {
        var oSel = new VO.SQLSelect(sql, Global.Functions.oSpojenie1);
        Assert.True(oSel.Execute(), sql);
        return oSel.EoF ? XSharp.__Usual._NIL : oSel.FIELDGET(1);
    }
}
