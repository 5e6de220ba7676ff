/*
 * Business layer for the device table. Most methods forward to T_ZK_DEVICE_DAL through a new DAL
 * object per call. Has_Device_PartColumn is the only one that interprets data: it turns the DAL's
 * duplicate-check table into a message string, where "" means no clash. The add methods differ
 * only in what they return: a bool, or the new DeviceId as a string.
 */
using System;
using System.Data;


using System.Net.NetworkInformation;

using ZK_Entity;
using ZK_DAL;

namespace ZK_BLL
{
    /// <summary>
    /// T_ZK_DeviceTable业务逻辑
    /// </summary>
    public class Device_BLL
    {

        #region  “获取工程的设备Id和设备名称”数据表
        /// <summary>
        /// 根据传入工程ID号获取"获取该工程的设备Id和设备名称"数据表
        /// </summary> 
        /// <param name="_ProjectId">传入工程ID号</param>
        /// <returns>数据表</returns>
        public DataTable Get_DeviceId_Name_By_ProjectId(string _ProjectId)
        {
            // Returns the id and name pairs for one project, straight from the DAL.
            return new T_ZK_DEVICE_DAL().Get_DeviceId_Name_By_ProjectId(_ProjectId);
        }
        #endregion

        #region 根据传输进来的工程DeviceId，获得项目ProjectId
        /// <summary>
        /// 根据传输进来的工程DeviceId，获得项目ProjectId
        /// </summary>
        /// <param name="_deviceid">传输进来的工程DeviceId，</param>
        /// <returns></returns>
        public string Get_ProjectId_By_DeviceId(string _deviceid)
        {
            // Reverse lookup from device to project; the string is whatever the DAL returns.
            return new T_ZK_DEVICE_DAL().Get_ProjectId_By_DeviceId(_deviceid);
        }
        #endregion

        #region 根据传入设备编号deviceid，获取列数据表
        /// <summary>
        /// 根据传入设备编号deviceid，获取列数据表
        /// </summary>
        /// <param name="_deviceId">传入设备编号deviceid</param>
        /// <returns>列数据表</returns>
        public DataTable Get_DEVICE_Table_By_DeviceId(string _deviceId)
        {
            // Single-table query by device id.
            return new T_ZK_DEVICE_DAL().Get_DEVICE_Table_ByDeviceId(_deviceId);
        }
        #endregion

        #region  //表Device、表DeviceInstall联表，用在设备安装页面的【查看】列表功能。根据传入设备编号deviceid，获取列数据表
        /// <summary>
        /// 根据传入设备编号deviceid，获取列数据表
        /// </summary>
        /// <param name="_deviceId">传入设备编号deviceid</param>
        /// <returns>列数据表</returns>
        public DataTable Get_DEVICE_Join_Table_By_DeviceId(string _deviceId)
        {
            // Uses the DAL's joined query with the install table.
            return new T_ZK_DEVICE_DAL().Get_DEVICE_Join_Table_By_DeviceId(_deviceId);
        }
        #endregion

        #region 执行新增设备操作
        /// <summary>
        /// 执行新增设备操作
        /// </summary>
        /// <param name="Device_Entity">传入Entity</param>
        /// <returns>true成功，false失败</returns>
        public bool Set_Device_Add_Data(T_ZK_Device_Entity Device_Entity)
        {
            // Insert without returning the new key; use Set_Device_Add_Data_Return_DeviceId when
            // the id is needed afterwards.
            return new T_ZK_DEVICE_DAL().Insert_Single_All_Data(Device_Entity);
        }
        #endregion

        #region 判断设备的部分字段是否已存在
        /// <summary>
        /// 判断设备的部分字段是否已存在
        /// </summary>
        /// <param name="Device_Entity">传入Entity</param>
        /// <returns>空字符串则不存在，否则为已存在的字段值或提示</returns>
        public string Has_Device_PartColumn(T_ZK_Device_Entity Device_Entity)
        {
            // The whole entity goes to the DAL, and only the first row of the returned table is
            // examined.
            DataTable table1 = new T_ZK_DEVICE_DAL().Has_Device_PartColumn(Device_Entity);
            // A null or empty table means no field clashes, so the else branch returns "".
            if (!(table1 == null || table1.Rows.Count < 1))
            {
                // The columns are tested in a fixed order: devicename, deviceaname,
                // devicenameplate. The first non-empty one wins. Example: devicename null and
                // deviceaname "A1" returns "A1".
                if (!(table1.Rows[0]["devicename"] == DBNull.Value  || string.IsNullOrEmpty(table1.Rows[0]["devicename"].ToString())))
                {
                    return  table1.Rows[0]["devicename"].ToString();
                }
                else if (!(table1.Rows[0]["deviceaname"] == DBNull.Value || string.IsNullOrEmpty(table1.Rows[0]["deviceaname"].ToString())))
                {
                    return table1.Rows[0]["deviceaname"].ToString();
                }
                else if (!(table1.Rows[0]["devicenameplate"] == DBNull.Value || string.IsNullOrEmpty(table1.Rows[0]["devicenameplate"].ToString())))
                {
                    return  table1.Rows[0]["devicenameplate"].ToString();
                }
                else
                {
                    // A row was found but all three fields are empty. A fixed text naming the
                    // three fields is returned, so any non-empty result means a clash.
                    return "设备简称 或 设备名称 或 铭牌号";
                }
            }
            else
            {
                // "" is the only no-clash result, so callers test for an empty string and not for
                // null.
                return "";
            }
        }


        #endregion

        #region//执行新增设备操作, 返回DeviceId
        /// <summary>
        /// 执行新增设备操作, 返回DeviceId
        /// </summary>
        /// <param name="Device_Entity">传入Entity</param>
        /// <returns>新增设备的DeviceId</returns>
        public string Set_Device_Add_Data_Return_DeviceId(T_ZK_Device_Entity Device_Entity)
        {
            // Returns the new DeviceId as produced by the DAL insert.
            return new T_ZK_DEVICE_DAL().Insert_Single_All_Data_Return_DeviceId(Device_Entity);
        }
        #endregion

        #region 执行编辑设备操作
        /// <summary>
        /// 执行编辑设备操作
        /// </summary>
        /// <param name="Device_Entity">传入Entity</param>
        /// <returns>true成功，false失败</returns>
        public bool Set_Device_Modify_Data_Return_DeviceId(T_ZK_Device_Entity Device_Entity)
        {
            // Despite the method name, this returns the bool from the DAL update by DeviceId, not
            // an id.
            return new T_ZK_DEVICE_DAL().Update_Single_All_Data_By_DeviceId(Device_Entity);
        }
        #endregion
    }
}
