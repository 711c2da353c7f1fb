/*
 * Calls SqlServerHelper's public methods directly and checks their results against rows inserted
 * into or read from the database. Most tests insert rows whose keys end in a suffix from Unique so
 * they do not clash between runs. The assembly attribute turns off parallel test runs, since every
 * test class shares one database and signs in the same seeded users. The thesis tests write
 * through the Save methods, then read the whole fwork or MIDwork row back.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using DsmsWebProject.common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DsmsWebProject.Tests
{
    /// <summary>SqlServerHelper's public calls, made directly against the database stand-in.</summary>
    public class SqlServerHelperTests
    {
        /// <summary>
        /// Drops the leading eight digits of the tick count and keeps the fast-changing tail, so
        /// keys differ from run to run.
        /// </summary>
        static string Unique() { return DateTime.Now.Ticks.ToString().Substring(8); }

        /// <summary>
        /// Rows[0] throws when the query returns no row, which fails the test.
        /// </summary>
        static DataRow Row(string sql) { return SqlServerHelper.GetDataTable(sql).Rows[0]; }

        [Fact]
        public void ThesisRecordsGoThroughTheStoredProceduresAndAreReadBack()
        {
            string sid = "T" + Unique();
            // A report of over five thousand characters checks that long text comes back
            // unshortened.
            string report = "开题报告 " + new string('长', 5000);
            SqlServerHelper.SaveKTData(sid, report);
            Assert.Equal(report, SqlServerHelper.getKTreport(sid));
            // Saving again for the same sid overwrites the report instead of adding another row.
            SqlServerHelper.SaveKTData(sid, "第二稿");
            Assert.Equal("第二稿", SqlServerHelper.getKTreport(sid));

            // Each Save call fills its own columns of the same fwork row and leaves the others as
            // they were.
            SqlServerHelper.SaveKTDSPY(sid, "导师评阅", "补充意见");
            SqlServerHelper.SaveKT_JCZPY(sid, "专家评阅");
            SqlServerHelper.SaveDBPY(sid, "同意开题", 2);
            DataRow fwork = Row("select * from fwork where sid='" + sid + "'");
            // The comparison is by element, so PY_LX must come back as the integer 2, not a
            // string.
            Assert.Equal(new object[] { "第二稿", "导师评阅", "补充意见", "专家评阅", "同意开题", 2 },
                new[] { fwork["KT_Report"], fwork["DS_PY"], fwork["DS_BCYJ"], fwork["JCZ_PY"], fwork["PY"], fwork["PY_LX"] });

            SqlServerHelper.SaveMidWork(sid, "进度良好", "齐全", "认真");
            SqlServerHelper.SaveDS_MidWork(sid, "B");
            SqlServerHelper.SaveJC_MidWork(sid, "pass");
            DataRow mid = Row("select * from MIDwork where sid='" + sid + "'");
            Assert.Equal(new object[] { "进度良好", "齐全", "认真", "B", "pass" },
                new[] { mid["gzjd"], mid["zl"], mid["gztd"], mid["DS_value"], mid["JC_result"] });
        }

        [Fact]
        public void LookUpsByNumberOrName()
        {
            string u = Unique();
            SqlServerHelper.ExecuteCmd("insert into teacher(tid,tname,PWD) values('t" + u + "','李老师" + u + "','pw')");
            SqlServerHelper.ExecuteCmd("insert into sclass(classid,classname) values('c" + u + "','软件1班')");
            SqlServerHelper.ExecuteCmd("insert into major(mid,majorname) values('m" + u + "','软件工程')");
            SqlServerHelper.ExecuteCmd("insert into relation(sid,tid) values('s" + u + "','t" + u + "')");
            SqlServerHelper.ExecuteCmd("insert into groupinfo(gid,sid,vtype,grouptype) values('g" + u + "','s" + u + "','0',3)");
            SqlServerHelper.ExecuteCmd("insert into Group_All(grid,grtype,DB_DATE,DB_Leader) values('g" + u + "',3,'2026-06-01 09:30:00','s" + u + "')");

            Assert.Equal("张三", SqlServerHelper.getStuName("1001"));
            Assert.Equal("1001", SqlServerHelper.getStuXH("张三"));
            Assert.Equal("李老师" + u, SqlServerHelper.getTeaName("t" + u));
            Assert.Equal("t" + u, SqlServerHelper.getTeaGH("李老师" + u));
            Assert.Equal("软件1班", SqlServerHelper.getStuClassName("c" + u));
            Assert.Equal("计算机系", SqlServerHelper.getDeptName("0101"));
            Assert.Equal("软件工程", SqlServerHelper.getStuMajor("m" + u));
            // getStuDS reads the teacher from the relation row inserted above.
            Assert.Equal("t" + u, SqlServerHelper.getStuDS("s" + u));
            // The leader is found by way of the student's groupinfo row, whose gid and grouptype 3
            // match the Group_All row.
            Assert.Equal("s" + u, SqlServerHelper.getDBLeader("s" + u));
            // Only the date part of the stored datetime is returned; the time is dropped.
            Assert.Equal("2026-06-01", SqlServerHelper.getDB_Date("s" + u));
            // An unknown number gives an empty string, not null.
            Assert.Equal("", SqlServerHelper.getStuName("nobody"));
        }

        [Fact]
        public void CredentialChecks()
        {
            string u = Unique();
            SqlServerHelper.ExecuteCmd("insert into tb_student(StudentNum,StudentPwd) values('n" + u + "','spw')");
            SqlServerHelper.ExecuteCmd("insert into teacher(tid,tname,PWD) values('k" + u + "','王老师','tpw')");
            Assert.True(SqlServerHelper.CheckStudent("n" + u, "spw"));
            Assert.False(SqlServerHelper.CheckStudent("n" + u, "wrong"));
            Assert.True(SqlServerHelper.CheckTeacher("k" + u, "tpw"));
            Assert.False(SqlServerHelper.CheckTeacher("k" + u, "wrong"));
            Assert.True(SqlServerHelper.CheckAdmin("9000", "admin123"));
            // A password built from quotes and an always-true condition must be refused.
            Assert.False(SqlServerHelper.CheckAdmin("9000", "' or '1'='1"));
        }

        [Fact]
        public void GetstuTableUnitesTheStudentsOfEachOfTheTeachersGroups()
        {
            string u = Unique();
            SqlServerHelper.ExecuteCmd("insert into student(sid,sname) values('a" + u + "','甲')");
            SqlServerHelper.ExecuteCmd("insert into student(sid,sname) values('b" + u + "','乙')");
            SqlServerHelper.ExecuteCmd("insert into student(sid,sname) values('c" + u + "','丙')");
            // The teacher is in g1 and g2 with vtype '1'; students a and b share those groups,
            // while c's g3 has no teacher and must be left out.
            foreach (string row in new[] { "'g1" + u + "','t" + u + "','1'", "'g2" + u + "','t" + u + "','1'",
                "'g1" + u + "','a" + u + "','0'", "'g2" + u + "','b" + u + "','0'", "'g3" + u + "','c" + u + "','0'" })
                SqlServerHelper.ExecuteCmd("insert into groupinfo(gid,sid,vtype,grouptype) values(" + row + ",5)");

            DataTable students = SqlServerHelper.GetstuTable("t" + u, 5);

            // The "na" column joins sid and name; the rows come in no set order, so they are
            // sorted before comparing.
            Assert.Equal(new[] { "a" + u + "甲", "b" + u + "乙" }, students.Rows.Cast<DataRow>().Select(r => r["na"].ToString()).OrderBy(s => s).ToArray());
            // a teacher with no group of that type has no students
            Assert.Empty(SqlServerHelper.GetstuTable("n" + u, 5).Rows);
        }

        [Fact]
        public void GroupIdIsTheTimeFollowedByTheGroupCount()
        {
            // The count is read before the call, so no groupinfo row may be added in between.
            string count = SqlServerHelper.RunSqlReturn("SELECT count(*) from groupinfo");
            string id = SqlServerHelper.getGroupId();
            // The id must be fourteen digits followed by exactly that count; with 42 rows it ends
            // in "42".
            Assert.Matches(new Regex("^\\d{14}" + count + "$"), id);
        }

        [Fact]
        public void GetALLTableListsTheDatabasesTables()
        {
            DataTable tables = SqlServerHelper.GetALLTable();
            Assert.Contains("student", tables.Rows.Cast<DataRow>().Select(r => r["TABLE_NAME"].ToString()));
        }

        [Fact]
        public void ExecuteCmdAnswersOneWhenTheStatementRunsAndMinusOneWhenItFails()
        {
            // The update matches no row yet still answers 1, so the result is a success flag, not
            // a row count.
            Assert.Equal(1, SqlServerHelper.ExecuteCmd("update student set sname=sname where sid='nobody'"));
            Assert.Equal(-1, SqlServerHelper.ExecuteCmd("update no_such_table set x=1"));
        }

        [Fact]
        public void CodeMaps()
        {
            // FY maps A to D onto 1 to 4, "o" onto 8, and "O" and null onto 1.
            Assert.Equal(new[] { "1", "2", "3", "4", "8", "1", "1" }, new[] { "A", "B", "C", "D", "o", "O", null }.Select(SqlServerHelper.FY));
            // NFY maps 5 and 8 back onto A.
            Assert.Equal(new[] { "A", "B", "C", "D", "A", "A" }, new[] { "1", "2", "3", "4", "5", "8" }.Select(SqlServerHelper.NFY));
            // An unknown code such as "7" passes through unchanged, and null stays null.
            Assert.Equal(new[] { "同意开题", "建议修改或补充", "不同意开题", "还未打分", "7", null }, new[] { "1", "0", "-1", "-5", "7", null }.Select(SqlServerHelper.KTresult));
            // Both "DX" and the unknown "XX" give the same single-choice text.
            Assert.Equal(new[] { "判断题", "简答题", "多选题", "填空题", "单选题", "单选题" }, new[] { "PD", "JD", "MX", "TK", "DX", "XX" }.Select(SqlServerHelper.getProblemType));
        }
    }
}
