using XSharp;

public partial class DlgKataster : VO.DialogWindow
{
    /// <summary>
    /// The code block {|x|x[1]=sqselect:FIELDGET(#DRS)} of Napln_CTRLT_CS: a row of the DRS code
    /// list whose code is the current building's DRS.
    /// </summary>
    public class DrsFilter
    {
        public VO.SQLSelect sqselect;

        public __Usual MatchDrs(__Usual x) => __Usual.__InexactEquals(((IIndexer)x)[0], sqselect.FIELDGET(ControlSymbols.DrsSymbol));

        public __Usual MatchDrsAgain(__Usual x) => MatchDrs(x);
    }
}
