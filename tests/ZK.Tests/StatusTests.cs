/*
 * Checks of the street light run status, project statistics and fault statistics tables; RowOf
 * matches each table to its project. Run status rows count today's warnings per project and can be
 * filtered by an admin division prefix, after which the BLL keeps a total row. Fault statistics
 * count warning records and register flags for the month and average yesterday's fan running.
 * Register0019 builds the register buffer that some records carry.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using ZK_BLL;
using ZK_DAL;

namespace ZK.Tests
{
    public class StatusTests
    {
        private static DataRow RowOf(DataTable dt, int project)
        {
            // Throws unless exactly one row has the project id, so a duplicate row fails the test
            // too.
            return dt.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["projectID"]) == project);
        }

        private static byte[] Register0019(int value)
        {
            // Returns a 40-byte buffer holding the value big-endian in bytes 38 and 39, with all
            // other bytes zero: 0x0120 puts 0x01 at 38 and 0x20 at 39.
            var regbuff = new byte[40];
            regbuff[38] = (byte)(value >> 8);
            regbuff[39] = (byte)value;
            return regbuff;
        }

        [Fact]
        public void Run_status_counts_todays_warnings_of_each_project()
        {
            string mac = Db.Unique("M");
            int project = Db.ProjectWithController(mac, "1010109901")[0];
            Db.Record(mac, DateTime.Now, 0, 0, 1, 0);
            Db.Record(mac, DateTime.Now, 1, 0, 1, 0, Register0019(0x0100));
            // This record is three days old, so none of its values reach today's counts.
            Db.Record(mac, DateTime.Now.AddDays(-3), 0, 1, 1, 1);

            DataRow row = RowOf(new StreetLightRunStatus_BLL().GetStreetLightRunStatus_Data(), project);

            Assert.Equal("1010109901", row["admindivision"]);
            Assert.Equal(5, row["projectamount"]);
            Assert.Equal(2, row["warn_sunBoard_num"]);
            Assert.Equal(1, row["warn_light_num"]);
            Assert.Equal(0, row["warn_battery_num"]);
            Assert.Equal(0, row["warn_windMachine_num"]);
            Assert.Equal(1, row["warn_streetLight_num"]);
        }

        [Fact]
        public void Run_status_filters_on_the_tree_id_and_counts_its_rows()
        {
            int inside = Db.ProjectWithController(Db.Unique("M"), "1010209901")[0];
            int outside = Db.ProjectWithController(Db.Unique("M"), "1010309901")[0];
            var bll = new StreetLightRunStatus_BLL();
            // A new BLL has no total row until a status query has run.
            Assert.Null(bll.GetTotalRow_StreetLightRunStatus_Data());

            // 10102099 is the start of the inside division 1010209901 but not of the outside
            // division 1010309901.
            DataTable dt = bll.GetStreetLightRunStatus_Data("10102099");

            Assert.Contains(dt.Rows.Cast<DataRow>(), r => (int)r["projectID"] == inside);
            Assert.DoesNotContain(dt.Rows.Cast<DataRow>(), r => (int)r["projectID"] == outside);
            DataRow total = bll.GetTotalRow_StreetLightRunStatus_Data();
            Assert.Equal("汇总：", total["No"]);
            // The total row puts the label in No and the number of listed rows, as text, in
            // projectaname.
            Assert.Equal(dt.Rows.Count.ToString(), total["projectaname"]);
            // 101010 is the start of both divisions, so the shorter id also takes in the outside
            // project.
            Assert.Contains(bll.GetStreetLightRunStatus_Data("101010").Rows.Cast<DataRow>(), r => (int)r["projectID"] == outside);
        }

        [Fact]
        public void Project_statistics_count_roads_and_show_blank_fields_as_empty()
        {
            int owner = Db.Id("insert into t_zk_owner (ownername, owneraname) values (N'业主', N'业')");
            int project = Db.Id("insert into t_zk_project (projectaname, ownerid, projecttype) values (@p0, @p1, N'风光互补')", Db.Unique("P"), owner);
            Db.Id("insert into t_zk_road (roadname, roadlocation, roadprojectid) values (N'路1', N'东区', @p0)", project);
            Db.Id("insert into t_zk_road (roadname, roadlocation, roadprojectid) values (N'路2', N'西区', @p0)", project);

            DataRow row = RowOf(new Project_AND_Device_DAL().MyDataTable, project);

            // Two roads point at the project, so roadNum is 2.
            Assert.Equal(2, row["roadNum"]);
            Assert.Equal("业", row["owneraname"]);
            Assert.Equal("风光互补", row["projecttype"]);
            // The project was inserted without admindivision or uselife, and both come back as 空
            // rather than DBNull.
            Assert.Equal("空", row["admindivision"]);
            Assert.Equal("空", row["uselife"]);
        }

        [Fact]
        public void Fault_statistics_count_faults_distinct_0019_devices_and_the_fan_run()
        {
            string mac = Db.Unique("M"), other = Db.Unique("M");
            int[] ids = Db.ProjectWithController(mac);
            // Adds a second controller on the same device, so records from both macs count under
            // one project.
            Db.Id("insert into t_zk_component (deviceid, componenttype, componentmac) values (@p0, N'控制器', @p1)", ids[1], other);
            Db.Record(mac, DateTime.Now, 1, 0, 0, 0, Register0019(0x0100));
            Db.Record(mac, DateTime.Now, 0, 1, 0, 0, Register0019(0x0100));
            Db.Record(other, DateTime.Now, 0, 0, 0, 1, Register0019(0x0120));
            Db.Record(mac, DateTime.Now, 0, 0, 0, 0);
            // Formats the date as yyMMdd and reads those six digits as hex, so each byte holds two
            // date digits as written. day(1) is yesterday and day(2) the day before.
            Func<int, byte[]> day = d => Byte_String_Convert.HexToByte(DateTime.Today.AddDays(-d).ToString("yyMMdd"));
            // For mac, the counter reads 100 two days back and 160 yesterday, a rise of 60.
            Db.Id("insert into t_zk_c0075log (device, date, firstTime_Fan, lastTime_Fan) values (@p0, @p1, 0, 100)", mac, day(2));
            Db.Id("insert into t_zk_c0075log (device, date, firstTime_Fan, lastTime_Fan) values (@p0, @p1, 0, 160)", mac, day(1));
            // A counter that dropped from 65000 to 500 wrapped at 65535: 535 + 500.
            Db.Id("insert into t_zk_c0075log (device, date, firstTime_Fan, lastTime_Fan) values (@p0, @p1, 0, 65000)", other, day(2));
            Db.Id("insert into t_zk_c0075log (device, date, firstTime_Fan, lastTime_Fan) values (@p0, @p1, 0, 500)", other, day(1));

            DataRow row = RowOf(new BugStatisticsDAL().MyDataTable, ids[0]);

            Assert.Equal(3, row["C005ALog_day_count"]);
            Assert.Equal(3, row["C005ALog_month_count"]);
            Assert.Equal(1, row["C005ALog_month_Light_count"]);
            // Three records carry a register on two devices: mac twice with 0x0100 and other once
            // with 0x0120. The expected 2 counts devices, not records.
            Assert.Equal(2, row["regbuff_0019_8_month_count"]);
            // Of the two values, only 0x0120 has bit 5 set, and neither has bit 9 set.
            Assert.Equal(1, row["regbuff_0019_5_month_count"]);
            Assert.Equal(0, row["regbuff_0019_9_month_count"]);
            Assert.Equal("101010", row["admindivision"]);
            // The fan average covers both controllers: 60 for mac and 1035 for other.
            Assert.Equal((60f + 1035f) / 2, (float)row["yesterday_Fan_Avg"]);
            DataRow record = new V_Warning_0019_Bug_Record_DAL().GetWarning_0019_Bug_Record_WhereCurrentMonth_Convert().Rows.Cast<DataRow>().Single(r => (string)r["device"] == other);
            // The register bytes come back as four hex digits.
            Assert.Equal("0120", record["regbuff_0019"]);
        }
    }
}
