using XSharp;

namespace ReportPro3
{
    public partial class rpSQLQuery
    {
        /// <summary>
        /// The child query's relation index on its temporary table. The base writes each field of
        /// the relation expression as its name, a column of a DBF; a query's field is a pair of
        /// columns of the temporary table, reached through its macro expression (SQLC, SQLLI, ...
        /// while lMacro4IndexKey is set), which stands in for the name while the index is built.
        /// </summary>
        public override bool CreateRelationshipNTX()
        {
            string[] aNames;
            rpSQLField oFld;
            aNames = new string[nFlds];
            for (uint x = 1u; x <= nFlds; x++)
            {
                oFld = (rpSQLField)__Usual.ToObject(aFlds[(int)x - 1]);
                aNames[x - 1u] = oFld.cName;
                if (oFld.lUsed)
                {
                    oFld.cName = oFld.MacroExpression;
                }
            }
            try
            {
                return base.CreateRelationshipNTX();
            }
            finally
            {
                for (uint x = 1u; x <= nFlds; x++)
                {
                    oFld = (rpSQLField)__Usual.ToObject(aFlds[(int)x - 1]);
                    oFld.cName = aNames[x - 1u];
                }
            }
        }
    }
}
