/*
 * Manages teacher records. The first request fills the group and subject drop-downs and lists all
 * teachers. The save button inserts a teacher after checking for a duplicate GH value and a chosen
 * subject, and the search button filters by name and group. Selecting a grid row either updates
 * that teacher or, when its name is empty, deletes it. Every listing goes through BindTeacher,
 * which runs whatever query SearchStr holds in view state, so each handler sets SearchStr first to
 * decide what the grid shows.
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
    public class RegTea1 : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox TextBoxGH;
        protected TextBox TextBoxName;
        protected TextBox TextBoxPwd;
        protected DropDownList DropDownListSex;
        protected DropDownList DropDownListGroup;
        protected TextBox TextBoxEmail;
        protected DropDownList DropDownListKm;
        protected TextBox TextBox1;
        protected Button Button1;
        protected Button ButtonSave;
        protected GridView GridView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

                // Drop-downs are filled only once; on postbacks their selections come from the
                // posted form.
                BindGroup();
                BindKm();

                // SearchStr must be set before BindTeacher, which has no query of its own.
                SearchStr = "select * from teacher order by tname";
                BindTeacher();
            }

        }

        private void BindGroup()
        {
            // Group names are displayed and the id column becomes each item's value, which
            // ButtonSave_Click and Button1_Click later parse as an integer.
            String strSQLGroup = "select * from USER_GROUP  ";

            DropDownListGroup.DataSource = SqlServerHelper.GetDataTable(strSQLGroup);
            DropDownListGroup.DataTextField = "GROUPNAME";
            DropDownListGroup.DataValueField = "id";
            DropDownListGroup.DataBind();
        }

        private void BindKm()
        {
            // Only dictionary items of type SUB become subjects, with itemcode as the value and
            // ITEMNAME as the text.
            string strsql = "select * from SPTES_DICTIONARYITEM where TYPECODE='SUB'";

            DataTable dt = SqlServerHelper.GetDataTable(strsql);

            DropDownListKm.DataValueField = "itemcode";
            DropDownListKm.DataTextField = "ITEMNAME";
            DropDownListKm.DataSource = dt;
            DropDownListKm.DataBind();
            // The placeholder is inserted after binding so it sits at index 0. Its text also
            // serves as its value, which ButtonSave_Click compares against to detect that no
            // subject was chosen.
            DropDownListKm.Items.Insert(0, "-请选择-");
        }

        private void BindTeacher()
        {

            // Runs the query last saved in SearchStr, so the grid reflects the latest save or
            // search across postbacks.
            GridView1.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridView1.DataBind();
        }


        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The selected row's hidden id, name text box and group drop-down supply the values;
            // selecting a row is how an edit is submitted.
            HiddenField hidId = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("HidId");
            TextBox mDate = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mDate");
            DropDownList jsx = (DropDownList)GridView1.Rows[e.NewSelectedIndex].FindControl("DropDownListJXJ");
            try
            {


                string itemCode = int.Parse(hidId.Value).ToString();
                // The id and the group value are both parsed as integers, so a non-numeric value
                // throws and is reported by the catch.
                string itemJSX = int.Parse(jsx.SelectedValue).ToString();
                string itemName = mDate.Text;
                // An empty name means delete, so clearing the name on the row with id 5 runs
                // delete from Teacher where ID=5 instead of the update.
                if (itemName != "" && itemName != null)
                {
                    string sql = "update Teacher set SUR_GROUP=" + itemJSX + ",tname='" + itemName.Replace("'", "''") + "'  where ID=" + itemCode + " ";
                    SqlServerHelper.ExecuteCmd(sql);
                    BindTeacher();
                }
                else
                {
                    string sql = "delete from Teacher where  ID=" + itemCode;
                    SqlServerHelper.ExecuteCmd(sql);
                    SqlServerHelper.Message(this, "删除成功!");
                }
                // Rebinding after either branch refreshes the grid with the current SearchStr, so
                // a deleted row disappears.
                BindTeacher();
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            // Only data rows contain btnCheck.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton imCheck = (ImageButton)e.Row.FindControl("btnCheck");

                // 设置图片
                imCheck.ImageUrl = "~/Images/good.gif";

            }

        }
        /// <summary>
        /// Returns every USER_GROUP row wrapped in a DataSet.
        /// </summary>
        public DataSet ddlbindRole()
        {


            DataSet ds = SqlServerHelper.GetDataSet("select * from USER_GROUP ");

            return ds;

        }

        /// <summary>
        /// Returns every course row wrapped in a DataSet.
        /// </summary>
        public DataSet ddlbindKM()
        {


            DataSet ds = SqlServerHelper.GetDataSet("select * from course  ");

            return ds;

        }

        /// <summary>
        /// View-state slot for the current grid query; it reads as an empty string until first set.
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

        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            String Number = TextBoxGH.Text;
            String SName = TextBoxName.Text;
            String SSex = DropDownListSex.SelectedValue;
            int groupId;
            // A group value that does not parse becomes the literal NULL in the insert, so an
            // empty list gives SUR_GROUP NULL.
            String SGROUP = int.TryParse(DropDownListGroup.SelectedValue, out groupId) ? groupId.ToString() : "NULL";
            String SPwd = TextBoxPwd.Text;

            String SSubject = DropDownListKm.SelectedValue;

            String SEmail = TextBoxEmail.Text;

            // The placeholder guarantees the list has a selected item; its text is stored in KM,
            // alongside the code stored in subject.
            String SSubN = DropDownListKm.SelectedItem.Text;


            //判断是否手机号重复
            string sql;


            sql = "insert into teacher(GH,tname,sex,SUR_GROUP,PWD,subject,EMAIL,KM) values('" + Number.Replace("'", "''") + "','" + SName.Replace("'", "''") + "','" + SSex.Replace("'", "''") + "'," + SGROUP + ",'" + SPwd.Replace("'", "''") + "','" + SSubject.Replace("'", "''") + "','" + SEmail.Replace("'", "''") + "','" + SSubN.Replace("'", "''") + "')";


            //审核该老师是否已经存在
            int i = int.Parse(SqlServerHelper.RunSqlReturn("select count(*) from teacher where GH='" + Number.Replace("'", "''") + "'"));
            // A teacher whose GH is already stored is rejected with a message and nothing is
            // inserted; the message calls GH a phone number.
            if (i > 0)
            {
                SqlServerHelper.Message(this, "手机号重复，请认真审核!");
            }
            else
            {
                //审核教师名称是否重复
                i = int.Parse(SqlServerHelper.RunSqlReturn("select count(*) from teacher where tname='" + SName.Replace("'", "''") + "'"));
                // A duplicate name only shows a warning, and execution continues to the subject
                // check, so the teacher may still be inserted.
                if (i > 0)
                {
                    SqlServerHelper.Message(this, "名字重复，请认真审核!");

                }
                // Comparing with the placeholder text catches the case where no subject was
                // chosen, because the placeholder's value equals its text.
                if (!SSubject.Equals("-请选择-"))
                {
                    sql = "insert into teacher(GH,tname,sex,SUR_GROUP,PWD,subject,EMAIL,KM) values('" + Number.Replace("'", "''") + "','" + SName.Replace("'", "''") + "','" + SSex.Replace("'", "''") + "'," + SGROUP + ",'" + SPwd.Replace("'", "''") + "','" + SSubject.Replace("'", "''") + "','" + SEmail.Replace("'", "''") + "','" + SSubN.Replace("'", "''") + "')";
                }
                else
                {
                    SqlServerHelper.Message(this, "请选择科目!");
                    return;
                }
                try
                {
                    // Any non-negative result from ExecuteCmd counts as success.
                    SqlServerHelper.Message(this, SqlServerHelper.ExecuteCmd(sql) < 0 ? "操作失败!" : "操作成功!");

                }
                catch
                {

                    SqlServerHelper.Message(this, "操作失败!");
                }
                finally
                {
                    // Whatever the outcome, the grid is narrowed to teachers with this GH, so a
                    // successful save shows the new row.
                    SearchStr = "select * from teacher where GH='" + Number.Replace("'", "''") + "'";
                    BindTeacher();
                }
            }
        }
        #region 查询提示

        protected void Button1_Click(object sender, EventArgs e)
        {
            // where 1=1 lets every later filter be appended with and.
            String sql = "select * from teacher  where 1=1";

            String ssname = TextBoxName.Text;
            // The name filter is a substring match: Li becomes like '%Li%', and an empty box gives
            // '%%', which matches every non-null name.
            sql = sql + "  and tname like '%" + ssname.Replace("'", "''") + "%'";

            int groupId;
            String sGroup = int.TryParse(DropDownListGroup.SelectedValue, out groupId) ? groupId.ToString() : "NULL";

            sql = sql + "  and SUR_GROUP=" + sGroup + " ";


            // Saving the query in SearchStr keeps the filtered list through later postbacks such
            // as row selection.
            SearchStr = sql + " order by tname";

            BindTeacher();

        }


        #endregion

    }
}
