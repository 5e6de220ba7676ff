using System;
using System.Data.SqlClient;
using ZK_DAL;

namespace ZK.Tests
{
    /// <summary>Puts rows in through SqlClient, the way the data layer reaches the database.</summary>
    internal static class Db
    {
        public static object Scalar(string sql, params object[] values)
        {
            var parameters = new SqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++)
                parameters[i] = new SqlParameter("@p" + i, values[i] ?? DBNull.Value);
            return SqlHelper.ExecuteScalar(DataBaseHelper.connectionstring, System.Data.CommandType.Text, sql, parameters);
        }

        /// <summary>Runs an insert and returns the new identity.</summary>
        public static int Id(string insert, params object[] values)
        {
            return Convert.ToInt32(Scalar(insert + "; select @@IDENTITY as 'id'", values));
        }

        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>A project with one device whose controller has the given MAC.</summary>
        public static int[] ProjectWithController(string mac, string admindivision = null)
        {
            int project = Id("insert into t_zk_project (projectaname, admindivision, projectamount) values (@p0, @p1, 5)", Unique("P"), admindivision);
            int device = Id("insert into t_zk_device (devicename, deviceaname, deviceprojectid) values (@p0, @p1, @p2)", Unique("D"), Unique("A"), project);
            Id("insert into t_zk_component (deviceid, componenttype, componentmac, componentstate) values (@p0, N'控制器', @p1, N'正常')", device, mac);
            return new[] { project, device };
        }

        /// <summary>A collected record of the controller; flags are B197WarnLight, B198WarnBattery, B200WarnSolar, B201WarnWind.</summary>
        public static int Record(string mac, DateTime time, int light, int battery, int solar, int wind, byte[] regbuff = null)
        {
            return Id("insert into t_zk_c005alog (device, updatetime, DateTimeCurrent, B197WarnLight, B198WarnBattery, B200WarnSolar, B201WarnWind, regbuff) values (@p0, @p1, @p1, @p2, @p3, @p4, @p5, @p6)",
                mac, time, light, battery, solar, wind, regbuff);
        }
    }
}
