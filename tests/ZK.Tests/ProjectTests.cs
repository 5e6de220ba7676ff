/*
 * Database-backed checks of the project, owner and road DAL classes. Each test writes rows, reads
 * them back through list, join and by-id queries, updates them and reads them again. Related rows
 * are chained: a project points at an owner and an admin division code, and a road points at a
 * project. The join queries must carry the owner name and code name across. Absent fields are
 * checked as DBNull from the plain queries and as 空 from Owner_AND_Road_DAL.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using ZK_DAL;
using ZK_Entity;

namespace ZK.Tests
{
    public class ProjectTests
    {
        /// <summary>
        /// Builds a project whose AdminDivision 1010101 matches the code row the first test
        /// inserts, so the join can resolve codename. DeployTime, CheckTime and OwnerId are left
        /// unset.
        /// </summary>
        private static T_ZK_Project_Entity NewProject(string name)
        {
            return new T_ZK_Project_Entity
            {
                ProjectName = name, ProjectAName = name + "简", ProjectState = "在建", ProjectAmount = 40, Distance = 3,
                AdminDivision = "1010101", ProduceTime = new DateTime(2011, 5, 1), CreateDatetime = DateTime.Now,
                UpdateTime = DateTime.Now, Flag = "0"
            };
        }

        [Fact]
        public void Projects_are_inserted_listed_joined_and_updated()
        {
            Db.Scalar("insert into t_zk_code (codeid, codename, codelevel) values (N'1010101', N'示范区', 3)");
            var dal = new T_ZK_PROJECT_DAL();
            string name = Db.Unique("项目");
            Assert.True(dal.Insert_Single_All_Data(NewProject(name)));
            // The project insert only returns true, so the new id is read from the list by the
            // unique name.
            DataRow listed = dal.Get_Project_Table_PartColumn().Rows.Cast<DataRow>().Single(r => r["projectname"].ToString() == name);
            int id = (int)listed["projectid"];
            int owner = Db.Id("insert into t_zk_owner (ownername) values (N'项目业主')");

            // The result is 1 when exactly one project row gets the owner.
            Assert.Equal(1, dal.Set_PROJECT_Owner_By_ProjectId(id.ToString(), owner.ToString()));
            DataRow joined = dal.Get_PROJECT_Join_Table_By_ProjectId(id.ToString()).Rows[0];
            Assert.Equal("项目业主", joined["ownername"]);
            Assert.Equal("示范区", joined["codename"]);
            // DeployTime was never set, so the joined row holds DBNull.
            Assert.Equal(DBNull.Value, joined["deploytime"]);
            Assert.Contains(dal.Get_PROJECT_Join_Table().Rows.Cast<DataRow>(), r => (int)r["projectid"] == id);
            Assert.Equal(name + "简", dal.Get_PROJECT_Name_Aname_By_ProjectId(id.ToString()).Rows[0]["projectaname"]);
            // The argument is a list of ids: a quoted id and -1. Only the project exists, so
            // exactly one row comes back.
            Assert.Equal(name + "简", dal.Get_PROJECT_ProjectAname_In_NewDB("'" + id + "',-1").Rows.Cast<DataRow>().Single()["projectaname"]);
            Assert.DoesNotContain(dal.Get_PROJECT_ProjectAname_NotIn_NewDB(id.ToString()).Rows.Cast<DataRow>(), r => r["projectaname"].ToString() == name + "简");
            // A non-numeric list matches nothing and yields an empty table.
            Assert.Empty(dal.Get_PROJECT_ProjectAname_In_NewDB("x").Rows.Cast<DataRow>());
            // An empty exclusion list leaves every project in, this one included.
            Assert.Contains(dal.Get_PROJECT_ProjectAname_NotIn_NewDB("").Rows.Cast<DataRow>(), r => r["projectaname"].ToString() == name + "简");

            // The update entity is rebuilt from the same fields plus the id, owner and dates.
            // CheckTime stays unset and reads back as DBNull.
            var changed = NewProject(name);
            changed.ProjectId = id;
            changed.OwnerId = owner;
            changed.DeployTime = changed.ExpendTime = new DateTime(2012, 1, 1);
            changed.ProjectState = "竣工";
            Assert.True(dal.Update_Single_All_Data(changed));
            Assert.Equal("竣工", dal.Get_Project_Data_By_ProjectId(id.ToString()).Rows[0]["projectstate"]);
            Assert.Equal(DBNull.Value, dal.Get_Project_Data_By_ProjectId(id.ToString()).Rows[0]["checktime"]);
        }

        [Fact]
        public void Owners_are_inserted_with_their_id_found_by_project_and_road_and_updated()
        {
            var dal = new T_ZK_OWNER_DAL();
            var owner = new T_ZK_Owner_Entity { OwnerName = Db.Unique("业主"), OwnerAName = "简", OwnerState = "正常", CreateDatetime = DateTime.Now, UpdateTime = DateTime.Now, Flag = "0" };
            // Unlike the project insert, the owner insert returns the new id as a string, and the
            // test reuses it below as the by-id argument.
            string id = dal.Insert_Single_All_Data(owner);
            int project = Db.Id("insert into t_zk_project (projectname, ownerid) values (N'业主项目', @p0)", int.Parse(id));
            int road = Db.Id("insert into t_zk_road (roadname, roadprojectid) values (N'业主路', @p0)", project);

            Assert.Equal(owner.OwnerName, dal.Get_OWNER_Table_ByProjectID(project.ToString()).Rows[0]["ownername"]);
            // OwnerAddress was not set on the entity, so the join returns DBNull for it.
            Assert.Equal(DBNull.Value, dal.Get_Owner_Join_Data_By_OwnerId(id).Rows[0]["owneraddress"]);
            Assert.Equal(id, dal.Get_OwnerId_By_RoadId(road.ToString()));
            // An unknown road gives back "-1" as a string rather than null.
            Assert.Equal("-1", dal.Get_OwnerId_By_RoadId("-1"));
            // The update needs OwnerId set on the same entity. OwnerTel is the changed field
            // checked afterwards.
            owner.OwnerId = int.Parse(id);
            owner.OwnerTel = "020-1234";
            Assert.True(dal.Update_Single_All_Data(owner));
            Assert.Equal("020-1234", dal.Get_Owner_Data_By_OwnerId(id).Rows[0]["ownertel"]);
            Assert.Contains(dal.Get_Owner_Id_AName_Data().Rows.Cast<DataRow>(), r => r["ownerid"].ToString() == id);
        }

        [Fact]
        public void Owner_and_road_table_has_a_row_per_road_or_one_empty_road_row()
        {
            int owner = Db.Id("insert into t_zk_owner (ownername, owneraname) values (N'路业主', N'路业')");
            int withRoads = Db.Id("insert into t_zk_project (projectname, ownerid) values (N'有路', @p0)", owner);
            int withoutRoads = Db.Id("insert into t_zk_project (projectname, ownerid) values (N'无路', @p0)", owner);
            Db.Id("insert into t_zk_road (roadname, roadaname, roadprojectid) values (N'一路', N'一', @p0)", withRoads);
            Db.Id("insert into t_zk_road (roadname, roadprojectid) values (N'二路', @p0)", withRoads);

            // The constructor takes the project id and fills MyDataTable. Here the rows follow the
            // road insert order.
            DataTable roads = new Owner_AND_Road_DAL(withRoads.ToString()).MyDataTable;
            Assert.Equal(2, roads.Rows.Count);
            Assert.Equal("路业", roads.Rows[1]["owneraname"]);
            // The second road has no roadaname and the owner has no tel, so both show the
            // placeholder 空.
            Assert.Equal("空", roads.Rows[1]["roadaname"]);
            Assert.Equal("空", roads.Rows[0]["ownertel"]);

            // A project without roads still yields one row, with roadid -1 and 空 for the road
            // name.
            DataRow empty = new Owner_AND_Road_DAL(withoutRoads.ToString()).MyDataTable.Rows.Cast<DataRow>().Single();
            Assert.Equal(-1, empty["roadid"]);
            Assert.Equal("空", empty["roadname"]);
        }

        [Fact]
        public void Roads_are_inserted_checked_by_name_listed_and_updated()
        {
            int project = Db.Id("insert into t_zk_project (projectname) values (N'道路项目')");
            var dal = new T_ZK_ROAD_DAL();
            var road = new T_ZK_Road_Entity
            {
                RoadName = Db.Unique("路"), RoadAName = Db.Unique("L"), RoadLocation = "北区", RoadProjectId = project,
                ProduceTime = new DateTime(2011, 1, 1), RoadState = "正常", CreateDatetime = DateTime.Now, UpdateTime = DateTime.Now, Flag = "0"
            };
            Assert.True(dal.Insert_Single_All_Data(road));
            Assert.True(dal.Has_RoadName(road.RoadName));
            Assert.True(dal.Has_RoadAName(road.RoadAName));
            // A fresh unique name belongs to no road, so the check returns false.
            Assert.False(dal.Has_RoadName(Db.Unique("路")));

            DataRow row = dal.Get_ROAD_Table_ByProjectID_NewDB(project.ToString()).Rows.Cast<DataRow>().Single();
            // RoadOwnerId was not set on insert. It becomes 7 only after the update below.
            Assert.Equal(DBNull.Value, row["roadownerid"]);
            string id = row["roadid"].ToString();
            Assert.Equal("北区", dal.Get_Road_Join_Table_By_ProjectId(project.ToString()).Rows[0]["roadlocation"]);
            road.RoadId = int.Parse(id);
            road.RoadOwnerId = 7;
            Assert.True(dal.Update_Single_All_Data(road));
            Assert.Equal(7, dal.Get_Road_Data_By_RoadId(id).Rows[0]["roadownerid"]);
            Assert.Contains(dal.Get_RoadID_RoadAName_AllData().Rows.Cast<DataRow>(), r => r["roadaname"].ToString() == road.RoadAName);
        }
    }
}
