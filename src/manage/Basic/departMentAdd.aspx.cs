/*
 * Adds and renames departments, each tied to a college. BindGroup fills the college drop-down and
 * binds the grid to departments joined with their college. The save button inserts a department
 * under the selected college, and the grid's select command saves an edited department name; both
 * are followed by a rebind.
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
    public class DepartMentAdd : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox TextBoxGroup;
        protected TextBox TextBoxMs;
        protected DropDownList DropDownListColl;
        protected Button ButtonSave;
        protected GridView GridView1;
        private String SearchStr
        {
            get
            {
                object strSearch = this.ViewState["SearchStr"];
                return ((strSearch == null) ? string.Empty : strSearch.ToString());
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
                BindGroup();

            }
        }
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            string deptid = TextBoxGroup.Text;
            string deptName = TextBoxMs.Text;
            string coll = DropDownListColl.SelectedValue;
            // Single quotes are doubled inside every value, and univerid is always written as
            // '100'.
            string strSql = "insert into department(deptid,dept,collid,univerid) values('" + deptid.Replace("'", "''") + "','" + deptName.Replace("'", "''") + "','" + coll.Replace("'", "''") + "','100')";
            try
            {
                // A negative ExecuteCmd result or an exception shows the failure message; the
                // finally block rebinds either way.
                SqlServerHelper.Message(this, SqlServerHelper.ExecuteCmd(strSql) < 0 ? "操作失败!" : "操作成功!");
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
            finally
            {
                BindGroup();
            }
        }

        private void BindGroup()
        {
            string strSql = "select * from coll ";
            DataTable tableName = SqlServerHelper.GetDataTable(strSql);
            DropDownListColl.DataValueField = "collid";
            DropDownListColl.DataTextField = "coll";
            DropDownListColl.DataSource = tableName;
            DropDownListColl.DataBind();

            // The inner join drops departments whose collid has no matching coll row, so such a
            // department is stored but not listed.
            SearchStr = "select t.*,b.coll from department t,coll b where t.collid=b.collid";
            GridView1.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridView1.DataBind();
        }

        /// <summary>
        /// Treats the row select as a save: for the row at e.NewSelectedIndex, the hidden field
        /// gives the deptid and the text box the new name. A missing control throws inside the try
        /// and shows the failure message; a successful update shows none.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            HiddenField HidId = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("HidId");
            TextBox txtDate = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mDate");

            try
            {
                string strid = HidId.Value;
                string strname = txtDate.Text;
                string strSql = "update department set dept='" + strname.Replace("'", "''") + "'  where deptid='" + strid.Replace("'", "''") + "' ";
                SqlServerHelper.ExecuteCmd(strSql);
                BindGroup();

            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
        }
        protected void GridView1_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Header and footer rows have no btnCheck, so only data rows get the image.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton btnCheck = (ImageButton)e.Row.FindControl("btnCheck");
                btnCheck.ImageUrl = "~/manage/images/success.gif";
            }
        }
    }
}
