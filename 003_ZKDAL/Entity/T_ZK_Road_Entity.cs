/*
 * A property bag for one road, with no logic. RoadLonlat holds both coordinates in one string with
 * no format imposed here, unlike the separate doubles on T_ZK_DeviceInstall_Entity. RoadProjectId
 * and RoadOwnerId are int links that read 0 until set.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 道路表 t_zk_road
    /// </summary>
    public class T_ZK_Road_Entity
    {
        public int RoadId { get; set; }
        public string RoadName { get; set; }
        public string RoadAName { get; set; }
        public string RoadLocation { get; set; }
        public string RoadLonlat { get; set; }
        public int RoadProjectId { get; set; }
        public int RoadOwnerId { get; set; }
        public DateTime ProduceTime { get; set; }
        public string RoadState { get; set; }
        public DateTime CreateDatetime { get; set; }
        public int CreateUserId { get; set; }
        public DateTime UpdateTime { get; set; }
        public int UpdateUserId { get; set; }
        public string Flag { get; set; }
    }
}
