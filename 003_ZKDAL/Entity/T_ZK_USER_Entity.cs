/*
 * A property bag for one user, with no logic. Its times, USERLASTLOGIN, CREATEDATETIME and
 * UPDATETIME, are strings rather than DateTime, so unset ones read as null. USERAUTHORITYID,
 * SUBROLEID and USEROWNERID are int links that default to 0.
 */
namespace ZK_Entity
{
    /// <summary>
    /// 用户表 t_zk_user
    /// </summary>
    public class T_ZK_USER_Entity
    {
        public int USERID { get; set; }
        public string USERNAME { get; set; }
        public string USERNAME2 { get; set; }
        public string USERPWD { get; set; }
        public string USERSTATE { get; set; }
        public int USERAUTHORITYID { get; set; }
        public int SUBROLEID { get; set; }
        public string ROLELEVEL { get; set; }
        public int USEROWNERID { get; set; }
        public string USERLASTLOGIN { get; set; }
        public string CREATEDATETIME { get; set; }
        public int CREATEUSERID { get; set; }
        public string UPDATETIME { get; set; }
        public int UPDATEUSERID { get; set; }
        public string FLAG { get; set; }
    }
}
