/*
 * Reads monthly report records from the t_zk_c_mreport1 table and returns them as DataTables, in
 * three shapes: the raw records for one project, year, month and index type; the same records
 * limited to the models of one model type; and per-device totals over two fixed model types. Each
 * public method builds one SQL string, passes every caller value through EscapeSqlValue, splices
 * the results in as quoted literals and hands the text to DataBaseHelper.GetDataTable. Every query
 * turns null day values into zero, rounds to one decimal place, and adds a month total and a daily
 * average whose divisor depends on cmonth. The class holds no state, so its methods can be called
 * in any order.
 */
using System;
using System.Linq;
using System.Data;
namespace ZK_DAL
{
    /// <summary>
    /// Holds no fields, so each result depends only on the arguments and on the table contents at
    /// the time of the call. The two Get_Run_Report_Data overloads have identical select lists and
    /// differ only in the model-type filter. A change to the columns, the rounding or the average
    /// rule therefore has to be made in both overloads, and in Get_Run_Report_Data_BySum as well,
    /// or the three result shapes will drift apart.
    /// </summary>
    public class T_ZK_C_MREPORT1_DAL
    {
        /// <summary>
        /// 查询月报
        /// </summary>
        /// <param name="_str_projectid"></param>
        /// <param name="_str_Year"></param>
        /// <param name="_str_Month"></param>
        /// <param name="_str_Type"></param>
        /// <returns></returns>
        public DataTable Get_Run_Report_Data(string _str_projectid, string _str_Year, string _str_Month, string _str_Type)
        { 
            // Each day column data01 to data31 is read separately. A null becomes 0, and the value
            // is cast to decimal(10,1), which SQL Server rounds to one decimal place and which
            // fails with an overflow error above nine integer digits. sum_data adds the unrounded
            // day values and rounds only once at the end, so it can differ from the total of the
            // displayed columns. For example, two days of 0.04 each show as 0.0 and 0.0, but
            // sum_data is 0.08 rounded to 0.1. A record whose day columns are all null gets 0.0
            // everywhere, including sum_data and avg_data.
            string strSql; 

            // The avg_data CASE divides the unrounded month total by a fixed day count taken from
            // cmonth. The divisor is 28 for month 2, 30 for months 4, 6, 9 and 11, and 31 for any
            // other value, so February always uses 28 whatever the year. Worked example: cmonth 4
            // with a total of 620.0 gives 620.0 / 30 = 20.666…, stored as 20.7; the same total
            // with cmonth 1 gives 20.0. The four filter values are compared as quoted string
            // literals, and a null argument becomes an empty literal because C# concatenates null
            // as an empty string.
            strSql=
                          @"select 
                                    [id]
                                   ,[cyear]
                                   ,[cmonth]
                                   ,[projectid]
                                   ,cast( [deviceid] as nvarchar(40))  as [deviceid] 
                                   ,[modelid]
                                   ,[indextype]
                                   ,[indextypeunit]
                                   ,cast( isnull([data01],0) as decimal(10,1)) as [data01]
                                   ,cast( isnull([data02],0) as decimal(10,1)) as [data02]
                                   ,cast( isnull([data03],0) as decimal(10,1)) as [data03]
                                   ,cast( isnull([data04],0) as decimal(10,1)) as [data04]
                                   ,cast( isnull([data05],0) as decimal(10,1)) as [data05]
                                   ,cast( isnull([data06],0) as decimal(10,1)) as [data06]
                                   ,cast( isnull([data07],0) as decimal(10,1)) as [data07]
                                   ,cast( isnull([data08],0) as decimal(10,1)) as [data08]
                                   ,cast( isnull([data09],0) as decimal(10,1)) as [data09]
                                   ,cast( isnull([data10],0) as decimal(10,1)) as [data10]
                                   ,cast( isnull([data11],0) as decimal(10,1)) as [data11]
                                   ,cast( isnull([data12],0) as decimal(10,1)) as [data12]
                                   ,cast( isnull([data13],0) as decimal(10,1)) as [data13]
                                   ,cast( isnull([data14],0) as decimal(10,1)) as [data14]
                                   ,cast( isnull([data15],0) as decimal(10,1)) as [data15]
                                   ,cast( isnull([data16],0) as decimal(10,1)) as [data16]
                                   ,cast( isnull([data17],0) as decimal(10,1)) as [data17]
                                   ,cast( isnull([data18],0) as decimal(10,1)) as [data18]
                                   ,cast( isnull([data19],0) as decimal(10,1)) as [data19]
                                   ,cast( isnull([data20],0) as decimal(10,1)) as [data20]
                                   ,cast( isnull([data21],0) as decimal(10,1)) as [data21]
                                   ,cast( isnull([data22],0) as decimal(10,1)) as [data22]
                                   ,cast( isnull([data23],0) as decimal(10,1)) as [data23]
                                   ,cast( isnull([data24],0) as decimal(10,1)) as [data24]
                                   ,cast( isnull([data25],0) as decimal(10,1)) as [data25]
                                   ,cast( isnull([data26],0) as decimal(10,1)) as [data26]
                                   ,cast( isnull([data27],0) as decimal(10,1)) as [data27]
                                   ,cast( isnull([data28],0) as decimal(10,1)) as [data28]
                                   ,cast( isnull([data29],0) as decimal(10,1)) as [data29]
                                   ,cast( isnull([data30],0) as decimal(10,1)) as [data30]
                                   ,cast( isnull([data31],0) as decimal(10,1)) as [data31] 
                                   ,[createdatetime]
                                   ,[createuserid]
                                   ,[updatetime]
                                   ,[updateuserid]
                                   ,[flag]
                                   ,cast(
                                               isnull([data01],0.00) + isnull([data02],0.00) + isnull([data03],0.00) + isnull([data04],0.00) + isnull([data05],0.00) +       
                                               isnull([data06],0.00) + isnull([data07],0.00) + isnull([data08],0.00) + isnull([data09],0.00) + isnull([data10],0.00) +
                                               isnull([data11],0.00) + isnull([data12],0.00) + isnull([data13],0.00) + isnull([data14],0.00) + isnull([data15],0.00) +
                                               isnull([data16],0.00) + isnull([data17],0.00) + isnull([data18],0.00) + isnull([data19],0.00) + isnull([data20],0.00) +
                                               isnull([data21],0.00) + isnull([data22],0.00) + isnull([data23],0.00) + isnull([data24],0.00) + isnull([data25],0.00) +
                                               isnull([data26],0.00) + isnull([data27],0.00) + isnull([data28],0.00) + isnull([data29],0.00) + isnull([data30],0.00) +
                                               isnull([data31],0.00) 
                                               as decimal(10,1)) as sum_data,
		                               avg_data = case
			                                when ( [cmonth] = 2 ) then  
	                                                cast( (
							                                isnull([data01],0.00) + isnull([data02],0.00) + isnull([data03],0.00) + isnull([data04],0.00) + isnull([data05],0.00) +       
							                                isnull([data06],0.00) + isnull([data07],0.00) + isnull([data08],0.00) + isnull([data09],0.00) + isnull([data10],0.00) +
							                                isnull([data11],0.00) + isnull([data12],0.00) + isnull([data13],0.00) + isnull([data14],0.00) + isnull([data15],0.00) +
							                                isnull([data16],0.00) + isnull([data17],0.00) + isnull([data18],0.00) + isnull([data19],0.00) + isnull([data20],0.00) +
							                                isnull([data21],0.00) + isnull([data22],0.00) + isnull([data23],0.00) + isnull([data24],0.00) + isnull([data25],0.00) +
							                                isnull([data26],0.00) + isnull([data27],0.00) + isnull([data28],0.00) + isnull([data29],0.00) + isnull([data30],0.00) +
							                                isnull([data31],0.00)
							                                )/28 as decimal(10,1))
									
					                                when ( [cmonth] = 4 or [cmonth] = 6 or [cmonth] = 9 or [cmonth] = 11 ) then 
                                                    cast( (
							                                isnull([data01],0.00) + isnull([data02],0.00) + isnull([data03],0.00) + isnull([data04],0.00) + isnull([data05],0.00) +       
							                                isnull([data06],0.00) + isnull([data07],0.00) + isnull([data08],0.00) + isnull([data09],0.00) + isnull([data10],0.00) +
							                                isnull([data11],0.00) + isnull([data12],0.00) + isnull([data13],0.00) + isnull([data14],0.00) + isnull([data15],0.00) +
							                                isnull([data16],0.00) + isnull([data17],0.00) + isnull([data18],0.00) + isnull([data19],0.00) + isnull([data20],0.00) +
							                                isnull([data21],0.00) + isnull([data22],0.00) + isnull([data23],0.00) + isnull([data24],0.00) + isnull([data25],0.00) +
							                                isnull([data26],0.00) + isnull([data27],0.00) + isnull([data28],0.00) + isnull([data29],0.00) + isnull([data30],0.00) +
							                                isnull([data31],0.00)
							                                )/30 as decimal(10,1))
					                                else 
	                                                    cast( (
						                                        isnull([data01],0.00) + isnull([data02],0.00) + isnull([data03],0.00) + isnull([data04],0.00) + isnull([data05],0.00) +       
						                                        isnull([data06],0.00) + isnull([data07],0.00) + isnull([data08],0.00) + isnull([data09],0.00) + isnull([data10],0.00) +
						                                        isnull([data11],0.00) + isnull([data12],0.00) + isnull([data13],0.00) + isnull([data14],0.00) + isnull([data15],0.00) +
						                                        isnull([data16],0.00) + isnull([data17],0.00) + isnull([data18],0.00) + isnull([data19],0.00) + isnull([data20],0.00) +
						                                        isnull([data21],0.00) + isnull([data22],0.00) + isnull([data23],0.00) + isnull([data24],0.00) + isnull([data25],0.00) +
						                                        isnull([data26],0.00) + isnull([data27],0.00) + isnull([data28],0.00) + isnull([data29],0.00) + isnull([data30],0.00) +
						                                        isnull([data31],0.00)
						                                        )/31 as decimal(10,1)) 
                                          end 
                            from [dbo].[t_zk_c_mreport1]
                                   where [projectid]='" + EscapeSqlValue(_str_projectid) + "' and [cyear]='" + EscapeSqlValue(_str_Year) + "' and [cmonth]='" + EscapeSqlValue(_str_Month) + "' and [indextype]='" + EscapeSqlValue(_str_Type) + "'";
               // The resulting columns come in select order: id through indextypeunit, then data01
               // to data31, then the creation and update columns, flag, sum_data and avg_data. If
               // no record matches all four filters, the query selects no rows. Several records
               // for the same device stay as separate rows here; only Get_Run_Report_Data_BySum
               // combines them.
               return DataBaseHelper.GetDataTable(strSql);
        }


