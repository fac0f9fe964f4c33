using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using ReportPro3;
using VOWin32APILibrary;
using Xunit;
using XSharp;
using RT = XSharp.RT.Functions;
using Rdd = ReportPro3_Rdd.Functions;
using Rp = ReportPro3_Designer.Functions;

/// <summary>
/// Writes report files (.rpt) in the records the library's ImportCfg methods read (see rpReport),
/// as the tests (and the program's reports) need them: the report, its sections with a DBF data
/// source, variables, groups, bands and their objects.
/// </summary>
public static class Rpt
{
    private const string SEP = "\u0001";

    private static string Len(int nLength, int nWidth) => nLength.ToString().PadLeft(nWidth);

    private static string Record(string cVersion, string cData, int nWidth) => cVersion + Len(cData.Length, nWidth) + cData;

    private static string Fields(params object[] aFields) => string.Concat(aFields.Select(f => (f is bool l ? (l ? "Y" : "N") : Convert.ToString(f, System.Globalization.CultureInfo.InvariantCulture)) + SEP));

    private static string Named(string cClass) => Len(cClass.Length, 5) + cClass;

    /// <summary>The report file: its properties, no printer setup (the default printer), its sections.</summary>
    public static string Report(string cTitle, bool lCountPages, params string[] aSections)
    {
        return "RPW" + Rdd.RP_VERSION + SEP + Record("01", Fields(cTitle, "", "", "", lCountPages, 0, 0), 10) + "00" + Len(0, 5)
            + Len(aSections.Length, 5) + string.Concat(aSections);
    }

    /// <summary>A section on one DBF table (its file, alias, filter and sort fields), its variables, groups and bands.</summary>
    public static string Section(string cTable, string cAlias, string cFilter, string[] aSort, string[] aVariables, string[] aGroups, params string[] aBands)
    {
        string cTableRecord = Named("rpRDDTable") + Record("02", Fields("DBFCDX", cTable, cAlias, cAlias, "", "", 0, "", "", "", "", "", ""), 10) + Len(0, 5);
        string cSource = "Y" + Named("rpDataSource") + Record("02", Fields(cFilter, false), 10)
            + Len(aSort.Length, 5) + string.Concat(aSort.Select(s => Record("", Fields(s, false), 10))) + Len(1, 5) + cTableRecord;
        return Named("rpSection") + Record("02", Fields(0, 1, false, "", 0, 0), 10) + cSource
            + Len(aVariables.Length, 5) + string.Concat(aVariables) + Len(aGroups.Length, 5) + string.Concat(aGroups)
            + Len(aBands.Length, 5) + string.Concat(aBands);
    }

    /// <summary>A variable (nPosition is its place in the section's list), reset at a point ("Report", "_GROUP" ...), updated on each body band.</summary>
    public static string Variable(string cName, int nPosition, string cReset, string cInit, string cUpdate)
    {
        return Record("01", Fields(cName, cReset, nPosition, cInit, cUpdate, "BodyBand"), 10);
    }

    public static string Group(string cName, string cExpression) => Record("00", Fields(cName, cExpression), 10);

    /// <summary>A band of the type (rpSection's BAND_ types; n, 1000 - n for group n) and height, with its objects.</summary>
    public static string Band(int nType, int nHeight, params string[] aObjects)
    {
        return Record("05", Fields(nType, nHeight, true, "", false, "", false, "", false, 0), 5) + Len(aObjects.Length, 5) + string.Concat(aObjects);
    }

    private static string Box(int nLeft, int nTop, int nWidth, int nHeight, int nBorder = -1)
    {
        return Record("02", Fields(nLeft, nTop, nWidth, nHeight, 20, nBorder, 0, 20, nBorder, 0, 20, nBorder, 0, 20, nBorder, 0, 13, "", 0, -2, 0, 0, -2, 0xFFFFFF, false, 0, 0), 5);
    }

    private static string Font(int nPoints, bool lBold) => Fields("00", "Arial", -nPoints * 20, 0, lBold, false, false, false, 0, 0, "\0", "\0", 0);

    /// <summary>A field of an expression (with a picture), aligned 0 left, 1 centre, 2 right.</summary>
    public static string Field(int nLeft, int nTop, int nWidth, string cExpression, string cPicture = "", int nAlign = 0, bool lRTF = false)
    {
        return Len(2, 5) + Box(nLeft, nTop, nWidth, 300) + Record("03", Fields(cExpression, cPicture, nAlign, true, false, lRTF) + Font(10, false), 5);
    }

    public static string Text(int nLeft, int nTop, int nWidth, string cText, bool lBold = false)
    {
        return Len(6, 5) + Box(nLeft, nTop, nWidth, 300) + Record("01", Fields(cText, 0) + Font(10, lBold), 5);
    }

    public static string Line(int nLeft, int nTop, int nWidth)
    {
        return Len(3, 5) + Box(nLeft, nTop, nWidth, 0, 0);
    }

    public static void Write(string cFile, string cText)
    {
        File.WriteAllText(cFile, cText, Encoding.GetEncoding(1250));
    }
}

/// <summary>
/// The report runtime (009) as the program uses it: the library started, a report loaded from
/// its file with a DBF data source, printed into the recording device, previewed and exported.
/// </summary>
public class Rp009RuntimeTests : IDisposable
{
    private readonly string cDir;

