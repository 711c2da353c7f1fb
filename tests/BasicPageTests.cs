/*
 * Drives the basic-data admin pages through Browser and checks each result twice: in the HTML the
 * page returns and with a direct read through SqlServerHelper. Every key gets the run suffix U, so
 * reruns do not collide with rows left by earlier runs, and some tests insert their own fixture
 * rows with ExecuteCmd first. Most add pages follow one path in AddAndRename: get the page, submit
 * the form, resubmit to see the duplicate refused, then find the new row in GridView1 and post an
 * edit from it. Readbacks join several columns with '|' so one Scalar string checks them all.
 */
using System;
using DsmsWebProject.common;
using Xunit;

namespace DsmsWebProject.Tests
{
    /// <summary>The basic-data pages of manage/Basic and kindeditor.</summary>
    public class BasicPageTests
    {
        /// <summary>
        /// Ticks has 18 digits for present-day clocks, so Substring(9) keeps the last nine, which
        /// change fastest. For example, "638000000123456789" gives "123456789". U is set once per
        /// class, so every test in a run shares it and tells its rows apart by a letter prefix such
        /// as c, d or b.
        /// </summary>
        static readonly string U = DateTime.Now.Ticks.ToString().Substring(9);

        /// <summary>
        /// Returns the query's result as text, so counts are compared as "0" or "1" and joined
        /// columns as one string.
        /// </summary>
        static string Scalar(string sql) { return SqlServerHelper.RunSqlReturn(sql); }

        /// <summary>
        /// Builds the script text that a page writes for a message box, in the same shape the
        /// asserts search for in Html. The message is not escaped, so it must not contain a single
        /// quote.
        /// </summary>
        static string Alert(string message) { return "alert('" + message + "')"; }

        /// <summary>Opens a page, adds a row, finds it in the list, and renames it from its row.</summary>
        static Browser AddAndRename(string page, string key, string textBox, string newName, params string[] fields)
        {
            // A new Browser has its own cookie container, so no session carries over from another
            // test.
            var browser = new Browser();
            browser.Get(page);
            // fields are name/value pairs in order. Submit starts from the page's own inputs and
            // overrides these names, so hidden state such as the view state goes along.
            browser.Submit(fields);
            Assert.Contains(Alert("操作成功!"), browser.Html);
            // the same key again is refused, and the page says so
            browser.Submit(fields);
            // The second submit goes out from the page the first one returned. Checking that the
            // success alert is absent proves that the first alert did not linger in the new HTML.
            Assert.Contains(Alert("操作失败!"), browser.Html);
            Assert.DoesNotContain(Alert("操作成功!"), browser.Html);
            // key is plain text searched for inside a row. The result is the row's Select$n
            // argument and the name prefix of its inputs, so row[1] + "$" + textBox names that
            // row's text box.
            string[] row = browser.GridRow("GridView1", key);
            // Raises GridView1's event with the row's argument while posting the new text, so the
            // page saves the row and renders the text box with the new value, which the next line
            // checks.
            browser.PostBack("GridView1", row[0], row[1] + "$" + textBox, newName);
            Assert.Contains("value=\"" + newName + "\"", browser.Html);
            // The browser is returned still on the edited page, so a caller can check more of its
            // HTML.
            return browser;
        }

        [Fact]
        public void CollAdd()
        {
            // The group code "c" + U is both the stored key and the text that locates the row. The
            // edit through mDate renames the college, and the query reads the new name back by
            // that key.
            AddAndRename("manage/Basic/CollAdd.aspx", "c" + U, "mDate", "新学院" + U, "TextBoxGroup", "c" + U, "TextBoxMs", "学院" + U, "ButtonSave", "保存");
            Assert.Equal("新学院" + U, Scalar("select coll from coll where collid='c" + U + "'"));
        }

