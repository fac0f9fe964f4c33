/*
 * Drives the cadastre jobs through the running shell and its dialogs: the data dialog, the owner
 * picker, the info window, the reports dialog, and the ICO mapping function. Each test starts from
 * the fixture rows the constructor inserts, and Zmaz removes them before and after. Helpers find
 * the newest VO window by walking WinForms controls back to their VO owner, then work its controls
 * by ID. Every dialog of the report library passes through Nahlad, which records the preview
 * before a test's Pouzivatel action acts on the dialog. Report rows read from GENRPT.DBF are then
 * compared with the preview's page lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using XSharp;
using G = Global.Functions;
using Rp = ReportPro3_Designer.Functions;
using WF = System.Windows.Forms;

/// <summary>
/// The cadastre part (001): each job from the shell's menu or its caller, on a small cadastre of
/// its own (kataster 970, taxpayers 970001 Novák and 970002 Agro) that each test puts in and
/// takes out again. The report library is up, as the program's start has it; a report a job
/// hands to the shell opens in its preview (the report's name and its pages' lines are kept).
/// </summary>
public class KatasterTests : IDisposable
{
    /// <summary>
    /// VS numbers of the two fixture taxpayers. 970001 is linked to the cadastre from the start.
    /// 970002 has ICO 31111111 but no crc link in kn_vl.
    /// </summary>
    const int Novak = 970001, Agro = 970002;

    /// <summary>
    /// Sets the shell's year tables, payment-symbol condition, postcode and cadastre prefix before
    /// any job runs. It clears the 970 range with Zmaz before inserting, so rows left by an earlier
    /// run cannot collide with the inserts.
    /// </summary>
    public KatasterTests()
    {
        Prostredie.Spusti();
        // Prefix of the cadastre tables (kn_vl, kn_pa…). One test sets another prefix to make the
        // owner update fail.
        G.G_IKNtext = "kn_";
        G.G_KATASTER = true;
        G.G_DBESKRATKA = "e_skratka2024";
        G.G_KSPodmienka = "ks='02'";
        G.G_DBBYT = "byt2024";
        G.G_PSC = "90301";
        G.FORMATNAME = "";
        // Folder where reports write GENRPT.DBF and where the text export is saved.
        G.G_TEMP_TXT = Path.Combine(Path.GetTempPath(), "dane_kat_test");
        G.G_TlacVzor = "tlacvzor";
        // The current taxpayer the jobs work on. Some tests switch it to Agro or to 0 before a
        // job.
        G.G_RODCIS = Novak;
        Kataster06.Functions.LvCodeText = Kataster06.Functions.ElCodeText = "";
        // Message boxes get this reply without a user. Tests read their texts back from
        // VO.Unattended.Messages.
        VO.Unattended.Reply = 6;
        Classmate.Unattended.On = true;
        // Every dialog of the report library is handed to Nahlad instead of waiting for a user.
        Classmate.Unattended.Respond = Nahlad;
        // The report library is started per test and stopped again in Dispose.
        Rp.ReportProInit();
        Zmaz();
        // Two owner rows on LV 9701 (the taxpayer, and a co-owner with no VS) and one on LV 9702
        // with the ICO. A user record 9751 and three parcels, of which 97003 hangs only on that
        // user. One building (súp. 101) and flat rows 3, 4 and 5. Code rows 97, and the taxpayer's
        // land, building and flat tax rows. A third taxpayer 970003 owns land on parcel 97002 but
        // has no cadastre row.
        Prostredie.Sql("insert into evidpopl (rodcis,priezvisko,meno,ulica,rc,prav,psc,obec,nazov) values (970001,'Novák','Ján','Hlavná 1','700101/1234','.F.','90301','Senec','Senec')",
            "insert into evidpopl (rodcis,priezvisko,ulica,prav,ico,nazov) values (970002,'Agro','Poľná 2','.T.',31111111,'Senec')",
            "insert into kn_vl (clv,pcs,vla,vlabezdiakritiky,ico,rci,crc,kpv,kataster) values (9701,1,'Novák Ján, Hlavná 1','Novak Jan, Hlavna 1',0,7001011234,970001,2,970)",
            "insert into kn_vl (clv,pcs,vla,vlabezdiakritiky,ico,kpv,kataster) values (9702,1,'Agro s.r.o., Poľná 2','Agro s.r.o., Polna 2',31111111,1,970)",
            "insert into kn_vl (clv,pcs,vla,vlabezdiakritiky,kpv,kataster) values (9701,2,'Nováková Mária, Hlavná 1','Novakova Maria, Hlavna 1',2,970)",
            "insert into kn_uz (cel,uzi,uzbezdiakritiky,crc,kataster,kpv) values (9751,'Novák Ján','Novak Jan',970001,970,2)",
            "insert into kn_pa (cpa,clv,kataster,vym,pkk,drp) values (97001,9701,970,500,97,97),(97002,9702,970,800,97,97)",
            "insert into kn_pa (cpa,cel,kataster,vym) values (97003,9751,970,300)",
            "insert into kn_cs (cpa,clv,kataster,pec,vym,drs) values (97001,9701,970,101,120,97)",
            "insert into kn_bp (clv,pcs,cib,civ,bnp,vym,pec,kataster) values (9701,1,3,'1','1',65,101,970)",
            "insert into kn_drp values (97,'zastavaná plocha')", "insert into kn_drs values (97,'rodinný dom')", "insert into kn_pkk values (97,'register C')",
            "insert into pozemky2024 (rodcis,parcela,popis,cisku,lv,p_dan,r13) values (970001,97001,'záhrada','970',9701,12.5,500)",
            "insert into stavby2024 (rodcis,parcela,popis,cisku,lv,p_dan,r15) values (970001,97001,'dom','970',9701,30,120)",
            "insert into byt2024 (rodcis,parcela,popis,cisku,lv,p_dan,r15a,cisbytu,supis,druh,priezvisko) values (970001,97001,'byt','970',9701,10,65,'3','101','a','Novák')",
            "insert into e_skratka2024 values (970001,'02',2)",
            "insert into evidpopl (rodcis,priezvisko,meno,ulica,psc,nazov) values (970003,'Horák','Peter','Dlhá 3','90301','Senec')",
            "insert into pozemky2024 (rodcis,parcela,popis,cisku,lv,p_dan,r13) values (970003,97002,'pole','970',9702,4,800)",
            "insert into kn_bp (clv,pcs,cib,bnp,vym,pec,kataster) values (9702,1,5,'1',70,102,970),(9701,1,4,'1',40,101,970)");
    }

    /// <summary>
    /// Unhooks Nahlad, stops the report library and hides every form except the shell's own window.
    /// Then it deletes the fixture rows.
    /// </summary>
    public void Dispose()
    {
        Classmate.Unattended.Respond = null;
        Rp.ReportProUnInit();
        foreach (WF.Form f in WF.Application.OpenForms.Cast<WF.Form>().Where(f => f != G.oShellOkno.WinFormsForm).ToList()) f.Hide();
        Zmaz();
    }

    /// <summary>
    /// Deletes by cadastre 970, code 97 and VS range 970001–970009. The range also covers the byt
    /// row the report theory copies and the 970009 flat row one test adds.
    /// </summary>
    static void Zmaz() => Prostredie.Sql("delete from kn_vl where kataster=970", "delete from kn_uz where kataster=970", "delete from kn_pa where kataster=970",
        "delete from kn_cs where kataster=970", "delete from kn_bp where kataster=970", "delete from kn_drp where drp=97", "delete from kn_drs where kod=97",
        "delete from kn_pkk where id=97", "delete from pozemky2024 where rodcis>=970001 and rodcis<=970009", "delete from stavby2024 where rodcis>=970001 and rodcis<=970009",
        "delete from byt2024 where rodcis>=970001 and rodcis<=970009", "delete from byt where rodcis>=970001 and rodcis<=970009", "delete from e_skratka2024 where rodcis>=970001 and rodcis<=970009",
        "delete from kataster_ico where rodcis>=970001 and rodcis<=970009", "delete from evidpopl where rodcis>=970001 and rodcis<=970009");

    /// <summary>The newest open window of the class (found through its controls).</summary>
    static T Okno<T>() where T : VO.Window => WF.Application.OpenForms.Cast<WF.Form>().Reverse().Select(f => Vlastnik(f)).OfType<T>().FirstOrDefault();

    /// <summary>
    /// Depth-first search. The first child whose Tag is a VO.Control gives its Owner; otherwise
    /// that child's own children are searched. The lazy Select stops at the first non-null owner.
    /// The result is null when no descendant carries a VO control.
    /// </summary>
    static VO.Window Vlastnik(WF.Control c) => c.Controls.Cast<WF.Control>().Select(x => (x.Tag as VO.Control)?.Owner ?? Vlastnik(x)).FirstOrDefault(w => w != null);

    /// <summary>
    /// First throws when no control has the ID, and the cast throws when the control is of another
    /// class. A wrong ID fails the test at once.
    /// </summary>
    static T Ctl<T>(VO.Window w, int id) where T : VO.Control => (T)w.Controls.First(c => c.ControlID == id);

    /// <summary>
    /// One column's text for each item, in the list's current order. The sort test relies on that
    /// order.
    /// </summary>
    static List<string> Riadky(VO.Window w, int id, string sym) => Ctl<VO.ListView>(w, id).Items.Select(i => i.GetText(sym)).ToList();

    static void Klik(VO.Window w, int id) => Ctl<VO.Button>(w, id).Click();

    static void Menu(string caption) => G.oShellOkno.MenuItem(caption).PerformClick();

    /// <summary>
    /// Jobs read the parcel from the shell's PARCELA field, so it must be typed before the menu
    /// item is clicked.
    /// </summary>
    static void Parcela(string p) => ((VO.SingleLineEdit)G.oShellOkno.GetControl("PARCELA")).Type(p);

    /// <summary>The rows a report wrote into GENRPT.</summary>
    static List<string> Genrpt()
    {
        // Reads field AAA of every record from top to end. Only trailing blanks are trimmed;
        // leading blanks are kept because tests check column positions, as in "   97001".
        var db = new VO.DbServer(Path.Combine(G.G_TEMP_TXT, "GENRPT.DBF"));
        var r = new List<string>();
        for (db.GoTop(); !db.EoF; db.Skip()) r.Add(((string)db.FIELDGET("AAA")).TrimEnd());
        db.Close();
        return r;
    }

    /// <summary>The report shown in the preview last (its caption, the report's name), the lines of its pages and the job's heading, header and sum line then.</summary>
    string cZostava = "";
    List<string> aStrany = new List<string>();
    /// <summary>
    /// Null until a preview has been seen.
    /// </summary>
    string[] aTexty;
    /// <summary>What a user does in a dialog of the report library, set by a test; the preview is read before it.</summary>
    Action<Classmate.cWindow> Pouzivatel;

    /// <summary>
    /// For a preview, the three heading globals are copied at that moment. aStrany is cleared and
    /// rebuilt from pages 1 to PageCount, so it holds only the last preview's pages, in page order.
    /// Dialogs other than the preview go straight to Pouzivatel.
    /// </summary>
    unsafe void Nahlad(Classmate.cWindow w)
    {
        if (w is ReportPro3.rpPrintPreviewDlg oNahlad)
        {
            cZostava = oNahlad.Caption;
            aTexty = new[] { G.G_TLAC_RP2NADPIS, G.G_TLAC_RP2HLAV, G.G_TLAC_RP2SUCET };
            aStrany.Clear();
            for (int n = 1; n <= oNahlad.PreviewControl.PageCount; n++) aStrany.AddRange(Strana(Rp.icPrinter._PreviewPage(n)));
        }
        Pouzivatel?.Invoke(w);
    }

    /// <summary>The lines of text drawn on a page (the texts of one top joined left to right), spaces collapsed.</summary>
    static unsafe List<string> Strana(void* hPage)
    {
        // Each run is (top, left, text). Runs with the same top form one line, sorted by left;
        // lines are sorted by top. Runs (10,50,"B"), (10,5,"A") and (20,0,"C") give "A B" and "C".
        return Prostredie.Runs((IntPtr)hPage).GroupBy(t => t.Item1).OrderBy(g => g.Key).Select(g => Medzery(string.Join(" ", g.OrderBy(t => t.Item2).Select(t => t.Item3)))).ToList();
    }

    /// <summary>
    /// "  a   b " gives "a b". A blank or empty string gives "".
    /// </summary>
    static string Medzery(string c) => string.Join(" ", c.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

    /// <summary>
    /// Types the parcel, opens the job from the menu and returns the newest DlgKataster, or null
    /// when none opened.
    /// </summary>
    static DlgKataster OtvorKataster(string parcela)
    {
        Parcela(parcela);
        Menu("Údaje KN");
        return Okno<DlgKataster>();
    }

    [Fact]
    public void KatasterShowsTheTaxpayersCadastreForTheParcel()
    {
        // Opens on the taxpayer's parcel. List 100 holds parcels, 119 buildings, 111 flats of the
        // building, 112 tax objects and 113 the taxpayer's flats.
        var dlg = OtvorKataster("97001");
        Assert.Equal("Údaje KN pre parcelu 97001", dlg.Caption);
        Assert.Equal(new[] { "97001" }, Riadky(dlg, 100, "PARCELA"));
        Assert.Equal(new[] { "Novák Ján, Hlavná 1" }, Riadky(dlg, 100, "VLASTNIK"));
        Assert.Equal(new[] { "zastavaná plocha" }, Riadky(dlg, 100, "DRP"));
        Assert.Equal(new[] { "rodinný dom" }, Riadky(dlg, 119, "DRS"));
        // Both flat records of LV 9701 with súp. 101 are listed (cib 3 and 4), though only flat 3
        // has a tax row.
        Assert.Equal(new[] { "3", "4" }, Riadky(dlg, 111, "CIB"));
        // Tax objects come as building, land, flat, with their areas from r15, r13 and r15a: 120,
        // 500 and 65.
        Assert.Equal(new[] { "STA", "POZ", "BYT" }, Riadky(dlg, 112, "SKRATKA"));
        Assert.Equal(new[] { "120", "500", "65" }, Riadky(dlg, 112, "VYMERA"));
        Assert.Equal(new[] { "65" }, Riadky(dlg, 113, "VYMERA1"));
        Assert.Equal(new[] { "Novák Ján,Hlavná 1" }, Riadky(dlg, 113, "POPLATNIK"));
    }

    [Fact]
    public void SearchLoadsTheTypedVsAndItsOwnersAndUsersParcels()
    {
        // Agro's kn_vl row has no crc, so the dialog opens empty with a message. Typing VS 970001
        // and pressing search (109) loads that taxpayer's LV parcel 97001 and user parcel 97003.
        G.G_RODCIS = Agro;
        var dlg = OtvorKataster("");
        Assert.Empty(Riadky(dlg, 100, "PARCELA"));
        Assert.Contains(VO.Unattended.Messages, m => m.StartsWith("VS:970002: Daňovník nemá"));
        ((VO.SingleLineEdit)dlg.GetControl("RODCIS")).Type("970001");
        Klik(dlg, 109);
        Assert.Equal(new[] { "97001", "97003" }, Riadky(dlg, 100, "PARCELA"));
        Assert.Equal(new[] { "Novák Ján, Hlavná 1", "Novák Ján" }, Riadky(dlg, 100, "VLASTNIK"));
        Assert.Equal(new[] { "BYT" }, Riadky(dlg, 112, "SKRATKA").Distinct().Where(x => x == "BYT"));
        Assert.Single(Riadky(dlg, 113, "PARCELA"));
    }

    [Fact]
    public void ColumnClickSortsTheListsAscendingThenDescending()
    {
        // With no parcel typed, the dialog lists the current taxpayer's parcels 97001 (500) and
        // 97003 (300). The first click on VÝM. sorts ascending and puts 97003 first; the second
        // click reverses the order.
        var dlg = OtvorKataster("");
        var lv = Ctl<VO.ListView>(dlg, 100);
        dlg.ListViewColumnClick(new VO.ControlEvent(lv, lv.Columns.First(c => (string)c.Caption == "VÝM.")));
        Assert.Equal(new[] { "97003", "97001" }, Riadky(dlg, 100, "PARCELA"));
        dlg.ListViewColumnClick(new VO.ControlEvent(lv, lv.Columns.First(c => (string)c.Caption == "VÝM.")));
        Assert.Equal(new[] { "97001", "97003" }, Riadky(dlg, 100, "PARCELA"));
    }

    [Fact]
    public void PrintButtonsShowTheListsInThePreviewWhichExportsThemToText()
    {
        // The reports dialog's parcel radio gives KNParcely. The cadastre dialog's print buttons
        // below show rp2zost2 instead.
        Assert.Equal("KNParcely", Zostava("ZALOZKAKAT", 123));
        var dlg = OtvorKataster("97001");
        // Button 121 prints the parcel list with the heading "Tlač katastra".
        Klik(dlg, 121);
        Assert.Equal("rp2zost2", cZostava);
        var r = Genrpt();
        // The preview's page: the job's heading and header, its rows, the page's number (no sum line of the report before).
        Assert.Equal(new[] { "Tlač katastra", "Databáza parciel PA" }.Concat(r.Select(Medzery).Where(x => x != "")).Concat(new[] { "Strana 1" }), aStrany);
        Assert.Equal("Databáza parciel PA", aTexty[1]);
        // The fourth GENRPT row is the first parcel row, with its register name from kn_pkk.
        Assert.StartsWith("   97001 register C", r[3]);
        Assert.Contains("Novák Ján, Hlavná 1", r[3]);
        Assert.Contains(r, x => x.StartsWith("   97001") && x.EndsWith("rodinný dom"));
        // The flat row of LV 9701: súp. 101, flat 3, area 65.
        Assert.Contains(r, x => x.StartsWith(" 9701    101      3     65"));
        string cTxt = Path.Combine(G.G_TEMP_TXT, "NAHLAD.TXT");
        // The steps run in the order the library raises its dialogs. The preview starts the
        // export, the type dialog gets the third entry and OK, and the save dialog gets the file
        // name.
        Pouzivatel = w =>
        {
            if (w is ReportPro3.rpPrintPreviewDlg oNahlad)
                ((ReportPro3.rpPreviewControl)oNahlad.PreviewControl).OnToolbarExport();
            else if (w is ReportPro3.rpExportTypeDlg oTyp)
            {
                // Without the language DLL the exports have no names: the third is the text export.
                Prostredie.Vsetky(WF.Control.FromHandle(oTyp.hWnd)).OfType<WF.ComboBox>().Single().SelectedIndex = 2;
                oTyp.OkBtn();
            }
            else if (w is Classmate.cSaveFileDialog oSubor)
                oSubor.File = cTxt;
        };
        // Button 122 prints the tax-object list. With Pouzivatel set, its preview exports itself
        // to NAHLAD.TXT.
        Klik(dlg, 122);
        r = Genrpt();
        // The text export from the preview keeps the rows' columns.
        Assert.Equal(new[] { "Tlač DzN", "Pozemky,Stavby" }.Concat(r.Select(x => x.Trim()).Where(x => x != "")).Concat(new[] { "Strana 1" }),
            File.ReadAllLines(cTxt, System.Text.Encoding.GetEncoding(1250)).Select(x => x.Trim()).Where(x => x != ""));
        Assert.Equal("Tlač DzN", aTexty[0]);
        // Rows 4–6, cut at 26 characters, are the building, land and flat rows in the order of
        // list 112.
        Assert.Equal(new[] { "   97001 STA  dom", "   97001 POZ  záhrada", "   97001 BYT  byt" }, r.Skip(4).Take(3).Select(x => x.Substring(0, 26).TrimEnd()));
        // The last row is the flat with both areas 65.
        Assert.StartsWith("   97001    101      3    65    65", r[r.Count - 1]);
        // Button 110 closes the data dialog.
        Klik(dlg, 110);
        Assert.False(dlg.IsVisible());
    }

    [Fact]
    public void AMissingOrBrokenReportIsToldToTheUserAndNoPreviewOpens()
    {
        // The temp folder may not exist yet, since no report has run in this test. CHYBNA.RPT
        // holds plain text, not a report.
        Directory.CreateDirectory(G.G_TEMP_TXT);
        string cChybna = Path.Combine(G.G_TEMP_TXT, "CHYBNA.RPT");
        File.WriteAllText(cChybna, "nie je zostava");
        // Calls the shell's method by name. The relative path does not exist under tlacvzor, so
        // only the message appears.
        XSharp.RT.Functions.Send(G.oShellOkno, "PrezeranieZostavy", @"tlacvzor\kataster\CHYBA.rpt");
        Assert.Equal(@"Neexistuje zostava: tlacvzor\kataster\CHYBA.rpt", VO.Unattended.Messages.Last());
        XSharp.RT.Functions.Send(G.oShellOkno, "PrezeranieZostavy", cChybna);
        Assert.Equal("Chybná zostava: " + cChybna, VO.Unattended.Messages.Last());
        // No preview was raised, so cZostava keeps its empty start value.
        Assert.Equal("", cZostava);
    }

    static DlgVyberVlastnik_external_class OtvorVyber(DlgKataster dlg)
    {
        // Button 123 of the data dialog opens the owner picker. When no picker appears, the
        // exception carries the collected messages and the captions of the open forms.
        Klik(dlg, 123);
        return Okno<DlgVyberVlastnik_external_class>() ?? throw new Exception(string.Join("|", VO.Unattended.Messages) + string.Join(",", WF.Application.OpenForms.Cast<WF.Form>().Select(f => f.Text)));
    }

    /// <summary>
    /// Types into the named field and presses search (108).
    /// </summary>
    static void Hladaj(VO.Window w, string name, string text)
    {
        ((VO.SingleLineEdit)w.GetControl(name)).Type(text);
        Klik(w, 108);
    }

    [Fact]
    public void OwnerButtonFindsTheTaxpayersOwnerAndPickingItFillsTheDataWindow()
    {
        var dlg = OtvorKataster("97001");
        var vyber = OtvorVyber(dlg);
        // The caption uses the owner's text without diacritics.
        Assert.Equal("Výber vlastníka: Novak Jan, Hlavna 1", vyber.Caption);
        Assert.Equal(new[] { "Novák Ján, Hlavná 1" }, Riadky(vyber, 100, "VLASTNIK"));
        // The user list stays empty until a search is run.
        Assert.Empty(Riadky(vyber, 114, "UZIVATEL"));
        // Zeroed so the assert below shows that picking an owner sets the taxpayer back from the
        // owner's crc.
        G.G_RODCIS = 0;
        Ctl<VO.ListView>(vyber, 100).SelectItem(1);
        Klik(vyber, 101);
        Assert.Equal("Novák Ján, Hlavná 1", Kataster06.Functions.OwnerName);
        // P_ICO gets the taxpayer's birth number from evidpopl, and SelectedRci gets the owner's
        // rci from kn_vl.
        Assert.Equal("700101/1234", dlg.P_ICO);
        Assert.Equal("7001011234", dlg.SelectedRci);
        Assert.Equal(Novak, G.G_RODCIS);
        Assert.False(vyber.IsVisible());
    }

    [Fact]
    public void OwnerSearchLinksExemptsAndWritesVsOfTheChosenOwner()
    {
        var vyber = OtvorVyber(OtvorKataster("97001"));
        Klik(vyber, 113);
        // The search without diacritics finds both owners of LV 9701 and the user record.
        Hladaj(vyber, "PRIEZVISKO", "Novak");
        Assert.Equal(new[] { "Novák Ján, Hlavná 1", "Nováková Mária, Hlavná 1" }, Riadky(vyber, 100, "VLASTNIK"));
        Assert.Equal(new[] { "Novák Ján" }, Riadky(vyber, 114, "UZIVATEL"));
        var lv = Ctl<VO.ListView>(vyber, 100);
        // Link the co-owner (no ICO) to the taxpayer.
        lv.SelectItem(2);
        // Button 103 writes the current taxpayer's VS into the selected owner's crc.
        Klik(vyber, 103);
        Assert.Equal(Novak, (int)Prostredie.Hodnota("select crc from kn_vl where kataster=970 and pcs=2"));
        // Exempt the owner, and take the exemption back.
        lv.SelectItem(1);
        // Button 117 toggles the exemption flag between "A" and empty, both in kn_vl and in the
        // list's IND column.
        Klik(vyber, 117);
        Assert.Equal("A", (string)Prostredie.Hodnota("select ind from kn_vl where kataster=970 and clv=9701 and pcs=1"));
        Assert.Equal("A", lv.Items[0].GetText("IND"));
        lv.SelectItem(1);
        Klik(vyber, 117);
        Assert.Equal("", (string)Prostredie.Hodnota("select ind from kn_vl where kataster=970 and clv=9701 and pcs=1"));
        // VS1 of the first owner: written from the VS field, then cleared.
        ((VO.SingleLineEdit)vyber.GetControl("VS")).Type("970002");
        lv.SelectItem(1);
        // Button 125 toggles crc1: the first press writes the VS field, and the second clears it.
        Klik(vyber, 125);
        Assert.Equal(Agro, (int)Prostredie.Hodnota("select crc1 from kn_vl where kataster=970 and clv=9701 and pcs=1"));
        lv.SelectItem(1);
        Klik(vyber, 125);
        Assert.Equal(0, (int)Prostredie.Hodnota("select crc1 from kn_vl where kataster=970 and clv=9701 and pcs=1"));
        // VS of the first owner: cleared (it has one), then the typed one written.
        lv.SelectItem(1);
        // Button 123 toggles crc the same way. The first press clears the existing 970001, and the
        // second writes the typed 970002.
        Klik(vyber, 123);
        Assert.Equal(0, (int)Prostredie.Hodnota("select crc from kn_vl where kataster=970 and clv=9701 and pcs=1"));
        lv.SelectItem(1);
        Klik(vyber, 123);
        Assert.Equal(Agro, (int)Prostredie.Hodnota("select crc from kn_vl where kataster=970 and clv=9701 and pcs=1"));
        // Search by VS.
        ((VO.SingleLineEdit)vyber.GetControl("VS")).Type("970001");
        // Search by VS 970001 (126) now finds only the co-owner, because the first owner's crc was
        // changed to 970002 above. Button 102 then closes the picker.
        Klik(vyber, 126);
        Assert.Equal(new[] { "Nováková Mária, Hlavná 1" }, Riadky(vyber, 100, "VLASTNIK"));
        Klik(vyber, 102);
        Assert.False(vyber.IsVisible());
    }

    [Fact]
    public void LinkingAnOwnerWithAnIcoStoresTheMappingAndLinksAllItsRecords()
    {
        // With Agro current, linking the LV 9702 owner, who has an ICO, stores a kataster_ico row
        // under payment symbol '02' and writes crc on the owner rows with that ICO.
        G.G_RODCIS = Agro;
        var vyber = OtvorVyber(OtvorKataster(""));
        Klik(vyber, 113);
        Hladaj(vyber, "PRIEZVISKO", "Agro");
        Ctl<VO.ListView>(vyber, 100).SelectItem(1);
        Klik(vyber, 103);
        Assert.Equal(31111111, (int)Prostredie.Hodnota("select icou from kataster_ico where rodcis=970002 and ks='02'"));
        Assert.Equal(Agro, (int)Prostredie.Hodnota("select crc from kn_vl where kataster=970 and clv=9702"));
        // The same ICO again rewrites the taxpayer's row rather than adding one.
        Assert.True((bool)Kataster06.Functions.ZapisKatasterIco("31111111"));
        Assert.Equal(1, (int)Prostredie.Hodnota("select count(*) from kataster_ico where rodcis=970002"));
    }

    [Fact]
    public void InfoWindowShowsTheParcelsOwnersOrBuildingsByFormat()
    {
        // Format pozemky shows the parcel view in oRichKataster, captioned with the owner and the
        // taxpayer's postcode and town.
        Parcela("97001");
        G.FORMATNAME = "pozemky";
        Menu("Informácie KN");
        Assert.True(G.oInfoKataster.IsVisible());
        Assert.Equal("Novák Ján, Hlavná 1, 90301 Senec", G.oInfoKataster.Caption);
        Assert.Equal(new[] { "PA" }, G.oRichKataster.Items.Select(i => i.GetText("DRUH")));
        Assert.Equal(new[] { "Novák Ján, Hlavná 1" }, G.oRichKataster.Items.Select(i => i.GetText("VLA")));
        Assert.StartsWith("Parcela : 97001", (string)G.oInfoKataster.ZistiTxt());
        // A second call while it is shown hides it.
        Menu("Informácie KN");
        Assert.False(G.oInfoKataster.IsVisible());
        // Format stavby fills oRichKataster1 with the building row CS and its area 120.
        G.FORMATNAME = "stavby";
        Menu("Informácie KN");
        Assert.Equal(new[] { "CS" }, G.oRichKataster1.Items.Select(i => i.GetText("DRUH")));
        Assert.Equal(new[] { "120" }, G.oRichKataster1.Items.Select(i => i.GetText("VYM")));
        Menu("Informácie KN");
        // Flats: the building's flat of the kind asked for (a: flat, bnp 1).
        G.FORMATNAME = "byt";
        // Parcel 97001, súp. 101, flat 3, kind "a", called directly.
        Kataster06.Functions.ObjektKataster("97001", true, "101", "3", "a", true, Novak);
        Assert.Equal(new[] { "BP" }, G.oRichKataster1.Items.Select(i => i.GetText("DRUH")));
        Assert.Equal(new[] { "3" }, G.oRichKataster1.Items.Select(i => i.GetText("CIB")));
    }

    [Fact]
    public void InfoWindowFallsBackToAllOwnersOfTheParcelThenToAllParcelsOfTheOwner()
    {
        G.FORMATNAME = "pozemky";
        // Parcel 97002 is not the taxpayer's, so every owner of the parcel is listed instead.
        Kataster06.Functions.ObjektKataster("97002", true, __Usual._NIL, __Usual._NIL, __Usual._NIL, true, Novak);
        Assert.Equal(new[] { "Agro s.r.o., Poľná 2" }, G.oRichKataster.Items.Select(i => i.GetText("VLA")));
        Assert.StartsWith("Zoznam vlastníkov parcely:97002", (string)G.oInfoKataster.ZistiTxt());
        // Parcel 97009 has no cadastre row, so the taxpayer's own parcels are listed.
        Kataster06.Functions.ObjektKataster("97009", true, __Usual._NIL, __Usual._NIL, __Usual._NIL, true, Novak);
        Assert.Equal(new[] { "97001" }, G.oRichKataster.Items.Select(i => i.GetText("PARCELA")));
        Assert.StartsWith("Zoznam parciel pre vlastníka", (string)G.oInfoKataster.ZistiTxt());
        // An empty parcel returns false and warns.
        Assert.False((bool)Kataster06.Functions.ObjektKataster("", true));
        Assert.Equal("Upozornenie: Nezadaná parcela", VO.Unattended.Messages.Last());
    }

    [Fact]
    public void ZapisKatasterIcoStoresTheIcoOnceAndLinksTheOwnersAndUsers()
    {
        // Removes every link first. The user record and the co-owner both carry the number only in
        // ico or rci, so ZapisKatasterIco must find them by it.
        Prostredie.Sql("update kn_vl set crc=0 where kataster=970", "update kn_uz set crc=0, ico=7551011234 where kataster=970", "update kn_vl set rci=7551011234 where pcs=2 and kataster=970");
        // A natural person: the ICO kept for the cadastre is the birth date with the woman's month back to 01-12.
        Assert.True((bool)Kataster06.Functions.ZapisKatasterIco("7551011234"));
        Assert.Equal("7551011234/750101", (string)Prostredie.Hodnota("select ico||'/'||icou from kataster_ico where rodcis=970001 and ks='02'"));
        // The co-owner gets the VS in crc1, while its crc stays 0.
        Assert.Equal(Novak, (int)Prostredie.Hodnota("select crc1 from kn_vl where kataster=970 and pcs=2"));
        Assert.Equal(Novak, (int)Prostredie.Hodnota("select crc from kn_uz where kataster=970"));
        Assert.Equal(0, (int)Prostredie.Hodnota("select crc from kn_vl where kataster=970 and pcs=2"));
    }

    [Fact]
    public void ZapisKatasterIcoWritesNothingWhenOffOrNotANumberAndRollsBackAFailure()
    {
        // With the cadastre off, the call reports success and writes nothing.
        G.G_KATASTER = false;
        Assert.True((bool)Kataster06.Functions.ZapisKatasterIco("31111111"));
        G.G_KATASTER = true;
        // A value with a space is refused and writes no mapping row.
        Assert.False((bool)Kataster06.Functions.ZapisKatasterIco("3111 1111"));
        Assert.Equal(0, (int)Prostredie.Hodnota("select count(*) from kataster_ico where rodcis=970001"));
        // The mapping row is in, the owner update fails: both are rolled back.
        G.G_IKNtext = "kn_chyba_";
        Assert.False((bool)Kataster06.Functions.ZapisKatasterIco("31111111"));
        Assert.Equal(0, (int)Prostredie.Hodnota("select count(*) from kataster_ico where rodcis=970001"));
    }

    [Fact]
    public void ChangesDialogClosesWithItsBackButton()
    {
        // The changes dialog opens from the menu, and its button 101 hides it.
        Menu("Zmeny katastra");
        var dlg = Okno<DlgZmeny>();
        Assert.True(dlg.IsVisible());
        Klik(dlg, 101);
        Assert.False(dlg.IsVisible());
    }

    /// <summary>
    /// Opens the reports dialog from the menu and returns the named page of its tab control 107.
    /// </summary>
    static VO.Window Stranka(string stranka)
    {
        Menu("Zostavy pre Kataster");
        return ((VO.TabControl)Ctl<VO.Control>(Okno<DlgZostavy_external_class>(), 107)).GetPage(stranka);
    }

    /// <summary>Runs the report of the radio button on the reports dialog's page; the report it shows in the preview.</summary>
    string Zostava(string stranka, int radio, params int[] boxes)
    {
        var page = Stranka(stranka);
        Ctl<VO.RadioButton>(page, radio).Pressed = true;
        foreach (int b in boxes) Ctl<VO.CheckBox>(page, b).Checked = !Ctl<VO.CheckBox>(page, b).Checked;
        cZostava = "";
        Klik(page, stranka == "ZALOZKAKAT" ? 102 : 100);
        return cZostava;
    }

    [Theory]
    [InlineData("ZALOZKAKAT", 125, "KNICO", " 9701  970      2   0            Nováková Mária, Hlavná 1")]
    [InlineData("ZALOZKAKAT", 124, "KNICO", "0            9701   1    970      Novák Ján, Hlavná 1                                           970001")]
    [InlineData("ZALOZKAKAT", 123, "KNParcely", "97003     0          300 0     9751")]
    [InlineData("ZALOZKAKAT", 120, "KNParcely", "97001     9701       120 101   0     Stavby Byt Pozemky")]
    [InlineData("ZALOZKAKAT", 119, "KNBYTY", "9702      5       70 102   1     31111111   Agro s.r.o., Poľná 2")]
    [InlineData("ZALOZKAKAT", 114, "DZNByty", " 970001 9701  4     101   1     0          Novák Ján, Hlavná 1")]
    [InlineData("ZALOZKADZN", 118, "DZNICO", "            970003 Horák Peter,Dlhá 3             Dlhá 3, 90301 Senec")]
    [InlineData("ZALOZKADZN", 115, "DZNParcely", "97001       Stavby    970001  9701")]
    [InlineData("ZALOZKADZN", 112, "DZNByty", "970001 700101/1234 Novák Ján,Hlavná 1                           3         101       9701")]
    public void EachReportWritesItsRowsIntoGenrptAndShowsThemInItsPreview(string stranka, int radio, string rpt, string riadok)
    {
        // Copies the taxpayer's flat row into byt, the table without a year. Zmaz removes it
        // again.
        Prostredie.Sql("insert into byt select * from byt2024 where rodcis=970001");
        Assert.Equal(rpt, Zostava(stranka, radio));
        Assert.Equal(riadok, Genrpt()[0]);
        // The preview's first line is the job's heading, and its pages also hold the report's row
        // and sum line.
        Assert.Equal(Medzery(aTexty[0]), aStrany[0]);
        Assert.Contains(Medzery(riadok), aStrany);
        Assert.Contains(Medzery(aTexty[2]), aStrany);
    }

    [Fact]
    public void OwnersReportAddsTheSheetsFlatsParcelsAndBuildingsWhenAsked()
    {
        // Toggling boxes 106 and 110 adds detail lines under each owner: parcels, building and
        // flats.
        Assert.Equal("KNICO", Zostava("ZALOZKAKAT", 125, 106, 110));
        var r = Genrpt();
        Assert.Equal(new[] {
            " 9701  970      2   0            Nováková Mária, Hlavná 1",
            "   (97000)Parcela:  97001      Vým.:500      Súp.č.:0     EL:0",
            "  (97000)STAVBA : 97001      EL:0     0                                        Súp.č.:101   Výmera:120",
            " 9702  970      1   31111111     Agro s.r.o., Poľná 2",
            "         BYT č. 5     Súp.č.:102   Výmera:70",
            "   (97000)Parcela:  97002      Vým.:800      Súp.č.:0     EL:0" }, r.Take(6));
    }

    [Fact]
    public void OwnersReportWithoutPayersLooksForTheParcelsPayerInTheSheetsOwnCadastre()
    {
        // Moves the third taxpayer's land row to cadastre 971. With box 129 toggled, the first row
        // is still the LV 9702 owner.
        Prostredie.Sql("update pozemky2024 set cisku='971' where rodcis=970003");
        Assert.Equal("KNICO", Zostava("ZALOZKAKAT", 125, 129));
        Assert.Equal(" 9702  970      1   31111111     Agro s.r.o., Poľná 2", Genrpt()[0]);
    }

    [Fact]
    public void ReportsAskForAPersonKindAndAnObjectKindAndKeepAllInStepWithTheObjects()
    {
        // Unticking 103, 104, 105 and 127 leaves no box ticked. The report is refused with a
        // warning, and no preview opens.
        Assert.Equal("", Zostava("ZALOZKAKAT", 125, 103, 104, 105, 127));
        Assert.Equal("Varovanie: Aspoň jeden zaškrtávací box musí byť zaškrtnutý", VO.Unattended.Messages.Last());
        // On the DzN page, unticking 101 and 102 leaves no person kind and gives its own warning.
        Assert.Equal("", Zostava("ZALOZKADZN", 118, 101, 102));
        Assert.StartsWith("Varovanie: Aspoň jeden zaškrtávací box z Právn.osoby", VO.Unattended.Messages.Last());
        var page = Stranka("ZALOZKADZN");
        // Checked is set before Click so the click handler sees the intended state. Ticking 103
        // unticks 119, and unticking 103 ticks 119 again.
        Ctl<VO.CheckBox>(page, 103).Checked = true;
        Ctl<VO.CheckBox>(page, 103).Click();
        Assert.False(Ctl<VO.CheckBox>(page, 119).Checked);
        Ctl<VO.CheckBox>(page, 103).Checked = false;
        Ctl<VO.CheckBox>(page, 103).Click();
        Assert.True(Ctl<VO.CheckBox>(page, 119).Checked);
    }

    [Fact]
    public void AnLvFilterThatIsNotANumberSelectsNothing()
    {
        var page = Stranka("ZALOZKAKAT");
        ((VO.SingleLineEdit)page.GetControl("FILTERLV")).Type("97a");
        Ctl<VO.RadioButton>(page, 124).Pressed = true;
        Klik(page, 102);
        Assert.StartsWith("Prázdny výber: ", VO.Unattended.Messages.Last());
        Assert.EndsWith(" and 1=0 order by clv,pcs", VO.Unattended.Messages.Last());
    }

    [Fact]
    public void SearchWithoutVsListsEveryTaxpayersObjectsOnTheParcelAndStopsAtOneNotInTheRegister()
    {
        // Parcel 97002 belongs to LV 9702, which has no VS, so list 112 starts empty. Search
        // without a VS lists the tax objects of the taxpayer on the parcel.
        var dlg = OtvorKataster("97002");
        Assert.Empty(Riadky(dlg, 112, "VS"));
        Klik(dlg, 109);
        Assert.Equal(new[] { "970003" }, Riadky(dlg, 112, "VS"));
        // A flat row of VS 970009, which has no evidpopl row. The next search stops with a message
        // and leaves list 113 empty.
        Prostredie.Sql("insert into byt2024 (rodcis,parcela,cisbytu,supis) values (970009,97002,'7','102')");
        Klik(dlg, 109);
        Assert.Empty(Riadky(dlg, 113, "VS"));
        Assert.Equal("Evidencia poplatníkov: IČO pre VS 970009 sa nenašlo", VO.Unattended.Messages.Last());
    }
}
