/*
 * Business layer for users, authorities and sub-roles, built on T_ZK_USER_DAL, T_ZK_Authority_DAL
 * and T_ZK_SUBROLE_DAL with a new DAL object per call. Most methods pass data through. The logic
 * kept here maps one user row into an entity, with 0 or "" replacing DBNull. It also returns a
 * user's subroleid as a string or null, and shortens authority content for list display after
 * converting it with Authority_Role_Convert. It adds a blank first row to the sub-role drop-down
 * data and joins a sub-role's username2 values with "、". The combined sub-role add and edit go
 * through DAL transaction methods that return null on success and a message on failure.
 */
using System;
using System.Data;


using System.Net.NetworkInformation;

using ZK_Entity;
using ZK_DAL;

namespace ZK_BLL
{
    /// <summary>
    /// T_ZK_USER的业务逻辑
    /// </summary>
    public class User_AND_Authority_BLL
    {
        #region 获取用户列表数据
        /// <summary>
        /// 获取用户列表数据
        /// </summary> 
        /// <returns>用户列表的数据DataTable</returns> 
        public DataTable Get_User_Data()
        {
            // Joined user list for display, as returned by the DAL.
            return new T_ZK_USER_DAL().Get_User_Join_Table();
        }
        #endregion


        #region 判断是否有唯一登录名
        /// <summary>
        /// 判断是否有唯一登录名
        /// </summary>
        /// <param name="_userName">传入登录名</param>
        /// <returns>true则存在，false则不存在</returns>
        public bool HasUserName(string _userName)
        {
            // Wording follows the DAL's bool: true means the login name is already taken.
            return new T_ZK_USER_DAL().Has_UserName(_userName);
        }
        #endregion

        #region 根据所传入的userid，获取某条记录，用于用户编辑界面
        /// <summary>
        /// 根据所传入的userid，获取某条记录，用于用户编辑界面
        /// </summary>
        /// <param name="_userId">传入userid</param>
        /// <returns>DataTable</returns>
        public DataTable Get_User_Data_By_UserId(string _userId)
        {
            // Uses the DAL's join query. Get_User_Entity_By_UserId below reads a different, plain
            // user query.
            return new T_ZK_USER_DAL().Get_User_Join_Table_By_UserId(_userId);
        }
        #endregion



