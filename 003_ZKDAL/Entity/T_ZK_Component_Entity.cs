/*
 * A property bag for one component, with no logic or checks. Its links to other records, Deviceid,
 * NetDeviceId and ModemId, are plain ints that read 0 until set. The same ComponentMAC property
 * name also appears on T_ZK_DeviceInstall_Entity.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 部件表 t_zk_component
    /// </summary>
    public class T_ZK_Component_Entity
    {
        public int Componentid { get; set; }
        public int Deviceid { get; set; }
        public string Componentname { get; set; }
        public string Componenttype { get; set; }
        public string Componentmodel { get; set; }
        public string Componentmanufacturer { get; set; }
        public string Componentparameter { get; set; }
        public string ComponentMAC { get; set; }
        public int NetDeviceId { get; set; }
        public int ModemId { get; set; }
        public string Componentstate { get; set; }
        public DateTime Createdatetime { get; set; }
        public int Createuserid { get; set; }
        public DateTime Updatetime { get; set; }
        public int Updateuserid { get; set; }
        public string Flag { get; set; }
    }
}
