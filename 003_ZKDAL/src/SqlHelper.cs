/*
 * Static helpers that each run one SQL Server command through System.Data.SqlClient and return a
 * filled DataSet, the first scalar value or an affected-row count. All three build the command
 * through PrepareCommand and dispose it with its connection. Before returning, each clears the
 * command's parameter collection, so the caller's SqlParameter objects can be passed to a later
 * call.
 */
using System.Data;
using System.Data.SqlClient;

namespace ZK_DAL
{
    /// <summary>
    /// Runs one command on its own connection, opened and closed for each call.
    /// </summary>
    public class SqlHelper
    {
        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            using (SqlCommand cmd = PrepareCommand(con, commandType, commandText, commandParameters))
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                DataSet ds = new DataSet();
                // No Open call is needed here, because SqlDataAdapter.Fill opens a closed
                // connection itself and closes it again when done.
                da.Fill(ds);
                // A SqlParameter can belong to only one SqlParameterCollection at a time. Clearing
                // the collection frees these parameters for reuse in another command.
                cmd.Parameters.Clear();
                return ds;
            }
        }

        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            using (SqlCommand cmd = PrepareCommand(con, commandType, commandText, commandParameters))
            {
                con.Open();
                // Returns null when the query yields no rows, and DBNull.Value when the first cell
                // holds SQL NULL.
                object result = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return result;
            }
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            using (SqlCommand cmd = PrepareCommand(con, commandType, commandText, commandParameters))
            {
                con.Open();
                int rows = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return rows;
            }
        }

        private static SqlCommand PrepareCommand(SqlConnection con, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand(commandText, con);
            cmd.CommandType = commandType;
            if (commandParameters != null)
            {
                foreach (SqlParameter p in commandParameters)
                {
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }
    }
}
