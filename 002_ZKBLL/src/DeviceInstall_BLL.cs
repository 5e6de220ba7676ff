/*
 * Passes device-installation inserts, updates and per-device queries to T_ZK_Deviceinstall_DAL. A
 * new DAL object is created on each call, and nothing here filters, validates or caches the data.
 */
using System.Data;


using System.Net.NetworkInformation;

using ZK_Entity;
using ZK_DAL;


namespace ZK_BLL
{
    public class DeviceInstall_BLL
    {

        #region //插入deviceinstall表的一行记录数据
        /// <summary>
        /// //插入deviceinstall表的一行记录数据
        /// </summary>
        /// <param name="_DeviceInstall_Entity">传入参数Entity实体</param>
        /// <returns>true成功，false失败</returns>
        public bool Set_DeviceInstall_Add_Data(T_ZK_DeviceInstall_Entity _DeviceInstall_Entity)
        {
            // The entity is handed over unchecked; the DAL decides which fields are written.
            return new T_ZK_Deviceinstall_DAL().Insert_DeviceInstall_Table_Data(_DeviceInstall_Entity);
        }
        #endregion


        #region 更新deviceinstall表的一行记录数据
        /// <summary>
        /// 更新deviceinstall表的一行记录数据
        /// </summary>
        /// <param name="_DeviceInstall_Entity">传入参数Entity实体</param>
        /// <returns>true成功，false失败</returns>
        public bool Set_DeviceInstall_Modify_Data(T_ZK_DeviceInstall_Entity _DeviceInstall_Entity)
        {
            // Update by entity; any key matching happens inside the DAL.
            return new T_ZK_Deviceinstall_DAL().Update_DeviceInstall_Table_Data(_DeviceInstall_Entity);
        }
        #endregion

        #region 根据传入设备编号deviceid，获取列数据表
        /// <summary>
        /// 根据传入设备编号deviceid，获取列数据表
        /// </summary>
        /// <param name="_DeviceID">传入设备编号</param>
        /// <returns>列数据表</returns>
        public DataTable Get_DeviceInstall_Table_ByDeviceID(string _DeviceID)
        {
            // Returns the full column set for one device id.
            return new T_ZK_Deviceinstall_DAL().Get_DeviceInstall_Table_ByDeviceID(_DeviceID);
        }
        #endregion



        #region 根据传入设备编号deviceid，获取列数据表
        /// <summary>
        /// 根据传入设备编号deviceid，获取列数据表
        /// </summary>
        /// <param name="_DeviceID">传入设备编号</param>
        /// <returns>列数据表</returns>
        public DataTable Get_DeviceInstall_Table_PartColumn_ByDeviceID(string _DeviceID)
        {
            // Same device-id filter as the method above, but a separate DAL query that returns
            // only part of the columns.
            return new T_ZK_Deviceinstall_DAL().Get_DeviceInstall_Table_PartColumn_ByDeviceID(_DeviceID);
        }
        #endregion

    }
}
