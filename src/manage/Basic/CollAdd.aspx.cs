/*
 * Adds and renames colleges in the coll table. BindGroup binds the grid to every coll row. The
 * save button inserts an ID and a name taken from the two text boxes, and the grid's select
 * command saves an edited name for one row; both are followed by a rebind.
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
    public class CollAdd : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox TextBoxGroup;
        protected TextBox TextBoxMs;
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
            string collid = TextBoxGroup.Text;
            string collName = TextBoxMs.Text;
            // Doubling single quotes keeps each value inside its SQL literal; an ExecuteCmd result
            // below zero, or an exception, shows the failure message, and the grid is rebound
            // either way.
            string strSql = "insert into coll(collid,coll) values('" + collid.Replace("'", "''") + "','" + collName.Replace("'", "''") + "')";
            try
            {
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
           // The query is kept in view state; the getter returns an empty string until this line
           // has run.
           SearchStr = "select * from coll" ;
            GridView1.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridView1.DataBind();
        }

        /// <summary>
        /// Uses the row at e.NewSelectedIndex: its hidden field gives the collid and its text box
        /// the new name, and the update renames that coll row before the grid is rebound. A missing
        /// control throws inside the try and shows the failure message, while success shows none.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            HiddenField HidId = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("HidId");
            TextBox txtDate = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mDate");

            try
            {
                string strid = HidId.Value;
                string strname = txtDate.Text;
                string strSql = "update coll set coll='" + strname.Replace("'", "''") + "'  where collid='" + strid.Replace("'", "''") + "' ";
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
        }
    }
}
