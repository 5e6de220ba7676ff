/*
 * Reads t_zk_column, which maps each table and column name to a Chinese name and a short name.
 * Every query passes true as the second argument of DataBaseHelper.GetDataTable.
 * Get_RESOURCE_Table_By_TableAName_List takes a pipe-separated list of short names, builds an IN
 * or NOT IN filter from it, and returns the real column names of one table. ViewInfo is a separate
 * holder for a view name and a key name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace ZK_DAL
{
    /// <summary>
    /// Both properties default to "" and are set together by the constructor; null values are
    /// stored as given.
    /// </summary>
    public class ViewInfo
    {
        private string _viewname = "";
        /// <summary>
        /// 视图名称
        /// </summary>
        public string ViewName
        {
            get { return _viewname; }
            set { _viewname = value; }
        }

        private string _keyname = "";
        /// <summary>
        /// 设备驱动字段(键)
        /// </summary>
        public string KeyName
        {
            get { return _keyname; }
            set { _keyname = value; }
        }

        public ViewInfo(string viewname, string keyname)
        {
            _viewname = viewname;
            _keyname = keyname;
        }
    }

        
    public class T_ZK_COLUMN_DAL
    {
        /// <summary>
        /// 获取表t_zk_column 所有数据(将[t_zk_column]表,全表扫描存放于缓床。为了用dataview 快速查询)
        /// 2014年12月5日，将[DataBaseHelper.GetDataTable(_sql)]改为[DataBaseHelper.GetDataTable(_sql,true)]
        /// </summary>
        /// <returns></returns>
        public DataTable Get_Table_All_Data()
        {
            // Returns every row, so callers can filter in memory with a DataView instead of
            // querying again.
            string _sql = @"select 
                               [tablename]          -- 数据表名
                              ,[columnname]         -- 字段名
                              ,[columncname]        -- 字段中文名
                              ,[columnaname]        -- 字段简名
                              ,[createdatetime]     -- 创建时间
                              ,[createuserid]       -- 创建人
                              ,[updatetime]         -- 最后修改时间
                              ,[updateuserid]       -- 最后修改人
                              ,[flag]               -- 删除标志
                          from [dbo].[t_zk_column]";
            return DataBaseHelper.GetDataTable(_sql,true);
        }

        /// <summary>
        /// 获取表t_zk_column 满足简称 = '' 的 数据(like '' ,只要是前面包含'')
        /// </summary>
        /// <param name="_columnaname"></param>
        /// <returns></returns>
        public DataTable Get_Table_Where_ColumnAName(string _columnaname)
        {
            // 增加一个 “%”，Sql 是 like '_columnaname%'
            _columnaname += "%";
            // Prefix match: an input of "ab" becomes like 'ab%'. Quotes are doubled, but a % or _
            // inside the input still acts as a LIKE wildcard.
            string _sql = @"select 
                              --[tablename]          -- 数据表名
                              --,[columnname],         -- 字段名
                              [columncname]        -- 字段中文名
                              ,[columnaname]        -- 字段简名
                              --,[flag]               -- 删除标志
                          from [dbo].[t_zk_column] 
                          where columnaname like '" + _columnaname.Replace("'", "''") + "'";
            return DataBaseHelper.GetDataTable(_sql,true);
        }



        /// <summary>
        /// 根据 data_client 端  资源表名  和 此表的 能看的 列名  得到此表 列名称的集合
        /// </summary>
        /// <param name="_tablename">data_client 端  资源表名</param>
        /// <param name="_columnaname_list">此表的 能看的 列名 </param>
        /// <returns>返回此表能看的列名集合 </returns>
        public List<string> Get_RESOURCE_Table_By_TableAName_List(string _tablename, string _columnaname_list,string _isAllow)
        {
            // A null or empty table name returns null before any query runs. The column list must
            // be non-null, or Split throws.
            if (string.IsNullOrEmpty(_tablename))
                return null;

            string[] _columnaname_array = _columnaname_list.Split('|');

            StringBuilder _columnInStr = new StringBuilder("");
            foreach (string _item in _columnaname_array)
            {
                // Each short name is quoted and escaped. For example, "a|b'c" builds
                // "'a','b''c',"; an empty list string yields "''," and so matches only empty short
                // names.
                _columnInStr.Append("'"+_item.Replace("'", "''") + "',");
            }

            // Removes the trailing comma left by the loop, for example "'a','b''c'".
            string _in = _columnInStr.ToString().Substring(0, _columnInStr.Length - 1);

            string _sql = "";

            // _isAllow must be exactly "允许" (keep listed names) or "禁止" (keep all other names).
            // Any other value leaves _sql empty, and the method returns null.
            if ("允许" == _isAllow)
            {
                _sql = @"select [columnname]         -- 字段名
                          from [dbo].[t_zk_column]
                     where [tablename] = '" + _tablename.Replace("'", "''") + @"' and  columnaname in (" + _in + ")";
            }
            if ("禁止" == _isAllow)
            {
                _sql = @"select [columnname]         -- 字段名
                          from [dbo].[t_zk_column]
                     where [tablename] = '" + _tablename.Replace("'", "''") + @"' and  columnaname not in (" + _in + ")";
            }

            if(_sql=="")
                return null;
            DataTable _dataTable = DataBaseHelper.GetDataTable(_sql,true);
            // Null is returned both when no row matches and when every matched name is null or
            // empty. Callers therefore never receive an empty list and must check for null.
            if (_dataTable.Rows.Count <= 0)
                return null;
            List<string> _Result = new List<string>();
            foreach (DataRow _item in _dataTable.Rows)
            {
                if (_item["columnname"] != System.DBNull.Value && !string.IsNullOrEmpty(_item["columnname"].ToString()))
                { 
                    _Result.Add(_item["columnname"].ToString());
                }
            }
            if(_Result.Count<=0)
                return null;
            return _Result;
        }
    }
}