    public Rp009RuntimeTests()
    {
        Classmate.Unattended.On = true;
        Classmate.Unattended.Messages.Clear();
        VO.Unattended.On = true;
        cDir = Path.Combine(Path.GetTempPath(), "rp009_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(cDir);
        RT.DbCreate(cDir + "PLATBY.DBF", new __Array(new __Usual[] { Col("MESTO", "C", 15, 0), Col("MENO", "C", 20, 0), Col("SUMA", "N", 10, 2) }), "DBFCDX");
        Assert.True(RT.VoDbUseArea(true, "DBFCDX", cDir + "PLATBY.DBF", "", false, false));
        foreach (object[] aRow in new[] { new object[] { "Bratislava", "Novak", 50.0 }, new object[] { "Kosice", "Horvath", 10.0 }, new object[] { "Bratislava", "Kovac", 20.0 }, new object[] { "Nitra", "Toth", 99.9 }, new object[] { "Kosice", "Baran", 5.0 } })
        {
            RT.VoDbAppend(true);
            for (int i = 0; i < aRow.Length; i++)
            {
                RT.VoDbFieldPut((uint)i + 1, new __Usual(aRow[i]));
            }
        }
        RT.VoDbCloseArea();
        Rp.ReportProInit();
        DeviceContexts.PrintedPages.Clear();
    }

    public void Dispose()
    {
        Classmate.Unattended.Respond = null;
        Rp.ReportProUnInit();
        RT.DbCloseAll();
        try
        {
            Directory.Delete(cDir, true);
        }
        catch (IOException)
        {
        }
    }

    private static __Usual Col(string cName, string cType, int nLen, int nDec) => new __Array(new __Usual[] { cName, cType, nLen, nDec });

    /// <summary>The payments by town: a heading and rule on each page, each town's header and total, the grand total and the page numbers.</summary>
    private string PaymentsReport(int nBodyHeight, string cFilter = "")
    {
        string cFile = cDir + "PLATBY.RPT";
        Rpt.Write(cFile, Rpt.Report("Platby", true,
            Rpt.Section("PLATBY.DBF", "Platby", cFilter, new[] { "Platby.Mesto", "Platby.Meno" },
                new[] { Rpt.Variable("Mestom", 1, "_MESTO", "0", "Mestom + Platby.Suma"), Rpt.Variable("Spolu", 2, "Report", "0", "Spolu + Platby.Suma") },
                new[] { Rpt.Group("Mesto", "Platby.Mesto") },
                Rpt.Band(rpSection.BAND_PAGEHEADER, 600, Rpt.Text(0, 0, 5000, "Prehlad platieb", true), Rpt.Line(0, 400, 9000)),
                Rpt.Band(1, 400, Rpt.Field(0, 0, 4000, "Trim(Platby.Mesto)")),
                Rpt.Band(rpSection.BAND_BODY, nBodyHeight, Rpt.Field(500, 0, 3000, "Trim(Platby.Meno)"), Rpt.Field(4000, 0, 2000, "Platby.Suma", "999,999.99", 2)),
                Rpt.Band(rpSection.BAND_GROUPFOOTERS - 1, 400, Rpt.Text(500, 0, 3000, "Spolu mesto"), Rpt.Field(4000, 0, 2000, "Mestom", "999,999.99", 2)),
                Rpt.Band(rpSection.BAND_SUMMARY, 400, Rpt.Text(0, 0, 3000, "Celkom"), Rpt.Field(4000, 0, 2000, "Spolu", "999,999.99", 2)),
                Rpt.Band(rpSection.BAND_PAGEFOOTER, 400, Rpt.Field(0, 0, 4000, "\"Strana \" + NTrim(PgNo()) + \"/\" + NTrim(PgCount())")))));
        return cFile;
    }

    /// <summary>The texts drawn on a page of the device, top to bottom and left to right.</summary>
    private static unsafe List<string> Texts(IntPtr hPage)
    {
        var aTexts = new List<Tuple<int, int, string>>();
        uint nSize = VOWin32APILibrary.Functions.GetEnhMetaFileBits((void*)hPage, 0, null);
        byte[] aBits = new byte[nSize];
        fixed (byte* pBits = aBits)
        {
            VOWin32APILibrary.Functions.GetEnhMetaFileBits((void*)hPage, nSize, pBits);
            for (byte* p = pBits; p < pBits + nSize;)
            {
                var pRecord = (VO._winEMREXTTEXTOUT*)p;
                if (pRecord->emr.iType == 84)
                {
                    aTexts.Add(Tuple.Create(pRecord->rclBounds.top / 100, pRecord->rclBounds.left, new string((char*)(p + pRecord->emrtext.offString), 0, (int)pRecord->emrtext.nChars).Trim()));
                }
                p += pRecord->emr.nSize;
            }
        }
        return aTexts.OrderBy(t => t.Item1).ThenBy(t => t.Item2).Select(t => t.Item3).ToList();
    }

    [Fact]
    public void ReportPrintsItsGroupsTotalsAndPageNumbersOnTheRightPages()
    {
        var oReport = new rpReport(null, PaymentsReport(4000), cDir);
        Assert.True(oReport.IsValid);

        Assert.True(oReport.Print(false));
        oReport.Destroy();

        Assert.Equal(2, DeviceContexts.PrintedPages.Count);
        List<string> aPage1 = Texts(DeviceContexts.PrintedPages[0]);
        List<string> aPage2 = Texts(DeviceContexts.PrintedPages[1]);
        Assert.Equal(new[] { "Prehlad platieb", "Bratislava", "Kovac", "20.00", "Novak", "50.00", "Spolu mesto", "70.00", "Kosice", "Baran", "5.00", "Strana 1/2" }, aPage1);
        Assert.Equal(new[] { "Prehlad platieb", "Horvath", "10.00", "Spolu mesto", "15.00", "Nitra", "Toth", "99.90", "Spolu mesto", "99.90", "Celkom", "184.90", "Strana 2/2" }, aPage2);
    }
}