        #region 根据所传入的userid，获取某条记录，用于用户编辑界面
        /// <summary>
        /// 根据所传入的userid，获取某条记录，用于用户编辑界面
        /// </summary>
        /// <param name="_userId">传入userid</param>
        /// <returns>T_ZK_USER_Entity</returns>
        public T_ZK_USER_Entity Get_User_Entity_By_UserId(string _userId)
        {
            // The plain user query is used here, so the column names read below must exist in that
            // result.
            DataTable dtTarget = new T_ZK_USER_DAL().Get_User_Data_By_UserId(_userId);

            // A missing or empty result gives a null entity, so callers must check before reading
            // fields.
            if (dtTarget == null || dtTarget.Rows.Count <= 0)
                return null;

            // Only the first row is mapped, even if the query returns more.
            DataRow drTarget = dtTarget.Rows[0];

            T_ZK_USER_Entity _T_ZK_USER_Entity = new T_ZK_USER_Entity();
            // Integer fields use 0 for DBNull. Any other value must be integer text, or int.Parse
            // throws FormatException.
            _T_ZK_USER_Entity.USERID = drTarget["userid"] == DBNull.Value ? 0 : int.Parse(drTarget["userid"].ToString());
            _T_ZK_USER_Entity.USERNAME = drTarget["username"] == DBNull.Value ? "" : drTarget["username"].ToString();
            _T_ZK_USER_Entity.USERNAME2 = drTarget["username2"] == DBNull.Value ? "" : drTarget["username2"].ToString();
            _T_ZK_USER_Entity.USERPWD = drTarget["userpwd"] == DBNull.Value ? "" : drTarget["userpwd"].ToString();
            _T_ZK_USER_Entity.USERSTATE = drTarget["userstate"] == DBNull.Value ? "" : drTarget["userstate"].ToString();
            _T_ZK_USER_Entity.USERAUTHORITYID = drTarget["userauthorityid"] == DBNull.Value ? 0 : int.Parse(drTarget["userauthorityid"].ToString());
            _T_ZK_USER_Entity.SUBROLEID = drTarget["subroleid"] == DBNull.Value ? 0 : int.Parse(drTarget["subroleid"].ToString());
            _T_ZK_USER_Entity.ROLELEVEL = drTarget["rolelevel"] == DBNull.Value ? "" : drTarget["rolelevel"].ToString();
            _T_ZK_USER_Entity.USEROWNERID = drTarget["userownerid"] == DBNull.Value ? 0 : int.Parse(drTarget["userownerid"].ToString());
            // Date fields are kept as strings. ToString on a DateTime value uses the current
            // culture's format.
            _T_ZK_USER_Entity.USERLASTLOGIN = drTarget["userlastlogin"] == DBNull.Value ? "" : drTarget["userlastlogin"].ToString();
            _T_ZK_USER_Entity.CREATEDATETIME = drTarget["createdatetime"] == DBNull.Value ? "" : drTarget["createdatetime"].ToString();
            _T_ZK_USER_Entity.CREATEUSERID = drTarget["createuserid"] == DBNull.Value ? 0 : int.Parse(drTarget["createuserid"].ToString());
            _T_ZK_USER_Entity.UPDATETIME = drTarget["updatetime"] == DBNull.Value ? "" : drTarget["updatetime"].ToString();
            _T_ZK_USER_Entity.UPDATEUSERID = drTarget["updateuserid"] == DBNull.Value ? 0 : int.Parse(drTarget["updateuserid"].ToString());
            _T_ZK_USER_Entity.FLAG = drTarget["flag"] == DBNull.Value ? "" : drTarget["flag"].ToString();

            // Every entity property has a value here; no property is left null.
            return _T_ZK_USER_Entity;
        }
        #endregion


        #region 执行新增用户操作
        /// <summary>
        /// 执行新增用户操作
        /// </summary>
        /// <param name="USER_Entity">传入Entity</param>
        /// <returns>true成功，false失败</returns>
        public bool Add_User_Single_Data(T_ZK_USER_Entity USER_Entity)
        {
            // Insert result from the DAL; true means success.
            return new T_ZK_USER_DAL().Insert_Single_All_Data(USER_Entity);
        }
        #endregion


        #region 执行编辑用户操作
        /// <summary>
        /// 执行编辑用户操作
        /// </summary>
        /// <param name="USER_Entity">传入Entity</param>
        /// <returns>true成功，false失败</returns>
        public bool Modify_User_Single_Data(T_ZK_USER_Entity USER_Entity)
        {
            // Update counterpart of the add method, with the same bool meaning.
            return new T_ZK_USER_DAL().Update_Single_All_Data(USER_Entity);
        }
        #endregion


        #region 根据传入的userid，获取用户表的SubRoleId字段
        /// <summary>
        /// 根据传入的字段，获取用户表的SubRoleId字段
        /// </summary>
        /// <param name="_userId">传入的userid</param>
        /// <returns>表User表的SubRoleId字段</returns>
        public string Get_UserTable_SubRoleId_By_UserId(string _userId)
        {
            // The table is used without a null check, so the DAL must return a table, possibly
            // empty.
            DataTable tb = new T_ZK_USER_DAL().Get_User_Data_By_UserId(_userId);
            if (tb.Rows.Count > 0)
            {
                // DBNull and empty text both give null, so a non-null result is never empty.
                if (tb.Rows[0]["subroleid"] == DBNull.Value || string.IsNullOrEmpty(tb.Rows[0]["subroleid"].ToString()))
                {
                    return null;
                }
                return tb.Rows[0]["subroleid"].ToString();
            }
            return null;
        }
        #endregion


