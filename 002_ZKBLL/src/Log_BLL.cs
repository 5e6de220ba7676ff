/*
 * Read-only access to log records through T_ZK_LOG_DAL. It offers today's entries, optionally
 * narrowed by module and function, and a total query. Each call uses a new DAL object, and results
 * are returned unchanged.
 */
using System.Data;


using System.Net.NetworkInformation;

using ZK_Entity;
using ZK_DAL;

namespace ZK_BLL
{
    public class Log_BLL
    {
        #region  //查看Log：12/10/22 暂定的表头值=ID_log_LogModule_ContractionName_LogTitle_LogAbbreviation_AddUser_LastTime
        /// <summary>
        /// //查看Log：12/10/22 //查看Log：12/10/22 暂定的表头值=ID_log_LogModule_ContractionName_LogTitle_LogAbbreviation_AddUser_LastTime
        /// </summary>
        /// <returns>log的数据表</returns>
        public DataTable Get_LOG_With_Today()
        {
            //查看Log：12/10/22 查看Log：12/10/22 暂定的表头值=ID_log_LogModule_ContractionName_LogTitle_LogAbbreviation_AddUser_LastTime
            return new T_ZK_LOG_DAL().Get_LOG_Table_Where_Today();
        }


        /// <summary>
        /// 根据传入的logmodule和logfunction，查询log里面今天的数据记录
        /// </summary>
        /// <returns>log的数据表</returns>
        public DataTable Get_LOG_With_Today(string _logmodule, string _logfunction)
        {
            // Both filters are passed as given. How null or empty values are treated is left to
            // the DAL query.
            return new T_ZK_LOG_DAL().Get_LOG_Table_Where_Today(_logmodule, _logfunction);
        }

        #endregion

        /// <summary>
        /// Takes no filter arguments and returns the DAL's Get_UPS_Log_Total table as is.
        /// </summary>
        public DataTable Get_Log_Total()
        {
            return new T_ZK_LOG_DAL().Get_UPS_Log_Total();
        }


    }
}
