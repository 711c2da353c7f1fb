/*
 * Maintains user groups: lists every USER_GROUP row in a grid, inserts a new group from two text
 * boxes, and saves edits to a row's name and description when that row's select command fires.
 * Each write path ends by rebinding the grid through BindGroup, which also records the list query
 * in view state. Outcomes are reported through SqlServerHelper.Message.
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

namespace kindeditor
{
    public class GroupId : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox TextBoxGroup;
        protected TextBox TextBoxMs;
        protected Button ButtonSave;
        protected GridView GridView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request queries the database; postbacks rely on the grid's own state
            // so the handlers can still read its rows.
            if (!IsPostBack)
            {
                BindGroup();
            }

        }



        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            int groupId;
            // A non-numeric group id becomes the SQL literal NULL, so 'abc' gives values(NULL,...)
            // while '7' gives values(7,...); parsing and reformatting means only digits reach the
            // statement text.
            String Strid = int.TryParse(TextBoxGroup.Text, out groupId) ? groupId.ToString() : "NULL";
            String SName = TextBoxMs.Text;

            // Doubling single quotes keeps a name such as O'Neil inside its string literal,
            // written as 'O''Neil'.
            string sql = "insert into USER_GROUP(id,GROUPNAME) values(" + Strid + ",'" + SName.Replace("'", "''") + "')";

            try
            {
                // A negative count from ExecuteCmd is reported as failure, and zero or more as
                // success.
                SqlServerHelper.Message(this, SqlServerHelper.ExecuteCmd(sql) < 0 ? "操作失败!" : "操作成功!");
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
            finally
            {
                // Rebinding in finally refreshes the grid whether the insert succeeded or threw.
                BindGroup();

            }
        }

        /// <summary>
        /// Holds the last list query in view state so it survives postbacks; it reads as an empty
        /// string before the first set.
        /// </summary>
        private String SearchStr
        {
            get
            {
                object obj = this.ViewState["SearchStr"];
                return ((obj == null) ? string.Empty : (string)obj);
            }
            set
            {
                this.ViewState["SearchStr"] = value;
            }

        }

        private void BindGroup()
        {
            SearchStr = "select * from USER_GROUP";
            GridView1.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridView1.DataBind();
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Selecting a row saves it: the id comes from the row's hidden field and the new name
            // and description from its text boxes, so selecting the row with id 4 and name Math
            // runs update ... where ID=4.
            HiddenField hidId = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("HidId");
            TextBox mDate = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mDate");
            TextBox mDs = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mDs");
            try
            {
                // Round-tripping through int.Parse throws on a non-numeric id, which lands in the
                // catch below.
                string itemCode = int.Parse(hidId.Value).ToString();
                string itemName = mDate.Text;
                string itemMs = mDs.Text;
                string sql = "update USER_GROUP set GROUPNAME='" + itemName.Replace("'", "''") + "',GDESC='" + itemMs.Replace("'", "''") + "'  where ID=" + itemCode + " ";
                SqlServerHelper.ExecuteCmd(sql);
                BindGroup();
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            
            // Only data rows carry the btnCheck button, so header and footer rows are skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton imCheck = (ImageButton)e.Row.FindControl("btnCheck");

                // 设置图片
                imCheck.ImageUrl = "~/manage/images/success.gif";
            }           

        }
    }
}
