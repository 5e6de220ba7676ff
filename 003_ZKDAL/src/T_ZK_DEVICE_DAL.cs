/*
 * Builds SQL for the t_zk_device table and hands it to DataBaseHelper, which opens all
 * connections; the class keeps no state between calls. Lookups pass their ids as SqlParameters
 * with null mapped to DBNull. The inserts and the update collect the entity's properties into a
 * Hashtable keyed by placeholder names without the @, and DataBaseHelper turns those keys into
 * parameters. Readers return DataTables, or null when no result set comes back, while the
 * single-value getters unwrap a scalar.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using ZK_Entity;

namespace ZK_DAL
{
    /// <summary>
    /// Reads and writes t_zk_device rows. Methods without a bool argument read through
    /// DataBaseHelper's ZKSQL connection. The exceptions are the Hashtable-based insert and update,
    /// which DataBaseHelper sends to ZKSQL_New. Get_DEVICE_Table_NewDB,
    /// Get_DEVICE_Table_ByProjectID_NewDB and Insert_Single_All_Data_Return_DeviceId also use
    /// ZKSQL_New.
    /// </summary>
    public class T_ZK_DEVICE_DAL
    {
        // 获得所有设备信息（通过一般sql语句）
        public DataTable Get_DEVICE_Table()
        {
            // The explicit column list keeps the DataTable's columns fixed even if the table gains
            // columns; Get_DEVICE_Table_NewDB uses select * instead.
            string sql = @"select 
                           [deviceid]
                          ,[devicename]
                          ,[deviceaname]
                          ,[devicemodel]
                          ,[devicemanufacturer]
                          ,[devicenameplate]
                          ,[deviceparameter]
                          ,[devicestate]
                          ,[deviceownerid]
                          ,[deviceprojectid]
                          ,[deviceroadid]
                          ,[createdatetime]
                          ,[createuserid]
                          ,[updatetime]
                          ,[updateuserid]
                          ,[flag] 
                      from [dbo].[t_zk_device]";
            // Reads from ZKSQL through the one-argument GetDataTable and returns an empty table
            // when there are no devices.
            return DataBaseHelper.GetDataTable(sql);
        }
        //获得所有设备信息（通过一般sql语句）【新库】
        public DataTable Get_DEVICE_Table_NewDB()
        {
            // Every device row, read through ZKSQL_New.
            return DataBaseHelper.GetDataTable(@"select * from [dbo].[t_zk_device]", true);
        }
        /// <summary>
        /// 根据设备id获得设备表中所有字段信息（通过一般sql语句）
        /// </summary>
        /// <param name="_DeviceId"></param>
        /// <returns></returns>
        public DataTable Get_DEVICE_Table_ByDeviceId(string _DeviceId)
        {
            // Uses the same column list as Get_DEVICE_Table, filtered to one deviceid; if no row
            // matches, the result is an empty table.
            string sql = @"select 
                           [deviceid] 
                          ,[devicename]
                          ,[deviceaname]
                          ,[devicemodel]
                          ,[devicemanufacturer]
                          ,[devicenameplate]
                          ,[deviceparameter]
                          ,[devicestate]
                          ,[deviceownerid]
                          ,[deviceprojectid]
                          ,[deviceroadid]
                          ,[createdatetime]
                          ,[createuserid]
                          ,[updatetime]
                          ,[updateuserid]
                          ,[flag] 
                      from [dbo].[t_zk_device] 
                     where [deviceid] = @deviceid";
            // A null id becomes DBNull, and under the default ANSI_NULLS setting "= NULL" is never
            // true, so a null id returns an empty table rather than every row.
            return DataBaseHelper.GetDataTable(sql, new SqlParameter("@deviceid", (object)_DeviceId ?? DBNull.Value));
        }
        /// <summary>
        /// 根据项目id获得设备表中所有字段信息（通过一般sql语句）
        /// </summary>
        /// <param name="_ProjectID"></param>
        /// <returns></returns>
        public DataTable Get_DEVICE_Table_ByProjectID(string _ProjectID)
        {
            // With select *, the columns are whatever the ZKSQL table has, unlike the fixed list
            // in the ZKSQL_New version further down.
            string sql = @"select * from t_zk_device where deviceprojectid = @deviceprojectid";
            return DataBaseHelper.GetDataTable(sql, new SqlParameter("@deviceprojectid", (object)_ProjectID ?? DBNull.Value));
        }
        /// <summary>
        /// 根据设备Id获得设备名称
        /// </summary>
        /// <param name="_DeviceId"></param>
        /// <returns></returns>
        public string Get_DeviceName_By_DeviceId(string _DeviceId)
        {
            string sql = @"select [deviceaname] from [dbo].[t_zk_device] 
                           where [deviceid] = @deviceid";
            // A missing row and a NULL name (DBNull) both come back as null.
            // Get_ProjectId_By_DeviceId maps both cases to "".
            return DataBaseHelper.GetDataScalar(sql, new SqlParameter("@deviceid", (object)_DeviceId ?? DBNull.Value)) as string;
        }
        //根据设备id获得相关信息（从Join查询语句）
        public DataTable Get_DEVICE_Join_Table_By_DeviceId(string _deviceId)
        {
            // The left outer joins keep the device row even when its project, owner, road or
            // either user is missing; the matching name columns then come back as DBNull. The
            // owner is reached through the project (b.ownerid), not through a.deviceownerid, and
            // createname and updatename come from the same t_zk_user table joined twice under
            // different aliases.
            string sql = @"select 
                            a.deviceid,				-- 设备id
                            a.devicename,			-- 设备名称
                            a.deviceaname,			-- 设备简称
                            a.devicemodel,			-- 设备型号
                            a.devicemanufacturer,	-- 生产厂家
                            a.devicenameplate,		-- 铭牌号
                            a.deviceparameter,		-- 技术参数
                            a.devicestate,			-- 设备状态
                            a.deviceprojectid,		-- 项目id
                            b.projectname,			-- 项目名称【所属项目】
                            b.ownerid,				-- 业主id
                            c.ownername,			-- 业主单位名称【所属业主】
                            a.deviceroadid,			-- 道路id
                            d.roadname,				-- 道路名称【所属道路】
                            a.createdatetime,		-- 创建时间
                            a.createuserid,		    -- 创建人
                            e.username2 as createname,		-- 创建人姓名
                            a.updatetime,	   	    -- 最后修改时间
                            a.updateuserid,		    -- 最后修改人
                            f.username2 as updatename,		-- 最后修改人姓名
                            a.flag				    -- 删除标志
                            from t_zk_device a
                            left outer join t_zk_project b on a.deviceprojectid=b.projectid
                            left outer join t_zk_owner c on b.ownerid=c.ownerid
                            left outer join t_zk_road d on a.deviceroadid=d.roadid
                            left outer join t_zk_user e on a.createuserid=e.userid
                            left outer join t_zk_user f on a.updateuserid=f.userid
                            where a.deviceid = @deviceid";
            return DataBaseHelper.GetDataTable(sql, new SqlParameter("@deviceid", (object)_deviceId ?? DBNull.Value));
        }

        /// <summary>
        /// 根据项目ID获取该项目下的所有deviceid + devicename
        /// </summary>
        /// <param name="_ProjectId"></param>
        /// <returns></returns>
        public DataTable Get_DeviceId_Name_By_ProjectId(string _ProjectId)
        {
            // Returns only deviceid and devicename for each device of the project; an unknown or
            // null project id gives an empty table.
            string sql = @"select deviceid,devicename 
                           from dbo.t_zk_device 
                           where deviceProjectId = @deviceProjectId";

            return DataBaseHelper.GetDataTable(sql, new SqlParameter("@deviceProjectId", (object)_ProjectId ?? DBNull.Value));
        }

        /// <summary>
        /// 根据设备ID获取该设备对应的项目ID
        /// </summary>
        /// <param name="_deviceid"></param>
        /// <returns></returns>
        public string Get_ProjectId_By_DeviceId(string _deviceid)
        {
            string sql = @"select deviceProjectId 
                           from dbo.t_zk_device 
                           where deviceid = @deviceid";

            // The scalar is deviceProjectId from the first matching row; per the insert's column
            // comments it is an int, so 12 becomes "12" below.
            object reObj = DataBaseHelper.GetDataScalar(sql, new SqlParameter("@deviceid", (object)_deviceid ?? DBNull.Value));

            // DBNull.Value is a singleton, so a reference comparison is enough to catch a NULL
            // column; both no row and a NULL project yield "".
            if (reObj == null || reObj == DBNull.Value)
            {
                return "";
            }

            return reObj.ToString();
        }
        /// <summary>
        /// 根据项目id获得设备表中所有字段信息（通过一般sql语句），使用新库
        /// </summary>
        /// <param name="_ProjectID"></param>
        /// <returns></returns>
        public DataTable Get_DEVICE_Table_ByProjectID_NewDB(string _ProjectID)
        {
            // Uses the same explicit column list as Get_DEVICE_Table, including deviceownerid,
            // filtered by project.
            string sql = @"select 
                           [deviceid]
                          ,[devicename]
                          ,[deviceaname]
                          ,[devicemodel]
                          ,[devicemanufacturer]
                          ,[devicenameplate]
                          ,[deviceparameter]
                          ,[devicestate]
                          ,[deviceownerid]
                          ,[deviceprojectid]
                          ,[deviceroadid]
                          ,[createdatetime]
                          ,[createuserid]
                          ,[updatetime]
                          ,[updateuserid]
                          ,[flag] 
                          from [dbo].[t_zk_device] 
                          where deviceprojectid = @deviceprojectid";
            // The true argument only selects the ZKSQL_New overload, since DataBaseHelper never
            // reads the flag itself.
            return DataBaseHelper.GetDataTable(sql, true, new SqlParameter("@deviceprojectid", (object)_ProjectID ?? DBNull.Value));
        }
        /// <summary>
        /// 一次插入整行数据（设备id【不需要】）
        /// 注意：新库的设备表（t_zk_device）比旧库多出了[deviceownerid]列，所以此处的insert语句需要根据新库进行修改
        /// 2017-05-02修改32备份库
        /// </summary>
        /// <param name="Device_Entity"></param>
        /// <returns></returns>
        public bool Insert_Single_All_Data(T_ZK_Device_Entity Device_Entity)
        {
            // The statement runs on ZKSQL_New through the Hashtable overload of ExecuteNonQuery,
            // which returns true only when at least one row was inserted.
            string sql = @"insert into [dbo].[t_zk_device]
                           ([devicename]
                           ,[deviceaname]
                           ,[devicemodel]
                           ,[devicemanufacturer]
                           ,[devicenameplate]
                           ,[deviceparameter]
                           ,[devicestate]
                           ,[deviceownerid]
                           ,[deviceprojectid]
                           ,[deviceroadid]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                     values(
                            @devicename -- nvarchar(50)
                           ,@deviceaname -- nvarchar(50)
                           ,@devicemodel -- nvarchar(50)
                           ,@devicemanufacturer -- nvarchar(50)
                           ,@devicenameplate -- nvarchar(50)
                           ,@deviceparameter -- nvarchar(500)
                           ,@devicestate -- nvarchar(50)
                           ,@deviceownerid -- int
                           ,@deviceprojectid -- int
                           ,@deviceroadid -- int
                           ,@createdatetime -- datetime
                           ,@createuserid -- int
                           ,@updatetime -- datetime
                           ,@updateuserid -- int
                           ,@flag -- char(1)
                           )";
            // Each key is a placeholder name without the @, which DataBaseHelper adds. Every @name
            // in the SQL needs a matching key, and Hashtable.Add throws on a repeated key.
            // deviceid is not inserted; the next method reads it back through @@IDENTITY.
            Hashtable paramsHashtable = new Hashtable();
            paramsHashtable.Add("devicename", Device_Entity.DEVICENAME);
            paramsHashtable.Add("deviceaname", Device_Entity.DEVICEANAME);
            paramsHashtable.Add("devicemodel", Device_Entity.DEVICEMODEL);
            paramsHashtable.Add("devicemanufacturer", Device_Entity.DEVICEMANUFACTURER);
            paramsHashtable.Add("devicenameplate", Device_Entity.DEVICENAMEPLATE);
            paramsHashtable.Add("deviceparameter", Device_Entity.DEVICEPARAMETER);
            paramsHashtable.Add("devicestate", Device_Entity.DEVICESTATE);
            paramsHashtable.Add("deviceownerid", Device_Entity.DEVICEOWNERID);
            paramsHashtable.Add("deviceprojectid", Device_Entity.DEVICEPROJECTID);
            paramsHashtable.Add("deviceroadid", Device_Entity.DEVICEROADID);
            // The creation and update times both come from the entity as given; nothing here fills
            // in the current time.
            paramsHashtable.Add("createdatetime", Device_Entity.CREATEDATETIME);
            paramsHashtable.Add("createuserid", Device_Entity.CREATEUSERID);
            paramsHashtable.Add("updatetime", Device_Entity.UPDATETIME);
            paramsHashtable.Add("updateuserid", Device_Entity.UPDATEUSERID);
            // Unlike the id lookups above, values are not mapped from null to DBNull here, so the
            // caller must supply every value the SQL references.
            paramsHashtable.Add("flag", Device_Entity.FLAG);

            return DataBaseHelper.ExecuteNonQuery(sql, paramsHashtable);
        }
        /// <summary>
        /// 一次插入整行数据（设备id【不需要】）
        /// 注意：新库的设备表（t_zk_device）比旧库多出了[deviceownerid]列，所以此处的insert语句需要根据新库进行修改
        /// 2017-05-02之后修改32备份库   【返回deviceId，而不是AffectRows】
        /// </summary>
        /// <param name="Device_Entity"></param>
        /// <returns></returns>
        public string Insert_Single_All_Data_Return_DeviceId(T_ZK_Device_Entity Device_Entity)
        {
            // Two statements run in one batch: the insert, then select @@IDENTITY, whose single
            // value becomes the scalar result. @@IDENTITY is the last identity value generated in
            // this session and has a numeric type, so an id of 57 arrives as a decimal.
            string sql = @"insert into [dbo].[t_zk_device]
                           ([devicename]
                           ,[deviceaname]
                           ,[devicemodel]
                           ,[devicemanufacturer]
                           ,[devicenameplate]
                           ,[deviceparameter]
                           ,[devicestate]
                           ,[deviceownerid]
                           ,[deviceprojectid]
                           ,[deviceroadid]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                     values(
                            @devicename -- nvarchar(50)
                           ,@deviceaname -- nvarchar(50)
                           ,@devicemodel -- nvarchar(50)
                           ,@devicemanufacturer -- nvarchar(50)
                           ,@devicenameplate -- nvarchar(50)
                           ,@deviceparameter -- nvarchar(500)
                           ,@devicestate -- nvarchar(50)
                           ,@deviceownerid -- int
                           ,@deviceprojectid -- int
                           ,@deviceroadid -- int
                           ,@createdatetime -- datetime
                           ,@createuserid -- int
                           ,@updatetime -- datetime
                           ,@updateuserid -- int
                           ,@flag -- char(1)
                           ); select @@IDENTITY as 'deviceId'";
            // Fills the same fifteen parameters as Insert_Single_All_Data; if a column is added,
            // both SQL texts and both key lists must change together.
            Hashtable paramsHashtable = new Hashtable();
            paramsHashtable.Add("devicename", Device_Entity.DEVICENAME);
            paramsHashtable.Add("deviceaname", Device_Entity.DEVICEANAME);
            paramsHashtable.Add("devicemodel", Device_Entity.DEVICEMODEL);
            paramsHashtable.Add("devicemanufacturer", Device_Entity.DEVICEMANUFACTURER);
            paramsHashtable.Add("devicenameplate", Device_Entity.DEVICENAMEPLATE);
            paramsHashtable.Add("deviceparameter", Device_Entity.DEVICEPARAMETER);
            paramsHashtable.Add("devicestate", Device_Entity.DEVICESTATE);
            paramsHashtable.Add("deviceownerid", Device_Entity.DEVICEOWNERID);
            paramsHashtable.Add("deviceprojectid", Device_Entity.DEVICEPROJECTID);
            paramsHashtable.Add("deviceroadid", Device_Entity.DEVICEROADID);
            paramsHashtable.Add("createdatetime", Device_Entity.CREATEDATETIME);
            paramsHashtable.Add("createuserid", Device_Entity.CREATEUSERID);
            paramsHashtable.Add("updatetime", Device_Entity.UPDATETIME);
            paramsHashtable.Add("updateuserid", Device_Entity.UPDATEUSERID);
            paramsHashtable.Add("flag", Device_Entity.FLAG);

            // The Hashtable overload of GetDataScalar runs on ZKSQL_New and maps a null or DBNull
            // result to "", so devicesObj is never null.
            object devicesObj = DataBaseHelper.GetDataScalar(sql, true, paramsHashtable);

            // The caller gets the id as text, for example "57", or "" when no identity value came
            // back.
            return devicesObj.ToString();
        }
        /// <summary>
        /// 一次更新设备表中所有字段信息（需要根据设备id）
        /// </summary>
        /// <param name="Device_Entity"></param>
        /// <returns></returns>
        public bool Update_Single_All_Data_By_DeviceId(T_ZK_Device_Entity Device_Entity)
        {
            // createdatetime and createuserid are commented out of the SET list and have no keys
            // below, so an update keeps the row's original creator and creation time; deviceid
            // appears only in the WHERE clause.
            string sql = @"update [dbo].[t_zk_device]
                           set [devicename] = @devicename 
                              ,[deviceaname] = @deviceaname 
                              ,[devicemodel] = @devicemodel 
                              ,[devicemanufacturer] = @devicemanufacturer 
                              ,[devicenameplate] = @devicenameplate 
                              ,[deviceparameter] = @deviceparameter 
                              ,[devicestate] = @devicestate 
                              ,[deviceownerid] = @deviceownerid 
                              ,[deviceprojectid] = @deviceprojectid 
                              ,[deviceroadid] = @deviceroadid 
                              -- ,[createdatetime] = @createdatetime 
                              -- ,[createuserid] = @createuserid 
                              ,[updatetime] = @updatetime 
                              ,[updateuserid] = @updateuserid 
                              ,[flag] = @flag 
                         where [deviceid] = @deviceid";
            Hashtable paramsHashtable = new Hashtable();
            // deviceid selects the row to change; if no row has this id, nothing is affected and
            // the method returns false.
            paramsHashtable.Add("deviceid", Device_Entity.DEVICEID);
            paramsHashtable.Add("devicename", Device_Entity.DEVICENAME);
            paramsHashtable.Add("deviceaname", Device_Entity.DEVICEANAME);
            paramsHashtable.Add("devicemodel", Device_Entity.DEVICEMODEL);
            paramsHashtable.Add("devicemanufacturer", Device_Entity.DEVICEMANUFACTURER);
            paramsHashtable.Add("devicenameplate", Device_Entity.DEVICENAMEPLATE);
            paramsHashtable.Add("deviceparameter", Device_Entity.DEVICEPARAMETER);
            paramsHashtable.Add("devicestate", Device_Entity.DEVICESTATE);
            paramsHashtable.Add("deviceownerid", Device_Entity.DEVICEOWNERID);
            paramsHashtable.Add("deviceprojectid", Device_Entity.DEVICEPROJECTID);
            paramsHashtable.Add("deviceroadid", Device_Entity.DEVICEROADID);
            paramsHashtable.Add("updatetime", Device_Entity.UPDATETIME);
            paramsHashtable.Add("updateuserid", Device_Entity.UPDATEUSERID);
            paramsHashtable.Add("flag", Device_Entity.FLAG);

            // Runs on ZKSQL_New through the Hashtable overload and returns true when at least one
            // row changed.
            return DataBaseHelper.ExecuteNonQuery(sql, paramsHashtable);
        }
        /// <summary>
        /// 通过设备的中文简称，英文简称，铭牌号，三项中任意一项【查重】
        /// </summary>
        public DataTable Has_Device_PartColumn(T_ZK_Device_Entity Device_Entity)
        {
            // A row is returned when any one of the three columns matches, so one table can mix
            // rows matched on different fields. flag is returned but not filtered on, so rows with
            // any flag value count as matches. The query reads ZKSQL through the params overload.
            string sql = @"select [devicename]
                          ,[deviceaname]
                          ,[devicenameplate]
                          ,[flag] 
                    from [dbo].[t_zk_device]
                    where [devicename] = @devicename
                     or [deviceaname] = @deviceaname
                     or [devicenameplate] = @devicenameplate";
            // Null or empty fields are sent as DBNull, so they match nothing rather than other
            // rows whose column is empty.
            return DataBaseHelper.GetDataTable(sql,
                new SqlParameter("@devicename", string.IsNullOrEmpty(Device_Entity.DEVICENAME) ? (object)DBNull.Value : Device_Entity.DEVICENAME),
                new SqlParameter("@deviceaname", string.IsNullOrEmpty(Device_Entity.DEVICEANAME) ? (object)DBNull.Value : Device_Entity.DEVICEANAME),
                new SqlParameter("@devicenameplate", string.IsNullOrEmpty(Device_Entity.DEVICENAMEPLATE) ? (object)DBNull.Value : Device_Entity.DEVICENAMEPLATE));
        }

    }
}
