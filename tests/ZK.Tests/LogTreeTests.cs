/*
 * Database-backed checks of the log and code-tree readers. Each test writes its own rows with SQL,
 * then reads them back through Log_BLL or TreeTableBLL. The assertions look only at the rows the
 * test wrote, so rows from other tests or runs leave the outcome unchanged.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using ZK_BLL;

namespace ZK.Tests
{
    public class LogTreeTests
    {
        [Fact]
        public void Logs_of_today_are_listed_filtered_and_totalled()
        {
            // The module name is unique to this run, and every log assertion below filters on it.
            string module = Db.Unique("模块");
            Db.Id("insert into t_zk_log (logmodule, logfunction, logcontent, logdatetime) values (@p0, N'登录', N'a', getdate())", module);
            Db.Id("insert into t_zk_log (logmodule, logfunction, logcontent, logdatetime) values (@p0, N'退出', N'b', getdate())", module);
            // The third row is dated two days back, so it is the row that today's queries must
            // leave out.
            Db.Id("insert into t_zk_log (logmodule, logfunction, logcontent, logdatetime) values (@p0, N'登录', N'c', @p1)", module, DateTime.Now.AddDays(-2));
            var bll = new Log_BLL();

            Assert.Equal(2, bll.Get_LOG_With_Today().Rows.Cast<DataRow>().Count(r => r["logmodule"].ToString() == module));
            // Module plus function 登录 matches rows a and c. Only a is from today, so Single holds.
            Assert.Equal("a", bll.Get_LOG_With_Today(module, "登录").Rows.Cast<DataRow>().Single()["logcontent"]);
            // The expected count is 2, not 3, so the older row stays out of the per-module total
            // as well.
            Assert.Equal(2, bll.Get_Log_Total().Rows.Cast<DataRow>().Single(r => r["logmodule"].ToString() == module)["logtotal"]);
        }

        [Fact]
        public void Region_tree_has_the_codes_below_level_two_under_10_in_order()
        {
            // 10209 is written before 10208, so the IndexOf check in the loop shows that the
            // readers sort by code rather than by insert order.
            Db.Scalar("insert into t_zk_code (codeid, codename, codeaname, codelevel) values (N'10209', N'乙区', N'Y', 3)");
            Db.Scalar("insert into t_zk_code (codeid, codename, codeaname, codelevel) values (N'10208', N'甲区', N'J', 3)");
            Db.Scalar("insert into t_zk_code (codeid, codename, codeaname, codelevel) values (N'102', N'省', N'S', 2)");
            Db.Scalar("insert into t_zk_code (codeid, codename, codeaname, codelevel) values (N'20208', N'外', N'W', 3)");
            var bll = new TreeTableBLL();

            // All three readers must follow the same rules: the level-two code 102 is absent, and
            // so is 20208, which lies outside the 10 prefix.
            foreach (DataTable dt in new[] { bll.GetTreeTableAllData(), bll.Get_Area_Part_Data(), bll.Get_Admindivision_Data() })
            {
                var codes = dt.Rows.Cast<DataRow>().Select(r => (string)r["codeid"]).ToList();
                Assert.True(codes.IndexOf("10208") < codes.IndexOf("10209"));
                Assert.DoesNotContain("102", codes);
                Assert.DoesNotContain("20208", codes);
            }
            Assert.Equal("J", bll.Get_Area_Part_Data().Rows.Cast<DataRow>().First(r => (string)r["codeid"] == "10208")["codeaname"]);
        }
    }
}
