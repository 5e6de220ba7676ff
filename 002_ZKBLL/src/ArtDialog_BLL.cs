/*
 * Builds the alert text for the real-time alarm popup and prepares single alarm rows for display,
 * both from the V_T_ZK_C005ALog_Sd_DAL view. It also sends alarm-handling records to the same DAL.
 * Each method creates its own DAL object, so no state is kept between calls. Get_ArtDialog_String
 * reads only the first row of the view and packs it into one string: id, then "|", then warning
 * lines, then a timestamp.
 */
using System;
using System.Data;
using System.Text;


using System.Net.NetworkInformation;

using ZK_Entity;
using ZK_DAL;

namespace ZK_BLL
{
    public class ArtDialog_BLL
    {
        #region 获取实时告警的数据
        /// <summary>
        /// 获取实时告警的数据
        /// </summary>
        /// <returns>字符串</returns>
        public string Get_ArtDialog_String()
        {
            // The builder starts empty, so an empty table makes the method return "" and not null.
            StringBuilder strBuilder = new StringBuilder("");
            
            DataTable tb_artDialog = new V_T_ZK_C005ALog_Sd_DAL().Get_ArtDialog_Data();
            DataRow row;


            //添加数据项
            if (tb_artDialog.Rows.Count <= 0)
            {
                return strBuilder.ToString();
            }
            else
            {
                // Only the first row is used. Example: id 5 with the wind and battery flags both
                // set gives "5|风机异常警告!<br/>蓄电池异常警告!<br/>" followed by the datetimeCurrent text.
                row = tb_artDialog.Rows[0];
                //id取得了0就不行，只能取得"0"，否则js的artDialog函数，onclose:function(){}函数有问题
                strBuilder.Append(Convert.ToString(row["id"]) + "|");

                // A flag counts only when it is non-null and converts to exactly 1. Any other
                // value adds no line, and the four checks always append in the same fixed order.
                if (row["B201WarnWind"] != DBNull.Value && Convert.ToInt32(row["B201WarnWind"]) == 1)
                {
                    strBuilder.Append("风机异常警告!<br/>");
                }
                if (row["B200WarnSolar"] != DBNull.Value && Convert.ToInt32(row["B200WarnSolar"]) == 1)
                {
                    strBuilder.Append("太阳能板异常警告!<br/>");
                }
                if (row["B198WarnBattery"] != DBNull.Value && Convert.ToInt32(row["B198WarnBattery"]) == 1)
                {
                    strBuilder.Append("蓄电池异常警告!<br/>");
                }
                if (row["B197WarnLight"] != DBNull.Value && Convert.ToInt32(row["B197WarnLight"]) == 1)
                {
                    strBuilder.Append("负载主灯异常警告!<br/>");
                }

                // The timestamp is appended directly after the last "<br/>". If it is null, the
                // string ends after the warnings, or right after "|" when no flag is set.
                if (row["datetimeCurrent"] != DBNull.Value)
                {
                    strBuilder.Append(Convert.ToString(row["datetimeCurrent"]));
                }
                return strBuilder.ToString();
            }
        }
        #endregion


        #region 根据id，获取实时告警的某条记录
        /// <summary>
        /// 根据id，获取实时告警的某条记录
        /// </summary>
        /// <param name="_id"></param>
        /// <returns>DataRow</returns>
        public DataRow Get_ArtDialog_Data_By_Id(string _id)
        {
            // The row is read without a null check, so the DAL must return a row for every id
            // passed in. The defaults below are written into that same row object.
            DataRow row = new V_T_ZK_C005ALog_Sd_DAL().Get_ArtDialog_Data_By_Id(_id);

            //判断row["projectid"]值，若为null,或者不存在
            if (row["projectid"] == DBNull.Value) row["projectid"] = -1;

            //判断row["projectaname"]值，若为null,或者不存在
            if (row["projectaname"] == DBNull.Value) row["projectaname"] = "";


            //判断row["deviceid"]值，若为null,或者不存在
            if (row["deviceid"] == DBNull.Value) row["deviceid"] = -1;

            //判断row["deviceaname"]值，若为null,或者不存在
            if (row["deviceaname"] == DBNull.Value) row["deviceaname"] = "";

            //判断row["updatetime"]值，若为null,或者不存在
            if (row["updateTime"] == DBNull.Value) row["updateTime"] = "1977-1-1";

            //判断row["datetimecurrent"]值，若为null,或者不存在
            if (row["DateTimeCurrent"] == DBNull.Value) row["DateTimeCurrent"] = "1977-1-1";

            //判断row["B201WarnWind"]值，若为null,或者不存在
            if (row["B201WarnWind"] == DBNull.Value) row["B201WarnWind"] = "0";

            //判断row["B200WarnSolar"]值，若为null,或者不存在
            if (row["B200WarnSolar"] == DBNull.Value) row["B200WarnSolar"] = "0";

            //判断row["B198WarnBattery"]值，若为null,或者不存在
            if (row["B198WarnBattery"] == DBNull.Value) row["B198WarnBattery"] = "0";

            //判断row["B197WarnLight"]值，若为null,或者不存在
            if (row["B197WarnLight"] == DBNull.Value) row["B197WarnLight"] = "0";

            // After the replacements, callers can read these columns without DBNull checks: -1 for
            // the ids, "" for the names, a fixed date text for the times and "0" for each warning
            // flag.
            return row;
        }
        #endregion


        #region 执行新增故障处理数据，并更新[实时报警]故障处理问题
        /// <summary>
        /// 执行新增故障处理数据，并更新[实时报警]故障处理问题
        /// </summary>
        /// <param name="_id">实时告警记录id</param>
        /// <param name="_alarmofyes">是否为告警</param>
        /// <param name="str_checkid">处理人编号</param>
        /// <param name="str_checktime">处理时间</param>
        /// <returns>true成功，false失败</returns>
        public bool Set_Add_Alarmhandle_Data_By_ID(string _id, bool _alarmofyes, string str_checkid, string str_checktime)
        {
            // Both the insert and the update are done inside the single DAL call, and its bool
            // result is returned as is.
            return new V_T_ZK_C005ALog_Sd_DAL().Insert_T_ZK_Alarmhandle_Data_And_Update_By_Id(_id, _alarmofyes, str_checkid, str_checktime);
        }
        #endregion
    }
}
