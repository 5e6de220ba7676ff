using System.Data;
using Xunit;
using ZK_BLL;

namespace ZK.Tests
{
    public class ReportTests
    {
        [Fact]
        public void Smoke()
        {
            int project = Db.Id("insert into t_zk_project (projectaname) values (N'报表项目')");
            int model = Db.Id("insert into t_zk_model (modeltype) values (N'风机')");
            int device = Db.Id("insert into t_zk_device (deviceaname, deviceprojectid) values (N'WT-1', " + project + ")");
            Db.Scalar("insert into t_zk_c_mreport1 (cyear, cmonth, projectid, deviceid, modelid, indextype, data01, data02) values (2011, 9, @p, @d, @m, N'发电量', 1.04, 1.04)",
                new System.Data.SqlClient.SqlParameter("@p", project), new System.Data.SqlClient.SqlParameter("@d", device), new System.Data.SqlClient.SqlParameter("@m", model));
            DataTable dt = new StreetLightRunStatus_BLL().Get_Run_Report_Data(project.ToString(), "2011", "09", "发电量", "风机");
            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal("WT-1", dt.Rows[0]["设备名称"]);
            Assert.Equal(2.1m, dt.Rows[0]["共计用电量(瓦时)"]);
        }
    }
}