        [Fact]
        public void DepartMentAdd()
        {
            // The department is added under college 01, which must already exist together with its
            // name.
            var browser = AddAndRename("manage/Basic/departMentAdd.aspx", "d" + U, "mDate", "新系" + U, "TextBoxGroup", "d" + U, "TextBoxMs", "系" + U, "DropDownListColl", "01", "ButtonSave", "保存");
            // The grid shows the college's name for code 01, not the code.
            Assert.Contains("<td>信息工程学院</td>", browser.Html);
            // One readback shows that the rename took and that the college code survived the edit.
            Assert.Equal("新系" + U + "|01", Scalar("select dept || '|' || collid from department where deptid='d" + U + "'"));
        }

        [Fact]
        public void BelongAdd()
        {
            // Both parent codes, college 01 and department 0101, must stay unchanged through the
            // rename.
            AddAndRename("manage/Basic/BelongAdd.aspx", "b" + U, "mDate", "新专业" + U, "TextBoxGroup", "b" + U, "TextBoxMs", "专业" + U, "DropDownListColl", "01", "DropDownListDEPT", "0101", "ButtonSave", "保存");
            Assert.Equal("新专业" + U + "|01|0101", Scalar("select belong || '|' || blcoll || '|' || deptid from belong where belongid='b" + U + "'"));
        }

        [Fact]
        public void VbanClassAddsAClassAndItsRowEditRenamesTheMajor()
        {
            // The major row v + U gives the class drop-down a value to select, and it is also the
            // text that finds the row. The class key k + U never appears in the search.
            SqlServerHelper.ExecuteCmd("insert into belong(belongid,belong,blcoll,deptid,univerid) values('v" + U + "','网络工程','01','0101','100')");
            // The row's mDate box on this page edits the major, not the class. The readback of
            // belong on the next but one line shows this.
            AddAndRename("manage/Basic/VbanClass.aspx", "v" + U, "mDate", "网络工程二" + U, "TextBoxGroup", "k" + U, "TextBoxMs", "网络1班", "DropDownListBelong", "v" + U, "ButtonSave", "保存");
            Assert.Equal("网络1班|v" + U, Scalar("select className || '|' || blbelong from myclass where classid='k" + U + "'"));
            Assert.Equal("网络工程二" + U, Scalar("select belong from belong where belongid='v" + U + "'"));
        }

        [Fact]
        public void RegStudentChecksThenRegisters()
        {
            var browser = new Browser();
            browser.Get("manage/Basic/RegStudent.aspx");
            // A valid registration that is the baseline. Each post starts from a clone of it, so
            // only one field is wrong at a time.
            string[] form = { "TextBoxid", "r" + U, "TextBoxName", "注册生", "TextBoxTel", "13900000000", "TextBoxEmail", "r@example.com",
                "TextBoxPWD", "pw", "TextBoxPwd2", "pw", "DropDownListColl", "01", "DropDownListBelong", "010101", "DropDownListNJ", "2025", "Button1", "注册" };
            // changes holds name/value pairs. IndexOf finds the name, and the slot after it holds
            // its value. For example, {"TextBoxTel","1390000"} finds index 4 and sets fields[5]. A
            // name that is not in form gives -1 and overwrites form's first name.
            Func<string[], string> post = changes =>
            {
                var fields = (string[])form.Clone();
                for (int i = 0; i < changes.Length; i += 2) fields[Array.IndexOf(fields, changes[i]) + 1] = changes[i + 1];
                return browser.Submit(fields);
            };
            // Each invalid post is sent from the page the previous post returned, because Submit
            // reads the current Html.
            Assert.Contains(Alert("手机号输入有误，请重新输入!"), post(new[] { "TextBoxTel", "1390000" }));
            Assert.Contains(Alert("EMAIL输入有误，请重新输入!"), post(new[] { "TextBoxEmail", "r.example.com" }));
            // 1001 is an existing login, the same one the grid tests sign in with.
            Assert.Contains(Alert("登录号有重复，请更换一个登陆号!"), post(new[] { "TextBoxid", "1001" }));
            Assert.Contains(Alert("2次密码不一致，请重新输入!"), post(new[] { "TextBoxPwd2", "other" }));
            // With an empty change list the baseline is posted unchanged and should succeed.
            string html = post(new string[0]);
            Assert.Contains("注册成功！！！", html);
            Assert.Contains("<td>r" + U + "</td>", html);
            // ssex is not in form. Its value comes from whatever field the page renders as
            // selected or checked, which FormFields posts.
            Assert.Equal("2025|010101|01|男", Scalar("select sgrade || '|' || sbelong || '|' || scoll || '|' || ssex from student where sid='r" + U + "'"));
        }

