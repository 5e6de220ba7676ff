/*
 * Business layer for device components. Most methods pass their arguments straight to
 * T_ZK_COMPONENT_DAL, creating a new DAL object on each call. The component-id lookup is the only
 * method that interprets a result: it turns the DAL's scalar into an int and uses -1 when nothing
 * was found. The two MAC checks call two overloads of one DAL method, one taking only the new MAC
 * and one that also takes the MAC already stored.
 */
using System;
using System.Data;


using System.Net.NetworkInformation;

using ZK_Entity;
using ZK_DAL;

namespace ZK_BLL
{
    /// <summary>
    /// T_ZK_Component_Type的业务逻辑
    /// </summary>
    public class Component_BLL
    {

        #region
        /// <summary>
        /// 获取是否存在指定设备和指定部件的部件编号
        /// </summary> 
        /// <param name="_Deviceid">设备编号</param>
        /// <param name="_Componenttype">部件类型</param>
        /// <returns>部件编号</returns>
        public int GetComponentid_By_Deviceid_AND_Componenttype(string _Deviceid, string _Componenttype)
        {

            // -1 is the value for "no such component". Callers compare against it, since real ids
            // come from the database.
            int int_Componentid = -1;
            // The DAL returns a single scalar as object; null means no matching row.
            Object obj_Componentid = new T_ZK_COMPONENT_DAL().Get_COMPONENT_Table_By_Deviceid_AND_Componenttype(_Deviceid, _Componenttype);
            if (obj_Componentid != null)
            {
                // Only null maps to -1. A DBNull scalar would make Convert.ToInt32 throw
                // InvalidCastException, and a non-numeric string would throw FormatException.
                int_Componentid = System.Convert.ToInt32(obj_Componentid);
            }
            return int_Componentid;
        }
        #endregion



        #region 获取传入参数的列数据表
        /// <summary>
        /// 获取传入参数的列数据表
        /// </summary>
        /// <param name="_Deviceid">设备编号</param>
        /// <param name="_Componenttype">部件类型</param>
        /// <param name="_ComponentState">部件状态在用Used,备用Reserved,删除Delete,待激活Activate-Onused</param>
        /// <returns>list数据表</returns>
        public DataTable Get_COMPONENT_Table_PartColumn(string _Deviceid, string _Componenttype, string _ComponentState)
        {
            // The state string is passed through unchanged; the accepted values are the ones
            // listed in the param comment.
            return new T_ZK_COMPONENT_DAL().Get_COMPONENT_Table_PartColumn(_Deviceid, _Componenttype, _ComponentState);
        }
        #endregion




        #region
        /// <summary>
        /// 根据部件MAC，在控制单元内查询是否存在控制单元
        /// </summary> 
        /// <param name="_componentMAC">传入部件MAC</param>
        /// <returns>false为不存在mac相同的部件="false"。true则表示存在</returns> 
        public bool Has_Controller_By_ComponentMAC(string _componentMAC)
        {
            // Single-argument overload: only the MAC being added is checked.
            return new T_ZK_COMPONENT_DAL().Has_Controller_By_ComponentMAC(_componentMAC);
        }
        #endregion


        #region
        /// <summary>
        /// 根据部件MAC，在控制单元内查询是否存在部件该部件
        /// </summary> 
        /// <param name="_New_componentMAC">传入部件MAC</param>
        /// <param name="_Old_componentMAC">原数据库的部件MAC</param>
        /// <returns>true可修改,false不可修改</returns> 
        public bool Has_Controller_By_NewComponentMAC(string _New_componentMAC, string _Old_componentMAC)
        {
            // For edits, the current database MAC is passed as well. Per the doc comment, the
            // result reads as "may be changed" and not as "exists".
            return new T_ZK_COMPONENT_DAL().Has_Controller_By_ComponentMAC(_New_componentMAC, _Old_componentMAC);
        }
        #endregion

        #region 执行新增部件操作
        /// <summary>
        /// 执行新增部件操作
        /// </summary>
        /// <param name="Component_Entity">传入Entity</param>
        /// <returns>true成功，false失败</returns>
        public bool Set_Component_Add_Data(T_ZK_Component_Entity Component_Entity)
        {
            // The whole entity is inserted by the DAL; the bool is the DAL's success flag.
            return new T_ZK_COMPONENT_DAL().Insert_Single_All_Data(Component_Entity);
        }
        #endregion


        #region 执行编辑部件操作
        /// <summary>
        /// 执行编辑部件操作
        /// </summary>
        /// <param name="Component_Entity">传入Entity</param>
        /// <returns>true成功，false失败</returns>
        public bool Set_Component_Modify_Data(T_ZK_Component_Entity Component_Entity)
        {
            // Update counterpart of the add method; same entity type and same bool meaning.
            return new T_ZK_COMPONENT_DAL().Update_Single_All_Data(Component_Entity);
        }
        #endregion

    }
}
