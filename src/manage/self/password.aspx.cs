/*
 * Changes the logged-in user's password. Both load and submit require Session["flash_userno"].
 * Submit validates the three boxes in order, compares the MD5 of the old password with the hash
 * stored by the login page and updates empinfo; on success it logs the change and abandons the
 * session. Messages are sent to the parent frame's jsprint function through a registered script
 * block.
 */
using System;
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

        public class password : CommonPage
        {
            protected HtmlHead Head1;
            protected HtmlForm form1;
            protected TextBox txtLoginPwd;
            protected TextBox txtNewLoginPwd;
            protected TextBox txtReLoginPwd;
            protected Button btnSubmit;
            protected Button btnCancel;
            protected Label msg;

            DbHelper dbHelper = new DbHelper();
            protected void Page_Load(object sender, EventArgs e)
            {
                if (!this.IsPostBack)
                {
                        // A missing user number means no login happened in this session, so the
                        // page shows an error and does nothing else.
                        if (Session["flash_userno"] == null )
                        {
                            JscriptMsg("获取登录用户信息失败，请退出系统重新登录！", "#", "Error");
                            return;
                        }
                        else
                        {
                        }
                }             
            }

            protected void btnSubmit_Click(object sender, EventArgs e)
            {
                if (Session["flash_userno"] == null)
                {
                    JscriptMsg("获取登录用户信息失败，请退出系统重新登录！", "#", "Error");
                    return;
                }
                // Checks run in order and stop at the first failure: empty old password, empty new
                // password, then a confirmation that does not match.
                if (string.IsNullOrEmpty(this.txtLoginPwd.Text))
                {
                    JscriptMsg("请输入原始密码！", "#", "Error");
                    return;
                }
                else if (string.IsNullOrEmpty(this.txtNewLoginPwd.Text))
                {
                    JscriptMsg("请输入新密码！", "#", "Error");
                    return;
                }
                else if (this.txtNewLoginPwd.Text != this.txtReLoginPwd.Text)
                {
                    JscriptMsg("两次输入的新密码不一致！", "#", "Error");
                    return;
                }
                else
                {
                   
                    string sqlOldPassword = this.txtLoginPwd.Text;//旧密码

                    //新密码
                    string sqlNewPassword = this.txtNewLoginPwd.Text;

                    //md5
                    sqlOldPassword = Common.ConvertToMD5(sqlOldPassword);
                    // Both values are hashed so they can be compared with
                    // Session["flash_password"], which the login page filled using the same MD5
                    // conversion.
                    sqlNewPassword = Common.ConvertToMD5(sqlNewPassword);
                         
                    // This check uses only the session hash; the database is not consulted until
                    // the update.
                    if (sqlOldPassword!=Session["flash_password"].ToString())
                    {
                        JscriptMsg("原始密码不正确！", "#", "Error");
                        return;
                    }
                    else
                    { 
                       // The update matches both the old hash and the user number prefixed with 0,
                       // so user 123 gives empno=0123.
                       string sql= "update empinfo set password='" + sqlNewPassword + "' where password='" + sqlOldPassword + "' and empno=0"+Session["flash_userno"].ToString();

                       int result = dbHelper.executeSQL(sql);

                        // The result is read as the number of changed rows, so a value below 1
                        // means no row matched and the password was not changed.
                        if (result < 1)
                        {
                            JscriptMsg("修改密码失败！", "#", "Error");
                            return;
                        }
                        else
                        {
                            JscriptMsg("修改密码成功！", "#", "Success");
                            // The log entry records the session user name and the current time
                            // formatted as year-month-day hours:minutes:seconds.
                            this.WriteLog("密码更改", Session["flash_username"].ToString() + " 于" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 修改了登录密码！");
                            msg.Text = "密码修改成功,请重新登录.";
                            // Abandoning the session forces a new login, which also stores the new
                            // password hash.
                            Session.Abandon();
                        }

                    }                  

                }
            }

            /// <summary>
            /// Builds a call to parent.jsprint with title, url and style as double-quoted
            /// JavaScript strings and registers it under the key JsPrint; for a repeated key, the
            /// first registration in a response wins.
            /// </summary>
            protected void JscriptMsg(string msgtitle, string url, string msgcss)
            {
                string msbox = "parent.jsprint(\"" + msgtitle + "\", \"" + url + "\", \"" + msgcss + "\")";
                ClientScript.RegisterClientScriptBlock(this.Page.GetType(), "JsPrint", msbox, true);
            }

            /// <summary>
            /// Works like the three-argument form but passes callback unquoted as a fourth
            /// argument, so it must already be valid JavaScript such as a function name.
            /// </summary>
            protected void JscriptMsg(string msgtitle, string url, string msgcss, string callback)
            {
                string msbox = "parent.jsprint(\"" + msgtitle + "\", \"" + url + "\", \"" + msgcss + "\", " + callback + ")";
                ClientScript.RegisterClientScriptBlock(this.Page.GetType(), "JsPrint", msbox, true);
            }
        }
    }
}
