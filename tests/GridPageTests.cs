/*
 * Tests the admin grid pages by signing in and posting the grid's own requests straight to each
 * page: oper add, edit and del fields, _search query strings, and an ExportBtn postback that
 * returns Excel. Account 1001 ends on NoRight.htm, while 9000 is let in. Results are checked in
 * the HTML, with SqlServerHelper reads, and in the export, whose lines are tab-separated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using DsmsWebProject.common;
using Xunit;

namespace DsmsWebProject.Tests
{
    /// <summary>The pages built on the JQGrid stand-in.</summary>
    public class GridPageTests
    {
        /// <summary>
        /// Builds one form field for Post.
        /// </summary>
        static KeyValuePair<string, string> F(string name, string value) { return new KeyValuePair<string, string>(name, value); }

        /// <summary>
        /// Page paths resolve against the URL where sign-in leaves the browser, hence the ../
        /// prefixes in callers.
        /// </summary>
        static Browser Admin(string page)
        {
            var browser = Browser.SignIn("9000", "admin123");
            browser.Get(page);
            return browser;
        }

        /// <summary>
        /// Raises the ExportBtn postback on the current page, so the export covers whatever that
        /// page last listed. The response must be typed as Excel.
        /// </summary>
        static string Export(Browser browser)
        {
            browser.PostBack("ExportBtn");
            Assert.Equal("application/ms-excel", browser.Response.Content.Headers.ContentType.MediaType);
            return browser.Html;
        }

        [Fact]
        public void StudentInfo()
        {
            var student = Browser.SignIn("1001", "123456");
            student.Get("../student/studentInfo.aspx");
            // The student account is sent to the no-rights page instead of the grid.
            Assert.EndsWith("/error/NoRight.htm", student.Url.AbsolutePath);

            // A row with status 0 must be hidden from the list.
            SqlServerHelper.ExecuteCmd("insert into studentInfo(studentName,deptNo,empNo,carType,status) values('离校学员',1,1001,'C1',0)");
            var admin = Admin("../student/studentInfo.aspx");
            Assert.DoesNotContain("离校学员", admin.Html);
            Assert.Contains("<option value=\"C1\">C1</option>", admin.Html);

            // A successful add answers with an empty body.
            Assert.Equal("", admin.Post("studentInfo.aspx", new[] { F("oper", "add"), F("studentName", "王五"), F("deptNo", "1"), F("empNo", "1001"), F("carType", "C1"), F("regDate", "2026-03-01") }));
            Assert.Equal("", admin.Post("studentInfo.aspx", new[] { F("oper", "add"), F("studentName", "赵六"), F("deptNo", "1"), F("empNo", "1001"), F("carType", "B2"), F("regDate", "2026-03-02") }));
            // An unknown field makes the reply name that field.
            Assert.Contains("nickname", admin.Post("studentInfo.aspx", new[] { F("oper", "add"), F("nickname", "x") }));
            string no = SqlServerHelper.RunSqlReturn("select studentNo from studentInfo where studentName='王五'");
            admin.Get("studentInfo.aspx");
            // the row's own edit form, with only the name changed
            admin.Html = Regex.Match(admin.Html, "<form[^>]*jqgrid-edit[^>]*><input[^>]*><input[^>]*value=\"" + no + "\" />.*?</form>").Value;
            // Html now holds only that edit form, so FormFields posts its fields with just
            // studentName changed. The next lines check that the other columns survived.
            admin.Post("studentInfo.aspx", admin.FormFields("studentName", "王五改"));
            DataRow edited = SqlServerHelper.GetDataTable("select * from studentInfo where studentNo=" + no).Rows[0];
            Assert.Equal(new object[] { "王五改", 1, 1001, "C1", new DateTime(2026, 3, 1) },
                new[] { edited["studentName"], edited["deptNo"], edited["empNo"], edited["carType"], edited["regDate"] });
            admin.Get("studentInfo.aspx");
            Assert.Contains("<td>王五改</td>", admin.Html);
            Assert.Contains("<td>赵六</td>", admin.Html);

            // The [All] search string lists every row.
            admin.Get("studentInfo.aspx?_search=true&searchField=studentName&searchString=[All]");
            Assert.Contains("<td>赵六</td>", admin.Html);
            // The search is case-insensitive: b2 finds B2.
            admin.Get("studentInfo.aspx?_search=true&searchField=carType&searchString=b2");
            Assert.Contains("<td>赵六</td>", admin.Html);
            Assert.DoesNotContain("王五改", admin.Html);
            // The export follows the last search: a header line, then exactly one data row.
            string[] export = Export(admin).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("学员编号\t姓名\t部门\t员工\t准驾车型\t登记日期\t", export[0]);
            Assert.Contains("\t赵六\t1\t1001\tB2\t", Assert.Single(export.Skip(1)));

            // Deleting sets status to 0 and keeps the row.
            admin.Post("studentInfo.aspx", new[] { F("oper", "del"), F("id", no) });
            admin.Get("studentInfo.aspx");
            Assert.DoesNotContain("王五改", admin.Html);
            Assert.Equal("0", SqlServerHelper.RunSqlReturn("select status from studentInfo where studentNo=" + no));
        }

        [Fact]
        public void CodeInfo()
        {
            var student = Browser.SignIn("1001", "123456");
            student.Get("../system/codeInfo.aspx");
            Assert.EndsWith("/error/NoRight.htm", student.Url.AbsolutePath);

            var admin = Admin("../system/codeInfo.aspx");
            // codeStr and codeText are stored in upper case, hence the lookup of 'AB'.
            admin.Post("codeInfo.aspx", new[] { F("oper", "add"), F("colName", "testType"), F("codeStr", "ab"), F("codeText", "first"), F("rowIndex", "1") });
            string colNo = SqlServerHelper.RunSqlReturn("select colNo from coderef where codeStr='AB'");
            Assert.Equal("FIRST", SqlServerHelper.RunSqlReturn("select codeText from coderef where colNo=" + colNo));
            admin.Post("codeInfo.aspx", new[] { F("oper", "edit"), F("colNo", colNo), F("codeText", "second") });
            Assert.Equal("SECOND", SqlServerHelper.RunSqlReturn("select codeText from coderef where colNo=" + colNo));
            admin.Get("codeInfo.aspx");
            Assert.Contains("\tSECOND\t", Export(admin));
            admin.Post("codeInfo.aspx", new[] { F("oper", "del"), F("id", colNo) });
            Assert.Equal("0", SqlServerHelper.RunSqlReturn("select count(*) from coderef where colNo=" + colNo));
        }

        [Fact]
        public void LogInfo()
        {
            var admin = Browser.SignIn("9000", "admin123");
            admin.Get("password.aspx");
            // Changing the password, even to the same value, writes a log entry.
            admin.Submit("txtLoginPwd", "admin123", "txtNewLoginPwd", "admin123", "txtReLoginPwd", "admin123", "btnSubmit", "提交");
            for (int i = 0; i < 2; i++) SqlServerHelper.ExecuteCmd("insert into sysloginfo(opertype,operuserno,operusername,remark) values('测试','9000','管理员','旧记录')");

            admin = Admin("../system/logInfo.aspx");
            var numbers = new List<int>();
            // Reads the first-column numbers; they must be in descending order, newest first.
            foreach (Match m in Regex.Matches(admin.Html, @"<tr><td>(\d+)</td>")) numbers.Add(int.Parse(m.Groups[1].Value));
            Assert.True(numbers.Count >= 3);
            Assert.Equal(numbers.OrderByDescending(n => n), numbers);
            Assert.Contains("<td>密码更改</td>", admin.Html);

            // numbers[0] and numbers[1] are the two inserted rows, newer than the password entry.
            // Both go in one comma-separated id.
            admin.Post("logInfo.aspx", new[] { F("oper", "del"), F("id", numbers[0] + "," + numbers[1]) });
            Assert.Equal("0", SqlServerHelper.RunSqlReturn("select count(*) from sysloginfo where logNo in (" + numbers[0] + "," + numbers[1] + ")"));
            admin.Get("logInfo.aspx");
            // The password entry, now first in the list, appears in the export.
            Assert.Contains(numbers[2] + "\t密码更改\t", Export(admin));
        }

        [Fact]
        public void SqlQuery()
        {
            var admin = Admin("../system/sqlInfo_qry.aspx");
            Assert.Contains("sqlInfo.aspx?select=", admin.Html);

            admin.Get("sqlInfo.aspx?select=" + System.Uri.EscapeDataString("select sid, sname from student where sid='1001'"));
            // The header cells come from the query's column names.
            Assert.Contains("<th>sid</th><th>sname</th>", admin.Html);
            Assert.Contains("<td>1001</td><td>张三</td>", admin.Html);
            Assert.Contains("1001\t张三\t", Export(admin));

            admin.Get("sqlInfo.aspx?select=" + System.Uri.EscapeDataString("select * from student where sid='nobody'"));
            // An empty result shows a message and no table.
            Assert.Contains("系统没有找到符合条件的数据行进行操作.", admin.Html);
            Assert.DoesNotContain("<table", admin.Html);
            admin.Get("sqlInfo.aspx?select=" + System.Uri.EscapeDataString("select * from no_such_table"));
            // A database error is shown as text in the page.
            Assert.Contains("no such table", admin.Html);
            // only a query runs
            admin.Get("sqlInfo.aspx?select=" + System.Uri.EscapeDataString("update student set sname='改名' where sid='1001'"));
            // The update is refused, and the name read back is unchanged.
            Assert.Contains("只能执行查询(select)语句.", admin.Html);
            Assert.Equal("张三", SqlServerHelper.RunSqlReturn("select sname from student where sid='1001'"));
        }
    }
}
