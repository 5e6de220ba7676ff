/*
 * Reads the permission entries of a second-level role from t_zk_subrole_c and turns them into
 * table, column or row-value permissions. Each ritem is parsed the same way: the first letter
 * picks the scope (T for table, C for column, V for row value), and the rest is upper-cased and
 * split after its last A–Z letter, giving a table name and a remainder. ritemlevel must be "允许" or
 * "禁止", or the whole call throws. The three Get_Enable_* methods each start from
 * Get_SubRole_C_Table_By_SubRoleId, then resolve table names through T_ZK_RESOURCE_DAL and, for
 * columns, T_ZK_COLUMN_DAL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using ZK_Entity;

namespace ZK_DAL
{
    /// <summary>
    /// 二级角色权限
    /// </summary>
    public class T_ZK_SUBROLE_C_DAL
    {
        /// <summary>
        /// Returns every permission row of the given role; a null id is sent as DBNull, matches no
        /// rows, and gives an empty table.
        /// </summary>
        public System.Data.DataTable Get_SubRole_C_Table_By_SubRoleId(string _subRoleId)
        {
            string strSql = @"select 
                           [id]
                          ,[subroleid]
                          ,[ritem]
                          ,[ritemtype]
                          ,[ritemlevel]
                          ,[createdatetime]
                          ,[createuserid]
                          ,[updatetime]
                          ,[updateuserid]
                          ,[flag]
                      from [dbo].[t_zk_subrole_c]
                          where subroleid=@subroleid";

            SqlParameter parm4SubRoleId = new SqlParameter("@subroleid", (object)_subRoleId ?? DBNull.Value);
            return SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring, CommandType.Text, strSql, parm4SubRoleId).Tables[0];
        }

        /// <summary>
        /// 获取 某个 用同的 某个 资源 行 或者 列 的root权限 的 条目数
        /// </summary>
        /// <returns></returns>
        public int Get_SubRole_C_Count_Where_SubRoleId_AND_Ritem(string _subRoleId,string _ritem)
        {
            string strSql = @"select count(id) from [dbo].[t_zk_subrole_c]
                          where subroleid = @subroleid and ritem = @ritem";
            SqlParameter parm4SubRoleId = new SqlParameter("@subroleid", (object)_subRoleId ?? DBNull.Value);
            SqlParameter parm4Ritem = new SqlParameter("@ritem", (object)_ritem ?? DBNull.Value);
            DataSet ds = SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring, CommandType.Text, strSql, parm4SubRoleId, parm4Ritem);
            // count(id) comes back as a SQL int, which makes the direct (int) cast valid, and an
            // aggregate always returns one row.
            return (int)ds.Tables[0].Rows[0][0];
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="SubRole_C_Entity"></param>
        /// <returns></returns>
        public bool Insert_Single_All_Data(T_ZK_SubRole_C_Entity SubRole_C_Entity)
        {
            string strSql = @"insert into [dbo].[t_zk_subrole_c]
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
                            @subroleid -- int
                           ,@ritem -- nvarchar(50)
                           ,@ritemtype -- nvarchar(50)
                           ,@ritemlevel -- nvarchar(50)
                           ,@createdatetime -- datetime
                           ,@createuserid -- int
                           ,@updatetime -- datetime
                           ,@updateuserid -- int
                           ,@flag -- char(1)
                           )";
            // The entity values are passed as they are, with no null replacement, so every field
            // must already be set to what the database columns accept.
            Hashtable ht = new Hashtable();
            ht.Add("subroleid", SubRole_C_Entity.SUBROLEID);
            ht.Add("ritem", SubRole_C_Entity.RITEM);
            ht.Add("ritemtype", SubRole_C_Entity.RITEMTYPE);
            ht.Add("ritemlevel", SubRole_C_Entity.RITEMLEVEL);
            ht.Add("createdatetime", SubRole_C_Entity.CREATEDATETIME);
            ht.Add("createuserid", SubRole_C_Entity.CREATEUSERID);
            ht.Add("updatetime", SubRole_C_Entity.UPDATETIME);
            ht.Add("updateuserid", SubRole_C_Entity.UPDATEUSERID);
            ht.Add("flag", SubRole_C_Entity.FLAG);
            return DataBaseHelper.ExecuteNonQuery(strSql, ht);
        }

        /// <summary>
        /// 获取设定的权限,得到 table，tableaname : 资源表的中文名 ， 以 '|'分隔
        /// </summary>
        /// <param name="_subRoleId"></param>
        /// <returns></returns>
        public DataTable Get_Enable_Table_From_Resource_By_Ritem(string _subRoleId)
        {
            // Only rows whose ritem starts with T are used here; rows for C and V scope are
            // skipped without checking their level.
            DataTable resultTable = Get_SubRole_C_Table_By_SubRoleId(_subRoleId);

            if (resultTable.Rows.Count > 0)
            {
                StringBuilder sbuilder = new StringBuilder("");
                // "禁止" names are gathered apart and looked up as "禁止" only when no table is
                // "允许".
                StringBuilder denyBuilder = new StringBuilder("");
                string accesstype = "允许";
                foreach (DataRow row in resultTable.Rows)
                {
                    // Null ritem values are skipped, but an empty string would make Substring(0,
                    // 1) throw ArgumentOutOfRangeException.
                    if (row["ritem"] != DBNull.Value && row["ritem"] != null)
                    {
                        string ritem = row["ritem"].ToString();
                        string upper_s = ritem.Substring(0, 1).ToUpper();

                        if ("T" == upper_s)
                        {
                            // =========> 权限属性－"允许"
                            if ("允许" == row["ritemlevel"].ToString().Trim())
                            {
                                // Example: "tAbc名称" loses its scope letter to become "Abc名称", is
                                // upper-cased to "ABC名称", and its last A–Z letter is at index 2,
                                // so "ABC|" is appended. A letter after other characters also
                                // counts: "TAB名X" yields "AB名X".
                                ritem = ritem.Substring(1);
                                ritem = ritem.ToUpper();
                                int lastUpper = -1;
                                for (int i = 0; i < ritem.Length; i++)
                                {
                                    if (ritem[i] <= 'Z' && ritem[i] >= 'A')
                                    {
                                        lastUpper = i;
                                    }
                                }
                                // An ritem with no A–Z letter after the scope letter adds nothing.
                                if (lastUpper >= 0)
                                {
                                    lastUpper++;
                                    sbuilder.Append(ritem.Substring(0, lastUpper) +
                                                             "|");
                                }
                            }
                            else if ("禁止" == row["ritemlevel"].ToString().Trim())
                            {
                                ritem = ritem.Substring(1);
                                ritem = ritem.ToUpper();
                                int lastUpper = -1;
                                for (int i = 0; i < ritem.Length; i++)
                                {
                                    if (ritem[i] <= 'Z' && ritem[i] >= 'A')
                                    {
                                        lastUpper = i;
                                    }
                                }
                                if (lastUpper >= 0)
                                {
                                    lastUpper++;
                                    denyBuilder.Append(ritem.Substring(0, lastUpper) +
                                                             "|");
                                }
                            }
                            else
                            {
                                // The level is trimmed before it is compared; any other value
                                // aborts the whole lookup, including rows already gathered.
                                throw new Exception("访问权限只能是 '禁止' 或者 '允许'");
                            }
                        }
                    }
                }

                // Any single allowed table makes the denied list ignored entirely. For example,
                // rows "TABC" 允许 and "TDEF" 禁止 query only "ABC" as allowed, while a role with only
                // "TDEF" 禁止 queries "DEF" as denied.
                if (sbuilder.Length == 0)
                {
                    accesstype = "禁止";
                    sbuilder = denyBuilder;
                }
                // 拼接成字符串
                if (sbuilder.Length > 0)
                {
                    // The trailing separator is removed, so "ABC|DEF|" is passed as "ABC|DEF".
                    string enableTableNames = sbuilder.ToString().Substring(0, sbuilder.Length - 1);
                    DataTable enableTable = new T_ZK_RESOURCE_DAL().Get_RESOURCE_Table_By_TableAName_List(enableTableNames, accesstype);
                    // Null is returned for no rows, for no usable T entries and for an empty
                    // resource result alike, so callers have to check for null.
                    if (enableTable.Rows.Count > 0)
                        return enableTable;
                    else
                        return null;
                }
                else
                    return null;
            }
            return null;
        }

        /// <summary>
        /// 获取设定的允许的权限，得到 Dictionary，其中key是tableaname: 资源表的中文名；value是list，其中包好权限表 及其 对应的 列中文名
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<string>> Get_Enable_Column_From_Resource_By_Ritem(string _subRoleId)
        {
            DataTable resultTable = Get_SubRole_C_Table_By_SubRoleId(_subRoleId);
            if (resultTable.Rows.Count > 0)
            {
                // Maps each table name to its column parts, each ending in "|", e.g. "ABC" ->
                // "名称|编号|". "禁止" parts are gathered apart and used for a table with no "允许"
                // part.
                Dictionary<string, string> TableANameAndColumnName = new Dictionary<string, string>();
                Dictionary<string, string> TableANameAndDenyColumnName = new Dictionary<string, string>();
                foreach (DataRow row in resultTable.Rows)
                {
                    if (row["ritem"] != DBNull.Value && row["ritem"] != null)
                    {
                        string ritem = row["ritem"].ToString();
                        string upper_s = ritem.Substring(0, 1).ToUpper();

                        // Only C rows are parsed. Text after the last A–Z letter is the column
                        // part: "cAbc名称" gives the table "ABC" and the column part "名称". An ritem
                        // that ends in a letter gives an empty column part, which is stored as a
                        // lone "|".
                        if ("C" == upper_s)
                        {
                            // =========> 权限属性－"允许"
                            if ("允许" == row["ritemlevel"].ToString().Trim())
                            {
                                // '作用范围'通过首字母得到了，现在扫掉
                                ritem = ritem.Substring(1);

                                // 转换成大写
                                ritem = ritem.ToUpper();

                                // 获取分隔出来的 资源表中文名，和 列名集合
                                int lastUpper = -1;
                                for (int i = 0; i < ritem.Length; i++)
                                {
                                    if (ritem[i] <= 'Z' && ritem[i] >= 'A')
                                    {
                                        lastUpper = i;
                                    }
                                }
                                if (lastUpper >= 0)
                                {
                                    lastUpper++;
                                    string tablename = ritem.Substring(0, lastUpper);
                                    // The same table can appear in many rows, so each new column
                                    // part is appended to that table's existing string instead of
                                    // replacing it.
                                    if (TableANameAndColumnName.Keys.Contains(tablename))
                                    {
                                        TableANameAndColumnName[tablename] = TableANameAndColumnName[tablename] +
                                                                             ritem.Substring(lastUpper) + "|";
                                    }
                                    else
                                    {
                                        TableANameAndColumnName.Add(tablename, ritem.Substring(lastUpper) + "|");
                                    }
                                }
                            }
                            else if ("禁止" == row["ritemlevel"].ToString().Trim())
                            {
                                // '作用范围'通过首字母得到了，现在扫掉
                                ritem = ritem.Substring(1);

                                // 转换成大写
                                ritem = ritem.ToUpper();

                                // 获取分隔出来的 资源表中文名，和 列名集合
                                int lastUpper = -1;
                                for (int i = 0; i < ritem.Length; i++)
                                {
                                    if (ritem[i] <= 'Z' && ritem[i] >= 'A')
                                    {
                                        lastUpper = i;
                                    }
                                }
                                if (lastUpper >= 0)
                                {
                                    lastUpper++;
                                    string tablename = ritem.Substring(0, lastUpper);
                                    if (TableANameAndDenyColumnName.Keys.Contains(tablename))
                                    {
                                        TableANameAndDenyColumnName[tablename] = TableANameAndDenyColumnName[tablename] +
                                                                             ritem.Substring(lastUpper) + "|";
                                    }
                                    else
                                    {
                                        TableANameAndDenyColumnName.Add(tablename, ritem.Substring(lastUpper) + "|");
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("访问权限只能是 '禁止' 或者 '允许'");
                            }
                        }
                    }
                }

                // 把字典的key 转换成 tableaname(str->str)
                if (TableANameAndColumnName.Keys.Count + TableANameAndDenyColumnName.Keys.Count > 0)
                {
                    Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
                    // Union lists each table once even when it has both allowed and denied
                    // entries.
                    foreach (string item_tablename in TableANameAndColumnName.Keys.Union(TableANameAndDenyColumnName.Keys))
                    {
                        // Example: "ABC" with allowed "名称|" and denied "编号|" is looked up as 允许
                        // with "名称|" only, while "DEF" with only denied "状态|" is looked up as 禁止
                        // with "状态|".
                        string accesstype = TableANameAndColumnName.Keys.Contains(item_tablename) ? "允许" : "禁止";
                        string columnNames = "允许" == accesstype ? TableANameAndColumnName[item_tablename] : TableANameAndDenyColumnName[item_tablename];
                        // The parsed table name is mapped to a resource table name, and that name
                        // becomes the result key. Two parsed names that map to the same resource
                        // name make result.Add throw ArgumentException. Unlike the table method,
                        // the column string is passed with its trailing "|" still on it.
                        string resourceTableName = new T_ZK_RESOURCE_DAL().Get_RESOURCE_TableName_By_TableAName(item_tablename);
                        List<string> cFieldList = new T_ZK_COLUMN_DAL().Get_RESOURCE_Table_By_TableAName_List(resourceTableName, columnNames,accesstype);
                        result.Add(resourceTableName, cFieldList);
                    }
                    return result;
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// 获取设定的允许的权限，得到 Dictionary，其中key是tableaname: 资源表的中文名；value是list，其中包好权限表 及其 对应的 允许的列
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string,string>> Get_Enable_Rows_From_Resource_By_Ritem(string _subRoleId)
        {
            // Only V rows are parsed here. Allowed and denied values go into one string per table,
            // and each value's level is tracked separately in the accesstype map.
            DataTable resultTable = Get_SubRole_C_Table_By_SubRoleId(_subRoleId);
            if (resultTable.Rows.Count > 0)
            {
                Dictionary<string, string> TableANameAndColumnName = new Dictionary<string, string>();
                // The level of each row value, keyed by table name + "|" + value; "禁止" wins over
                // "允许" for a value listed both ways.
                Dictionary<string, string> accesstype = new Dictionary<string, string>();
                foreach (DataRow row in resultTable.Rows)
                {
                    if (row["ritem"] != DBNull.Value && row["ritem"] != null)
                    {
                        string ritem = row["ritem"].ToString();
                        string upper_s = ritem.Substring(0, 1).ToUpper();

                        if ("V" == upper_s)
                        {
                            // =========> 权限属性－"允许"
                            if ("允许" == row["ritemlevel"].ToString().Trim())
                            {
                                // '作用范围'通过首字母得到了，现在扫掉
                                ritem = ritem.Substring(1);

                                // 转换成大写
                                ritem = ritem.ToUpper();

                                // 获取分隔出来的 资源表中文名，和 列名集合
                                int lastUpper = -1;
                                for (int i = 0; i < ritem.Length; i++)
                                {
                                    if (ritem[i] <= 'Z' && ritem[i] >= 'A')
                                    {
                                        lastUpper = i;
                                    }
                                }
                                if (lastUpper >= 0)
                                {
                                    lastUpper++;
                                    string tablename = ritem.Substring(0, lastUpper);
                                    string rowKey = tablename + "|" + ritem.Substring(lastUpper);
                                    // Example: row "vABC1" 禁止 followed by "vABC1" 允许 — the first
                                    // sets "ABC|1" to 禁止, and the second finds the key already
                                    // present and leaves it. In the reverse order, the deny line
                                    // below overwrites the earlier 允许.
                                    if (!accesstype.ContainsKey(rowKey))
                                        accesstype[rowKey] = "允许";
                                    // A value listed twice is appended twice, as in "1|1|", and
                                    // those duplicates collapse later when the string is split
                                    // into the dictionary.
                                    if (TableANameAndColumnName.Keys.Contains(tablename))
                                    {
                                        TableANameAndColumnName[tablename] = TableANameAndColumnName[tablename] +
                                                                             ritem.Substring(lastUpper) + "|";
                                    }
                                    else
                                    {
                                        TableANameAndColumnName.Add(tablename, ritem.Substring(lastUpper) + "|");
                                    }
                                }
                            }
                            else if ("禁止" == row["ritemlevel"].ToString().Trim())
                            {
                                // '作用范围'通过首字母得到了，现在扫掉
                                ritem = ritem.Substring(1);

                                // 转换成大写
                                ritem = ritem.ToUpper();

                                // 获取分隔出来的 资源表中文名，和 列名集合
                                int lastUpper = -1;
                                for (int i = 0; i < ritem.Length; i++)
                                {
                                    if (ritem[i] <= 'Z' && ritem[i] >= 'A')
                                    {
                                        lastUpper = i;
                                    }
                                }
                                if (lastUpper >= 0)
                                {
                                    lastUpper++;
                                    string tablename = ritem.Substring(0, lastUpper);
                                    accesstype[tablename + "|" + ritem.Substring(lastUpper)] = "禁止";
                                    if (TableANameAndColumnName.Keys.Contains(tablename))
                                    {
                                        TableANameAndColumnName[tablename] = TableANameAndColumnName[tablename] +
                                                                             ritem.Substring(lastUpper) + "|";
                                    }
                                    else
                                    {
                                        TableANameAndColumnName.Add(tablename, ritem.Substring(lastUpper) + "|");
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("访问权限只能是 '禁止' 或者 '允许'");
                            }
                        }
                    }
                }

                // 把字典的key 转换成 tableaname(str->str)
                if (TableANameAndColumnName.Keys.Count > 0)
                {
                    Dictionary<string, Dictionary<string,string>> result = new Dictionary<string, Dictionary<string,string>>();
                    foreach (string item_tablename in TableANameAndColumnName.Keys)
                    {
                        string resourceTableName = new T_ZK_RESOURCE_DAL().Get_RESOURCE_TableName_By_TableAName(item_tablename);
                        Dictionary<string, string> vItemDictionary = new Dictionary<string, string>();
                        // Splitting on "|" leaves an empty last piece, and empty values are also
                        // left by ritems that end in a letter; these are skipped below.
                        string[] vItemArray = TableANameAndColumnName[item_tablename].Split('|');
                        foreach (string item in vItemArray)
                        {
                            if (!string.IsNullOrEmpty(item))
                            {
                                // Every non-empty piece was recorded in accesstype when it was
                                // appended, so this lookup always finds its key.
                                vItemDictionary[item] = accesstype[item_tablename + "|" + item];
                            }
                        }
                        // A table left with no non-empty values is omitted, so the method can
                        // return an empty dictionary instead of null. Duplicate resource names
                        // make Add throw ArgumentException, as in the column method.
                        if (vItemDictionary.Count > 0)
                        {
                            result.Add(resourceTableName, vItemDictionary);
                        }
                    }
                    return result;
                }
                else
                    return null;
            }
            else
                return null;
        }
    }
}
