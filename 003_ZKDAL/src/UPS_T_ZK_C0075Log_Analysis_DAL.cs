/*
 * Fetches a result table from the dbo.UPS_T_ZK_C0075Log_Analysis stored procedure on
 * connectionstring. It passes the dates one and two days before the client's today as integers and
 * returns only the first result set.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace ZK_DAL
{
    public class UPS_T_ZK_C0075Log_Analysis_DAL
    {
        public DataTable Get_UPS_T_ZK_C0075Log_Analysis_ByDate()
        {
            // 当前查询客户端时间 减一天
            string date485currentDate = DateTime.Today.AddDays(-1).ToString("yyMMdd");
            SqlParameter parm485CurrentDate = new SqlParameter("@currentDate", SqlDbType.Int);
            // The yyMMdd digits are parsed as base 16, so each two-digit field fills one byte of
            // the integer, e.g. the digits 123456 give 0x123456.
            parm485CurrentDate.Value = Convert.ToInt32(date485currentDate, 16);

            // 当前查询客户端时间 减两天
            string date485yesterdayDate = DateTime.Today.AddDays(-2).ToString("yyMMdd");
            SqlParameter parm485YesterdayDate = new SqlParameter("@yesterdayDate", SqlDbType.Int);
            parm485YesterdayDate.Value = Convert.ToInt32(date485yesterdayDate, 16);

            // 查询数据
            DataSet ds = SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring, CommandType.StoredProcedure, "dbo.UPS_T_ZK_C0075Log_Analysis", parm485CurrentDate, parm485YesterdayDate);
            return ds.Tables[0];
        }
    }
}
