/*
 * Builds, for one project id, an in-memory DataTable with one row per device. Each row joins the
 * device row with the device's first installation row and the first row from the
 * dbo.UPS_Component_Info stored procedure. The constructor does all the work: initTableData
 * defines the columns and then initData runs the queries and fills the rows, so MyDataTable is
 * complete once construction returns. Every string column of an added row holds either the source
 * text or the placeholder "空" in place of DBNull or missing data. Each device costs two further
 * database calls besides the device query.
 */
using System;
using System.Linq;
using System.Data;
using ZK_DAL;
using System.Data.SqlClient;

namespace ZK_DAL
{
    public class Device_AND_Component_AND_Deviceinstall_DAL
    {
        #region 设备表 和 部件表 和 安装信息表 关联后的 MyDataTable 属性
        /// <summary>
        /// Set once in initTableData. MyDataTable exposes this same instance, so any change a
        /// caller makes to it is seen by every other holder of the object.
        /// </summary>
        private DataTable _myDataTable;
        public DataTable MyDataTable
        {
            get
            {
                if (_myDataTable == null)
                    return null;
                return _myDataTable;
            }
        }
        // 根据 [项目id]查询时，使用的构造函数
        public Device_AND_Component_AND_Deviceinstall_DAL(string _projectID)
        {
            // 初始化 属性数据
            initTableData(_projectID);
        }