        #region 判断是否有唯一权限名
        /// <summary>
        /// 判断是否有唯一权限名
        /// </summary>
        /// <param name="_authorityName">传入权限名</param>
        /// <returns>true则存在，false则不存在</returns>
        public bool HasAuthorityName(string _authorityName)
        {
            // true means the authority name already exists, as with HasUserName.
            return new T_ZK_Authority_DAL().Has_AuthorityName(_authorityName);
        }
        #endregion

        #region 获取权限管理数据
        /// <summary>
        /// 获取权限管理数据
        /// </summary>
        /// <returns>权限列表的数据DataTable</returns>
        public DataTable Get_Authority_Data()
        {
            DataTable dtAuthorityTarget = new T_ZK_Authority_DAL().Get_Authority_Table();
            // Each row's authoritycontent is rewritten in place, so the returned table holds
            // display text and not the stored value.
            foreach (DataRow drTarget in dtAuthorityTarget.Rows)
            {
                string selectStr = drTarget["authoritycontent"].ToString();
                // The stored content is converted first, and the result is what gets shortened.
                string updateStr = new Authority_Role_Control().Authority_Role_Convert(selectStr);
                // Only strings longer than 15 characters are shortened. A 20-character result
                // becomes its first 15 characters plus "...", 18 in all; exactly 15 stays as is.
                if (updateStr.Length > 15)
                {
                    updateStr = updateStr.Substring(0, 15) + "...";
                }
                drTarget["authoritycontent"] = updateStr;
            }

            return dtAuthorityTarget;
        }
        #endregion


        #region 根据所传入的authorityId，获取某条记录，用于权限编辑界面
        /// <summary>
        /// 根据所传入的authorityId，获取某条记录，用于权限编辑界面
        /// </summary>
        /// <param name="_authorityId">传入authorityId</param>
        /// <returns>DataTable</returns>
        public DataTable Get_Authority_Data_By_AuthorityId(string _authorityId)
        {
            // Joined authority record for the edit page, as returned by the DAL.
            return new T_ZK_Authority_DAL().Get_Authority_Join_Table_By_AuthorityId(_authorityId);
        }
        #endregion


        #region 获取权限管理(列表中的select下拉列表中的编号和用户名)
        /// <summary>
        /// 获取权限管理(列表中的select下拉列表中的编号和用户名)
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable Get_Authority_Id_AuthorityName_Data()
        {
            // Id and name pairs for the authority drop-down, without the blank first row that the
            // sub-role list gets.
            return new T_ZK_Authority_DAL().Get_Id_AuthorityName_AllData();
        }
        #endregion


        #region 根据所传入的userAuthorityId，获取某条记录的AuthorityContent字段，用于用户编辑界面
        /// <summary>
        /// 根据所传入的userAuthorityId，获取某条记录的AuthorityContent字段，用于用户编辑界面
        /// </summary>
        /// <param name="_userAuthorityId">传入userAuthorityId</param>
        /// <returns>AuthorityContent字段</returns>
        public string Get_AuthorityContent_Data_By_UserAuthorityId(string _userAuthorityId)
        {
            // Returns the raw content string, not the shortened display form produced by
            // Get_Authority_Data.
            return new T_ZK_Authority_DAL().Get_Single_AuthorityContent(_userAuthorityId);
        }
        #endregion


        #region 执行新增权限操作
        /// <summary>
        /// 执行新增权限操作
        /// </summary>
        /// <param name="_Authority_Entity">传入T_ZK_Authority_Entity对象</param>
        /// <returns>true成功，false失败</returns>
        public bool Add_Authority_Single_Data(T_ZK_Authority_Entity _Authority_Entity)
        {
            // Whole-entity insert; the bool is the DAL's success flag.
            return new T_ZK_Authority_DAL().Insert_Single_All_Data(_Authority_Entity);
        }
        #endregion


