using XSharp;

/// <summary>The notice "Čakaj - pracujem" (wait, working) that the exports show while they run: the wait window.</summary>
public class TestOznam : HodinyOkno
{
    [XSharp.Internal.ClipperCallingConvention(new string[] { "oOwner" })]
    public TestOznam(params __Usual[] x) : base(x)
    {
    }
}
