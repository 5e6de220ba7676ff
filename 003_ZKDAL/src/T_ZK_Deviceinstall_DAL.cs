/*
 * Reads and writes rows of the t_zk_deviceinstall table through the shared DataBaseHelper,
 * returning reads as DataTables and writes as a success flag. The three lookups by device ID pass
 * the caller's text through ToSqlIntLiteral, so only an integer literal or the word null reaches
 * the SQL string. Some reads pass true to GetDataTable (the 新库 variants) and the rest use the
 * one-argument overload. Insert and update build a Hashtable of named values from a
 * T_ZK_DeviceInstall_Entity, with keys matching the @ names in the statement, and return whatever
 * ExecuteNonQuery reports.
 */
using System;
using System.Data;
using System.Collections;
using ZK_Entity;
namespace ZK_DAL
{
    public class T_ZK_Deviceinstall_DAL
    {
        /// <summary>
        /// 取出 所有 设备安装表 数据
        /// </summary>
        /// <returns></returns>
        public DataTable Get_DeviceInstall_Table()
        {
            // Returns every column and every row with no filter, through the one-argument
            // GetDataTable overload.
            string sqlstr = @"select * from t_zk_deviceinstall";
            return DataBaseHelper.GetDataTable(sqlstr);
        }
        /// <summary>
        /// 取出 所有 设备安装表 数据（新库）
        /// </summary>
        /// <returns></returns>
        public DataTable Get_DeviceInstall_Table_NewDB()
        {
            // The same query as Get_DeviceInstall_Table, read through ZKSQL_New.
            return DataBaseHelper.GetDataTable(@"select * from t_zk_deviceinstall", true);
        }
        /// <summary>
        /// 取出 设备安装表 中 指定 设备ID 的信息 数据
        /// </summary>
        /// <param name="_DeviceID">设备ID</param>
        /// <returns></returns>
        public DataTable Get_DeviceInstall_Table_ByDeviceID(string _DeviceID)
        {
            // Lists the same seventeen columns the insert writes. A non-numeric ID turns the
            // filter into deviceid = null, which matches no row and yields an empty table.
            string sqlstr = @"select 
                           [deviceid]
                          ,[devicelocation]
                          ,[devicelon]
                          ,[devicelat]
                          ,[deviceinstalldatetime]
                          ,[deviceinstaller]
                          ,[deviceroadside]
                          ,[deviceroadid]
                          ,[componentmac]
                          ,[netdevicemac]
                          ,[modemmac]
                          ,[netdevicesim]
                          ,[createdatetime]
                          ,[createuserid]
                          ,[updatetime]
                          ,[updateuserid]
                          ,[flag]
                      from [dbo].[t_zk_deviceinstall] 
                      where deviceid = " + ToSqlIntLiteral(_DeviceID);
            return DataBaseHelper.GetDataTable(sqlstr);
        }
        /// <summary>
        /// 取出 设备安装表 中 指定 设备ID 的信息 数据 --取指定字段
        /// </summary>
        /// <param name="_DeviceID">设备ID</param>
        /// <returns></returns>
        public DataTable Get_DeviceInstall_Table_PartColumn_ByDeviceID(string _DeviceID)
        {
            // Returns only the ten location, install and hardware columns, leaving out deviceid,
            // deviceroadid and the create, update and flag fields. The -- notes are SQL comments
            // inside the verbatim string, and each ends at its line break, so the from clause on
            // its own line still counts; joining these lines would comment it out.
            string sqlstr = @"select 
                            devicelocation,		--安装位置
                            devicelon,			--经度
                            devicelat,			--纬度
                            deviceinstalldatetime,	--安装时间
                            deviceinstaller,		--安装人
                            deviceroadside,			--道路位置
                            componentmac,			--控制器mac
                            netdevicemac,			--上位机mac
                            modemmac,				--无线模块mac
                            netdevicesim			--上位机sim
                            from t_zk_deviceinstall
                            where deviceid=" + ToSqlIntLiteral(_DeviceID);
            return DataBaseHelper.GetDataTable(sqlstr);
        }
        /// <summary>
        /// 取出 设备安装表 中 指定 设备ID 的信息 数据（新库专用）
        /// </summary>
        /// <param name="_DeviceID"></param>
        /// <returns></returns>
        public System.Data.DataTable Get_DeviceInstall_Table_ByProjectID_NewDB(string _DeviceID)
        {
            // Filters on deviceid like the other lookups but selects all columns and passes true,
            // as Get_DeviceInstall_Table_NewDB does.
            string sqlstr = "select * from t_zk_deviceinstall where deviceid = " + ToSqlIntLiteral(_DeviceID);
            return DataBaseHelper.GetDataTable(sqlstr, true);
        }
        /// <summary>
        /// 设备ID 转为 SQL 整数值，非整数时返回 null（不匹配任何行）
        /// </summary>
        /// <param name="_DeviceID">设备ID</param>
        /// <returns></returns>
        private static string ToSqlIntLiteral(string _DeviceID)
        {
            int deviceId;
            // A null ID is treated as empty and surrounding spaces are trimmed before parsing, so
            // null, "" and "  " all fail to parse and give null.
            if (int.TryParse((_DeviceID ?? string.Empty).Trim(), out deviceId))
            {
                // Formats with the invariant culture so the literal is plain digits with an
                // optional '-'; for example " 42 " becomes 42 and "-7" stays -7.
                return deviceId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            // Anything that is not a whole number in the Int32 range, such as "42a", "4.5" or
            // "3000000000", ends up here. The caller's query then reads deviceid = null, which
            // under the usual ANSI null rules matches no row.
            return "null";
        }
        /// <summary>
        /// 插入一条 设备安装表 的 数据 
        /// </summary>
        /// <param name="_DeviceInstall_Entity">设备安装表 数据实体</param>
        /// <returns></returns>
        public bool Insert_DeviceInstall_Table_Data(T_ZK_DeviceInstall_Entity _DeviceInstall_Entity)
        {
            // Inserts all seventeen columns, including deviceid, which is taken from the entity
            // rather than generated by the statement. The -- notes inside the string are SQL
            // comments recording each column's expected type.
            string sqlstr = @"insert into [dbo].[t_zk_deviceinstall]
                           ([deviceid]
                           ,[devicelocation]
                           ,[devicelon]
                           ,[devicelat]
                           ,[deviceinstalldatetime]
                           ,[deviceinstaller]
                           ,[deviceroadside]
                           ,[deviceroadid]
                           ,[componentmac]
                           ,[netdevicemac]
                           ,[modemmac]
                           ,[netdevicesim]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                     values(
                            @deviceid -- int 
                           ,@devicelocation -- nvarchar(50) 
                           ,@devicelon -- float 
                           ,@devicelat -- float 
                           ,@deviceinstalldatetime -- datetime 
                           ,@deviceinstaller -- nvarchar(50) 
                           ,@deviceroadside -- nvarchar(50) 
                           ,@deviceroadid -- int
                           ,@componentmac -- nvarchar(16) 
                           ,@netdevicemac -- nvarchar(16) 
                           ,@modemmac -- nvarchar(16) 
                           ,@netdevicesim -- nvarchar(50) 
                           ,@createdatetime -- datetime 
                           ,@createuserid -- int 
                           ,@updatetime -- datetime 
                           ,@updateuserid -- int 
                           ,@flag -- char(1) 
                           )";
            // Keys are the SQL parameter names without their @ prefix. Hashtable.Add throws
            // ArgumentException on a repeated key, so each name may be added only once.
            Hashtable parms_hashtable = new Hashtable();
            parms_hashtable.Add("deviceid", _DeviceInstall_Entity.Deviceid);
            parms_hashtable.Add("devicelocation", _DeviceInstall_Entity.DeviceLocation);
            parms_hashtable.Add("devicelon", _DeviceInstall_Entity.DeviceLon);
            parms_hashtable.Add("devicelat", _DeviceInstall_Entity.DeviceLat);
            parms_hashtable.Add("deviceinstalldatetime", _DeviceInstall_Entity.DeviceInstallDatetime);
            parms_hashtable.Add("deviceinstaller", _DeviceInstall_Entity.DeviceInstaller);
            parms_hashtable.Add("deviceroadside", _DeviceInstall_Entity.DeviceRoadSide);
            parms_hashtable.Add("deviceroadid", _DeviceInstall_Entity.DeviceRoadId);
            parms_hashtable.Add("componentmac", _DeviceInstall_Entity.ComponentMAC);
            parms_hashtable.Add("netdevicemac", _DeviceInstall_Entity.NetDeviceMAC);
            parms_hashtable.Add("modemmac", _DeviceInstall_Entity.ModemMAC);
            parms_hashtable.Add("netdevicesim", _DeviceInstall_Entity.NetDeviceSIM);
            parms_hashtable.Add("createdatetime", _DeviceInstall_Entity.CreateDatetime);
            parms_hashtable.Add("createuserid", _DeviceInstall_Entity.CreateUserId);
            parms_hashtable.Add("updatetime", _DeviceInstall_Entity.UpdateTime);
            parms_hashtable.Add("updateuserid", _DeviceInstall_Entity.UpdateUserId);
            // flag is the last of seventeen entries, one for each @ name in the statement. The
            // method's result is ExecuteNonQuery's result passed straight through.
            parms_hashtable.Add("flag", _DeviceInstall_Entity.Flag);
            //否执行 插入操作 成功
            if (DataBaseHelper.ExecuteNonQuery(sqlstr, parms_hashtable))
            {
                //返回 成功
                return true;
            }
            else
            {
                //返回 失败
                return false;
            }
        }
        /// <summary>
        /// 修改一条 设备安装表 的 数据 
        /// </summary>
        /// <param name="_DeviceInstall_Entity">设备安装表 数据实体</param>
        /// <returns></returns>
        public bool Update_DeviceInstall_Table_Data(T_ZK_DeviceInstall_Entity _DeviceInstall_Entity)
        {
            // deviceid appears only in the where clause, so an update cannot change a row's ID.
            // createdatetime and createuserid are left out of the set list, keeping the values
            // written at insert. If no row has the entity's Deviceid, the statement changes
            // nothing.
            string sqlstr = @"update [dbo].[t_zk_deviceinstall]
                           set --[deviceid] = @deviceid 
                               [devicelocation] = @devicelocation 
                              ,[devicelon] = @devicelon 
                              ,[devicelat] = @devicelat 
                              ,[deviceinstalldatetime] = @deviceinstalldatetime 
                              ,[deviceinstaller] = @deviceinstaller 
                              ,[deviceroadside] = @deviceroadside 
                              ,[deviceroadid] = @deviceroadid 
                              ,[componentmac] = @componentmac 
                              ,[netdevicemac] = @netdevicemac 
                              ,[modemmac] = @modemmac 
                              ,[netdevicesim] = @netdevicesim 
                              -- ,[createdatetime] = @createdatetime 
                              -- ,[createuserid] = @createuserid 
                              ,[updatetime] = @updatetime 
                              ,[updateuserid] = @updateuserid 
                              ,[flag] = @flag  
                         where [deviceid] = @deviceid";
            // Holds fifteen entries, two fewer than the insert, because the create fields are no
            // longer named in the statement. deviceid is still added because the where clause
            // needs it.
            Hashtable parms_hashtable = new Hashtable();
            parms_hashtable.Add("deviceid", _DeviceInstall_Entity.Deviceid);
            parms_hashtable.Add("devicelocation", _DeviceInstall_Entity.DeviceLocation);
            parms_hashtable.Add("devicelon", _DeviceInstall_Entity.DeviceLon);
            parms_hashtable.Add("devicelat", _DeviceInstall_Entity.DeviceLat);
            parms_hashtable.Add("deviceinstalldatetime", _DeviceInstall_Entity.DeviceInstallDatetime);
            parms_hashtable.Add("deviceinstaller", _DeviceInstall_Entity.DeviceInstaller);
            parms_hashtable.Add("deviceroadside", _DeviceInstall_Entity.DeviceRoadSide);
            parms_hashtable.Add("deviceroadid", _DeviceInstall_Entity.DeviceRoadId);
            parms_hashtable.Add("componentmac", _DeviceInstall_Entity.ComponentMAC);
            parms_hashtable.Add("netdevicemac", _DeviceInstall_Entity.NetDeviceMAC);
            parms_hashtable.Add("modemmac", _DeviceInstall_Entity.ModemMAC);
            parms_hashtable.Add("netdevicesim", _DeviceInstall_Entity.NetDeviceSIM);
            parms_hashtable.Add("updatetime", _DeviceInstall_Entity.UpdateTime);
            parms_hashtable.Add("updateuserid", _DeviceInstall_Entity.UpdateUserId);
            parms_hashtable.Add("flag", _DeviceInstall_Entity.Flag);
            //否执行 修改操作 成功
            if (DataBaseHelper.ExecuteNonQuery(sqlstr, parms_hashtable))
            {
                //返回 成功
                return true;
            }
            else
            {
                //返回 失败
                return false;
            }
        }
    }
}
