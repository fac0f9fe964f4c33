namespace ReportPro3
{
    public partial class rpSQLStatement
    {
        /// <summary>
        /// Allocates the statement handle on the connection the first time it is needed (and again
        /// after Close); false when there is no connection or the driver refuses it.
        /// </summary>
        public virtual unsafe bool _AllocStmt()
        {
            void* hTemp;
            if (StatementHandle != null)
            {
                return true;
            }
            if (oConn == null)
            {
                return false;
            }
            hTemp = null;
            if (!ReportPro3_Sql.Functions.SQLSuccess(VOWin32APILibrary.Functions.SQLAllocStmt(oConn.HConnection, (void*)&hTemp)))
            {
                return false;
            }
            StatementHandle = hTemp;
            return true;
        }
    }
}
