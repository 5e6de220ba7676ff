/*
 * A property bag for one device installation, with no logic. DeviceLon and DeviceLat are doubles
 * that default to 0, so coordinates that were never set read as 0, 0. The MAC and SIM values are
 * plain strings, and nothing here checks their format.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 设备安装表 t_zk_deviceinstall
    /// </summary>
    public class T_ZK_DeviceInstall_Entity
    {
        public int Deviceid { get; set; }
        public string DeviceLocation { get; set; }
        public double DeviceLon { get; set; }
        public double DeviceLat { get; set; }
        public DateTime DeviceInstallDatetime { get; set; }
        public string DeviceInstaller { get; set; }
        public string DeviceRoadSide { get; set; }
        public int DeviceRoadId { get; set; }
        public string ComponentMAC { get; set; }
        public string NetDeviceMAC { get; set; }
        public string ModemMAC { get; set; }
        public string NetDeviceSIM { get; set; }
        public DateTime CreateDatetime { get; set; }
        public int CreateUserId { get; set; }
        public DateTime UpdateTime { get; set; }
        public int UpdateUserId { get; set; }
        public string Flag { get; set; }
    }
}
