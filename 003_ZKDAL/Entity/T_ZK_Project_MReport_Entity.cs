/*
 * A property bag for one monthly report row, with no logic. CYear and CMonth are strings, so
 * nothing here limits them to real years or months. Counts are int, and the Mileage and Slrpower
 * figures are decimal.
 */
using System;

namespace ZK_Entity
{
    /// <summary>
    /// 项目月报表 t_zk_project_mreport
    /// </summary>
    public class T_ZK_Project_MReport_Entity
    {
        public string CYear { get; set; }
        public string CMonth { get; set; }
        public int ProjectTotal { get; set; }
        public int RoadTotal { get; set; }
        public int OwnerTotal { get; set; }
        public decimal MileageTotal { get; set; }
        public int LampTotal { get; set; }
        public int WindTotal { get; set; }
        public decimal SlrpowerTotal { get; set; }
        public int NewProjectTotal { get; set; }
        public int NewRoadTotal { get; set; }
        public int NewOwnerTotal { get; set; }
        public decimal NewMileageTotal { get; set; }
        public int NewLampTotal { get; set; }
        public int NewWindTotal { get; set; }
        public decimal NewSlrPowerTotal { get; set; }
        public int NewCpdProjectTotal { get; set; }
        /// <summary>
        /// False on a new instance. CheckTime stays at DateTime.MinValue and CheckId at 0 until
        /// they are set.
        /// </summary>
        public bool Checked { get; set; }
        public DateTime CheckTime { get; set; }
        public int CheckId { get; set; }
        public DateTime CreateDateTime { get; set; }
        public int CreateUserId { get; set; }
        public DateTime UpdateTime { get; set; }
        public int UpdateUserId { get; set; }
        public string Flag { get; set; }
    }
}
