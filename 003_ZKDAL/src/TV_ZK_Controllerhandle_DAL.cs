/*
 * Reads and adds single-lamp controller fault records. The read methods return the whole
 * V_ZK_Controllerhandle view or the rows for one project, the count is taken from the base table
 * T_ZK_Controllerhandle, and inserts go to T_ZK_CONTROLLERHANDLE. Each method opens its own
 * database call, and the class keeps no state.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ZK_Entity;

namespace ZK_DAL
{
    public class TV_ZK_Controllerhandle_DAL
    {
        /// <summary>
        /// 获取 所有单灯控制器异常设备 Table
        /// </summary>
        public DataTable Get_Controllerhandle_Table()
        {
            // Returns every row in the view, with no project filter.
            return DataBaseHelper.GetDataTable("select * from V_ZK_Controllerhandle");
        }

        /// <summary>
        /// 获取某个工程下单灯控制器异常设备的数量
        /// </summary>
        public object Get_Controllerhandle_Count(string _ProjectId)
        {
            // A null project id is sent as DBNull; under SQL's null comparison rules "projectid =
            // NULL" matches nothing, so the count is 0.
            SqlParameter parm4Id = new SqlParameter("@projectid", (object)_ProjectId ?? DBNull.Value);
            DataSet ds = SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring, CommandType.Text,
                                                  "select count(id) from T_ZK_Controllerhandle where projectid = @projectid",
                                                  parm4Id);
            // An aggregate count always returns exactly one row, so Rows[0] exists; the value is
            // returned boxed, and the caller has to convert it.
            return ds.Tables[0].Rows[0][0];
        }

        /// <summary>
        /// 获取某个工程下单灯控制器异常设备的 Table
        /// </summary>
        public DataTable Get_Controllerhandle_Table_By_ProjectId(string _ProjectId)
        {
            // A null id is sent as DBNull in the same way, and it yields an empty table rather
            // than null.
            SqlParameter parm4Id = new SqlParameter("@projectid", (object)_ProjectId ?? DBNull.Value);
            DataSet ds = SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring, CommandType.Text,
                                                  "select * from V_ZK_Controllerhandle where projectid = @projectid",
                                                  parm4Id);
            return ds.Tables[0];
        }

        /// <summary>
        /// 插入新的未处理单灯控制器异常设备
        /// </summary>
        /// <param name="_Controllerhandle_Entity"></param>
        /// <returns></returns>
        public int Insert_Controllerhandle_Table_By_ProjectId(T_ZK_Controllerhandle_Entity _Controllerhandle_Entity)
        {
            // The table name includes the database name DB_ZK3, so the insert targets that
            // database whatever default database the connection uses.
            String strSql = @"INSERT INTO [DB_ZK3].[dbo].[T_ZK_CONTROLLERHANDLE]
           ([PROJECTID]
           ,[DEVICEID]
           ,[COMPONENTID]
           ,[ALARMS]
           ,[ALARMTIME]
           ,[PROCESSED]
           ,[HANDLES]
           ,[HANDLEID]
           ,[HANDLETIME]
           ,[CREATEDATETIME]
           ,[CREATEUSERID]
           ,[UPDATETIME]
           ,[UPDATEUSERID]
           ,[FLAG])
           VALUES
           (
            @projectid
           ,@deviceid
           ,@componentid
           ,@alarms
           ,@alarmtime
           ,@processed
           ,@handles
           ,@handleid
           ,@handletime
           ,@createdatetime
           ,@createuserid
           ,@updatetime
           ,@updateuserid
           ,@flag)";
            // The keys are the SQL parameter names without the '@'. Null text fields become empty
            // strings instead of NULL; only the two user ids are sent as DBNull when null.
            Hashtable ht = new Hashtable();
            ht.Add("projectid", _Controllerhandle_Entity.Projectid);
            ht.Add("deviceid", _Controllerhandle_Entity.Deviceid);
            ht.Add("componentid", _Controllerhandle_Entity.Componentid);
            ht.Add("alarms", _Controllerhandle_Entity.Alarms ?? "");
            ht.Add("alarmtime", _Controllerhandle_Entity.Alarmtime ?? "");
            // The Boolean is stored as the integer 1 or 0.
            ht.Add("processed", _Controllerhandle_Entity.Processed ? 1 : 0);
            ht.Add("handles", _Controllerhandle_Entity.Handles ?? "");
            ht.Add("handleid", _Controllerhandle_Entity.Handleid ?? "");
            ht.Add("handletime", _Controllerhandle_Entity.Handletime ?? "");
            ht.Add("createdatetime", _Controllerhandle_Entity.Createdatetime ?? "");
            ht.Add("createuserid", (object)_Controllerhandle_Entity.Createuserid ?? DBNull.Value);
            ht.Add("updatetime", _Controllerhandle_Entity.Updatetime ?? "");
            ht.Add("updateuserid", (object)_Controllerhandle_Entity.Updateuserid ?? DBNull.Value);
            ht.Add("flag", _Controllerhandle_Entity.Flag ?? "");
            // The Boolean success result from the helper is turned into 1 or 0 to fit the int
            // return type.
            return DataBaseHelper.ExecuteNonQuery(strSql, ht) ? 1 : 0;
        }
    }
}