        [Fact]
        public void RegTeacher()
        {
            var browser = new Browser();
            browser.Get("manage/Basic/RegTeacher.aspx");
            string[] add = { "TextBoxGH", "g" + U, "TextBoxName", "教师" + U, "TextBoxPwd", "pw", "DropDownListZC", "02", "DropDownListColl", "01", "DropDownListDEPT", "0101", "ButtonSave", "保存" };
            browser.Submit(add);
            // tcoll stores the college's name while tbelong stores the department code.
            Assert.Equal("02|0101|信息工程学院", Scalar("select thonor || '|' || tbelong || '|' || tcoll from teacher where tid='g" + U + "'"));
            // Resubmitting the same staff number must be refused.
            Assert.Contains(Alert("工号重复，请认真审核!"), browser.Submit(add));
            // The placeholder option in DropDownListZC must be rejected with an alert, and the
            // count on the next line shows that no row was written.
            Assert.Contains(Alert("请选择科目!"), browser.Submit("TextBoxGH", "h" + U, "TextBoxName", "别人" + U, "DropDownListZC", "-请选择-", "ButtonSave", "保存"));
            Assert.Equal("0", Scalar("select count(*) from teacher where tid='h" + U + "'"));

            // A name search is needed to put the new teacher into GridView1 before GridRow can
            // find it.
            browser.Submit("TextBoxName", "教师" + U, "Button1", "按姓名查询");
            string[] row = browser.GridRow("GridView1", "g" + U);
            // The same postback changes the name and, through DropDownListJXJ, the SUR_GROUP
            // column.
            browser.PostBack("GridView1", row[0], row[1] + "$mDate", "改名" + U, row[1] + "$DropDownListJXJ", "32768");
            Assert.Equal("改名" + U + "|32768", Scalar("select tname || '|' || SUR_GROUP from teacher where tid='g" + U + "'"));
            // The search runs again under the new name because the old one no longer matches.
            browser.Submit("TextBoxName", "改名" + U, "Button1", "按姓名查询");
            row = browser.GridRow("GridView1", "g" + U);
            // Posting the row with an empty name deletes the teacher rather than saving a blank.
            browser.PostBack("GridView1", row[0], row[1] + "$mDate", "");
            Assert.Equal("0", Scalar("select count(*) from teacher where tid='g" + U + "'"));
        }

        [Fact]
        public void TeacherGL()
        {
            // Two teachers share the name prefix but sit in different departments, so the
            // department filter has something to exclude.
            SqlServerHelper.ExecuteCmd("insert into teacher(tid,tname,tbelong,SUR_GROUP,USE_YES) values('q" + U + "','管理" + U + "','0101',32768,'1')");
            SqlServerHelper.ExecuteCmd("insert into teacher(tid,tname,tbelong,SUR_GROUP,USE_YES) values('w" + U + "','管理" + U + "乙','0999',1,'1')");
            var browser = new Browser();
            browser.Get("manage/Basic/TeacherGL.aspx");
            browser.Submit("DropDownListDEPT", "0101", "TextBox1", "管理" + U, "Button1", "查询");
            // w + U is in department 0999, so it must not show under 0101.
            Assert.DoesNotContain("w" + U, browser.Html);
            string[] row = browser.GridRow("GridView1", "q" + U);
            // The row's group drop-down is rendered with the stored 32768 selected.
            Assert.Matches("<option selected=\"selected\" value=\"32768\">", browser.Html);
            // Group 1 and DropDownListJXJ 0 are saved into SUR_GROUP and USE_YES.
            browser.PostBack("GridView1", row[0], row[1] + "$DropDownListGroup", "1", row[1] + "$DropDownListJXJ", "0");
            Assert.Equal("1|0", Scalar("select SUR_GROUP || '|' || USE_YES from teacher where tid='q" + U + "'"));
        }