        // 根据 项目id 的 表结构 和 数据
        private void initTableData(string _projectID)
        {
            // 表结构
            _myDataTable = new DataTable("Device_AND_Component_AND_Deviceinstall");

            // DeviceID and DeviceProjectID are Int32. All other columns are strings, including
            // deviceinstalldatetime, which holds the source value's ToString() text or the
            // placeholder.
            _myDataTable.Columns.Add("DeviceID", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("DeviceProjectID", Type.GetType("System.Int32"));
            _myDataTable.Columns.Add("devicename", Type.GetType("System.String"));
            _myDataTable.Columns.Add("deviceaname", Type.GetType("System.String"));
            _myDataTable.Columns.Add("devicenameplate", Type.GetType("System.String"));
            _myDataTable.Columns.Add("deviceinstaller", Type.GetType("System.String"));
            _myDataTable.Columns.Add("deviceinstalldatetime", Type.GetType("System.String"));
            _myDataTable.Columns.Add("fan_Type", Type.GetType("System.String"));
            _myDataTable.Columns.Add("fan_Factory", Type.GetType("System.String"));
            _myDataTable.Columns.Add("sunboard_Type", Type.GetType("System.String"));
            _myDataTable.Columns.Add("sunboard_Factory", Type.GetType("System.String"));
            _myDataTable.Columns.Add("controller_Type", Type.GetType("System.String"));
            _myDataTable.Columns.Add("controller_Factory", Type.GetType("System.String"));
            _myDataTable.Columns.Add("controller_Version", Type.GetType("System.String"));
            _myDataTable.Columns.Add("battery_Type", Type.GetType("System.String"));
            _myDataTable.Columns.Add("battery_Factory", Type.GetType("System.String"));
            _myDataTable.Columns.Add("light_Type", Type.GetType("System.String"));
            _myDataTable.Columns.Add("light_Factory", Type.GetType("System.String"));

            // 表数据
            initData(_projectID);
        }

        // 根据项目id 的 表数据
        private void initData(string _projectID)
        {
            // 获取【设备预览 页面渲染后必须】的设备表数据
            DataTable DeviceTable = new T_ZK_DEVICE_DAL().Get_DEVICE_Table_ByProjectID_NewDB(_projectID);
            // One instance is reused for the installation lookup of every device.
            T_ZK_Deviceinstall_DAL tzd = new T_ZK_Deviceinstall_DAL();

            // With no devices the table keeps its columns and has no rows, so callers get an empty
            // table rather than null.
            if (DeviceTable.Rows.Count <= 0)
                return;

            foreach (DataRow dr in DeviceTable.Rows)
            {
                // NewRow only takes the schema. The row is not part of the table until Rows.Add
                // runs, which happens both on the no-component path and at the end of the loop
                // body.
                DataRow drDeviveTable = _myDataTable.NewRow();

                // 获取 部件 所需 设备id
                string deviceid = dr["deviceid"].ToString();

                // Convert.ToInt32 throws on DBNull, so a device row without deviceid or
                // deviceprojectid stops the whole build.
                drDeviveTable["DeviceID"] = Convert.ToInt32(dr["deviceid"]);
                drDeviveTable["DeviceProjectID"] = Convert.ToInt32(dr["deviceprojectid"]);
                if (dr["devicename"] == DBNull.Value)
                {
                    // DBNull becomes the placeholder "空", so consumers of this column always get
                    // text.
                    drDeviveTable["devicename"] = "空";
                }
                else
                {
                    drDeviveTable["devicename"] = dr["devicename"].ToString();
                }

                if (dr["deviceaname"] == DBNull.Value)
                {
                    drDeviveTable["deviceaname"] = "空";
                }
                else
                {
                    drDeviveTable["deviceaname"] = dr["deviceaname"].ToString();
                }

                if (dr["devicenameplate"] == DBNull.Value)
                {
                    drDeviveTable["devicenameplate"] = "空";
                }
                else
                {
                    drDeviveTable["devicenameplate"] = dr["devicenameplate"].ToString();
                }


                // 安装信息
                DataTable dtDeviceInstall = tzd.Get_DeviceInstall_Table_ByProjectID_NewDB(deviceid);
                if (dtDeviceInstall.Rows.Count > 0)
                {
                    if (dtDeviceInstall.Rows[0]["deviceinstaller"] == DBNull.Value)
                    {
                        drDeviveTable["deviceinstaller"] = "空";
                    }
                    else
                    {
                        drDeviveTable["deviceinstaller"] = dtDeviceInstall.Rows[0]["deviceinstaller"].ToString();
                    }
                    if (dtDeviceInstall.Rows[0]["deviceinstalldatetime"] == DBNull.Value)
                    {
                        drDeviveTable["deviceinstalldatetime"] = "空";
                    }
                    else
                    {
                        drDeviveTable["deviceinstalldatetime"] = dtDeviceInstall.Rows[0]["deviceinstalldatetime"].ToString();
                    }
                }
                else
                {
                    // When there is no installation row, both installation columns get the
                    // placeholder.
                    drDeviveTable["deviceinstaller"] = "空";
                    drDeviveTable["deviceinstalldatetime"] = "空";
                }
                // 该设备的某些部件信息
                // 查询数据
                SqlParameter deviceid_Param = new SqlParameter("@deviceid", SqlDbType.Int);
                deviceid_Param.Value = Convert.ToInt32(dr["deviceid"]);
                // Runs on connectionstring_New with the device id as an Int parameter. Only the
                // first result set and its first row are read.
                DataSet ds = SqlHelper.ExecuteDataset(DataBaseHelper.connectionstring_New, CommandType.StoredProcedure, "dbo.UPS_Component_Info", deviceid_Param);
                DataTable ComponentTable = ds.Tables[0];

                // A device with no component row still gets a row, with every component column set
                // to the placeholder, and the rest of the loop body is skipped.
                if (ComponentTable.Rows.Count <= 0)
                {
                    drDeviveTable["fan_Type"] = "空";
                    drDeviveTable["fan_Factory"] = "空";
                    drDeviveTable["sunboard_Type"] = "空";
                    drDeviveTable["sunboard_Factory"] = "空";
                    drDeviveTable["controller_Type"] = "空";
                    drDeviveTable["controller_Factory"] = "空";
                    drDeviveTable["controller_Version"] = "空";
                    drDeviveTable["battery_Type"] = "空";
                    drDeviveTable["battery_Factory"] = "空";
                    drDeviveTable["light_Type"] = "空";
                    drDeviveTable["light_Factory"] = "空";
                    _myDataTable.Rows.Add(drDeviveTable);
                    continue;
                }

                // Fan 风扇
                if (ComponentTable.Rows[0]["fan_Type"] == DBNull.Value)
                {
                    drDeviveTable["fan_Type"] = "空";
                }
                else
                {
                    drDeviveTable["fan_Type"] = ComponentTable.Rows[0]["fan_Type"].ToString();
                }
                if (ComponentTable.Rows[0]["fan_Factory"] == DBNull.Value)
                {
                    drDeviveTable["fan_Factory"] = "空";
                }
                else
                {
                    drDeviveTable["fan_Factory"] = ComponentTable.Rows[0]["fan_Factory"].ToString();
                }
                // Sunboard 太阳能板
                if (ComponentTable.Rows[0]["sunboard_Type"] == DBNull.Value)
                {
                    drDeviveTable["sunboard_Type"] = "空";
                }
                else
                {
                    drDeviveTable["sunboard_Type"] = ComponentTable.Rows[0]["sunboard_Type"].ToString();
                }
                if (ComponentTable.Rows[0]["sunboard_Factory"] == DBNull.Value)
                {
                    drDeviveTable["sunboard_Factory"] = "空";
                }
                else
                {
                    drDeviveTable["sunboard_Factory"] = ComponentTable.Rows[0]["sunboard_Factory"].ToString();
                }

                // Controller 控制器
                if (ComponentTable.Rows[0]["controller_Type"] == DBNull.Value)
                {
                    drDeviveTable["controller_Type"] = "空";
                }
                else
                {
                    drDeviveTable["controller_Type"] = ComponentTable.Rows[0]["controller_Type"].ToString();
                }
                if (ComponentTable.Rows[0]["controller_Factory"] == DBNull.Value)
                {
                    drDeviveTable["controller_Factory"] = "空";
                }
                else
                {
                    drDeviveTable["controller_Factory"] = ComponentTable.Rows[0]["controller_Factory"].ToString();
                }
                // controller_Version
                drDeviveTable["controller_Version"] = "1.0 V";

                // Battery 蓄电池组
                if (ComponentTable.Rows[0]["battery_Type"] == DBNull.Value)
                {
                    drDeviveTable["battery_Type"] = "空";
                }
                else
                {
                    drDeviveTable["battery_Type"] = ComponentTable.Rows[0]["battery_Type"].ToString();
                }
                if (ComponentTable.Rows[0]["battery_Factory"] == DBNull.Value)
                {
                    drDeviveTable["battery_Factory"] = "空";
                }
                else
                {
                    drDeviveTable["battery_Factory"] = ComponentTable.Rows[0]["battery_Factory"].ToString();
                }

                // Light 指示灯
                if (ComponentTable.Rows[0]["light_Type"] == DBNull.Value)
                {
                    drDeviveTable["light_Type"] = "空";
                }
                else
                {
                    drDeviveTable["light_Type"] = ComponentTable.Rows[0]["light_Type"].ToString();
                }
                if (ComponentTable.Rows[0]["light_Factory"] == DBNull.Value)
                {
                    drDeviveTable["light_Factory"] = "空";
                }
                else
                {
                    drDeviveTable["light_Factory"] = ComponentTable.Rows[0]["light_Factory"].ToString();
                }
                // Rows are added in the same order as DeviceTable.
                _myDataTable.Rows.Add(drDeviveTable);
            }
        }
        #endregion
    }
}
