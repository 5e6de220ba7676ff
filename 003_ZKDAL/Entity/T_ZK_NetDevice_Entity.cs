/*
 * A property bag for one network device, with no logic. NetDeviceOwnerId, NetDeviceProjectId and
 * DeviceId are plain int links that read 0 until set. NetDeviceMAC and NetDeviceSIM share their
 * names with properties on T_ZK_DeviceInstall_Entity, but each class holds its own copy.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 网络设备表 t_zk_netdevice
    /// </summary>
    public class T_ZK_NetDevice_Entity
    {
        public int NetDeviceId { get; set; }
        public string NetDeviceName { get; set; }
        public string NetDeviceType { get; set; }
        public string NetDeviceModel { get; set; }
        public string NetDeviceManuFacturer { get; set; }
        public string NetDeviceParameter { get; set; }
        public string NetDeviceMAC { get; set; }
        public string NetDeviceSIM { get; set; }
        public int NetDeviceOwnerId { get; set; }
        public int NetDeviceProjectId { get; set; }
        public int DeviceId { get; set; }
        public string NetDeviceState { get; set; }
        public DateTime CreateDatetime { get; set; }
        public int CreateUserId { get; set; }
        public DateTime UpdateTime { get; set; }
        public int UpdateUserId { get; set; }
        public string Flag { get; set; }
    }
}