        #region 执行编辑权限操作
        /// <summary>
        /// 执行编辑权限操作
        /// </summary>
        /// <param name="_Authority_Entity">传入T_ZK_Authority_Entity对象</param>
        /// <returns>true成功，false失败</returns>
        public bool Modify_Authority_Single_Data(T_ZK_Authority_Entity _Authority_Entity)
        {
            // Whole-entity update; the bool is the DAL's success flag.
            return new T_ZK_Authority_DAL().Update_Single_All_Data(_Authority_Entity);
        }
        #endregion

        #region 根据所传入的subRoleId，获取某条记录，用于附属角色编辑界面
        /// <summary>
        /// 根据所传入的subRoleId，获取某条记录，用于附属角色编辑界面
        /// </summary>
        /// <param name="_subroleId">传入subRoleId</param>
        /// <returns>DataTable</returns>
        public DataTable Get_SubRole_Data_By_SubRoleId(string _subroleId)
        {
            // Plain sub-role row; Get_SubRole_Join_Data_By_SubRoleId returns the joined form.
            return new T_ZK_SUBROLE_DAL().Get_SubRole_Table_By_SubRoleId(_subroleId);
        }
        #endregion

        #region 获取附属角色下拉列表数据，编号和用户名
        /// <summary>
        /// 获取附属角色下拉列表数据，编号和用户名
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable Get_SubRole_Id_Name_Data()
        {
            DataTable dt =  new T_ZK_SUBROLE_DAL().Get_SubRole_Id_Name_Data();
            if (dt != null)
            {
                // A blank row at index 0 gives the drop-down an empty first choice, with every
                // field DBNull. A null table is returned unchanged.
                dt.Rows.InsertAt(dt.NewRow(), 0);
            }
            return dt;
        }
        #endregion


        #region 根据所传入的subRoleId，获取某条附属角色连表的记录，用于附属角色编辑界面
        /// <summary>
        /// 根据所传入的subRoleId，获取某条附属角色连表的记录，用于附属角色编辑界面
        /// </summary>
        /// <param name="_subroleId">传入subRoleId</param>
        /// <returns>DataTable</returns>
        public DataTable Get_SubRole_Join_Data_By_SubRoleId(string _subroleId)
        {
            // Joined sub-role record for the edit page, straight from the DAL.
            return new T_ZK_SUBROLE_DAL().Get_SubRole_Join_Table_By_SubRoleId(_subroleId);
        }
        #endregion

        #region 根据所传入的UserAuthorityId，获取用户表包含此UserAuthorityId的记录，用于权限编辑界面
        /// <summary>
        /// 根据所传入的UserAuthorityId，获取用户表包含此UserAuthorityId的记录，用于权限编辑界面
        /// </summary>
        /// <param name="_userAuthorityId">传入UserAuthorityId</param>
        /// <returns>DataTable</returns>
        public DataTable Get_User_Data_By_UserAuthorityId(string _userAuthorityId)
        {
            // Users holding this authority id, as returned by the DAL.
            return new T_ZK_USER_DAL().Get_User_Table_By_UserAuthorityId(_userAuthorityId);
        }
        #endregion

        #region 根据所传入的UserAuthorityId和rolelevel字段串，获取用户表包含此UserAuthorityId和rolelevel的记录，用于权限编辑界面
        /// <summary>
        /// 根据所传入的UserAuthorityId和rolelevel字段串，获取用户表包含此UserAuthorityId和rolelevel的记录，用于权限编辑界面
        /// </summary>
        /// <param name="_userAuthorityId">传入UserAuthorityId</param>
        /// <param name="_roleLevel">rolelevel的传入字段串</param>
        /// <returns>DataTable</returns>
        public DataTable Get_User_Data_By_UserAuthorityId_AND_RoleLevel(string _userAuthorityId, string _roleLevel)
        {
            // Both filters are passed unchanged; how the roleLevel string is matched is up to the
            // DAL.
            return new T_ZK_USER_DAL().Get_User_Table_By_UserAuthorityId_AND_RoleLevel(_userAuthorityId, _roleLevel);
        }
        #endregion


