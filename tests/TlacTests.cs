/*
 * Exercises the template library window and the print functions against the database Spusti
 * connects to. The constructor points the program's globals at a fresh temp folder, sets the year,
 * fee type, division and user those functions read, and inserts two taxpayers, 980001 and 980002.
 * Zmaz deletes test rows by their markers: taxpayer numbers 980001–980009, template stamps
 * containing ".2099 ", the test municipalities and marker values. It therefore runs before those
 * inserts and again after the rollback in Dispose. Tests open the window from the shell menu or
 * with OpenTlacSQL, find it again with Okno and click its menu items. They then compare the files,
 * table rows or messages the jobs produce.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using XSharp;
using G = Global.Functions;
using T = TLAC.Functions;
using WF = System.Windows.Forms;

/// <summary>
/// The printing part (007): the template library window from the shell and the jobs on its menu,
/// and the functions other code calls, on templates, taxpayers (980001 Novák, 980002 Firma),
/// instalments, payments and tax objects of their own that each test puts in and takes out again.
/// </summary>
public class TlacTests : IDisposable
{
    /// <summary>
    /// Templates, control files and the exported text and CSV files are all read from and written
    /// to this per-test folder.
    /// </summary>
    private readonly string cTemp;

    public TlacTests()
    {
        Prostredie.Spusti();
        // The GUID in the name gives each test its own folder, so no file left by another test can
        // satisfy a read.
        cTemp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dane_tlac_" + Guid.NewGuid().ToString("N"))).FullName;
        // Templates and text outputs both resolve to this folder, which is why Subor and the
        // expected paths combine cTemp with bare file names.
        G.G_TlacVzor = G.G_TEMP_TXT = cTemp;
        G.G_ROK = "2024";
        G.G_VERSION = "Seltelor";
        G.G_EVIDOBYV = G.SQL_DATABAZA;
        G.G_INDKS = new __Array(new __Usual[] { "02" });
        G.G_ROZDEL = 2;
        G.G_DANZNEHN = true;
        G.G_Tlaclib1 = G.G_PAR_GENRPT = G.G_THINK = false;
        G.SQL_KOD = "tstkod";
        G.SQL_KOD_LOGIN = "admin01";
        G.G_FORMAT_BEZ_ROK = new __Array(new __Usual[] { "BYT" });
        G.G_RokPodmienka = "a_rok=2024";
        // EvidStmt is narrowed to the test taxpayers for the exports; Dispose restores the
        // unrestricted select.
        G.EvidStmt = "select rodcis from evidpopl where rodcis between 980001 and 980009";
        // Clearing the messages lets Prostredie.Sprava see only what this test's code reports.
        VO.Unattended.Messages.Clear();
        // Rows left by a run that stopped before Dispose are deleted first, since the inserts
        // below would meet the same taxpayer numbers.
        Zmaz();
        // 980001 has prav .F., obecp 0 and an idgovis; 980002 has prav .T., obecp 7 and none. The
        // export rows asserted later repeat these values.
        Prostredie.Sql("insert into evidpopl (tmst, rodcis, priezvisko, meno, ulica, nazov, psc, rc, prav, obecp, idgovis) values " +
            "('T980001', 980001, 'Novák', 'Ján', 'Hlavná 12', 'Seltelor', '90081', '8001011234', '.F.', 0, 'rc://sk/8001011234_novak_jan'), " +
            "('T980002', 980002, 'Firma s.r.o.', '', 'Poľná 3/A', 'Seltelor', '90081', '12345678', '.T.', 7, '')");
    }

    public void Dispose()
    {
        // Only the shell's own form stays visible, since later tests open the library again from
        // its menu.
        foreach (WF.Form f in WF.Application.OpenForms.Cast<WF.Form>().Where(f => f != G.oShellOkno.WinFormsForm).ToList()) f.Hide();
        G.EvidStmt = "select rodcis from evidpopl";
        G.G_PAR_GENRPT = false;
        // Rollback drops what the test left uncommitted; Zmaz then deletes and commits the rows
        // that were committed.
        G.oSpojenie1.Rollback();
        Zmaz();
    }

    private static void Zmaz() => Prostredie.Sql("delete from evidpopl where rodcis between 980001 and 980009", "delete from tlaclib where tmst like '%.2099 %'",
        "delete from splatky where rodcis between 980001 and 980009", "delete from doklady where rodcis between 980001 and 980009",
        "delete from uhrady where rodcis between 980001 and 980009", "delete from eo_ulica where obec in ('Seltelor', 'Iná obec')",
        "delete from byt2024 where rodcis between 980001 and 980009", "delete from stavby2024 where rodcis between 980001 and 980009",
        "delete from pozemky2024 where rodcis between 980001 and 980009", "delete from odpady2024 where rodcis between 980001 and 980009",
        "delete from sub_pes2024 where rodcis between 980001 and 980009", "delete from cispristup_opbk where format='NEEXISTUJE'",
        "delete from cisbanucet where datplatod='02.01.1999'");

    /// <summary>The templates: two of the format TSTF, and five the picker leaves out.</summary>
    private static void Vzory() => Prostredie.Sql("insert into tlaclib (tmst, t_ks, t_kod, t_popis, t_popis1, t_rok, t_format, t_vzor, t_pocetkopii) values " +
        "('10.01.2099 08:00:00', '02', null, 'B-výmer', '', '2024', 'TSTF', 'tst.docx', 2), ('11.01.2099 08:00:00', '(2)', '', 'A-výzva', '', '', 'TSTF', 'tst2.doc', 3), " +
        "('12.01.2099 08:00:00', '02', 'iny', 'C-iný užívateľ', '', '', 'TSTF', 'x.doc', 1), ('13.01.2099 08:00:00', '02', '', 'D-skrytá', '(tstkod)', '', 'TSTF', 'x.doc', 1), " +
        "('14.01.2099 08:00:00', '02', '', 'E-minulý rok', '', '2023', 'TSTF', 'x.doc', 1), ('15.01.2099 08:00:00', '31', '', 'F-iný poplatok', '', '', 'TSTF', 'x.doc', 1), " +
        "('16.01.2099 08:00:00', '02', '', 'G-iný formát', '', '', 'TSTG', 'x.doc', 1)");

    /// <summary>The newest template library window.</summary>
    private static TlacOkno Okno() => WF.Application.OpenForms.Cast<WF.Form>().Reverse()
        .SelectMany(f => f.Controls.Cast<WF.Control>().SelectMany(c => c.Controls.Cast<WF.Control>()))
        .Select(c => (c.Tag as VO.Control)?.Owner).OfType<TlacOkno>().First();

    private static VO.ListView Zoznam(TlacOkno o) => o.Controls.OfType<VO.ListView>().Single();

    /// <summary>The rows of our templates in the window: their descriptions, in order.</summary>
    private static string[] Popisy(TlacOkno o) => Zoznam(o).Items.Where(i => i.GetText("TMST").Contains(".2099 ")).Select(i => i.GetText("T_POPIS")).ToArray();

    /// <summary>
    /// The item is looked up by its caption on the newest library window that Okno finds.
    /// </summary>
    private void Menu(string cPolozka) => Okno().Menu.Item(cPolozka).PerformClick();

    private string Subor(string cMeno) => File.ReadAllText(Path.Combine(cTemp, cMeno));

    [Fact]
    public void LibraryFromTheShellListsEveryTemplateByFormatAndDescription()
    {
        // Each of the seven templates differs from A and B in one column: C in t_kod, D in
        // t_popis1, E in t_rok, F in t_ks and G in t_format.
        Vzory();
        G.oShellOkno.MenuItem("Knižnica tlačív").PerformClick();
        TlacOkno o = Okno();
        // Opened from the shell, the library ignores those differences and lists all seven
        // templates by description, with editing enabled.
        Assert.Equal(new[] { "A-výzva", "B-výmer", "C-iný užívateľ", "D-skrytá", "E-minulý rok", "F-iný poplatok", "G-iný formát" }, Popisy(o));
        Assert.True(G.G_TLACKNIZNICA);
        Assert.True(o.Menu.Item("Nová veta").Enabled && o.Menu.Item("Oprava").Enabled);
        Assert.False(o.Controls.OfType<VO.SingleLineEdit>().Single().IsVisible());
    }

    [Fact]
    public void PickerShowsTheFormatsTemplatesOfTheUserAndYearAndStandsOnTheStamp()
    {
        Vzory();
        // As a picker for the format in brackets, the window keeps only A and B. The stamp passed
        // last selects B, even though A sorts first.
        T.OpenTlacSQL("Tlačivá [TSTF]", __Usual._NIL, true, "10.01.2099 08:00:00");
        TlacOkno o = Okno();
        Assert.Equal(new[] { "A-výzva", "B-výmer" }, Popisy(o));
        Assert.Equal("B-výmer", ((VO.ListViewItem)__Usual.ToObject(Zoznam(o).GetSelectedItem())).GetText("T_POPIS"));
        // A picker offers none of the editing items.
        Assert.False(o.Menu.Item("Nová veta").Enabled || o.Menu.Item("Vymaž vetu").Enabled || o.Menu.Item("Oprava").Enabled);
        Assert.Equal("3", o.Controls.OfType<VO.SingleLineEdit>().Single().TextValue);
        // With EOF in place of a stamp, the selection on the newest window still falls on B.
        T.OpenTlacSQL("Tlačivá [TSTF]", __Usual._NIL, true, "EOF");
        Assert.Equal("B-výmer", ((VO.ListViewItem)__Usual.ToObject(Zoznam(Okno()).GetSelectedItem())).GetText("T_POPIS"));
    }

    [Fact]
    public void OpravaOpensTheSelectedTemplateInWordAndReadsItsControlTextAfterTheSharedHeader()
    {
        Vzory();
        File.WriteAllText(Path.Combine(cTemp, "tst.docx"), "docx");
        // The control file takes the template's name with the .hrm extension. Its first line names
        // a shared control file in double brackets.
        File.WriteAllText(Path.Combine(cTemp, "tst.hrm"), "[[spol.hrm]]\r\nMENO=priezvisko");
        File.WriteAllText(Path.Combine(cTemp, "spol.hrm"), "OBEC=Seltelor");
        T.OpenTlacSQL();
        TlacOkno o = Okno();
        Zoznam(o).SelectItem(Zoznam(o).Items.First(i => i.GetText("T_POPIS") == "B-výmer").ItemIndex);
        Menu("Oprava");
        // Otvorene records the documents opened through the Word interop class, so the last one is
        // the template just opened.
        var oDoc = Microsoft.Office.Interop.Word.ApplicationClass.Otvorene.Last();
        Assert.Equal(cTemp + "\\tst.docx", oDoc.FullName);
        Assert.False(oDoc.ReadOnly);
        // cHrmbuf holds the shared file's text, then the whole control file including its
        // [[spol.hrm]] line, joined by CRLF.
        Assert.Equal("OBEC=Seltelor\r\n[[spol.hrm]]\r\nMENO=priezvisko", o.cHrmbuf);
    }

    [Fact]
    public void OpravaOfAMissingTemplateOpensNothingAndAMissingControlFileIsReported()
    {
        Vzory();
        T.OpenTlacSQL();
        TlacOkno o = Okno();
        int nOtvorene = Microsoft.Office.Interop.Word.ApplicationClass.Otvorene.Count;
        Zoznam(o).SelectItem(Zoznam(o).Items.First(i => i.GetText("T_POPIS") == "A-výzva").ItemIndex);
        // A's template file is absent, so btnEditVzor returns false, opens no document and reports
        // the missing path.
        Assert.False((bool)o.btnEditVzor());
        Assert.Equal(nOtvorene, Microsoft.Office.Interop.Word.ApplicationClass.Otvorene.Count);
        Assert.True(Prostredie.Sprava("Neexistuje vzor: " + cTemp + "\\tst2.doc"));
        File.WriteAllText(Path.Combine(cTemp, "tst2.doc"), "doc");
        // Once the template exists it opens without a control file: cHrmbuf stays empty and the
        // missing .hrm is reported.
        Assert.True((bool)o.btnEditVzor());
        Assert.Equal("", o.cHrmbuf);
        Assert.True(Prostredie.Sprava("Neexistuje riadiaci súbor HRM : " + cTemp + "\\tst2.hrm"));
    }

    /// <summary>
    /// Novák: 20 + 17.80 due 20.03 (15 days after delivery on 05.03) and 30.09; he pays 20 on
    /// 25.03 and 17.80 on 15.09. Firma: 100 + 100 + 110, 50 overpaid, assessed 10.03 without a
    /// delivery date; it pays 30 on 20.03 (on time, a part) and 200 on 02.09 (after 25.03 and 31.08).
    /// </summary>
    private static void Splatky() => Prostredie.Sql(
        "insert into splatky (a_rok, rodcis, ks, spl1, spl2, spl3, spl4, preplatok, datspl2, datspl3, datspl4) values " +
        "(2024, 980001, '02', 20, 17.80, 0, 0, 0, '30.09.2024', '', ''), (2024, 980002, '02', 100, 100, 110, 0, 50, '31.08.2024', '30.11.2024', '')",
        "insert into doklady (a_rok, rodcis, ks, druhdokl, datum, datdor) values (2024, 980001, '02', 'Rozhodnutie - výmer', '01.03.2024', '05.03.2024'), " +
        "(2024, 980002, '02', 'výmer', '10.03.2024', '')",
        "insert into uhrady values (980001, '02', 20, '25.03.2024'), (980001, '02', 17.80, '15.09.2024'), (980002, '02', 200, '02.09.2024'), (980002, '02', 30, '20.03.2024')");

    [Fact]
    public void PaymentAnalysisListsThePaymentsAfterTheDueDateInNeskuhrAndOpensIt()
    {
        Splatky();
        T.OpenTlacSQL();
        Menu("Analýza úhrad");
        // Only late payments are listed. 980001's 20 comes 5 days after its first due date,
        // delivery plus 15 days, so it gets "I. splátka po T"; its second payment is on time.
        // 980002's 200 comes after its first and second due dates, so both flags are set; its 30
        // is on time and missing. "$$$" closes the file.
        Assert.Equal("                     Analýza úhrad\r\n                 od splátky 1 po splátku 4\r\n\r\n" +
            " V.S.     Úhrada   1.spl.   2.spl.   3.spl.   4.spl.   Dát.odosl.  Dát.úhr.   Popis\r\n" + new string('=', 90) + "\r\n" +
            "980001|          20.00|        20.00|        17.80|         0.00|         0.00| 25.03.2024| I. splátka po T \r\n" +
            "980002|         200.00|       100.00|       100.00|       110.00|         0.00| 02.09.2024| I. splátka po T II. splátka po T \r\n$$$",
            Subor("neskuhr.txt"));
        // After writing, the analysis file is opened; the last path Otvorene recorded is that
        // file.
        Assert.Equal(Path.Combine(cTemp, "neskuhr.txt"), VOWin32APILibrary.Functions.Otvorene.Last());
    }

    [Fact]
    public void PaymentAnalysisForAReportWritesItsLinesIntoGenrpt()
    {
        Splatky();
        // With G_PAR_GENRPT set, the same job writes its lines into GENRPT.DBF instead of
        // neskuhr.txt.
        G.G_PAR_GENRPT = true;
        T.OpenTlacSQL();
        Menu("Analýza úhrad");
        var oRpt = new VO.DbServer(Path.Combine(cTemp, "GENRPT.DBF"));
        Assert.Equal(2, oRpt.RecCount);
        // A report line also carries the assessment and delivery dates and the days late: 980001
        // pays 5 days after delivery plus 15.
        Assert.StartsWith("980001           20.00         20.00         17.80          0.00          0.00  01.03.2024 05.03.2024 25.03.2024       5  I. splátka po T",
            (string)oRpt.FIELDGET("aaa"));
        oRpt.Close();
        // The report heading joins the title and the instalment range with two spaces.
        Assert.Equal("Analýza úhrad  od splátky 1 po splátku 4", G.G_TLAC_RP2NADPIS);
        Assert.False(File.Exists(Path.Combine(cTemp, "neskuhr.txt")));
    }

    [Fact]
    public void StreetsOfThePopulationRegisterGoToErasDataProAndExcel()
    {
        // One street appears with two house numbers; another row has "." as its street, and one
        // belongs to another municipality.
        Prostredie.Sql("insert into eo_ulica values ('Seltelor','Hlavná',12,'',101), ('Seltelor','Hlavná',14,'a',102), ('Seltelor','Poľná',3,'A',103), ('Seltelor','.',0,'',0), ('Iná obec','Cudzia',1,'',1)");
        T.OpenTlacSQL();
        Menu("Ulice - ErasDataPro");
        // The repeated street appears once, and the "." row and the other municipality's row are
        // dropped. Two streets remain, in the CSV and in dbo.UliceErasDataPro alike.
        Assert.Equal("ulica\r\nHlavná\r\nPoľná\r\n", Subor("UliceErasDataPro.csv"));
        Assert.Equal(2, (int)Prostredie.Hodnota("select count(*) from dbo.UliceErasDataPro"));
        G.G_VERSION = "Senec";
        // For a version the export doesn't handle, it returns false and reports that version.
        Assert.False((bool)Okno().UliceErasDataPro());
        Assert.True(Prostredie.Sprava("UliceErasDataPro: Nezapojená verzia Senec"));
    }

    [Fact]
    public void TaxpayersAddressesGoToErasDataPro()
    {
        T.OpenTlacSQL();
        Menu("Adresy DaP - ErasDataPro");
        // Each taxpayer's street from evidpopl is split into name and number between the
        // municipality and the postal code. 980002 is written before 980001.
        Assert.Equal(new[] { "T980002;Seltelor;;Poľná;3/A;;;90081;;", "T980001;Seltelor;;Hlavná;12;;;90081;;" },
            Subor("AdresyDapErasDataPro.csv").Split(new[] { "\r\n" }, StringSplitOptions.None).Where(r => r.StartsWith("T98")));
    }

    [Fact]
    public void PopulationRegisterAddressesGoToErasDataPro()
    {
        // The duplicated row is written once, rows come out in house-number order and the other
        // municipality's row is left out.
        Prostredie.Sql("insert into eo_ulica values ('Seltelor','Hlavná',14,'a',102), ('Seltelor','Hlavná',12,'',101), ('Seltelor','Hlavná',12,'',101), ('Iná obec','Cudzia',1,'',1)");
        T.OpenTlacSQL();
        Menu("Adresy EO - ErasDataPro");
        // The header is written first; addresses have an empty id, and the postal code comes from
        // the taxpayers' municipality.
        Assert.Equal("adresa_id;obec;castobce;ulica;orient_c;orient_c_znak;supis_c;psc;parcela;ku\r\n" +
            ";Seltelor;;Hlavná;12;;101;90081;;\r\n;Seltelor;;Hlavná;14;a;102;90081;;\r\n", Subor("AdresyErasDataPro.csv"));
    }

    [Fact]
    public void PropertyTaxObjectsWithWhatIsChargedAndPaidGoToErasDataPro()
    {
        G.G_VERSION = "Velrifen";
        Prostredie.Sql("insert into byt2024 (rodcis, pov_rodcis, p_dan, cisku, parcela, lv, druh, vlastnik, ulica, supis, id_ulica, r17a) values (980001, 1, 25.50, '845', 120, 300, 'byt', '.T.', 'Hlavná 12', '101', 11, 68.5)",
            "insert into stavby2024 (rodcis, pov_rodcis, p_dan, cisku, parcela, lv, druh, perc_znizenie, spravca, ulica, supis, id_ulica, r15) values (980002, 1, 310, '845', 121, 301, 'stavba', 10, '.T.', 'Poľná 3/A', '103', 12, 220)",
            "insert into pozemky2024 (rodcis, pov_rodcis, p_dan, cisku, parcela, lv, druh, vlastnik, r13) values (980001, 1, 12.30, '845', 500, 300, 'orná pôda', '.T.', 1500)",
            "insert into splatky (a_rok, rodcis, ks, suma, uhrady, pov_rodcis) values (2024, 980001, '02', 37.80, 37.80, 1), (2024, 980002, '02', 310, 230, 1), (2024, 980002, '02', 99, 99, 2)");
        T.OpenTlacSQL();
        Menu("DzN - ErasDataPro");
        // Each row joins one tax object to its payer. Both of 980001's rows, flat and plot, carry
        // 37,8 charged and paid from its splatky row with pov_rodcis 1. 980002 shows 310 and 230
        // and ignores the 99 under pov_rodcis 2. Amounts use a decimal comma, and vlastnik or
        // spravca becomes the role text. The plot has no street, so its address columns are empty
        // and id_ulica is 0.
        Assert.Equal(new[] {
            "980002;12345678;Firma s.r.o.;Seltelor;Poľná;3/A;7;Poľná;12;103;3/A;310;230;stavby;310;správca;10;220;845;121;301;stavba",
            "980001;8001011234;Novák Ján;Seltelor;Hlavná;12;0;Hlavná;11;101;12;37,8;37,8;byt;25,5;vlastník;0;68,5;845;120;300;byt",
            "980001;8001011234;Novák Ján;Seltelor;Hlavná;12;0;;0;;;37,8;37,8;pozemky;12,3;vlastník;0;1500;845;500;300;orná pôda" },
            Subor("DznErasDataPro.csv").Split(new[] { "\r\n" }, StringSplitOptions.None).Where(r => r.StartsWith("98")));
    }

    [Fact]
    public void WasteFeePayersWithTheirBinsAndCollectionsGoToErasDataPro()
    {
        G.G_VERSION = "Velrifen";
        Prostredie.Sql("insert into odpady2024 (rodcis, ulica, id_ulica, typ_odpad, druhnadoby, p_dan, uhrp_dan) values " +
            "(980001, 'Hlavná 12', 11, 'Množstvový zber 110 l', '2/26', 45, 45), (980002, 'Poľná 3/A', 12, 'FO - vlastná nádoba', '3', 600, 0)");
        T.OpenTlacSQL();
        Menu("TKO - ErasDataPro");
        // Rows start with rc. The bin column 2/26 ends the row as 26 then 2, and 3 ends it as 0
        // then 1.
        Assert.Equal(new[] {
            "12345678;Firma s.r.o.;600;0;Seltelor;Poľná;3/A;7;Poľná;3/A;12;FO - vlastná nádoba;0;1",
            "8001011234;Novák Ján;45;45;Seltelor;Hlavná;12;0;Hlavná;12;11;Množstvový zber 110 l;26;2" },
            Subor("TKOErasDataPro.csv").Split(new[] { "\r\n" }, StringSplitOptions.None).Where(r => r.StartsWith("12345678") || r.StartsWith("8001011234")));
    }

    [Fact]
    public void UpvsStatusTableTakesTheFilingsOfTheRegistersAndSkipsARegisterThatFails()
    {
        // 980001 has a filing with an UPVS id; 980002's row is empty. The cispristup_opbk row adds
        // a register whose table, NEEXISTUJE2024, does not exist.
        Prostredie.Sql("insert into sub_pes2024 (rodcis, rodcis1, priezvisko, id_upvs, typ_ws, popis_ws, datumpodania, caspodania, datumprevzatia) values " +
            "(980001, 3, 'Novák', 'UPVS-1', '016', 'Priznanie k dani za psa', '02.02.2024', '10:11:12', '03.02.2024'), (980002, 0, 'Firma', '', '', '', '', '', '')",
            "insert into cispristup_opbk values ('2024', 'NEEXISTUJE')");
        // The failing register only adds a message with its select; the sub_pes2024 row still
        // reaches dbo.ZostavaUpvs. Its format is the source table, and rc and id_edesk come from
        // evidpopl.
        T.CreateZostavaUpvs();
        Assert.Equal("980001|3|Novák|sub_pes2024|016|UPVS-1|Priznanie k dani za psa|02.02.2024|10:11:12|03.02.2024|8001011234|rc://sk/8001011234_novak_jan",
            (string)Prostredie.Hodnota("select concat_ws('|', rodcis, rodcis1, rtrim(priezvisko), rtrim(format), typ_ws, rtrim(id_upvs), rtrim(popis_ws), datumpodania, rtrim(caspodania), datumprevzatia, rtrim(rc), rtrim(id_edesk)) from dbo.ZostavaUpvs where rodcis between 980001 and 980009"));
        Assert.True(Prostredie.Sprava("NEEXISTUJE2024: select rodcis,priezvisko"));
    }

    [Fact]
    public void PayBySquareStringHoldsThePaymentCompressedWithItsChecksum()
    {
        // The payment is encoded, compressed and written in a 32-character alphabet; the test
        // reverses each step.
        string cQR = (string)T.QRCode_PayBySquare("SK31 1200 0000 1987 4263 7541", "SUBASKBX", "980001", "0558", 37.8);
        // Each character becomes the 5 bits of its index in the alphabet, most significant bit
        // first.
        var aBity = cQR.SelectMany(c => Enumerable.Range(0, 5).Select(k => ("0123456789ABCDEFGHIJKLMNOPQRSTUV".IndexOf(c) >> (4 - k)) & 1)).ToArray();
        // The bits are regrouped into bytes, most significant first; leftover bits at the end are
        // dropped.
        byte[] aData = Enumerable.Range(0, aBity.Length / 8).Select(n => (byte)Enumerable.Range(0, 8).Aggregate(0, (a, k) => a * 2 + aBity[n * 8 + k])).ToArray();
        // The first two bytes must be zero. The next two give the uncompressed length, low byte
        // first.
        Assert.Equal(new byte[] { 0, 0 }, aData.Take(2));
        var aText = new byte[aData[2] + aData[3] * 256];
        // The rest is a raw LZMA stream with no header of its own, so the decoder gets the
        // properties and both lengths explicitly.
        using (var oLzma = new SharpCompress.Compressors.LZMA.LzmaStream(new byte[] { 0x5D, 0, 0, 2, 0 }, new MemoryStream(aData, 4, aData.Length - 4), aData.Length - 4, aText.Length))
            Assert.Equal(aText.Length, oLzma.Read(aText, 0, aText.Length));
        string cPlatba = "\t1\t1\t37.8\tEUR\t\t980001\t0558\t\t\t\t1\tSK3112000000198742637541\tSUBASKBX\t0\t0";
        // After a 4-byte checksum comes the tab-separated payment: amount, currency, variable and
        // constant symbols, then the IBAN without spaces and the BIC.
        Assert.Equal(cPlatba, Encoding.UTF8.GetString(aText, 4, aText.Length - 4));
        // The checksum is CRC-32 of the payment text, computed bit by bit with the reflected
        // polynomial, an all-ones start and a final inversion.
        uint nCrc = Encoding.UTF8.GetBytes(cPlatba).Aggregate(0xFFFFFFFF, (c, b) => Enumerable.Range(0, 8).Aggregate(c ^ b, (x, k) => (x & 1) != 0 ? (x >> 1) ^ 0xEDB88320 : x >> 1));
        // It is stored little-endian in the first four bytes.
        Assert.Equal(~nCrc, BitConverter.ToUInt32(aText, 0));
        // Without the account: the division's own account of the fee type and year from CisBanUcet, not the shared one.
        Prostredie.Sql("insert into cisbanucet (ks, rozdel, datplatod, datplatdo, iban, bic, konsym) values ('02', null, '02.01.1999', '', 'SK66 0900 0000 0050 1234 5678', 'GIBASKBX', '0308'), " +
            "('02', 2, '02.01.1999', '', 'SK31 1200 0000 1987 4263 7541', 'SUBASKBX', '0558')");
        Assert.Equal(cQR, (string)T.QRCode_PayBySquare(__Usual._NIL, __Usual._NIL, "980001", __Usual._NIL, 37.8));
        // A changed check digit fails IBAN validation: the function returns an empty string and
        // reports the IBAN without spaces.
        Assert.Equal("", (string)T.QRCode_PayBySquare("SK00 1200 0000 1987 4263 7541", "SUBASKBX", "980001", "0558", 37.8));
        Assert.True(Prostredie.Sprava("Chyba: Neplatný IBAN SK0012000000198742637541"));
    }

    [Fact]
    public void TextBlocksForTheEDeliveryXmlAreCutOutOfTheDocument()
    {
        string cDoc = "Vec: Rozhodnutie o dani\a z nehnuteľností\r\n<<A. dan z pozemkov PayBySquare>> [[sadzba]] ((spolu)) " +
            "Poučenie: Proti rozhodnutiu možno podať odvolanie do 30 dní. Koniec";
        // The subject is the text after "Vec:" to the line end, with the \a character dropped.
        Assert.Equal(" Rozhodnutie o dani z nehnuteľností", (string)T.VytvorVecPreXML(cDoc, "test", true));
        // The block inside << >> loses "A." and "PayBySquare"; the contents of [[ ]] and (( ))
        // follow with no space between them.
        Assert.Equal("dan z pozemkov sadzbaspolu", (string)T.VytvorTxtPreXML(cDoc, "test", true));
        // The instruction is the text after "Poučenie:" through the sentence's full stop; "Koniec"
        // is left out.
        Assert.Equal(" Proti rozhodnutiu možno podať odvolanie do 30 dní.", (string)T.VytvorPouceniePreXML(cDoc, "test", true));
        File.WriteAllText(Path.Combine(cTemp, "doc.txt"), cDoc);
        // Given only a path, the same text is read from the file.
        Assert.Equal(" Proti rozhodnutiu možno podať odvolanie do 30 dní.", (string)T.VytvorPouceniePreXML(Path.Combine(cTemp, "doc.txt")));
    }

    [Fact]
    public void VehicleEntryReportTextDropsTheTypesPrefix()
    {
        // The type's part after the slash is appended after a space inside the quoted value; a
        // type without a slash adds nothing.
        Assert.Equal(",'do 3,5 t vl'", (string)T.VjazdZostavaStmt("do 3,5 t", "g/vl"));
        Assert.Equal(",'do 3,5 t'", (string)T.VjazdZostavaStmt("do 3,5 t", "osobné"));
    }
}
