/*
 * Reads and writes sub-roles and their item rows in t_zk_subrole_c. Single-row reads splice the id
 * through SqlValue.Number, and single-row writes hand a Hashtable of named values to
 * DataBaseHelper.ExecuteNonQuery. The two transaction methods first write the sub-role row through
 * that helper, outside any transaction. They then open their own SqlConnection and run one insert
 * or update per item inside a SqlTransaction, committing only when the affected-row total equals
 * the item count. Both report the outcome as a message string rather than throwing, except when
 * the connection string is missing.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using ZK_Entity;

namespace ZK_DAL
{
    public class T_ZK_SUBROLE_DAL
    {
        public DataTable Get_SubRole_Id_Name_Data()    // 获得子角色id和name
        {
            // Returns id and name for every sub-role, with no filter on the flag column.
            string sql = @"select [subroleid],[subrolename]         
                           from [dbo].[t_zk_subrole]";

            return DataBaseHelper.GetDataTable(sql, true);
        }

        public DataTable Get_SubRole_Table_By_SubRoleId(string _subroleId) // 根据子角色id获取用户表信息
        {
            // SqlValue.Number turns a non-integer id into the bare word NULL, so "abc" produces
            // subroleid=NULL instead of a quoted string.
            string sql = @"select
                               [subroleid]
                              ,[subrolename]
                              ,[subrolememo]
                              ,[subrolestate]
                              ,[createdatetime]
                              ,[createuserid]
                              ,[updatetime]
                              ,[updateuserid]
                              ,[flag]
                          from [dbo].[t_zk_subrole]
                          where subroleid=" + SqlValue.Number(_subroleId);

            return DataBaseHelper.GetDataTable(sql, true);
        }

        public DataTable Get_SubRole_Join_Table_By_SubRoleId(string _subroleId) // 根据子角色id获取用户表联表信息
        {
            // Left outer joins keep the sub-role row even when the creating or updating user is
            // absent, in which case create_name or updateuser_name is null. The user table is
            // joined twice, once for each of the two roles.
            string sql = @"
                            select
                            a.subroleid,			--子角色id
                            a.subrolename,			--子角色名
                            a.subrolememo,			--子角色说明
                            a.subrolestate,			--子角色状态
                            a.createdatetime,		--创建时间
                            a.createuserid,			--创建人
                            b.username2 as create_name,	  		    --创建人姓名
                            a.updatetime,			--最后修改时间
                            a.updateuserid,			--最后修改人
                            c.username2 as updateuser_name,			--最后修改人姓名
                            a.flag					--删除标志
                            from t_zk_subrole a
                            left outer join t_zk_user b on a.createuserid=b.userid
                            left outer join t_zk_user c on a.updateuserid=c.userid
                            where a.subroleid=" + SqlValue.Number(_subroleId);

            return DataBaseHelper.GetDataTable(sql, true);
        }

        public bool Insert_Single_All_Data(T_ZK_SubRole_Entity SubRole_Entity)
        {
            // subroleid is not in the column list, so its value comes from the table definition;
            // Insert_SubRole_and_SubRole_C_Data_Transaction later recovers it by name through
            // Get_SubRoleId.
            string sql = @"insert into [dbo].[t_zk_subrole]
                           ([subrolename]
                           ,[subrolememo]
                           ,[subrolestate]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                     values(
                            @subrolename -- nvarchar(50)
                           ,@subrolememo -- nvarchar(500)
                           ,@subrolestate -- nvarchar(50)
                           ,@createdatetime -- datetime
                           ,@createuserid -- int
                           ,@updatetime -- datetime
                           ,@updateuserid -- int
                           ,@flag -- char(1)
                           )";
            // The keys omit the @ prefix used in the SQL text; pairing them with the placeholders
            // is left to DataBaseHelper.ExecuteNonQuery.
            Hashtable hashtable = new Hashtable();
            hashtable.Add("subrolename", SubRole_Entity.SUBROLENAME);
            hashtable.Add("subrolememo", SubRole_Entity.SUBROLEMEMO);
            hashtable.Add("subrolestate", SubRole_Entity.SUBROLESTATE);
            hashtable.Add("createdatetime", SubRole_Entity.CREATEDATETIME);
            hashtable.Add("createuserid", SubRole_Entity.CREATEUSERID);
            hashtable.Add("updatetime", SubRole_Entity.UPDATETIME);
            hashtable.Add("updateuserid", SubRole_Entity.UPDATEUSERID);
            hashtable.Add("flag", SubRole_Entity.FLAG);

            return DataBaseHelper.ExecuteNonQuery(sql, hashtable);
        }

        public bool Update_Single_All_Data(T_ZK_SubRole_Entity SubRole_Entity)
        {
            // createdatetime and createuserid are commented out of the SET list, so an update
            // never changes who created the row or when. The row is matched by SUBROLEID.
            string sql = @"update [dbo].[t_zk_subrole]
                           set [subrolename] = @subrolename -- nvarchar(50)
                              ,[subrolememo] = @subrolememo -- nvarchar(500)
                              ,[subrolestate] = @subrolestate -- nvarchar(50)
                              -- ,[createdatetime] = @createdatetime -- datetime
                              -- ,[createuserid] = @createuserid -- int
                              ,[updatetime] = @updatetime -- datetime
                              ,[updateuserid] = @updateuserid -- int
                              ,[flag] = @flag  -- char(1)
                         where subroleid = @subroleid";
            Hashtable hashtable = new Hashtable();
            hashtable.Add("subroleid", SubRole_Entity.SUBROLEID);
            hashtable.Add("subrolename", SubRole_Entity.SUBROLENAME);
            hashtable.Add("subrolememo", SubRole_Entity.SUBROLEMEMO);
            hashtable.Add("subrolestate", SubRole_Entity.SUBROLESTATE);
            hashtable.Add("updatetime", SubRole_Entity.UPDATETIME);
            hashtable.Add("updateuserid", SubRole_Entity.UPDATEUSERID);
            hashtable.Add("flag", SubRole_Entity.FLAG);

            return DataBaseHelper.ExecuteNonQuery(sql, hashtable);
        }

        /// <summary>
        /// 添加_插入 更新_删除 子角色表/子角色C表 数据
        /// </summary>
        /// <param name="_SubRole_Entity"></param>
        /// <param name="_SubRole_C_Entity"></param>
        /// <returns></returns>
        public string Insert_SubRole_and_SubRole_C_Data_Transaction(T_ZK_SubRole_Entity _SubRole_Entity, T_ZK_SubRole_C_Entity[] _SubRole_C_Entity)
        {
            // 检查子角色名是否已经存在
            bool subrolename_exists = this.Has_SubRoleName(_SubRole_Entity.SUBROLENAME);
            // The name check runs before anything is written, so a duplicate name returns here and
            // the existing row is never reached by the cleanup in finally.
            if (subrolename_exists)
            {
                return "该子角色名已经存在！";
            }

            // A missing connection string is the one failure raised as an exception rather than
            // returned as a message.
            if (DataBaseHelper.connectionstring_New == null || DataBaseHelper.connectionstring_New.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            SqlConnection con = new SqlConnection(DataBaseHelper.connectionstring_New);

            // 执行插入数据（子角色表中）
            bool is_subrole = Insert_Single_All_Data(_SubRole_Entity);
            // The helper has already written the sub-role row at this point, before the item
            // transaction exists. If this insert fails, the method returns before the try block,
            // so no cleanup runs.
            if (!is_subrole)
            {
                return "添加子角色失败！";
            }

            // 保存事务中执行的Sql语句
            SqlCommand[] cmds = new SqlCommand[_SubRole_C_Entity.Length];
            // 循环赋值
            for (int i = 0; i < cmds.Length; i++)
            {
                // sql语句
                string insert_subrole_c_sql = @"insert into [dbo].[t_zk_subrole_c]
                                   ([subroleid]
                                   ,[ritem]
                                   ,[ritemtype]
                                   ,[ritemlevel]
                                   ,[createdatetime]
                                   ,[createuserid]
                                   ,[updatetime]
                                   ,[updateuserid]
                                   ,[flag])
                             values(
                                    @subroleid 
                                   ,@ritem 
                                   ,@ritemtype 
                                   ,@ritemlevel 
                                   ,@createdatetime 
                                   ,@createuserid 
                                   ,@updatetime 
                                   ,@updateuserid 
                                   ,@flag 
                                   )";
                // Each command is bound to con here but executes only after con is opened inside
                // the try block.
                cmds[i] = new SqlCommand(insert_subrole_c_sql, con);

                // The id is looked up by name with a separate query for each item; it finds the
                // new row because duplicate names were rejected above.
                cmds[i].Parameters.AddWithValue("@subroleid", Get_SubRoleId(_SubRole_Entity.SUBROLENAME));
                cmds[i].Parameters.AddWithValue("@ritem", _SubRole_C_Entity[i].RITEM);
                cmds[i].Parameters.AddWithValue("@ritemtype", _SubRole_C_Entity[i].RITEMTYPE);
                cmds[i].Parameters.AddWithValue("@ritemlevel", _SubRole_C_Entity[i].RITEMLEVEL);
                cmds[i].Parameters.AddWithValue("@createdatetime", DateTime.Now);
                cmds[i].Parameters.AddWithValue("@createuserid", _SubRole_Entity.CREATEUSERID);
                cmds[i].Parameters.AddWithValue("@updatetime", DateTime.Now);
                cmds[i].Parameters.AddWithValue("@updateuserid", _SubRole_Entity.UPDATEUSERID);
                // Every item is written with flag 0 and the current time for both timestamps,
                // whatever the item entities hold for those fields.
                cmds[i].Parameters.AddWithValue("@flag", 0);

            }

            // Stays null until BeginTransaction succeeds, which is why the catch blocks test it
            // before rolling back.
            SqlTransaction transaction = null;
            // Cleared once the items are committed; until then the sub-role row written above is
            // deleted again in finally, so a failed save leaves no sub-role without its items.
            bool remove_subrole = true;
            try
            {
                // Sums the rows reported by each ExecuteNonQuery. Three items that each insert one
                // row give 3 == 3 and commit. An empty item array gives 0 == 0, so the sub-role is
                // kept with no items and success is reported.
                int rowCount = 0;
                con.Open();
                transaction = con.BeginTransaction();
                // 循环执行
                for (int i = 0; i < cmds.Length; i++)
                {
                    // cmd与Transaction绑定
                    cmds[i].Transaction = transaction;
                    // 执行并计算成功执行的行数
                    rowCount += cmds[i].ExecuteNonQuery();
                }
                // 如果成功执行的行数与语句数相同，那么提交事务
                if (rowCount == cmds.Length)
                {
                    transaction.Commit();
                    // Cleared only after Commit returns, so an exception thrown by Commit itself
                    // still leads to the delete in finally.
                    remove_subrole = false;
                    return "添加成功！";
                }
                else
                {
                    // Reached when the totals differ; the rollback undoes the items, and the
                    // finally block then deletes the sub-role row.
                    transaction.Rollback();
                    return "添加失败！";
                }
            }
            catch (SqlException se)
            {
                // If Open or BeginTransaction threw, transaction is still null and there is nothing
                // to roll back; the finally block still closes the connection.
                if (transaction != null)
                    transaction.Rollback();
                // Both catch blocks return the exception text as the result, and the finally block
                // still runs its close and delete before that text reaches the caller.
                return se.Message;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                return ex.Message;
            }
            finally
            {
                // 最后执行关闭连接
                con.Close();
                if (remove_subrole)
                {
                    Hashtable hashtable = new Hashtable();
                    hashtable.Add("subrolename", _SubRole_Entity.SUBROLENAME);
                    // Deletes by name through the helper after con is closed, so the delete is not
                    // part of the rolled-back transaction. It removes the row that
                    // Insert_Single_All_Data wrote before the try block.
                    DataBaseHelper.ExecuteNonQuery("delete from [dbo].[t_zk_subrole] where subrolename = @subrolename", hashtable);
                }
            }
        }

        /// <summary>
        /// 修改子角色
        /// </summary>
        /// <param name="_SubRole_Entity"></param>
        /// <param name="_SubRole_C_Entity"></param>
        /// <returns></returns>
        public string Update_SubRole_and_SubRole_C_Data_Transaction(T_ZK_SubRole_Entity _SubRole_Entity, T_ZK_SubRole_C_Entity[] _SubRole_C_Entity)
        {
            // 检查子角色是否存在
            // Update goes the other way: the sub-role must already exist. It is found by the
            // entity's id, so a renamed sub-role keeps its items.
            bool subrole_exists = this.Get_SubRole_Table_By_SubRoleId(_SubRole_Entity.SUBROLEID.ToString()).Rows.Count > 0;
            // The id goes through its string form into SqlValue.Number, so an id with no row
            // returns an empty table and the method stops here.
            if (!subrole_exists)
            {
                return "该子角色名不存在！";
            }

            if (DataBaseHelper.connectionstring_New == null || DataBaseHelper.connectionstring_New.Length == 0)
            {
                throw new ArgumentNullException("connectionString");
            }
            SqlConnection con = new SqlConnection(DataBaseHelper.connectionstring_New);

            // 执行更新数据（子角色表中）
            bool is_subrole = Update_Single_All_Data(_SubRole_Entity);
            // The helper has already written the sub-role update before the item transaction
            // starts. Nothing later reverts it if the item writes fail or roll back.
            if (!is_subrole)
            {
                return "修改子角色失败！";
            }

            // 保存事务中执行的Sql语句
            SqlCommand[] cmds = new SqlCommand[_SubRole_C_Entity.Length];

            // Used only for the per-item existence check below, which runs before con is opened
            // and outside the transaction.
            T_ZK_SUBROLE_C_DAL subrole_c_dal = new T_ZK_SUBROLE_C_DAL();
            // Taken from the entity, unlike the insert path, and reused for every item.
            int subroleid = _SubRole_Entity.SUBROLEID;
            // 循环赋值
            for (int i = 0; i < cmds.Length; i++)
            {
                // 根据角色与R级项查找数据库 如果有那么就执行更新语句 如果没有 就执行插入语句
                int is_has = subrole_c_dal.Get_SubRole_C_Count_Where_SubRoleId_AND_Ritem(subroleid.ToString(), _SubRole_C_Entity[i].RITEM);
                // An item whose subroleid and ritem pair already exists is updated in place;
                // otherwise it is inserted. Item rows of this sub-role that are absent from the
                // array are left unchanged.
                if (is_has > 0)
                {
                    // 更新sql语句
                    string update_subrole_c_sql = @"update [dbo].[t_zk_subrole_c]
                                       set [ritemtype] = @ritemtype 
                                          ,[ritemlevel] = @ritemlevel 
                                          -- ,[createdatetime] = @createdatetime 
                                          -- ,[createuserid] = @createuserid 
                                          ,[updatetime] = @updatetime 
                                          ,[updateuserid] = @updateuserid 
                                          ,[flag] = @flag 
                                     where [subroleid] = @subroleid  
                                       and [ritem] = @ritem";
                    cmds[i] = new SqlCommand(update_subrole_c_sql, con);
                }
                else
                {
                    // 插入sql语句
                    string insert_subrole_c_sql = @"insert into [dbo].[t_zk_subrole_c]
                                   ([subroleid]
                                   ,[ritem]
                                   ,[ritemtype]
                                   ,[ritemlevel]
                                   ,[createdatetime]
                                   ,[createuserid]
                                   ,[updatetime]
                                   ,[updateuserid]
                                   ,[flag])
                             values(
                                    @subroleid 
                                   ,@ritem 
                                   ,@ritemtype 
                                   ,@ritemlevel 
                                   ,@createdatetime 
                                   ,@createuserid 
                                   ,@updatetime 
                                   ,@updateuserid 
                                   ,@flag 
                                   )";
                    // Only the insert needs creation values; the update branch keeps the stored
                    // creation time and creating user.
                    cmds[i] = new SqlCommand(insert_subrole_c_sql, con);
                    cmds[i].Parameters.AddWithValue("@createdatetime", DateTime.Now);
                    cmds[i].Parameters.AddWithValue("@createuserid", _SubRole_Entity.CREATEUSERID);
                }

                // These parameters are shared by both statements. The update uses all seven, five
                // in SET and subroleid and ritem to match the row.
                cmds[i].Parameters.AddWithValue("@subroleid", subroleid);
                cmds[i].Parameters.AddWithValue("@ritem", _SubRole_C_Entity[i].RITEM);
                cmds[i].Parameters.AddWithValue("@ritemtype", _SubRole_C_Entity[i].RITEMTYPE);
                cmds[i].Parameters.AddWithValue("@ritemlevel", _SubRole_C_Entity[i].RITEMLEVEL);
                cmds[i].Parameters.AddWithValue("@updatetime", DateTime.Now);
                cmds[i].Parameters.AddWithValue("@updateuserid", _SubRole_Entity.UPDATEUSERID);
                cmds[i].Parameters.AddWithValue("@flag", 0);

            }

            SqlTransaction transaction = null;
            try
            {
                // Each update is expected to touch exactly one row. If a pair matched two rows,
                // the total would exceed the item count and everything would roll back; for
                // example, items x and y with x matching two rows give 3, not 2.
                int rowCount = 0;
                con.Open();
                transaction = con.BeginTransaction();
                // 循环执行
                for (int i = 0; i < cmds.Length; i++)
                {
                    // cmd与Transaction绑定
                    cmds[i].Transaction = transaction;
                    // 执行并计算成功执行的行数
                    rowCount += cmds[i].ExecuteNonQuery();
                }
                // 如果成功执行的行数与语句数相同，那么提交事务
                if (rowCount == cmds.Length)
                {
                    transaction.Commit();
                    return "修改成功！";
                }
                else
                {
                    transaction.Rollback();
                    return "修改失败！";
                }
            }
            catch (SqlException se)
            {
                // The rollback undoes only the item writes already run on this transaction.
                if (transaction != null)
                    transaction.Rollback();
                return se.Message;
            }
            catch (Exception ex)
            {
                if (transaction != null)
                    transaction.Rollback();
                return ex.Message;
            }
            finally
            {
                // 最后执行关闭连接
                con.Close();
            }
        }

        #region 以下方法不是内部方法

        /// <summary>
        /// The name is passed as a parameter rather than spliced into the text; how the count
        /// becomes true or false is decided by DataBaseHelper.Has.
        /// </summary>
        public bool Has_SubRoleName(string _subRoleName)        // bool 是否存在
        {
            string sql = @"select count(subroleid) from dbo.t_zk_subrole where subrolename = @subrolename";

            Hashtable hashtable = new Hashtable();
            hashtable.Add("subrolename", _subRoleName);

            return DataBaseHelper.Has(sql, true, hashtable);
        }

        /// <summary>
        /// The parameter is typed VarChar explicitly. The scalar is unboxed straight to int, so any
        /// result other than a boxed int, null included, throws.
        /// </summary>
        public int Get_SubRoleId(string _subRoleName)           // 获得该SubRoleId
        {
            string sql = @"select subroleid from dbo.t_zk_subrole where subrolename = @subrolename";

            SqlParameter subrolename;
            subrolename = new SqlParameter();
            subrolename.ParameterName = @"@subrolename";
            subrolename.SqlDbType = System.Data.SqlDbType.VarChar;
            subrolename.Value = _subRoleName;

            return (int)DataBaseHelper.GetDataScalar(sql, true, subrolename);
        }
        #endregion
    }
}
