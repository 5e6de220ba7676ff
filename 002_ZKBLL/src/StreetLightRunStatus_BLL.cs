/*
 * Serves two kinds of data. The first is street-light run-status tables, optionally narrowed to
 * one administrative-division prefix. The table last returned is kept in dtTarget, so
 * GetTotalRow_StreetLightRunStatus_Data works only after one of the GetStreetLightRunStatus_Data
 * overloads has run on the same instance, and returns null otherwise. The second is monthly run
 * reports from T_ZK_C_MREPORT1_DAL. Columns are renamed to display headings and bookkeeping
 * columns dropped; then device ids are replaced by names, and a sum row and an average row are
 * appended. The renaming must come first, because ChangeTableRows reads the renamed "设备名称" column.
 */
using System;
using System.Data;
using System.Collections.Generic;


using System.Net.NetworkInformation;

using ZK_Entity;
using ZK_DAL;

namespace ZK_BLL
{
    public class StreetLightRunStatus_BLL
    {
        #region 获取路灯运行状态的DataTable表数据集合

        /// <summary>
        /// 获取路灯运行状态的DataTable表数据集合
        /// </summary>
        /// <returns>数据参数集合</returns>
        public DataTable GetStreetLightRunStatus_Data()
        {
            // Stored so that the total-row method can count it later.
            dtTarget = new StreetLightRunStatus_DAL().MyDataTable;

            return dtTarget;
        }
        #endregion

        #region 获取传入设备的运行状态DataTable表
        /// <summary>
        /// 获取传入设备的运行状态DataTable表
        /// </summary>
        /// <param name="_treeID">传入的行政区划的树状菜单编号</param>
        /// <returns>DataTable</returns>
        public DataTable GetStreetLightRunStatus_Data(string _treeID)
        {
            DataTable dtAll = new StreetLightRunStatus_DAL().MyDataTable;
            // The tree id "101010" returns the whole table unfiltered; it is also stored in
            // dtTarget.
            if ("101010" == _treeID)
            {
                dtTarget = dtAll;
                return dtTarget;
            }

            DataView dv = new DataView(dtAll);
            // Prefix match on admindivision. Single quotes are doubled so the filter literal stays
            // intact, and null becomes "", which matches every row. Example: "1010" gives
            // admindivision like '1010%'.
            dv.RowFilter = "admindivision like '" + (_treeID ?? "").Replace("'", "''") +"%'";

            // ToTable copies the filtered rows into a new table, so dtAll is left as it was.
            dtTarget = dv.ToTable();
            return dtTarget;
        }
        #endregion

        #region 获取运行状态表的汇总行
        /// <summary>
        /// 获取运行状态表的汇总行
        /// </summary>
        /// <returns>DataRow</returns>
        public DataRow GetTotalRow_StreetLightRunStatus_Data()
        {
            // Null here means no status table has been loaded on this instance yet.
            if (dtTarget == null)
                return null;

            // NewRow only takes the schema; the row is not added to dtTarget, and the caller
            // places it. The table must have projectID, No and projectaname columns. projectaname
            // receives the row count, for example "12" for twelve rows.
            DataRow row = dtTarget.NewRow();
            row["projectID"] = 0;
            row["No"] = "汇总：";
            row["projectaname"] = dtTarget.Rows.Count.ToString ();

            return row;
            
        }
        #endregion


        #region 
        /// <summary>
        /// 获取运行统计数据
        /// </summary>
        /// <param name="_str_projectid"></param>
        /// <param name="_str_Year"></param>
        /// <param name="_str_Month"></param>
        /// <param name="_str_Type"></param>
        /// <returns></returns>
        public DataTable Get_Run_Report_Data(string _str_projectid, string _str_Year, string _str_Month, string _str_Type)
        {
            // A null result is returned as is, without renaming or totals.
            DataTable dt_Run_Report = new T_ZK_C_MREPORT1_DAL().Get_Run_Report_Data(_str_projectid, _str_Year, _str_Month, _str_Type);
            if (dt_Run_Report == null)
                return dt_Run_Report;

            //更改列名
            ChangeTableColumnsName(dt_Run_Report);
           
            //最后添加合计 -- 在最后一行一般计算的时候不计算在内
            ChangeTableRows(dt_Run_Report);

            return dt_Run_Report;
        }
        #endregion


