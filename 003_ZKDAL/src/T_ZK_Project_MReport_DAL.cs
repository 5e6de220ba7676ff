/*
 * Reads and writes rows of the dbo.t_zk_project_mreport table of monthly project totals through
 * DataBaseHelper. Select_LastMonth_Total builds a query for one year and month and returns what it
 * finds as a DataTable. Insert_Single_All_Data copies an entity's fields into a Hashtable of named
 * parameters and runs a parameterised insert. Most fields go through AddItem, which turns zero,
 * minimum and empty values into database NULL; the rest are added as they are.
 */
using ZK_Entity;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace ZK_DAL
{
    /// <summary>
    /// 数据访问层
    /// </summary>
    public class T_ZK_Project_MReport_DAL
    {
        /// <summary>
        /// 在项目月度数据中获取上个月度的总计信息
        /// </summary>
        public DataTable Select_LastMonth_Total(int _year, int _month)
        {
            // The query does no month arithmetic. It matches exactly the year and month passed in,
            // so stepping back to the previous month has to happen before the call, for example
            // month 1 of a year to month 12 of the year before. Only the running totals are
            // selected; the new* increment columns and the audit columns are left out.
            string sqlstr = "select [id]" +
                        "      ,[cyear]" +
                        "      ,[cmonth]" +
                        "      ,[projecttotal]" +
                        "      ,[roadtotal]" +
                        "      ,[ownertotal]" +
                        "      ,[mileagetotal]" +
                        "      ,[lamptotal]" +
                        "      ,[windtotal]" +
                        "      ,[slrpowertotal]" +
                        "  from [dbo].[t_zk_project_mreport]" +
                        "  where " +
                        "  [cyear] = " + _year.ToString() + 
                        "  and " +
                        "  [cmonth] = " + _month.ToString();
            // Nothing in this filter limits the result to one row, so callers have to check how
            // many rows came back before reading the totals.
            return DataBaseHelper.GetDataTable(sqlstr);
        }

        /// <summary>
        /// 插入单个项目月度完整数据
        /// </summary>
        public bool Insert_Single_All_Data(T_ZK_Project_MReport_Entity _project_MReport)
        {
            // Each column and value line ends with \r\n because the inline SQL -- comments run to
            // the end of a line. Without the breaks, the first comment would swallow the rest of
            // the statement.
            string sqlstr = "insert into [dbo].[t_zk_project_mreport]\r\n" +
                            "           ([cyear]                 -- 年度\r\n" +
                            "           ,[cmonth]                -- 月份\r\n" +
                            "           ,[projecttotal]          -- 项目总数\r\n" +
                            "           ,[roadtotal]             -- 道路总数\r\n" +
                            "           ,[ownertotal]            -- 业主总数\r\n" +
                            "           ,[mileagetotal]          -- 公里总数\r\n" +
                            "           ,[lamptotal]             -- 路灯总数\r\n" +
                            "           ,[windtotal]             -- 风机总数\r\n" +
                            "           ,[slrpowertotal]         -- 太阳能板总功率\r\n" +
                            "           ,[newprojecttotal]       -- 新增项目数\r\n" +
                            "           ,[newroadtotal]          -- 新增道路数\r\n" +
                            "           ,[newownertotal]         -- 新增业主数\r\n" +
                            "           ,[newmileagetotal]       -- 新增公里数\r\n" +
                            "           ,[newlamptotal]          -- 新增路灯数\r\n" +
                            "           ,[newwindtotal]          -- 新增风机数\r\n" +
                            "           ,[newslrpowertotal]      -- 新增太阳能板功率\r\n" +
                            "           ,[newcpdprojecttotal]    -- 新增竣工项目数\r\n" +
                            "           ,[checked]               -- 审核否\r\n" +
                            "           ,[checktime]             -- 审核时间\r\n" +
                            "           ,[checkid]               -- 审核人\r\n" +
                            "           ,[createdatetime]        -- 创建时间\r\n" +
                            "           ,[createuserid]          -- 创建人\r\n" +
                            "           ,[updatetime]            -- 最后修改时间\r\n" +
                            "           ,[updateuserid]          -- 最后修改人\r\n" +
                            "           ,[flag])                 -- 删除标志\r\n" +
                            "     values\r\n" +
                            "           (@cyear -- nvarchar(4)\r\n" +
                            "           ,@cmonth -- nvarchar(2)\r\n" +
                            "           ,@projecttotal -- int\r\n" +
                            "           ,@roadtotal -- int\r\n" +
                            "           ,@ownertotal -- int\r\n" +
                            "           ,@mileagetotal -- numeric\r\n" +
                            "           ,@lamptotal -- int\r\n" +
                            "           ,@windtotal -- int\r\n" +
                            "           ,@slrpowertotal -- numeric\r\n" +
                            "           ,@newprojecttotal -- int\r\n" +
                            "           ,@newroadtotal -- int\r\n" +
                            "           ,@newownertotal -- int\r\n" +
                            "           ,@newmileagetotal -- numeric\r\n" +
                            "           ,@newlamptotal -- int\r\n" +
                            "           ,@newwindtotal -- int\r\n" +
                            "           ,@newslrpowertotal -- numeric\r\n" +
                            "           ,@newcpdprojecttotal -- int\r\n" +
                            "           ,@checked -- bit\r\n" +
                            "           ,@checktime -- datetime\r\n" +
                            "           ,@checkid -- int\r\n" +
                            "           ,@createdatetime -- datetime\r\n" +
                            "           ,@createuserid -- int\r\n" +
                            "           ,@updatetime -- datetime\r\n" +
                            "           ,@updateuserid -- int\r\n" +
                            "           ,@flag -- char(1)\r\n" +
                            "           )";
            // Keys are the parameter names without the @ sign. Every parameter in the statement
            // needs exactly one entry, and Hashtable.Add throws if a key is repeated.
            Hashtable ht = new Hashtable();
            // Counts and measures go through AddItem. A report with windtotal 0 therefore stores
            // NULL in that column rather than 0.
            AddItem(ht, "projecttotal", _project_MReport.ProjectTotal);
            AddItem(ht, "roadtotal", _project_MReport.RoadTotal);
            AddItem(ht, "ownertotal", _project_MReport.OwnerTotal);
            AddItem(ht, "mileagetotal", _project_MReport.MileageTotal);
            AddItem(ht, "lamptotal", _project_MReport.LampTotal);
            AddItem(ht, "windtotal", _project_MReport.WindTotal);
            AddItem(ht, "slrpowertotal", _project_MReport.SlrpowerTotal);
            AddItem(ht, "newprojecttotal", _project_MReport.NewProjectTotal);
            AddItem(ht, "newroadtotal", _project_MReport.NewRoadTotal);
            AddItem(ht, "newownertotal", _project_MReport.NewOwnerTotal);
            AddItem(ht, "newmileagetotal", _project_MReport.NewMileageTotal);
            AddItem(ht, "newlamptotal", _project_MReport.NewLampTotal);
            AddItem(ht, "newwindtotal", _project_MReport.NewWindTotal);
            AddItem(ht, "newslrpowertotal", _project_MReport.NewSlrPowerTotal);
            AddItem(ht, "newcpdprojecttotal", _project_MReport.NewCpdProjectTotal);
            // These fields are added directly, bypassing AddItem, so zero, empty or minimum values
            // are stored as they are. Calling AddItem on them would also throw for any type other
            // than DateTime, int, decimal and string.
            ht.Add("checked", _project_MReport.Checked);
            AddItem(ht, "checktime", _project_MReport.CheckTime);
            AddItem(ht, "checkid", _project_MReport.CheckId);
            ht.Add("cyear", _project_MReport.CYear);
            ht.Add("cmonth", _project_MReport.CMonth);
            ht.Add("createdatetime", _project_MReport.CreateDateTime);
            ht.Add("createuserid", _project_MReport.CreateUserId);
            ht.Add("updatetime", _project_MReport.UpdateTime);
            ht.Add("updateuserid", _project_MReport.UpdateUserId);
            ht.Add("flag", _project_MReport.Flag);
            return DataBaseHelper.ExecuteNonQuery(sqlstr, ht);
        }

        //将符合类型的变量添加到HashTable
        private void AddItem(Hashtable ht, string key, object value)
        {
            // Branches compare the exact runtime type of the boxed value. A null value therefore
            // throws on GetType before any branch is reached.
            if (value.GetType() == typeof(DateTime))
            {
                // Both DateTime.MinValue and the parsed sentinel date count as no date and become
                // NULL. The sentinel string is parsed again on every call.
                if ((DateTime)value == DateTime.MinValue || (DateTime)value == DateTime.Parse("1900-01-01"))
                {
                    ht.Add(key, DBNull.Value);
                }
                else ht.Add(key, value);
            }
            else if (value.GetType() == typeof(Int32))
            {
                // Zero and Int32.MinValue both mean no value. For example, checkid 0 is written as
                // NULL, while checkid 5 is kept.
                if ((int)value == 0 || (int)value == Int32.MinValue)
                {
                    ht.Add(key, DBNull.Value);
                }
                else ht.Add(key, value);
            }
            else if (value.GetType() == typeof(decimal))
            {
                // Decimals follow the same rule: 0m and 0.00m both compare equal to 0 and become
                // NULL, so a mileagetotal of 0.00 is stored as NULL.
                if ((decimal)value == 0 || (decimal)value == Decimal.MinValue)
                {
                    ht.Add(key, DBNull.Value);
                }
                else ht.Add(key, value);
            }
            else if (value.GetType() == typeof(string))
            {
                // Non-empty strings are stored unchanged, and an empty string becomes NULL.
                if (!string.IsNullOrEmpty(value.ToString()))
                {
                    ht.Add(key, value);
                }
                else ht.Add(key, DBNull.Value);
            }
            else throw new Exception("不是所在范围的类型，无法自动添加！");
        }
    }
}