        [Fact]
        public void StudentGL()
        {
            // The phone number carries U, so the search by phone matches only this student.
            SqlServerHelper.ExecuteCmd("insert into student(sid,sname,stel) values('s" + U + "','管学生','137" + U + "')");
            var browser = new Browser();
            browser.Get("manage/Basic/StudentGL.aspx");
            browser.Submit("TextBoxName", "管学生", "TextBoxXJh", "s" + U, "TextBoxTel", "137" + U, "Button1", "查询");
            string[] row = browser.GridRow("GridView1", "s" + U);
            // Editing mId changes the student's id, so the name is then looked up under the new
            // id.
            browser.PostBack("GridView1", row[0], row[1] + "$mId", "x" + U);
            Assert.Equal("管学生", SqlServerHelper.getStuName("x" + U));
            // The export covers the current search, so the list is narrowed to the new id first.
            browser.Submit("TextBoxName", "", "TextBoxXJh", "x" + U, "TextBoxTel", "", "Button1", "查询");
            browser.Submit("ButtonToEXCEL", "导出Excel");
            Assert.Equal("application/ms-excel", browser.Response.Content.Headers.ContentType.MediaType);
            Assert.Contains("x" + U, browser.Html);
            // The Excel response holds only the grid's rows, with no form or view state.
            Assert.DoesNotContain("<form", browser.Html);
            Assert.DoesNotContain("__VIEWSTATE", browser.Html);
        }

        [Fact]
        public void TypeAdd()
        {
            string type = "T" + U;
            var browser = new Browser();
            browser.Get("manage/Basic/TypeAdd.aspx");
            // The new type must show up as an option of DropDownList1 for the item posts that
            // follow.
            browser.Submit("TextBoxBcode", type, "TextBoxBdesc", "类型" + U, "TextBoxBz", "", "ButtonBigAdd", "添加类型");
            Assert.Contains("<option value=\"" + type + "\">", browser.Html);
            browser.Submit("DropDownList1", type, "TextBoxScode", "i1", "TextBoxSdesc", "item one", "BtnSmallTypeAdd", "添加项目");
            browser.Submit("DropDownList1", type, "TextBoxScode", "i2", "TextBoxSdesc", "item two", "BtnSmallTypeAdd", "添加项目");
            // Item descriptions are stored and shown in upper case, so "item two" is searched as
            // "ITEM TWO".
            Assert.Contains("ITEM TWO", browser.Html);
            // Changing DropDownList1 to another type reloads the grid, so the item disappears.
            browser.PostBack("DropDownList1", "", "DropDownList1", "ZC", "TextBoxScode", "", "TextBoxSdesc", "");
            Assert.DoesNotContain("ITEM TWO", browser.Html);
            // The query by code i1 and description ONE lists item one only.
            browser.Submit("DropDownList1", type, "TextBoxScode", "i1", "TextBoxSdesc", "ONE", "ButtonQry", "查询");
            Assert.DoesNotContain("ITEM TWO", browser.Html);
            string[] row = browser.GridRow("GridView1", "ITEM ONE");
            browser.PostBack("GridView1", row[0], row[1] + "$mITEMNAME", "第一项", row[1] + "$mBz", "备注");
            // The item code is also kept in upper case, hence itemcode = 'I1'.
            Assert.Equal("第一项|备注", Scalar("select ITEMNAME || '|' || ITEMDESC from SPTES_DICTIONARYITEM where TYPECODE='" + type + "' and itemcode='I1'"));
            browser.Submit("DropDownList1", type, "TextBoxScode", "i1", "TextBoxSdesc", "", "ButtonQry", "查询");
            row = browser.GridRow("GridView1", "第一项");
            // An empty item name deletes the item, which leaves one row of this type.
            browser.PostBack("GridView1", row[0], row[1] + "$mITEMNAME", "");
            Assert.Equal("1", Scalar("select count(*) from SPTES_DICTIONARYITEM where TYPECODE='" + type + "'"));
        }

