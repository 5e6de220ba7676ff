/*
 * Reads the V_Warning_0019_Bug_Record view from ZKSQL. For the current month, it expands each
 * row's regbuff_0019 bytes into a hex string plus single-digit flag columns. The conversion method
 * calls the current-month query and fills a new typed DataTable row by row, using
 * Byte_String_Convert for the byte formatting.
 */
using System;
using System.Data;


namespace ZK_DAL
{
    public class V_Warning_0019_Bug_Record_DAL
    {
        public DataTable GetWarning_0019_Bug_Record()
        {
            // Covers every month, sorted by project and then device.
            string sql = "select projectid,yearMonth,device,regbuff_0019 from V_Warning_0019_Bug_Record order by projectid,device";
            return DataBaseHelper.GetDataTable(sql);
        }
        /// <summary>
        /// 获取Buff占用标志全部为[FF]的记录(指定当前月)
        /// 【19读的Bug问题记录】[查看20读取时 回来的包是不是全是FF]
        /// </summary>
        /// <returns></returns>
        public DataTable GetWarning_0019_Bug_Record_WhereCurrentMonth()
        {
            // The month filter is the server's local clock formatted as "yyyy-MM" and compared
            // with yearMonth as text, so yearMonth must be stored in that same form.
            return DataBaseHelper.GetDataTable("select projectid,yearMonth,device,regbuff_0019 from V_Warning_0019_Bug_Record where yearMonth='" + DateTime.Now.ToString("yyyy-MM") + "' order by projectid,device");
        }
        /// <summary>
        /// 把Buff占用标志全部为[FF]的记录转换为展示BUG判断依据的表
        /// 【19读的Bug问题记录】[查看20读取时 回来的包是不是全是FF]
        /// </summary>
        /// <returns></returns>
        public DataTable GetWarning_0019_Bug_Record_WhereCurrentMonth_Convert()
        {
            DataTable dt_Source = GetWarning_0019_Bug_Record_WhereCurrentMonth();
            //=================查看数据集是否为空=========================
            if (dt_Source == null)
                return null;
            //==============新建Table================================
            DataTable dt_State = new DataTable();
            // The columns are typed, so a value that cannot convert to a column's type throws when
            // it is set; each regbuff_0019_* flag column holds one digit.
            dt_State.Columns.Add(new DataColumn("projectid", typeof(int)));
            dt_State.Columns.Add(new DataColumn("yearMonth", typeof(string)));
            dt_State.Columns.Add(new DataColumn("device", typeof(string)));
            dt_State.Columns.Add(new DataColumn("regbuff_0019", typeof(string)));
            dt_State.Columns.Add(new DataColumn("regbuff_0019_9", typeof(ushort)));
            dt_State.Columns.Add(new DataColumn("regbuff_0019_8", typeof(ushort)));
            dt_State.Columns.Add(new DataColumn("regbuff_0019_7or6", typeof(ushort)));
            dt_State.Columns.Add(new DataColumn("regbuff_0019_5", typeof(ushort)));
            //================================================================
            //遍历数据集
            foreach (DataRow dr in dt_Source.Rows)
            {
                DataRow dr_State = dt_State.NewRow();
                // Convert.ToInt32 throws on DBNull, so every row needs a projectid;
                // Convert.ToString turns DBNull into "" for the next two columns.
                dr_State["projectid"] = Convert.ToInt32(dr["projectid"]);
                dr_State["yearMonth"] = Convert.ToString(dr["yearMonth"]);
                dr_State["device"] = Convert.ToString(dr["device"]);
                // The buffer is shown as hex digits, e.g. bytes 0x01 0x20 as "0120".
                dr_State["regbuff_0019"] = Byte_String_Convert.ToHexString(dr["regbuff_0019"] as byte[]);

                // This cast throws if the column is DBNull, whereas the "as" above yields null;
                // both read the same value.
                byte[] bytes = (byte[])dr["regbuff_0019"];
                // Positions 6 to 10 of this string are read below, so it must be at least 11
                // characters long, or Substring throws.
                string str_binary = Byte_String_Convert.Byte2ConvertString(bytes);
                dr_State["regbuff_0019_9"] = Convert.ToUInt16(str_binary.Substring(6, 1));
                dr_State["regbuff_0019_8"] = Convert.ToUInt16(str_binary.Substring(7, 1));
                //第6字节模拟量的第7位和第8位，不管为01还是10，都代表是有模拟量，所以两位取或
                int regbuff_0019_7 = Convert.ToUInt16(str_binary.Substring(8, 1));
                int regbuff_0019_6 = Convert.ToUInt16(str_binary.Substring(9, 1));
                // Bitwise OR of the two digits: 0|1, 1|0 and 1|1 give 1, and 0|0 gives 0.
                dr_State["regbuff_0019_7or6"] = regbuff_0019_7 | regbuff_0019_6;

                dr_State["regbuff_0019_5"] = Convert.ToUInt16(str_binary.Substring(10, 1));
                dt_State.Rows.Add(dr_State);
            }
            return dt_State;
        }
    }
}
