/*
 * Creates two DBF tables in a fresh temporary directory, starts the data-source library, and
 * checks how report sections read those tables. Sections are built in one of two ways: by scripted
 * answers to the designer's dialogs, or by loading a definition saved through rpFileIO. They are
 * then walked record by record, collecting trimmed field values. `Classmate.Unattended.Respond` is
 * shared state: a test installs a callback before any call that opens a dialog and clears it
 * afterwards. Each test destroys its section before asserting. The cross-tab tests replace the
 * section's data source with an rpDataSourceCT. RddLibraryTests checks the library's start and
 * stop on its own, rewriting the INI beside the assembly and restoring it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ReportPro3;
using Xunit;
using XSharp;
using RT = XSharp.RT.Functions;
using Rdd = ReportPro3_Rdd.Functions;

/// <summary>
/// The report library's data layer (010) over DBF tables the tests write: customers and their
/// orders, with the library started as the report runtime starts it. Sections are built as the
/// designer builds them (the user answering its dialogs) and walked as the print walks them.
/// </summary>
public abstract class RddTestBase : IDisposable
{
    /// <summary>
    /// Ends with a directory separator, so table and file names are appended by plain
    /// concatenation.
    /// </summary>
    protected readonly string cDir;
    /// <summary>
    /// One printer object passed to every PrepareData, SkipNext and GoTop call the tests make.
    /// </summary>
    protected readonly Classmate.cPrinter oPrinter = new Classmate.cPrinter();

    protected RddTestBase()
    {
        // With Unattended on, windows are answered by the Respond callback instead of being shown
        // to a user. Clearing Messages means a test sees only the messages it caused itself.
        Classmate.Unattended.On = true;
        Classmate.Unattended.Messages.Clear();
        // xUnit builds a new instance for each test, so every test gets its own directory and its
        // own copy of the tables.
        cDir = Path.Combine(Path.GetTempPath(), "rp010_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(cDir);
        // Customer 4 (Toth) has no orders, so walks over customers with their orders show him once
        // with empty child values, such as "Toth|0.00".
        Table("CUSTOMER", new[] { Prostredie.Col("CUSTNO", "N", 5, 0), Prostredie.Col("NAME", "C", 20, 0), Prostredie.Col("CITY", "C", 15, 0) },
            new object[] { 1, "Novak", "Bratislava" }, new object[] { 2, "Horvath", "Kosice" },
            new object[] { 3, "Kovac", "Bratislava" }, new object[] { 4, "Toth", "Nitra" });
        // Orders per customer: customer 1 has 101, 103 and 106 (50 + 75.5 + 5 = 130.5), customer 3
        // has 102 and 105 (20 + 99.9), and customer 2 has 104 (10). All amounts together give
        // 260.4.
        Table("ORDERS", new[] { Prostredie.Col("ORDNO", "N", 5, 0), Prostredie.Col("CUSTNO", "N", 5, 0), Prostredie.Col("AMOUNT", "N", 10, 2), Prostredie.Col("KIND", "C", 1, 0) },
            new object[] { 101, 1, 50.0, "A" }, new object[] { 102, 3, 20.0, "B" }, new object[] { 103, 1, 75.5, "B" },
            new object[] { 104, 2, 10.0, "A" }, new object[] { 105, 3, 99.9, "A" }, new object[] { 106, 1, 5.0, "A" });
        // Started only after both tables exist; Dispose stops it again.
        Rdd.rpDataSourceDLLInit();
    }

    public void Dispose()
    {
        // Cleared first, so a callback left by the test cannot answer any window raised during
        // teardown.
        Classmate.Unattended.Respond = null;
        Rdd.rpDataSourceDLLUnInit();
        // Areas are closed before the directory is deleted; if a file is still held, the
        // IOException is swallowed rather than failing the test.
        RT.DbCloseAll();
        try { Directory.Delete(cDir, true); } catch (IOException) { }
    }

    protected void Table(string cName, __Usual[] aStruct, params object[][] aRows)
    {
        // Values are put by field position (i + 1, because field numbers start at 1), so each
        // row's values must follow the column order of aStruct.
        RT.DbCreate(cDir + cName + ".DBF", new __Array(aStruct), "DBFCDX");
        Assert.True(RT.VoDbUseArea(true, "DBFCDX", cDir + cName + ".DBF", "", false, false));
        foreach (object[] aRow in aRows)
        {
            RT.VoDbAppend(true);
            for (int i = 0; i < aRow.Length; i++) RT.VoDbFieldPut((uint)i + 1, new __Usual(aRow[i]));
        }
        // Closing the area leaves the table free for the library to open it through its own
        // dialogs.
        RT.VoDbCloseArea();
    }

    /// <summary>A report section as the report has it: registered, with no variables or subsections yet.</summary>
    protected static rpBaseSection Section()
    {
        // The variable and subsection lists start as empty arrays; tests such as the variable test
        // later append to aVars.
        var oSection = new rpBaseSection();
        oSection.aVars = new __Array();
        oSection.aSections = new __Array();
        // The Id returned here is what rpVariable takes to bind a variable to this section.
        oSection.Id = Rdd.RegisterObject(oSection);
        return oSection;
    }

    /// <summary>The user's answer to adding a table: the first driver (DBFCDX) and the table's file.</summary>
    protected void Pick(string cTable)
    {
        // The callback stays installed until replaced and is called for every window shown
        // meanwhile. The driver dialog is accepted with its preselected choice, and the table
        // dialog is given this table's path.
        Classmate.Unattended.Respond = w =>
        {
            if (w is rpDBDriverDlg oDriverDlg) oDriverDlg.OkBtn();
            if (w is rpOpenTableDlg oFileDlg) oFileDlg.File = cDir + cTable + ".DBF";
        };
    }

    /// <summary>The designer's section: the customers with their orders added as a child table.</summary>
    protected rpBaseSection Designed(__Array aNames)
    {
        var oSection = Section();
        Pick("CUSTOMER");
        // Adds CUSTOMER as the primary table; aNames collects the names of the tables that get
        // connected.
        Assert.True(oSection.SelectSource(null, "", aNames, true));
        // Replaces the callback before the child table is added, so that step's file dialog
        // receives ORDERS instead of CUSTOMER.
        Pick("ORDERS");
        oSection.oDataSource.oPrimary.Menu_AddTable(__Usual._NIL, aNames);
        // Cleared so that no later dialog in the test is answered with the ORDERS file.
        Classmate.Unattended.Respond = null;
        return oSection;
    }

    protected static string Value(rpBaseSection oSection, string cAbsName)
    {
        // Finds the field by its absolute name, such as "Customer.Name"; First throws when no
        // field has that name, which fails the test.
        var oField = oSection.Fields.Select(f => (rpRDDField)__Usual.ToObject(f)).First(f => f.cAbsName == cAbsName);
        // Reads the value at the current record and trims it, so a numeric field compares as
        // "50.00" without its padding.
        return RT.AsString(oField.Value).Trim();
    }

    /// <summary>The section's definition written to the file through rpFileIO, as the report saves it.</summary>
    protected static void Save(rpBaseSection oSection, string cFile)
    {
        var oIO = new rpFileIO();
        // Mode 1 opens the file for writing here; Load opens with mode 0 for reading.
        Assert.True(oIO.FileOpen(cFile, 1));
        oSection.ExportCfg(oIO);
        oIO.FileClose();
    }

    /// <summary>A new section loaded from the file through rpFileIO and connected to its tables (their names into aNames).</summary>
    protected rpBaseSection Load(string cFile, __Array aNames)
    {
        var oLoaded = Section();
        var oIO = new rpFileIO();
        Assert.True(oIO.FileOpen(cFile, 0));
        Assert.True(oIO.IsValidFormat);
        // The definition is imported and the file closed before Connect2Source opens the tables
        // from cDir.
        oLoaded.ImportCfg(oIO, 1, 1, cDir, cDir, "");
        oIO.FileClose();
        Assert.True(oLoaded.Connect2Source(null, cDir, cDir, aNames));
        return oLoaded;
    }

    /// <summary>The print's walk: expressions compiled, data prepared, then record after record.</summary>
    protected List<string> Walk(rpBaseSection oSection, params string[] aFields)
    {
        var aFlds = oSection.Fields;
        // Expressions must be compiled before PrepareData, because the walk reads field values
        // through them.
        oSection.InitExpressions(aFlds, RT.ALen(aFlds), oSection.Variables, RT.ALen(oSection.Variables));
        var aRows = new List<string>();
        // A failed PrepareData returns an empty list, which then fails the caller's comparison of
        // rows.
        if (!oSection.PrepareData(false, oPrinter)) return aRows;
        do
        {
            // The current record is captured before SkipNext, so the first record is included and
            // the loop ends once SkipNext returns false.
            aRows.Add(string.Join("|", aFields.Select(c => Value(oSection, c))));
        } while (oSection.oDataSource.SkipNext(oPrinter));
        return aRows;
    }
}

public class RddDataSourceTests : RddTestBase
{
    [Fact]
    public void DesignedSourceWalksCustomersWithTheirOrdersAndCloseDeletesTheTempFiles()
    {
        var aNames = new __Array();
        var oSection = Designed(aNames);
        // The designer derives the relation from the CUSTNO field the two tables share, as the
        // next two asserts show.
        var oOrders = (rpRDDTable)__Usual.ToObject(oSection.oDataSource.oPrimary.aChildTables[0]);
        Assert.Equal("Orders.Custno", oOrders.cRelationExp);
        Assert.Equal("Customer.Custno", oOrders.cParentExp);
        // Descending by name gives Toth, Novak, Kovac, Horvath. Toth appears once with 0.00, and
        // Novak's three orders keep their record order 101, 103, 106.
        oSection.oDataSource.SortOrderText = "Customer.Name desc";
        // Taken before the walk, so the final assert shows that Destroy removed every temporary
        // file the sort created.
        string[] aBefore = Prostredie.TempFiles();

        var aRows = Walk(oSection, "Customer.Name", "Orders.Amount");
        oSection.Destroy(aNames);

        Assert.Equal(new[] { "Toth|0.00", "Novak|50.00", "Novak|75.50", "Novak|5.00", "Kovac|20.00", "Kovac|99.90", "Horvath|10.00" }, aRows);
        Assert.Empty(Prostredie.TempFiles().Except(aBefore));
    }

    [Fact]
    public void SortOnTheChildTableWalksTheForeignSortTable()
    {
        var aNames = new __Array();
        var oSection = Designed(aNames);
        // Sorting on a child field gives one row per order: 99.9 (105), 75.5 (103), 50 (101), 20
        // (102), 10 (104), 5 (106). Toth, who has no order, comes last with 0.
        oSection.oDataSource.SortOrderText = "Orders.Amount desc";

        var aRows = Walk(oSection, "Customer.Name", "Orders.Ordno");
        // After the walk's final SkipNext has failed, SkipPrior still succeeds and leaves the
        // current row on Toth.
        bool lBack = oSection.oDataSource.SkipPrior();
        string cBack = Value(oSection, "Customer.Name");
        oSection.Destroy(aNames);

        Assert.Equal(new[] { "Kovac|105", "Novak|103", "Novak|101", "Kovac|102", "Horvath|104", "Novak|106", "Toth|0" }, aRows);
        Assert.True(lBack);
        Assert.Equal("Toth", cBack);
    }

    [Fact]
    public void FilterAndUniqueSortKeepOneCustomerOfEachCity()
    {
        var aNames = new __Array();
        var oSection = Designed(aNames);
        // The filter drops Toth, the only customer in Nitra.
        oSection.oDataSource.FilterExpression = "Customer.City != 'Nitra'";
        oSection.oDataSource.SortOrderText = "Customer.City";
        // A unique sort on City keeps the first customer of each city: Novak for Bratislava (Kovac
        // is dropped) and Horvath for Kosice. Novak's orders then give 101, 103 and 106.
        oSection.oDataSource.SortOrderUnique = true;

        var aRows = Walk(oSection, "Customer.City", "Orders.Ordno");
        oSection.Destroy(aNames);

        Assert.Equal(new[] { "Bratislava|101", "Bratislava|103", "Bratislava|106", "Kosice|104" }, aRows);
    }

    [Fact]
    public void SeekAndWhileOnThePrimaryIndexLimitTheWalk()
    {
        Assert.True(RT.VoDbUseArea(true, "DBFCDX", cDir + "CUSTOMER.DBF", "", false, false));
        // The index on upper(NAME) is built before designing, so it can be chosen as the primary
        // index through the dialogs below.
        RT.DbCreateIndex(cDir + "CUSTNAME.CDX", "upper(NAME)");
        RT.VoDbCloseArea();
        var aNames = new __Array();
        var oSection = Designed(aNames);
        var oCustomer = oSection.oDataSource.oPrimary;
        Classmate.Unattended.Respond = w =>
        {
            if (w is rpIndexChangeDlg oIndexDlg)
            {
                // IndexNameBtn opens the file dialog that the second branch answers with the
                // CUSTNAME.CDX path.
                oIndexDlg.IndexNameBtn();
                oIndexDlg.OkBtn();
            }
            if (w is Classmate.cOpenFileDialog oFileDlg) oFileDlg.File = cDir + "CUSTNAME.CDX";
        };
        oCustomer.Menu_SetPrimaryIndex(__Usual._NIL, aNames);
        // The seek starts at the first name beginning with K in index order (Kovac). The while
        // condition stops the walk at Toth, the first customer outside Bratislava, so only Kovac
        // and Novak are walked.
        oCustomer.SeekExpression = "'K'";
        oCustomer.WhileExpression = "Customer.City = 'Bratislava'";

        var aRows = Walk(oSection, "Customer.Name", "Orders.Ordno");
        oSection.Destroy(aNames);

        Assert.Equal(cDir + "CUSTNAME.CDX", oCustomer.cNtx);
        Assert.Equal(new[] { "Kovac|102", "Kovac|105", "Novak|101", "Novak|103", "Novak|106" }, aRows);
    }

    [Fact]
    public void ABrokenIndexIsRefusedAndTheSelectedAreaStays()
    {
        // A file with text that cannot be read as an index.
        File.WriteAllText(cDir + "BROKEN.CDX", "not an index");
        Assert.True(RT.VoDbUseArea(true, "DBFCDX", cDir + "CUSTOMER.DBF", "", false, false));
        uint nArea = RT.VoDbGetSelect();
        Assert.True(RT.VoDbUseArea(true, "DBFCDX", cDir + "ORDERS.DBF", "", false, false));
        uint nSelected = RT.VoDbGetSelect();

        // The index is tried on the CUSTOMER area while ORDERS is selected. The call refuses the
        // index and leaves ORDERS selected.
        Assert.False(Rdd.OpenRDDIndexValid(cDir + "BROKEN.CDX", nArea));
        Assert.Equal(nSelected, RT.VoDbGetSelect());
    }

    [Fact]
    public void SavedDefinitionLoadsConnectsAndWalksTheSame()
    {
        var aNames = new __Array();
        var oSection = Designed(aNames);
        // The sort and a filter on a child field are both set before saving, so the saved
        // definition has to carry both.
        oSection.oDataSource.SortOrderText = "Customer.Name desc";
        oSection.oDataSource.FilterExpression = "Orders.Amount > 10";
        // Saved before the walk, so the file holds the design and no state from the walk.
        Save(oSection, cDir + "SAVED.RPT");
        var aRows = Walk(oSection, "Customer.Name", "Orders.Amount");
        oSection.Destroy(aNames);

        var aLoadedNames = new __Array();
        var oLoaded = Load(cDir + "SAVED.RPT", aLoadedNames);
        string cConnected = string.Join(",", aLoadedNames.Select(x => (string)x));
        // Saving the loaded section again and comparing the two files shows that export and import
        // round-trip without change.
        Save(oLoaded, cDir + "AGAIN.RPT");
        var aLoadedRows = Walk(oLoaded, "Customer.Name", "Orders.Amount");
        oLoaded.Destroy(aLoadedNames);

        Assert.Equal(File.ReadAllText(cDir + "SAVED.RPT"), File.ReadAllText(cDir + "AGAIN.RPT"));
        Assert.Equal("CUSTOMER,ORDERS", cConnected);
        Assert.Equal(aRows, aLoadedRows);
    }

    [Fact]
    public void TableAttributesGiveAndSetTheTableDefinition()
    {
        var aNames = new __Array();
        var oSection = Designed(aNames);
        var oCustomer = oSection.oDataSource.oPrimary;
        string cChildren = "", cDriver = "";

        // Attribute 1012 gives the names of the child tables and 1001 gives the driver. The
        // expression set through 1008 limits the walk to customers 1 and 2.
        Assert.True(oCustomer.GetStringAttribute(1012, ref cChildren));
        Assert.True(oCustomer.GetStringAttribute(1001, ref cDriver));
        Assert.True(oCustomer.SetStringAttribute(1008, "Customer.Custno < 3"));
        var aRows = Walk(oSection, "Customer.Name", "Orders.Ordno");
        oSection.Destroy(aNames);

        Assert.Equal("Orders", cChildren);
        Assert.Equal("DBFCDX", cDriver);
        Assert.Equal(new[] { "Novak|101", "Novak|103", "Novak|106", "Horvath|104" }, aRows);
    }

    [Fact]
    public void ExpressionsCompileFieldsAndVariablesAndKeepTheirErrors()
    {
        var aNames = new __Array();
        var oSection = Designed(aNames);
        // Bound to the section by its registered Id, reset at report level and updated by adding
        // each row's amount.
        var oTotal = new rpVariable(oSection.Id);
        oTotal.cName = "Total";
        oTotal.nIniPos = 1;
        oTotal.cIniExp = "0";
        oTotal.cUpdateExp = "Total + Orders.Amount";
        oTotal.symResetAt = Rdd.VR_REPORT;
        RT.AAdd(oSection.aVars, oTotal);

        // Run with no fields only to compile the section's expressions, including the variable's.
        Walk(oSection);
        Rdd.VariablesReset(oSection.aVars, Rdd.VR_REPORT);
        oSection.oDataSource.GoTop(oPrinter);
        do
        {
            // Toth's row has no order and adds 0, so the total is 260.4, the sum of all orders.
            Rdd.VariablesUpdate(oSection.aVars, Rdd.VU_BODYBAND);
        } while (oSection.oDataSource.SkipNext(oPrinter));
        oSection.oDataSource.GoTop(oPrinter);
        // No sort is set, so GoTop returns to Novak: 260.4 * 2 + Len("Novak") = 520.8 + 5 = 525.8.
        __Usual bTwice = oSection.ExpBlk(null, 0, null, 0, "Total * 2 + Len(Trim(Customer.Name))");
        double nTwice = (double)RT.Eval(bTwice);
        // A syntax error gives a NIL block; the exception is kept for ExpBlkGetLastError.
        __Usual bBroken = oSection.ExpBlk(null, 0, null, 0, "Customer.Name +");
        Exception oError = Rdd.ExpBlkGetLastError();
        oSection.Destroy(aNames);

        Assert.Equal(260.4, (double)oTotal.uValue, 6);
        Assert.Equal(525.8, nTwice, 6);
        Assert.True(bBroken.IsNil);
        Assert.NotNull(oError);
    }

    /// <summary>A cross-tab section over the orders: customers in rows, kinds in columns.</summary>
    private rpDataSourceCT CrossTab(rpBaseSection oSection, __Array aNames, uint nFunction)
    {
        var oCT = new rpDataSourceCT(oSection, "");
        // The cross-tab source replaces the section's data source and is registered on its own
        // under nDSID.
        oSection.oDataSource = oCT;
        oSection.nDSID = Rdd.RegisterObject(oCT);
        Pick("ORDERS");
        // Adds ORDERS through the same scripted dialogs that Pick sets up for the designer.
        Assert.NotNull(oCT.AddTable(null, "", null, aNames));
        oCT.cRowDataExp = "Orders.Custno";
        oCT.cRowDisplayExp = "Orders.Custno";
        oCT.cColDataExp = "Orders.Kind";
        oCT.cColDisplayExp = "Orders.Kind";
        oCT.cFunctionDataExp = "Orders.Amount";
        oCT.cFunctionDisplayPicture = "999.99";
        oCT.nFunction = nFunction;
        // These two flags produce the untitled total column in each row and the totals per column.
        oCT.lCalcColSummary = true;
        oCT.lCalcRowSummary = true;
        var aFlds = oSection.Fields;
        // Zero variables are passed; a cross-tab section has none.
        oSection.InitExpressions(aFlds, RT.ALen(aFlds), oSection.Variables, 0);
        Assert.True(oSection.PrepareData(false, oPrinter));
        return oCT;
    }

    private static string Row(rpDataSourceCT oCT)
    {
        // Gives lines such as "1: A=55.00 B=75.50 =130.50"; the last pair has an empty title
        // because it is the row's total column.
        string cLine = oCT.RowDisplayValue.Trim() + ":";
        oCT.FirstColumn();
        do
        {
            cLine += " " + oCT.ColumnTitle.Trim() + "=" + oCT.SummaryDisplayValue.Trim();
        } while (oCT.NextColumn());
        return cLine;
    }

    [Fact]
    public void CrossTabTotalsEachRowAndColumn()
    {
        var aNames = new __Array();
        var oSection = Section();
        // Function 5 totals. Customer 1 has A = 50 + 5 = 55 and B = 75.5, 130.5 in all. Customer 2
        // has no B order, so B is empty. The column totals are A = 164.9 and B = 95.5.
        var oCT = CrossTab(oSection, aNames, 5);
        var aRows = new List<string>();
        do
        {
            aRows.Add(Row(oCT));
        } while (oCT.SkipNext());
        // The data is walked again from the top, to read each column's total from the first row.
        oCT.GoTop(oPrinter);
        oCT.FirstColumn();
        string cColumns = "";
        do
        {
            cColumns += oCT.ColumnTitle.Trim() + "=" + oCT.ColumnSummary.Trim() + " ";
        } while (oCT.NextColumn());
        // The private field names the cross-tab's temporary column table, which must no longer
        // exist once the section is destroyed.
        string cTemp = (string)typeof(rpDataSourceCT).GetField("cColTableName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(oCT);
        oSection.Destroy(aNames);

        Assert.Equal(new[] { "1: A=55.00 B=75.50 =130.50", "2: A=10.00 B= =10.00", "3: A=99.90 B=20.00 =119.90" }, aRows);
        Assert.Equal("A=164.90 B=95.50 =260.40 ", cColumns);
        Assert.False(File.Exists(cTemp));
    }

    [Theory]
    [InlineData(1u, "1: A=27.50 B=75.50 =43.50")]
    [InlineData(2u, "1: A=2.00 B=1.00 =3.00")]
    [InlineData(3u, "1: A=50.00 B=75.50 =75.50")]
    [InlineData(4u, "1: A=5.00 B=75.50 =5.00")]
    public void CrossTabAveragesCountsAndFindsMaximumAndMinimum(uint nFunction, string cFirstRow)
    {
        var aNames = new __Array();
        var oSection = Section();
        var oCT = CrossTab(oSection, aNames, nFunction);
        string cRow = Row(oCT);
        oSection.Destroy(aNames);

        Assert.Equal(cFirstRow, cRow);
    }
}

public class RddLibraryTests
{
    [Fact]
    public void WaitForWaitsTheSecondsItIsGiven()
    {
        var oWatch = System.Diagnostics.Stopwatch.StartNew();
        // The range leaves room for timer and scheduler delays around the 100 ms.
        Rdd.WaitFor(0.1);
        oWatch.Stop();

        Assert.InRange(oWatch.ElapsedMilliseconds, 90, 500);
    }

    [Fact]
    public void StartReadsRpWinIniForDriversAndLanguageAndStopClearsTheLists()
    {
        Classmate.Unattended.On = true;
        Classmate.Unattended.Messages.Clear();
        string cIni = Path.Combine(Path.GetDirectoryName(typeof(rpDataSource).Assembly.Location), "RpWin.INI");
        string cShipped = File.Exists(cIni) ? File.ReadAllText(cIni) : null;
        // The INI has an empty LanguageDLL and one extra driver; the file that was there before,
        // if any, is put back in the finally block.
        File.WriteAllText(cIni, "[Environment]\r\nLanguageDLL=\r\n[DataDrivers]\r\nLocal=Local tables,DBFNTX,rpRDDTable\r\n");
        try
        {
            Assert.True(Rdd.rpDataSourceDLLInit());
            var aDrivers = Rdd.aDataSourceList.Select(x => string.Join(",", ((__Array)x).Select(y => (string)y))).ToList();
            var aFunctions = Rdd.GenFunctions();
            Rdd.rpDataSourceDLLUnInit();

            // Index 0 holds a driver the INI does not name, so it comes from the library's own
            // list; the INI's driver follows at index 7.
            Assert.Equal("Foxpro (CDX),DBFCDX,rpRDDTable", aDrivers[0]);
            Assert.Equal("Local tables,DBFNTX,rpRDDTable", aDrivers[7]);
            Assert.Equal(95, aFunctions.Length);
            Assert.Empty(Classmate.Unattended.Messages);
            // With no language DLL, looking up a language string gives an empty string.
            Assert.Equal("", Rdd.rpLangString(4005));
            // UnInit clears the driver list back to null.
            Assert.Null(Rdd.aDataSourceList);
        }
        finally
        {
            if (cShipped == null) File.Delete(cIni);
            else File.WriteAllText(cIni, cShipped);
        }
    }
}