        /// <summary>
        /// 查询月报,根据组件分类
        /// </summary>
        /// <param name="_str_projectid"></param>
        /// <param name="_str_Year"></param>
        /// <param name="_str_Month"></param>
        /// <param name="_str_Type"></param>
        /// <param name="_str_Component"></param>
        /// <returns></returns>
        public DataTable Get_Run_Report_Data(string _str_projectid, string _str_Year, string _str_Month, string _str_Type, string _str_Component)
        {
            // Uses the same column list, null handling, rounding and month-based divisor as the
            // four-argument overload. The only added rule is the model-type condition at the end
            // of the WHERE clause, which applies on top of the project, year, month and index type
            // filters.
            string strSql;


            // The IN subquery keeps a record only if its modelid belongs to a row in T_ZK_MODEL
            // whose modeltype equals _str_Component exactly, after quote doubling. If no model has
            // that type, the subquery is empty and so is the result. A modelid listed several
            // times in T_ZK_MODEL does not duplicate report rows, because IN tests membership
            // rather than joining. A null component produces modeltype='' and so matches only
            // models whose type is an empty string.
            strSql =
                          @"select 
                                    [id]
                                   ,[cyear]
                                   ,[cmonth]
                                   ,[projectid]
                                   ,cast( [deviceid] as nvarchar(40))  as [deviceid] 
                                   ,[modelid]
                                   ,[indextype]
                                   ,[indextypeunit]
                                   ,cast( isnull([data01],0) as decimal(10,1)) as [data01]
                                   ,cast( isnull([data02],0) as decimal(10,1)) as [data02]
                                   ,cast( isnull([data03],0) as decimal(10,1)) as [data03]
                                   ,cast( isnull([data04],0) as decimal(10,1)) as [data04]
                                   ,cast( isnull([data05],0) as decimal(10,1)) as [data05]
                                   ,cast( isnull([data06],0) as decimal(10,1)) as [data06]
                                   ,cast( isnull([data07],0) as decimal(10,1)) as [data07]
                                   ,cast( isnull([data08],0) as decimal(10,1)) as [data08]
                                   ,cast( isnull([data09],0) as decimal(10,1)) as [data09]
                                   ,cast( isnull([data10],0) as decimal(10,1)) as [data10]
                                   ,cast( isnull([data11],0) as decimal(10,1)) as [data11]
                                   ,cast( isnull([data12],0) as decimal(10,1)) as [data12]
                                   ,cast( isnull([data13],0) as decimal(10,1)) as [data13]
                                   ,cast( isnull([data14],0) as decimal(10,1)) as [data14]
                                   ,cast( isnull([data15],0) as decimal(10,1)) as [data15]
                                   ,cast( isnull([data16],0) as decimal(10,1)) as [data16]
                                   ,cast( isnull([data17],0) as decimal(10,1)) as [data17]
                                   ,cast( isnull([data18],0) as decimal(10,1)) as [data18]
                                   ,cast( isnull([data19],0) as decimal(10,1)) as [data19]
                                   ,cast( isnull([data20],0) as decimal(10,1)) as [data20]
                                   ,cast( isnull([data21],0) as decimal(10,1)) as [data21]
                                   ,cast( isnull([data22],0) as decimal(10,1)) as [data22]
                                   ,cast( isnull([data23],0) as decimal(10,1)) as [data23]
                                   ,cast( isnull([data24],0) as decimal(10,1)) as [data24]
                                   ,cast( isnull([data25],0) as decimal(10,1)) as [data25]
                                   ,cast( isnull([data26],0) as decimal(10,1)) as [data26]
                                   ,cast( isnull([data27],0) as decimal(10,1)) as [data27]
                                   ,cast( isnull([data28],0) as decimal(10,1)) as [data28]
                                   ,cast( isnull([data29],0) as decimal(10,1)) as [data29]
                                   ,cast( isnull([data30],0) as decimal(10,1)) as [data30]
                                   ,cast( isnull([data31],0) as decimal(10,1)) as [data31]
                                   ,[createdatetime]
                                   ,[createuserid]
                                   ,[updatetime]
                                   ,[updateuserid]
                                   ,[flag]
                                   ,cast(
                                               isnull([data01],0.00) + isnull([data02],0.00) + isnull([data03],0.00) + isnull([data04],0.00) + isnull([data05],0.00) +       
                                               isnull([data06],0.00) + isnull([data07],0.00) + isnull([data08],0.00) + isnull([data09],0.00) + isnull([data10],0.00) +
                                               isnull([data11],0.00) + isnull([data12],0.00) + isnull([data13],0.00) + isnull([data14],0.00) + isnull([data15],0.00) +
                                               isnull([data16],0.00) + isnull([data17],0.00) + isnull([data18],0.00) + isnull([data19],0.00) + isnull([data20],0.00) +
                                               isnull([data21],0.00) + isnull([data22],0.00) + isnull([data23],0.00) + isnull([data24],0.00) + isnull([data25],0.00) +
                                               isnull([data26],0.00) + isnull([data27],0.00) + isnull([data28],0.00) + isnull([data29],0.00) + isnull([data30],0.00) +
                                               isnull([data31],0.00) 
                                               as decimal(10,1)) as sum_data,
		                               avg_data = case
			                                when ( [cmonth] = 2 ) then  
	                                                cast( (
							                                isnull([data01],0.00) + isnull([data02],0.00) + isnull([data03],0.00) + isnull([data04],0.00) + isnull([data05],0.00) +       
							                                isnull([data06],0.00) + isnull([data07],0.00) + isnull([data08],0.00) + isnull([data09],0.00) + isnull([data10],0.00) +
							                                isnull([data11],0.00) + isnull([data12],0.00) + isnull([data13],0.00) + isnull([data14],0.00) + isnull([data15],0.00) +
							                                isnull([data16],0.00) + isnull([data17],0.00) + isnull([data18],0.00) + isnull([data19],0.00) + isnull([data20],0.00) +
							                                isnull([data21],0.00) + isnull([data22],0.00) + isnull([data23],0.00) + isnull([data24],0.00) + isnull([data25],0.00) +
							                                isnull([data26],0.00) + isnull([data27],0.00) + isnull([data28],0.00) + isnull([data29],0.00) + isnull([data30],0.00) +
							                                isnull([data31],0.00)
							                                )/28 as decimal(10,1))
									
					                                when ( [cmonth] = 4 or [cmonth] = 6 or [cmonth] = 9 or [cmonth] = 11 ) then 
                                                    cast( (
							                                isnull([data01],0.00) + isnull([data02],0.00) + isnull([data03],0.00) + isnull([data04],0.00) + isnull([data05],0.00) +       
							                                isnull([data06],0.00) + isnull([data07],0.00) + isnull([data08],0.00) + isnull([data09],0.00) + isnull([data10],0.00) +
							                                isnull([data11],0.00) + isnull([data12],0.00) + isnull([data13],0.00) + isnull([data14],0.00) + isnull([data15],0.00) +
							                                isnull([data16],0.00) + isnull([data17],0.00) + isnull([data18],0.00) + isnull([data19],0.00) + isnull([data20],0.00) +
							                                isnull([data21],0.00) + isnull([data22],0.00) + isnull([data23],0.00) + isnull([data24],0.00) + isnull([data25],0.00) +
							                                isnull([data26],0.00) + isnull([data27],0.00) + isnull([data28],0.00) + isnull([data29],0.00) + isnull([data30],0.00) +
							                                isnull([data31],0.00)
							                                )/30 as decimal(10,1))
					                                else 
	                                                    cast( (
						                                        isnull([data01],0.00) + isnull([data02],0.00) + isnull([data03],0.00) + isnull([data04],0.00) + isnull([data05],0.00) +       
						                                        isnull([data06],0.00) + isnull([data07],0.00) + isnull([data08],0.00) + isnull([data09],0.00) + isnull([data10],0.00) +
						                                        isnull([data11],0.00) + isnull([data12],0.00) + isnull([data13],0.00) + isnull([data14],0.00) + isnull([data15],0.00) +
						                                        isnull([data16],0.00) + isnull([data17],0.00) + isnull([data18],0.00) + isnull([data19],0.00) + isnull([data20],0.00) +
						                                        isnull([data21],0.00) + isnull([data22],0.00) + isnull([data23],0.00) + isnull([data24],0.00) + isnull([data25],0.00) +
						                                        isnull([data26],0.00) + isnull([data27],0.00) + isnull([data28],0.00) + isnull([data29],0.00) + isnull([data30],0.00) +
						                                        isnull([data31],0.00)
						                                        )/31 as decimal(10,1)) 
                                          end  
                            from [dbo].[t_zk_c_mreport1]
                                   where [projectid]='" + EscapeSqlValue(_str_projectid) + "' and [cyear]='" + EscapeSqlValue(_str_Year) + "' and [cmonth]='" + EscapeSqlValue(_str_Month) + "' and [indextype]='" + EscapeSqlValue(_str_Type) + "' and [modelid] in(select modelid from dbo.T_ZK_MODEL where modeltype='" + EscapeSqlValue(_str_Component) + "')";

            // The table has exactly the same columns, in the same order, as the four-argument
            // overload's, so callers can bind either result the same way. It holds a subset of the
            // rows that overload would return for the same first four arguments.
            return DataBaseHelper.GetDataTable(strSql);
        }
       
        
        
