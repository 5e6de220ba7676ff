/*
 * Reads code rows from T_ZK_CODE for the side panel. All three queries share one filter (codelevel
 * above 2 and codeid starting with 10, sorted by codeid) and differ only in the columns returned
 * and in whether true is passed to GetDataTable.
 */
using System.Data;
namespace ZK_DAL
{
    /// <summary>
    ///  侧边栏 数据处理类
    /// </summary>
    public class TreeTableDAL
    {
        /// <summary>
        /// 取出所有 侧边栏 数据（完全静态数据）
        /// </summary>
        /// <returns>数据集</returns>
        public DataTable GetTreeTableAllData()
        {
            //取所有编码
            string sqlstr = @"select * from dbo.T_ZK_CODE 
                           where codelevel > 2 
                             and codeid like '10%' 
                        order by codeid";
            // like '10%' keeps codes whose text begins with 10, such as 1001, and drops 2001;
            // codelevel > 2 drops levels 2 and below.
            return DataBaseHelper.GetDataTable(sqlstr, true);
        }
        /// <summary>
        /// 取出区域信息 数据
        /// </summary>
        /// <returns>数据集</returns>
        public DataTable Get_Area_Part_Data()
        {
            // The only query here without true; it returns codeid, codename and codeaname.
            string sqlstr = @"select codeid,codename,codeaname 
                            from dbo.t_zk_code 
                           where codelevel > 2  
                             and codeid like '10%' 
                        order by codeid";
            return DataBaseHelper.GetDataTable(sqlstr);
        }

        /// <summary>
        /// 取出 管辖区域 数据
        /// </summary>
        /// <returns>数据集</returns>
        public DataTable Get_Admindivision_Data()
        {
            string sqlstr = @"select [codeid],[codename] 
                          from [dbo].[T_ZK_CODE] 
                         where codelevel>2 
                           and codeid like '10%' 
                      order by codeid";
            return DataBaseHelper.GetDataTable(sqlstr, true);
        }
    }
}
