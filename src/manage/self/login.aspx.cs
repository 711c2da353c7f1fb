/*
 * Logs a user in. The button handler cleans the typed name and password and accepts them when a
 * student row matches or SqlServerHelper.CheckAdmin approves. It then fills the session keys that
 * userChk and password read and redirects to userChk.aspx. Admins get grant type 32768 and
 * students 1, and that value selects the menu group.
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

namespace DsmsWebProject
{
    namespace self
    {

        public class login : System.Web.UI.Page
        {
            protected HtmlForm loginForm;
            protected TextBox user_name;
            protected TextBox pwd;
            protected Label tip_msg;
            protected ImageButton login_btn;
            protected Label lblCopyright;

            DbHelper dbHelper = new DbHelper();
            protected void Page_Load(object sender, EventArgs e)
            {
                if (!this.Page.IsPostBack)
                {
                }
            }
            //登录
            protected void login_btn_Click(object sender, ImageClickEventArgs e)
            {
                // Spaces, slashes and equals signs are stripped from both fields, so a password
                // typed as a=b is checked as ab.
                string str_user = user_name.Text.Trim().Replace(" ", "").Replace("/", "").Replace("=", "");
                string str_pwd = pwd.Text.Trim().Replace(" ", "").Replace("/", "").Replace("=", "");
                if (string.IsNullOrEmpty(str_user) || string.IsNullOrEmpty(str_pwd))
                {
                    tip_msg.Text = "请输入用户名或密码";
                    return;
                }
                // Student accounts are matched on sid and on the password as it stands after
                // cleaning.
                string sql = "select * from student where   sid='" + str_user.Replace("'", "''") + "' and pwd='" + str_pwd.Replace("'", "''") + "'";

                System.Data.DataTable dt = SqlServerHelper.GetDataTable(sql);
                bool isAdmin = SqlServerHelper.CheckAdmin(str_user, str_pwd);
                // Login succeeds if either check passes; the error is shown only when both fail.
                if (dt.Rows.Count < 1 && !isAdmin)
                {
                    tip_msg.Text = "用户名或密码有误";
                    return;
                }
                else
                {
                    Session["flash_userno"] = str_user;
                    Session["username"] = str_user;
                  
                    Session["flash_username"] = str_user;
                    Session["flash_granttype"] = isAdmin ? "32768" : "1";
                    // Only the MD5 of the password is kept in session, and password.aspx compares
                    // the hash of the old password it is given against it.
                    Session["flash_password"] = Common.ConvertToMD5(str_pwd);
                    dt.Dispose();
                    GC.Collect();

                    // Redirect ends the request by default, so the return after it is not reached.
                    Response.Redirect("userChk.aspx");
                    return;
                }
            }
        }
    }
}
