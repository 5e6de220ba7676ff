/*
 * A property bag for one item row of a sub-role, with no logic. SUBROLEID is a plain int link, and
 * RITEM, RITEMTYPE and RITEMLEVEL are free strings.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 附属角色权限项表 t_zk_subrole_c
    /// </summary>
    public class T_ZK_SubRole_C_Entity
    {
        public int SUBROLEID { get; set; }
        public string RITEM { get; set; }
        public string RITEMTYPE { get; set; }
        public string RITEMLEVEL { get; set; }
        public DateTime CREATEDATETIME { get; set; }
        public int CREATEUSERID { get; set; }
        public DateTime UPDATETIME { get; set; }
        public int UPDATEUSERID { get; set; }
        public string FLAG { get; set; }
    }
}
