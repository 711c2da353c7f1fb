/*
 * Checks what a signed-in user sees after signing in: the frame page's menu groups built from
 * groupmenu grants, signing out, pages reached without a session, and the password change with its
 * database effects. It also checks the NavMenu builder and CommonPage.GetStringWriter directly.
 * The database tests seed grants or read rows through SqlServerHelper and compare page HTML taken
 * from a Browser. Tests that change shared rows, such as the password of 1001 or the static
 * NavMenu lists, put them back at the end so later tests see the seeded state.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using DsmsWebProject.common;
using Xunit;

namespace DsmsWebProject.Tests
{
    public class MainFrameTests
    {
        /// <summary>
        /// Lazily matches from the div with that id to the first closing div, with Singleline
        /// letting the dot cross line breaks, so it only captures a menu group that holds no nested
        /// div. With no match it returns an empty string, so a Contains check on it fails.
        /// </summary>
        static string MenuGroup(string html, string id)
        {
            return Regex.Match(html, "<div id=\"" + id + "\".*?</div>", RegexOptions.Singleline).Value;
        }

        [Fact]
        public void StudentsMainFrameShowsTheFixedGroupsAndTheGrantsByMenuType()
        {
            // Clearing group 1's grants first keeps reruns from adding the same menu entries
            // twice.
            SqlServerHelper.ExecuteCmd("delete from groupmenu where GROUPID='1'");
            // The Engtype of each grant must equal the id of the menu div it lands in, as the
            // checks below on "base", "KT" and "system" show.
            SqlServerHelper.ExecuteCmd("insert into groupmenu(GROUPID,WEBURL,AUTHORITYNAME,AUTHORITYID,Englishname,MENUTYPE,Engtype) values('1','../Basic/A.aspx','基础甲','91','g_a','1','base')");
            SqlServerHelper.ExecuteCmd("insert into groupmenu(GROUPID,WEBURL,AUTHORITYNAME,AUTHORITYID,Englishname,MENUTYPE,Engtype) values('1','../KT/B.aspx','开题乙','92','g_b','3','KT')");
            SqlServerHelper.ExecuteCmd("insert into groupmenu(GROUPID,WEBURL,AUTHORITYNAME,AUTHORITYID,Englishname,MENUTYPE,Engtype) values('1','../system/C.aspx','系统丙','93','g_c','7','system')");

            string html = Browser.SignIn("1001", "123456").Html;

            Assert.Contains("您好，<b>1001</b>", html);
            // These five groups must appear whatever grants exist.
            foreach (string group in new[] { "我的信息", "基础信息", "选导师管理", "开题管理", "系统维护" })
                Assert.Contains("title=\"" + group + "\"", html);
            Assert.Contains("f_addTab('g_a','基础甲','../Basic/A.aspx')", MenuGroup(html, "base"));
            Assert.Contains("f_addTab('g_b','开题乙','../KT/B.aspx')", MenuGroup(html, "KT"));
            Assert.Contains("f_addTab('g_c','系统丙','../system/C.aspx')", MenuGroup(html, "system"));
            // The password link sits in the "mine" group without any grant row.
            Assert.Contains("'../self/password.aspx'", MenuGroup(html, "mine"));
            // The sys_code entry belongs to the administrator's grant, so a student's page must
            // not contain it.
            Assert.DoesNotContain("sys_code", html);
            Assert.Contains("src=\"center.aspx\"", html);
        }

        [Fact]
        public void AdministratorSignsInWithTheAdministratorsGrant()
        {
            string html = Browser.SignIn("9000", "admin123").Html;
            Assert.Contains("您好，<b>9000</b>", html);
            Assert.Contains("f_addTab('sys_code','数据字典','../system/codeInfo.aspx')", MenuGroup(html, "system"));
        }

        [Fact]
        public void SignOutAndPagesWithoutASession()
        {
            // After sign-out the browser sits at /manage/self/login.aspx, so the relative names
            // below resolve to pages in /manage/self.
            var browser = Browser.SignIn("1001", "123456");
            browser.PostBack("lbtnExit");
            Assert.EndsWith("/manage/self/login.aspx", browser.Url.AbsolutePath);
            browser.Get("userChk.aspx");
            Assert.EndsWith("/manage/self/login.aspx", browser.Url.AbsolutePath);

            browser.Get("password.aspx");
            // password.aspx does not redirect without a session; it writes a script that climbs
            // four frame levels so the whole window goes to the login page.
            Assert.Contains("parent.parent.parent.parent.location.href='../self/login.aspx'", browser.Html);
        }

        [Fact]
        public void PasswordChange()
        {
            var browser = Browser.SignIn("1001", "123456");
            browser.Get("password.aspx");
            // Submit takes name/value pairs, and the button's name and caption make the page run
            // the button's handler.
            browser.Submit("txtLoginPwd", "", "btnSubmit", "提交");
            Assert.Contains("parent.jsprint(\"请输入原始密码！\"", browser.Html);
            browser.Submit("txtLoginPwd", "bad", "txtNewLoginPwd", "654321", "txtReLoginPwd", "654321", "btnSubmit", "提交");
            Assert.Contains("parent.jsprint(\"原始密码不正确！\"", browser.Html);
            browser.Submit("txtLoginPwd", "123456", "txtNewLoginPwd", "", "txtReLoginPwd", "", "btnSubmit", "提交");
            Assert.Contains("parent.jsprint(\"请输入新密码！\"", browser.Html);
            browser.Submit("txtLoginPwd", "123456", "txtNewLoginPwd", "654321", "txtReLoginPwd", "654322", "btnSubmit", "提交");
            Assert.Contains("parent.jsprint(\"两次输入的新密码不一致！\"", browser.Html);
            // None of the four refused submissions may change the stored MD5 hash.
            Assert.Equal(Common.ConvertToMD5("123456"), SqlServerHelper.RunSqlReturn("select password from empinfo where empNo=1001"));
            // The log count is read before the successful change so exactly one new row can be
            // checked.
            int logs = int.Parse(SqlServerHelper.RunSqlReturn("select count(*) from sysloginfo where opertype='密码更改'"));

            browser.Submit("txtLoginPwd", "123456", "txtNewLoginPwd", "654321", "txtReLoginPwd", "654321", "btnSubmit", "提交");

            Assert.Contains("parent.jsprint(\"修改密码成功！\"", browser.Html);
            Assert.Equal(Common.ConvertToMD5("654321"), SqlServerHelper.RunSqlReturn("select password from empinfo where empNo=1001"));
            Assert.Equal(logs + 1, int.Parse(SqlServerHelper.RunSqlReturn("select count(*) from sysloginfo where opertype='密码更改'")));
            // A successful change also ends the session, so userChk.aspx sends the browser back to
            // login.
            browser.Get("userChk.aspx");
            Assert.EndsWith("/manage/self/login.aspx", browser.Url.AbsolutePath);
            // Restores the seeded password, since other tests sign in as 1001 with 123456.
            SqlServerHelper.ExecuteCmd("update empinfo set password='" + Common.ConvertToMD5("123456") + "' where empNo=1001");
        }

        [Fact]
        public void NavMenuRules()
        {
            // NavMenu keeps its menus in static state shared by all tests, so it is emptied before
            // and after.
            NavMenu.clearMenu();
            NavMenu.addMenu("p", "", "p", "父", "icon", "l-scroll", "");
            NavMenu.addMenu("c1", "p", "c1", "子一", "", "l-link", "a.aspx");
            // A second child with the id c1 is dropped, and the first one's text and URL are kept.
            NavMenu.addMenu("c1", "p", "c1", "重复", "", "l-link", "dup.aspx");
            // A child whose parent id is unknown is not rendered.
            NavMenu.addMenu("orphan", "missing", "orphan", "孤儿", "", "l-link", "o.aspx");
            NavMenu.addMenu("c2", "p", "c2", "子二", "", "l-link", "b.aspx");
            Assert.Equal("<div id=\"p\" title=\"父\" iconcss=\"icon\" class=\"l-scroll\"><ul class=\"nlist\" style=\"margin-top: 3px;\">"
                + "<li><a class=\"l-link\" href=\"javascript:f_addTab('c1','子一','a.aspx')\">子一</a></li>"
                + "<li><a class=\"l-link\" href=\"javascript:f_addTab('c2','子二','b.aspx')\">子二</a></li></ul></div>", NavMenu.getMenuHTML());

            // Removing the parent also leaves the child list empty.
            NavMenu.removeMenu("p");
            Assert.Equal("", NavMenu.getMenuHTML());
            Assert.Empty(NavMenu._ChildMenu);
            NavMenu.clearMenu();
        }

        [Fact]
        public void GetStringWriterLaysOutATableAsTabSeparatedLines()
        {
            // The second row holds DBNull in sname to show that it is written as an empty field.
            var table = new DataTable();
            table.Columns.Add("sid");
            table.Columns.Add("sname");
            table.Rows.Add("1001", "张三");
            table.Rows.Add("1002", DBNull.Value);
            string nl = Environment.NewLine;
            // A Page switches Mono's configuration to System.Web's, which hides the test's own
            // settings, so the page is made in an application domain of its own.
            AppDomain domain = AppDomain.CreateDomain("page", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // Because PageLayout derives from MarshalByRefObject, this returns a proxy, and Of
                // runs inside the new domain.
                var layout = (PageLayout)domain.CreateInstanceAndUnwrap(typeof(PageLayout).Assembly.FullName, typeof(PageLayout).FullName);
                // Each line is the header or a row's values, each value followed by a tab; the
                // DBNull row becomes "1002", tab, tab, newline.
                Assert.Equal("sid\tsname\t" + nl + "1001\t张三\t" + nl + "1002\t\t" + nl, layout.Of(table));
            }
            finally { AppDomain.Unload(domain); }
        }

        public class PageLayout : MarshalByRefObject
        {
            public string Of(DataTable table) { return new CommonPage().GetStringWriter(table).ToString(); }
        }
    }
}
