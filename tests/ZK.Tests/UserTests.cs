/*
 * Checks of users, roles and sub-roles through User_AND_Authority_BLL and the sub-role DALs. Users
 * are added, read as tables and entities, modified, and looked up by role, role level and
 * sub-role. Roles store pipe-separated resource codes, which the lists show by resource name.
 * Sub-roles are added and modified together with their items, and the items decide which tables,
 * columns and rows are enabled. Helpers build entities with unique names, so rows left by earlier
 * runs do not match the lookups.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using ZK_BLL;
using ZK_DAL;
using ZK_Entity;

namespace ZK.Tests
{
    public class UserTests
    {
        private static T_ZK_USER_Entity NewUser(string name2, int role, int subrole, string level)
        {
            // USERNAME is unique per call; role, sub-role and level come from the caller. The date
            // fields are strings in yyyy-MM-dd HH:mm:ss form.
            return new T_ZK_USER_Entity
            {
                USERNAME = Db.Unique("u"), USERNAME2 = name2, USERPWD = "pw", USERSTATE = "正常", USERAUTHORITYID = role,
                SUBROLEID = subrole, ROLELEVEL = level, USERLASTLOGIN = "2011-09-01 08:00:00",
                CREATEDATETIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), UPDATETIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), FLAG = "0"
            };
        }

        private static T_ZK_SubRole_Entity NewSubRole(string name, int user)
        {
            return new T_ZK_SubRole_Entity { SUBROLENAME = name, SUBROLESTATE = "正常", CREATEUSERID = user, UPDATEUSERID = user, CREATEDATETIME = DateTime.Now, UPDATETIME = DateTime.Now, FLAG = "0" };
        }

        private static int UserId(string username)
        {
            // Casts to int, so an unknown username throws instead of returning a value.
            return (int)Db.Scalar("select userid from t_zk_user where username = @p0", username);
        }

        /// <summary>An upper-case letter code, as the sub-role items spell table codes.</summary>
        private static string Letters()
        {
            // Each of the first eight hex digits of a GUID is mapped by its char code mod 26 to
            // A–Z: '0' (48) gives W and 'a' (97) gives T.
            return new string(Guid.NewGuid().ToString("N").Take(8).Select(c => (char)('A' + c % 26)).ToArray());
        }

        [Fact]
        public void Users_are_added_read_as_table_and_entity_modified_and_found_by_role_and_sub_role()
        {
            int role = Db.Id("insert into t_zk_authority (authorityname) values (N'用户角色')");
            int subrole = Db.Id("insert into t_zk_subrole (subrolename) values (@p0)", Db.Unique("子"));
            int owner = Db.Id("insert into t_zk_owner (ownername) values (N'用户单位')");
            var bll = new User_AND_Authority_BLL();
            // This level-2 user, with the owner set, is the one the joins and lookups are checked
            // on.
            var first = NewUser("张三", role, subrole, "2");
            first.USEROWNERID = owner;
            Assert.True(bll.Add_User_Single_Data(first));
            Assert.True(bll.Add_User_Single_Data(NewUser("李四", role, subrole, "3")));
            // A user with sub-role 0 and an empty level, used to check the no-sub-role result.
            var plain = NewUser("王五", role, 0, "");
            Assert.True(bll.Add_User_Single_Data(plain));
            int id = UserId(first.USERNAME);

            Assert.True(bll.HasUserName(first.USERNAME));
            Assert.False(bll.HasUserName(Db.Unique("u")));
            Assert.Equal("用户单位", bll.Get_User_Data().Rows.Cast<DataRow>().Single(r => (int)r["userid"] == id)["ownername"]);
            Assert.Equal("用户角色", bll.Get_User_Data_By_UserId(id.ToString()).Rows[0]["authorityname"]);
            T_ZK_USER_Entity entity = bll.Get_User_Entity_By_UserId(id.ToString());
            Assert.Equal(subrole, entity.SUBROLEID);
            // The stored last login reads back as text that parses to the year it was set in.
            Assert.StartsWith("2011", DateTime.Parse(entity.USERLASTLOGIN).ToString("yyyy"));
            // An unknown id gives null rather than an empty entity.
            Assert.Null(bll.Get_User_Entity_By_UserId("-1"));

            entity.USERNAME2 = "张三丰";
            Assert.True(bll.Modify_User_Single_Data(entity));
            // The sub-role id comes back as a string, and as null for the user added with sub-role
            // 0.
            Assert.Equal(subrole.ToString(), bll.Get_UserTable_SubRoleId_By_UserId(id.ToString()));
            Assert.Null(bll.Get_UserTable_SubRoleId_By_UserId(UserId(plain.USERNAME).ToString()));
            // All three users share the role, but only 李四 has level 3.
            Assert.Equal(3, bll.Get_User_Data_By_UserAuthorityId(role.ToString()).Rows.Count);
            Assert.Equal(1, bll.Get_User_Data_By_UserAuthorityId_AND_RoleLevel(role.ToString(), "3").Rows.Count);
            // The sub-role's display names come back joined by 、 in no fixed order. Sorting 李四
            // last makes the comparison independent of that order, and the modified name 张三丰 shows
            // up.
            Assert.Equal(new[] { "张三丰", "李四" }, bll.Get_User_Data_By_SubRoleId(subrole.ToString()).Split('、').OrderBy(n => n == "李四"));
            // An unknown sub-role gives null, not an empty string.
            Assert.Null(bll.Get_User_Data_By_SubRoleId("-1"));
        }

        [Fact]
        public void Roles_are_added_and_listed_with_their_content_shown_by_name_and_cut_at_15()
        {
            string a = Db.Unique("r"), b = Db.Unique("r");
            // Two resource rows whose tableaname values a and b serve as the codes in the role
            // content.
            Db.Scalar("insert into t_zk_resource (tablename, tabelcname, tableaname) values (N't_a', N'设备管理', @p0)", a);
            Db.Scalar("insert into t_zk_resource (tablename, tabelcname, tableaname) values (N't_b', N'项目管理', @p0)", b);
            // A creator with role 0 and sub-role 0, whose id fills the create and update user
            // fields.
            var creator = NewUser("管理员", 0, 0, "1");
            var bll = new User_AND_Authority_BLL();
            bll.Add_User_Single_Data(creator);
            int user = UserId(creator.USERNAME);
            string shortName = Db.Unique("角色"), longName = Db.Unique("角色");
            Func<string, string, T_ZK_Authority_Entity> role = (name, content) => new T_ZK_Authority_Entity
            {
                AUTHORITYNAME = name, AUTHORITYCONTENT = content, AUTHORITYSTATE = "正常", CREATEUSERID = user, UPDATEUSERID = user,
                CREATEDATETIME = DateTime.Now, UPDATETIME = DateTime.Now, FLAG = "0"
            };

            Assert.False(bll.HasAuthorityName(shortName));
            // zz matches no resource, and the content ends with a separator.
            Assert.True(bll.Add_Authority_Single_Data(role(shortName, a + "|zz|")));
            Assert.True(bll.Add_Authority_Single_Data(role(longName, string.Join("|", a, b, a, b))));
            Assert.True(bll.HasAuthorityName(shortName));

            var shown = bll.Get_Authority_Data().Rows.Cast<DataRow>().ToDictionary(r => r["authorityname"].ToString(), r => r["authoritycontent"].ToString());
            // Known codes show by tabelcname, while the unknown zz stays as it is. The empty part
            // after the last | is dropped, and the parts are joined by 、.
            Assert.Equal("设备管理、zz", shown[shortName]);
            // The full text would be 设备管理、项目管理、设备管理、项目管理, 19 characters; only the first 15 are
            // kept and ... is added.
            Assert.Equal("设备管理、项目管理、设备管理、...", shown[longName]);

            // In this list the id column is named id, not authorityid.
            int id = (int)bll.Get_Authority_Id_AuthorityName_Data().Rows.Cast<DataRow>().Single(r => r["authorityname"].ToString() == shortName)["id"];
            Assert.Equal("管理员", bll.Get_Authority_Data_By_AuthorityId(id.ToString()).Rows[0]["create_name"]);
            // The raw content comes back unchanged, separators included.
            Assert.Equal(a + "|zz|", bll.Get_AuthorityContent_Data_By_UserAuthorityId(id.ToString()));
            var changed = role(shortName, b);
            changed.ID = id;
            // Modify needs ID set, and the content is replaced, not merged.
            Assert.True(bll.Modify_Authority_Single_Data(changed));
            Assert.Equal(b, bll.Get_AuthorityContent_Data_By_UserAuthorityId(id.ToString()));
        }

        [Fact]
        public void Sub_roles_are_added_alone_and_with_items_in_one_transaction_and_modified()
        {
            var bll = new User_AND_Authority_BLL();
            var creator = NewUser("创建人", 0, 0, "1");
            bll.Add_User_Single_Data(creator);
            int user = UserId(creator.USERNAME);
            // A sub-role with no items goes through the single-row method, which returns a bool.
            Assert.True(bll.Add_SubRole_Single_Data(NewSubRole(Db.Unique("单独"), user)));

            string name = Db.Unique("子角色");
            var items = new[]
            {
                new T_ZK_SubRole_C_Entity { RITEM = "TABC", RITEMTYPE = "表", RITEMLEVEL = "允许" },
                new T_ZK_SubRole_C_Entity { RITEM = "CABC01", RITEMTYPE = "列", RITEMLEVEL = "允许" }
            };
            // The paired method reports its outcome as a message rather than a bool.
            Assert.Equal("添加成功！", bll.Add_SubRole_and_SubRole_C_Data(NewSubRole(name, user), items));
            // The same name is refused the second time, with a message instead of an exception.
            Assert.Equal("该子角色名已经存在！", bll.Add_SubRole_and_SubRole_C_Data(NewSubRole(name, user), items));
            // An item that cannot be written leaves no sub-role behind, so the name can be used again.
            string failed = Db.Unique("失败");
            var bad = new[] { new T_ZK_SubRole_C_Entity { RITEM = "TABC", RITEMTYPE = new string('表', 60), RITEMLEVEL = "允许" } };
            Assert.NotEqual("添加成功！", bll.Add_SubRole_and_SubRole_C_Data(NewSubRole(failed, user), bad));
            Assert.False(new T_ZK_SUBROLE_DAL().Has_SubRoleName(failed));
            Assert.Equal("添加成功！", bll.Add_SubRole_and_SubRole_C_Data(NewSubRole(failed, user), items));
            // Both items were stored under the sub-role found by its name.
            int id = new T_ZK_SUBROLE_DAL().Get_SubRoleId(name);
            Assert.Equal(2, new T_ZK_SUBROLE_C_DAL().Get_SubRole_C_Table_By_SubRoleId(id.ToString()).Rows.Count);

            Assert.Equal(name, bll.Get_SubRole_Data_By_SubRoleId(id.ToString()).Rows[0]["subrolename"]);
            Assert.Equal("创建人", bll.Get_SubRole_Join_Data_By_SubRoleId(id.ToString()).Rows[0]["create_name"]);
            DataTable list = bll.Get_SubRole_Id_Name_Data();
            // The first row of the id-name list has a null subroleid and comes ahead of the stored
            // sub-roles.
            Assert.Equal(DBNull.Value, list.Rows[0]["subroleid"]);
            Assert.Contains(list.Rows.Cast<DataRow>(), r => r["subrolename"].ToString() == name);

            string renamed = Db.Unique("改名");
            var modified = NewSubRole(renamed, user);
            modified.SUBROLEID = id;
            var newItems = new[]
            {
                new T_ZK_SubRole_C_Entity { RITEM = "TABC", RITEMTYPE = "表", RITEMLEVEL = "禁止" },
                new T_ZK_SubRole_C_Entity { RITEM = "VABC5", RITEMTYPE = "行", RITEMLEVEL = "允许" }
            };
            // Modify merges by item: TABC has its level replaced, VABC5 is added and CABC01 is
            // kept, which makes three.
            Assert.Equal("修改成功！", bll.Modify_SubRole_and_SubRole_C_Data(modified, newItems));
            var saved = new T_ZK_SUBROLE_C_DAL().Get_SubRole_C_Table_By_SubRoleId(id.ToString()).Rows.Cast<DataRow>().ToDictionary(r => (string)r["ritem"], r => (string)r["ritemlevel"]);
            Assert.Equal(3, saved.Count);
            Assert.Equal("禁止", saved["TABC"]);
            Assert.Equal(renamed, bll.Get_SubRole_Data_By_SubRoleId(id.ToString()).Rows[0]["subrolename"]);
            // A sub-role that does not exist is reported by message, not by an exception.
            Assert.Equal("该子角色名不存在！", bll.Modify_SubRole_and_SubRole_C_Data(NewSubRole(Db.Unique("无"), user), newItems));
        }

        [Fact]
        public void Sub_role_items_give_the_enabled_tables_columns_and_rows()
        {
            string code = Letters();
            // The table name is t_ plus the code in lower case, the form the T, C and V items
            // below refer to.
            string table = "t_" + code.ToLower();
            Db.Scalar("insert into t_zk_resource (tablename, tabelcname, tableaname) values (@p0, N'受控表', @p1)", table, code);
            Db.Scalar("insert into t_zk_column (tablename, columnname, columnaname) values (@p0, N'devicename', N'01')", table);
            Db.Scalar("insert into t_zk_column (tablename, columnname, columnaname) values (@p0, N'devicemodel', N'02')", table);
            int subrole = Db.Id("insert into t_zk_subrole (subrolename) values (@p0)", Db.Unique("权"));
            var dal = new T_ZK_SUBROLE_C_DAL();
            // Items are coded as T plus code for the table, C plus code plus a column aname for a
            // column, and V plus code plus a row key for a row.
            foreach (string item in new[] { "T" + code, "C" + code + "01", "V" + code + "5" })
                Assert.True(dal.Insert_Single_All_Data(new T_ZK_SubRole_C_Entity { SUBROLEID = subrole, RITEM = item, RITEMLEVEL = "允许", CREATEDATETIME = DateTime.Now, UPDATETIME = DateTime.Now, FLAG = "0" }));
            // A second table denied: its own items are "禁止", the allowed ones above stay "允许".
            string denied = Letters(), deniedTable = "t_" + denied.ToLower();
            Db.Scalar("insert into t_zk_resource (tablename, tabelcname, tableaname) values (@p0, N'禁用表', @p1)", deniedTable, denied);
            Db.Scalar("insert into t_zk_column (tablename, columnname, columnaname) values (@p0, N'roadname', N'01')", deniedTable);
            Db.Scalar("insert into t_zk_column (tablename, columnname, columnaname) values (@p0, N'roadmemo', N'02')", deniedTable);
            foreach (string item in new[] { "T" + denied, "C" + denied + "02", "V" + denied + "6" })
                Assert.True(dal.Insert_Single_All_Data(new T_ZK_SubRole_C_Entity { SUBROLEID = subrole, RITEM = item, RITEMLEVEL = "禁止", CREATEDATETIME = DateTime.Now, UPDATETIME = DateTime.Now, FLAG = "0" }));

            // Exactly one item of this sub-role has the table code.
            Assert.Equal(1, dal.Get_SubRole_C_Count_Where_SubRoleId_AND_Ritem(subrole.ToString(), "T" + code));
            // Only the table whose item is 允许 is enabled, and the denied table is left out.
            Assert.Equal("受控表", dal.Get_Enable_Table_From_Resource_By_Ritem(subrole.ToString()).Rows.Cast<DataRow>().Single()["tabelcname"]);
            var columns = dal.Get_Enable_Column_From_Resource_By_Ritem(subrole.ToString());
            // Columns map by columnaname, and 01 is devicename. devicemodel, with aname 02, has no
            // item and is not listed.
            Assert.Equal(new List<string> { "devicename" }, columns[table]);
            // In the denied table the 02 column, roadmemo, is denied, so only roadname stays.
            Assert.Equal(new List<string> { "roadname" }, columns[deniedTable]);
            var rows = dal.Get_Enable_Rows_From_Resource_By_Ritem(subrole.ToString());
            // Each row item maps the key after the code to its level.
            Assert.Equal("允许", rows[table]["5"]);
            Assert.Equal("禁止", rows[deniedTable]["6"]);
            // An unknown sub-role gives null, not an empty table.
            Assert.Null(dal.Get_Enable_Table_From_Resource_By_Ritem("-1"));

            // A second item for the table with a level other than 禁止 or 允许 makes the enabled-table
            // read throw.
            dal.Insert_Single_All_Data(new T_ZK_SubRole_C_Entity { SUBROLEID = subrole, RITEM = "T" + code, RITEMLEVEL = "只读", CREATEDATETIME = DateTime.Now, UPDATETIME = DateTime.Now, FLAG = "0" });
            Assert.Equal("访问权限只能是 '禁止' 或者 '允许'", Assert.Throws<Exception>(() => dal.Get_Enable_Table_From_Resource_By_Ritem(subrole.ToString())).Message);
        }
    }
}
