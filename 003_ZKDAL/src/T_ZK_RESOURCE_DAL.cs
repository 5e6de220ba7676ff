/*
 * Reads the resource table, which pairs each table name with a Chinese name and a short letter
 * code, by building SQL text and passing it to DataBaseHelper. String arguments are spliced in
 * quoted, after SqlValue.Text doubles their single quotes. No method here uses command parameters.
 * Lookups go by full table name, by a single short code, or by a '|'-separated list of codes that
 * is either included or excluded.
 */
using System;
using System.Linq;
using System.Text;

using System.Data;
using System.Data.SqlClient;

using ZK_Entity;

namespace ZK_DAL
{
    public class T_ZK_RESOURCE_DAL
    {
        /// <summary>
        /// Resource表中获得精简列的数据信息
        /// </summary>
        /// <returns></returns>
        public DataTable Get_RESOURCE_Table_PartColumn()
        {
            string sql = @"select 
                               [tablename]       -- 数据表名
                              ,[tabelcname]      -- 数据表中文名
                              ,[tableaname]      -- 数据表简名字母
                          from [dbo].[t_zk_resource] 
                          ";

            // Returns every row, but only the three name columns.
            return DataBaseHelper.GetDataTable(sql, true);
        }

        /// <summary>
        /// 根据TableName从Resource表中获得全部数据的信息
        /// </summary>
        /// <returns></returns>
        public DataTable Get_RESOURCE_Table_By_TableName(string _tableName)
        {
            // A null name reaches the concatenation as null, which C# treats as an empty string,
            // so the filter becomes [tablename] = '' rather than IS NULL.
            string sql = @"select 
                               [tablename]       -- 数据表名
                              ,[tabelcname]      -- 数据表中文名
                              ,[tableaname]      -- 数据表简名字母
                              ,[createdatetime]  -- 创建时间
                              ,[createuserid]    -- 创建人id
                              ,[updatetime]      -- 最后修改时间
                              ,[updateuserid]    -- 最后修改人id
                              ,[flag]            -- 删除标志
                          from [dbo].[t_zk_resource] 
                          where [tablename] = '" + SqlValue.Text(_tableName) + "'";

            return DataBaseHelper.GetDataTable(sql, true);
        }

        /// <summary>
        /// 返回该编码对应的数据表名
        /// </summary>
        /// <param name="_tableAname"></param>
        /// <returns></returns>
        public string Get_RESOURCE_TableName_By_TableAName(string _tableAname)
        {
            string sql = @"select [tablename]       -- 数据表名
                          from [dbo].[t_zk_resource] 
                          where [tableaname] = '" + SqlValue.Text(_tableAname) + "'";

            // A null from the helper is passed on as null, and any other result is cast to string.
            object is_tableName = DataBaseHelper.GetDataScalar(sql, true);

            if (is_tableName == null)
            {
                return null;
            }
            else
            {
                return (string)is_tableName;
            }
        }

        /// <summary>
        /// 功能菜单表信息 字段
        /// </summary>
        /// <param name="_tableAName_List"></param>
        /// <param name="_isAllow"></param>
        /// <returns></returns>
        public DataTable Get_RESOURCE_Table_By_TableAName_List(string _tableAName_List, string _isAllow)
        {
            // 从指定的子角色数据中 获得全部的R级项
            if (string.IsNullOrEmpty(_tableAName_List))
            {
                return null;
            }

            // Each segment becomes one quoted literal, empty segments included, so "A||B" gives
            // 'A','','B'.
            string[] tableAName_List = _tableAName_List.Split('|');

            StringBuilder sB = new StringBuilder("");
            foreach (string tableAName in tableAName_List)
            {
                sB.Append("'" + SqlValue.Text(tableAName) + "',");
            }
            // Split on a non-empty string always yields at least one element, so the builder
            // always ends in a comma and this cut removes exactly that comma. For example, "A|B"
            // gives 'A','B'.
            string tableANames = sB.ToString().Substring(0, sB.Length - 1);        // 获得格式化字符串

            string sql = "";
            // 允许 selects the listed codes and 禁止 selects every other code; both checks are exact
            // string comparisons.
            if ("允许" == _isAllow)
            {
                sql = @"
                    select [tablename]       -- 数据表名
                          ,[tabelcname]      -- 数据表中文名
                          ,[tableaname]      -- 数据表简名字母
                          ,[createdatetime]  -- 创建时间
                          ,[createuserid]    -- 创建人id
                          ,[updatetime]      -- 最后修改时间
                          ,[updateuserid]    -- 最后修改人id
                          ,[flag]            -- 删除标志
                      from [dbo].[t_zk_resource]
                     where [tableaname] in (" + tableANames + ")";
            }
            if ("禁止" == _isAllow)
            {
                sql = @"
                    select [tablename]       -- 数据表名
                          ,[tabelcname]      -- 数据表中文名
                          ,[tableaname]      -- 数据表简名字母
                          ,[createdatetime]  -- 创建时间
                          ,[createuserid]    -- 创建人id
                          ,[updatetime]      -- 最后修改时间
                          ,[updateuserid]    -- 最后修改人id
                          ,[flag]            -- 删除标志
                      from [dbo].[t_zk_resource]
                     where [tableaname] not in (" + tableANames + ")";
            }

            // Any other _isAllow value leaves sql empty, so the method returns null, the same
            // result as for an empty list.
            if (sql == "")
            {
                return null;
            }
            return DataBaseHelper.GetDataTable(sql, true);
        }
    }
}
