/*
 * Queries, inserts and updates network-device rows in t_zk_netdevice through DataBaseHelper. Every
 * lookup filters on type and state as well as on device, id or MAC, so the same MAC or id under
 * another type or state is not found. The two GetDataTable reads build SQL text with quoted values
 * passed through ToSqlLiteral. The insert, the update and the MAC lookups use a Hashtable of named
 * parameters instead. Insert_Single_All_Data returns the new identity as text, and the MAC lookups
 * return an empty string when nothing matches.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using ZK_Entity;
namespace ZK_DAL
{
    public class T_ZK_NetDevice_DAL
    {

        /// <summary>
        /// 查询指定部分列数据
        /// </summary>
        /// <param name="_Deviceid"></param>
        /// <returns></returns>
        public DataTable Get_NetDevice_Table_PartColumn(string _Deviceid,string _NetDeviceType,string _NetDeviceState)
        {
            // Rows are selected by the parent deviceid, so the result can hold several network
            // devices, and deviceid itself is not among the returned columns.
            string _sql = @"select
                            netdeviceid,			-- 网络设备id
                            netdevicename,			-- 网设名称【编号】
                            netdevicetype,			-- 网设类型
                            netdevicemodel,			-- 网设型号
                            netdevicemanufacturer,	-- 生产厂家
                            netdeviceparameter,		-- 技术参数
                            netdevicemac            -- MAC
                            from t_zk_netdevice
                            where deviceid='" + ToSqlLiteral(_Deviceid)
                        + "' and netdevicetype='" + ToSqlLiteral(_NetDeviceType) + "' and netdevicestate='" + ToSqlLiteral(_NetDeviceState) + "'";
            return DataBaseHelper.GetDataTable(_sql);
        }

        /// <summary>
        /// 查询单条数据  根据网络设备id
        /// </summary>
        /// <param name="_NetDeviceId"></param>
        /// <returns></returns>
        public DataTable Get_NetDevice_Table_By_NetDeviceId(string _NetDeviceId,string _NetDeviceType,string _NetDeviceState)
        {
            // Returns the same columns as Get_NetDevice_Table_PartColumn plus deviceid, so a
            // caller holding only a network device id can reach its parent device. Type and state
            // must also match, or the table is empty.
            string _sql = @"select
                            netdeviceid,			-- 网络设备id
                            netdevicename,			-- 网设名称【编号】
                            netdevicetype,			-- 网设类型
                            netdevicemodel,			-- 网设型号
                            netdevicemanufacturer,	-- 生产厂家
                            netdeviceparameter,		-- 技术参数
                            netdevicemac,           -- MAC
                            deviceid 
                            from t_zk_netdevice
                            where netdeviceid='" + ToSqlLiteral(_NetDeviceId) + "' and netdevicetype='" + ToSqlLiteral(_NetDeviceType) + "' and netdevicestate='" + ToSqlLiteral(_NetDeviceState) + "'";
            return DataBaseHelper.GetDataTable(_sql);
        }

        /// <summary>
        /// 插入一行数据并返回刚插入的主键Id
        /// </summary>
        /// <param name="_NetDevice_Entity"></param>
        /// <returns></returns>
        public string Insert_Single_All_Data(T_ZK_NetDevice_Entity _NetDevice_Entity)
        {
            // 1   SQL语句
            string _sql = @"insert into [dbo].[t_zk_netdevice]
                           ([netdevicename]
                           ,[netdevicetype]
                           ,[netdevicemodel]
                           ,[netdevicemanufacturer]
                           ,[netdeviceparameter]
                           ,[netdevicemac]
                           ,[netdevicesim]
			               ,[netdeviceownerid]
			               ,[netdeviceprojectid]
                           ,[deviceid]
                           ,[netdevicestate]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                        values(
                            @netdevicename -- nvarchar(50)
                           ,@netdevicetype -- nvarchar(50)
                           ,@netdevicemodel -- nvarchar(50)
                           ,@netdevicemanufacturer -- nvarchar(50)
                           ,@netdeviceparameter -- nvarchar(500)
                           ,@netdevicemac -- nvarchar(16)
                           ,@netdevicesim -- nvarchar(50)
                           ,@netdeviceownerid -- int
					       ,@netdeviceprojectid -- int
                           ,@deviceid -- int
                           ,@netdevicestate -- nvarchar(50)
                           ,@createdatetime -- datetime
                           ,@createuserid -- int
                           ,@updatetime -- datetime
                           ,@updateuserid -- int
                           ,@flag -- char(1)
                           ); select @@IDENTITY as 'netdeviceid'";
            // 2 参数Hashtable
            Hashtable _ht = new Hashtable();
            // Keys are the parameter names without @; all sixteen placeholders of the insert are
            // supplied, one per line here.
            _ht.Add("netdevicename", _NetDevice_Entity.NetDeviceName);
            _ht.Add("netdevicetype", _NetDevice_Entity.NetDeviceType);
            _ht.Add("netdevicemodel", _NetDevice_Entity.NetDeviceModel);
            _ht.Add("netdevicemanufacturer", _NetDevice_Entity.NetDeviceManuFacturer);
            _ht.Add("netdeviceparameter", _NetDevice_Entity.NetDeviceParameter);
            _ht.Add("netdevicemac", _NetDevice_Entity.NetDeviceMAC);
            _ht.Add("netdevicesim", _NetDevice_Entity.NetDeviceSIM);
            _ht.Add("netdeviceownerid",_NetDevice_Entity.NetDeviceOwnerId);
            _ht.Add("netdeviceprojectid", _NetDevice_Entity.NetDeviceProjectId);
            _ht.Add("deviceid", _NetDevice_Entity.DeviceId);
            _ht.Add("netdevicestate", _NetDevice_Entity.NetDeviceState);
            _ht.Add("createdatetime", _NetDevice_Entity.CreateDatetime);
            _ht.Add("createuserid", _NetDevice_Entity.CreateUserId);
            _ht.Add("updatetime", _NetDevice_Entity.UpdateTime);
            _ht.Add("updateuserid", _NetDevice_Entity.UpdateUserId);
            _ht.Add("flag", _NetDevice_Entity.Flag);
            // 3. 执行插入操作
            object id = DataBaseHelper.GetDataScalar(_sql, true, _ht);
            // The batch ends with select @@IDENTITY, so the scalar is the identity value SQL
            // Server generated in this session. That value is the new netdeviceid, returned as a
            // string.
            return id.ToString();
        }

        /// <summary>
        /// 修改一条记录
        /// </summary>
        /// <param name="_NetDevice_Entity"></param>
        /// <returns></returns>
        public bool Update_Single_All_Data(T_ZK_NetDevice_Entity _NetDevice_Entity)
        {
            // The row is matched by netdeviceid, so only this network device is overwritten.
            string _sql = @"update [dbo].[t_zk_netdevice]
                           set [netdevicename] = @netdevicename
                              ,[netdevicetype] = @netdevicetype
                              ,[netdevicemodel] = @netdevicemodel
                              ,[netdevicemanufacturer] = @netdevicemanufacturer
                              ,[netdeviceparameter] = @netdeviceparameter
                              ,[netdevicemac] = @netdevicemac
                              ,[netdevicesim] = @netdevicesim
                              ,[netdeviceownerid] = @netdeviceownerid
                              ,[netdeviceprojectid] = @netdeviceprojectid
                              -- ,[deviceid] = @deviceid
                              ,[netdevicestate] = @netdevicestate
                              -- ,[createdatetime] = @createdatetime
                              -- ,[createuserid] = @createuserid
                              ,[updatetime] = @updatetime
                              ,[updateuserid] = @updateuserid
                              ,[flag] = @flag  
                        where [netdeviceid] = @netdeviceid";
            Hashtable _ht = new Hashtable();
            // netdeviceid is the WHERE key; the remaining entries feed the SET list.
            _ht.Add("netdeviceid", _NetDevice_Entity.NetDeviceId);
            _ht.Add("netdevicename", _NetDevice_Entity.NetDeviceName);
            _ht.Add("netdevicetype", _NetDevice_Entity.NetDeviceType);
            _ht.Add("netdevicemodel", _NetDevice_Entity.NetDeviceModel);
            _ht.Add("netdevicemanufacturer", _NetDevice_Entity.NetDeviceManuFacturer);
            _ht.Add("netdeviceparameter", _NetDevice_Entity.NetDeviceParameter);
            _ht.Add("netdevicemac", _NetDevice_Entity.NetDeviceMAC);
            _ht.Add("netdevicesim", _NetDevice_Entity.NetDeviceSIM);
            _ht.Add("netdeviceownerid", _NetDevice_Entity.NetDeviceOwnerId);
            _ht.Add("netdeviceprojectid", _NetDevice_Entity.NetDeviceProjectId);
            // deviceid's set line is commented out, so the owning device never changes.
            _ht.Add("deviceid", _NetDevice_Entity.DeviceId);
            _ht.Add("netdevicestate", _NetDevice_Entity.NetDeviceState);
            _ht.Add("updatetime", _NetDevice_Entity.UpdateTime);
            _ht.Add("updateuserid", _NetDevice_Entity.UpdateUserId);
            // flag is rewritten on every update, unlike createdatetime and createuserid, which
            // keep their inserted values.
            _ht.Add("flag", _NetDevice_Entity.Flag);

            // The bool from ExecuteNonQuery is passed straight back.
            return DataBaseHelper.ExecuteNonQuery(_sql, _ht);
        }

        /// <summary>
        /// 判断是否存在某个网络设备MAC,如果存在返回netdeviceid(内部主键)
        /// </summary>
        /// <param name="_netdevice_MAC"></param>
        /// <returns></returns>
        public string Has_Or_Get_NetDeviceId(string _netdevice_MAC, string _netdevice_type, string _netdevice_state)
        {

            // Finds a network device by MAC within one type and state; a match under any other
            // type or state counts as not found.
            string _sql = @"select netdeviceid from t_zk_netdevice 
                            where netdevicemac=@netdevicemac 
                            and netdevicetype=@netdevicetype 
                            and netdevicestate=@netdevicestate";
            Hashtable _ht = new Hashtable();
            _ht.Add("netdevicemac", _netdevice_MAC);
            _ht.Add("netdevicetype", _netdevice_type);
            _ht.Add("netdevicestate", _netdevice_state);

            // Only a single value comes back, so if several rows share the MAC the caller sees
            // just one id.
            object _result = DataBaseHelper.GetDataScalar(_sql, true, _ht);
            // Both null and DBNull mean not found and become an empty string, so callers test for
            // "" rather than null.
            if (_result == null || _result == System.DBNull.Value)
            {
                return "";
            }
            return _result.ToString();
        }

        /// <summary>
        /// Looks for a record that already holds the new MAC under the same type and state. The
        /// extra netdevicemac&lt;&gt;old test means that when new equals old, no row can meet both
        /// conditions and the result is always "". With old AA and new BB, it returns the id of a
        /// record holding BB.
        /// </summary>
        public string Has_Or_Get_NetDeviceId_By_NewMAC(string _netdevice_Old_MAC, string _netdevice_New_MAC, string _netdevice_type, string _netdevice_state)
        {

            string _sql = @"select netdeviceid from t_zk_netdevice 
                            where netdevicemac=@new_netdevicemac 
                            and netdevicemac<>@old_netdevicemac  
                            and netdevicetype=@netdevicetype 
                            and netdevicestate=@netdevicestate";
            Hashtable _ht = new Hashtable();
            _ht.Add("new_netdevicemac", _netdevice_New_MAC);
            _ht.Add("old_netdevicemac", _netdevice_Old_MAC);
            _ht.Add("netdevicetype", _netdevice_type);
            _ht.Add("netdevicestate", _netdevice_state);

            object _result = DataBaseHelper.GetDataScalar(_sql, true, _ht);
            // Same not-found convention as Has_Or_Get_NetDeviceId: null or DBNull gives "".
            if (_result == null || _result == System.DBNull.Value)
            {
                return "";
            }
            return _result.ToString();
        }

        // 转义SQL字符串字面量中的单引号
        private static string ToSqlLiteral(string _value)
        {
            // Applied to every value placed between quotes in the two GetDataTable queries: a'b
            // becomes a''b, and null becomes an empty string.
            return _value == null ? "" : _value.Replace("'", "''");
        }
    }
}
