/*
 * Registers a student account. The first request lists all student rows. The submit button checks
 * the id for duplicates, inserts the new row when the two passwords match, stores the id in
 * session and then shows just that student's row. Bindall is the helper that binds the grid to one
 * student id.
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
using System.Data.SqlClient;
namespace kindeditor
{
    public class RegStu : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox TextBoxid;
        protected TextBox TextBoxPWD;
        protected TextBox TextBoxPwd2;
        protected TextBox TextBoxName;
        protected TextBox TextBoxTel;
        protected TextBox TextBoxEmail;
        protected TextBox TextBox1;
        protected RadioButtonList RadioButtonList1;
        protected Label Label1;
        protected Button Button1;
        protected GridView GridViewNew;

        protected void Page_Load(object sender, EventArgs e)
        {
            

            // The full list is loaded only once; later postbacks show whatever the submit handler
            // bound.
            if (!this.Page.IsPostBack)
            {


                string sql = "select * from student ";
                DataTable dt = SqlServerHelper.GetDataTable(sql);
                GridViewNew.DataSource = dt;
                GridViewNew.DataBind();

            }
        }

        private void bindTime()
        {



            int i = 2015;
            while (i < 2030)
            {
                i++;
            }



        }

        private void Bindall(string code)
        {
            // The grid is narrowed to rows whose stid equals code exactly, with quotes doubled so
            // the value stays inside the literal.
            string sql = "select * from student where stid='" + code.Replace("'", "''") + "'";
            DataTable dt = SqlServerHelper.GetDataTable(sql);
            GridViewNew.DataSource = dt;
            GridViewNew.DataBind();



        }


        private void bindBANJI()
        {

        }



        protected void Button1_Click(object sender, EventArgs e)
        {
            String sid = TextBoxid.Text;
            String sname = TextBoxName.Text;
            String ftel = TextBoxTel.Text;

            String femail = TextBoxEmail.Text;
            String fpwd = TextBoxPWD.Text;
            String fpwd2 = TextBoxPwd2.Text;


            String fsex = RadioButtonList1.SelectedValue;



            string countSql = "select count(*) from student where  stid='" + sid.Replace("'", "''") + "'";
            // The count comes back as text and is parsed, so it must be a plain integer; any count
            // above zero stops registration with a duplicate-id message before the password check.
            int rcount = int.Parse(SqlServerHelper.RunSqlReturn(countSql));
            if (rcount > 0)
            {
                SqlServerHelper.Message(this, "登录号有重复，请更换一个登陆号!");
                return;
            }

            // When the two passwords differ, nothing is inserted and no message is shown; the page
            // just re-renders.
            if (fpwd == fpwd2)
            {
                string sql = "insert into student([stid],[stname],[tel],[pwd],[email],[sex]) values('" + sid.Replace("'", "''") + "','" + sname.Replace("'", "''") + "','" + ftel.Replace("'", "''") + "','" + fpwd.Replace("'", "''") + "','" + femail.Replace("'", "''") + "','" + fsex.Replace("'", "''") + "')";
                try
                {
                    SqlServerHelper.ExecuteCmd(sql);
                    // The session is set only after ExecuteCmd returns without throwing, so a
                    // failed insert leaves Session["user"] unchanged.
                    Session["user"] = sid;//保存登陆id
                }
                catch
                {

                    SqlServerHelper.Message(this, "操作失败!");
                }
                finally
                {
                    // finally shows the rows for sid and reveals Label1 even when the insert
                    // threw.
                    Bindall(sid);
                    Label1.Visible = true;

                }

            }

        }
    }
}
