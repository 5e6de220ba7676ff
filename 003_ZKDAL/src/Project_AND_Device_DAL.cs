/*
 * Builds a per-project summary table the first time MyDataTable is read. The getter calls
 * initTableData, which defines the columns, and that then calls initData, which walks every
 * project from T_ZK_PROJECT_DAL. For each project, initData fills six fields from the stored
 * procedure dbo.UPS_Project_AND_Device and four more from a direct query on T_ZK_PROJECT. Database
 * nulls are replaced with "空" for text columns and 0 for numbers. The table is built once per
 * instance and then reused with no refresh.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ZK_DAL
{
    /// <summary>
    /// 项目及对应设备数量统计表
    /// </summary>
    public class Project_AND_Device_DAL
    {
        /// <summary>
        /// Stays null until MyDataTable is first read; after that it holds the filled table for the
        /// life of this object, so later database changes are not seen.
        /// </summary>
        private DataTable _myDataTable = null;
        /// <summary>
        /// 工程及其对应的故障统计
        /// </summary>
        public DataTable MyDataTable
        {
            get
            {
                if (_myDataTable == null)
                {
                    initTableData();
                }
                return _myDataTable;
            }
        }

        /// <summary>
        /// 初始化数据列
        /// </summary>
        private void initTableData()
        {
            // The columns must exist before initData runs, because it writes values into new rows
            // by these exact names, and a name with no matching column throws.
            _myDataTable = new DataTable("ProjectAndDeviceTable");
            _myDataTable.Columns.Add("projectID", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("No", Type.GetType("System.String"));

            _myDataTable.Columns.Add("projectaname", Type.GetType("System.String"));
            _myDataTable.Columns.Add("admindivision", Type.GetType("System.String"));
            _myDataTable.Columns.Add("projectamount", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("roadNum", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("owneraname", Type.GetType("System.String"));
            _myDataTable.Columns.Add("roadlocation", Type.GetType("System.String"));

            _myDataTable.Columns.Add("projecttype", Type.GetType("System.String"));
            _myDataTable.Columns.Add("assignstyle", Type.GetType("System.String"));
            _myDataTable.Columns.Add("producetime", Type.GetType("System.String"));
            _myDataTable.Columns.Add("uselife", Type.GetType("System.String"));
            initData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void initData()
        {
            DataTable projectTable = new T_ZK_PROJECT_DAL().Get_PROJECT_Table();
            // No is incremented for every project before the result check at the empty-result
            // branch, so a skipped project still uses a number; if the second of three projects
            // has no result, the rows show "1" and "3".
            int No = 1;
            foreach (DataRow item in projectTable.Rows)
            {
                #region 初始化该工程数据

                // The row is added to the table only at the end of the else branch, so a project
                // whose stored procedure returns no rows never appears in the table.
                DataRow P_D_Row = _myDataTable.NewRow();
                P_D_Row["projectID"] = Convert.ToInt32(item["projectid"]);
                P_D_Row["No"] = (No++).ToString();

                #endregion

                #region projectaname,admindivision,projectamount,roadNum,owneraname,roadlocation

                // 创建参数projectid
                SqlParameter parm4Id = new SqlParameter("@projectid", System.Data.SqlDbType.Int);
                parm4Id.Value = Convert.ToInt32(item["projectid"]);

                // 调用存储过程，获得admindivision等属性
                DataSet ds_ProjectInfo = SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring, CommandType.StoredProcedure,
                                                      "dbo.UPS_Project_AND_Device",
                                                      parm4Id);

                // Only the first result set is used, and from it only the first row, even if the
                // procedure returns more.
                DataTable dt_ProjectInfo = ds_ProjectInfo.Tables[0];
                if (dt_ProjectInfo.Rows.Count == 0)
                {
                    #region 故障统计无记录工程
                    // 此处，不做任何操作，原因在于导致 alarmDeviceCount 表中的整个一行不存在，这样使得表中的记录与D_Device表中的记录数不一致，表中会出现null值
                    #endregion
                }
                else
                {
                    if (dt_ProjectInfo.Rows[0]["projectaname"] == DBNull.Value)
                        P_D_Row["projectaname"] = "空";
                    else
                        P_D_Row["projectaname"] = dt_ProjectInfo.Rows[0]["projectaname"].ToString();

                    if (dt_ProjectInfo.Rows[0]["admindivision"] == DBNull.Value)
                        P_D_Row["admindivision"] = "空";
                    else
                        P_D_Row["admindivision"] = dt_ProjectInfo.Rows[0]["admindivision"].ToString();

                    // The numeric columns fall back to 0 instead of "空", because they are typed
                    // Int32 and cannot hold text.
                    if (dt_ProjectInfo.Rows[0]["projectamount"] == DBNull.Value)
                        P_D_Row["projectamount"] = 0;
                    else	
                        P_D_Row["projectamount"] = Convert.ToInt32(dt_ProjectInfo.Rows[0]["projectamount"]);

                    if (dt_ProjectInfo.Rows[0]["roadNum"] == DBNull.Value)
                        P_D_Row["roadNum"] = 0;
                    else
                        P_D_Row["roadNum"] = Convert.ToInt32(dt_ProjectInfo.Rows[0]["roadNum"]);

                    if (dt_ProjectInfo.Rows[0]["owneraname"] == DBNull.Value)
                        P_D_Row["owneraname"] = "空";
                    else 
                        P_D_Row["owneraname"] = dt_ProjectInfo.Rows[0]["owneraname"].ToString();

                    if (dt_ProjectInfo.Rows[0]["roadlocation"] == DBNull.Value)
                        P_D_Row["roadlocation"] = "空";
                    else
                        P_D_Row["roadlocation"] = dt_ProjectInfo.Rows[0]["roadlocation"].ToString();


                    // The project id goes through Convert.ToInt32 before it is put into the SQL
                    // text, so for id 12 the query ends with "where projectid=12".
                    string projectId = Convert.ToInt32(item["projectid"]).ToString();
                    string strSQL_ProjecTInfo = "select " +
                                                        "projectid," +
                                                        "projecttype, " +
                                                        "assignstyle, " +
                                                        "producetime, " +
                                                        "uselife " +
                                                "from T_ZK_PROJECT " +
                                                "where projectid=" + projectId;
                    // Rows[0] is read below with no count check, so a project id with no row in
                    // T_ZK_PROJECT makes this method throw IndexOutOfRangeException.
                    DataTable dt_ProjecTInfo = DataBaseHelper.GetDataTable(strSQL_ProjecTInfo, true);

                    if (dt_ProjecTInfo.Rows[0]["projecttype"] == DBNull.Value)
                        P_D_Row["projecttype"] = "空";
                    else
                        P_D_Row["projecttype"] = dt_ProjecTInfo.Rows[0]["projecttype"].ToString();

                    if (dt_ProjecTInfo.Rows[0]["assignstyle"] == DBNull.Value)
                        P_D_Row["assignstyle"] = "空";
                    else
                        P_D_Row["assignstyle"] = dt_ProjecTInfo.Rows[0]["assignstyle"].ToString();

                    if (dt_ProjecTInfo.Rows[0]["producetime"] == DBNull.Value)
                        P_D_Row["producetime"] = "空";
                    else
                        P_D_Row["producetime"] = dt_ProjecTInfo.Rows[0]["producetime"].ToString();

                    if (dt_ProjecTInfo.Rows[0]["uselife"] == DBNull.Value)
                        P_D_Row["uselife"] = "空";
                    else
                        P_D_Row["uselife"] = dt_ProjecTInfo.Rows[0]["uselife"].ToString();

                    // Reached only when the stored procedure returned at least one row, which
                    // matches the skip described at the row creation above.
                    _myDataTable.Rows.Add(P_D_Row);
                }
                #endregion
            }
        }

    }
}
