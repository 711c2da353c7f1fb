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
        public class userChk : System.Web.UI.Page
        {
            protected HtmlForm userChkForm;
            protected Label lblUser;
            protected LinkButton lbtnExit;
            protected HtmlGenericControl global_left_nav;
            protected Label lblCopyright;
           
            /// <summary>
            /// Keeps the user's grant type in view state so it survives postbacks; it reads as
            /// empty until the first load sets it.
            /// </summary>
            public String GroupId
            {
                get
                {
                    object obj = this.ViewState["GroupId"];
                    return ((obj == null) ? string.Empty : (string)obj);
                }
                set
                {
                    this.ViewState["GroupId"] = value;
                }

            }
            protected void Page_Load(object sender, EventArgs e)
            {
                // The menu is built only on the first request; postbacks such as the exit click
                // skip it.
                if (IsPostBack) return;
                showUserChk(Request["fnc"]);
            }
            //初始化验证网页
            protected void showUserChk(string fnc)
            {
                // No flash_userno means login.aspx has not succeeded in this session, so the user
                // is sent there.
                if (Session["flash_userno"] == null)
                {
                    Response.Redirect("login.aspx");
                    return;
                }
                else
                {
                    //设置用户信息
                    String htmlUserInfo = "您好，<b>" + Session["flash_username"].ToString();
                    htmlUserInfo += "</b>";
                    lblUser.Text = htmlUserInfo;

                    //设置版权信息
                    lblCopyright.Text = "CopyRight &copy;2020~2028 Power By 示例工作室　All Rights Reserved.";

                    // The grant type must be numeric, because Int32.Parse throws otherwise;
                    // login.aspx stores 32768 for admins and 1 for students.
                    int intGroupNO = Int32.Parse(Session["flash_granttype"].ToString());
                    GroupId = Session["flash_granttype"].ToString();

                    //设置当前用户组可查看的菜单
                    string sql = "select * from groupmenu where groupid='" + intGroupNO.ToString() + "' order by MENUTYPE";
                    // Rows are ordered by MENUTYPE, and the group id is the grant type as text, so
                    // 32768 selects the admin group's menu rows.
                    System.Data.DataTable dt = SqlServerHelper.GetDataTable(sql);



                    // NavMenu is called statically, so its entries are cleared before this user's
                    // menu is built.
                    NavMenu.clearMenu();
                    // Top-level entries have an empty parent and the l-scroll style; child entries
                    // name their parent id and use l-link with a target URL.
                    NavMenu.addMenu("mine", "", "mine", "我的信息", "menu-icon-model", "l-scroll", "");

                    NavMenu.addMenu("mine_OWN", "mine", "mine_OWN", "我的个人信息", "", "l-link", "../mine/ownInfo.aspx");

                    NavMenu.addMenu("mine_student", "mine", "mine_student", "我的学生", "", "l-link", "../mine/studentInfo.aspx");
                    NavMenu.addMenu("mine_Teacher", "mine", "mine_Teacher", "我的导师", "", "l-link", "../mine/Teahcer.aspx");

                    NavMenu.addMenu("mine_critique", "mine", "mine_critique", "密码修改", "", "l-link", "../self/password.aspx");

                    //基础信息的分类
                    NavMenu.addMenu("base", "", "base", "基础信息", "menu-icon-model", "l-scroll", "");
                    // The same table is scanned once per section. MENUTYPE 1 rows go under base,
                    // using Englishname as both id and key, AUTHORITYNAME as the label and WEBURL
                    // as the link.
                    foreach (DataRow dr in dt.Rows)
                    {
                        //添加菜单分类
                        int menueType = Int32.Parse(dr["MENUTYPE"].ToString());
                        if (menueType == 1)
                        {
                            NavMenu.addMenu(dr["Englishname"].ToString(), "base", dr["Englishname"].ToString(), dr["AUTHORITYNAME"].ToString(), "", "l-link", dr["WEBURL"].ToString());
                        }
                    }


                    //选导师管理的分类
                    NavMenu.addMenu("XDS", "", "XDS", "选导师管理", "menu-icon-model", "l-scroll", "");
                    NavMenu.addMenu("XDS_coll", "XDS", "XDS_coll", "选导师   ", "", "l-link", "../KT/Sel_Teacher.aspx");
                    //开题管理的分类

                    NavMenu.addMenu("KT", "", "KT", "开题管理", "menu-icon-model", "l-scroll", "");
                    NavMenu.addMenu("kt_dept", "KT", "kt_dept", "开题分组管理", "", "l-link", "../dept/deptInfo.aspx");
                    NavMenu.addMenu("kt_emp", "KT", "kt_emp", "开题报告管理", "", "l-link", "../emp/empInfo.aspx");
                    NavMenu.addMenu("kt_student", "KT", "kt_student", "开题打分管理", "", "l-link", "../student/studentInfo.aspx");

                    // Second pass: MENUTYPE 3 rows join the KT section after its fixed entries.
                    foreach (DataRow dr in dt.Rows)
                    {
                        //添加菜单分类
                        int menueType = Int32.Parse(dr["MENUTYPE"].ToString());
                        if (menueType == 3)
                        {
                            NavMenu.addMenu(dr["Englishname"].ToString(), "KT", dr["Englishname"].ToString(), dr["AUTHORITYNAME"].ToString(), "", "l-link", dr["WEBURL"].ToString());
                        }
                    }

                    //系统信息的分类
                    NavMenu.addMenu("system", "", "system", "系统维护", "menu-icon-setting", "l-scroll", "");
                    NavMenu.addMenu("sys_sql", "system", "sys_sql", "超级查询SQL   ", "", "l-link", "../system/sqlInfo_qry.aspx");
                    NavMenu.addMenu("sys_log", "system", "sys_log", "系统操作日志   ", "", "l-link", "../system/logInfo.aspx");
                    NavMenu.addMenu("sys_menu", "system", "sys_menu", "系统菜单添加   ", "", "l-link", "../Basic/MenuNameAdd.aspx");
                    NavMenu.addMenu("sys_shou", "system", "sys_shou", "菜单授权   ", "", "l-link", "../Basic/Authorization.aspx");
                    NavMenu.addMenu("sys_TYPE", "system", "sys_TYPE", "数据字典维护   ", "", "l-link", "../Basic/TypeAdd.aspx");
                    NavMenu.addMenu("sys_GROUP", "system", "sys_GROUP", "用户组添加   ", "", "l-link", "../../kindeditor/GroupId.aspx");
                    // Third pass: MENUTYPE 7 rows join the system section; rows of any other type
                    // are not added to the menu.
                    foreach (DataRow dr in dt.Rows)
                    {
                        //添加菜单分类
                        int menueType = Int32.Parse(dr["MENUTYPE"].ToString());
                        if (menueType == 7)
                        {

                            NavMenu.addMenu(dr["Englishname"].ToString(), "system", dr["Englishname"].ToString(), dr["AUTHORITYNAME"].ToString(), "", "l-link", dr["WEBURL"].ToString());
                        }
                    }


                    // The finished menu HTML is written into the left navigation container as raw
                    // markup.
                    global_left_nav.InnerHtml = NavMenu.getMenuHTML();
                }
            }
           
            //注销
            protected void lbtnExit_Click(object sender, EventArgs e)
            {
                // Abandoning before the redirect means login.aspx starts without the old session
                // keys.
                Session.Abandon();
                Response.Redirect("login.aspx");
            }

        }
    }
}
