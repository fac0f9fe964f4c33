/*
 * Rpt writes report files in the record layout read by the library's ImportCfg methods. Each
 * record is a version tag and a length-prefixed run of fields, each field ending in SEP. Objects
 * and classes are prefixed by 5-wide counts or lengths. Rp009RuntimeTests creates PLATBY.DBF with
 * five payments and starts the library. It then writes reports with Rpt, loads them through
 * rpReport, and prints, previews or exports them. Printed pages collect in
 * DeviceContexts.PrintedPages, and their texts are read back through Prostredie.Runs. Dialogs are
 * answered by the Unattended.Respond callback, which Dispose clears.
 */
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
    /// <summary>
    /// Ends every field; the font test splits the exported font on the same character with
    /// TokenInit.
    /// </summary>
    private const string SEP = "\u0001";

    /// <summary>
    /// Right-aligns the decimal length in nWidth characters; a longer number is not cut, so it
    /// would make the record wider.
    /// </summary>
    private static string Len(int nLength, int nWidth) => nLength.ToString().PadLeft(nWidth);

    private static string Record(string cVersion, string cData, int nWidth) => cVersion + Len(cData.Length, nWidth) + cData;

    /// <summary>
    /// Booleans are written as Y or N. Other values use the invariant culture, so 50.5 never
    /// becomes "50,5". The last field also gets SEP.
    /// </summary>
    private static string Fields(params object[] aFields) => string.Concat(aFields.Select(f => (f is bool l ? (l ? "Y" : "N") : Convert.ToString(f, System.Globalization.CultureInfo.InvariantCulture)) + SEP));

    /// <summary>
    /// "rpSection" becomes "    9rpSection".
    /// </summary>
    private static string Named(string cClass) => Len(cClass.Length, 5) + cClass;

    /// <summary>The report file: its properties, no printer setup (the default printer), its sections.</summary>
    public static string Report(string cTitle, bool lCountPages, params string[] aSections) => Report(cTitle, "", lCountPages, aSections);

    /// <summary>A report file with a password.</summary>
    public static string Report(string cTitle, string cPassword, bool lCountPages, params string[] aSections)
    {
        // Layout: the "RPW" header with the version, the report record, "00" with a zero-length
        // printer setup, then the section count and the sections.
        return "RPW" + Rdd.RP_VERSION + SEP + Record("01", Fields(cTitle, "", cPassword, "", lCountPages, 0, 0), 10) + "00" + Len(0, 5)
            + Len(aSections.Length, 5) + string.Concat(aSections);
    }

    /// <summary>A data source on one DBF table: its file, alias, filter and sort fields.</summary>
    private static string Source(string cTable, string cAlias, string cFilter, string[] aSort)
    {
        // A DBFCDX table record with the alias written twice, followed by a zero count of child
        // tables.
        string cTableRecord = Named("rpRDDTable") + Record("02", Fields("DBFCDX", cTable, cAlias, cAlias, "", "", 0, "", "", "", "", "", ""), 10) + Len(0, 5);
        // A leading "Y", the data source class and its record with the filter, then the counted
        // sort records (with an empty version tag), then one table.
        return "Y" + Named("rpDataSource") + Record("02", Fields(cFilter, false), 10)
            + Len(aSort.Length, 5) + string.Concat(aSort.Select(s => Record("", Fields(s, false), 10))) + Len(1, 5) + cTableRecord;
    }

    /// <summary>A section on one DBF table (its file, alias, filter and sort fields), its variables, groups and bands.</summary>
    public static string Section(string cTable, string cAlias, string cFilter, string[] aSort, string[] aVariables, string[] aGroups, params string[] aBands)
    {
        return Named("rpSection") + SectionRecord(Source(cTable, cAlias, cFilter, aSort), aVariables, aGroups, aBands);
    }

    /// <summary>An object holding a section of its own table, printed in its box for each record of the band it is in.</summary>
    public static string Embedded(int nLeft, int nTop, int nWidth, int nHeight, string cTable, string cAlias, string cFilter, params string[] aBands)
    {
        // Every object starts with a 5-wide number before its box: 7 here, 2 for fields, 6 for
        // texts and 3 for lines.
        return Len(7, 5) + Box(nLeft, nTop, nWidth, nHeight) + "01" + Named("rpEmbeddedSection")
            + SectionRecord(Source(cTable, cAlias, cFilter, new string[0]), new string[0], new string[0], aBands);
    }

    private static string SectionRecord(string cSource, string[] aVariables, string[] aGroups, string[] aBands)
    {
        // The section's own record, then its data source, then counted lists of variables, groups
        // and bands in that order.
        return Record("02", Fields(0, 1, false, "", 0, 0), 10) + cSource
            + Len(aVariables.Length, 5) + string.Concat(aVariables) + Len(aGroups.Length, 5) + string.Concat(aGroups)
            + Len(aBands.Length, 5) + string.Concat(aBands);
    }

    /// <summary>A variable (nPosition is its place in the section's list), reset at a point ("Report", "_GROUP" ...), updated on each body band.</summary>
    public static string Variable(string cName, int nPosition, string cReset, string cInit, string cUpdate)
    {
        // Written in the order name, reset point, position, initial and update expression, which
        // differs from the parameter order.
        return Record("01", Fields(cName, cReset, nPosition, cInit, cUpdate, "BodyBand"), 10);
    }

    public static string Group(string cName, string cExpression) => Record("00", Fields(cName, cExpression), 10);

    /// <summary>A band of the type (rpSection's BAND_ types; n, 1000 - n for group n) and height, with its objects.</summary>
    public static string Band(int nType, int nHeight, params string[] aObjects)
    {
        // Band records use a 5-wide length, unlike the report, section and source records, which
        // use 10.
        return Record("05", Fields(nType, nHeight, true, "", false, "", false, "", false, 0), 5) + Len(aObjects.Length, 5) + string.Concat(aObjects);
    }

    private static string Box(int nLeft, int nTop, int nWidth, int nHeight, int nBorder = -1)
    {
        // Border -1 is written for all four sides unless given; Line passes 0 with a height of 0.
        return Record("02", Fields(nLeft, nTop, nWidth, nHeight, 20, nBorder, 0, 20, nBorder, 0, 20, nBorder, 0, 20, nBorder, 0, 13, "", 0, -2, 0, 0, -2, 0xFFFFFF, false, 0, 0), 5);
    }

    /// <summary>
    /// The height is written as -20 times the point size, so 10 points becomes -200.
    /// </summary>
    private static string Font(int nPoints, bool lBold) => Fields("00", "Arial", -nPoints * 20, 0, lBold, false, false, false, 0, 0, "\0", "\0", 0);

    /// <summary>A field of an expression (with a picture), aligned 0 left, 1 centre, 2 right.</summary>
    public static string Field(int nLeft, int nTop, int nWidth, string cExpression, string cPicture = "", int nAlign = 0, bool lRTF = false, int nHeight = 300)
    {
        return Len(2, 5) + Box(nLeft, nTop, nWidth, nHeight) + Record("03", Fields(cExpression, cPicture, nAlign, true, false, lRTF) + Font(10, false), 5);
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
        // Written in code page 1250, so "Kováč" is stored as single bytes; the exports are read
        // back with the same encoding.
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
        // Both dialog layers run unattended, so no window waits for a user.
        VO.Unattended.On = true;
        cDir = Path.Combine(Path.GetTempPath(), "rp009_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(cDir);
        // Sorted by town and then name: Bratislava has Kováč 20 and Novak 50 (70), Kosice has
        // Baran 5 and Horvath 10 (15), and Nitra has Toth 99.9. The grand total is 184.9.
        RT.DbCreate(cDir + "PLATBY.DBF", new __Array(new __Usual[] { Prostredie.Col("MESTO", "C", 15, 0), Prostredie.Col("MENO", "C", 20, 0), Prostredie.Col("SUMA", "N", 10, 2) }), "DBFCDX");
        Assert.True(RT.VoDbUseArea(true, "DBFCDX", cDir + "PLATBY.DBF", "", false, false));
        foreach (object[] aRow in new[] { new object[] { "Bratislava", "Novak", 50.0 }, new object[] { "Kosice", "Horvath", 10.0 }, new object[] { "Bratislava", "Kováč", 20.0 }, new object[] { "Nitra", "Toth", 99.9 }, new object[] { "Kosice", "Baran", 5.0 } })
        {
            RT.VoDbAppend(true);
            for (int i = 0; i < aRow.Length; i++)
            {
                RT.VoDbFieldPut((uint)i + 1, new __Usual(aRow[i]));
            }
        }
        RT.VoDbCloseArea();
        Rp.ReportProInit();
        // Emptied after the library starts, so each test counts only the pages it printed itself.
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
                Rpt.Band(rpSection.BAND_GROUPFOOTERS - 1, 400, Rpt.Text(500, 0, 1400, "Spolu mesto"), Rpt.Field(2000, 0, 1800, "Trim(Platby.Mesto)"), Rpt.Field(4000, 0, 2000, "Mestom", "999,999.99", 2)),
                Rpt.Band(rpSection.BAND_SUMMARY, 400, Rpt.Text(0, 0, 3000, "Celkom"), Rpt.Field(4000, 0, 2000, "Spolu", "999,999.99", 2)),
                Rpt.Band(rpSection.BAND_PAGEFOOTER, 400, Rpt.Field(0, 0, 4000, "\"Strana \" + NTrim(PgNo()) + \"/\" + NTrim(PgCount())")))));
        return cFile;
    }

    /// <summary>The texts drawn on a page of the device, top to bottom and left to right.</summary>
    private static List<string> Texts(IntPtr hPage) => Prostredie.Runs(hPage).Select(t => t.Item3).ToList();

    [Fact]
    public void ReportPrintsItsGroupsTotalsAndPageNumbersOnTheRightPages()
    {
        // A body band 4000 high forces the Kosice group across two pages, as the page texts show.
        var oReport = new rpReport(null, PaymentsReport(4000), cDir);
        Assert.True(oReport.IsValid);

        Assert.True(oReport.Print(false));
        oReport.Destroy();

        Assert.Equal(2, DeviceContexts.PrintedPages.Count);
        List<string> aPage1 = Texts(DeviceContexts.PrintedPages[0]);
        List<string> aPage2 = Texts(DeviceContexts.PrintedPages[1]);
        // Kováč sorts before Novak within Bratislava.
        Assert.Equal(new[] { "Prehlad platieb", "Bratislava", "Kováč", "20.00", "Novak", "50.00", "Spolu mesto", "Bratislava", "70.00", "Kosice", "Baran", "5.00", "Strana 1/2" }, aPage1);
        Assert.Equal(new[] { "Prehlad platieb", "Horvath", "10.00", "Spolu mesto", "Kosice", "15.00", "Nitra", "Toth", "99.90", "Spolu mesto", "Nitra", "99.90", "Celkom", "184.90", "Strana 2/2" }, aPage2);
    }

    [Fact]
    public void FontOfTheDefaultCharacterSetIsReadBackWithItsColour()
    {
        var oFont = new Classmate.cFont();
        oFont.FaceName = "Arial";
        oFont.CharSet = 1;
        // Character set 1 is exported together with colour 255.
        string cFont = Rp.FontExport(oFont, 255u);
        Rdd.TokenInit(ref cFont, "\u0001", false);
        var oRead = new Classmate.cFont();

        // Import returns the colour and keeps the character set.
        Assert.Equal(255u, Rp.FontImport(oRead, ref cFont));
        Assert.Equal(1, oRead.CharSet);
    }

    /// <summary>Exports the report through the filter of the class to the file, as the export's progress window runs it.</summary>
    private string Export(string cFilterClass, string cFile)
    {
        var oReport = new rpReport(null, PaymentsReport(4000), cDir);
        oReport.oPrinter.ExportFilterClass = RT.String2Symbol(cFilterClass);
        oReport.oPrinter.ExportFileName = cDir + cFile;
        Assert.True(oReport.oPrinter.PrintExport());
        oReport.Destroy();
        return File.ReadAllText(cDir + cFile, Encoding.GetEncoding(1250));
    }

    [Fact]
    public void ExportsWriteTheRowsToTextHtmlAndRtf()
    {
        string cText = Export("rpExportASCII", "PLATBY.TXT");
        string cHtml = Export("rpExportHTML", "PLATBY.HTM");
        string cRtf = Export("rpExportRTF", "PLATBY.RTF");

        // Empty lines are dropped and runs of spaces collapsed, so column positions do not affect
        // the comparison.
        string[] aLines = cText.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Select(c => string.Join(" ", c.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))).ToArray();
        Assert.Equal(new[] { "Prehlad platieb", "Bratislava", "Kováč 20.00", "Novak 50.00", "Spolu mesto Bratislava 70.00", "Kosice", "Baran 5.00", "Strana 1/2",
            "Prehlad platieb", "Horvath 10.00", "Spolu mesto Kosice 15.00", "Nitra", "Toth 99.90", "Spolu mesto Nitra 99.90", "Celkom 184.90", "Strana 2/2" }, aLines);
        // HTML writes á and č as the numeric character references 225 and 269.
        Assert.Contains("<td width=\"215\" align=\"left\"><font face=\"Arial\" size=\"2\" color=\"#000000\">Kov&#225;&#269;</font></td>", cHtml);
        Assert.Contains("align=\"right\"><font face=\"Arial\" size=\"2\" color=\"#000000\">    184.90</font>", cHtml);
        Assert.EndsWith("</html>\r\n", cHtml);
        Assert.StartsWith("{\\rtf1\\ansi\\ansicpg1250", cRtf);
        // RTF writes the same letters as their code page 1250 bytes.
        Assert.Contains("\\ql\\plain\\f0\\fs20\\cf1 Kov\\'E1\\'E8\\par}", cRtf);
        // The picture 999,999.99 pads 184.90 with leading spaces.
        Assert.Contains("\\qr\\plain\\f0\\fs20\\cf1     184.90\\par}", cRtf);
        // A section break separates the two pages in RTF.
        Assert.Contains("\\sect \\sectd", cRtf);
    }

    [Fact]
    public void PreviewShowsThePagesAndExportsThemFromItsToolbar()
    {
        var oReport = new rpReport(null, PaymentsReport(4000), cDir);
        oReport.oPrinter.ExportFilterClass = RT.String2Symbol("rpExportASCII");
        int nPages = 0;
        int nPageNo = 0;
        Classmate.Unattended.Respond = w =>
        {
            if (w is rpPrintPreviewDlg oPreview)
            {
                // Runs while the modal preview is open: it reads the page count, moves to page 2
                // and exports from the toolbar.
                nPages = oPreview.PreviewControl.PageCount;
                oPreview.PreviewControl.OnToolbarNextPage();
                nPageNo = oPreview.PreviewControl.PageNo;
                ((rpPreviewControl)oPreview.PreviewControl).OnToolbarExport();
            }
            else if (w is Classmate.cSaveFileDialog oSave)
            {
                // Answers the export's save dialog.
                oSave.File = cDir + "NAHLAD.TXT";
            }
        };

        Assert.True(oReport.Preview(null, false));
        int nMode = oReport.oPrinter.Mode;
        oReport.Destroy();

        Assert.Equal(2, nPages);
        Assert.Equal(2, nPageNo);
        // Mode is back to 0 after the modal preview has closed.
        Assert.Equal(0, nMode);
        Assert.Contains("Celkom", File.ReadAllText(cDir + "NAHLAD.TXT"));
        // A preview sends nothing to the printing device.
        Assert.Empty(DeviceContexts.PrintedPages);
    }

    [Fact]
    public void PreviewAsAChildOfTheShellEndsFromItsMenu()
    {
        var oShell = new Classmate.cMDIShell();
        oShell.Show();
        var oReport = new rpReport(oShell, PaymentsReport(4000), cDir);

        // Shown as an MDI child, the preview is still open after Preview returns.
        Assert.True(oReport.Preview(oShell, true));
        var oChild = (rpPrintPreviewMDIChild)oReport.oPrinter.oPrintWin;
        int nModeShown = oReport.oPrinter.Mode;
        bool lVisible = oChild.IsVisible();
        oChild.Menu_PageNext();
        int nPageNo = oChild.PreviewControl.PageNo;
        oChild.Menu_FileClose();
        int nModeClosed = oReport.oPrinter.Mode;
        oReport.Destroy();
        oShell.EndWindow();

        // Mode is 2 while the child is shown and 0 after it is closed from its menu.
        Assert.Equal(2, nModeShown);
        Assert.True(lVisible);
        Assert.Equal(2, nPageNo);
        Assert.Equal(0, nModeClosed);
    }

    [Fact]
    public void CallersFilterAndOrderChooseAndSortTheRecords()
    {
        // The report's own filter (Suma > 8) drops Baran, and the body band of 400 keeps
        // everything on one page.
        var oReport = new rpReport(null, PaymentsReport(400, "Platby.Suma > 8"), cDir);
        // Connected before SetFilter and SetSortOrder.
        Assert.True(oReport.Connect2Source());
        // The caller's filter also drops Horvath. Sorting by amount descending orders the towns
        // Nitra (99.9), then Bratislava (Novak 50, Kováč 20). The total is 169.9.
        Assert.True(oReport.SetFilter("Platby.Mesto <> \"Kosice\""));
        Assert.True(oReport.SetSortOrder("Platby.Suma desc"));

        Assert.True(oReport.Print(false));
        oReport.Destroy();

        Assert.Equal(new[] { "Prehlad platieb", "Nitra", "Toth", "99.90", "Spolu mesto", "Nitra", "99.90", "Bratislava", "Novak", "50.00", "Kováč", "20.00",
            "Spolu mesto", "Bratislava", "70.00", "Celkom", "169.90", "Strana 1/1" }, Texts(DeviceContexts.PrintedPages.Single()));
    }

    [Fact]
    public void TheLibrarysFunctionsWorkInReportExpressions()
    {
        string[] aExpressions =
        {
            "DToS(AddMonth(MakeDate(2024, 1, 31), 1))",
            "DToS(EndOfMonth(MakeDate(2023, 2, 10)))",
            "DToS(BeginningOfMonth(MakeDate(2023, 2, 10)))",
            "Properize(\"jan NOVAK\")",
            "NumTrim(Modulus(17, 5)) + \" \" + NumTrim(Power(2, 10)) + \" \" + NumTrim(Ceiling(4.2))",
            "NumTrim(AtNoCase(\"VAK\", Platby.Meno)) + \" \" + NumTrim(OccursIn(\"a\", \"banana\"))",
            "IIf(IsBetween(Platby.Suma, 10, 60), \"medzi\", \"mimo\")",
            "ElapsedTime(\"10:00:00\", \"11:30:15\")",
            "XForm(Platby.Suma, \"999.9\") + \"|\" + DefaultValue(NIL, \"prazdne\")",
            "DeleteTrailingWhiteSpace(Platby.Meno) + \"|\"",
            "IIf(InPrint(), \"tlac\", \"nahlad\") + IIf(InPreview(), \"!\", \"\")",
        };
        string cFile = cDir + "FUNKCIE.RPT";
        Rpt.Write(cFile, Rpt.Report("Funkcie", false,
            Rpt.Section("PLATBY.DBF", "Platby", "Platby.Meno = \"Novak\"", new string[0], new string[0], new[] { Rpt.Group("Mesto", "Platby.Mesto") },
                Rpt.Band(rpSection.BAND_BODY, 400 * aExpressions.Length, aExpressions.Select((c, i) => Rpt.Field(0, i * 400, 6000, c)).ToArray()),
                Rpt.Band(rpSection.BAND_GROUPFOOTERS - 1, 400, Rpt.Field(0, 0, 6000, "\"clenov \" + NTrim(GroupMembers(1))")),
                Rpt.Band(rpSection.BAND_SUMMARY, 400, Rpt.Field(0, 0, 6000, "IIf(RpEOF(), \"koniec\", \"\")")))));
        var oReport = new rpReport(null, cFile, cDir);

        Assert.True(oReport.Print(false));
        oReport.Destroy();

        // Adding a month to 2024-01-31 gives 2024-02-29, a leap year. Printing gives InPrint true
        // and InPreview false. Novak's one record gives "clenov 1", and RpEOF is true in the
        // summary.
        Assert.Equal(new[] { "20240229", "20230228", "20230201", "Jan Novak", "2 1024 5", "3 3", "medzi", "01:30:15", "50.0|prazdne", "Novak|", "tlac", "clenov 1", "koniec" },
            Texts(DeviceContexts.PrintedPages.Single()));
    }

    [Fact]
    public void RtfFieldsKeepTheirRunsAndLinesAndPlainTextWrapsInItsBox()
    {
        // The expression builds an RTF text around the name; colour 1 in its colour table is red.
        string cRtf = "\"{\\rtf1\\ansi{\\fonttbl{\\f0\\fswiss Arial;}}{\\colortbl;\\red255\\green0\\blue0;}\\f0\\fs20 Meno: {\\b\\cf1 \" + Trim(Platby.Meno) + \"}\\par Druhy riadok\\par}\"";
        string cFile = cDir + "RTF.RPT";
        Rpt.Write(cFile, Rpt.Report("RTF", false,
            Rpt.Section("PLATBY.DBF", "Platby", "Platby.Meno = \"Novak\"", new string[0], new string[0], new string[0],
                Rpt.Band(rpSection.BAND_BODY, 2000, Rpt.Field(0, 0, 6000, cRtf, "", 0, true, 800), Rpt.Field(0, 1000, 1000, "\"jeden dva tri styri pat\"", "", 0, false, 900)))));
        var oReport = new rpReport(null, cFile, cDir);

        Assert.True(oReport.Print(false));
        oReport.Destroy();

        var aRuns = Prostredie.Runs(DeviceContexts.PrintedPages.Single());
        Assert.Equal(new[] { "Meno:", "Novak", "Druhy riadok", "jeden dva", "tri styri pat" }, aRuns.Select(r => r.Item3));
        // Item1 is the vertical position: "Meno:" and "Novak" share a line, and "Druhy riadok"
        // comes below.
        Assert.Equal(aRuns[0].Item1, aRuns[1].Item1);
        Assert.True(aRuns[2].Item1 > aRuns[1].Item1);
        // Red 255 appears as 0x0000FF, with red in the low byte as in a Windows COLORREF.
        Assert.Equal(0x0000FFu, aRuns[1].Item4);
        Assert.Equal(0u, aRuns[2].Item4);
    }

    [Fact]
    public void AWrongPasswordIsAskedForThreeTimesThenTheReportIsRefused()
    {
        string cFile = cDir + "HESLO.RPT";
        Rpt.Write(cFile, Rpt.Report("Heslo", "TAJNE", false, Rpt.Section("PLATBY.DBF", "Platby", "", new string[0], new string[0], new string[0], Rpt.Band(rpSection.BAND_BODY, 300))));
        int nTries = 0;
        Classmate.Unattended.Respond = w =>
        {
            // Clicks OK as long as the log-in dialog stays visible, stopping after 5 tries; the
            // dialog closes after 3.
            while (w.IsVisible() && nTries < 5)
            {
                nTries++;
                ((rpReportLogDlg)w).OkBtn();
            }
        };

        var oReport = new rpReport(null, cFile, cDir);

        Assert.False(oReport.IsValid);
        Assert.Equal(3, nTries);
    }

    [Fact]
    public void TheLibraryStartsOnceAndKeepsFourDigitYears()
    {
        Rp.ReportProInit();
        // A second ReportProInit keeps the library up, and one UnInit still leaves it up, since
        // the constructor's start is still counted.
        bool lSecondKept = Rp.aClipboard != null;
        Rp.ReportProUnInit();
        bool lStillUp = Rp.aClipboard != null;

        Assert.True(lSecondKept);
        Assert.True(lStillUp);
        Assert.True(RT.SetCentury());
    }

    [Fact]
    public void AFileThatIsNoReportOrAMissingTablePrintsNothing()
    {
        // Plain text that is not a report file.
        File.WriteAllText(cDir + "INE.RPT", "nie je zostava");
        string cMissing = cDir + "CHYBA.RPT";
        Rpt.Write(cMissing, Rpt.Report("Chyba", false, Rpt.Section("CHYBA.DBF", "Chyba", "", new string[0], new string[0], new string[0], Rpt.Band(rpSection.BAND_BODY, 300))));
        var aAsked = new List<string>();
        Classmate.Unattended.Respond = w =>
        {
            // Records which table is asked for and answers with an empty name, so that table is
            // never opened.
            if (w is rpOpenTableDlg oOpen)
            {
                aAsked.Add(oOpen.File);
                oOpen.File = "";
            }
        };

        var oNoReport = new rpReport(null, cDir + "INE.RPT", cDir);
        var oReport = new rpReport(null, cMissing, cDir);
        bool lLoaded = oReport.IsValid;
        oReport.Print(false);
        int nMode = oReport.oPrinter.Mode;
        oReport.Destroy();

        Assert.False(oNoReport.IsValid);
        // The report still loads; the table only fails when printing.
        Assert.True(lLoaded);
        Assert.Equal(new[] { "CHYBA.DBF" }, aAsked);
        Assert.Empty(DeviceContexts.PrintedPages);
        // No page is printed, and the printer's mode is back to 0.
        Assert.Equal(0, nMode);
    }

    [Fact]
    public void AnEmbeddedSectionPrintsItsOwnRecordsInItsBoxForEachRecord()
    {
        RT.DbCreate(cDir + "KRAJE.DBF", new __Array(new __Usual[] { Prostredie.Col("MESTO", "C", 15, 0), Prostredie.Col("KRAJ", "C", 15, 0) }), "DBFCDX");
        Assert.True(RT.VoDbUseArea(true, "DBFCDX", cDir + "KRAJE.DBF", "", false, false));
        // Kosice has two rows in KRAJE, so each Kosice payment prints two region lines.
        foreach (string[] aRow in new[] { new[] { "Kosice", "Kosicky" }, new[] { "Bratislava", "Bratislavsky" }, new[] { "Kosice", "vychod" } })
        {
            RT.VoDbAppend(true);
            RT.VoDbFieldPut(1, aRow[0]);
            RT.VoDbFieldPut(2, aRow[1]);
        }
        RT.VoDbCloseArea();
        string cFile = cDir + "KRAJE.RPT";
        // The filter Suma < 60 drops Toth, and the rest print sorted by name: Baran, Horvath,
        // Kováč, Novak.
        Rpt.Write(cFile, Rpt.Report("Kraje", false,
            Rpt.Section("PLATBY.DBF", "Platby", "Platby.Suma < 60", new[] { "Platby.Meno" }, new string[0], new string[0],
                Rpt.Band(rpSection.BAND_BODY, 900, Rpt.Field(0, 0, 3000, "Trim(Platby.Meno)"),
                    Rpt.Embedded(3000, 0, 4000, 800, "KRAJE.DBF", "Kraje", "Kraje.Mesto = Platby.Mesto", Rpt.Band(rpSection.BAND_BODY, 300, Rpt.Field(0, 0, 3000, "Trim(Kraje.Kraj)")))))));
        var oReport = new rpReport(null, cFile, cDir);

        Assert.True(oReport.Print(false));
        oReport.Destroy();

        Assert.Equal(new[] { "Baran", "Kosicky", "vychod", "Horvath", "Kosicky", "vychod", "Kováč", "Bratislavsky", "Novak", "Bratislavsky" },
            Texts(DeviceContexts.PrintedPages.Single()));
    }
}
