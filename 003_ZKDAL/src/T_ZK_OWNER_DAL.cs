/*
 * Data access for t_zk_owner. It reads all owners, the owner of a project through a join with
 * t_zk_project, and one owner with creator and updater names from t_zk_user. It also inserts and
 * updates single rows from a T_ZK_Owner_Entity. Ids from callers are embedded as quoted literals
 * through ToSqlString, while insert and update send their values as a Hashtable of named
 * parameters. Several read methods come in pairs that differ only in whether true is passed to
 * DataBaseHelper.GetDataTable. Get_OwnerId_By_RoadId follows road to project to owner and returns
 * "-1" when nothing is found.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace ZK_DAL
{
    public class T_ZK_OWNER_DAL
    {
        /// <summary>
        /// 转为SQL字符串常量(单引号转义)
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
        private static string ToSqlString(string _value)
        {
            // Null becomes the empty literal '', and each quote is doubled, so "a'b" becomes
            // 'a''b'. The id is therefore always compared as a string literal, relying on SQL
            // Server's implicit conversion against the column type.
            return "'" + (_value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// select * from [t_zk_owner]
        /// </summary>
        /// <returns></returns>
        public DataTable Get_OWNER_Table()
        {
            // Identical query to Get_OWNER_Table_NewDB; the only difference is the missing true
            // argument to GetDataTable.
            string sql = "select * from t_zk_owner";
            return DataBaseHelper.GetDataTable(sql);
        }


        /// <summary>
        /// select * from [T_ZK_OWNER]
        /// </summary>
        /// <returns></returns>
        public DataTable Get_OWNER_Table_NewDB()
        {
            string sql = "select * from t_zk_owner";
            return DataBaseHelper.GetDataTable(sql,true);
        }

        /// <summary>
        /// 返回业主编号、业主名称、业主简称三个字段数据 
        /// bit 2  单位业主业务          
        /// </summary>
        /// <returns></returns>
        public DataTable Get_Owner_Id_AName_Data()
        {
            string _sql = @"select [ownerid],[ownername],[owneraname] from [dbo].[t_zk_owner]";
            return DataBaseHelper.GetDataTable(_sql,true);
        }

        /// <summary>
        /// 通过_ProjectID查询t_zk_owner
        /// </summary>
        /// <returns></returns>
        public DataTable Get_OWNER_Table_ByProjectID(string _ProjectID)
        {
            // Inner join: the result holds only the owner referenced by the project's ownerid, and
            // is empty if the project does not exist or has no matching owner.
            string sql = @"select  a.[ownerid]
                                  ,a.[ownername]
                                  ,a.[owneraname]
                                  ,a.[owneraddress]
                                  ,a.[ownercontact]
                                  ,a.[ownertel]
                                  ,a.[ownerstate]
                                  ,a.[createdatetime]
                                  ,a.[createuserid]
                                  ,a.[updatetime]
                                  ,a.[updateuserid]
                                  ,a.[flag]
                            from t_zk_owner a, t_zk_project b 
                            where a.ownerid=b.ownerid 
                            and b.projectid=" + ToSqlString(_ProjectID);
            return DataBaseHelper.GetDataTable(sql);
        }


        /// <summary>
        /// 通过_ProjectID查询T_ZK_OWNER
        /// </summary>
        /// <returns></returns>
        public DataTable Get_OWNER_Table_ByProjectID_NewDB(string _ProjectID)
        {
            // Same query as Get_OWNER_Table_ByProjectID, sent with true as the second GetDataTable
            // argument.
            string sql = @"select  a.[ownerid]
                                  ,a.[ownername]
                                  ,a.[owneraname]
                                  ,a.[owneraddress]
                                  ,a.[ownercontact]
                                  ,a.[ownertel]
                                  ,a.[ownerstate]
                                  ,a.[createdatetime]
                                  ,a.[createuserid]
                                  ,a.[updatetime]
                                  ,a.[updateuserid]
                                  ,a.[flag]
                            from t_zk_owner a, t_zk_project b 
                            where a.ownerid=b.ownerid 
                            and b.projectid=" + ToSqlString(_ProjectID);
            return DataBaseHelper.GetDataTable(sql,true);
        }

        /// <summary>
        /// 获取T_ZK_OWNER单条用户的所有属性(名称是关联查询之后的结果,比数据表中的字段多些)。注：创建人name目前打开既是USER_CODE。
        /// </summary>
        /// <param name="_OwnerId"></param>
        /// <returns></returns>
        public DataTable Get_Owner_Join_Data_By_OwnerId(string _OwnerId)
        {
            // Left outer joins keep the owner row even when the creator or updater user is
            // missing; createname or updatename is then DBNull.
            string _sql = @"select
                        a.ownerid,			--业主id
                        a.ownername,		--业主单位名称
                        a.owneraname,		--业主单位简称
                        a.owneraddress,		--业主单位地址
                        a.ownercontact,		--业主单位联系人
                        a.ownertel,			--业主单位电话
                        a.ownerstate,		--业主单位状态
                        a.createdatetime,	--创建时间
                        a.createuserid,		--创建人
                        b.username2 as createname,		--创建人姓名
                        a.updatetime,		--最后修改时间
                        a.updateuserid,		--最后修改人
                        c.username2 as updatename,		--最后修改人姓名
                        a.flag				--删除标志
                        from t_zk_owner a 
                        left outer join t_zk_user b on a.createuserid=b.userid
                        left outer join t_zk_user c on a.updateuserid=c.userid
                        where a.ownerid = " + ToSqlString(_OwnerId);
            return DataBaseHelper.GetDataTable(_sql,true);
        }

        /// <summary>
        /// 创建新的业主单位信息：知识库中没有此单位。
        /// 需要前3个字段,其他5个字段不需要。
        /// </summary>
        /// <param name="_owner_Entity"></param>
        /// <returns></returns> 
        public string Insert_Single_All_Data(ZK_Entity.T_ZK_Owner_Entity _owner_Entity)
        {
            // The insert and the identity select run as one batch, so GetDataScalar receives the
            // new key. @@IDENTITY is the last identity value generated in the session.
            string _sql = @"insert into [dbo].[t_zk_owner]
                           ([ownername]
                           ,[owneraname]
                           ,[owneraddress]
                           ,[ownercontact]
                           ,[ownertel]
                           ,[ownerstate]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                     values(
                            @ownername -- nvarchar(50)
                           ,@owneraname -- nvarchar(50)
                           ,@owneraddress -- nvarchar(50)
                           ,@ownercontact -- nvarchar(50)
                           ,@ownertel -- nvarchar(50)
                           ,@ownerstate -- nvarchar(50)
                           ,@createdatetime -- datetime
                           ,@createuserid -- int
                           ,@updatetime -- datetime
                           ,@updateuserid -- int
                           ,@flag -- char(1)
                           );select @@IDENTITY as 'ownerid'";
            // Hashtable keys are the SQL parameter names without the @ prefix; a key added twice
            // would make Add throw.
            Hashtable _table = new Hashtable();
            _table.Add("ownername",_owner_Entity.OwnerName);
            _table.Add("owneraname",_owner_Entity.OwnerAName);
            // Null or empty address, contact and telephone are stored as NULL rather than as an
            // empty string. The remaining fields are passed exactly as the entity holds them.
            if (string.IsNullOrEmpty(_owner_Entity.OwnerAddress))
            {
                _table.Add("owneraddress", System.DBNull.Value);
            }else
                _table.Add("owneraddress", _owner_Entity.OwnerAddress);

            if (string.IsNullOrEmpty(_owner_Entity.OwnerContact))
            {
                _table.Add("ownercontact", System.DBNull.Value);
            }else
                _table.Add("ownercontact", _owner_Entity.OwnerContact);

            if (string.IsNullOrEmpty(_owner_Entity.OwnerTel))
            {
                _table.Add("ownertel", System.DBNull.Value);
            }else
                _table.Add("ownertel", _owner_Entity.OwnerTel);
            _table.Add("ownerstate",_owner_Entity.OwnerState);
            _table.Add("createdatetime",_owner_Entity.CreateDatetime);
            _table.Add("createuserid", _owner_Entity.CreateUserId);
            _table.Add("updatetime",_owner_Entity.UpdateTime);
            _table.Add("updateuserid", _owner_Entity.UpdateUserId);
            _table.Add("flag",_owner_Entity.Flag);
            Object _result =  DataBaseHelper.GetDataScalar(_sql, true, _table);
            // Returns the new owner id as text, for example "42".
            return _result.ToString();
        }

        /// <summary>
        /// 获取新增业主信息
        /// </summary>
        /// <param name="_ownerId"></param>
        /// <returns></returns>
        public DataTable Get_Owner_Data_By_OwnerId(string _ownerId) 
        {
            string _sql = @"select 
                               [ownerid]
                              ,[ownername]
                              ,[owneraname]
                              ,[owneraddress]
                              ,[ownercontact]
                              ,[ownertel]
                              ,[ownerstate]
                              ,[createdatetime]
                              ,[createuserid]
                              ,[updatetime]
                              ,[updateuserid]
                              ,[flag]
                          from [dbo].[t_zk_owner]
                            where ownerId = " + ToSqlString(_ownerId);
            return DataBaseHelper.GetDataTable(_sql,true);
        }

        /// <summary>
        /// 根据ownerid 修改6个字段：ownername   owneraname   owneraddress   ownercontact    ownertel   ownerstate，及最后修改信息
        /// </summary>
        /// <param name="OWNER_Entity"></param>
        /// <returns></returns>
        public bool Update_Single_All_Data(ZK_Entity.T_ZK_Owner_Entity OWNER_Entity)
        {
            // Only the six descriptive fields and the last-modified pair change; createdatetime,
            // createuserid and flag keep their stored values.
            string _sql = @"update [dbo].[t_zk_owner]
                           set [ownername] = @ownername   -- nvarchar(50)
                              ,[owneraname] = @owneraname  -- nvarchar(50)
                              ,[owneraddress] = @owneraddress    -- nvarchar(50)
                              ,[ownercontact] = @ownercontact  -- nvarchar(50)
                              ,[ownertel] = @ownertel  -- nvarchar(50)
                              ,[ownerstate] = @ownerstate  -- nvarchar(50)
                              ,[updatetime] = @updatetime -- datetime
                              ,[updateuserid] = @updateuserid -- int
                         where  ownerid = @ownerid";
            Hashtable _table = new Hashtable();
            _table.Add("ownerid",OWNER_Entity.OwnerId);
            _table.Add("ownername",OWNER_Entity.OwnerName);
            _table.Add("owneraname",OWNER_Entity.OwnerAName);
            // Unlike the insert, empty address, contact and telephone values are written as given
            // here, not converted to NULL.
            _table.Add("owneraddress",OWNER_Entity.OwnerAddress);
            _table.Add("ownercontact",OWNER_Entity.OwnerContact);
            _table.Add("ownertel",OWNER_Entity.OwnerTel);
            _table.Add("ownerstate",OWNER_Entity.OwnerState);
            _table.Add("updatetime",OWNER_Entity.UpdateTime);
            _table.Add("updateuserid",OWNER_Entity.UpdateUserId);
            return DataBaseHelper.ExecuteNonQuery(_sql,_table);
        }

        /// <summary>
        /// 根据道路ID得到其所属业主的ID （道路属于某个项目 ，项目属于某个业主 ）
        /// </summary>
        /// <param name="roadId"></param>
        /// <returns></returns>
        public string Get_OwnerId_By_RoadId(string roadId)
        {
            // The owner comes from the project's ownerid column, not from the road's own
            // roadownerid column.
            string _sql = @"select  -- a.roadid,
                                   -- a.roadname,
                                   -- b.projectid,
                                   b.ownerid 
                            from t_zk_road a
                            inner join t_zk_project b
                            on a.roadprojectid = b.projectid
                            where a.roadid = " + ToSqlString(roadId);
            // Null means no road row joined to a project; DBNull means the project's ownerid is
            // NULL. Both cases return "-1". Otherwise the id is returned as text, from a fresh
            // execution of the same query.
            if (DataBaseHelper.GetDataScalar(_sql) == null || DataBaseHelper.GetDataScalar(_sql) == System.DBNull.Value)
            {
                return "-1";
            }else
                return DataBaseHelper.GetDataScalar(_sql).ToString();
        }
        
    }
}
