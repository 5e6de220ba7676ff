/*
 * A plain data holder with only auto-properties and no logic. A new instance keeps type defaults:
 * ID and the user ids are 0, the strings null and both times DateTime.MinValue.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 角色表 t_zk_authority
    /// </summary>
    public class T_ZK_Authority_Entity
    {
        public int ID { get; set; }
        public string AUTHORITYNAME { get; set; }
        public string AUTHORITYDESCRIPTION { get; set; }
        public string AUTHORITYCONTENT { get; set; }
        public string AUTHORITYSTATE { get; set; }
        public DateTime CREATEDATETIME { get; set; }
        public int CREATEUSERID { get; set; }
        public DateTime UPDATETIME { get; set; }
        public int UPDATEUSERID { get; set; }
        public string FLAG { get; set; }
    }
}
