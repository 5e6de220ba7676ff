/*
 * Returns the joined device, component and installation table for one project. It builds the DAL
 * with the project id and then reads that DAL's MyDataTable property.
 */
using System.Data;


using System.Net.NetworkInformation;

using ZK_Entity;
using ZK_DAL;


namespace ZK_BLL
{
    #region 联表获取设备表，部件表，设备安装表数据集合
    /// <summary>
    /// 联表获取设备表，部件表，设备安装表数据集合
    /// </summary>
    public class Device_AND_Component_AND_Deviceinstall_BLL
    {
        #region 获取设备，部件，设备安装联表DataTable表数据集合

        /// <summary>
        /// 获取设备，部件，设备安装联表DataTable表数据集合
        /// </summary>
        /// <param name="_ProjectID">工程安装号</param>
        /// <returns>数据参数集合</returns>
        public DataTable Get_Device_AND_Component_AND_Deviceinstall_Data(string _ProjectID)
        {
            // The table is also stored in dtTarget and overwritten on every call. Nothing else in
            // this class reads the field.
            dtTarget = new Device_AND_Component_AND_Deviceinstall_DAL(_ProjectID).MyDataTable;

            return dtTarget;
        }
        #endregion


        #region 定义全局变量
        // 设置要返回给调用者的datatable
        private System.Data.DataTable dtTarget = null;
        #endregion
    }
    #endregion
}
