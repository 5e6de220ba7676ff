/*
 * Wraps SqlHelper calls behind static methods that pick one of two connection strings, read from
 * the ZKSQL and ZKSQL_New config entries when the class is first used. Overloads with a bool
 * argument, plus the Hashtable-based ExecuteNonQuery, run on ZKSQL_New, and all other methods run
 * on ZKSQL. DataTable getters return the first table of the DataSet, scalar and Has methods
 * interpret the first value, and the Hashtable overloads turn each key into an "@key" SqlParameter
 * before the call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections;

namespace ZK_DAL
{
    public class DataBaseHelper
    {
        /// <summary>
        /// Starts as "" and is replaced in the static constructor, which is the one place a
        /// readonly static field may still be assigned.
        /// </summary>
        public static readonly string connectionstring = "";
        public static readonly string connectionstring_New = "";
        static DataBaseHelper()
        {
            // If the ZKSQL entry is missing, the indexer yields null and ToString throws, so the
            // first use of any member fails with a TypeInitializationException; the same applies
            // to ZKSQL_New on the next line.
            connectionstring = ConfigurationManager.ConnectionStrings["ZKSQL"].ToString();
            connectionstring_New = ConfigurationManager.ConnectionStrings["ZKSQL_New"].ToString();
        }
        public static DataSet GetDataSet(string sql)
        {
            // The text is sent as-is with no parameters, so any values must already be part of the
            // SQL string.
            return SqlHelper.ExecuteDataset(connectionstring, CommandType.Text, sql);
        }
        //增加对新数据库的查找
        public static DataSet GetDataSet(string sql, bool isNewDB)
        {
            // isNewDB is never read here or in the other bool overloads: passing false still
            // selects ZKSQL_New, because the database is chosen by which overload is called.
            return SqlHelper.ExecuteDataset(connectionstring_New, CommandType.Text, sql);
        }
        public static DataTable GetDataTable(string sql)
        {
            DataSet ds = GetDataSet(sql);
            // A statement with no result set, such as a bare UPDATE, gives a DataSet with zero
            // tables, so callers get null and must check for it; with several result sets only the
            // first one is returned.
            if (ds.Tables.Count == 0)
            {
                return null;
            }
            return ds.Tables[0];
        }
        public static DataTable GetDataTable(string sql, bool isNewDB)
        {
            DataSet ds = GetDataSet(sql, isNewDB);
            if (ds.Tables.Count == 0)
            {
                return null;
            }
            return ds.Tables[0];
        }
        //带参数的查询
        public static DataTable GetDataTable(string sql, params SqlParameter[] commandParameters)
        {
            // Parameters pass through unchanged, so their names must match the @ placeholders in
            // sql.
            DataSet ds = SqlHelper.ExecuteDataset(connectionstring, CommandType.Text, sql, commandParameters);
            if (ds.Tables.Count == 0)
            {
                return null;
            }
            return ds.Tables[0];
        }
        //带参数的新库查询
        public static DataTable GetDataTable(string sql, bool isNewDB, params SqlParameter[] commandParameters)
        {
            DataSet ds = SqlHelper.ExecuteDataset(connectionstring_New, CommandType.Text, sql, commandParameters);
            if (ds.Tables.Count == 0)
            {
                return null;
            }
            return ds.Tables[0];
        }
        public static object GetDataScalar(string sql)
        {
            // Returns the first column of the first row as an object; a missing row or NULL value
            // is handed back in whatever form SqlHelper returns it.
            return SqlHelper.ExecuteScalar(connectionstring, CommandType.Text, sql);
        }
        //带参数的查询（返回Object）
        public static object GetDataScalar(string sql, params SqlParameter[] commandParameters)
        {
            return SqlHelper.ExecuteScalar(connectionstring, CommandType.Text, sql, commandParameters);
        }
        //增加对新库的操作
        public static object GetDataScalar(string sql, bool isNewDB)
        {
            return SqlHelper.ExecuteScalar(connectionstring_New, CommandType.Text, sql);
        }
        //增加对新库的操作，增加一个字段查询（返回Object）
        public static object GetDataScalar(string sql, bool isNewDB, params SqlParameter[] commandParameters)
        {
            return SqlHelper.ExecuteScalar(connectionstring_New, CommandType.Text, sql, commandParameters);
        }
        //增加对新库的操作，增加一个字段查询（返回Object）
        public static object GetDataScalar(string sql, bool isNewDB, Hashtable params_Hashtable)
        {
            // Unlike the other scalar overloads, this one maps null and DBNull to "", so callers
            // get either the value or an empty string, never null.
            object reObj = null;

            if (params_Hashtable.Count > 0)
            {
                int i = 0;
                // The array is sized to Count and the foreach fills it slot by slot. Hashtable
                // keys are unique, so no two parameters share a name, and the unspecified
                // enumeration order does not matter because parameters bind by name. For example,
                // {"deviceid": 5} becomes one SqlParameter "@deviceid" with value 5.
                SqlParameter[] parameters = new SqlParameter[params_Hashtable.Count];
                //HashTable转换为SqlParameter[]参数集合
                foreach (DictionaryEntry de in params_Hashtable)
                {
                    parameters[i] = new SqlParameter("@" + de.Key.ToString(), de.Value);
                    i++;
                }
                reObj = SqlHelper.ExecuteScalar(connectionstring_New, CommandType.Text, sql, parameters);
            }
            else
            {
                // An empty Hashtable sends the SQL with no parameters at all.
                reObj = SqlHelper.ExecuteScalar(connectionstring_New, CommandType.Text, sql);
            }
            if (reObj == null || Convert.IsDBNull(reObj))
                return "";
            return reObj;
        }
        public static int ExecuteNonQuery(string sql)
        {
            // Returns the row count from SqlHelper unchanged, unlike the Hashtable overload below,
            // which reduces it to a bool.
            return SqlHelper.ExecuteNonQuery(connectionstring, CommandType.Text, sql);
        }
        //增加对新库的查询
        public static int ExecuteNonQuery(string sql, bool isNewDB)
        {
            return SqlHelper.ExecuteNonQuery(connectionstring_New, CommandType.Text, sql);
        }
        //存在返回true，不存在返回false
        public static bool Has(string sql)
        {
            // Meant for count(*) or 1/0 queries: a result of 3 gives true and 0 gives false, while
            // no row or NULL gives false before ObjToInt is reached.
            object obj = SqlHelper.ExecuteScalar(connectionstring, CommandType.Text, sql);
            if (obj == null || Convert.IsDBNull(obj))
                return false;
            if (CommonHelper.ObjToInt(obj) == 0)
                return false;
            return true;
        }
        //增加对新库的操作:存在返回true，不存在返回false
        public static bool Has(string sql, bool isNewDB)
        {
            object obj = SqlHelper.ExecuteScalar(connectionstring_New, CommandType.Text, sql);
            if (obj == null || Convert.IsDBNull(obj))
                return false;
            if (CommonHelper.ObjToInt(obj) == 0)
                return false;
            return true;
        }

        //增加对新库的操作:存在返回true，不存在返回false
        public static bool Has(string sql, bool isNewDB, Hashtable params_Hashtable)
        {
            object obj = null;

            if (params_Hashtable.Count > 0)
            {
                int i = 0;
                SqlParameter[] parameters = new SqlParameter[params_Hashtable.Count];
                //HashTable转换为SqlParameter[]参数集合
                foreach (DictionaryEntry de in params_Hashtable)
                {
                    parameters[i] = new SqlParameter("@" + de.Key.ToString(), de.Value);
                    i++;
                }
                obj = SqlHelper.ExecuteScalar(connectionstring_New, CommandType.Text, sql, parameters);
            }
            else
            {
                obj = SqlHelper.ExecuteScalar(connectionstring_New, CommandType.Text, sql);
            }

            // Uses the same reading rules as Has(string), applied to ZKSQL_New with the Hashtable
            // turned into @-prefixed parameters.
            if (obj == null || Convert.IsDBNull(obj))
                return false;
            if (CommonHelper.ObjToInt(obj) == 0)
                return false;
            return true;
        }

        public static bool ExecuteProcedure(string procName, Hashtable params_Hashtable)
        {
            // Runs procName as a stored procedure on ZKSQL, not on ZKSQL_New. Success means a
            // positive affected-row count, so a procedure that reports no count (ADO.NET gives -1)
            // returns false even when it ran.
            int rlt = 0;

            if (params_Hashtable.Count > 0)
            {
                int i = 0;
                SqlParameter[] parameters = new SqlParameter[params_Hashtable.Count];
                //HashTable转换为SqlParameter[]参数集合
                foreach (DictionaryEntry de in params_Hashtable)
                {
                    parameters[i] = new SqlParameter("@" + de.Key.ToString(), de.Value);
                    i++;
                }

                rlt = SqlHelper.ExecuteNonQuery(connectionstring, CommandType.StoredProcedure, procName, parameters);
            }
            else
            {
                rlt = SqlHelper.ExecuteNonQuery(connectionstring, CommandType.StoredProcedure, procName);
            }

            return rlt > 0;
        }

        // 一般sql语句，可以有很多参数，所有参数组成一个HashTable，通过循环重新组成一个SqlParameter对象
        public static bool ExecuteNonQuery(string sql, Hashtable params_Hashtable)
        {
            // Although it takes no bool argument, this overload runs on ZKSQL_New. It returns true
            // when at least one row was affected, so an UPDATE that matches no row gives false.
            int rlt = 0;

            if (params_Hashtable.Count > 0)
            {
                int i = 0;
                SqlParameter[] parameters = new SqlParameter[params_Hashtable.Count];
                //HashTable转换为SqlParameter[]参数集合
                foreach (DictionaryEntry de in params_Hashtable)
                {
                    parameters[i] = new SqlParameter("@" + de.Key.ToString(), de.Value);
                    i++;
                }

                rlt = SqlHelper.ExecuteNonQuery(connectionstring_New, CommandType.Text, sql, parameters);
            }
            else
            {
                rlt = SqlHelper.ExecuteNonQuery(connectionstring_New, CommandType.Text, sql);
            }

            return rlt > 0;
        }
 
    }
}