        #region 根据所传入的_subRoleId，查询的用户username2，并连接用户名(多个用户可能或许可能使用同一个附属角色)
        /// <summary>
        /// 根据所传入的_subRoleId，查询的用户username2，并连接用户名(多个用户可能或许可能使用同一个附属角色)
        /// </summary>
        /// <param name="_subRoleId">传入附属角色Id</param>
        /// <returns>用户名以“、”拼接的字符串</returns>
        public string Get_User_Data_By_SubRoleId(string _subRoleId)
        {
            DataTable dt_username2 = new T_ZK_USER_DAL().Get_User_username2_By_SubRoleId(_subRoleId);
            if (dt_username2 == null)
                return null;
            // No table and an empty table both give null. Rows whose names are all empty give ""
            // instead.
            if (dt_username2.Rows.Count <= 0)
                return null;

            string str_username2 = "";
            foreach (DataRow row in dt_username2.Rows)
            {
                if (!(row["username2"] == DBNull.Value || string.IsNullOrEmpty (row["username2"].ToString ())))
                {
                    // The separator is appended after every non-empty name; for example "a" and
                    // "b" give "a、b、".
                    str_username2 += row["username2"].ToString () +"、";
                }
            }

            if (str_username2.Length > 0)
            {
                // The separator is a single character, so removing one character drops only the
                // trailing "、", turning "a、b、" into "a、b".
                str_username2 = str_username2.Substring(0, str_username2.Length - 1);
            }
            return str_username2;
        }
        #endregion

        #region 执行新增附属角色操作
        /// <summary>
        /// 执行新增附属角色操作
        /// </summary>
        /// <param name="SubRole_Entity">传入T_ZK_SubRole_Entity对象</param>
        /// <returns>true成功，false失败</returns>
        public bool Add_SubRole_Single_Data(T_ZK_SubRole_Entity SubRole_Entity)
        {
            // Inserts only the sub-role row. Use Add_SubRole_and_SubRole_C_Data when the mode
            // mappings must be written as well.
            return new T_ZK_SUBROLE_DAL().Insert_Single_All_Data(SubRole_Entity);
        }
        #endregion


        #region 执行新增附属角色表和附属角色动作类mode对应表的操作
        /// <summary>
        /// 执行新增附属角色表和附属角色动作类mode对应表的操作
        /// </summary>
        /// <param name="SubRole_Entity">传入附属角色实体参数</param>
        /// <param name="_SubRole_C_Entity">传入附属角色和模式组合实体--数组参数</param>
        /// <returns>null则为成功，失败则为失败信息</returns>
        public  string Add_SubRole_and_SubRole_C_Data(T_ZK_SubRole_Entity SubRole_Entity, T_ZK_SubRole_C_Entity[] _SubRole_C_Entity)
        {
            // The sub-role and its mode array are written in one DAL transaction; null means
            // success, and any other value is the failure message.
            return new T_ZK_SUBROLE_DAL().Insert_SubRole_and_SubRole_C_Data_Transaction(SubRole_Entity, _SubRole_C_Entity);
        }
        #endregion


        #region 执行编辑附属角色表和附属角色动作类mode对应表的操作
        /// <summary>
        /// 执行编辑附属角色表和附属角色动作类mode对应表的操作
        /// </summary>
        /// <param name="SubRole_Entity">传入附属角色实体参数</param>
        /// <param name="_SubRole_C_Entity">传入附属角色和模式组合实体--数组参数</param>
        /// <returns>null则为成功，失败则为失败信息</returns>
        public string Modify_SubRole_and_SubRole_C_Data(T_ZK_SubRole_Entity SubRole_Entity, T_ZK_SubRole_C_Entity[] _SubRole_C_Entity)
        {
            // Edit counterpart of the add method, with the same null-on-success result.
            return new T_ZK_SUBROLE_DAL().Update_SubRole_and_SubRole_C_Data_Transaction(SubRole_Entity, _SubRole_C_Entity);
        }
        #endregion

    }
}
