/*
 * Checks that String2Array splits a comma list into strings, keeping the empty items between and
 * after commas.
 */
using Xunit;
using XSharp;

public class KatasterInstallTests
{
    [Fact]
    public void String2ArraySplitsAtEveryCommaFromTheFirst()
    {
        // Even with 2 as the second argument, "a" is kept and the trailing comma gives an empty
        // fourth item.
        var a = (__Array)KatasterInstall.Functions.String2Array("a,b,c,", 2);
        Assert.Equal(new[] { "a", "b", "c", "" }, System.Linq.Enumerable.Select(a, x => (string)x));
        a = (__Array)KatasterInstall.Functions.String2Array("a,,b", 2);
        Assert.Equal(new[] { "a", "", "b" }, System.Linq.Enumerable.Select(a, x => (string)x));
    }
}
