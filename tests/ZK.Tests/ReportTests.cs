/*
 * Checks of the monthly run report that StreetLightRunStatus_BLL builds from t_zk_c_mreport1 rows,
 * plus one check of the rendered Default.aspx page. Helper methods write a model, a device with a
 * short name, and a report row holding the first two days of a month. Each BLL test uses a random
 * project id, so only its own rows are reported. The report table has a name column, one column
 * per day from 1号 to 31号, a month total and a daily average. A sum row and an average row follow
 * the device rows.
 */
using System;
using System.Data;
using System.Net.Http;
using System.Text;
using Xunit;
using ZK_BLL;

namespace ZK.Tests
{
    public class ReportTests
    {
        private static int Model(string type)
        {
            return Db.Id("insert into t_zk_model (modeltype) values (@p0)", type);
        }

        private static int Device(string shortName)
        {
            return Db.Id("insert into t_zk_device (devicename, deviceaname) values (@p0, @p1)", Db.Unique("D"), shortName);
        }

        private static void Row(int project, int month, int device, int model, decimal day1, decimal day2)
        {
            // Every row is for year 2011 and index type 发电量, with data01 and data02 as the first
            // two days; the other days stay unset.
            Db.Scalar("insert into t_zk_c_mreport1 (cyear, cmonth, projectid, deviceid, modelid, indextype, data01, data02) values (2011, @p0, @p1, @p2, @p3, N'发电量', @p4, @p5)",
                month, project, device, model, day1, day2);
        }

        [Fact]
        public void The_page_shows_the_report_of_site_17_with_short_names_and_the_total_rows()
        {
            string name = Db.Unique("WEB");
            // Site 17 is the one the page reports, so this row must appear in its table.
            Row(17, 9, Device(name), Model("风机"), 12.5m, 7.5m);
            // ZK_SITE overrides the address of the running site; without it, a local default is
            // used.
            string site = Environment.GetEnvironmentVariable("ZK_SITE") ?? "http://127.0.0.1:8017/";
            string html;
            using (var http = new HttpClient())
                html = Encoding.UTF8.GetString(http.GetByteArrayAsync(site + "Default.aspx").Result);
            // Line breaks and tabs are stripped, so the three cells must sit next to each other in
            // the markup.
            Assert.Contains("<td>" + name + "</td><td>12.5</td><td>7.5</td>", html.Replace("\n", "").Replace("\t", "").Replace("\r", ""));
            Assert.Contains("设备名称", html);
            Assert.Contains("31号", html);
            Assert.Contains("日平均用电量(瓦时)", html);
            Assert.Contains("合计值：", html);
            Assert.Contains("平均值：", html);
        }

        [Fact]
        public void Component_report_keeps_rows_of_that_component_and_adds_sum_and_average_rows()
        {
            int project = new Random().Next(100000, 200000);
            int fan = Model("风机"), solar = Model("太阳能板");
            Row(project, 9, Device("F1"), fan, 1.04m, 1.04m);
            Row(project, 9, Device("F2"), fan, 3m, 0m);
            Row(project, 9, Device("S1"), solar, 100m, 100m);

            // The last argument keeps only 风机 rows, so the solar S1 row is dropped. F1, F2, the
            // sum row and the average row make four rows.
            DataTable dt = new StreetLightRunStatus_BLL().Get_Run_Report_Data(project.ToString(), "2011", "09", "发电量", "风机");

            Assert.Equal(4, dt.Rows.Count);
            Assert.Equal("设备名称", dt.Columns[0].ColumnName);
            Assert.Equal("1号", dt.Columns[1].ColumnName);
            Assert.Equal("31号", dt.Columns[31].ColumnName);
            Assert.Equal("共计用电量(瓦时)", dt.Columns[32].ColumnName);
            Assert.Equal("日平均用电量(瓦时)", dt.Columns[33].ColumnName);
            // There are 34 columns: the name, 31 days, the month total and the daily average.
            Assert.Equal(34, dt.Columns.Count);
            Assert.Equal("F1", dt.Rows[0]["设备名称"]);
            // 1.04 shows as 1.0, rounded to one decimal place.
            Assert.Equal(1.0m, dt.Rows[0]["1号"]);
            // The total rounds once, so two days of 1.04 give 2.1; September divides by 30.
            Assert.Equal(2.1m, dt.Rows[0]["共计用电量(瓦时)"]);
            // 2.1 / 30 is 0.07, which rounds to 0.1.
            Assert.Equal(0.1m, dt.Rows[0]["日平均用电量(瓦时)"]);
            Assert.Equal("合计值：", dt.Rows[2][0]);
            // Day 1 sums 1.04 and 3 to 4.04, which shows as 4.0.
            Assert.Equal(4.0m, Convert.ToDecimal(dt.Rows[2]["1号"]));
            Assert.Equal("平均值：", dt.Rows[3][0]);
            // Day 1 averages 4 over two devices, giving 2. Averaging the totals 2.1 and 3.0 gives
            // 2.55.
            Assert.Equal("2", dt.Rows[3]["1号"].ToString());
            Assert.Equal("2.55", dt.Rows[3]["共计用电量(瓦时)"].ToString());
        }

        [Fact]
        public void Plain_report_has_every_model_and_divides_february_by_28()
        {
            int project = new Random().Next(200000, 300000);
            Row(project, 2, Device("F1"), Model("风机"), 28m, 28m);
            Row(project, 2, Device("S1"), Model("太阳能板"), 0m, 0m);

            // No model argument is given, so both devices are listed: F1, S1, the sum row and the
            // average row.
            DataTable dt = new StreetLightRunStatus_BLL().Get_Run_Report_Data(project.ToString(), "2011", "2", "发电量");

            Assert.Equal(4, dt.Rows.Count);
            Assert.Equal(56.0m, dt.Rows[0]["共计用电量(瓦时)"]);
            // 56 over February's 28 days is 2.0.
            Assert.Equal(2.0m, dt.Rows[0]["日平均用电量(瓦时)"]);
            Assert.Equal("S1", dt.Rows[1]["设备名称"]);
        }

        [Fact]
        public void Report_by_sum_adds_up_a_device_across_its_fan_and_solar_rows()
        {
            int project = new Random().Next(300000, 400000);
            int device = Device("FS");
            Row(project, 5, device, Model("风机"), 10m, 0m);
            Row(project, 5, device, Model("太阳能板"), 21m, 0m);
            Row(project, 5, device, Model("灯"), 500m, 0m);

            // The by-sum report adds the 风机 and 太阳能板 rows of one device, 10 + 21 = 31, and leaves
            // the 灯 row of 500 out.
            DataTable dt = new StreetLightRunStatus_BLL().Get_Run_Report_Data_BySum(project.ToString(), "2011", "05", "发电量", "风机");

            Assert.Equal(3, dt.Rows.Count);
            Assert.Equal("FS", dt.Rows[0]["设备名称"]);
            Assert.Equal(31.0m, dt.Rows[0]["1号"]);
            // 31 over May's 31 days gives 1.0.
            Assert.Equal(1.0m, dt.Rows[0]["日平均用电量(瓦时)"]);
        }

        [Fact]
        public void Report_of_an_unknown_site_has_only_the_sum_and_average_rows()
        {
            // No rows exist for site -5, yet the sum and average rows are still added.
            DataTable dt = new StreetLightRunStatus_BLL().Get_Run_Report_Data("-5", "2011", "09", "发电量");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("合计值：", dt.Rows[0][0]);
        }
    }
}
