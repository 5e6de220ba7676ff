/*
 * Passes tree-menu, area and administrative-division data requests to TreeTableDAL. A new DAL
 * object is created on each call, and the tables are returned without filtering or caching.
 */
using System.Data;


using System.Net.NetworkInformation;

using ZK_Entity;
using ZK_DAL;

namespace ZK_BLL
{
    #region 树型菜单数据业务逻辑
    /// <summary>
    /// 树型菜单数据业务逻辑
    /// </summary>
    public class TreeTableBLL
    {
        #region 获取树型数据集合

        /// <summary>
        /// 获取树型数据集合
        /// </summary>
        /// <returns>数据参数集合</returns>
        public DataTable GetTreeTableAllData()
        {
            // Returns the full tree data set from the DAL.
            return new TreeTableDAL().GetTreeTableAllData();
        }
        #endregion

        #region 获取 Area的部份字段数据，用于参数控制树型菜单

        /// <summary>
        /// 获取 Area的部份字段数据，用于参数控制树型菜单
        /// </summary>
        /// <returns>数据参数集合</returns>
        public DataTable Get_Area_Part_Data()
        {
            // Only part of the area columns are fetched; choosing the columns is left to the DAL.
            return new TreeTableDAL().Get_Area_Part_Data();
        }
        #endregion

        #region 
        /// <summary>
        /// 获取行政区划数据
        /// </summary>
        /// <returns></returns>
        public DataTable Get_Admindivision_Data()
        {
            // Returns the administrative-division table unchanged from the DAL.
            return new TreeTableDAL().Get_Admindivision_Data ();
        }
        #endregion
    }
    #endregion
}
