using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using WF = System.Windows.Forms;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' settings: the local database (or DANE_ODBC), and no window or message box that
/// waits for a user. The program is started once, as Main starts it. Also the helpers the test
/// classes share.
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

    /// <summary>Statements run and committed on the program's connection.</summary>
    public static void Sql(params string[] prikazy)
    {
        foreach (string p in prikazy) Assert.True((bool)Global.Functions.oShellOkno.StmtExec(p), p + " " + VO.Unattended.Messages.LastOrDefault());
        Global.Functions.oShellOkno.Commit();
    }

    /// <summary>A message shown to the user holds the text.</summary>
    public static bool Sprava(string cText) => VO.Unattended.Messages.Any(m => m.Contains(cText));

    /// <summary>All the WinForms controls under the control, each followed by its own.</summary>
    public static IEnumerable<WF.Control> Vsetky(WF.Control c) => c.Controls.Cast<WF.Control>().SelectMany(x => new[] { x }.Concat(Vsetky(x)));

    /// <summary>The temporary files in the temp folder (tmp*), as the report library names them.</summary>
    public static string[] TempFiles() => Directory.GetFiles(Path.GetTempPath(), "tmp*").ToArray();

    /// <summary>A column of a DBF table's structure: its name, type, length and decimals.</summary>
    public static XSharp.__Usual Col(string cName, string cType, int nLen, int nDec) => new XSharp.__Array(new XSharp.__Usual[] { cName, cType, nLen, nDec });

    /// <summary>The texts drawn on a page of the device with their top, left and colour, top to bottom and left to right.</summary>
    public static unsafe List<Tuple<int, int, string, uint>> Runs(IntPtr hPage)
    {
        var aTexts = new List<Tuple<int, int, string, uint>>();
        uint nSize = VOWin32APILibrary.Functions.GetEnhMetaFileBits((void*)hPage, 0, null);
        byte[] aBits = new byte[nSize];
        uint nColor = 0;
        fixed (byte* pBits = aBits)
        {
            VOWin32APILibrary.Functions.GetEnhMetaFileBits((void*)hPage, nSize, pBits);
            for (byte* p = pBits; p < pBits + nSize;)
            {
                var pRecord = (VO._winEMREXTTEXTOUT*)p;
                if (pRecord->emr.iType == 24)
                {
                    nColor = ((VO._winEMRSETTEXTCOLOR*)p)->crColor;
                }
                else if (pRecord->emr.iType == 84)
                {
                    aTexts.Add(Tuple.Create(pRecord->rclBounds.top, pRecord->rclBounds.left, new string((char*)(p + pRecord->emrtext.offString), 0, (int)pRecord->emrtext.nChars).Trim(), nColor));
                }
                p += pRecord->emr.nSize;
            }
        }
        return aTexts.OrderBy(t => t.Item1 / 100).ThenBy(t => t.Item2).ToList();
    }
}
