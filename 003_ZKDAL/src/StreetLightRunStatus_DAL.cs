/*
 * Builds an in-memory table of today's street-light warning counts per project the first time
 * MyDataTable is read, and caches it in _myDataTable. initTableData defines the columns and then
 * hands the empty table to initData. initData loads the project list and runs five date-filtered
 * queries up front: one per-device log query and four grouped counts from warning views. For each
 * project it then calls a stored procedure for the name, division and lamp count, and looks up
 * that project's counts through DataView row filters. Later reads reuse the cached rows, so
 * "today" is fixed at the moment of the first read.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;


namespace ZK_DAL
{
    public class StreetLightRunStatus_DAL
    {

        /// <summary>
        /// 工程项目统计小图标---路灯运行情况
        /// </summary>
        private DataTable _myDataTable;
        /// <summary>
        /// Lazy getter: the first read does all the database work, which is one stored-procedure
        /// call per project plus five queries. Every later read returns the same DataTable instance
        /// without refreshing it.
        /// </summary>
        public DataTable MyDataTable
        {
            get
            {
                if (_myDataTable == null)
                    initTableData();
                return _myDataTable;
            }
        }

        private void initTableData()
        {
            // Each column name added here must match a string key assigned in initData; assigning
            // to a name that is not in the table throws an ArgumentException.
            _myDataTable = new DataTable("StreetLightRunStatusTable");
            _myDataTable.Columns.Add("projectID", System.Type.GetType("System.Int32"));
            // No is typed String, so the running sequence number is stored as text such as "1",
            // "2".
            _myDataTable.Columns.Add("No", System.Type.GetType("System.String"));
            _myDataTable.Columns.Add("projectaname", System.Type.GetType("System.String"));
            _myDataTable.Columns.Add("admindivision", System.Type.GetType("System.String"));
            _myDataTable.Columns.Add("projectamount", System.Type.GetType("System.Int32"));//系统内挂接灯数
            _myDataTable.Columns.Add("warn_streetLight_num", System.Type.GetType("System.Int32"));//路灯告警数
            _myDataTable.Columns.Add("warn_sunBoard_num", System.Type.GetType("System.Int32"));//太阳能告警数
            _myDataTable.Columns.Add("warn_windMachine_num", System.Type.GetType("System.Int32"));//风机告警数
            _myDataTable.Columns.Add("warn_battery_num", System.Type.GetType("System.Int32"));//电池告警数
            _myDataTable.Columns.Add("warn_light_num", System.Type.GetType("System.Int32"));//LED告警数
            // Single column, filled below with a constant rather than a computed rate.
            _myDataTable.Columns.Add("warn_perfect_percent", System.Type.GetType("System.Single"));
            _myDataTable.Columns.Add("bug_controller_num", System.Type.GetType("System.Int32"));//控制器故障数
            _myDataTable.Columns.Add("warn_littlePower", System.Type.GetType("System.Int32"));//小功率告警
            _myDataTable.Columns.Add("windMachine_braking_num", System.Type.GetType("System.Int32"));//制动数量
            _myDataTable.Columns.Add("streetLight_lightUp_num", System.Type.GetType("System.Int32"));//点亮数量
            _myDataTable.Columns.Add("littlePower_battery_num", System.Type.GetType("System.Int32"));//小功率电池数	
            // Runs after every column has been added, because initData calls NewRow and assigns
            // values by column name.
            initData(_myDataTable);
        }

        private void initData(DataTable _myTable)
        {
            //项目信息
            DataTable _dt_project = new ZK_DAL.T_ZK_PROJECT_DAL().Get_PROJECT_Table();

            //根据条件取 信号灯漏雨进水数量
            DataTable signalsTable = DataBaseHelper.GetDataTable(string.Format(@"select a.projectid,
                                convert(varchar(10),d.updatetime,120) as date,d.device,count(projectid) as rainNum
                                from T_ZK_PROJECT a,T_ZK_DEVICE b,T_ZK_COMPONENT c,T_ZK_C005ALog d
                                where a.projectid=b.deviceprojectid
                                and b.deviceid=c.deviceid and c.componentmac=d.device
                                and cast(substring(d.regbuff,39,2) as int) & cast(0x03e0 as int)<>0
                                and convert(varchar(10),d.updatetime,120)='{0}'
                                group by a.projectid,
                                convert(varchar(10),d.updatetime,120),d.device", DateTime.Now.ToString("yyyy-MM-dd")));
            // Each of these four queries returns at most one row per projectid, whose countNum is
            // the number of view rows dated today. For example, if five rows in
            // V_warn_sunBoard_num for project 12 carry today's date, the result holds 12 with
            // countNum 5. The yyyy-MM-dd string is compared directly with the view's date column.
            DataTable _sunBoardWarn_table = DataBaseHelper.GetDataTable(string.Format("select projectid,count(projectid) as countNum from dbo.V_warn_sunBoard_num where date = '{0}' group by projectid", DateTime.Now.ToString("yyyy-MM-dd")));
            DataTable _windMachineWarn_table = DataBaseHelper.GetDataTable(string.Format("select projectid,count(projectid) as countNum from dbo.V_warn_windMachine_num where date = '{0}' group by projectid", DateTime.Now.ToString("yyyy-MM-dd")));
            DataTable _batteryWarn_table = DataBaseHelper.GetDataTable(string.Format("select projectid,count(projectid) as countNum from dbo.V_Warn_battery_Num where date = '{0}' group by projectid", DateTime.Now.ToString("yyyy-MM-dd")));
            DataTable _lightWarn_table = DataBaseHelper.GetDataTable(string.Format("select projectid,count(projectid) as countNum from dbo.V_Warn_light_Num where date = '{0}' group by projectid", DateTime.Now.ToString("yyyy-MM-dd")));


            // Incremented for every project that reaches the assignment below, including projects
            // later skipped by continue. If projects A, B and C are read in order and B's stored
            // procedure returns nothing, the output rows are numbered 1 and 3.
            int No = 1;//用于生成Table中No字段的值
            foreach (DataRow _item in _dt_project.Rows)
            {
                DataRow myRow = _myTable.NewRow();
                // projectid must convert to Int32; a DBNull value throws InvalidCastException and
                // aborts building the whole table.
                myRow["projectID"] = Convert.ToInt32(_item["projectid"]);
                myRow["No"] = (No++).ToString();//序号
                //查询项目内的存储过程
                SqlParameter _aParameter = new SqlParameter("@projectid", SqlDbType.Int);
                _aParameter.Value = Convert.ToInt32(_item["projectid"]);

                // One round trip per project. Only the first result table and its first row are
                // read.
                DataSet ds = SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring, CommandType.StoredProcedure, "dbo.UPS_Project_AND_Device", _aParameter);
                DataTable _dt = ds.Tables[0];
                // When the procedure returns no row, the project is left out entirely, because
                // myRow is never added to the table.
                if (_dt.Rows.Count < 1)
                {
                    continue;
                }
                // A missing name or division becomes the placeholder text "空", and a missing lamp
                // count becomes 0, so these three columns are never DBNull.
                if (_dt.Rows[0]["projectaname"] == System.DBNull.Value)//项目名称
                    myRow["projectaname"] = "空";
                else
                    myRow["projectaname"] = _dt.Rows[0]["projectaname"].ToString();
                if (_dt.Rows[0]["admindivision"] == System.DBNull.Value)//行政区划
                    myRow["admindivision"] = "空";
                else
                    myRow["admindivision"] = _dt.Rows[0]["admindivision"].ToString();
                if (_dt.Rows[0]["projectamount"] == System.DBNull.Value)//系统内挂接灯数
                    myRow["projectamount"] = 0;
                else
                    myRow["projectamount"] = Convert.ToInt32(_dt.Rows[0]["projectamount"]);
                //路灯异常告警数
                DataView tempView = signalsTable.AsDataView();
                // The filter is built by concatenating the id, for example "projectid=12". This
                // works because projectid is numeric.
                tempView.RowFilter = "projectid=" + _item["projectid"];
                if (tempView.Count < 1)
                    myRow["warn_streetLight_num"] = 0;
                else
                {
                    if (tempView == null)
                    {
                        myRow["warn_streetLight_num"] = 0;//告警总数：
                    }
                    else
                    {
                        // This counts rows, not a count column. Since the log query groups by
                        // project, date and device, the value is the number of distinct devices
                        // with matching log rows today. For example, two devices with ten matching
                        // rows each give 2.
                        myRow["warn_streetLight_num"] = tempView.Count;//告警总数
                    }
                }

                //太阳能异常
                DataView _tempSunBoardViewe = _sunBoardWarn_table.AsDataView();
                _tempSunBoardViewe.RowFilter = "projectid=" + _item["projectid"];
                if (_tempSunBoardViewe.Count < 1)
                    myRow["warn_sunBoard_num"] = 0;
                else
                {
                    if (_tempSunBoardViewe == null)
                    {
                        myRow["warn_sunBoard_num"] = 0;
                    }
                    else
                    {
                        int tempCount = 0;
                        // Because the view query groups by projectid, the filtered view holds at
                        // most one row, so the first row carries the whole count. If countNum
                        // cannot be parsed, TryParse leaves tempCount at 0.
                        int.TryParse(_tempSunBoardViewe[0]["countNum"].ToString(), out tempCount);
                        myRow["warn_sunBoard_num"] = tempCount;//告警总数
                    }
                }

                //风机异常
                DataView _tempWindMachineView = _windMachineWarn_table.AsDataView();
                // Same lookup as the solar-panel count, applied to the wind-machine view.
                _tempWindMachineView.RowFilter = "projectid=" + _item["projectid"];
                if (_tempWindMachineView.Count < 1)
                    myRow["warn_windMachine_num"] = 0;
                else
                {
                    if (_tempWindMachineView == null)
                    {
                        myRow["warn_windMachine_num"] = 0;
                    }
                    else
                    {
                        int tempCount = 0;
                        int.TryParse(_tempWindMachineView[0]["countNum"].ToString(), out tempCount);
                        myRow["warn_windMachine_num"] = tempCount;//告警总数
                    }
                }
                //电池异常
                DataView _tempBatteryView = _batteryWarn_table.AsDataView();
                // Same lookup, applied to the battery view.
                _tempBatteryView.RowFilter = "projectid=" + _item["projectid"];
                if (_tempBatteryView.Count < 1)
                    myRow["warn_battery_num"] = 0;
                else
                {
                    if (_tempBatteryView == null)
                    {
                        myRow["warn_battery_num"] = 0;
                    }
                    else
                    {
                        int tempCount = 0;
                        int.TryParse(_tempBatteryView[0]["countNum"].ToString(), out tempCount);
                        myRow["warn_battery_num"] = tempCount;//告警总数
                    }
                }

                //LED异常
                DataView _tempLightView = _lightWarn_table.AsDataView();
                // Same lookup, applied to the LED view.
                _tempLightView.RowFilter = "projectid=" + _item["projectid"];
                if (_tempLightView.Count < 1)
                    myRow["warn_light_num"] = 0;
                else
                {
                    if (_tempLightView == null)
                    {
                        myRow["warn_light_num"] = 0;
                    }
                    else
                    {
                        int tempCount = 0;
                        int.TryParse(_tempLightView[0]["countNum"].ToString(), out tempCount);
                        myRow["warn_light_num"] = tempCount;//告警总数
                    }
                }



                // Always 100 for every project, regardless of the warning counts above.
                myRow["warn_perfect_percent"] = 100F;//亮灯率

                // These five counters are not derived from any query and are always written as 0.
                myRow["bug_controller_num"] = 0;//控制器故障数
                myRow["warn_littlePower"] = 0;//小功率告警
                myRow["windMachine_braking_num"] = 0;//制动数量
                myRow["streetLight_lightUp_num"] = 0;//点亮数量
                myRow["littlePower_battery_num"] = 0;//小功率电池数	

                // Rows are appended in the order the project table returned them.
                _myTable.Rows.Add(myRow);
            }
            if (_myTable.Rows.Count <= 0)
                _myTable.NewRow();
        }
    }
}
