/*
 * A property bag for one sub-role, with no logic. SUBROLEID reads 0 until set, SUBROLESTATE and
 * FLAG are free strings, and both times default to DateTime.MinValue.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 附属角色表 t_zk_subrole
    /// </summary>
    public class T_ZK_SubRole_Entity
    {
        public int SUBROLEID { get; set; }
        public string SUBROLENAME { get; set; }
        public string SUBROLEMEMO { get; set; }
        public string SUBROLESTATE { get; set; }
        public DateTime CREATEDATETIME { get; set; }
        public int CREATEUSERID { get; set; }
        public DateTime UPDATETIME { get; set; }
        public int UPDATEUSERID { get; set; }
        public string FLAG { get; set; }
    }
}
