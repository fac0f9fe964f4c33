/*
 * Drives the report library's expression builder, sort order and error dialogs with no user
 * present. Each test sets Classmate.Unattended.Respond to a handler that acts only on the dialog
 * type it expects, then calls the method that opens that dialog. The handler finds the dialog's
 * WinForms controls through the form tagged with it, presses its buttons and stores what it saw in
 * locals. The test asserts on those locals afterwards. Designed and Destroy from RddTestBase
 * bracket the section each data-source test uses.
 */
using System.Collections.Generic;
using System.Linq;
using ReportPro3;
using Xunit;
using XSharp;
using WF = System.Windows.Forms;
using Rdd = ReportPro3_Rdd.Functions;

/// <summary>The report library's shared dialogs (010), opened as the designer and the print open them and answered as a user would.</summary>
public class RddDialogTests : RddTestBase
{
    /// <summary>
    /// The dialog is matched to its form by Tag; First throws if no open form carries it.
    /// </summary>
    private static WF.Form FormOf(Classmate.cWindow oWindow) => WF.Application.OpenForms.Cast<WF.Form>().First(f => f.Tag == oWindow);

    [Fact]
    public void ExpressionBuilderTestsTheExpressionAndTakesOnlyALogicalFilter()
    {
        var aNames = new __Array();
        var oSection = Designed(aNames);
        // The message count is taken before the dialog opens, so the assertion counts only the
        // messages the dialog adds.
        int nTabs = 0, nResultOfNumber = -1, nMessages = Classmate.Unattended.Messages.Count;
        var aFields = new List<string>();
        Classmate.Unattended.Respond = w =>
        {
            if (!(w is rpExpBuilderDlg oDlg)) return;
            WF.Form oForm = FormOf(oDlg);
            nTabs = Prostredie.Vsetky(oForm).OfType<WF.TabControl>().Single().TabPages.Count;
            aFields.AddRange(Prostredie.Vsetky(oForm).OfType<WF.ListBox>().First().Items.Cast<string>());
            oDlg.ExpEdit.TextValue = "Customer.Custno";
            oDlg.TestBtn();
            oDlg.OkBtn();
            nResultOfNumber = oDlg.Result;
            oDlg.ClearBtn();
            oDlg.ExpEdit.SelectedText = "Customer.City";
            oDlg.EqualButton();
            oDlg.ExpEdit.SelectedText = "'Kosice'";
            oDlg.TestBtn();
            oDlg.OkBtn();
        };

        // The handler has run by the time SetFilter returns, so the filter text is read before
        // Destroy tears the section down.
        bool lSet = oSection.oDataSource.SetFilter(null);
        string cFilter = oSection.oDataSource.cFilterExp;
        oSection.Destroy(aNames);

        Assert.True(lSet);
        Assert.Equal("Customer.City='Kosice'", cFilter);
        // The numeric expression is refused as a filter, which leaves Result at 0; only the later
        // logical expression is kept.
        Assert.Equal(0, nResultOfNumber);
        Assert.Equal(3, Classmate.Unattended.Messages.Count - nMessages);
        Assert.Equal(3, nTabs);
        Assert.Equal(new[] { "Customer.City", "Customer.Custno", "Customer.Name" }, aFields.Take(3));
    }

    /// <summary>A field added takes the direction shown, which is the direction of the order entry selected first.</summary>
    [Fact]
    public void SortOrderDialogKeepsTheOrderAndAddsAndRemovesFields()
    {
        var aNames = new __Array();
        var oSection = Designed(aNames);
        var oDataSource = oSection.oDataSource;
        oDataSource.SortOrderText = "Orders.Amount desc";
        Classmate.Unattended.Respond = w =>
        {
            if (!(w is rpSortOrderDlg oDlg)) return;
            oDlg.AddBtn();
            oDlg.AddBtn();
            oDlg.RemoveBtn();
            oDlg.OkBtn();
        };

        bool lSet = oDataSource.SetSortOrder(null);
        string cOrder = oDataSource.SortOrderText;
        oSection.Destroy(aNames);

        Assert.True(lSet);
        // The existing entry comes back upper-cased. Two adds and one remove leave one new field,
        // Customer.City, which takes DESC from that first entry.
        Assert.Equal("ORDERS.AMOUNT DESC, Customer.City DESC", cOrder);
    }

    [Fact]
    public void ErrorDialogShowsTheErrorAndCanSuppressTheNextOnes()
    {
        string cText = "";
        int nShown = 0;
        Classmate.Unattended.Respond = w =>
        {
            if (!(w is rpErrorDlg oDlg)) return;
            nShown++;
            WF.Form oForm = FormOf(oDlg);
            cText = string.Join("\n", Prostredie.Vsetky(oForm).OfType<WF.Label>().Select(l => l.Text));
            // Ticking the dialog's only check box suppresses later error dialogs, so the second
            // ShowErrorDlg shows nothing and nShown stays 1.
            Prostredie.Vsetky(oForm).OfType<WF.CheckBox>().Single().Checked = true;
            oDlg.CancelBtn();
        };

        Rdd.ShowErrorDlg(new RpError { Description = "Table CUSTOMER is broken" }, true);
        Rdd.ShowErrorDlg(new RpError { Description = "Table ORDERS is broken" }, true);

        Assert.Contains("Table CUSTOMER is broken", cText);
        Assert.Equal(1, nShown);
    }
}
