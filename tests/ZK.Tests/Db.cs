using System.Data.SqlClient;
using ZK_DAL;

namespace ZK.Tests
{
    /// <summary>Puts rows in through SqlClient, the way the data layer reaches the database.</summary>
    internal static class Db
    {
        public static object Scalar(string sql, params SqlParameter[] parameters)
        {
            return SqlHelper.ExecuteScalar(DataBaseHelper.connectionstring, System.Data.CommandType.Text, sql, parameters);
        }

        public static int Id(string insert)
        {
            return System.Convert.ToInt32(Scalar(insert + "; select @@IDENTITY as 'id'"));
        }
    }
}
