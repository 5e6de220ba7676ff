/*
 * Reads and writes the t_zk_component table. Reads build SQL text by concatenation and pass each
 * string argument through SqlText, which doubles single quotes inside the quoted literal; the text
 * then goes to DataBaseHelper. Writes use named parameters collected in a Hashtable. Insert and
 * update share the same value rules: an empty MAC, and a netdeviceid or modemid of 0 or
 * int.MinValue, are stored as NULL. Only Get_COMPONENT_Table_NewDB passes true to GetDataTable;
 * every other read uses the one-argument overloads.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using ZK_Entity;

namespace ZK_DAL
{
    public class T_ZK_COMPONENT_DAL
    {
        /// <summary>
        /// 通用-获取部件列表 全部数据
        /// </summary>
        /// <returns>部件列表 全部数据</returns>
        public DataTable Get_COMPONENT_Table()
        {
            string cmdText = @"select * from t_zk_component";
            return DataBaseHelper.GetDataTable(cmdText);
        }
        /// <summary>
        /// Same query as Get_COMPONENT_Table; the only difference is the true argument to
        /// GetDataTable.
        /// </summary>
        public DataTable Get_COMPONENT_Table_NewDB()
        {
            string cmdText = @"select * from t_zk_component";
            return DataBaseHelper.GetDataTable(cmdText, true);
        }

        public string Get_ComponentName_By_ComponentId(string _componentid)
        {
            // 根据部件id，获取部件信息
            string cmdText = @"select [componentname] from [dbo].[t_zk_component]
                           where [componentid] = '" + SqlText(_componentid) + @"'";
            // The direct cast throws InvalidCastException if the scalar is not a string, for
            // example DBNull.
            return (string)DataBaseHelper.GetDataScalar(cmdText);
        }

        /// <summary>
        /// True when at least one component of type 控制器 in state 正常 has exactly this MAC.
        /// </summary>
        public bool Has_Controller_By_ComponentMAC(string _componentMAC)
        {
            // 根据控制器mac查询,是否已有控制器
            string cmdText = @"select count(*) from dbo.t_zk_component 
                           where componenttype='控制器' 
                           and componentstate='正常'
                           and componentMAC = '" + SqlText(_componentMAC) + @"'";
            return (int)DataBaseHelper.GetDataScalar(cmdText) > 0;
        }
        /// <summary>
        /// Used when a controller is edited: rows with the old MAC are excluded, so keeping the
        /// same MAC never counts as a clash. Example: if the new and old values are both X, the
        /// query asks for MAC = X and MAC &lt;&gt; X, which matches nothing, so the result is
        /// false.
        /// </summary>
        public bool Has_Controller_By_ComponentMAC(string _New_componentMAC, string _Old_componentMAC)
        {
            // 当修改控制器时，根据控制器mac查询是否已有控制器
            string cmdText = @"select count(*) from dbo.t_zk_component 
                           where componenttype='控制器' 
                           and componentstate='正常'
                           and componentMAC = '" + SqlText(_New_componentMAC) + @"' and componentMAC <>'" + SqlText(_Old_componentMAC) + @"'";
            return (int)DataBaseHelper.GetDataScalar(cmdText) > 0;
        }

        /// <summary>
        /// 通用-根据设备id和部件类型获取部件id
        /// </summary>
        /// <returns>部件id</returns>
        public object Get_COMPONENT_Table_By_Deviceid_AND_Componenttype(string _Deviceid, string _Componenttype)
        {
            string cmdText = @"select componentid 
                           from dbo.t_zk_component 
                           where deviceid='" + SqlText(_Deviceid) + @"' and componenttype='" + SqlText(_Componenttype) + @"'";
            return DataBaseHelper.GetDataScalar(cmdText);
        }

        /// <summary>
        /// 通用-获取设备的部件列表 部分列
        /// </summary>
        /// <returns>部件列表 部分列</returns>
        public DataTable Get_COMPONENT_Table_PartColumn(string _Deviceid, string _Componenttype, string _ComponentState)
        {
            string cmdText = @"select
                            componentid,			--部件id
                            componentname,			--部件名称【编号】
                            componenttype,			--部件类型
                            componentmodel,			--型号规格
                            componentmanufacturer,	--生产厂家
                            componentparameter		--技术参数
                            from t_zk_component
                            where deviceid = '" + SqlText(_Deviceid) + @"' and componentstate='" + SqlText(_ComponentState) + @"' and componenttype='" + SqlText(_Componenttype) + @"'";

            return DataBaseHelper.GetDataTable(cmdText);
        }


        /// <summary>
        /// 为部件表插入一条数据(全部 字段)
        /// </summary>
        /// <param name="Component_Entity">部件实体类</param>
        /// <returns>是否完成插入操作</returns>
        public bool Insert_Single_All_Data(T_ZK_Component_Entity Component_Entity)
        {
            string cmdText = @"insert into [dbo].[t_zk_component]
                           ([deviceid]
                           ,[componentname]
                           ,[componenttype]
                           ,[componentmodel]
                           ,[componentmanufacturer]
                           ,[componentparameter]
                           ,[componentmac]
                           ,[netdeviceid]
                           ,[modemid]
                           ,[componentstate]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                     values(
                            @deviceid -- int
                           ,@componentname -- nvarchar(50)
                           ,@componenttype -- nvarchar(50)
                           ,@componentmodel -- nvarchar(50)
                           ,@componentmanufacturer -- nvarchar(50)
                           ,@componentparameter -- nvarchar(500)
                           ,@componentmac -- nvarchar(16)
                           ,@netdeviceid -- int
                           ,@modemid -- int
                           ,@componentstate -- nvarchar(50)
                           ,@createdatetime -- datetime
                           ,@createuserid -- int
                           ,@updatetime -- datetime
                           ,@updateuserid -- int
                           ,@flag -- char(1)
                           )";

            Hashtable ht = new Hashtable();

            ht.Add("deviceid", Component_Entity.Deviceid);
            ht.Add("componentname", Component_Entity.Componentname);
            ht.Add("componenttype", Component_Entity.Componenttype);
            ht.Add("componentmodel", Component_Entity.Componentmodel);
            ht.Add("componentmanufacturer", Component_Entity.Componentmanufacturer);
            ht.Add("componentparameter", Component_Entity.Componentparameter);
            // A null or empty MAC is stored as NULL, not as an empty string.
            if (string.IsNullOrEmpty(Component_Entity.ComponentMAC))
            {
                ht.Add("componentmac", DBNull.Value);
            }
            else
            {
                ht.Add("componentmac", Component_Entity.ComponentMAC);
            }
            // Both int.MinValue and 0 count as no value here, so neither is ever written as a
            // number.
            if (Component_Entity.NetDeviceId == int.MinValue || Component_Entity.NetDeviceId == 0)
            {
                ht.Add("netdeviceid", DBNull.Value);
            }
            else
            {
                ht.Add("netdeviceid", Component_Entity.NetDeviceId);
            }
            if (Component_Entity.ModemId == int.MinValue || Component_Entity.ModemId == 0)
            {
                ht.Add("modemid", DBNull.Value);
            }
            else
            {
                ht.Add("modemid", Component_Entity.ModemId);
            }
            ht.Add("componentstate", Component_Entity.Componentstate);
            // The creation and update stamps come from the entity; nothing here sets the current
            // time.
            ht.Add("createdatetime", Component_Entity.Createdatetime);
            ht.Add("createuserid", Component_Entity.Createuserid);
            ht.Add("updatetime", Component_Entity.Updatetime);
            ht.Add("updateuserid", Component_Entity.Updateuserid);
            ht.Add("flag", Component_Entity.Flag);
            return DataBaseHelper.ExecuteNonQuery(cmdText, ht);
        }
        #region 更新单个数据
        /// <summary>
        /// 根据设备id 更新单个数据(全部 字段)
        /// </summary>
        /// <param name="Component_Entity">部件实体类</param>
        /// <returns>是否完成更新操作</returns>
        public bool Update_Single_All_Data(ZK_Entity.T_ZK_Component_Entity Component_Entity)
        {
            // The row is matched by componentid alone, so a change of device, type or state is
            // written to that component only. Creation columns are left untouched.
            string cmdText = @"update [dbo].[t_zk_component]
                           set [deviceid] = @deviceid 
                              ,[componentname] = @componentname 
                              ,[componenttype] = @componenttype 
                              ,[componentmodel] = @componentmodel 
                              ,[componentmanufacturer] = @componentmanufacturer 
                              ,[componentparameter] = @componentparameter 
                              ,[componentmac] = @componentmac 
                              ,[netdeviceid] = @netdeviceid 
                              ,[modemid] = @modemid 
                              ,[componentstate] = @componentstate 
                              -- ,[createdatetime] = @createdatetime 
                              -- ,[createuserid] = @createuserid 
                              ,[updatetime] = @updatetime 
                              ,[updateuserid] = @updateuserid 
                              ,[flag] = @flag 
                        where [componentid] = @componentid";
            // componentid feeds only the where clause. createdatetime and createuserid are not
            // added, matching the commented-out lines in the SQL.
            Hashtable ht = new Hashtable();

            ht.Add("componentid", Component_Entity.Componentid);
            ht.Add("deviceid", Component_Entity.Deviceid);
            ht.Add("componentname", Component_Entity.Componentname);
            ht.Add("componenttype", Component_Entity.Componenttype);
            ht.Add("componentmodel", Component_Entity.Componentmodel);
            ht.Add("componentmanufacturer", Component_Entity.Componentmanufacturer);
            ht.Add("componentparameter", Component_Entity.Componentparameter);
            if (string.IsNullOrEmpty(Component_Entity.ComponentMAC))
            {
                ht.Add("componentmac", DBNull.Value);
            }
            else
            {
                ht.Add("componentmac", Component_Entity.ComponentMAC);
            }
            // Same rule as the insert, so setting NetDeviceId to 0 writes NULL over the stored
            // value.
            if (Component_Entity.NetDeviceId == int.MinValue || Component_Entity.NetDeviceId == 0)
            {
                ht.Add("netdeviceid", DBNull.Value);
            }
            else
            {
                ht.Add("netdeviceid", Component_Entity.NetDeviceId);
            }
            if (Component_Entity.ModemId == int.MinValue || Component_Entity.ModemId == 0)
            {
                ht.Add("modemid", DBNull.Value);
            }
            else
            {
                ht.Add("modemid", Component_Entity.ModemId);
            }
            ht.Add("componentstate", Component_Entity.Componentstate);
            ht.Add("updatetime", Component_Entity.Updatetime);
            ht.Add("updateuserid", Component_Entity.Updateuserid);
            ht.Add("flag", Component_Entity.Flag);
            return DataBaseHelper.ExecuteNonQuery(cmdText, ht);
        }
        #endregion

        // 转义SQL字符串常量中的单引号
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal, e.g. a'b
            // becomes a''b. A null value becomes an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }
    }
}
