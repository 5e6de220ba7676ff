/*
 * Builds a flat table for one project that pairs its owner details with each of its roads. The
 * constructor creates the columns and fills them at once from two queries, so MyDataTable is ready
 * as soon as the object exists. Only the first owner row is used, and it is repeated on every road
 * row. Null cells become -1 for the id columns and 空 for the text columns.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;


namespace ZK_DAL
{
    public class Owner_AND_Road_DAL
    {
        /// <summary>
        /// Assigned in initTableData, which the constructor always calls, so after construction it
        /// is never null, though it may hold no rows.
        /// </summary>
        private DataTable _myDataTable;
        /// <summary>
        /// Returns the table built in the constructor; with no owner rows it has columns only.
        /// </summary>
        public DataTable MyDataTable { get { if (_myDataTable == null) return null; return _myDataTable; } }

        /// <summary>
        /// All query work happens here. The project id string is also converted with
        /// Convert.ToInt32 for each added row, so non-numeric text throws while rows are being
        /// filled.
        /// </summary>
        public Owner_AND_Road_DAL(string _projectID) 
        {
            this.initTableData(_projectID);
        }

        // 1 创建表结构
        private void initTableData(string _projectID)
        {
            _myDataTable = new DataTable("OwnerANDRoadTable");
            _myDataTable.Columns.Add("roadid", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("ownerid", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("No", Type.GetType("System.String"));
            _myDataTable.Columns.Add("projectID", Type.GetType("System.Int32"));  
            _myDataTable.Columns.Add("ownername", Type.GetType("System.String"));
            _myDataTable.Columns.Add("owneraname", Type.GetType("System.String"));
            _myDataTable.Columns.Add("owneraddress", Type.GetType("System.String"));
            _myDataTable.Columns.Add("ownercontact", Type.GetType("System.String"));
            _myDataTable.Columns.Add("ownertel", Type.GetType("System.String"));
            _myDataTable.Columns.Add("roadname", Type.GetType("System.String"));
            _myDataTable.Columns.Add("roadaname", Type.GetType("System.String"));
            _myDataTable.Columns.Add("roadlocation", Type.GetType("System.String"));

            // 最后 填充数据
            this.initData(_projectID);

        }

        // 2 填充数据
        private void initData(string _projectID)
        {
            // 查询道路表
            DataTable _road_table = (new T_ZK_ROAD_DAL()).Get_ROAD_Table_ByProjectID_NewDB(_projectID);
            // 查询客户表
            DataTable _owner_table = (new T_ZK_OWNER_DAL()).Get_OWNER_Table_ByProjectID_NewDB(_projectID);
            #region 判断查询客户表,如果没有客户表后面代码不执行

            // With no owner row nothing is added, even if the project has roads, and the table
            // stays empty.
            if (_owner_table.Rows.Count <= 0)
            {
                return;
            }
            #endregion

            // Row number starting at 1, stored as text; in the no-road case it only reaches 1.
            int _No = 1; // 序号

            #region 合并客户与道路表

            // 如果道路表没有记录,则创建只有一行客户信息的表并输出
            if (_road_table.Rows.Count <= 0)
            {
                // No roads means exactly one row. It holds the first owner's data, with roadid -1
                // and the three road text columns set to 空.
                DataRow _row = _myDataTable.NewRow();
                _row["projectID"] = Convert.ToInt32(_projectID);
                _row["No"] = (_No++).ToString();
                // A null ownerid becomes -1 and null owner text becomes 空, so these columns never
                // hold DBNull.
                if (_owner_table.Rows[0]["ownerid"] == System.DBNull.Value) _row["ownerid"] = -1; else _row["ownerid"] = Int32.Parse(_owner_table.Rows[0]["ownerid"].ToString());
                if (_owner_table.Rows[0]["ownername"] == System.DBNull.Value) _row["ownername"] = "空"; else _row["ownername"] = _owner_table.Rows[0]["ownername"].ToString();
                if (_owner_table.Rows[0]["owneraname"] == System.DBNull.Value) _row["owneraname"] = "空"; else _row["owneraname"] = _owner_table.Rows[0]["owneraname"].ToString();
                if (_owner_table.Rows[0]["owneraddress"] == System.DBNull.Value) _row["owneraddress"] = "空"; else _row["owneraddress"] = _owner_table.Rows[0]["owneraddress"].ToString();
                if (_owner_table.Rows[0]["ownercontact"] == System.DBNull.Value) _row["ownercontact"] = "空"; else _row["ownercontact"] = _owner_table.Rows[0]["ownercontact"].ToString();
                if (_owner_table.Rows[0]["ownertel"] == System.DBNull.Value) _row["ownertel"] = "空"; else _row["ownertel"] = _owner_table.Rows[0]["ownertel"].ToString();
                _row["roadid"] = -1;
                _row["roadname"] = "空";
                _row["roadaname"] = "空";
                _row["roadlocation"] = "空";
                _myDataTable.Rows.Add(_row);
            }

                // 如果道路信息中有记录时,开始合并客户与道路表
            else
            {
                // One output row per road, in the order the road query returns them. Each repeats
                // the first owner's fields, so with three roads the owner appears three times with
                // No 1, 2 and 3.
                foreach (DataRow _r in _road_table.Rows)
                {
                    DataRow _row = _myDataTable.NewRow();
                    _row["projectID"] = Convert.ToInt32(_projectID);
                    _row["No"] = (_No++).ToString();
                    // Owner fields are read from Rows[0] on every pass; any second owner row is
                    // never used.
                    if (_owner_table.Rows[0]["ownerid"] == System.DBNull.Value) _row["ownerid"] = -1; else _row["ownerid"] = Int32.Parse(_owner_table.Rows[0]["ownerid"].ToString());
                    if (_owner_table.Rows[0]["ownername"] == System.DBNull.Value) _row["ownername"] = "空"; else _row["ownername"] = _owner_table.Rows[0]["ownername"].ToString();
                    if (_owner_table.Rows[0]["owneraname"] == System.DBNull.Value) _row["owneraname"] = "空"; else _row["owneraname"] = _owner_table.Rows[0]["owneraname"].ToString();
                    if (_owner_table.Rows[0]["owneraddress"] == System.DBNull.Value) _row["owneraddress"] = "空"; else _row["owneraddress"] = _owner_table.Rows[0]["owneraddress"].ToString();
                    if (_owner_table.Rows[0]["ownercontact"] == System.DBNull.Value) _row["ownercontact"] = "空"; else _row["ownercontact"] = _owner_table.Rows[0]["ownercontact"].ToString();
                    if (_owner_table.Rows[0]["ownertel"] == System.DBNull.Value) _row["ownertel"] = "空"; else _row["ownertel"] = _owner_table.Rows[0]["ownertel"].ToString();

                    //道路信息
                    if (_r["roadid"] == System.DBNull.Value) _row["roadid"] = -1; else _row["roadid"] = Int32.Parse(_r["roadid"].ToString());
                    // Road text fields follow the same null rule as the owner fields, while a null
                    // roadid becomes -1.
                    if (_r["roadname"] == System.DBNull.Value) _row["roadname"] = "空"; else _row["roadname"] = _r["roadname"].ToString();
                    if (_r["roadaname"] == System.DBNull.Value) _row["roadaname"] = "空"; else _row["roadaname"] = _r["roadaname"].ToString();
                    if (_r["roadlocation"] == System.DBNull.Value) _row["roadlocation"] = "空"; else _row["roadlocation"] = _r["roadlocation"].ToString();
                    // 添加完一行
                    _myDataTable.Rows.Add(_row);
                }
            }
            #endregion
        }

    }
}
