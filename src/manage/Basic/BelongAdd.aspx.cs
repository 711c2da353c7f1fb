/*
 * Adds and renames rows of the belong table, each tied to a college (coll) and a department.
 * BindGroup fills the college and department drop-downs and binds the grid to a join of belong,
 * department and coll. The save button inserts a row built from the text boxes and the two
 * selections, and the grid's select command saves an edited name. Every change ends with another
 * call to BindGroup so the grid shows what is stored.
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
    public class BelongAdd : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox TextBoxGroup;
        protected TextBox TextBoxMs;
        protected DropDownList DropDownListDEPT;
        protected DropDownList DropDownListColl;
        protected Button ButtonSave;
        protected GridView GridView1;
        /// <summary>
        /// Keeps the grid's query in view state so it survives postbacks; the getter returns an
        /// empty string until a value is set.
        /// </summary>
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
            string BELONGID = TextBoxGroup.Text;
            string belongName = TextBoxMs.Text;
            string COLLID = DropDownListColl.SelectedValue;
            string deptid = DropDownListDEPT.SelectedValue;
            // Single quotes in each value are doubled to keep it inside its SQL literal, and
            // univerid is always written as '100'.
            string strSql = "insert into belong(belongid,belong,blcoll,deptid,univerid) " +
                                "values('" + BELONGID.Replace("'", "''") + "','" + belongName.Replace("'", "''") + "','" + COLLID.Replace("'", "''") + "','" + deptid.Replace("'", "''") + "','100')";
            try
            {
                // A negative ExecuteCmd result counts as failure and any other count as success;
                // an exception also reports failure.
                SqlServerHelper.Message(this, SqlServerHelper.ExecuteCmd(strSql) < 0 ? "操作失败!" : "操作成功!");
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
            finally
            {
                // The rebind runs whether the insert succeeded or threw, so the grid always
                // reflects the table.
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

            string sqlstr = "select * from department ";
            DataTable table = SqlServerHelper.GetDataTable(sqlstr);
            DropDownListDEPT.DataValueField = "deptid";
            DropDownListDEPT.DataTextField = "dept";
            DropDownListDEPT.DataSource = table;
            DropDownListDEPT.DataBind();
            // The join lists a belong row only when its department and college both exist and the
            // department's collid equals the row's blcoll, so a row whose department sits under
            // another college is not shown.
            SearchStr = "select a.*,b.coll,t.dept from belong a,department t,coll b where a.deptid=t.deptid and a.blcoll=b.collid and t.collid=b.collid" ;
            GridView1.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridView1.DataBind();
        }

        /// <summary>
        /// The select command acts as a save: it reads the hidden ID and the edited name from the
        /// row at e.NewSelectedIndex and updates that belong row. If either control is missing,
        /// FindControl gives null and reading it throws inside the try, which shows the failure
        /// message; a successful update shows no message.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            HiddenField HidId = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("HidId");
            TextBox txtDate = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mDate");

            try
            {
                string strid = HidId.Value;
                string strname = txtDate.Text;
                string strSql = "update belong set belong='" + strname.Replace("'", "''") + "'  where belongid='" + strid.Replace("'", "''") + "' ";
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
            // Only data rows carry btnCheck, so header and footer rows are skipped before the
            // cast.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton btnCheck = (ImageButton)e.Row.FindControl("btnCheck");
                btnCheck.ImageUrl = "~/manage/images/success.gif";
            }
        }
    }
}