        #region 
        /// <summary>
        /// 获取运行统计数据
        /// </summary>
        /// <param name="_str_projectid"></param>
        /// <param name="_str_Year"></param>
        /// <param name="_str_Month"></param>
        /// <param name="_str_Type"></param>
        /// <returns></returns>
        public DataTable Get_Run_Report_Data(string _str_projectid, string _str_Year, string _str_Month, string _str_Type, string _str_Component)
        {
            // Same steps as the four-argument overload, with the component filter also passed to
            // the DAL.
            DataTable dt_Run_Report = new T_ZK_C_MREPORT1_DAL().Get_Run_Report_Data(_str_projectid, _str_Year, _str_Month, _str_Type, _str_Component);
            if (dt_Run_Report == null)
                return dt_Run_Report;

            //更改列名
            ChangeTableColumnsName(dt_Run_Report);
            //最后添加合计 -- 在最后一行一般计算的时候不计算在内
            ChangeTableRows(dt_Run_Report);

            return dt_Run_Report;
        }
        #endregion

        #region 
        /// <summary>
        /// 获取运行统计数据
        /// </summary>
        /// <param name="_str_projectid"></param>
        /// <param name="_str_Year"></param>
        /// <param name="_str_Month"></param>
        /// <param name="_str_Type"></param>
        /// <returns></returns>
        public DataTable Get_Run_Report_Data_BySum(string _str_projectid, string _str_Year, string _str_Month, string _str_Type, string _str_Component)
        {
            // Uses the DAL's BySum query. The column renaming and the total rows are added the
            // same way as in the other report overloads.
            DataTable dt_Run_Report = new T_ZK_C_MREPORT1_DAL().Get_Run_Report_Data_BySum(_str_projectid, _str_Year, _str_Month, _str_Type);
            if (dt_Run_Report == null)
                return dt_Run_Report;

            //更改列名
            ChangeTableColumnsName(dt_Run_Report);
            //最后添加合计 -- 在最后一行一般计算的时候不计算在内
            ChangeTableRows(dt_Run_Report);

            return dt_Run_Report;
        }
        #endregion


        #region 
        /// <summary>
        /// 更改表行函数
        /// </summary>
        /// <param name="dt_Run_Report"></param>
        private void ChangeTableRows(DataTable dt_Run_Report)
        {
            // The sum row starts detached with every cell DBNull. Cells are filled as numeric
            // values are found, and the row is added after the loop.
            DataRow row_sum = dt_Run_Report.NewRow();

            //转换每行数值
            for (int rowIndex = 0; rowIndex < dt_Run_Report.Rows.Count; rowIndex++)
            {
                //把设备编号转换为设备名称
                string str_devicename = dt_Run_Report.Rows[rowIndex]["设备名称"].ToString().Trim();
                if (str_devicename != null)
                {
                    // One DAL lookup per data row. The device id in "设备名称" is replaced only when a
                    // non-empty name comes back. Otherwise the id stays, and if it is numeric it
                    // is summed like any other value.
                    string str_devicenameEn = new T_ZK_DEVICE_DAL().Get_DeviceName_By_DeviceId(str_devicename);
                    if (!(string.IsNullOrEmpty(str_devicenameEn)))
                    {
                        dt_Run_Report.Rows[rowIndex]["设备名称"] = str_devicenameEn;
                    }
                }

                //转换数据
                for (int columnIndex = 0; columnIndex < dt_Run_Report.Columns.Count; columnIndex++)
                {
                    float f_value = 0f;
                    // A cell takes part in the sum only if its text parses as a float. DBNull
                    // (empty text) and text cells are skipped.
                    bool b_try = float.TryParse(dt_Run_Report.Rows[rowIndex][columnIndex].ToString(), out f_value);
                    if (b_try)
                    {
                        // The first numeric value of a column sets its sum to 0 before adding.
                        // Example: "1.5" and "2" in 1号 give 3.5.
                        if (row_sum[columnIndex] == DBNull.Value || row_sum[columnIndex] == null )
                            row_sum[columnIndex] = 0f;

                        float f = Convert.ToSingle(row_sum[columnIndex]);
                        row_sum[columnIndex] = f + Convert.ToSingle(dt_Run_Report.Rows[rowIndex][columnIndex]);
                    }
                }
            }

            // Column 0 is overwritten with the label, replacing any sum computed for it.
            row_sum[0] = "合计值：";//第一列设定为合计行
            // The sum row is added before the averages are computed, so Rows.Count now includes
            // it; that is why the division below subtracts 1.
            dt_Run_Report.Rows.Add(row_sum);

            //求平均
            DataRow row_Avg = dt_Run_Report.NewRow();

            //转换每列数值
            for (int columnIndex = 0; columnIndex < dt_Run_Report.Columns.Count; columnIndex++)
            {
                decimal f_value = 0;
                // Sums are re-read from their text. Empty sum cells do not parse, so those columns
                // stay empty in the average row.
                bool b_try = decimal.TryParse(row_sum[columnIndex].ToString(), out f_value);
                if (b_try)
                {
                    if (row_sum[columnIndex] == DBNull.Value || row_sum[columnIndex] == null)
                        row_sum[columnIndex] = 0.0m;

                    // Example: 3 data rows plus the sum row is 4 rows, so 3.5 / 3 = 1.1666…. With
                    // no data rows, no sum cell parses, so this division never runs with 0.
                    f_value = f_value / (dt_Run_Report.Rows.Count - 1);//最后一行不计在内，否则这一行将算进去
                    // Math.Round without a mode rounds halves to even, and the result is stored as
                    // text, so 1.1666… becomes "1.17".
                    row_Avg[columnIndex] = Math.Round(f_value, 2).ToString ();
                }
            }

            // The label overwrites column 0 of the average row as well.
            row_Avg[0] = "平均值：";//第一列设定为平均行
            dt_Run_Report.Rows.Add(row_Avg);
        }
        #endregion

