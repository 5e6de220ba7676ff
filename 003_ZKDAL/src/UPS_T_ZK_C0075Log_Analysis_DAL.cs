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
            // The digits of yyMMdd are read as hex, so 240517 becomes 0x240517, matching the byte
            // layout of the date column used elsewhere.
            int tempValue485CurrentDate = Convert.ToInt32(date485currentDate, 16);
            SqlParameter parm485CurrentDate = new SqlParameter("@currentDate", SqlDbType.Int);
            parm485CurrentDate.Value = tempValue485CurrentDate;

            // 当前查询客户端时间 减两天
            string date485yesterdayDate = DateTime.Today.AddDays(-2).ToString("yyMMdd");
            int tempValue485YesterdayDate = Convert.ToInt32(date485yesterdayDate, 16);
            SqlParameter parm485CurrentDateYesterdayDate = new SqlParameter("@yesterdayDate", SqlDbType.Int);
            parm485CurrentDateYesterdayDate.Value = tempValue485YesterdayDate;

            // 查询数据
            DataSet ds = SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring, CommandType.StoredProcedure, "dbo.UPS_T_ZK_C0075Log_Analysis", parm485CurrentDate, parm485CurrentDateYesterdayDate);
            return ds.Tables[0];
        }
    }
}
