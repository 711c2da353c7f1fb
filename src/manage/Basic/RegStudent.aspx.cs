/*
 * Registers a student account. The first load fills the college and belong drop-downs from the
 * database and the grade list from a fixed integer range. The register button checks the phone and
 * email, rejects an ID already in the student table and checks that both passwords match. It then
 * inserts the student and shows that student's row in GridViewNew.
 */
using System;
using System.Data;

using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DsmsWebProject.common;

namespace DsmsWebProject.manage.Basic
{
    public class RegStudent : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox TextBoxid;
        protected TextBox TextBoxPWD;
        protected TextBox TextBoxPwd2;
        protected TextBox TextBoxName;
        protected TextBox TextBoxTel;
        protected TextBox TextBoxEmail;
        protected TextBox TextBoxban;
        protected RadioButtonList RadioButtonList1;
        protected DropDownList DropDownListNJ;
        protected DropDownList DropDownListBelong;
        protected DropDownList DropDownListColl;
        protected Label Label1;
        protected Button Button1;
        protected GridView GridViewNew;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                bindBANJI();
                bindNJ();
                
            }
        }

        private void bindNJ()
        {
            System.Collections.ArrayList ds = new System.Collections.ArrayList();
            // Adds each integer from the lower bound to the upper bound inclusive, 37 values, and
            // binds them as both the text and the value of the grade list.
            for (int i = 2014; i <= 2050; i++)//年级
            {
                ds.Add(i);
            }
            DropDownListNJ.DataSource = ds;
            DropDownListNJ.DataBind();
        }
        /// <summary>
        /// Binds GridViewNew to the student rows whose sid matches, so it shows only the rows
        /// stored under that ID.
        /// </summary>
        private void Bindall(string code)
        {
            string strSql = "select * from student where sid='" + code.Replace("'", "''") + "'";
            DataTable dTable = SqlServerHelper.GetDataTable(strSql);
            GridViewNew.DataSource = dTable;
            GridViewNew.DataBind();
        }
        private void bindBANJI()
        {
            string strSql = "select * from coll ";
            DataTable tableName = SqlServerHelper.GetDataTable(strSql);
            DropDownListColl.DataValueField = "collid";
            DropDownListColl.DataTextField = "coll";
            DropDownListColl.DataSource = tableName;
            DropDownListColl.DataBind();
            string sqlstr = "select * from belong ";
            DataTable table = SqlServerHelper.GetDataTable(sqlstr);
            DropDownListBelong.DataValueField = "belongid";
            DropDownListBelong.DataTextField = "belong";
            DropDownListBelong.DataSource = table;
            DropDownListBelong.DataBind();
        }
        #region 插入
        protected void Button1_Click(object sender, EventArgs e)
        {
            string userid = TextBoxid.Text;
            string userName = TextBoxName.Text;

            string mtel = TextBoxTel.Text;
            // Only the length is checked, so any 11 characters pass, e.g. "1234567890a", while 10
            // or 12 characters stop the registration.
            if (mtel.Length != 11) { SqlServerHelper.Message(this, "手机号输入有误，请重新输入!"); return; }

            string MEmail = TextBoxEmail.Text;
            // An address passes as long as it contains "@" anywhere, e.g. "a@" passes and "ab"
            // fails.
            if (MEmail.IndexOf("@") > -1)
            {
            }
            else { SqlServerHelper.Message(this, "EMAIL输入有误，请重新输入!"); return; }

            string Vclass = TextBoxban.Text;

            string COLLID = DropDownListColl.SelectedValue;
            string BELONGID = DropDownListBelong.SelectedValue;
            string Vnj = DropDownListNJ.SelectedValue;

            string pwd = TextBoxPWD.Text;
            string pwd1 = TextBoxPwd2.Text;
            string Vsex = RadioButtonList1.SelectedValue;

            // Counts existing rows with the same sid; any count above zero stops the registration
            // before the passwords are compared.
            string sqlStr = "select count(*) from student where  sid='" + userid.Replace("'", "''") + "'";
            int count = int.Parse(SqlServerHelper.RunSqlReturn(sqlStr));

            if (count > 0)
            {
                SqlServerHelper.Message(this, "登录号有重复，请更换一个登陆号!"); return;
            }
            else if (pwd == pwd1)
            {
                string strSql = "insert into student(sid,sname,sbelong,sgrade,Vclass,stel,pwd,semail,ssex,scoll) ";
                strSql = strSql + " values('" + userid.Replace("'", "''") + "','" + userName.Replace("'", "''") + "','" + BELONGID.Replace("'", "''") + "','" + Vnj.Replace("'", "''") + "','" + Vclass.Replace("'", "''") + "','" +
                    mtel.Replace("'", "''") + "','" + pwd.Replace("'", "''") + "','" + MEmail.Replace("'", "''") + "','" + Vsex.Replace("'", "''") + "','" + COLLID.Replace("'", "''") + "')";

                try
                {
                    // The label text is set as soon as ExecuteCmd returns without throwing.
                    SqlServerHelper.ExecuteCmd(strSql);
                    Label1.Text = "注册成功！！！";

                }
                catch
                {
                    SqlServerHelper.Message(this, "操作失败!");
                }
                finally
                {
                    // Runs even when the insert threw, so the grid shows whatever row is stored
                    // under the entered sid and the label is made visible with whatever text it
                    // holds.
                    Bindall(userid);
                    Label1.Visible = true;
                }
            }
            else { SqlServerHelper.Message(this, "2次密码不一致，请重新输入!"); }
        }
        #endregion
    }
}