        #region 更改表列名
        /// <summary>
        /// 更改表字段名
        /// </summary>
        /// <param name="dt_Run_Report"></param>
        private void ChangeTableColumnsName(DataTable dt_Run_Report)
        {
            // Every removal and rename below checks Contains first, so a table lacking any of
            // these columns passes through unchanged.
            dt_Run_Report.TableName = "运行统计报表";

            // 修改单前表的字段名称，删除不需要的字段
            if (dt_Run_Report.Columns.Contains("id")) dt_Run_Report.Columns.Remove("id");
            if (dt_Run_Report.Columns.Contains("cyear")) dt_Run_Report.Columns.Remove("cyear");
            if (dt_Run_Report.Columns.Contains("cmonth")) dt_Run_Report.Columns.Remove("cmonth");
            if (dt_Run_Report.Columns.Contains("projectid")) dt_Run_Report.Columns.Remove("projectid");
            // deviceid is renamed instead of removed; ChangeTableRows depends on finding "设备名称".
            if (dt_Run_Report.Columns.Contains("deviceid")) dt_Run_Report.Columns["deviceid"].ColumnName = "设备名称";
            if (dt_Run_Report.Columns.Contains("modelid")) dt_Run_Report.Columns.Remove("modelid");
            if (dt_Run_Report.Columns.Contains("indextype")) dt_Run_Report.Columns.Remove("indextype");
            if (dt_Run_Report.Columns.Contains("indextypeunit")) dt_Run_Report.Columns.Remove("indextypeunit");

            // The day columns data01 to data31 become "1号" to "31号". Only days below 10 carry a
            // leading zero, e.g. i=7 maps "data07" to "7号", and i=12 maps "data12".
            for (int i = 1; i <= 31; i++)
            {
                string str_day = "";
                if (i < 10)
                {
                    str_day = "data0" + i;
                    if (dt_Run_Report.Columns.Contains(str_day)) dt_Run_Report.Columns[str_day].ColumnName = i + "号";
                }
                else
                {
                    str_day = "data" + i;
                    if (dt_Run_Report.Columns.Contains(str_day)) dt_Run_Report.Columns[str_day].ColumnName = i + "号";
                }
            }

            if (dt_Run_Report.Columns.Contains("createdatetime")) dt_Run_Report.Columns.Remove("createdatetime");
            if (dt_Run_Report.Columns.Contains("createuserid")) dt_Run_Report.Columns.Remove("createuserid");
            if (dt_Run_Report.Columns.Contains("updatetime")) dt_Run_Report.Columns.Remove("updatetime");
            if (dt_Run_Report.Columns.Contains("updateuserid")) dt_Run_Report.Columns.Remove("updateuserid");
            if (dt_Run_Report.Columns.Contains("flag")) dt_Run_Report.Columns.Remove("flag");

            //最后两列为-共计，平均值
            if (dt_Run_Report.Columns.Contains("sum_data")) dt_Run_Report.Columns["sum_data"].ColumnName = "共计用电量(瓦时)";
            // These renamed totals stay in the table, so ChangeTableRows also sums and averages
            // them like the day columns.
            if (dt_Run_Report.Columns.Contains("avg_data")) dt_Run_Report.Columns["avg_data"].ColumnName = "日平均用电量(瓦时)";
        }
        #endregion

        #region 定义全局变量
        // 设置要返回给调用者的datatable
        private System.Data.DataTable dtTarget = null;
        #endregion
    }
}
