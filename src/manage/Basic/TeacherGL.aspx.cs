/*
 * Code-behind for a teacher permissions page: it lists teachers, lets each row pick a user group
 * and a USE_YES value, and filters by department and name. SearchStr in view state holds the
 * current query so BindTeacher can rerun it after every change. Group lists are handled in two
 * passes: RowDataBound gives each row's group drop-down the USER_GROUP table while the grid binds,
 * then BindTeacher's loop binds each list and selects the group stored in the row's hidden field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DsmsWebProject.common;

namespace DsmsWebProject.manage.Basic
{
    public partial class TeacherGL : System.Web.UI.Page
    {
        private string SearchStr
        {
            get
            {
                return this.ViewState["SearchStr"] == null ? string.Empty : this.ViewState["SearchStr"].ToString();
            }
            set
            {
                this.ViewState["SearchStr"] = value;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The department list is filled first so Button1_Click has a value to filter on.
                BindDEPT();
                // The initial query is unfiltered and unsorted.
                SearchStr = "select * from teacher";
                BindTeacher();
            }
        }
        private void BindDEPT()
        {
            string strsql = "select * from department ";
            DataTable dt = SqlServerHelper.GetDataTable(strsql);
            DropDownListDEPT.DataValueField = "deptid";
            DropDownListDEPT.DataTextField = "dept";
            DropDownListDEPT.DataSource = dt;
            DropDownListDEPT.DataBind();
        }
        private void BindTeacher()
        {
            // GridView1.DataBind raises RowDataBound for each row before the loop below runs.
            GridView1.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridView1.DataBind();
            // 查询权限
            foreach (GridViewRow gvr in GridView1.Rows)
            {
                // Each row queries USER_GROUP again, so a grid of n rows runs n more queries.
                DropDownList DropDownListGroup = (DropDownList)gvr.FindControl("DropDownListGroup");
                HiddenField HidGRoup = (HiddenField)gvr.FindControl("HidGRoup");
                string HidGRoups = HidGRoup.Value;

                string strsql = "select * from USER_GROUP  ";
                DataTable dt = SqlServerHelper.GetDataTable(strsql);
                DropDownListGroup.DataSource = dt;
                DropDownListGroup.DataTextField = "GROUPNAME";
                DropDownListGroup.DataValueField = "id";
                // Set before DataBind; the list applies it once its items exist, so the row shows
                // the group from HidGRoup, and a value matching no id makes DataBind throw.
                DropDownListGroup.SelectedValue = HidGRoups;
                DropDownListGroup.DataBind();
            }
        }
        /// <summary>
        /// Saves the chosen row's group and USE_YES values, matched by the hidden ID, then rebinds
        /// the grid.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            HiddenField HidId = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("HidId");
            DropDownList DropDownListGroup = (DropDownList)GridView1.Rows[e.NewSelectedIndex].FindControl("DropDownListGroup");
            DropDownList DropDownListJXJ = (DropDownList)GridView1.Rows[e.NewSelectedIndex].FindControl("DropDownListJXJ");
            try
            {
                string strid = HidId.Value;
                string strgroup = DropDownListGroup.SelectedValue;
                string struseyes = DropDownListJXJ.SelectedValue;   
               
                    // Group and USE_YES go in as quoted strings; only the id is parsed to an int.
                    string strsql = "update Teacher set SUR_GROUP='" + strgroup.Replace("'", "''") + "',USE_YES='" + struseyes.Replace("'", "''") + "'  where ID=" + int.Parse(strid) + " ";
                    SqlServerHelper.ExecuteCmd(strsql);
                    BindTeacher();

               
                    BindTeacher();
                
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
        }
        /// <summary>
        /// Runs during GridView1.DataBind; it sets the list's source and selection but does not
        /// bind it, leaving that to BindTeacher's loop.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                HiddenField HidGRoup = (HiddenField)e.Row.FindControl("HidGRoup");
                string strHidGRoup = HidGRoup.Value;


                DropDownList mDropChild = (DropDownList)e.Row.FindControl("DropDownListGroup");
                // Rows without the group drop-down are skipped.
                if (mDropChild != null)
                {

                    string strsql = "select * from USER_GROUP  ";
                    DataTable dt = SqlServerHelper.GetDataTable(strsql);

                    mDropChild.DataSource = dt;
                    mDropChild.DataTextField = "GROUPNAME";
                    mDropChild.DataValueField = "id";
                    mDropChild.SelectedValue = strHidGRoup;
                }
            }
              
        }
        public DataSet ddlbindRole()
        {
            DataSet ds = SqlServerHelper.GetDataSet("select * from USER_GROUP ");
            return ds;
        }      
        /// <summary>
        /// The department filter is always added, even with an empty name box; e.g. department id 3
        /// and name abc give "... where 1=1 and tbelong='3' and tname like '%abc%'".
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            string SearchStr = "select * from teacher where 1=1";
            string strdept = DropDownListDEPT.SelectedValue;
            SearchStr += " and tbelong='" + strdept.Replace("'", "''") + "'";
            string stname = TextBox1.Text;
            if (stname != "" && stname != null)
            {
                SearchStr += " and tname like '%" + stname.Replace("'", "''") + "%'";
            }
            this.SearchStr = SearchStr;
            BindTeacher();
        }
    }
}
