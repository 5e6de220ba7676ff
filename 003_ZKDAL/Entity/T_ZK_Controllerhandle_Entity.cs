/*
 * Holds one controller alarm handling record and has no logic. Unlike most entity classes here,
 * its times are strings and its user ids are int?, so an unset time or user id reads as null
 * rather than as a default value.
 */
namespace ZK_Entity
{
    /// <summary>
    /// 单灯控制器异常处理表 t_zk_controllerhandle
    /// </summary>
    public class T_ZK_Controllerhandle_Entity
    {
        public int Projectid { get; set; }
        public int Deviceid { get; set; }
        public int Componentid { get; set; }
        public string Alarms { get; set; }
        public string Alarmtime { get; set; }
        public bool Processed { get; set; }
        public string Handles { get; set; }
        public string Handleid { get; set; }
        public string Handletime { get; set; }
        public string Createdatetime { get; set; }
        public int? Createuserid { get; set; }
        public string Updatetime { get; set; }
        public int? Updateuserid { get; set; }
        public string Flag { get; set; }
    }
}
