/*
 * Reads t_zk_log rows, either all of them or only today's, optionally narrowed to one module and
 * function. It also fetches today's totals from the dbo.UPS_Log_Total stored procedure. The table
 * queries pass true to DataBaseHelper.GetDataTable. The totals call uses connectionstring_New and
 * returns only the first result set.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using ZK_Entity;

namespace ZK_DAL
{
    public class T_ZK_LOG_DAL
    {
        /// <summary>
        /// 通用-获取日志列表 全部数据
        /// </summary>
        /// <returns>日志列表 全部数据</returns>
        public DataTable Get_LOG_Table()
        {
            string cmdText = @"select
                            id,				--日志id
                            logmodule,		--系统名称
                            logfunction,	--功能名称
                            logcontent,		--操作内容
                            loguser,		--日志操作人
                            logdatetime		--日志发生时间
                            from t_zk_log";
            return DataBaseHelper.GetDataTable(cmdText,true);
        }
        /// <summary>
        /// 通用-获取日志列表 全部数据,筛选当天记录
        /// </summary>
        /// <returns>日志列表 全部数据,筛选当天记录</returns>
        public DataTable Get_LOG_Table_Where_Today()
        {
            // Style 112 turns both values into yyyymmdd text, so comparing them ignores the time
            // of day. "Today" is decided by the database server's getdate(), not by the client
            // clock.
            string cmdText = @"select
                            id,				--日志id
                            logmodule,		--系统名称
                            logfunction,	--功能名称
                            logcontent,		--操作内容
                            loguser,		--日志操作人
                            logdatetime		--日志发生时间
                            from t_zk_log
                            where convert(varchar(8),logdatetime,112)
                            =convert(varchar(8),getdate(),112)";
            return DataBaseHelper.GetDataTable(cmdText, true);
        }
        /// <summary>
        /// 通用-获取日志列表 全部数据,筛选当天记录
        /// </summary>
        /// <returns>日志列表 全部数据,筛选当天记录</returns>
        public DataTable Get_LOG_Table_Where_Today(string _logmodule, string _logfunction)
        {
            // Adds exact matches on module and function, with quotes doubled by SqlText. A null
            // argument matches only an empty value.
            string cmdText = @"select
                            id,				--日志id
                            logmodule,		--系统名称
                            logfunction,	--功能名称
                            logcontent,		--操作内容
                            loguser,		--日志操作人
                            logdatetime		--日志发生时间
                            from t_zk_log
                            where convert(varchar(8),logdatetime,112)
                            =convert(varchar(8),getdate(),112) 
                            and logmodule='" + SqlText(_logmodule) + @"' and logfunction='" + SqlText(_logfunction) + @"'";
            return DataBaseHelper.GetDataTable(cmdText, true);
        }
        /// <summary>
        /// 通用-获取今日统计数据（合计）
        /// </summary>
        /// <returns>统计数据</returns>
        public DataTable Get_UPS_Log_Total()
        {
            DataSet ds = SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring_New, CommandType.StoredProcedure, "dbo.UPS_Log_Total");
            return ds.Tables[0];
        }

        // 转义SQL字符串常量中的单引号
        private static string SqlText(string value)
        {
            // Same quote doubling as in T_ZK_COMPONENT_DAL: a'b becomes a''b, and null becomes an
            // empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }
    }
}
