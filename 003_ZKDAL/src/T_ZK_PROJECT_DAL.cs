/*
 * Reads and writes rows of the t_zk_project table through the static DataBaseHelper, with each
 * public method building one SQL statement and making one helper call. The read methods return a
 * DataTable, either straight from the table or joined with owner, code and user tables to add
 * readable names. Id strings are parsed to int before being concatenated into the SQL text, and
 * comma-separated id lists go through ToIdList, so only digits and a minus sign can reach those
 * statements. Insert and update send the entity's values as named parameters in a Hashtable
 * instead of concatenating them. The class holds no fields, so calls need no order.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using ZK_Entity;

namespace ZK_DAL
{
    /// <summary>
    /// Has no state of its own; every method can be called at any time and on any instance with the
    /// same result for the same database contents.
    /// </summary>
    public class T_ZK_PROJECT_DAL
    {
        /// <summary>
        /// 获取全部工程
        /// </summary>
        /// <returns></returns>
        public DataTable Get_PROJECT_Table()
        {
            // No where clause and no condition on flag, so every row comes back whatever its flag
            // value, with all columns the table currently has.
            string strSql = "select * from T_ZK_PROJECT";
            // Of all the reads here, only this one calls GetDataTable without the second true
            // argument; every other read and the owner update pass true, so this may return rows
            // from a different source than they do.
            return DataBaseHelper.GetDataTable(strSql);
        }

        /// <summary>
        /// 获取pROJECTs
        /// </summary>
        /// <returns></returns>
        public DataTable Get_PROJECT_Table_NewDB()
        {
            // Same text as Get_PROJECT_Table; the only difference is the true passed to
            // GetDataTable.
            string strSql = "select * from T_ZK_PROJECT";
            return DataBaseHelper.GetDataTable(strSql,true);
        }

        /// <summary>
        /// 获取pROJECTs
        /// </summary>
        /// <returns></returns>
        public DataTable Get_PROJECT_Join_Table()
        {
            // Left outer joins keep every project row even when its owner, division code or users
            // are missing; then ownername, codename, createname or updatename is NULL. t_zk_user
            // is joined twice under aliases d and e so the creator and the last editor get
            // separate name columns. As in the other list reads, flag is returned but not
            // filtered.
            string strSql = @"select
                            a.projectid,		--项目id
                            a.projectname,		--项目名称
                            a.projectaname,		--项目简称
                            a.projecttype,		--系统结构形式
                            a.ownerid,			--业主id
                            b.ownername,		--业主单位名称
                            a.producetime,		--竣工时间
                            a.projectstate,		--项目状态
                            a.projectmanager,	--项目负责人
                            a.installmanager,	--施工负责人
                            a.engineer,			--工程技术人员
                            a.projectamount,	--工程量
                            a.distance,			--公里数
                            a.assignstyle,		--布置形式
                            a.deploytime,		--施工时间
                            a.checktime,		--验收时间
                            a.contractnumber,	--合同编号
                            a.projectnumber,	--工程编号
                            a.lightdesign,		--照明设计【该字段要用多行文本控件来显示】
                            a.uselife,			--使用寿命
                            a.expirationdate,	--质保期
                            a.expendtime,		--保修期截止日期
                            a.admindivision,	--所属行政区划代码
                            c.codename,			--所属行政区划名称
                            a.createdatetime,	--创建时间
                            a.createuserid,		--创建人
                            d.username2 as createname,		--创建人姓名
                            a.updatetime,		--最后修改时间
                            a.updateuserid,		--最后修改人
                            e.username2 as updatename,		--最后修改人姓名
                            a.flag				--删除标志
                            from t_zk_project a
                            left outer join t_zk_owner b on a.ownerid=b.ownerid
                            left outer join t_zk_code c on a.admindivision=c.codeid
                            left outer join t_zk_user d on a.createuserid=d.userid
                            left outer join t_zk_user e on a.updateuserid=e.userid";
            // The column aliases createname and updatename are the names callers must use to read
            // the two user names from the returned table.
            return DataBaseHelper.GetDataTable(strSql, true);
        }

        /// <summary>
        /// 获取pROJECTs
        /// </summary>
        /// <param name="_projectId"></param>
        /// <returns></returns>
        public DataTable Get_PROJECT_Join_Table_By_ProjectId(string _projectId)
        {
            // TryParse leaves projectId at 0 when the string is null, empty or not a whole number,
            // e.g. "12a" or "3.0" both give 0.
            int projectId;
            // The return value is ignored, so a bad id is not an error: the query simply runs with
            // where a.projectid = 0 and returns that row if one exists, or an empty table.
            int.TryParse(_projectId, out projectId);
            // Same select and joins as Get_PROJECT_Join_Table, narrowed to one project, so a
            // caller gets at most the rows the join yields for that id; because the joins are on
            // other tables' keys, a duplicate key there would repeat the project row.
            string strSql = @"select
                            a.projectid,		--项目id
                            a.projectname,		--项目名称
                            a.projectaname,		--项目简称
                            a.projecttype,		--系统结构形式
                            a.ownerid,			--业主id
                            b.ownername,		--业主单位名称
                            a.producetime,		--竣工时间
                            a.projectstate,		--项目状态
                            a.projectmanager,	--项目负责人
                            a.installmanager,	--施工负责人
                            a.engineer,			--工程技术人员
                            a.projectamount,	--工程量
                            a.distance,			--公里数
                            a.assignstyle,		--布置形式
                            a.deploytime,		--施工时间
                            a.checktime,		--验收时间
                            a.contractnumber,	--合同编号
                            a.projectnumber,	--工程编号
                            a.lightdesign,		--照明设计【该字段要用多行文本控件来显示】
                            a.uselife,			--使用寿命
                            a.expirationdate,	--质保期
                            a.expendtime,		--保修期截止日期
                            a.admindivision,	--所属行政区划代码
                            c.codename,			--所属行政区划名称
                            a.createdatetime,	--创建时间
                            a.createuserid,		--创建人
                            d.username2 as createname,		--创建人姓名
                            a.updatetime,		--最后修改时间
                            a.updateuserid,		--最后修改人
                            e.username2 as updatename,		--最后修改人姓名
                            a.flag				--删除标志
                            from t_zk_project a
                            left outer join t_zk_owner b on a.ownerid=b.ownerid
                            left outer join t_zk_code c on a.admindivision=c.codeid
                            left outer join t_zk_user d on a.createuserid=d.userid
                            left outer join t_zk_user e on a.updateuserid=e.userid 
                            where a.projectid = " + projectId;
            // projectId is an int by now, so the concatenated where clause holds only its digits,
            // e.g. " 42 " parses to 42 and yields where a.projectid = 42.
            return DataBaseHelper.GetDataTable(strSql, true);
        }

    
        /// <summary>
        ///获取 pROJECTs 中的部分数据，projectid，projectname，projectaname，projectstate。从NewDB获得
        /// </summary>
        /// <returns></returns>
        public DataTable Get_Project_Table_PartColumn()
        {
            // Returns just the four listed columns for every row, with no where clause and no flag
            // filter; callers that need names or owners must use the join reads instead.
            string strSql = @"select 
                           [projectid]
                          ,[projectname]
                          ,[projectaname]
                          ,[projectstate]
                      from [dbo].[t_zk_project]";
            return DataBaseHelper.GetDataTable(strSql,true);
        }

        /// <summary>
        ///获取工程名和项目简称 通过projectID 从NewDB中查询
        /// </summary>
        /// <param name="_projectid"></param>
        /// <returns></returns>
        public DataTable Get_PROJECT_Name_Aname_By_ProjectId(string _projectid)
        {
            // As in the other single-project reads, an unparsable id becomes 0 and the query then
            // looks for projectid 0 rather than failing.
            int projectId;
            int.TryParse(_projectid, out projectId);
            // Only the id and the two name columns are selected, without joins, so the result
            // always has exactly three columns and at most the rows whose projectid equals the
            // parsed value.
            string strSql = @"select [projectid],[projectname],[projectaname] 
                          from [dbo].[t_zk_project]
                          where [projectid] = " + projectId;
            return DataBaseHelper.GetDataTable(strSql,true);
        }

        /// <summary>
        /// 获取 工程简称 通过IN 工程简称view 从NB 中查询
        /// </summary>
        /// <param name="in_str"></param>
        /// <returns></returns>
        public DataTable Get_PROJECT_ProjectAname_In_NewDB(string in_str)
        {
            // The argument is not used as SQL text; ToIdList rebuilds it from the integers it can
            // parse, e.g. "5,8" gives where [projectid] in (5,8).
            string strSql = @"select [projectaname]
                          from [dbo].[t_zk_project]
                          where [projectid] in (" + ToIdList(in_str) +")";
            return DataBaseHelper.GetDataTable(strSql, true);
        }

        /// <summary>
        /// 获取 工程简称 通过NOT IN 工程简称view 从NB 中查询
        /// </summary>
        /// <param name="in_str"></param>
        /// <returns></returns>
        public DataTable Get_PROJECT_ProjectAname_NotIn_NewDB(string in_str)
        {
            // With a usable list such as "5,8" this returns the short name of every other project;
            // rows with a NULL projectid are not matched either way, as NOT IN compares each row's
            // id with the list.
            string strSql = @"select [projectaname]
                          from [dbo].[t_zk_project]
                          where [projectid] not in (" + ToIdList(in_str) +")";
            return DataBaseHelper.GetDataTable(strSql, true);
        }

        /// <summary>
        /// Turns a comma-separated id string into a list of plain integers. Example: " '3', \"7\",
        /// x ,12" becomes "3,7,12". Parts that do not parse are dropped without error. Null, empty,
        /// or input where no part parses gives a subquery with no rows, so IN matches no project
        /// and NOT IN matches every project.
        /// </summary>
        private static string ToIdList(string in_str)
        {
            // Null and empty input return the always-empty subquery at once, so the callers' "in
            // (" + ... + ")" always receives something valid between the brackets.
            if (string.IsNullOrEmpty(in_str))
                return "select 0 where 1 = 0";
            // Collects ints rather than the raw parts, so the joined result can contain nothing
            // but numbers and commas; duplicates are kept, e.g. "4,4" gives "4,4", which IN and
            // NOT IN treat the same as "4".
            var ids = new System.Collections.Generic.List<int>();
            // Split on commas only; a part like "3 7" or "3;7" fails to parse and is dropped as a
            // whole.
            foreach (string part in in_str.Split(','))
            {
                int id;
                // Spaces are trimmed, then single and double quotes, then spaces again, so " ' 9 '
                // " becomes "' 9 '", then " 9 ", then "9" and parses to 9. Values outside the int
                // range fail TryParse and are dropped.
                if (int.TryParse(part.Trim().Trim('\'', '"').Trim(), out id))
                    ids.Add(id);
            }
            // When every part was dropped, the recursive call with null returns the same empty
            // subquery as for empty input. Invariant culture keeps the numbers in plain form, e.g.
            // -5 is written "-5" whatever the thread's culture.
            return ids.Count == 0 ? ToIdList(null) : string.Join(",", ids.Select(i => i.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }



        /// <summary>
        /// 修改工程的业主单位
        /// </summary>
        /// <param name="_projectId"></param>
        /// <param name="_ownerid"></param>
        /// <returns></returns>
        public int Set_PROJECT_Owner_By_ProjectId(string _projectId, string _ownerid)
        {
            // Both ids fall back to 0 when they do not parse, so bad input runs as an update of
            // projectid 0 and may change no row.
            int projectId;
            int ownerId;
            int.TryParse(_projectId, out projectId);
            int.TryParse(_ownerid, out ownerId);
            //修改工程的业主单位
            string strSql = "update t_zk_project ";
            strSql = strSql + " set ownerid = " + ownerId;
            strSql = strSql + " where projectid = " + projectId;

            // Returns the helper's int result as it is; the statement changes only ownerid,
            // leaving updatetime and updateuserid as they were.
            return DataBaseHelper.ExecuteNonQuery(strSql,true);
        }

        /// <summary>
        /// 添加一个工程的所有属性
        /// </summary>
        /// <param name="project_Entity"></param>
        /// <returns></returns>
        public bool Insert_Single_All_Data(T_ZK_Project_Entity project_Entity)
        {
            // projectid is not in the column list, so its value must come from the table itself;
            // the statement inserts one row and does not return the new id.
            string strSql = @"insert into [dbo].[t_zk_project]
                           ([projectname]
                           ,[projectaname]
                           ,[projecttype]
                           ,[ownerid]
                           ,[producetime]
                           ,[projectstate]
                           ,[projectmanager]
                           ,[installmanager]
                           ,[engineer]
                           ,[projectamount]
                           ,[distance]
                           ,[assignstyle]
                           ,[deploytime]
                           ,[checktime]
                           ,[contractnumber]
                           ,[projectnumber]
                           ,[lightdesign]
                           ,[uselife]
                           ,[expirationdate]
                           ,[expendtime]
                           ,[admindivision]
                           ,[createdatetime]
                           ,[createuserid]
                           ,[updatetime]
                           ,[updateuserid]
                           ,[flag])
                     values(
                            @projectname -- nvarchar(50)
                           ,@projectaname -- nvarchar(50)
                           ,@projecttype --  nvarchar(50)
                           ,@ownerid -- int
                           ,@producetime -- datetime
                           ,@projectstate -- nvarchar(50)
                           ,@projectmanager -- nvarchar(100)
                           ,@installmanager -- nvarchar(100)
                           ,@engineer -- nvarchar(100)
                           ,@projectamount -- int
                           ,@distance -- int
                           ,@assignstyle -- nvarchar(50)
                           ,@deploytime -- datetime
                           ,@checktime -- datetime
                           ,@contractnumber -- nvarchar(50)
                           ,@projectnumber -- nvarchar(50)
                           ,@lightdesign -- nvarchar(500)
                           ,@uselife -- nvarchar(100)
                           ,@expirationdate -- nvarchar(100)
                           ,@expendtime -- datetime
                           ,@admindivision -- nvarchar(16)
                           ,@createdatetime -- datetime
                           ,@createuserid -- int
                           ,@updatetime -- datetime
                           ,@updateuserid -- int
                           ,@flag -- char(1)
                           )";
            // Keys are the parameter names without the @ sign; Hashtable.Add throws
            // ArgumentException on a duplicate key, so each name must be added exactly once.
            Hashtable para = new Hashtable();
            // Name, short name and state are passed as given: unlike the optional text fields
            // below, an empty string is stored as an empty string, not NULL.
            para.Add("projectname", project_Entity.ProjectName);
            para.Add("projectaname", project_Entity.ProjectAName);
            // Optional text fields map both null and "" to DBNull.Value, so the column gets SQL
            // NULL instead of an empty string.
            if (string.IsNullOrEmpty(project_Entity.ProjectType))
            {
                para.Add("projecttype", System.DBNull.Value);
            }
            else
                para.Add("projecttype", project_Entity.ProjectType);
            // ownerid is an int and is always sent, so an entity with no owner set is stored with
            // whatever int it holds, such as 0.
            para.Add("ownerid", project_Entity.OwnerId);
            // DateTime.MinValue serves as "no date": it maps to DBNull.Value, so the column stays
            // NULL instead of holding year 1.
            if (project_Entity.ProduceTime == DateTime.MinValue)
            {
                para.Add("producetime", System.DBNull.Value);
            }
            else
                para.Add("producetime", project_Entity.ProduceTime);
            para.Add("projectstate", project_Entity.ProjectState);
            if (string.IsNullOrEmpty(project_Entity.ProjectManager))
            {
                para.Add("projectmanager", System.DBNull.Value);
            }
            else
                para.Add("projectmanager", project_Entity.ProjectManager);
            if (string.IsNullOrEmpty(project_Entity.InstallManager))
            {
                para.Add("installmanager", System.DBNull.Value);
            }
            else
                para.Add("installmanager", project_Entity.InstallManager);
            if (string.IsNullOrEmpty(project_Entity.Engineer))
            {
                para.Add("engineer", System.DBNull.Value);
            }
            else
                para.Add("engineer", project_Entity.Engineer);
            // Amount and distance are ints and always sent; 0 is stored as 0, not NULL.
            para.Add("projectamount", project_Entity.ProjectAmount);
            para.Add("distance", project_Entity.Distance);
            if (string.IsNullOrEmpty(project_Entity.AssignStyle))
            {
                para.Add("assignstyle", System.DBNull.Value);
            }
            else
                para.Add("assignstyle", project_Entity.AssignStyle);
            if (project_Entity.DeployTime == DateTime.MinValue)
            {
                para.Add("deploytime", System.DBNull.Value);
            }
            else
                para.Add("deploytime", project_Entity.DeployTime);
            if (project_Entity.CheckTime == DateTime.MinValue)
            {
                para.Add("checktime", System.DBNull.Value);
            }
            else
                para.Add("checktime", project_Entity.CheckTime);
            if (string.IsNullOrEmpty(project_Entity.ContractNumber))
            {
                para.Add("contractnumber", System.DBNull.Value);
            }
            else
                para.Add("contractnumber", project_Entity.ContractNumber);
            if (string.IsNullOrEmpty(project_Entity.ProjectNumber))
            {
                para.Add("projectnumber", System.DBNull.Value);
            }
            else
                para.Add("projectnumber", project_Entity.ProjectNumber);
            if (string.IsNullOrEmpty(project_Entity.LightDesign))
            {
                para.Add("lightdesign", System.DBNull.Value);
            }
            else
                para.Add("lightdesign", project_Entity.LightDesign);
            if (string.IsNullOrEmpty(project_Entity.UseLife))
            {
                para.Add("uselife", System.DBNull.Value);
            }
            else
                para.Add("uselife", project_Entity.UseLife);
            // ExpirationDate is a string here, so it follows the empty-to-NULL rule of the text
            // fields rather than the MinValue rule of the dates.
            if (string.IsNullOrEmpty(project_Entity.ExpirationDate))
            {
                para.Add("expirationdate", System.DBNull.Value);
            }
            else
                para.Add("expirationdate", project_Entity.ExpirationDate);
            if (project_Entity.ExpendTime == DateTime.MinValue)
            {
                para.Add("expendtime", System.DBNull.Value);
            }
            else
                para.Add("expendtime", project_Entity.ExpendTime);
            if (string.IsNullOrEmpty(project_Entity.AdminDivision))
            {
                para.Add("admindivision", System.DBNull.Value);
            }
            else
                para.Add("admindivision", project_Entity.AdminDivision);
            // A creation time left at MinValue is stored as NULL; this method does not fill in the
            // current time.
            if (project_Entity.CreateDatetime == DateTime.MinValue)
            {
                para.Add("createdatetime", System.DBNull.Value);
            }
            else
                para.Add("createdatetime", project_Entity.CreateDatetime);
            // The user ids are ints and always sent as they are, with no NULL mapping, e.g. 0 for
            // an unset id.
            para.Add("createuserid", project_Entity.CreateUserId);
            if (project_Entity.UpdateTime == DateTime.MinValue)
            {
                para.Add("updatetime", System.DBNull.Value);
            }
            else
                para.Add("updatetime", project_Entity.UpdateTime);
            para.Add("updateuserid", project_Entity.UpdateUserId);
            // flag is passed without an empty check, unlike the other text fields.
            para.Add("flag", project_Entity.Flag);

            // Returns the helper's bool result for the single insert.
            return DataBaseHelper.ExecuteNonQuery(strSql, para);
        }

        /// <summary>
        /// 获取一个工程的数据
        /// </summary>
        /// <param name="_projectId"></param>
        /// <returns></returns>
        public DataTable Get_Project_Data_By_ProjectId(string _projectId)
        {
            // An id that does not parse becomes 0 here too, so bad input reads the row with
            // projectid 0, if any, instead of failing.
            int projectId;
            int.TryParse(_projectId, out projectId);
            // Reads the table's own columns without joins, so ownerid, admindivision and the user
            // ids come back as raw ids; Get_PROJECT_Join_Table_By_ProjectId gives the same row
            // with their names.
            string strSql = @"select 
                               [projectid]
                              ,[projectname]
                              ,[projectaname]
                              ,[projecttype]
                              ,[ownerid]
                              ,[producetime]
                              ,[projectstate]
                              ,[projectmanager]
                              ,[installmanager]
                              ,[engineer]
                              ,[projectamount]
                              ,[distance]
                              ,[assignstyle]
                              ,[deploytime]
                              ,[checktime]
                              ,[contractnumber]
                              ,[projectnumber]
                              ,[lightdesign]
                              ,[uselife]
                              ,[expirationdate]
                              ,[expendtime]
                              ,[admindivision]
                              ,[createdatetime]
                              ,[createuserid]
                              ,[updatetime]
                              ,[updateuserid]
                              ,[flag]
                          from [dbo].[t_zk_project]
                            where projectid = " + projectId;
            // Returns a table with zero or one row for the id when projectid is unique.
            return DataBaseHelper.GetDataTable(strSql,true);
        }

        /// <summary>
        /// 修改一个工程的数据
        /// </summary>
        /// <param name="PROJECT_Entity"></param>
        /// <returns></returns>
        public bool Update_Single_All_Data(T_ZK_Project_Entity PROJECT_Entity)
        {
            // createdatetime, createuserid and flag are not in the set list, so this update never
            // changes the creator fields or the deletion flag. The row is chosen by the entity's
            // ProjectId. Unset times (DateTime.MinValue) are written as NULL, as on insert.
            string strSql = @"update [dbo].[t_zk_project]
                           set [projectname] = @projectname   -- nvarchar(50)
                              ,[projectaname] = @projectaname -- nvarchar(50)
                              ,[projecttype] = @projecttype --  nvarchar(50)
                              ,[ownerid] = @ownerid -- int
                              ,[producetime] = @producetime -- datetime
                              ,[projectstate] = @projectstate -- nvarchar(50)
                              ,[projectmanager] = @projectmanager -- nvarchar(100)
                              ,[installmanager] = @installmanager -- nvarchar(100)
                              ,[engineer] = @engineer -- nvarchar(100)
                              ,[projectamount] = @projectamount -- int
                              ,[distance] = @distance -- int
                              ,[assignstyle] = @assignstyle -- nvarchar(50)
                              ,[deploytime] = @deploytime -- datetime
                              ,[checktime] = @checktime -- datetime
                              ,[contractnumber] = @contractnumber -- nvarchar(50)
                              ,[projectnumber] = @projectnumber -- nvarchar(50)
                              ,[lightdesign] = @lightdesign -- nvarchar(500)
                              ,[uselife] = @uselife -- nvarchar(100)
                              ,[expirationdate] = @expirationdate -- nvarchar(100)
                              ,[expendtime] = @expendtime -- datetime
                              ,[admindivision] = @admindivision -- nvarchar(16)
                              ,[updatetime] = @updatetime -- datetime
                              ,[updateuserid] = @updateuserid -- int
                         where projectid = @projectid";
            // Unlike the insert, projectid is a parameter here and selects the row; an entity
            // whose ProjectId matches no row changes nothing.
            Hashtable para = new Hashtable();
            para.Add("projectid", PROJECT_Entity.ProjectId);
            para.Add("projectname", PROJECT_Entity.ProjectName);
            para.Add("projectaname", PROJECT_Entity.ProjectAName);
            // Text fields are passed as they are: an empty string overwrites the column with ""
            // rather than NULL, which differs from Insert_Single_All_Data.
            para.Add("projecttype", PROJECT_Entity.ProjectType);
            para.Add("ownerid", PROJECT_Entity.OwnerId);
            // The four date fields that go through this check store NULL for DateTime.MinValue,
            // matching what the insert writes for an unset date.
            para.Add("producetime", PROJECT_Entity.ProduceTime == DateTime.MinValue ? (object)System.DBNull.Value : PROJECT_Entity.ProduceTime);
            para.Add("projectstate", PROJECT_Entity.ProjectState);
            para.Add("projectmanager", PROJECT_Entity.ProjectManager);
            para.Add("installmanager", PROJECT_Entity.InstallManager);
            para.Add("engineer", PROJECT_Entity.Engineer);
            // Amount, distance and owner id are always written, so values left at 0 in the entity
            // replace whatever the row held.
            para.Add("projectamount", PROJECT_Entity.ProjectAmount);
            para.Add("distance", PROJECT_Entity.Distance);
            para.Add("assignstyle", PROJECT_Entity.AssignStyle);
            para.Add("deploytime", PROJECT_Entity.DeployTime == DateTime.MinValue ? (object)System.DBNull.Value : PROJECT_Entity.DeployTime);
            para.Add("checktime", PROJECT_Entity.CheckTime == DateTime.MinValue ? (object)System.DBNull.Value : PROJECT_Entity.CheckTime);
            para.Add("contractnumber", PROJECT_Entity.ContractNumber);
            para.Add("projectnumber", PROJECT_Entity.ProjectNumber);
            para.Add("lightdesign", PROJECT_Entity.LightDesign);
            para.Add("uselife", PROJECT_Entity.UseLife);
            para.Add("expirationdate", PROJECT_Entity.ExpirationDate);
            para.Add("expendtime", PROJECT_Entity.ExpendTime == DateTime.MinValue ? (object)System.DBNull.Value : PROJECT_Entity.ExpendTime);
            para.Add("admindivision", PROJECT_Entity.AdminDivision);
            // updatetime is passed without the MinValue check used for the other dates, so the
            // entity's value is written as it is.
            para.Add("updatetime", PROJECT_Entity.UpdateTime);
            para.Add("updateuserid", PROJECT_Entity.UpdateUserId);

            // Returns the helper's bool result; every listed column of the chosen row is
            // overwritten, so a caller must load the full entity first to keep fields it does not
            // mean to change.
            return DataBaseHelper.ExecuteNonQuery(strSql, para);
        }
    }
}
