/*
 * A property bag for one project, with no logic or checks. ProduceTime, DeployTime, CheckTime and
 * ExpendTime are non-nullable DateTime, so a time that was never set reads as DateTime.MinValue.
 * ExpirationDate, UseLife and the people fields are plain strings.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 项目表 t_zk_project
    /// </summary>
    public class T_ZK_Project_Entity
    {
        public int ProjectId { get; set; }
        public string ProjectName { get; set; }
        public string ProjectAName { get; set; }
        public string ProjectType { get; set; }
        /// <summary>
        /// A plain int link to an owner record; it reads 0 until set.
        /// </summary>
        public int OwnerId { get; set; }
        public DateTime ProduceTime { get; set; }
        public string ProjectState { get; set; }
        public string ProjectManager { get; set; }
        public string InstallManager { get; set; }
        public string Engineer { get; set; }
        /// <summary>
        /// ProjectAmount and Distance are ints, so they hold whole numbers only and read 0 until
        /// set.
        /// </summary>
        public int ProjectAmount { get; set; }
        public int Distance { get; set; }
        public string AssignStyle { get; set; }
        public DateTime DeployTime { get; set; }
        public DateTime CheckTime { get; set; }
        public string ContractNumber { get; set; }
        public string ProjectNumber { get; set; }
        public string LightDesign { get; set; }
        public string UseLife { get; set; }
        public string ExpirationDate { get; set; }
        public DateTime ExpendTime { get; set; }
        public string AdminDivision { get; set; }
        public DateTime CreateDatetime { get; set; }
        public int CreateUserId { get; set; }
        public DateTime UpdateTime { get; set; }
        public int UpdateUserId { get; set; }
        public string Flag { get; set; }
    }
}
