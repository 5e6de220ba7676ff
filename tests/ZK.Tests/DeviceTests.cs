/*
 * Tests the device, component, install and network-device layers against the database. Each test
 * seeds rows through Db or the business classes, calls one layer and checks the returned tables,
 * strings and flags. NewDevice and NewComponent build entities with fresh unique names and
 * nameplates. Lookups that find nothing are expected to give an empty string, -1, false or an
 * empty table, and missing overview columns are expected to read 空.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using ZK_BLL;
using ZK_DAL;
using ZK_Entity;

namespace ZK.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// The road id is 0 and the project is as given; the first test replaces the road with a
        /// real one.
        /// </summary>
        private static T_ZK_Device_Entity NewDevice(int project)
        {
            return new T_ZK_Device_Entity
            {
                DEVICENAME = Db.Unique("设备"), DEVICEANAME = Db.Unique("A"), DEVICENAMEPLATE = Db.Unique("NP"),
                DEVICEMODEL = "FG-300", DEVICESTATE = "正常", DEVICEPROJECTID = project, DEVICEROADID = 0,
                CREATEDATETIME = DateTime.Now, UPDATETIME = DateTime.Now, CREATEUSERID = 1, UPDATEUSERID = 1, FLAG = "0"
            };
        }

        private static T_ZK_Component_Entity NewComponent(int device, string type, string mac)
        {
            // NetDeviceId is int.MinValue, and the component test expects that column to read back
            // as NULL.
            return new T_ZK_Component_Entity
            {
                Deviceid = device, Componenttype = type, Componentname = type, Componentmodel = "M-" + type,
                Componentmanufacturer = "厂-" + type, ComponentMAC = mac, NetDeviceId = int.MinValue, ModemId = 0,
                Componentstate = "正常", Createdatetime = DateTime.Now, Updatetime = DateTime.Now, Flag = "0"
            };
        }

        [Fact]
        public void Devices_are_added_read_joined_and_modified()
        {
            // Owner, project and road are inserted directly so the join assertions can read their
            // names back through the device.
            int owner = Db.Id("insert into t_zk_owner (ownername) values (N'设备业主')");
            int project = Db.Id("insert into t_zk_project (projectname, ownerid) values (N'设备项目', @p0)", owner);
            int road = Db.Id("insert into t_zk_road (roadname, roadprojectid) values (N'设备路', @p0)", project);
            var bll = new Device_BLL();
            var entity = NewDevice(project);
            entity.DEVICEROADID = road;
            // This second device in the same project is added without returning its id, which is
            // why the project lists two devices below.
            Assert.True(bll.Set_Device_Add_Data(NewDevice(project)));
            string id = bll.Set_Device_Add_Data_Return_DeviceId(entity);

            Assert.Equal(entity.DEVICEANAME, bll.Get_DEVICE_Table_By_DeviceId(id).Rows[0]["deviceaname"]);
            Assert.Equal(project.ToString(), bll.Get_ProjectId_By_DeviceId(id));
            // An unknown device id gives an empty string, not an error.
            Assert.Equal("", bll.Get_ProjectId_By_DeviceId("-1"));
            Assert.Equal(2, bll.Get_DeviceId_Name_By_ProjectId(project.ToString()).Rows.Count);
            DataRow joined = bll.Get_DEVICE_Join_Table_By_DeviceId(id).Rows[0];
            Assert.Equal("设备项目", joined["projectname"]);
            Assert.Equal("设备业主", joined["ownername"]);
            Assert.Equal("设备路", joined["roadname"]);

            entity.DEVICEID = int.Parse(id);
            entity.DEVICEMODEL = "FG-500";
            Assert.True(bll.Set_Device_Modify_Data_Return_DeviceId(entity));
            Assert.Equal("FG-500", bll.Get_DEVICE_Table_By_DeviceId(id).Rows[0]["devicemodel"]);
            entity.DEVICEID = -1;
            // No device has id -1, so the modify reports false.
            Assert.False(bll.Set_Device_Modify_Data_Return_DeviceId(entity));
        }

        [Fact]
        public void Device_duplicate_check_reports_the_clashing_value()
        {
            var bll = new Device_BLL();
            var first = NewDevice(0);
            bll.Set_Device_Add_Data(first);

            var clash = NewDevice(0);
            // Only the nameplate is shared with first. The check returns the name of the device
            // already holding it, and an empty string for a device whose unique values are all
            // new.
            clash.DEVICENAMEPLATE = first.DEVICENAMEPLATE;
            Assert.Equal(first.DEVICENAME, bll.Has_Device_PartColumn(clash));
            Assert.Equal("", bll.Has_Device_PartColumn(NewDevice(0)));
        }

        [Fact]
        public void Components_are_added_found_by_type_and_checked_by_controller_mac()
        {
            int device = Db.Id("insert into t_zk_device (devicename) values (N'部件设备')");
            string mac = Db.Unique("C");
            var bll = new Component_BLL();
            Assert.True(bll.Set_Component_Add_Data(NewComponent(device, "控制器", mac)));
            // The fan has no MAC; only the controller's MAC is looked up below.
            Assert.True(bll.Set_Component_Add_Data(NewComponent(device, "风机", null)));

            Assert.True(bll.Has_Controller_By_ComponentMAC(mac));
            Assert.False(bll.Has_Controller_By_ComponentMAC(Db.Unique("C")));
            // With the same MAC given twice the check is expected to be false, and true when the
            // second MAC differs.
            Assert.False(bll.Has_Controller_By_NewComponentMAC(mac, mac));
            Assert.True(bll.Has_Controller_By_NewComponentMAC(mac, Db.Unique("C")));
            int id = bll.GetComponentid_By_Deviceid_AND_Componenttype(device.ToString(), "风机");
            Assert.True(id > 0);
            // No component of that type on the device gives -1.
            Assert.Equal(-1, bll.GetComponentid_By_Deviceid_AND_Componenttype(device.ToString(), "灯"));

            // Only the component with the entity's id changes, also when its state changes.
            Assert.True(bll.Set_Component_Add_Data(NewComponent(device, "风机", null)));
            var changed = NewComponent(device, "风机", null);
            changed.Componentid = id;
            changed.Componentmodel = "M-新";
            changed.Componentstate = "备用";
            Assert.True(bll.Set_Component_Modify_Data(changed));
            DataTable part = bll.Get_COMPONENT_Table_PartColumn(device.ToString(), "风机", "备用");
            Assert.Equal("M-新", part.Rows.Cast<DataRow>().Single()["componentmodel"]);
            Assert.Equal("M-风机", bll.Get_COMPONENT_Table_PartColumn(device.ToString(), "风机", "正常").Rows.Cast<DataRow>().Single()["componentmodel"]);
            // NewComponent's int.MinValue net-device id is expected to be stored as NULL.
            Assert.Equal(DBNull.Value, Db.Scalar("select netdeviceid from t_zk_component where componentid = @p0", id));
        }

        [Fact]
        public void Install_records_are_added_read_and_modified()
        {
            int device = Db.Id("insert into t_zk_device (devicename) values (N'安装设备')");
            // Longitude 113.25 and latitude 23.125 are exact in binary floating point, so the
            // read-back values can be compared with Assert.Equal.
            var entity = new T_ZK_DeviceInstall_Entity
            {
                Deviceid = device, DeviceLocation = "路口", DeviceLon = 113.25, DeviceLat = 23.125,
                DeviceInstallDatetime = new DateTime(2011, 9, 1, 8, 30, 0), DeviceInstaller = "张三", DeviceRoadSide = "东",
                ComponentMAC = "C1", NetDeviceMAC = "N1", ModemMAC = "M1", NetDeviceSIM = "139",
                CreateDatetime = DateTime.Now, UpdateTime = DateTime.Now, Flag = "0"
            };
            var bll = new DeviceInstall_BLL();
            Assert.True(bll.Set_DeviceInstall_Add_Data(entity));
            entity.DeviceInstaller = "李四";
            // The same entity, with only the installer changed, is passed to modify, and the row
            // read back for the device must show the new name.
            Assert.True(bll.Set_DeviceInstall_Modify_Data(entity));

            DataRow row = bll.Get_DeviceInstall_Table_ByDeviceID(device.ToString()).Rows[0];
            Assert.Equal("李四", row["deviceinstaller"]);
            Assert.Equal(113.25, row["devicelon"]);
            Assert.Equal(new DateTime(2011, 9, 1, 8, 30, 0), row["deviceinstalldatetime"]);
            Assert.Equal("139", bll.Get_DeviceInstall_Table_PartColumn_ByDeviceID(device.ToString()).Rows[0]["netdevicesim"]);
            // A device id that is not a number gives an empty table rather than an exception.
            Assert.Empty(bll.Get_DeviceInstall_Table_ByDeviceID("x").Rows.Cast<DataRow>());
        }

        [Fact]
        public void Device_overview_shows_components_installs_and_empty_for_what_is_missing()
        {
            int project = Db.Id("insert into t_zk_project (projectname) values (N'总览')");
            int full = Db.Id("insert into t_zk_device (devicename, deviceprojectid) values (N'全', @p0)", project);
            // The second device gets no components and no install record.
            Db.Id("insert into t_zk_device (devicename, deviceprojectid) values (N'空设备', @p0)", project);
            new Component_BLL().Set_Component_Add_Data(NewComponent(full, "风机", null));
            new Component_BLL().Set_Component_Add_Data(NewComponent(full, "蓄电池", null));
            Db.Scalar("insert into t_zk_deviceinstall (deviceid, deviceinstaller) values (@p0, N'王五')", full);

            // Rows are expected in insertion order, with the full device first.
            DataTable dt = new Device_AND_Component_AND_Deviceinstall_BLL().Get_Device_AND_Component_AND_Deviceinstall_Data(project.ToString());

            Assert.Equal(2, dt.Rows.Count);
            DataRow first = dt.Rows[0], second = dt.Rows[1];
            Assert.Equal("M-风机", first["fan_Type"]);
            Assert.Equal("厂-蓄电池", first["battery_Factory"]);
            // Missing values read 空: there is no light component, and the insert set no
            // deviceaname. controller_Version reads 1.0 V for the first device even though no
            // controller component was added.
            Assert.Equal("空", first["light_Type"]);
            Assert.Equal("1.0 V", first["controller_Version"]);
            Assert.Equal("王五", first["deviceinstaller"]);
            Assert.Equal("空", first["deviceaname"]);
            Assert.Equal("空", second["fan_Type"]);
            Assert.Equal("空", second["controller_Version"]);
            Assert.Equal("空", second["deviceinstaller"]);
        }

        [Fact]
        public void Network_devices_are_inserted_listed_updated_and_found_by_mac()
        {
            int device = Db.Id("insert into t_zk_device (devicename) values (N'网设设备')");
            string mac = Db.Unique("N");
            var entity = new T_ZK_NetDevice_Entity
            {
                NetDeviceName = "网关", NetDeviceType = "上位机", NetDeviceModel = "G1", NetDeviceMAC = mac,
                NetDeviceSIM = "138", DeviceId = device, NetDeviceState = "正常", CreateDatetime = DateTime.Now,
                UpdateTime = DateTime.Now, Flag = "0"
            };
            var dal = new T_ZK_NetDevice_DAL();
            // The DAL returns the new id as a string, and later calls compare against that string.
            string id = dal.Insert_Single_All_Data(entity);

            Assert.Equal(mac, dal.Get_NetDevice_Table_PartColumn(device.ToString(), "上位机", "正常").Rows[0]["netdevicemac"]);
            Assert.Equal(device, dal.Get_NetDevice_Table_By_NetDeviceId(id, "上位机", "正常").Rows[0]["deviceid"]);
            Assert.Equal(id, dal.Has_Or_Get_NetDeviceId(mac, "上位机", "正常"));
            // Lookups filter on type and state as well as MAC, so a different state gives an empty
            // string.
            Assert.Equal("", dal.Has_Or_Get_NetDeviceId(mac, "上位机", "停用"));
            // By_NewMAC gives an empty string when both MACs are equal. It gives the stored id
            // when the first MAC is new and the second is the stored one.
            Assert.Equal("", dal.Has_Or_Get_NetDeviceId_By_NewMAC(mac, mac, "上位机", "正常"));
            Assert.Equal(id, dal.Has_Or_Get_NetDeviceId_By_NewMAC(Db.Unique("N"), mac, "上位机", "正常"));
            // A second net device with the same MAC is inserted before the entity gets an id, and
            // the update must leave it at G1.
            string sibling = dal.Insert_Single_All_Data(entity);
            // The update is keyed on NetDeviceId, set here from the first insert.
            entity.NetDeviceId = int.Parse(id);
            entity.NetDeviceModel = "G2";
            Assert.True(dal.Update_Single_All_Data(entity));
            Assert.Equal("G2", dal.Get_NetDevice_Table_By_NetDeviceId(id, "上位机", "正常").Rows[0]["netdevicemodel"]);
            Assert.Equal("G1", dal.Get_NetDevice_Table_By_NetDeviceId(sibling, "上位机", "正常").Rows[0]["netdevicemodel"]);
        }
    }
}