        /// <summary>
        /// 查询月报
        /// </summary>
        /// <param name="_str_projectid"></param>
        /// <param name="_str_Year"></param>
        /// <param name="_str_Month"></param>
        /// <param name="_str_Type"></param>
        /// <returns></returns>
        public DataTable Get_Run_Report_Data_BySum(string _str_projectid, string _str_Year, string _str_Month, string _str_Type)
        {
            // Returns one row per device rather than one per record: for each day, the values of
            // all matching records of that device are added together, and the combined days are
            // then totalled and averaged. Example: two records on one device with data05 values of
            // 1.25 and 2.0 give a group sum of 3.25, which the decimal(10,1) cast rounds to 3.3.
            // Only records whose model type is one of the two hard-coded modeltype literals in the
            // subquery are included; this filter is not a parameter.
            string strSql;

            // GROUP BY merges every record that shares year, month, project, device, index type
            // and unit into one row. modelid is left out of both the select list and the group
            // list, since including it would split a device's rows by model again. SQL SUM skips
            // nulls, and isnull turns a day whose values are all null into 0. deviceid is grouped
            // in its raw form and cast to nvarchar(40) only in the select. Each day column and
            // sum_data start from the same unrounded group sums, so the rounding effect described
            // for the record-level query applies here too.
            strSql =
                          @"select 
                                     [cyear]
                                    ,[cmonth]
                                    ,[projectid]
                                    ,cast( [deviceid] as nvarchar(40))  as [deviceid] 
                                    --,[modelid]
                                    ,[indextype]
                                    ,[indextypeunit]
                                    ,cast( isnull( sum([data01]),0) as decimal(10,1))  as data01 
                                    ,cast( isnull( sum([data02]),0) as decimal(10,1))  as data02 
                                    ,cast( isnull( sum([data03]),0) as decimal(10,1))  as data03 
                                    ,cast( isnull( sum([data04]),0) as decimal(10,1))  as data04 
                                    ,cast( isnull( sum([data05]),0) as decimal(10,1))  as data05 
                                    ,cast( isnull( sum([data06]),0) as decimal(10,1))  as data06 
                                    ,cast( isnull( sum([data07]),0) as decimal(10,1))  as data07 
                                    ,cast( isnull( sum([data08]),0) as decimal(10,1))  as data08
                                    ,cast( isnull( sum([data09]),0) as decimal(10,1))  as data09 
                                    ,cast( isnull( sum([data10]),0) as decimal(10,1))  as data10 
                                    ,cast( isnull( sum([data11]),0) as decimal(10,1))  as data11 
                                    ,cast( isnull( sum([data12]),0) as decimal(10,1))  as data12
                                    ,cast( isnull( sum([data13]),0) as decimal(10,1))  as data13
                                    ,cast( isnull( sum([data14]),0) as decimal(10,1))  as data14
                                    ,cast( isnull( sum([data15]),0) as decimal(10,1))  as data15
                                    ,cast( isnull( sum([data16]),0) as decimal(10,1))  as data16
                                    ,cast( isnull( sum([data17]),0) as decimal(10,1))  as data17
                                    ,cast( isnull( sum([data18]),0) as decimal(10,1))  as data18
                                    ,cast( isnull( sum([data19]),0) as decimal(10,1))  as data19 
                                    ,cast( isnull( sum([data20]),0) as decimal(10,1))  as data20
                                    ,cast( isnull( sum([data21]),0) as decimal(10,1))  as data21 
                                    ,cast( isnull( sum([data22]),0) as decimal(10,1))  as data22 
                                    ,cast( isnull( sum([data23]),0) as decimal(10,1))  as data23 
                                    ,cast( isnull( sum([data24]),0) as decimal(10,1))  as data24
                                    ,cast( isnull( sum([data25]),0) as decimal(10,1))  as data25 
                                    ,cast( isnull( sum([data26]),0) as decimal(10,1))  as data26
                                    ,cast( isnull( sum([data27]),0) as decimal(10,1))  as data27 
                                    ,cast( isnull( sum([data28]),0) as decimal(10,1))  as data28 
                                    ,cast( isnull( sum([data29]),0) as decimal(10,1))  as data29 
                                    ,cast( isnull( sum([data30]),0) as decimal(10,1))  as data30 
                                    ,cast( isnull( sum([data31]),0) as decimal(10,1))  as data31     
                                    ,cast( (
                                     isnull(sum([data01]),0.00) + isnull(sum([data02]),0.00) + isnull(sum([data03]),0.00) +
                                     isnull(sum([data04]),0.00) + isnull(sum([data05]),0.00) + isnull(sum([data06]),0.00) + 
                                     isnull(sum([data07]),0.00) + isnull(sum([data08]),0.00) + isnull(sum([data09]),0.00) +
                                     isnull(sum([data10]),0.00) + isnull(sum([data11]),0.00) + isnull(sum([data12]),0.00) +  
                                     isnull(sum([data13]),0.00) + isnull(sum([data14]),0.00) + isnull(sum([data15]),0.00) +
                                     isnull(sum([data16]),0.00) + isnull(sum([data17]),0.00) + isnull(sum([data18]),0.00) + 
                                     isnull(sum([data19]),0.00) + isnull(sum([data20]),0.00) + isnull(sum([data21]),0.00) +
                                     isnull(sum([data22]),0.00) + isnull(sum([data23]),0.00) + isnull(sum([data24]),0.00) + 
                                     isnull(sum([data25]),0.00) + isnull(sum([data26]),0.00) + isnull(sum([data27]),0.00) +
                                     isnull(sum([data28]),0.00) + isnull(sum([data29]),0.00) + isnull(sum([data30]),0.00) +      
                                     isnull(sum([data31]),0.00) )as decimal(10,1)) as sum_data,
		                             avg_data = case
			                              when ( cmonth=1 or cmonth=3 or cmonth=5 or cmonth=7 or
					                                 cmonth=8 or cmonth=10 or cmonth=12 ) then  
	                                              cast( (
								                                isnull(sum([data01]),0.00) + isnull(sum([data02]),0.00) + isnull(sum([data03]),0.00) +
								                                isnull(sum([data04]),0.00) + isnull(sum([data05]),0.00) + isnull(sum([data06]),0.00) + 
								                                isnull(sum([data07]),0.00) + isnull(sum([data08]),0.00) + isnull(sum([data09]),0.00) +
								                                isnull(sum([data10]),0.00) + isnull(sum([data11]),0.00) + isnull(sum([data12]),0.00) +  
								                                isnull(sum([data13]),0.00) + isnull(sum([data14]),0.00) + isnull(sum([data15]),0.00) +
								                                isnull(sum([data16]),0.00) + isnull(sum([data17]),0.00) + isnull(sum([data18]),0.00) + 
								                                isnull(sum([data19]),0.00) + isnull(sum([data20]),0.00) + isnull(sum([data21]),0.00) +
								                                isnull(sum([data22]),0.00) + isnull(sum([data23]),0.00) + isnull(sum([data24]),0.00) + 
								                                isnull(sum([data25]),0.00) + isnull(sum([data26]),0.00) + isnull(sum([data27]),0.00) +
								                                isnull(sum([data28]),0.00) + isnull(sum([data29]),0.00) + isnull(sum([data30]),0.00) +      
								                                isnull(sum([data31]),0.00)
								                                )/31 as decimal(10,1))
					                              when ( cmonth=4 or cmonth=6 or cmonth=9 or cmonth=11 ) then 
                                                      cast( (
								                                isnull(sum([data01]),0.00) + isnull(sum([data02]),0.00) + isnull(sum([data03]),0.00) +
								                                isnull(sum([data04]),0.00) + isnull(sum([data05]),0.00) + isnull(sum([data06]),0.00) + 
								                                isnull(sum([data07]),0.00) + isnull(sum([data08]),0.00) + isnull(sum([data09]),0.00) +
								                                isnull(sum([data10]),0.00) + isnull(sum([data11]),0.00) + isnull(sum([data12]),0.00) +  
								                                isnull(sum([data13]),0.00) + isnull(sum([data14]),0.00) + isnull(sum([data15]),0.00) +
								                                isnull(sum([data16]),0.00) + isnull(sum([data17]),0.00) + isnull(sum([data18]),0.00) + 
								                                isnull(sum([data19]),0.00) + isnull(sum([data20]),0.00) + isnull(sum([data21]),0.00) +
								                                isnull(sum([data22]),0.00) + isnull(sum([data23]),0.00) + isnull(sum([data24]),0.00) + 
								                                isnull(sum([data25]),0.00) + isnull(sum([data26]),0.00) + isnull(sum([data27]),0.00) +
								                                isnull(sum([data28]),0.00) + isnull(sum([data29]),0.00) + isnull(sum([data30]),0.00) +      
								                                isnull(sum([data31]),0.00)
								                                )/30 as decimal(10,1))
					                              when ( cmonth=2 ) then 
	                                              cast( (
								                                isnull(sum([data01]),0.00) + isnull(sum([data02]),0.00) + isnull(sum([data03]),0.00) +
								                                isnull(sum([data04]),0.00) + isnull(sum([data05]),0.00) + isnull(sum([data06]),0.00) + 
								                                isnull(sum([data07]),0.00) + isnull(sum([data08]),0.00) + isnull(sum([data09]),0.00) +
								                                isnull(sum([data10]),0.00) + isnull(sum([data11]),0.00) + isnull(sum([data12]),0.00) +  
								                                isnull(sum([data13]),0.00) + isnull(sum([data14]),0.00) + isnull(sum([data15]),0.00) +
								                                isnull(sum([data16]),0.00) + isnull(sum([data17]),0.00) + isnull(sum([data18]),0.00) + 
								                                isnull(sum([data19]),0.00) + isnull(sum([data20]),0.00) + isnull(sum([data21]),0.00) +
								                                isnull(sum([data22]),0.00) + isnull(sum([data23]),0.00) + isnull(sum([data24]),0.00) + 
								                                isnull(sum([data25]),0.00) + isnull(sum([data26]),0.00) + isnull(sum([data27]),0.00) +
								                                isnull(sum([data28]),0.00) + isnull(sum([data29]),0.00) + isnull(sum([data30]),0.00) +      
								                                isnull(sum([data31]),0.00)
								                                )/28 as decimal(10,1))
                                          end  
                                    from [dbo].[t_zk_c_mreport1]
                                   where [projectid]='" + EscapeSqlValue(_str_projectid) + @"' 
                                   and [cyear]='" + EscapeSqlValue(_str_Year) + @"' 
                                   and [cmonth]='" + EscapeSqlValue(_str_Month) + @"'
                                   and [indextype]='" + EscapeSqlValue(_str_Type) + @"'
                                   and [modelid] in(select modelid from dbo.T_ZK_MODEL where modeltype='风机' or modeltype='太阳能板')
                                group by       
                                     [cyear]
                                    ,[cmonth]
                                    ,[projectid]
                                    ,[deviceid]
                                    --,[modelid]
                                    ,[indextype]
                                    ,[indextypeunit]";

            // Unlike the record-level methods, this table has no id, modelid, creation or update
            // columns, or flag. The CASE lists the 31-day months first and February last, but
            // gives months 1 to 12 the same divisors as the other methods. A cmonth outside 1 to
            // 12 matches no branch, so avg_data is null here, whereas the other two methods divide
            // by 31. When no record passes the filters, no groups form and the query selects no
            // rows.
            return DataBaseHelper.GetDataTable(strSql);
        }

        /// <summary>
        /// Makes a caller value usable inside a single-quoted SQL literal by doubling each single
        /// quote. For example, a'b becomes a''b, which SQL Server reads back as a'b, so the
        /// comparison sees the original text. A null input returns null, and the callers' string
        /// concatenation then turns it into an empty literal ''. No other character is changed, so
        /// values are otherwise compared exactly as passed in.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Replace handles every occurrence in a single pass, so an input that already holds
            // two adjacent quotes becomes four and still reads back as the original two. An empty
            // string comes back empty.
            return value == null ? null : value.Replace("'", "''");
        }

    }

}
