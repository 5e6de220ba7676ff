/*
 * A property bag for one device row, with no logic or validation. DEVICEOWNERID, DEVICEPROJECTID
 * and DEVICEROADID are plain int links to other records and default to 0. DEVICESTATE and FLAG are
 * free strings, and nothing here limits their values.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 设备表 t_zk_device
    /// </summary>
    public class T_ZK_Device_Entity
    {
        public int DEVICEID { get; set; }
        public string DEVICENAME { get; set; }
        public string DEVICEANAME { get; set; }
        public string DEVICEMODEL { get; set; }
        public string DEVICEMANUFACTURER { get; set; }
        public string DEVICENAMEPLATE { get; set; }
        public string DEVICEPARAMETER { get; set; }
        public string DEVICESTATE { get; set; }
        public int DEVICEOWNERID { get; set; }
        public int DEVICEPROJECTID { get; set; }
        public int DEVICEROADID { get; set; }
        public DateTime CREATEDATETIME { get; set; }
        public int CREATEUSERID { get; set; }
        public DateTime UPDATETIME { get; set; }
        public int UPDATEUSERID { get; set; }
        public string FLAG { get; set; }
    }
}
