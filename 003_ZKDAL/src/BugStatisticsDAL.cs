/*
 * Builds one in-memory summary table with a row per project. Each row combines bug counts from
 * several views with a figure for yesterday taken from UPS data. The first read of MyDataTable
 * calls initTableData, which defines the columns and then calls initData. initData loads every
 * source once, then for each project narrows the shared DataViews with RowFilter and copies the
 * matching counts. The table is built only once per instance, so later reads return the same rows
 * without querying again.
 */
using System;
using System.Data;

namespace ZK_DAL
{
    /// <summary>
    /// Bug统计 Dal
    /// </summary>
    public class BugStatisticsDAL
    {
        /// <summary>
        /// Null until MyDataTable is first read; after that it holds the filled table for the life
        /// of this object.
        /// </summary>
        private DataTable _myDataTable;
        public DataTable MyDataTable
        {
            // The first read runs initTableData, which creates the columns and then the data.
            // Fresh figures need a new instance, because this getter never rebuilds.
            get { if (_myDataTable == null) this.initTableData(); return _myDataTable; }
        }

        // 1 创建表结构
        private void initTableData()
        {
            _myDataTable = new DataTable("BugStatisticsTable");
            // Column types matter: the count columns are Int32 and yesterday_Fan_Avg is Single, so
            // every value assigned in initData must be convertible to these types.
            _myDataTable.Columns.Add("projectID", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("No", Type.GetType("System.String"));
            _myDataTable.Columns.Add("projectaname", Type.GetType("System.String"));
            _myDataTable.Columns.Add("admindivision", Type.GetType("System.String"));
            _myDataTable.Columns.Add("C005ALog_day_count", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("Equipment", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("C005ALog_month_count", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("Content", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("Machine", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("C005ALog_month_Light_count", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("regbuff_0019_8_month_count", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("regbuff_0019_9_month_count", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("regbuff_0019_7or6_month_count", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("regbuff_0019_5_month_count", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("yesterday_Fan_Avg", Type.GetType("System.Single"));
            // 最后 填充数据
            this.initData();
        }

        // 2 填充数据
        private void initData()
        {
            // 所有项目-按projectid从小到大排序
            DataTable _DataTable_t_zk_project_orderby_projectid = new T_ZK_PROJECT_DAL().Get_PROJECT_Table();
            // 行级别当日Bug统计信息
            DataView _DataView_v_day_bug_orderby_projectid = new V_Day_Bug_Num_DAL().Get_V_Day_Bug_Num_orderby_projectid().DefaultView;
            // 行级别当月Bug统计信息
            DataView _DataView_v_month_bug_orderby_projectid = new V_Month_Bug_Num_DAL().Get_V_Month_Bug_Num_orderby_projectid().DefaultView;
            // 行级别当月Light Bug统计信息
            DataView _DataView_v_month_light_bug_orderby_projectid = new V_Light_Bug_Num_DAL().Get_V_Light_Bug_Num_orderby_projectid().DefaultView;
            // 行级别当月定制的Bug 0019 Bug统计信息
            DataView _DataView_v_0019bug_month = new V_Warning_0019_Bug_Record_DAL().GetWarning_0019_Bug_Record_WhereCurrentMonth_Convert().DefaultView;

            // UPS昨日统计信息
            DataTable _DataTable_yesterdayUPS = new UPS_T_ZK_C0075Log_Analysis_DAL().Get_UPS_T_ZK_C0075Log_Analysis_ByDate();

            // Running number for the No column, starting at 1 and following the order in which the
            // project table returns its rows. It is stored as text because the column is String.
            int _No = 1; // 序号
            foreach (DataRow _row_projectId in _DataTable_t_zk_project_orderby_projectid.Rows)
            {
                // 项目级别
                DataRow _row = _myDataTable.NewRow();
                // projectID is copied through its string form. A DBNull here gives an empty
                // string, so int.Parse throws and the whole build stops.
                _row["projectID"] = int.Parse(_row_projectId["projectID"].ToString());
                _row["No"] = (_No++).ToString();
                _row["projectaname"] = _row_projectId["projectaname"].ToString();
                // 1 如果没有行政分区, 则行政分区=101010
                if (_row_projectId["admindivision"] == DBNull.Value)
                {
                    // A project with no admin division gets the fixed text 101010 instead of an
                    // empty cell.
                    _row["admindivision"] = "101010";
                }
                else
                {
                    _row["admindivision"] = _row_projectId["admindivision"].ToString();
                }

                // 4 当日采集项目Bug统计
                _DataView_v_day_bug_orderby_projectid.RowFilter = "projectid=" + _row_projectId["projectID"].ToString() + " AND bugdate='" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                // The filter above matches this project and compares bugdate with today's date
                // written as yyyy-MM-dd. Only the first matching view row is read, and no match
                // stores 0.
                if (_DataView_v_day_bug_orderby_projectid.Count > 0)
                {
                    _row["C005ALog_day_count"] = int.Parse(_DataView_v_day_bug_orderby_projectid[0]["C005ALog_count"].ToString());
                }
                else
                {
                    _row["C005ALog_day_count"] = 0;
                }

                // Equipment is always 0; no source is read for it.
                _row["Equipment"] = 0; // 设备故障数


                // 8 当月采集项目Bug数量
                _DataView_v_month_bug_orderby_projectid.RowFilter = "projectid=" + _row_projectId["projectID"].ToString() + " And  bugMonth='" + DateTime.Now.ToString("yyyy-MM") + "'";
                // Same pattern for the month: bugMonth is compared with the current month as
                // yyyy-MM. The first match's C005ALog_count is taken, and 0 is stored when nothing
                // matches.
                if (_DataView_v_month_bug_orderby_projectid.Count > 0)
                {
                    _row["C005ALog_month_count"] = int.Parse(_DataView_v_month_bug_orderby_projectid[0]["C005ALog_count"].ToString());
                }
                else
                {
                    _row["C005ALog_month_count"] = 0;
                }

                // 当月平台新增故障数
                _row["Content"] = 0;
                // Content and Machine are fixed at 0 like Equipment; only the count columns come
                // from data.
                _row["Machine"] = 0;


                // Light 当月采集项目Bug数量
                _DataView_v_month_light_bug_orderby_projectid.RowFilter = "projectid=" + _row_projectId["projectID"].ToString() + " And  bugMonth='" + DateTime.Now.ToString("yyyy-MM") + "'";
                if (_DataView_v_month_light_bug_orderby_projectid.Count > 0)
                {
                    // The Light count comes from its own view but uses the same project and month
                    // filter as the monthly count above.
                    _row["C005ALog_month_Light_count"] = int.Parse(_DataView_v_month_light_bug_orderby_projectid[0]["C005ALog_count"].ToString());
                }
                else
                {
                    _row["C005ALog_month_Light_count"] = 0;
                }

                // 当月发生 0019错误(NB初始化失败) 局数量
                _DataView_v_0019bug_month.RowFilter = "projectid=" + _row_projectId["projectID"].ToString() + " And  regbuff_0019_8 = 1";
                // The one 0019 view gets four RowFilter values per project, and each assignment
                // fully replaces the previous one. ToTable(true, "device") keeps only distinct
                // device values, so the count is of devices, not records. For example, three
                // flagged rows for device A and one for device B give 2.
                _row["regbuff_0019_8_month_count"] = _DataView_v_0019bug_month.ToTable(true, "device").Rows.Count;

                // 当月发生 0019错误(SIM卡号与CCID不匹配，请联系物业管理处) 局数量
                _DataView_v_0019bug_month.RowFilter = "projectid=" + _row_projectId["projectID"].ToString() + " And  regbuff_0019_9 = 1";
                _row["regbuff_0019_9_month_count"] = _DataView_v_0019bug_month.ToTable(true, "device").Rows.Count;

                // 当月发生 0019错误(访问总局失败|访问总局成功) 局数量
                _DataView_v_0019bug_month.RowFilter = "projectid=" + _row_projectId["projectID"].ToString() + " And  regbuff_0019_7or6 = 1";
                _row["regbuff_0019_7or6_month_count"] = _DataView_v_0019bug_month.ToTable(true, "device").Rows.Count;

                // 当月发生 0019错误(NB启动成功|NB启动失败|网络正常), 其中包含了上面日志了. 有的是网络正常
                _DataView_v_0019bug_month.RowFilter = "projectid=" + _row_projectId["projectID"].ToString() + " And  regbuff_0019_5 = 1";
                // Each flag is filtered independently, so one device can be counted in more than
                // one of these four columns.
                _row["regbuff_0019_5_month_count"] = _DataView_v_0019bug_month.ToTable(true, "device").Rows.Count;

                // 昨日 UPS故障 发生率

                DataView myDataView = new DataView(_DataTable_yesterdayUPS);
                // A fresh DataView over yesterday's UPS table is made for every project, so no
                // filter from an earlier iteration carries over. The returned value goes into the
                // Single column.
                _row["yesterday_Fan_Avg"] = Compute_Yesterday_Fun_Avg.GetYesterday_Fan_Avg(myDataView, _row_projectId["projectID"].ToString());
                // 添加完一行
                _myDataTable.Rows.Add(_row);
            }
        }
    }
}
