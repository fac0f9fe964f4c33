using XSharp;

namespace UTILDZN
{
    public static partial class Functions
    {
        /// <summary>
        /// Marks in evidpopl.obecp which taxpayers the cadastre knows: 1 for those an owner (vl.crc
        /// or vl.crc1) or a land user (uz.crc) is linked to, 0 for the others. The cadastre's
        /// property tax reports read it. True when the change was committed.
        /// </summary>
        public static __Usual NastavObecp1(params __Usual[] x)
        {
            string cKN = Global.Functions.G_IKNtext;
            var oShell = Global.Functions.oShellOkno;
            if (!(bool)oShell.StmtExec("update evidpopl set obecp=case when rodcis in (select crc from " + cKN + "vl where crc>0)" +
                " or rodcis in (select crc1 from " + cKN + "vl where crc1>0) or rodcis in (select crc from " + cKN + "uz where crc>0) then 1 else 0 end"))
            {
                oShell.Rollback();
                return false;
            }
            oShell.Commit();
            return true;
        }
    }
}
