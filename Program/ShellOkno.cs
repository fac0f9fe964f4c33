using XSharp;
using VO;

/// <summary>
/// The program's main window. Its menu starts the jobs of the parts; StmtExec, Commit and Rollback
/// run the parts' changes on the shared connection oSpojenie1.
/// </summary>
public partial class ShellOkno : ShellWindow
{
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public ShellOkno(params __Usual[] x) : base(x)
    {
        Caption = Global.Functions.G_NazovProgramu + " " + Global.Functions.G_ROK + " - " + Global.Functions.G_VERSION;
        AddMenuItem("Program", "Koniec", () => EndWindow());
        // The current taxpayer: the start's G_RODCIS, or the VS typed here.
        new FixedText(this, 98, null, null, "VS:");
        NacitajPoplatnika(Global.Functions.G_RODCIS);
        oDCVS = new SingleLineEdit(this, 99) { HyperLabel = new HyperLabel("VS"), Value = Global.Functions.G_RODCIS == 0 ? "" : Global.Functions.G_RODCIS.ToString() };
        AddMenuItem("ÚPVS", "Podania ÚPVS", () => Opbk.Functions.InfoUPVSInit(true));
        AddMenuItem("ÚPVS", "E-schránka poplatníka", () => { var a = (__Array)EmailDLL.Functions.VratIdentitu(__Usual._NIL, Global.Functions.G_MENO, Global.Functions.G_PRIEZV, Global.Functions.G_RC, Global.Functions.G_ICO, Global.Functions.G_RODCIS); UTILDZN.Functions.OZT("E-schránka " + Global.Functions.G_PRIEZV, a[0][1], a[1][1]); });
        AddMenuItem("ÚPVS", "Notifikácia poplatníkovi", () => EmailDLL.Functions.WS_Notifikacia(__Usual._NIL, Global.Functions.G_NazovProgramu, "", false));
        AddMenuItem("E-mail", "Skúšobný e-mail", () => EmailDLL.Functions.MyRozneEmail(Global.Functions.G_NazovProgramu, Global.Functions.GEmail, Global.Functions.GEmailTo, ""));
        AddMenuItem("E-mail", "E-mail v Outlooku", () => EmailDLL.Functions.OutlookEmail());
        AddMenuItem("Tlač", "Knižnica tlačív", () => TLAC.Functions.OpenTlacSQL());
    }

    private SingleLineEdit oDCVS;

    /// <summary>A VS typed in the shell makes that taxpayer the current one.</summary>
    public override __Usual EditChange(params __Usual[] x)
    {
        if (((ControlEvent)__Usual.ToObject(x[0])).Control == oDCVS)
            NacitajPoplatnika((int)XSharp.RT.Functions.Val(oDCVS.TextValue));
        return __Usual._NIL;
    }

    /// <summary>
    /// Makes a taxpayer the current one: G_RODCIS and, from the taxpayer register, the surname,
    /// given name, birth number and ICO, all empty when the VS is not in the register.
    /// </summary>
    public void NacitajPoplatnika(int nRodcis)
    {
        Global.Functions.G_RODCIS = nRodcis;
        Global.Functions.G_PRIEZV = Global.Functions.G_MENO = Global.Functions.G_RC = Global.Functions.G_ICO = "";
        SQLSelect oSel = Global.Functions.dbevidpopl;
        if (oSel.EoF)
            return;
        Global.Functions.G_PRIEZV = XSharp.Core.Functions.AllTrim((string)oSel.FIELDGET("priezvisko"));
        Global.Functions.G_MENO = XSharp.Core.Functions.AllTrim((string)oSel.FIELDGET("meno"));
        Global.Functions.G_RC = XSharp.Core.Functions.AllTrim((string)oSel.FIELDGET("rc"));
        if ((decimal)oSel.FIELDGET("ico") != 0)
            Global.Functions.G_ICO = XSharp.Core.Functions.AllTrim(XSharp.RT.Functions.Str(oSel.FIELDGET("ico")));
    }

    /// <summary>
    /// Runs a statement that returns no rows. On failure it tells the user unless lShow is false,
    /// and returns false; the caller then rolls back.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "cStmt", "lShow" })]
    public virtual __Usual StmtExec(params __Usual[] x)
    {
        string cStmt = x.Length > 0 ? (string)x[0] : "";
        bool lShow = x.Length < 2 || x[1].IsNil || (bool)x[1];
        SQLStatement oStmt = new SQLStatement(cStmt, Global.Functions.oSpojenie1);
        if (oStmt.Execute())
            return true;
        if (lShow)
            new ErrorBox(this, "Chyba SQL", ((HyperLabel)__Usual.ToObject(oStmt.Status)).Description).Show();
        return false;
    }

    public virtual __Usual Commit(params __Usual[] x) => Global.Functions.oSpojenie1.Commit();

    /// <summary>
    /// Shows a report (.rpt) over the rows a job wrote into GENRPT in the report library's
    /// preview, through the printing part's PrezeranieZostavy.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "cRpt" })]
    public virtual __Usual PrezeranieZostavy(params __Usual[] x) => TLAC.Functions.PrezeranieZostavy(x);

    public virtual __Usual Rollback(params __Usual[] x) => Global.Functions.oSpojenie1.Rollback();
}
