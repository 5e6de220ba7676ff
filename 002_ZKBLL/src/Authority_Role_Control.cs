using System;
using System.Collections.Generic;
using System.Data;

using ZK_DAL;

namespace ZK_BLL
{
    /// <summary>
    /// 角色权限内容的显示转换
    /// </summary>
    public class Authority_Role_Control
    {
        /// <summary>
        /// authoritycontent holds '|'-separated resource short codes (tableaname); each becomes its
        /// Chinese table name (tabelcname), joined with '、'. A code with no resource row stays as
        /// it is.
        /// </summary>
        public string Authority_Role_Convert(string _authorityContent)
        {
            if (string.IsNullOrEmpty(_authorityContent))
                return "";

            Dictionary<string, string> names = new Dictionary<string, string>();
            DataTable dt = new T_ZK_RESOURCE_DAL().Get_RESOURCE_Table_PartColumn();
            foreach (DataRow row in dt.Rows)
            {
                string code = row["tableaname"].ToString();
                if (!names.ContainsKey(code))
                    names.Add(code, row["tabelcname"].ToString());
            }

            List<string> result = new List<string>();
            foreach (string code in _authorityContent.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                result.Add(names.ContainsKey(code) ? names[code] : code);
            }
            return string.Join("、", result.ToArray());
        }
    }
}
