/*
 * Reads projectid, bugMonth and C005ALog_count from the view V_Month_Bug_Num, ordered by
 * projectid, through the one-argument GetDataTable.
 */
using System.Data;

namespace ZK_DAL
{
    public class V_Month_Bug_Num_DAL
    {
        #region 视图带字段取出view返回行列
        /// <summary>
        /// 取出 带字段 视图 返回行列
        /// </summary>
        /// <returns>返回行列</returns>
        public DataTable Get_V_Month_Bug_Num_orderby_projectid()
        {
            string sql = "select projectid,bugMonth,C005ALog_count from V_Month_Bug_Num order by projectid";
            return DataBaseHelper.GetDataTable(sql);
        }
        #endregion
    }
}
