/*
 * A property bag for one owner, with no logic. OwnerTel, OwnerAddress and OwnerContact are free
 * strings with no format check. An unset OwnerId reads as 0, and unset times read as
 * DateTime.MinValue.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 业主表 t_zk_owner
    /// </summary>
    public class T_ZK_Owner_Entity
    {
        public int OwnerId { get; set; }
        public string OwnerName { get; set; }
        public string OwnerAName { get; set; }
        public string OwnerAddress { get; set; }
        public string OwnerContact { get; set; }
        public string OwnerTel { get; set; }
        public string OwnerState { get; set; }
        public DateTime CreateDatetime { get; set; }
        public int CreateUserId { get; set; }
        public DateTime UpdateTime { get; set; }
        public int UpdateUserId { get; set; }
        public string Flag { get; set; }
    }
}
