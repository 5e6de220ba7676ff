/*
 * Checks the alarm popup for a fresh controller with two unhandled records. The popup string shows
 * the newest record's id, its warnings and its time. Once that alarm is handled, the string shows
 * the older record instead.
 */
using System;
using System.Data;
using Xunit;
using ZK_BLL;

namespace ZK.Tests
{
    public class AlarmTests
    {
        [Fact]
        public void The_newest_unhandled_alarm_pops_up_until_it_is_handled()
        {
            string mac = Db.Unique("M");
            int[] ids = Db.ProjectWithController(mac);
            int older = Db.Record(mac, new DateTime(2099, 1, 1), 0, 1, 0, 0);
            int newest = Db.Record(mac, new DateTime(2099, 1, 2, 8, 0, 0), 1, 0, 0, 1);
            var bll = new ArtDialog_BLL();

            string text = bll.Get_ArtDialog_String();
            // The newest record sets the light and wind flags, and the text lists the fan warning
            // before the light warning.
            Assert.StartsWith(newest + "|风机异常警告!<br/>负载主灯异常警告!<br/>", text);
            Assert.EndsWith(new DateTime(2099, 1, 2, 8, 0, 0).ToString(), text);

            DataRow row = bll.Get_ArtDialog_Data_By_Id(newest.ToString());
            Assert.Equal(ids[0], row["projectid"]);
            Assert.Equal(ids[1], row["deviceid"]);
            Assert.Equal(DBNull.Value, row["VBattery"]);

            Assert.True(bll.Set_Add_Alarmhandle_Data_By_ID(newest.ToString(), true, "1", "2099-01-03 09:00:00"));
            Assert.StartsWith(older + "|蓄电池异常警告!<br/>", bll.Get_ArtDialog_String());
            Assert.Equal(1, Db.Scalar("select handled from t_zk_c005alog where id = @p0", newest));
            Assert.Equal(true, Db.Scalar("select alarmofyes from t_zk_alarmhandle where alarmid = @p0", newest));
            // Handles the older alarm too, and its result is not checked.
            bll.Set_Add_Alarmhandle_Data_By_ID(older.ToString(), false, "1", "2099-01-03 09:00:00");
        }
    }
}