        [Fact]
        public void MenuNameAdd()
        {
            var browser = new Browser();
            browser.Get("manage/Basic/MenuNameAdd.aspx");
            browser.Submit("TextBoxMenuName", "菜单" + U, "TextBoxEng", "m" + U, "TextBoxUrl", "../KT/x.aspx", "DropDownListlM", "3", "Button1", "添加");
            // The grid row shows the cells in order, including l-link and KT, which the form did
            // not post.
            Assert.Contains("<td>菜单" + U + "</td><td>../KT/x.aspx</td><td>l-link</td><td>m" + U + "</td><td>KT</td>", browser.Html);
        }

        [Fact]
        public void AuthorizationGrantsAndRevokesMenus()
        {
            var browser = new Browser();
            browser.Get("manage/Basic/Authorization.aspx");
            // The query lists the group's menus of type 7. The page should not list the
            // college-add menu among them.
            browser.Submit("DropDownListGroup", "1", "DropDownListType", "7", "ButtonYan", "查询");
            Assert.DoesNotContain("学院添加", browser.Html);
            string[] row = browser.GridRow("GridView1", "sys_code");
            // Ticking the row's mCk1 box and pressing UserLic grants sys_code to group 1.
            browser.Submit(row[1] + "$mCk1", "on", "UserLic", "授权");
            Assert.Contains(Alert("操作成功!"), browser.Html);
            // Granting a second time must not add a second row; the count on the next line stays
            // 1.
            browser.Submit(row[1] + "$mCk1", "on", "UserLic", "授权");
            Assert.Equal("1|7|3", Scalar("select count(*) || '|' || max(MENUTYPE) || '|' || max(AUTHORITYID) from groupmenu where GROUPID='1' and Englishname='sys_code'"));
            // After the grant, a sign-in as 1001 gets a home page that opens the sys_code menu
            // tab.
            Assert.Contains("f_addTab('sys_code','数据字典','../system/codeInfo.aspx')", Browser.SignIn("1001", "123456").Html);

            // Granted menus are listed in GridView2, and ticking mCk2 there revokes the grant.
            row = browser.GridRow("GridView2", "sys_code");
            browser.Submit(row[1] + "$mCk2", "on", "Btn_add", "取消授权");
            Assert.Equal("0", Scalar("select count(*) from groupmenu where GROUPID='1' and Englishname='sys_code'"));
        }

        [Fact]
        public void AddUserOpens()
        {
            // Checks only that the page renders its first drop-down.
            Assert.Contains("name=\"DropDownList1\"", new Browser().Get("manage/Basic/AddUser.aspx"));
        }

        [Fact]
        public void GroupId()
        {
            // The id is numeric: U.Substring(4) keeps five digits, so "123456789" gives "556789".
            // The angle brackets around it match a whole cell, so the id is not found inside a
            // longer number.
            string id = "5" + U.Substring(4);
            AddAndRename("kindeditor/GroupId.aspx", ">" + id + "<", "mDate", "组" + U, "TextBoxGroup", id, "TextBoxMs", "旧组", "ButtonSave", "保存");
            // A fresh browser reloads the list, because AddAndRename's browser is discarded.
            var browser = new Browser();
            browser.Get("kindeditor/GroupId.aspx");
            string[] row = browser.GridRow("GridView1", ">" + id + "<");
            // Both the name and the mDs description are edited through the same postback.
            browser.PostBack("GridView1", row[0], row[1] + "$mDate", "组" + U, row[1] + "$mDs", "描述" + U);
            Assert.Equal("组" + U + "|描述" + U, Scalar("select GROUPNAME || '|' || GDESC from USER_GROUP where ID=" + id));
            // A non-numeric group id is refused, and the count shows that no row was written.
            browser.Submit("TextBoxGroup", "abc", "TextBoxMs", "无号" + U, "ButtonSave", "保存");
            Assert.Contains(Alert("操作失败!"), browser.Html);
            Assert.Equal("0", Scalar("select count(*) from USER_GROUP where GROUPNAME='无号" + U + "'"));
        }

