/*
 * Tests the report library's SQL query data source against a PostgreSQL database through ODBC. The
 * shared base builds two tables once per process and writes a user DSN file that ODBCINI points
 * at. Its helpers let each test design sections from a data dictionary entry and answer the
 * designer's dialogs through Classmate.Unattended.Respond handlers. They then print or walk the
 * rows. Each test sets a handler before the call that opens a dialog and clears it afterwards so
 * later dialogs go unanswered. Each test also checks the designed SQL text and the walked rows,
 * and most confirm that no temporary files remain after Destroy.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ReportPro3;
using Xunit;
using XSharp;
using WF = System.Windows.Forms;
using RT = XSharp.RT.Functions;
using Rdd = ReportPro3_Rdd.Functions;

/// <summary>
/// The report library's SQL data source (011) over tables the tests create in the local database
/// (customers and their orders, with Slovak names), reached through a user DSN the tests write
/// (ODBCINI) and through the program's own connection. Queries are designed as the designer
/// designs them, from a data dictionary's SQL table, and walked as the print walks them.
/// </summary>
public abstract class RpSqlTestBase : RddTestBase
{
    /// <summary>The DSN of the tests' user ODBC settings file.</summary>
    protected const string DSN = "rp011";
    /// <summary>
    /// Static, so it is shared by every subclass: the tables and the DSN file are built by
    /// whichever test class is constructed first, and later instances reuse them.
    /// </summary>
    private static bool _lTables;

    /// <summary>
    /// Runs Prostredie.Spusti on every construction; only the table setup is guarded by _lTables.
    /// </summary>
    protected RpSqlTestBase()
    {
        Prostredie.Spusti();
        if (!_lTables)
        {
            CreateTables();
            _lTables = true;
        }
    }

    /// <summary>The tables, and the user DSN on the same database, which hands text over in the runtime's code page 1250.</summary>
    private static void CreateTables()
    {
        string cConnect = Global.Functions.SQL_ODBC;
        // Reads one key's value from the connection string, matched case-insensitively at its
        // start or after a semicolon; for "Server=h;Port=5432" Part("Port") gives "5432". A
        // missing key yields an empty string, since the failed match's group value is empty.
        Func<string, string> Part = cKey => Regex.Match(cConnect, "(?i)(?:^|;)\\s*" + cKey + "\\s*=([^;]*)").Groups[1].Value;
        string cIni = Path.Combine(Path.GetTempPath(), "rp011_odbc.ini");
        // The DSN reuses the program connection's server, port, database and credentials. Its
        // ConnSettings makes the server hand text to the client in WIN1250.
        File.WriteAllText(cIni, "[" + DSN + "]\nDriver=PostgreSQL Unicode\nServername=" + Part("Server") + "\nPort=" + Part("Port") + "\nDatabase=" + Part("Database")
            + "\nUsername=" + Part("Uid") + "\nPassword=" + Part("Pwd") + "\nConnSettings=SET client_encoding TO 'WIN1250'\n");
        // Points the ODBC driver manager at the file just written, so the DSN rp011 resolves for
        // every later connection in this process.
        Environment.SetEnvironmentVariable("ODBCINI", cIni);
        using (var oConn = new OdbcConnection(cConnect))
        {
            oConn.Open();
            // Drops come before creates so a rerun starts from the same four customers and six
            // orders that the asserted rows depend on.
            foreach (string cSQL in new[]
            {
                "DROP TABLE IF EXISTS dbo.sqlorders", "DROP TABLE IF EXISTS dbo.sqlcustomer",
                "CREATE TABLE dbo.sqlcustomer (custno integer, name varchar(20), city varchar(15), since date, rating numeric(6,2))",
                "INSERT INTO dbo.sqlcustomer VALUES (1, 'Novák', 'Bratislava', '2020-01-15', 1.5), (2, 'Horváth', 'Košice', NULL, NULL), (3, 'Kováč', 'Bratislava', '2021-03-01', 2.25), (4, 'Tóth', 'Žilina', '2019-11-30', 0)",
                "CREATE TABLE dbo.sqlorders (ordno integer, custno integer, amount numeric(10,2), note text)",
                "INSERT INTO dbo.sqlorders VALUES (101, 1, 50, 'prvá'), (102, 3, 20, NULL), (103, 1, 75.5, NULL), (104, 2, 10, 'ďalšia'), (105, 3, 99.9, NULL), (106, 1, 5, NULL)",
            })
            {
                using (var oCmd = new OdbcCommand(cSQL, oConn))
                {
                    oCmd.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>The designer's section: the customers' SQL table from the data dictionary, as a query on the DSN.</summary>
    protected rpBaseSection SqlSection(__Array aNames, string cDriver = DSN)
    {
        // One dictionary entry names the table twice and ends with the driver, which is the DSN by
        // default or a registered connection name.
        File.WriteAllText(cDir + "DICT.INI", "[TABLES]\r\nSQL1=Customer,dbo.sqlcustomer,dbo.sqlcustomer," + cDriver + "\r\n");
        var oSection = Section();
        // SelectSource opens the dictionary's table picker; the handler accepts the first offered
        // table without changing it.
        Classmate.Unattended.Respond = w =>
        {
            if (w is rpDDTableSelectDlg oDlg) oDlg.OkBtn();
        };
        Assert.True(oSection.SelectSource(null, cDir + "DICT.INI", aNames, true));
        // Cleared so later dialogs of the test aren't auto-accepted by this handler.
        Classmate.Unattended.Respond = null;
        return oSection;
    }

    /// <summary>A control field of a dialog (most are protected).</summary>
    protected static T Field<T>(object o, string cName) => (T)o.GetType().GetField(cName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(o);

    /// <summary>The dialog's WinForms controls, from its window down.</summary>
    protected static IEnumerable<WF.Control> Controls(Classmate.cWindow oWindow) => Prostredie.Vsetky(WF.Control.FromHandle(oWindow.hWnd));

    /// <summary>The user's answer to the table picker: the table of the name.</summary>
    protected static void PickTable(string cTable)
    {
        // Leaves the handler installed; the caller must reset Respond after the dialog has been
        // answered, as JoinedSection does.
        Classmate.Unattended.Respond = w =>
        {
            if (w is rpSQLTablesDlg oDlg)
            {
                // Picks the list entry by its text, in the first list box found under the dialog's
                // window.
                Controls(oDlg).OfType<WF.ListBox>().First().SelectedItem = cTable;
                oDlg.OkBtn();
            }
        };
    }

    /// <summary>The designer's query of the customers with their orders joined by their common column.</summary>
    protected rpBaseSection JoinedSection(__Array aNames)
    {
        var oSection = SqlSection(aNames);
        PickTable("dbo.sqlorders");
        ((rpSQLQuery)oSection.oDataSource.oPrimary).oPrimary.Menu_AddSQLTable(__Usual._NIL, aNames);
        Classmate.Unattended.Respond = null;
        return oSection;
    }

    /// <summary>The print's walk of the section over the given fields, the report's expressions tagging the fields it prints.</summary>
    protected List<string> Print(rpBaseSection oSection, params string[] aFields)
    {
        // Tags twice: first the section's own usage, then the expression made of the requested
        // fields, such as "Customer.Name+Customer.City+Sqlorders.Amount", so the query fetches
        // those columns.
        var aFlds = oSection.Fields;
        oSection.TagUsedFields(aFlds, RT.ALen(aFlds));
        Rdd.TagUsedFields(aFlds, RT.ALen(aFlds), string.Join("+", aFields));
        return Walk(oSection, aFields);
    }
}

public class RpSqlQueryTests : RpSqlTestBase
{
    /// <summary>The rows from the data source's current record to its end.</summary>
    private List<string> Rows(rpBaseSection oSection, params string[] aFields)
    {
        // An empty source gives no rows. Otherwise the do-while records the current row before
        // each SkipNext, so the first row is kept and the loop stops when SkipNext returns false.
        var aRows = new List<string>();
        if (oSection.oDataSource.EOF) return aRows;
        do
        {
            aRows.Add(string.Join("|", aFields.Select(c => Value(oSection, c))));
        } while (oSection.oDataSource.SkipNext(oPrinter));
        return aRows;
    }

    [Fact]
    public void QueryOfJoinedTablesWithParameterFilterWalksItsRowsAndRefreshesWhenTheParameterChanges()
    {
        var aNames = new __Array();
        var oSection = JoinedSection(aNames);
        var oQuery = (rpSQLQuery)oSection.oDataSource.oPrimary;
        // The report variable the filter's parameter reads; its value is set before each run
        // below.
        var oCity = new rpVariable(oSection.Id) { cName = "Mesto", nIniPos = 1 };
        RT.AAdd(oSection.aVars, oCity);
        Classmate.Unattended.Respond = w =>
        {
            if (!(w is rpSQLSelectDlg oDlg)) return;
            // %MESTO% in the filter is replaced by the parameter of that name, whose expression is
            // the variable Mesto.
            Field<rpSQLSelectTab>(oDlg, "oTPRPSQLSELECTTAB").oDCFilterEdit.TextValue = "\"sqlcustomer\".\"city\" = %MESTO%";
            var oParams = Field<rpSQLParamTab>(oDlg, "oTPRPSQLPARAMTAB");
            oParams.oDCNameEdit.TextValue = "Mesto";
            oParams.oDCExpEdit.TextValue = "Mesto";
            oParams.AddBtn();
            oDlg.OkBtn();
        };
        oQuery.Menu_SetSQL(__Usual._NIL, aNames);
        Classmate.Unattended.Respond = null;
        // Orders by amount descending across the join.
        oSection.oDataSource.SortOrderText = "Sqlorders.Amount desc";
        // Snapshot of temporary files, so the final assertion can show that the query left none
        // behind.
        string[] aBefore = Prostredie.TempFiles();

        oCity.uValue = "Bratislava";
        var aRows = Print(oSection, "Customer.Name", "Customer.City", "Sqlorders.Amount");
        oCity.uValue = "Košice";
        // Changing the variable and refreshing reruns the query. The walk then starts at the one
        // Košice customer's single order of amount 10.
        bool lRefreshed = oSection.RefreshDataOnTrigger(oPrinter);
        var aKosice = Rows(oSection, "Customer.Name", "Customer.City", "Sqlorders.Amount");
        oSection.Destroy(aNames);

        Assert.Equal("\"dbo\".\"sqlcustomer\", \"dbo\".\"sqlorders\"", oQuery.cSQLFrom);
        Assert.Equal("\"dbo\".\"sqlcustomer\".\"custno\" = \"dbo\".\"sqlorders\".\"custno\"", oQuery.cSQLWhere);
        // Bratislava holds customers 1 and 3, with orders of 50, 75.5 and 5 and of 20 and 99.9;
        // descending by amount that gives 99.90, 75.50, 50, 20, 5.
        Assert.Equal(new[] { "Kováč|Bratislava|99.90", "Novák|Bratislava|75.50", "Novák|Bratislava|50", "Kováč|Bratislava|20", "Novák|Bratislava|5" }, aRows);
        Assert.True(lRefreshed);
        Assert.Equal(new[] { "Horváth|Košice|10" }, aKosice);
        Assert.Empty(Prostredie.TempFiles().Except(aBefore));
    }

    [Fact]
    public void ChildQueryFollowsItsParentThroughItsRelationIndex()
    {
        var aNames = new __Array();
        var oSection = SqlSection(aNames);
        // A second dictionary entry, for the orders, replaces the first; Menu_AddTable offers it
        // as a child of the customers' query.
        File.WriteAllText(cDir + "DICT.INI", "[TABLES]\r\nSQL2=Orders,dbo.sqlorders,dbo.sqlorders," + DSN + "\r\n");
        Classmate.Unattended.Respond = w =>
        {
            if (w is rpDDTableSelectDlg oDlg) oDlg.OkBtn();
        };
        oSection.oDataSource.oPrimary.Menu_AddTable(__Usual._NIL, aNames);
        Classmate.Unattended.Respond = null;
        var oOrders = (rpSQLQuery)__Usual.ToObject(oSection.oDataSource.oPrimary.aChildTables[0]);
        string[] aBefore = Prostredie.TempFiles();

        var aRows = Print(oSection, "Customer.Name", "Orders.Ordno", "Orders.Note");
        oSection.Destroy(aNames);

        Assert.Equal("Orders.Custno", oOrders.cRelationExp);
        // Each customer is followed by its orders in order number; customer 4 has none, so its row
        // prints NIL for both order fields.
        Assert.Equal(new[] { "Novák|101|prvá", "Novák|103|NIL", "Novák|106|NIL", "Horváth|104|ďalšia", "Kováč|102|NIL", "Kováč|105|NIL", "Tóth|NIL|NIL" }, aRows);
        Assert.Empty(Prostredie.TempFiles().Except(aBefore));
    }

    /// <summary>The rows of the query from its current one on: the fields of the names, its first user column and its record number.</summary>
    private static List<string> QueryRows(rpSQLQuery oQuery, Func<bool> bNext, params string[] aFields)
    {
        // Maps each field name to its field Id; First throws if the query has no field of that
        // name.
        var aIds = aFields.Select(c => (int)oQuery.aFlds.Select(f => (rpSQLField)__Usual.ToObject(f)).First(f => f.cName == c).Id).ToArray();
        var aRows = new List<string>();
        do
        {
            // A row is the named fields, then FieldGet(-1), the query's first user column, then
            // FieldGet(0), the record number. The do-while records the current row before the
            // first bNext call, so at least one row is always returned.
            aRows.Add(string.Join("|", aIds.Select(n => RT.AsString(oQuery.FieldGet(n)))) + "|" + RT.AsString(oQuery.FieldGet(-1)) + "|" + RT.AsString(oQuery.FieldGet(0)));
        } while (bNext());
        return aRows;
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void QueryMovesThroughItsRowsInEachBuffer(bool lScrollable, bool lNullAsDefault)
    {
        var aNames = new __Array();
        var oSection = Section();
        var oSource = new rpDataSource(oSection, "");
        oSection.oDataSource = oSource;
        oSection.nDSID = Rdd.RegisterObject(oSource);
        // The forward-only subclass exercises the path where the query can't scroll back.
        var oQuery = lScrollable ? new rpSQLQuery(oSource, "", "", __Usual._NIL) : new ForwardOnlySQLQuery(oSource, "", "", __Usual._NIL);
        Assert.True(oQuery.SelectSource(null, DSN, "dbo.sqlcustomer", "Customer", aNames));
        oSource.oPrimary = oQuery;
        oSource.RebuildTableList();
        // A computed user column: length of the city, so Bratislava gives 10 and Košice or Žilina
        // give 6, as the expected rows show.
        oQuery.SetStringAttribute(2012, "length(\"sqlcustomer\".\"city\")");
        // Sets the order clause; the rows come back by custno.
        oQuery.SetStringAttribute(2008, "\"sqlcustomer\".\"custno\"");
        // Switches whether SQL NULLs come back as empty values of their type or as NIL, as the
        // expected rows for customer 2 show.
        oQuery.SetStringAttribute(2009, lNullAsDefault ? "Y" : "N");
        Rdd.TagUsedFields(oSource.Fields, RT.ALen(oSource.Fields), "Customer.Name+Customer.Since+Customer.Rating");
        string[] aBefore = Prostredie.TempFiles();

        Assert.True(oQuery.PrepareData(false, "", false));
        Assert.True(oQuery.GoTop());
        // Walks from the first row until SkipNext returns false.
        var aRows = QueryRows(oQuery, () => oQuery.SkipNext(true), "name", "since", "rating");
        // Stepping back after the end lands on the last row, customer 4, which aBack asserts.
        oQuery.SkipPrior();
        var aBack = QueryRows(oQuery, () => false, "name");
        // Record number 2 is customer 2, whatever the buffer.
        oQuery.GoTo(2);
        var aSecond = QueryRows(oQuery, () => false, "name");
        oSection.Destroy(aNames);

        // Texts come padded to their column's width; Horváth has no date and no rating.
        string cNull = lNullAsDefault ? "  .  .    |0" : "NIL|NIL";
        Assert.Equal(new[] { "Novák".PadRight(20) + "|15.01.2020|1.50|10|1", "Horváth".PadRight(20) + "|" + cNull + "|6|2", "Kováč".PadRight(20) + "|01.03.2021|2.25|10|3", "Tóth".PadRight(20) + "|30.11.2019|0|6|4" }, aRows);
        Assert.Equal(new[] { "Tóth".PadRight(20) + "|6|4" }, aBack);
        Assert.Equal(new[] { "Horváth".PadRight(20) + "|6|2" }, aSecond);
        Assert.Empty(Prostredie.TempFiles().Except(aBefore));
    }
}

/// <summary>The query as on a driver that can't scroll back (no SQLExtendedFetch): its rows are cached in its temporary table.</summary>
public class ForwardOnlySQLQuery : rpSQLQuery
{
    public ForwardOnlySQLQuery(params __Usual[] args) : base(args) { }

    /// <summary>
    /// Overrides only the scroll capability, so the same query logic runs on its other path.
    /// </summary>
    public override bool Scrollable => false;
}

public class RpSqlConnectionTests : RpSqlTestBase
{
    private const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

    /// <summary>The ODBC environment and connection handles of the program's connection, as the program hands them to the library.</summary>
    private static IntPtr[] ProgramHandles()
    {
        // Reaches through private fields to the OdbcConnection of the program's connection, then
        // to its connection handle and that handle's parent environment handle.
        var oConn = (OdbcConnection)typeof(VO.SQLConnection).GetField("_conn", Private).GetValue(Global.Functions.oSpojenie1);
        var oDbc = (System.Runtime.InteropServices.SafeHandle)typeof(OdbcConnection).GetField("_connectionHandle", Private).GetValue(oConn);
        var oEnv = (System.Runtime.InteropServices.SafeHandle)oDbc.GetType().BaseType.GetField("_parentHandle", Private).GetValue(oDbc);
        return new[] { oEnv.DangerousGetHandle(), oDbc.DangerousGetHandle() };
    }

    [Fact]
    public void ProgramsConnectionHandedToTheLibraryRunsItsQueries()
    {
        IntPtr[] aHandles = ProgramHandles();
        // Registering the same name twice succeeds both times.
        Assert.True(Rdd.SetConnection(Rdd.CONNECTION_ODBC, "Dane", aHandles[0], aHandles[1]));
        Assert.True(Rdd.SetConnection(Rdd.CONNECTION_ODBC, "Dane", aHandles[0], aHandles[1]));
        var aNames = new __Array();
        var oSection = SqlSection(aNames, "DANE");
        var oQuery = (rpSQLQuery)oSection.oDataSource.oPrimary;
        // A filter that drops the Žilina customer and an order by custno, so customers 1 to 3
        // print in order.
        oQuery.SetStringAttribute(2004, "\"sqlcustomer\".\"city\" <> 'Žilina'");
        oQuery.SetStringAttribute(2008, "\"sqlcustomer\".\"custno\"");

        var aRows = Print(oSection, "Customer.Custno", "Customer.Name", "Customer.Rating");
        oSection.Destroy(aNames);
        // Zero handles unregister the name, after which lookup returns null.
        Assert.True(Rdd.SetConnection(Rdd.CONNECTION_ODBC, "Dane", IntPtr.Zero, IntPtr.Zero));
        Assert.Null(ReportPro3_Sql.Functions.rpFindSQLConnection("Dane"));

        Assert.Contains(Rdd.aDataSourceList, x => (string)((__Array)x)[0] == "SQL Data Source");
        Assert.Equal("Dane", oQuery.cDriver);
        Assert.Equal(new[] { "1|Novák|1.50", "2|Horváth|NIL", "3|Kováč|2.25" }, aRows);
        // The program's own query still sees all four customers after the library ran its queries
        // on its connection.
        Assert.Equal(4, (int)Prostredie.Hodnota("select count(*) from dbo.sqlcustomer"));
    }
}

public class RpSqlDesignTests : RpSqlTestBase
{
    [Fact]
    public void JoinEditorMakesAnOuterJoinThatKeepsCustomersWithoutOrders()
    {
        var aNames = new __Array();
        var oSection = JoinedSection(aNames);
        var oQuery = (rpSQLQuery)oSection.oDataSource.oPrimary;
        var oOrders = (rpSQLTable)__Usual.ToObject(oQuery.oPrimary.aChildTables[0]);
        var aPairs = new List<string>();
        // Records the first item of each list box, the columns proposed for the relation, and
        // chooses an outer join before accepting.
        Classmate.Unattended.Respond = w =>
        {
            if (!(w is rpSQLRelationshipDlg oDlg)) return;
            var aLists = Controls(oDlg).OfType<WF.ListBox>().ToList();
            aPairs.Add(string.Join(" ", aLists.Select(l => (string)l.Items[0])));
            Field<Classmate.cRadioButton>(oDlg, "oCCLOuterBtn").Pressed = true;
            oDlg.OkBtn();
        };
        oOrders.Menu_SetRelationship(__Usual._NIL, aNames);
        Classmate.Unattended.Respond = null;
        // Orders by customer then order number, so the rows come out in that sequence.
        oQuery.SetStringAttribute(2008, "\"sqlcustomer\".\"custno\", \"sqlorders\".\"ordno\"");
        string cSelect = "";

        var aRows = Print(oSection, "Customer.Name", "Sqlorders.Ordno");
        oQuery.GetStringAttribute(2015, ref cSelect);
        oSection.Destroy(aNames);

        Assert.Equal(new[] { "Custno = Custno" }, aPairs);
        Assert.Equal("4", oOrders.cJoinType);
        // The join moves from the WHERE into the FROM as a LEFT OUTER JOIN, leaving the WHERE
        // empty.
        Assert.Equal("\"dbo\".\"sqlcustomer\" LEFT OUTER JOIN \"dbo\".\"sqlorders\" ON (\"dbo\".\"sqlcustomer\".\"custno\" = \"dbo\".\"sqlorders\".\"custno\")", oQuery.cSQLFrom);
        Assert.Equal("", oQuery.cSQLWhere);
        Assert.Equal("SELECT \"dbo\".\"sqlcustomer\".\"name\", \"dbo\".\"sqlorders\".\"ordno\" FROM " + oQuery.cSQLFrom + " ORDER BY \"sqlcustomer\".\"custno\", \"sqlorders\".\"ordno\"", cSelect);
        // The outer join keeps customer 4 with a NIL order number, unlike an inner join.
        Assert.Equal(new[] { "Novák|101", "Novák|103", "Novák|106", "Horváth|104", "Kováč|102", "Kováč|105", "Tóth|NIL" }, aRows);
    }

    [Fact]
    public void DialogsOpenWithTheirControlsAndActOnTheQuery()
    {
        var aNames = new __Array();
        var oSection = JoinedSection(aNames);
        var oQuery = (rpSQLQuery)oSection.oDataSource.oPrimary;
        var aTables = new List<string>();
        Classmate.Unattended.Respond = w =>
        {
            // Collects the tables the picker offers and cancels it.
            if (!(w is rpSQLTablesDlg oDlg)) return;
            aTables.AddRange(Controls(oDlg).OfType<WF.ListBox>().First().Items.Cast<string>());
            oDlg.CancelBtn();
        };
        // With the picker cancelled, no table is added and null comes back.
        rpSQLTable oNotAdded = oQuery.AddSQLTable(null, oQuery.oPrimary, "", "", aNames);
        string cShownUser = null;
        Classmate.Unattended.Respond = w =>
        {
            if (!(w is rpSQLLoginDlg oDlg)) return;
            // The first text box shows the current user ("dane", asserted below); the handler
            // replaces user and password.
            var aEdits = Controls(oDlg).OfType<WF.TextBox>().ToList();
            cShownUser = aEdits[0].Text;
            aEdits[0].Text = "report";
            aEdits[1].Text = "secret";
            oDlg.OkBtn();
        };
        oQuery.Menu_SetLogin(__Usual._NIL, aNames);
        int nTabs = 0;
        string cShownSQL = null;
        Classmate.Unattended.Respond = w =>
        {
            if (!(w is rpSQLSelectDlg oDlg)) return;
            var oTabs = Controls(oDlg).OfType<WF.TabControl>().Single();
            var oQueryTab = Field<rpSQLSelectTab>(oDlg, "oTPRPSQLSELECTTAB");
            nTabs = oTabs.TabPages.Count;
            // The first test uses a column that doesn't exist and must raise the server's error
            // message; the second, valid filter then replaces it and stays in the query.
            oQueryTab.oDCFilterEdit.TextValue = "\"nosuch\" = 1";
            oDlg.TestBtn();
            oQueryTab.oDCFilterEdit.TextValue = "\"sqlorders\".\"amount\" > 20";
            oDlg.TestBtn();
            // The third tab shows the SQL as built, including the join WHERE and the added filter.
            oTabs.SelectedIndex = 2;
            cShownSQL = Field<rpSQLShowSQLTab>(oDlg, "oTPRPSQLSHOWSQLTAB").oDCSQLEdit.TextValue;
            oDlg.OkBtn();
        };
        // Cleared so that aMessages holds only the messages raised by this dialog.
        Classmate.Unattended.Messages.Clear();
        oQuery.Menu_SetSQL(__Usual._NIL, aNames);
        var aMessages = Classmate.Unattended.Messages.ToList();
        var oStatement = new rpSQLStatement(oQuery.oConnection);
        Assert.True(oStatement.Prepare("select count(*) from dbo.sqlcustomer", new __Array()));
        var oWait = new rpSQLExecWaitDlg(__Usual._NIL);
        Classmate.Unattended.Respond = w =>
        {
            // Drives the wait dialog's timer while it is visible, so InitParams can finish without
            // a real timer.
            if (w is rpSQLExecWaitDlg oDlg && oDlg.IsVisible()) oDlg.OnTimer(new Classmate.cEvent());
        };
        oWait.InitParams(oStatement);
        Classmate.Unattended.Respond = null;
        // Closes the counting statement before the section prints on the same connection.
        oStatement.Close();
        oSection.oDataSource.SortOrderText = "Sqlorders.Amount";

        var aRows = Print(oSection, "Customer.Name", "Sqlorders.Amount");
        oSection.Destroy(aNames);

        Assert.Null(oNotAdded);
        Assert.Contains("dbo.sqlcustomer", aTables);
        Assert.Contains("dbo.sqlorders", aTables);
        Assert.Equal("dane", cShownUser);
        Assert.Equal("report", oQuery.cUserID);
        Assert.Equal("secret", oQuery.cPassword);
        Assert.Equal(3, nTabs);
        Assert.Equal(2, aMessages.Count);
        Assert.Contains("column \"nosuch\" does not exist", aMessages[0]);
        Assert.Equal(": ", aMessages[1]);
        Assert.StartsWith("SELECT * \r\nFROM \"dbo\".\"sqlcustomer\", \"dbo\".\"sqlorders\" \r\nWHERE (", cShownSQL);
        Assert.Contains("\r\nAND (\"sqlorders\".\"amount\" > 20)", cShownSQL);
        Assert.Equal(0, oWait.Result);
        // Join plus amount above 20 keeps 50, 75.5 and 99.9, and the ascending sort orders them
        // so.
        Assert.Equal(new[] { "Novák|50", "Novák|75.50", "Kováč|99.90" }, aRows);
    }

    [Fact]
    public void SavedQueryLoadsConnectsAndWalksTheSame()
    {
        var aNames = new __Array();
        var oSection = JoinedSection(aNames);
        var oQuery = (rpSQLQuery)oSection.oDataSource.oPrimary;
        oQuery.SetStringAttribute(2004, "\"sqlcustomer\".\"city\" = %MESTO%");
        // The parameter's expression is the quoted literal 'Bratislava', so the filter needs no
        // report variable.
        RT.AAdd(oQuery.aSQLParams, new rpSQLParameter("MESTO", "'Bratislava'"));
        oSection.oDataSource.SortOrderText = "Sqlorders.Ordno desc";
        // Saved before printing, so the file holds the design rather than anything the run
        // changes.
        Save(oSection, cDir + "SAVED.RPT");
        var aRows = Print(oSection, "Customer.Name", "Sqlorders.Ordno");
        oSection.Destroy(aNames);

        var aLoadedNames = new __Array();
        // Loading fills aLoadedNames with the DSN and the two table aliases it connected.
        var oLoaded = Load(cDir + "SAVED.RPT", aLoadedNames);
        string cConnected = string.Join(",", aLoadedNames.Select(x => (string)x));
        Save(oLoaded, cDir + "AGAIN.RPT");
        var aLoadedRows = Print(oLoaded, "Customer.Name", "Sqlorders.Ordno");
        oLoaded.Destroy(aLoadedNames);

        // Saving the loaded section must give the same text as the first save.
        Assert.Equal(File.ReadAllText(cDir + "SAVED.RPT"), File.ReadAllText(cDir + "AGAIN.RPT"));
        Assert.Contains("rpSQLQuery03    4dane    4dane", File.ReadAllText(cDir + "SAVED.RPT"));
        Assert.Equal("RP011,CUSTOMER,SQLORDERS", cConnected);
        // Bratislava's orders in descending order number: 106, 105, 103, 102, 101.
        Assert.Equal(new[] { "Novák|106", "Kováč|105", "Novák|103", "Kováč|102", "Novák|101" }, aRows);
        Assert.Equal(aRows, aLoadedRows);
    }

    [Fact]
    public void AttributesGiveAndSetTheQuerysDefinition()
    {
        var aNames = new __Array();
        var oSection = JoinedSection(aNames);
        var oQuery = (rpSQLQuery)oSection.oDataSource.oPrimary;
        string cClass = "", cSource = "", cPrimary = "", cDelimiter = "", cWhere = "", cSelect = "";
        int nValue = 0;

        Assert.True(oQuery.GetStringAttribute(1011, ref cClass));
        Assert.True(oQuery.GetStringAttribute(2000, ref cSource));
        Assert.True(oQuery.GetStringAttribute(2014, ref cPrimary));
        Assert.True(oQuery.GetStringAttribute(2002, ref cDelimiter));
        Assert.True(oQuery.GetStringAttribute(2010, ref cWhere));
        // This attribute has no integer form: reading or setting it as an int fails, while setting
        // it as a string succeeds.
        Assert.False(oQuery.GetIntAttribute(2003, ref nValue));
        Assert.True(oQuery.SetStringAttribute(2004, "\"sqlcustomer\".\"city\" <> 'Košice'"));
        Assert.True(oQuery.SetStringAttribute(2003, "Y"));
        Assert.True(oQuery.SetStringAttribute(2008, "\"sqlcustomer\".\"name\""));
        Assert.True(oQuery.SetStringAttribute(2013, "report"));
        Assert.False(oQuery.SetIntAttribute(2003, 1));
        var aRows = Print(oSection, "Customer.Name");
        Assert.True(oQuery.GetStringAttribute(2015, ref cSelect));
        oSection.Destroy(aNames);

        Assert.Equal("rpSQLQuery", cClass);
        Assert.Equal("rp011", cSource);
        Assert.Equal("Customer", cPrimary);
        Assert.Equal("\"", cDelimiter);
        Assert.Equal("\"dbo\".\"sqlcustomer\".\"custno\" = \"dbo\".\"sqlorders\".\"custno\"", cWhere);
        Assert.Equal("report", oQuery.cUserID);
        // The string "Y" turns the select into SELECT DISTINCT; the filter is ANDed after the join
        // condition, and the order clause follows.
        Assert.Equal("SELECT DISTINCT \"dbo\".\"sqlcustomer\".\"name\" FROM " + oQuery.cSQLFrom + " WHERE (" + cWhere + ") AND (\"sqlcustomer\".\"city\" <> 'Košice') ORDER BY \"sqlcustomer\".\"name\"", cSelect);
        // Only customers with orders outside Košice survive the inner join and the filter, and
        // DISTINCT leaves each name once, sorted by name.
        Assert.Equal(new[] { "Kováč", "Novák" }, aRows);
    }
}

