/*
 * Reads and writes user rows. Reads build SQL text, splice ids through SqlValue.Number and the
 * role level through SqlValue.Text, and return DataTables from DataBaseHelper.GetDataTable. The
 * joined reads add owner, authority and sub-role names plus the names of the creating and updating
 * users. Inserts and updates pass a Hashtable of named values to DataBaseHelper.ExecuteNonQuery,
 * storing a non-positive sub-role id or an empty role level as DBNull. The existence check passes
 * the user name as a parameter instead of splicing it.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using ZK_Entity;

namespace ZK_DAL
{
    public class T_ZK_USER_DAL
    {
        public DataTable Get_User_Join_Table()           // 获得内部联表的user的信息
        {
            // Five left outer joins keep every user even when an owner, authority, sub-role,
            // creator or updater is missing, leaving the joined name null. t_zk_user appears three
            // times: as a, and as e and f for the two name lookups. Rows come back ordered by
            // userid.
            string sql = @"select 
                            a.userid,			--用户id
                            a.username,			--用户账号
                            a.username2,		--用户姓名
                            a.userpwd,			--用户密码
                            a.userownerid,		--所属单位id
                            b.ownername,		--所属单位
                            a.userauthorityid,	--角色id
                            c.authorityname,	--角色权限
                            a.subroleid,		--子角色id
                            d.subrolename,		--子角色权限
                            a.rolelevel,		--角色管理级别
                            a.userstate,		--用户状态
                            a.createdatetime,	--创建时间
                            a.createuserid,		--创建人
                            e.username2 as createuser_name,		--创建人姓名
                            a.updatetime,		--最后修改时间
                            a.updateuserid,		--最后修改人
                            f.username2 as updateuser_name,		--最后修改人姓名
                            a.flag				--删除标志
                            from t_zk_user a
                            left outer join t_zk_owner b on a.userownerid = b.ownerid
                            left outer join t_zk_authority c on a.userauthorityid = c.id
                            left outer join t_zk_subrole d on a.subroleid = d.subroleid
                            left outer join t_zk_user e on a.createuserid = e.userid
                            left outer join t_zk_user f on a.updateuserid = f.userid
                            order by a.userid
                          ";

            return DataBaseHelper.GetDataTable(sql, true);
        }

        public DataTable Get_User_Table_By_UserAuthorityId(string _userAuthorityId)     // 根据角色id获取用户信息
        {
            // A non-integer id becomes bare NULL through SqlValue.Number, so "x" gives
            // [userauthorityid] = NULL.
            string sql = @"select 
                           [userid]
                          ,[username]
                          ,[username2]
                          ,[userpwd]
                          ,[userstate]
                          ,[userauthorityid]
                          ,[subroleid]
                          ,[rolelevel]
                          ,[userownerid]
                          ,[userlastlogin]
                          ,[createdatetime]
                          ,[createuserid]
                          ,[updatetime]
                          ,[updateuserid]
                          ,[flag]
                      from  [dbo].[t_zk_user]
                      where [userauthorityid] = " + SqlValue.Number(_userAuthorityId);

            return DataBaseHelper.GetDataTable(sql, true);
        }

        public DataTable Get_User_Table_By_UserAuthorityId_AND_RoleLevel(string _userAuthorityId, string _roleLevel)     // 根据角色id获取用户信息
        {
            // The id goes in unquoted and the level goes in quoted with doubled single quotes, so
            // ("3", "a'b") yields [userauthorityid] = 3 and ROLELEVEL= 'a''b'. A null level
            // becomes '' through concatenation.
            string sql = @"select 
                           [userid]
                          ,[username]
                          ,[username2]
                          ,[userpwd]
                          ,[userstate]
                          ,[userauthorityid]
                          ,[subroleid]
                          ,[rolelevel]
                          ,[userownerid]
                          ,[userlastlogin]
                          ,[createdatetime]
                          ,[createuserid]
                          ,[updatetime]
                          ,[updateuserid]
                          ,[flag]
                       from [dbo].[t_zk_user]
                      where [userauthorityid] = " + SqlValue.Number(_userAuthorityId) +
                          "  and  ROLELEVEL= '" + SqlValue.Text(_roleLevel) + "'";

            return DataBaseHelper.GetDataTable(sql, true);
        }

        public DataTable Get_User_Join_Table_By_UserId(string _userId)     // 根据用户Id获取User表联表数据信息
        {
            // Same joins as Get_User_Join_Table, but filtered to one userid and returned without
            // ordering.
            string sql = @"select 
                            a.userid,			--用户id
                            a.username,			--用户账号
                            a.username2,		--用户姓名
                            a.userpwd,			--用户密码
                            a.userownerid,		--所属单位id
                            b.ownername,		--所属单位
                            a.userauthorityid,	--角色id
                            c.authorityname,	--角色权限
                            a.subroleid,		--子角色id
                            d.subrolename,		--子角色权限
                            a.rolelevel,		--角色管理级别
                            a.userstate,		--用户状态
                            a.createdatetime,	--创建时间
                            a.createuserid,		--创建人
                            e.username2 as createuser_name,		--创建人姓名
                            a.updatetime,		--最后修改时间
                            a.updateuserid,		--最后修改人
                            f.username2 as updateuser_name,		--最后修改人姓名
                            a.flag				--删除标志
                            from t_zk_user a
                            left outer join t_zk_owner b on a.userownerid = b.ownerid
                            left outer join t_zk_authority c on a.userauthorityid = c.id
                            left outer join t_zk_subrole d on a.subroleid = d.subroleid
                            left outer join t_zk_user e on a.createuserid = e.userid
                            left outer join t_zk_user f on a.updateuserid = f.userid 
                            where a.userId = " + SqlValue.Number(_userId);


            // SqlValue.Number applies here too, so "12abc" is spliced as NULL rather than as text.
            return DataBaseHelper.GetDataTable(sql, true);
        }

        public DataTable Get_User_Data_By_UserId(string _userId)     // 根据userId获取该User表数据信息
        {
            // Plain columns only, including userlastlogin, which both joined reads leave out.
            string sql = @"select 
                               [userid]
                              ,[username]
                              ,[username2]
                              ,[userpwd]
                              ,[userstate]
                              ,[userauthorityid]
                              ,[subroleid]
                              ,[rolelevel]
                              ,[userownerid]
                              ,[userlastlogin]
                              ,[createdatetime]
                              ,[createuserid]
                              ,[updatetime]
                              ,[updateuserid]
                              ,[flag]
                          from [dbo].[t_zk_user]
                            where userId = " + SqlValue.Number(_userId);

            return DataBaseHelper.GetDataTable(sql, true);
        }

        public DataTable Get_User_username2_By_SubRoleId(string _subRoleId)     // 根据子角色Id获得user表的 userId username（账户） username2（姓名）
        {
            // Returns only the three identity columns for users assigned to this sub-role. A user
            // whose subroleid is NULL never matches a numeric id.
            string sql = @"select
                            userid,			--用户id
                            username,		--用户账户
                            username2		--用户姓名
                            from t_zk_user
                            where subroleid = " + SqlValue.Number(_subRoleId);

            return DataBaseHelper.GetDataTable(sql, true);
        }

        public bool Insert_Single_All_Data(T_ZK_USER_Entity USER_Entity)
        {
            // Every column except userid is written, userlastlogin included; userid is left to the
            // table definition.
            string sql = @"insert into [dbo].[t_zk_user]
                           ([username]
                           ,[username2]
                           ,[userpwd]
                           ,[userstate]
                           ,[userauthorityid]
                           ,[subroleid]
                           ,[rolelevel]
                           ,[userownerid]
                           ,[userlastlogin]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                     values( 
                             @username   -- nvarchar(50)
                           , @username2  -- nvarchar(50)
                           , @userpwd    -- nvarchar(50)
                           , @userstate  -- nvarchar(50)
                           , @userauthorityid  -- int
                           , @subroleid  -- int
                           , @rolelevel  -- nvarchar(10)
                           , @userownerid -- int
                           , @userlastlogin -- datetime
                           , @createdatetime -- datetime
                           , @createuserid -- int
                           , @updatetime  -- datetime
                           , @updateuserid -- int
                           , @flag -- char(1)
                           )";
            // The Hashtable supplies values only by name, so the column list and the VALUES list
            // must stay in the same order with each other.
            Hashtable hashtable = new Hashtable();
            hashtable.Add("username", USER_Entity.USERNAME);
            hashtable.Add("username2", USER_Entity.USERNAME2);
            hashtable.Add("userpwd", USER_Entity.USERPWD);
            hashtable.Add("userstate", USER_Entity.USERSTATE);
            hashtable.Add("userauthorityid", USER_Entity.USERAUTHORITYID);
            // Zero or a negative id means no sub-role and is stored as NULL; for example,
            // SUBROLEID 0 becomes DBNull.Value, while 5 is stored as 5.
            if (USER_Entity.SUBROLEID <= 0)
            {
                hashtable.Add("subroleid", System.DBNull.Value);
            }
            else
                hashtable.Add("subroleid", USER_Entity.SUBROLEID);
            // Null and "" both store NULL, so an empty level never reaches the table as an empty
            // string.
            if (string.IsNullOrEmpty(USER_Entity.ROLELEVEL))
            {
                hashtable.Add("rolelevel", System.DBNull.Value);
            }
            else
                hashtable.Add("rolelevel", USER_Entity.ROLELEVEL);
            hashtable.Add("userownerid", USER_Entity.USEROWNERID);
            // USERLASTLOGIN is written as given, with none of the DBNull mapping applied to the
            // two fields above.
            hashtable.Add("userlastlogin", USER_Entity.USERLASTLOGIN);
            hashtable.Add("createdatetime", USER_Entity.CREATEDATETIME);
            hashtable.Add("createuserid", USER_Entity.CREATEUSERID);
            hashtable.Add("updatetime", USER_Entity.UPDATETIME);
            hashtable.Add("updateuserid", USER_Entity.UPDATEUSERID);
            hashtable.Add("flag", USER_Entity.FLAG);

            return DataBaseHelper.ExecuteNonQuery(sql, hashtable);
        }

        public bool Update_Single_All_Data(T_ZK_USER_Entity USER_Entity)
        {
            // userlastlogin, createdatetime, createuserid and flag are commented out, so an update
            // never changes them. userpwd is in the SET list, so the entity must carry the
            // password the row should keep.
            string sql = @"update [dbo].[t_zk_user]
                           set [username] = @username  -- nvarchar(50)
                              ,[username2] = @username2 -- nvarchar(50)
                              ,[userpwd] = @userpwd -- nvarchar(50)
                              ,[userstate] = @userstate -- nvarchar(50)
                              ,[userauthorityid] = @userauthorityid -- int
                              ,[subroleid] = @subroleid  -- int
                              ,[rolelevel] = @rolelevel -- nvarchar(10)
                              ,[userownerid] = @userownerid -- int
                              -- ,[userlastlogin] = @userlastlogin -- datetime
                              -- ,[createdatetime] = @createdatetime -- datetime
                              -- ,[createuserid] = @createuserid -- int
                              ,[updatetime] = @updatetime -- datetime
                              ,[updateuserid] = @updateuserid -- int
                              --,[flag] = @flag --char(1)
                         where  userid = @userid";
            // The keys match only the placeholders left active in the SQL, so USERLASTLOGIN, FLAG
            // and the creation fields are never read here.
            Hashtable hashtable = new Hashtable();
            hashtable.Add("userid", USER_Entity.USERID);
            hashtable.Add("username", USER_Entity.USERNAME);
            hashtable.Add("username2", USER_Entity.USERNAME2);
            hashtable.Add("userpwd", USER_Entity.USERPWD);
            hashtable.Add("userstate", USER_Entity.USERSTATE);
            hashtable.Add("userauthorityid", USER_Entity.USERAUTHORITYID);
            // Same mapping as the insert, so an update clears a user's sub-role or role level when
            // given 0 or an empty string.
            if (USER_Entity.SUBROLEID <= 0)
            {
                hashtable.Add("subroleid", System.DBNull.Value);
            }
            else
                hashtable.Add("subroleid", USER_Entity.SUBROLEID);
            if (string.IsNullOrEmpty(USER_Entity.ROLELEVEL))
            {
                hashtable.Add("rolelevel", System.DBNull.Value);
            }
            else
                hashtable.Add("rolelevel", USER_Entity.ROLELEVEL);
            hashtable.Add("userownerid", USER_Entity.USEROWNERID);
            hashtable.Add("updatetime", USER_Entity.UPDATETIME);
            hashtable.Add("updateuserid", USER_Entity.UPDATEUSERID);

            return DataBaseHelper.ExecuteNonQuery(sql, hashtable);
        }

        #region 以下方法不是内部方法

        /// <summary>
        /// The user name is passed as a parameter rather than spliced into the text;
        /// DataBaseHelper.Has decides how the count becomes true or false.
        /// </summary>
        public bool Has_UserName(string _userName)        // bool 是否存在
        {
            string sql = @"select count(userID) from dbo.T_ZK_USER where username = @username";

            Hashtable hashtable = new Hashtable();
            hashtable.Add("username", _userName);

            return DataBaseHelper.Has(sql, true, hashtable);
        }
        #endregion
    }
}
