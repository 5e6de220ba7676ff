/*
 * Returns every V_Day_Bug_Num row as projectid, bugdate and C005ALog_count, sorted by projectid
 * through DataBaseHelper.
 */
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace ZK_DAL
{
    public class V_Day_Bug_Num_DAL
    {
        public DataTable  Get_V_Day_Bug_Num_orderby_projectid()
        {
            string _sql = @"select projectid,bugdate,C005ALog_count from V_Day_Bug_Num order by projectid";
            return DataBaseHelper.GetDataTable(_sql);
        }
    }
}