        [Fact]
        public void RegStu()
        {
            var browser = new Browser();
            browser.Get("kindeditor/RegStu.aspx");
            // Unlike RegStudent, a one-digit phone and a short e-mail address are accepted here.
            string[] form = { "TextBoxid", "e" + U, "TextBoxName", "新生", "TextBoxTel", "1", "TextBoxEmail", "e@x", "TextBoxPWD", "p", "TextBoxPwd2", "p", "Button1", "注册" };
            browser.Submit(form);
            Assert.Contains("<td>e" + U + "</td><td>新生</td>", browser.Html);
            Assert.Contains("注册成功！", browser.Html);
            Assert.Contains(Alert("登录号有重复，请更换一个登陆号!"), browser.Submit(form));
            // Students on this page are keyed by stid, and the duplicate left a single row.
            Assert.Equal("1", Scalar("select count(*) from student where stid='e" + U + "'"));
        }

        [Fact]
        public void RegTea1()
        {
            var browser = new Browser();
            browser.Get("kindeditor/RegTea1.aspx");
            // Teachers here are keyed by GH, and DropDownListGroup sets SUR_GROUP.
            string[] add = { "TextBoxGH", "j" + U, "TextBoxName", "讲师" + U, "TextBoxPwd", "pw", "DropDownListGroup", "32768", "DropDownListKm", "01", "ButtonSave", "保存" };
            browser.Submit(add);
            // KM stores the subject's name for code 01.
            Assert.Equal("32768|01|数学", Scalar("select SUR_GROUP || '|' || subject || '|' || KM from teacher where GH='j" + U + "'"));
            Assert.Contains(Alert("手机号重复，请认真审核!"), browser.Submit(add));
            Assert.Contains(Alert("请选择科目!"), browser.Submit("TextBoxGH", "l" + U, "TextBoxName", "另" + U, "DropDownListKm", "-请选择-", "ButtonSave", "保存"));

            // The group filter must exclude the teacher under group 1 and list it under 32768.
            browser.Submit("TextBoxName", "讲师" + U, "DropDownListGroup", "1", "Button1", "查询");
            Assert.DoesNotContain("j" + U, browser.Html);
            browser.Submit("TextBoxName", "讲师" + U, "DropDownListGroup", "32768", "Button1", "查询");
            string[] row = browser.GridRow("GridView1", "j" + U);
            browser.PostBack("GridView1", row[0], row[1] + "$mDate", "副教授" + U);
            Assert.Equal("副教授" + U + "|32768", Scalar("select tname || '|' || SUR_GROUP from teacher where GH='j" + U + "'"));
            browser.Submit("TextBoxName", "副教授" + U, "DropDownListGroup", "32768", "Button1", "查询");
            row = browser.GridRow("GridView1", "j" + U);
            // An empty name deletes the row, as it does on RegTeacher.
            browser.PostBack("GridView1", row[0], row[1] + "$mDate", "");
            Assert.Equal("0", Scalar("select count(*) from teacher where GH='j" + U + "'"));
        }

        [Fact]
        public void Student_Qry()
        {
            SqlServerHelper.ExecuteCmd("insert into student(stid,stname,tel) values('y" + U + "','查询生','136" + U + "')");
            var browser = new Browser();
            browser.Get("kindeditor/Student_Qry.aspx");
            // The phone box holds only the prefix 136 of the stored number, and the row is still
            // listed.
            browser.Submit("TextBoxName", "查询生", "TextBoxXJh", "y" + U, "TextBoxTel", "136", "Button1", "查询");
            Assert.Contains("<td>y" + U + "</td>", browser.Html);
            browser.Submit("ButtonToEXCEL", "导出Excel");
            Assert.Equal("application/ms-excel", browser.Response.Content.Headers.ContentType.MediaType);
            Assert.Contains("查询生", browser.Html);
        }
    }
}
