/*
 * On every page load, including postbacks, this fetches a report table from the business layer
 * with fixed arguments and binds it to the report grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace SuperTables
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ZK_BLL.StreetLightRunStatus_BLL s = new ZK_BLL.StreetLightRunStatus_BLL();
            System.Data.DataTable dt = s.Get_Run_Report_Data("17", "2011","09","发电量","风机");
            this.grid_Report.DataSource = dt;
            // Setting DataSource alone shows nothing; DataBind is what fills the grid's rows.
            this.grid_Report.DataBind();
        }
    }
}
