/*
 * Data access for t_zk_road, built like the owner class. Reads embed caller ids as quoted literals
 * through ToSqlString, and writes pass a Hashtable of named parameters to DataBaseHelper.
 * Has_RoadName and Has_RoadAName run parameterised count queries through DataBaseHelper.Has. Both
 * insert and update store a RoadOwnerId of zero or less as NULL, and both return the bool from
 * DataBaseHelper.ExecuteNonQuery.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace ZK_DAL
{
    public class T_ZK_ROAD_DAL
    {
        /// <summary>
        /// 转为SQL字符串常量(单引号转义)
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
        private static string ToSqlString(string _value)
        {
            // Null becomes '', and quotes are doubled, so "a'b" becomes 'a''b'.
            return "'" + (_value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// 所有的道路
        /// </summary>
        /// <returns></returns>
        public DataTable Get_ROAD_Table() 
        {
            // Same query as Get_ROAD_Table_NewDB, without the true argument to GetDataTable.
            string sql = "select * from t_zk_road";
            return DataBaseHelper.GetDataTable(sql);
        }

        /// <summary>
        /// 所有的道路
        /// </summary>
        /// <returns></returns>
        public DataTable Get_ROAD_Table_NewDB()
        {
            string sql = "select * from t_zk_road";
            return DataBaseHelper.GetDataTable(sql, true);
        }


        /// <summary>
        /// 通过_ProjectID查询T_ZK_ROAD
        /// </summary>
        /// <param name="_ProjectID"></param>
        /// <returns></returns>
        public DataTable Get_ROAD_Table_ByProjectID_NewDB(string _ProjectID)
        {
            // The join against t_zk_project returns only roads whose project exists; only road
            // columns are selected.
            string sql = @"select  a.[roadid]
                                  ,a.[roadname]
                                  ,a.[roadaname]
                                  ,a.[roadlocation]
                                  ,a.[roadlonlat]
                                  ,a.[roadprojectid]
                                  ,a.[roadownerid]
                                  ,a.[producetime]
                                  ,a.[roadstate]
                                  ,a.[createdatetime]
                                  ,a.[createuserid]
                                  ,a.[updatetime]
                                  ,a.[updateuserid]
                                  ,a.[flag] 
                           from t_zk_road a, t_zk_project b 
                           where a.roadprojectid=b.projectid 
                           and b.projectid=" + ToSqlString(_ProjectID);
            return DataBaseHelper.GetDataTable(sql, true);
        }

        /// <summary>
        /// 获取T_ZK_ROAD 有关联(即多表查询 (like连接,join)时->声明是哪张表的)的道路信息。
        /// </summary>
        /// <returns></returns>
        public DataTable Get_Road_Join_Table_By_ProjectId(string _projectId)
        {
            // Sorted by completion time, oldest first. The left joins keep roads whose creator or
            // updater has no user row, leaving createname or updatename DBNull. Unlike
            // Get_Road_Data_By_RoadId, roadownerid is not selected.
            string _sql = @"select
                            a.roadid,			--道路id
                            a.roadname,			--道路名称
                            a.roadaname,		--道路简称
                            a.roadlocation,		--地理信息
                            a.roadlonlat,		--道路描述
                            a.roadprojectid,	--项目id
                            a.producetime,		--竣工时间
                            a.roadstate,		--道路状态
                            a.createdatetime,	--创建时间
                            a.createuserid,		--创建人
                            b.username2 as createname,		--创建人姓名
                            a.updatetime,		--最后修改时间
                            a.updateuserid,		--最后修改人
                            c.username2 as updatename,		--最后修改人姓名
                            a.flag				--删除标志
                            from t_zk_road a
                            left outer join t_zk_user b on a.createuserid=b.userid
                            left outer join t_zk_user c on a.updateuserid=c.userid
                            where a.roadprojectid = " + ToSqlString(_projectId) + " order by a.producetime asc"; 
            return DataBaseHelper.GetDataTable(_sql,true);
        }

        /// <summary>
        /// 获取道路id 缩写
        /// </summary>
        /// <returns></returns>
        public DataTable Get_RoadID_RoadAName_AllData()
        {
            // Only the id and short name are returned, which suits a lookup from one to the other.
            string _sql = @"SELECT [ROADID],[ROADANAME] FROM [dbo].[T_ZK_ROAD]";
            return DataBaseHelper.GetDataTable(_sql,true);
        }

        /// <summary>
        /// 新增道路(增加所有属性)。 
        /// </summary>
        /// <param name="ROAD_Entity"></param>
        /// <returns></returns>
        public bool Insert_Single_All_Data(ZK_Entity.T_ZK_Road_Entity ROAD_Entity)
        {
            // No identity value is returned, so a caller that needs the new roadid must query for
            // it afterwards.
            string _sql = @"insert into [dbo].[t_zk_road]
                           ([roadname]
                           ,[roadaname]
                           ,[roadlocation]
                           ,[roadlonlat]
                           ,[roadprojectid]
                           ,[roadownerid]
                           ,[producetime]
                           ,[roadstate]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                     values( 
                             @roadname   -- nvarchar(50)
                           , @roadaname  -- nvarchar(50)
                           , @roadlocation    -- nvarchar(50)
                           , @roadlonlat  -- nvarchar(50)
                           , @roadprojectid  -- int
                           , @roadownerid  -- int
                           , @producetime -- datetime
                           , @roadstate  -- nvarchar(10)
                           , @createdatetime -- datetime
                           , @createuserid -- int
                           , @updatetime  -- datetime
                           , @updateuserid -- int
                           , @flag -- char(1)
                           )";
            Hashtable _table = new Hashtable();
            _table.Add("roadname",ROAD_Entity.RoadName);
            _table.Add("roadaname",ROAD_Entity.RoadAName);
            _table.Add("roadlocation",ROAD_Entity.RoadLocation);
            _table.Add("roadlonlat",ROAD_Entity.RoadLonlat);
            _table.Add("roadprojectid",ROAD_Entity.RoadProjectId);
            // A RoadOwnerId of 0 or less is stored as NULL. For example, 0 gives NULL and 7 gives
            // 7.
            if (ROAD_Entity.RoadOwnerId > 0)
                _table.Add("roadownerid", ROAD_Entity.RoadOwnerId);
            else
                _table.Add("roadownerid",System.DBNull.Value);
            _table.Add("producetime",ROAD_Entity.ProduceTime);
            _table.Add("roadstate",ROAD_Entity.RoadState);
            _table.Add("createdatetime",ROAD_Entity.CreateDatetime);
            _table.Add("createuserid",ROAD_Entity.CreateUserId);
            _table.Add("updatetime",ROAD_Entity.UpdateTime);
            _table.Add("updateuserid",ROAD_Entity.UpdateUserId);
            _table.Add("flag",ROAD_Entity.Flag);
            return DataBaseHelper.ExecuteNonQuery(_sql,_table);
        }

        public bool Has_RoadName(string _RoadName)
        { 
            // Counts rows whose roadname equals the argument exactly; count(roadname) skips NULL
            // names. DataBaseHelper.Has turns the count into the bool.
            string _sql = @"select count(roadname) from dbo.T_ZK_ROAD where roadname = @roadname";
            Hashtable _table = new Hashtable();
            _table.Add("roadname",_RoadName);
            return DataBaseHelper.Has(_sql,true,_table);
        }

        public bool Has_RoadAName(string _RoadAName)
        { 
            // The same existence check as Has_RoadName, applied to the short name column.
            string _sql = @"select count(roadaname) from dbo.T_ZK_ROAD where roadaname = @roadaname";
            Hashtable _table = new Hashtable();
            _table.Add("roadaname", _RoadAName);
            return DataBaseHelper.Has(_sql,true,_table);
        }

        /// <summary>
        /// 获取T_ZK_ROAD 单条数据对象。
        /// </summary>
        /// <param name="_roadId"></param>
        /// <returns></returns>
        public DataTable Get_Road_Data_By_RoadId(string _roadId)
        {
            // The road id is embedded as a quoted literal, so an unknown id returns an empty table
            // rather than throwing.
            string _sql = @"select 
                               [roadid]
                              ,[roadname]
                              ,[roadaname]
                              ,[roadlocation]
                              ,[roadlonlat]
                              ,[roadprojectid]
                              ,[roadownerid]
                              ,[producetime]
                              ,[roadstate]
                              ,[createdatetime]
                              ,[createuserid]
                              ,[updatetime]
                              ,[updateuserid]
                              ,[flag]
                          from [dbo].[t_zk_road]
                            where roadId = " + ToSqlString(_roadId);
            return DataBaseHelper.GetDataTable(_sql,true);
        }

        /// <summary>
        /// 修改T_ZK_ROAD的除道路编号，创建，删除信息外的其他信息
        /// </summary>
        /// <param name="ROAD_Entity"></param>
        /// <returns></returns>
        public bool Update_Single_All_Data(ZK_Entity.T_ZK_Road_Entity ROAD_Entity)
        {
            // roadid selects the row. createdatetime, createuserid and flag are left unchanged.
            string _sql = @"update [dbo].[t_zk_road]
                           set [roadname] = @roadname   -- nvarchar(50)
                              ,[roadaname] = @roadaname  -- nvarchar(50)
                              ,[roadlocation] = @roadlocation    -- nvarchar(50)
                              ,[roadlonlat] = @roadlonlat  -- nvarchar(50)
                              ,[roadprojectid] = @roadprojectid  -- int
                              ,[roadownerid] = @roadownerid  -- int
                              ,[producetime] = @producetime -- datetime
                              ,[roadstate] = @roadstate  -- nvarchar(10)
                              ,[updatetime] = @updatetime -- datetime
                              ,[updateuserid] = @updateuserid -- int
                         where  roadid = @roadid";
            Hashtable _table = new Hashtable();
            _table.Add("roadid", ROAD_Entity.RoadId);
            _table.Add("roadname",ROAD_Entity.RoadName);
            _table.Add("roadaname",ROAD_Entity.RoadAName);
            _table.Add("roadlocation",ROAD_Entity.RoadLocation);
            _table.Add("roadlonlat",ROAD_Entity.RoadLonlat);
            _table.Add("roadprojectid",ROAD_Entity.RoadProjectId);
            // Same rule as the insert: zero or a negative owner id clears the column to NULL.
            if (ROAD_Entity.RoadOwnerId > 0)
                _table.Add("roadownerid", ROAD_Entity.RoadOwnerId);
            else
                _table.Add("roadownerid", System.DBNull.Value);
            _table.Add("producetime",ROAD_Entity.ProduceTime);
            _table.Add("roadstate",ROAD_Entity.RoadState);
            _table.Add("updatetime",ROAD_Entity.UpdateTime);
            _table.Add("updateuserid",ROAD_Entity.UpdateUserId);
            return DataBaseHelper.ExecuteNonQuery(_sql,_table);
        }
    }
}
