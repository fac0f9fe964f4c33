using System; using System.IO; using System.Linq; using ReportPro3; using Xunit; using XSharp;
using RT = XSharp.RT.Functions; using Rdd = ReportPro3_Rdd.Functions;
public class Scratch011 : RpSqlTestBase
{
    [Fact]
    public void Child()
    {
        var aNames = new __Array();
        var oSection = SqlSection(aNames);
        File.WriteAllText(cDir + "DICT.INI", "[TABLES]\r\nSQL2=Orders,dbo.sqlorders,dbo.sqlorders," + DSN + "\r\n");
        Classmate.Unattended.Respond = w => { if (w is rpDDTableSelectDlg oDlg) oDlg.OkBtn(); };
        oSection.oDataSource.oPrimary.Menu_AddTable(__Usual._NIL, aNames);
        Classmate.Unattended.Respond = null;
        var oOrders = (rpSQLQuery)__Usual.ToObject(oSection.oDataSource.oPrimary.aChildTables[0]);
        var aFlds = oSection.Fields;
        oSection.TagUsedFields(aFlds, RT.ALen(aFlds));
        Rdd.TagUsedFields(aFlds, RT.ALen(aFlds), "Customer.Name+Orders.Ordno+Orders.Note");
        oSection.InitExpressions(aFlds, RT.ALen(aFlds), oSection.Variables, RT.ALen(oSection.Variables));
        Assert.True(oSection.PrepareData(false, oPrinter));
        Console.WriteLine("area " + oOrders.nArea + " table " + oOrders.cTable + " ntx " + oOrders.cTempNtx + " lastrec " + RT.__AreaEval<uint>(oOrders.nArea, () => RT.LastRec()));
        Console.WriteLine("key " + RT.__AreaEval<string>(oOrders.nArea, () => RT.IndexKey(1)));
        Console.WriteLine("struct " + string.Join(",", Enumerable.Range(1, (int)RT.__AreaEval<uint>(oOrders.nArea, () => RT.FCount())).Select(i => RT.__AreaEval<string>(oOrders.nArea, () => RT.FieldName((uint)i)))));
        foreach (var f in oOrders.aFlds) { var o=(rpSQLField)__Usual.ToObject(f); Console.WriteLine(o.cName+" "+o.lUsed+" pos "+o.nPosition+" type "+o.nODBCType+" len "+o.nLength + " macro " ); }
        for (uint r = 1; r <= 6; r++) { RT.__AreaEval<bool>(oOrders.nArea, () => RT.VoDbGoto(r)); Console.WriteLine(r+": " + RT.AsString(RT.Evaluate(RT.__AreaEval<string>(oOrders.nArea, () => RT.IndexKey(1))))); }
        oSection.Destroy(aNames);
    }
}
