/*
 * Database-backed checks of controller exception rows and monthly project totals through their DAL
 * classes. The file also has in-memory checks of the DataTable JSON converter and the byte and
 * string conversions. Each database test scopes its reads by a random project id or year, so its
 * counts only see its own rows.
 */
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Xunit;
using ZK_DAL;
using ZK_Entity;

namespace ZK.Tests
{
    public class MiscTests
    {
        [Fact]
        public void Controller_exceptions_are_inserted_with_blank_absent_fields_and_listed_by_project()
        {
            // The counts and row indexes below assume this id has no earlier rows, and the wide
            // random range makes a clash unlikely.
            int project = new Random().Next(1000000, 2000000);
            var dal = new TV_ZK_Controllerhandle_DAL();
            var entity = new T_ZK_Controllerhandle_Entity { Projectid = project, Deviceid = 3, Componentid = 4, Alarms = "过载", Alarmtime = "2011-09-01 10:00:00", Processed = true, Createuserid = 1 };
            Assert.Equal(1, dal.Insert_Controllerhandle_Table_By_ProjectId(entity));
            // Only Projectid is set here, so this row shows how absent fields come back.
            Assert.Equal(1, dal.Insert_Controllerhandle_Table_By_ProjectId(new T_ZK_Controllerhandle_Entity { Projectid = project }));

            Assert.Equal(2, dal.Get_Controllerhandle_Count(project.ToString()));
            DataTable rows = dal.Get_Controllerhandle_Table_By_ProjectId(project.ToString());
            Assert.Equal("过载", rows.Rows[0]["alarms"]);
            Assert.Equal(true, rows.Rows[0]["processed"]);
            // The absent time field reads back as an empty string, while the absent user id stays
            // DBNull.
            Assert.Equal("", rows.Rows[1]["handletime"]);
            Assert.Equal(DBNull.Value, rows.Rows[1]["createuserid"]);
            Assert.Equal(2, dal.Get_Controllerhandle_Table().Rows.Cast<DataRow>().Count(r => (int)r["projectid"] == project));
        }

        [Fact]
        public void Project_month_totals_are_inserted_with_unset_values_as_null_and_read_by_month()
        {
            int year = new Random().Next(3000, 9000);
            var entity = new T_ZK_Project_MReport_Entity
            {
                CYear = year.ToString(), CMonth = "8", ProjectTotal = 12, MileageTotal = 3.5m, LampTotal = 0, CheckTime = DateTime.MinValue,
                Checked = true, CreateDateTime = DateTime.Now, UpdateTime = DateTime.Now, CreateUserId = 1, UpdateUserId = 1, Flag = "0"
            };
            Assert.True(new T_ZK_Project_MReport_DAL().Insert_Single_All_Data(entity));

            DataRow row = new T_ZK_Project_MReport_DAL().Select_LastMonth_Total(year, 8).Rows.Cast<DataRow>().Single();
            Assert.Equal(12, row["projecttotal"]);
            Assert.Equal(3.5m, row["mileagetotal"]);
            // LampTotal was set to 0 yet reads back as DBNull, so zero is stored as unset for this
            // field.
            Assert.Equal(DBNull.Value, row["lamptotal"]);
            // Month 9 of the same year has no row, which gives an empty table rather than null.
            Assert.Empty(new T_ZK_Project_MReport_DAL().Select_LastMonth_Total(year, 9).Rows.Cast<DataRow>());
        }

        [Fact]
        public void A_data_table_becomes_a_json_array_of_text_values()
        {
            var dt = new DataTable();
            dt.Columns.Add("id", typeof(int));
            dt.Columns.Add("name", typeof(string));
            dt.Rows.Add(1, "风机");
            dt.Rows.Add(2, null);
            // Every cell becomes a JSON string: the int 1 is written as "1" and the null name as
            // "".
            Assert.Equal("[{\"id\":\"1\",\"name\":\"风机\"},{\"id\":\"2\",\"name\":\"\"}]", JsonConvert.SerializeObject(dt, new DataTableConverter()));
            // CanRead is false, so the converter only writes and cannot be used to deserialize.
            Assert.False(new DataTableConverter().CanRead);
        }

        [Fact]
        public void Bytes_convert_to_hex_base64_and_bit_strings()
        {
            Assert.Equal("AE00CF", Byte_String_Convert.ToHexString(new byte[] { 0xAE, 0x00, 0xCF }));
            Assert.Equal("", Byte_String_Convert.ToHexString(null));
            Assert.Equal(new byte[] { 0xAE, 0x00, 0xCF }, Byte_String_Convert.HexToByte("AE00CF"));
            var convert = new Byte_String_Convert();
            // The text is encoded as UTF-8 before Base64, and decoding reverses both steps.
            Assert.Equal("6aOO5py6", convert.EncodeBase64ByUtf8("风机"));
            Assert.Equal("风机", convert.DecodeBase64Utf8("6aOO5py6"));
            // Input that is not Base64 comes back unchanged instead of throwing.
            Assert.Equal("not base64!", convert.DecodeBase64Utf8("not base64!"));
            // Each byte becomes eight bits, most significant first: 0x05 gives 00000101 and 0x80
            // gives 10000000.
            Assert.Equal("0000010110000000", Byte_String_Convert.ByteConvertString(new byte[] { 0x05, 0x80 }));
            // Only the first two bytes are used: 0x80 and 0x01 give the 16 bits, and the trailing
            // 0xFF is ignored.
            Assert.Equal("1000000000000001", Byte_String_Convert.Byte2ConvertString(new byte[] { 0x80, 0x01, 0xFF }));
        }
    }
}
