using XSharp;

namespace ReportPro3
{
    public partial class rpSQLResultSet
    {
        /// <summary>
        /// Describes the statement's result: one rpSQLResultCol a column, bound to its buffers, in
        /// aCols. False when the columns can't be counted or one can't be bound.
        /// </summary>
        public virtual unsafe bool _BindColumns()
        {
            short nCount;
            rpSQLResultCol oCol;
            _DestroyCols();
            XSharp.RT.Functions.ASize(aCols, 0);
            nCols = 0;
            if (!ReportPro3_Sql.Functions.SQLSuccess(VOWin32APILibrary.Functions.SQLNumResultCols(oStatement.HStatement, &nCount)))
            {
                return false;
            }
            for (uint nCol = 1; nCol <= (uint)nCount; nCol++)
            {
                oCol = new rpSQLResultCol();
                XSharp.RT.Functions.AAdd(aCols, oCol);
                nCols = nCol;
                if (!oCol.Bind(oStatement, nCol))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
