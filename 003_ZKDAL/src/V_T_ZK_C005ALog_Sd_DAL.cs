/*
 * Serves wind-solar street-lamp fault records from the view v_t_zk_c005alog_sd. It lists the
 * records that are still unhandled, fetches one record's details joined with its project and
 * device, and passes a handling decision to a stored procedure. Each method makes its own database
 * call, and the class keeps no state.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ZK_DAL
{
    /// <summary>
    /// 风光互补路灯故障告警
    /// </summary>
    public class V_T_ZK_C005ALog_Sd_DAL
    {
        /// <summary>
        /// 获取未处理的故障记录
        /// </summary>
        public DataTable Get_ArtDialog_Data()
        {
            // A record counts as unhandled while its id is absent from t_zk_alarmhandle.alarmid;
            // the newest updatetime comes first.
            return DataBaseHelper.GetDataTable(@"select id,B201WarnWind,B200WarnSolar,B198WarnBattery,B197WarnLight,datetimeCurrent
             from dbo.v_t_zk_c005alog_sd 
            where id not in (select alarmid from dbo.t_zk_alarmhandle)
            order by updatetime desc");
        }

        /// <summary>
        /// 根据 id 获取故障详细信息
        /// </summary>
        public DataRow Get_ArtDialog_Data_By_Id(string _id)
        {
            // The inner joins drop any record whose project or device row is missing, so such an
            // id returns null even though it exists in the view.
            string strSql = @"select 
            id,
            a.projectid,
            projectaname,
            a.deviceid,
            deviceaname,
            a.updateTime,       -- 接收时间
            DateTimeCurrent,	-- 发生时间
            B201WarnWind,B200WarnSolar,B198WarnBattery,B197WarnLight, -- 故障内容
            VSolarOutput,		-- 太阳能板输出电压
	        ISolarOutput,		-- 太阳能板输出电流
	        IWindOutput,		-- 风机输出电流
	        SpeedWind,		    -- 风机转速
	        DateTimeCurrent,	-- 采集时间
	        TimePartLight,		-- 当前亮灯所处时段
	        PLoadExpend,		-- 负载瞬时用电功率
	        VBattery,	   	    -- 蓄电池电压
	        EPBattery		    -- 蓄电池电量百分比
            from V_T_ZK_C005ALog_sd as a  
            inner join dbo.t_zk_project as b on a.projectId = b.projectid 
            inner join dbo.t_zk_device as c on a.deviceId = c.deviceId  
            where id = @id";
            SqlParameter parm4Id = new SqlParameter("@id", (object)_id ?? DBNull.Value);
            DataTable dt = SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring, CommandType.Text, strSql, parm4Id).Tables[0];
            // Only the first match is returned, and null means no record was found.
            if (dt.Rows.Count > 0)
                return dt.Rows[0];
            else
                return null;
        }

        /// <summary>
        /// 插入故障处理记录
        /// </summary>
        public bool Insert_T_ZK_Alarmhandle_Data_And_Update_By_Id(string _id, bool _alarmofyes, string str_checkid, string str_checktime)
        {
            // The keys name the stored procedure's parameters without '@'; _alarmofyes is passed
            // as a Boolean, and the other three values are passed as strings.
            Hashtable ht = new Hashtable();
            ht.Add("id", _id);
            ht.Add("alarmofyes", _alarmofyes);
            ht.Add("checkid", str_checkid);
            ht.Add("checktime", str_checktime);
            return DataBaseHelper.ExecuteProcedure("UPS_Insert_T_ZK_ALARMHANDLE", ht);
        }
    }
}
