/*
 * Reads and writes role records in t_zk_authority through DataBaseHelper. The list and single-role
 * reads join t_zk_user twice, once for the creator and once for the last updater, to add their
 * username2 values. Lookups by id put the value into the SQL text between quotes after
 * ToSqlLiteral. The name check, the insert and the update pass values through a Hashtable of named
 * parameters instead. The update leaves the creation fields and the flag unchanged.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using ZK_Entity;
namespace ZK_DAL
{
    public class T_ZK_Authority_DAL
    {
        /// <summary>
        /// 取得全部权限数据
        /// </summary>
        /// <returns></returns>
        public DataTable Get_Authority_Table()
        {
            // The comma-list join is an inner join. A role whose createuserid or updateuserid has
            // no row in t_zk_user is left out of this result, whereas
            // Get_Authority_Join_Table_By_AuthorityId uses outer joins.
            string _sql = @"
                        select 
                        id,						--角色id
                        authorityname,			--角色名称
                        authoritydescription,	--角色描述
                        authoritystate,			--角色状态
                        authoritycontent,		--角色权限
                        a.createdatetime,		--创建时间
                        a.createuserid,			--创建人id
                        b.username2 as createuser_name,            --创建人姓名
                        a.updatetime,			--最后修改时间
                        a.updateuserid,			--最后修改人id
                        c.username2 as updateuser_name,            --最后修改人姓名
                        a.flag					--删除标志
                        from t_zk_authority as a,
                             t_zk_user as b,
                             t_zk_user as c
                        where a.createuserid = b.userid  
                         and a.updateuserid = c.userid";
            return DataBaseHelper.GetDataTable(_sql, true);
        }

        /// <summary>
        /// 获得用户角色内容(角色代码)
        /// </summary>        
        /// <param name="_userAuthorityId">用户角色id</param>
        /// <returns></returns>
        public string Get_Single_AuthorityContent(string _userAuthorityId)
        {
            // The id sits between quotes in the SQL text, so ToSqlLiteral doubles any single quote
            // to keep the value inside that literal.
            string _sql = @"select
                            AUTHORITYCONTENT	--角色权限码
                            from T_ZK_AUTHORITY
                            where ID='" + ToSqlLiteral(_userAuthorityId) + "'";
            // The scalar result is cast directly to string, so the value returned must be a string
            // or a null reference for the cast to succeed.
            return (string)DataBaseHelper.GetDataScalar(_sql);
        }

        /// <summary>
        /// 获得id和authorityname的所有数据
        /// </summary>
        /// <returns></returns>
        public DataTable Get_Id_AuthorityName_AllData()
        {
            // Only id and name are selected, for every row regardless of flag or state.
            string _sql = @"select [id],[authorityname] from [dbo].[t_zk_authority]";
            return DataBaseHelper.GetDataTable(_sql, true);
        }


        /// <summary>
        /// 通过当前角色权限组Id 查询角色表信息加上角色创建人,修改人中文名称
        /// </summary>
        /// <param name="_authorityId">当前角色权限ID</param>
        /// <returns></returns>
        public DataTable Get_Authority_Join_Table_By_AuthorityId(string _authorityId)
        {
            // Left outer joins keep the role even when its creator or updater has no row in
            // t_zk_user; the matching name column is then null.
            string _sql = @"select
                            a.id,					--角色id
                            a.authorityname,		--角色名称
                            a.authoritydescription,	--角色描述
                            a.authoritystate,		--角色状态
                            a.authoritycontent,		--角色权限
                            a.createdatetime,		--创建时间
                            a.createuserid,			--创建人
                            b.username2 as create_name,	  	    --创建人姓名
                            a.updatetime,			--最后修改时间
                            a.updateuserid,			--最后修改人
                            c.username2 as updateuser_name,		--最后修改人姓名
                            a.flag					--删除标志
                            from t_zk_authority a
                            left outer join t_zk_user b on a.createuserid=b.userid
                            left outer join t_zk_user c on a.updateuserid=c.userid
                            where a.id='" + ToSqlLiteral(_authorityId) + "'";
            // An unknown id gives a table with no rows.
            return DataBaseHelper.GetDataTable(_sql, true);

        }


        /// <summary>
        /// 判断权限名是否存在
        /// </summary>
        /// <param name="_authorityName">需要判断的权限名</param>
        /// <returns></returns>
        public bool Has_AuthorityName(string _authorityName)
        {
            // 1 SQL语句
            string _sql = @"select count(ID) from dbo.T_ZK_AUTHORITY where authorityname = @authorityname";
            // 2 Hashtable 参数
            Hashtable _ht = new Hashtable();
            // The name goes in as a parameter rather than into the SQL text, so no quote escaping
            // is applied. The count(ID) query feeds DataBaseHelper.Has, which produces the bool.
            _ht.Add("authorityname", _authorityName);
            // 3 判断是否含有
            return DataBaseHelper.Has(_sql, true, _ht);
        }

        /// <summary>
        /// 插入记录
        /// </summary>
        /// <param name="_Authority_Entity"></param>
        /// <returns></returns>
        public bool Insert_Single_All_Data(T_ZK_Authority_Entity _Authority_Entity)
        {
            string _sql = @"insert into [dbo].[t_zk_authority]
                           ([authorityname]
                           ,[authoritydescription]
                           ,[authoritycontent]
                           ,[authoritystate]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                     values(
                             @authorityname  -- nvarchar(50)
                            ,@authoritydescription -- nvarchar(500)
                            ,@authoritycontent -- nvarchar(600)
                            ,@authoritystate -- nvarchar(50)
                            ,@createdatetime -- datetime
                            ,@createuserid -- int
                            ,@updatetime -- datetime
                            ,@updateuserid -- int
                            ,@flag -- char(1)
                           )";
            // Keys are the parameter names without the @ prefix; all nine placeholders of the
            // insert are supplied.
            Hashtable _ht = new Hashtable();
            _ht.Add("authorityname", _Authority_Entity.AUTHORITYNAME);
            _ht.Add("authoritycontent", _Authority_Entity.AUTHORITYCONTENT);
            _ht.Add("authoritystate", _Authority_Entity.AUTHORITYSTATE);
            _ht.Add("createdatetime", _Authority_Entity.CREATEDATETIME);
            _ht.Add("createuserid", _Authority_Entity.CREATEUSERID);
            _ht.Add("updatetime", _Authority_Entity.UPDATETIME);
            _ht.Add("updateuserid", _Authority_Entity.UPDATEUSERID);
            _ht.Add("flag", _Authority_Entity.FLAG);
            // An empty or null description is stored as database NULL instead of an empty string.
            if (string.IsNullOrEmpty(_Authority_Entity.AUTHORITYDESCRIPTION))
            {
                _ht.Add("authoritydescription", System.DBNull.Value);
            }
            else
            {
                _ht.Add("authoritydescription", _Authority_Entity.AUTHORITYDESCRIPTION);
            }

            // The bool from ExecuteNonQuery is returned as is; the new role's id is not read back.
            return DataBaseHelper.ExecuteNonQuery(_sql, _ht);
        }



        /// <summary>
        /// 修改一条记录
        /// </summary>
        /// <param name="_Authority_Entity"></param>
        /// <returns></returns>
        public bool Update_Single_All_Data(T_ZK_Authority_Entity _Authority_Entity)
        {
            // createdatetime, createuserid and flag are commented out of the SET list. An update
            // therefore never changes who created the role, when it was created, or its delete
            // flag.
            string _sql = @"update [dbo].[t_zk_authority] 
                           set [authorityname] = @authorityname  -- nvarchar(50)
                              ,[authoritydescription] = @authoritydescription  -- nvarchar(500)
                              ,[authoritycontent] = @authoritycontent  -- nvarchar(600)
                              ,[authoritystate] = @authoritystate  -- nvarchar(50)
                              --,[createdatetime] = @createdatetime  -- datetime
                              --,[createuserid] = @createuserid  -- int
                              ,[updatetime] = @updatetime  -- datetime
                              ,[updateuserid] = @updateuserid  -- int
                              --,[flag] = @flag  -- char(1)
                         where id = @id";
            Hashtable _ht = new Hashtable();
            // id alone selects the row to change.
            _ht.Add("id", _Authority_Entity.ID);
            _ht.Add("authorityname", _Authority_Entity.AUTHORITYNAME);
            // The description is passed as given, without the empty-to-DBNull step that the insert
            // uses.
            _ht.Add("authoritydescription", _Authority_Entity.AUTHORITYDESCRIPTION);
            _ht.Add("authoritycontent", _Authority_Entity.AUTHORITYCONTENT);
            _ht.Add("authoritystate", _Authority_Entity.AUTHORITYSTATE);
            _ht.Add("updatetime", _Authority_Entity.UPDATETIME);
            _ht.Add("updateuserid", _Authority_Entity.UPDATEUSERID);

            return DataBaseHelper.ExecuteNonQuery(_sql, _ht);
        }

        // 转义SQL字符串字面量中的单引号
        private static string ToSqlLiteral(string _value)
        {
            // Doubling quotes turns O'Neil into O''Neil, which SQL Server reads back as a single
            // quote. A null value becomes an empty string instead of throwing.
            return _value == null ? "" : _value.Replace("'", "''");
        }

    }
}
