/*
 * Code-behind for adding classes to the myclass table. BindGroup fills the belong and department
 * drop-downs, then resets SearchStr to a three-table join and binds the grid, so after any save or
 * edit the grid shows all classes with their belong and department names. Saving inserts one class
 * row under the chosen belong, and selecting a grid row renames a belong record using the row's
 * hidden id and text box.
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
    public partial class VbanClass : System.Web.UI.Page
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
                // Lists and grid are bound only on the first request; the handlers below call
                // BindGroup again after each change.
                BindGroup();
            }
        }
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            string classid = TextBoxGroup.Text;
            string classname = TextBoxMs.Text;
            string blbelong = DropDownListBelong.SelectedValue;
            // univerid is fixed at '100' for every inserted class, and the class id is stored as
            // typed text.
            string strsql = "insert into myclass(classid,className,blbelong,univerid) values('" + classid.Replace("'", "''") + "','" + classname.Replace("'", "''") + "','" + blbelong.Replace("'", "''") + "','100')";
            try
            {
                // A result below zero counts as failure; any other value reports success.
                SqlServerHelper.Message(this, SqlServerHelper.ExecuteCmd(strsql) < 0 ? "操作失败!" : "操作成功!");
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
            finally
            {
                // In finally, so the drop-downs and the grid refresh even after a failed insert.
                BindGroup();
            }
        }
        private void BindGroup()
        {
            string strsql = "select * from belong ";
            DataTable dt = SqlServerHelper.GetDataTable(strsql);
            DropDownListBelong.DataValueField = "belongid";
            DropDownListBelong.DataTextField = "belong";
            DropDownListBelong.DataSource = dt;
            DropDownListBelong.DataBind();


            string strsql1 = "select * from department ";
            DataTable dt1 = SqlServerHelper.GetDataTable(strsql1);
            DropDownListDEPT.DataValueField = "deptid";
            DropDownListDEPT.DataTextField = "dept";
            DropDownListDEPT.DataSource = dt1;
            DropDownListDEPT.DataBind();
            

            
           
           
            // Inner joins: a class appears only when its blbelong matches a belong row whose
            // deptid matches a department.
            SearchStr = "select b.*,a.belong,t.dept from belong a,department t,myclass b where a.deptid=t.deptid and a.belongid=b.blbelong ";
            GridView1.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridView1.DataBind();
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            HiddenField HidId = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("HidId");
            TextBox mDate = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mDate");
            try
            {
                string strid = HidId.Value;
                string strmDate = mDate.Text;
                // Updates the belong table, not myclass, setting its name from the row's mDate box
                // where belongid equals the row's hidden id.
                string strsql = "update belong set belong='" + strmDate.Replace("'", "''") + "'  where belongid='" + strid.Replace("'", "''") + "' ";
                SqlServerHelper.ExecuteCmd(strsql);
                // BindGroup reloads the belong list too, so the new name shows in the drop-down as
                // well as the grid.
                BindGroup();
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }


        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton btnCheck = (ImageButton)e.Row.FindControl("btnCheck");
                // Every data row gets the same icon, whatever its data.
                btnCheck.ImageUrl = "~/manage/images/success.gif";
            }
        }
    }
}
