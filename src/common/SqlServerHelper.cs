/*
 * Collects static helpers over the SQL Server database named by the connectionString app setting.
 * They cover stored-procedure savers, scalar lookups, table and DataSet fetchers, control binders,
 * code-to-text mappings and a recursive directory copy. Most database calls build their own
 * connection through DBCon. The scalar and save helpers open it themselves and close it in
 * finally; the adapter-based helpers leave opening and closing to SqlDataAdapter.Fill. Exceptions
 * reach the caller, except in ExecuteCmd, which turns them into -1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace DsmsWebProject.common
{
    public class SqlServerHelper
    {

        /// <summary>
        /// Returns a new, unopened connection on each call, so the caller owns opening and closing
        /// it.
        /// </summary>
        public static SqlConnection DBCon()
        {
            return new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["connectionString"]);
        }
        /// <summary>
        /// CONVERT style 20 gives yyyy-mm-dd hh:mi:ss, and varchar(10) keeps only the yyyy-mm-dd
        /// part. With several matching groups, ExecuteScalar returns the first row's value.
        /// </summary>
        public static string getDB_Date(string sid)
        {
            string temp = "select CONVERT(varchar(10),B.DB_DATE,20) as DB_DA  from groupinfo A, Group_All B  where A.sid=@sid"
            + " and A.gid=B.grid and grtype=3 and grouptype=3";

            return SqlServerHelper.FindScalar(temp, Param("@sid", sid));
        }
        /// <summary>
        /// 插入数据集控考察过程
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="gzjd"></param>
        public static void SaveJC_MidWork(string sid, string gzjd)
        {
            // The connection is opened before the try. If Open fails, the exception is thrown with
            // nothing to close; once it is open, finally closes it even if the procedure fails.
            SqlConnection con = SqlServerHelper.DBCon();
            con.Open();
            SqlCommand cmd = new SqlCommand("PROC_JC_MIDwork", con);
            cmd.CommandType = CommandType.StoredProcedure;
            // The parameters have no explicit size, so each size is taken from the assigned
            // string. A null sid or gzjd leaves Value null, which ADO.NET treats as a parameter
            // not supplied, unlike Param, which sends empty text.
            cmd.Parameters.Add("@StuID", SqlDbType.VarChar);
            cmd.Parameters.Add("@sresult", SqlDbType.VarChar);
            //给Paremeters赋值
            cmd.Parameters["@StuID"].Value = sid;
            cmd.Parameters["@sresult"].Value = gzjd;
            try { cmd.ExecuteNonQuery(); }
            finally { con.Close(); }
        }
        public static void SaveDS_MidWork(string sid, string gzjd)
        {
            // Same open, execute and close pattern as SaveJC_MidWork, calling PROC_DS_MIDwork with
            // the second value as @dvalue.
            SqlConnection con = SqlServerHelper.DBCon();
            con.Open();
            SqlCommand cmd = new SqlCommand("PROC_DS_MIDwork", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@StuID", SqlDbType.VarChar);
            cmd.Parameters.Add("@dvalue", SqlDbType.VarChar);
            //给Paremeters赋值
            cmd.Parameters["@StuID"].Value = sid;
            cmd.Parameters["@dvalue"].Value = gzjd;
            try { cmd.ExecuteNonQuery(); }
            finally { con.Close(); }
        }
        public static void SaveMidWork(string sid, string gzjd, string zl, string gztd)
        {
            // Same pattern with four VarChar values passed to PROC_MIDwork. None of them is
            // checked before the call.
            SqlConnection con = SqlServerHelper.DBCon();
            con.Open();
            SqlCommand cmd = new SqlCommand("PROC_MIDwork", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@StuID", SqlDbType.VarChar);
            cmd.Parameters.Add("@gzjd", SqlDbType.VarChar);
            cmd.Parameters.Add("@zl", SqlDbType.VarChar);
            cmd.Parameters.Add("@gztd", SqlDbType.VarChar);
            //给Paremeters赋值
            cmd.Parameters["@StuID"].Value = sid;
            cmd.Parameters["@gzjd"].Value = gzjd;
            cmd.Parameters["@zl"].Value = zl;
            cmd.Parameters["@gztd"].Value = gztd;
            try { cmd.ExecuteNonQuery(); }
            finally { con.Close(); }
        }
        /// <summary>
        /// 保存毕设开题的评阅
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="nr"></param>
        /// <param name="lx"></param>
        public static void SaveDBPY(string sid, string nr, int lx)
        {
            // Among the save helpers, only this one passes an Int parameter (@lx) to its
            // procedure; the others pass text only.
            SqlConnection con = SqlServerHelper.DBCon();
            con.Open();
            SqlCommand cmd = new SqlCommand("PROC_PY", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@StuID", SqlDbType.VarChar);
            cmd.Parameters.Add("@fvalue", SqlDbType.VarChar);
            cmd.Parameters.Add("@lx", SqlDbType.Int);

            //给Paremeters赋值
            cmd.Parameters["@StuID"].Value = sid;
            cmd.Parameters["@fvalue"].Value = nr;
            cmd.Parameters["@lx"].Value = lx;
            try { cmd.ExecuteNonQuery(); }
            finally { con.Close(); }
        }
        /// <summary>
        /// 保存开题报告数据
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="nr"></param>
        public static void SaveKTData(string sid, string nr)
        {
            SqlConnection con = SqlServerHelper.DBCon();
            con.Open();
            SqlCommand cmd = new SqlCommand("PROC_INSERT_fwork", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@StuID", SqlDbType.VarChar);
            // @paperNr is NText, so long report text goes as Unicode without a declared length,
            // unlike the VarChar parameters above, which use the server's code page.
            cmd.Parameters.Add("@paperNr", SqlDbType.NText);
            //给Paremeters赋值
            cmd.Parameters["@StuID"].Value = sid;
            cmd.Parameters["@paperNr"].Value = nr;
            try { cmd.ExecuteNonQuery(); }
            finally { con.Close(); }
        }
        /// <summary>
        /// 插入开题报告校级专家的评阅
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="DSPY"></param>
        public static void SaveKT_JCZPY(string sid, string DSPY)
        {
            // Same pattern, calling PROC_JCZ_fwork with the review text as NVarChar.
            SqlConnection con = SqlServerHelper.DBCon();
            con.Open();
            SqlCommand cmd = new SqlCommand("PROC_JCZ_fwork", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@StuID", SqlDbType.VarChar);
            cmd.Parameters.Add("@fvalue", SqlDbType.NVarChar);

            //给Paremeters赋值
            cmd.Parameters["@StuID"].Value = sid;
            cmd.Parameters["@fvalue"].Value = DSPY;
            try { cmd.ExecuteNonQuery(); }
            finally { con.Close(); }
        }
       
        /// <summary>
        /// 插入开题报告的评阅
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="DSPY"></param>
        /// <param name="DSYJ"></param>
        public static void SaveKTDSPY(string sid, string DSPY, string DSYJ)
        {
            // Same pattern, calling PROC_DSYJ_fwork with two NVarChar texts alongside the VarChar
            // student id.
            SqlConnection con = SqlServerHelper.DBCon();
            con.Open();
            SqlCommand cmd = new SqlCommand("PROC_DSYJ_fwork", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@StuID", SqlDbType.VarChar);
            cmd.Parameters.Add("@DSpy", SqlDbType.NVarChar);
            cmd.Parameters.Add("@DSbcYj", SqlDbType.NVarChar);
            //给Paremeters赋值
            cmd.Parameters["@StuID"].Value = sid;
            cmd.Parameters["@DSpy"].Value = DSPY;
            cmd.Parameters["@DSbcYj"].Value = DSYJ;
            try { cmd.ExecuteNonQuery(); }
            finally { con.Close(); }
        }
        /// <summary>
        /// 获取教师所带的学生
        /// </summary>
        /// <param name="TeaId"></param>
        /// <param name="groupType"></param>
        /// <returns></returns>
        public static DataTable GetstuTable(string TeaId, int groupType)
        {
            //找不同的分组ID
            string gidSql = "select distinct gid from groupinfo  where sid=@TeaId and vtype='1' and  grouptype=" + groupType + " ";

            // The first query lists the distinct gid values where this teacher appears with vtype
            // '1' in groups of the given type. Only the teacher id is passed as a parameter.
            DataTable gidTable = GetDataTableWithParams(gidSql, Param("@TeaId", TeaId));

            // Students are rows of the same groupinfo table with vtype '0', joined to student on
            // sid. Each block below narrows this base to one gid.
            string baseSql = "select a.sid,a.sname,a.sid+a.sname as na from student a,groupinfo b where a.sid=b.sid   and  grouptype=" + groupType + " and vtype='0' ";
            string sql = baseSql;
            List<SqlParameter> gidParams = new List<SqlParameter>();

            // One block of baseSql is built for each group id, and the blocks are joined with
            // union all. For groups g1 and g2: base and b.gid=@gid0 union all base and
            // b.gid=@gid1. With no groups, the query returns no row.
            int i = 0; int j = gidTable.Rows.Count;
            if (j == 0) sql = sql + " and 1=0 ";


            foreach (DataRow row in gidTable.Rows)
            {
                string gid = row["gid"].ToString();
                sql = sql + " and b.gid=@gid" + i + " ";
                gidParams.Add(Param("@gid" + i, gid));
                i++;
                // A union all is added only between blocks, never after the last one. Because
                // union all keeps duplicates, a student in two of the teacher's groups appears
                // twice.
                if (i < j)
                {
                    sql = sql + "  union all  " + baseSql;
                }
            }

            return GetDataTableWithParams(sql, gidParams.ToArray());
        }
        public static string getKTreport(string sNum)
        {
            // Returns the KT_Report text of the first fwork row for the student, or an empty
            // string when there is none.
            string temp = "select KT_Report from fwork where sid=@sid";

            return SqlServerHelper.FindScalar(temp, Param("@sid", sNum));
        }

        public static DataTable GetALLTable()
        {
            // Uses the separate paperConnectionString setting rather than DBCon. The schema
            // collection "tables" holds one row per table or view, with catalog, schema, name and
            // type columns.
            SqlConnection connection = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["paperConnectionString"]);
            connection.Open();
            DataTable schemaTable = connection.GetSchema("tables");
            connection.Close();

            return schemaTable;

        }


        /// <summary>
        ///  找到这个单选按钮列表的选择
        /// </summary>
        /// <param name="rbl"></param>
        /// <returns></returns>
        public static string getSingleAns(System.Web.UI.WebControls.RadioButtonList rbl)
        {
            string result = "";
            // A SelectedIndex of -1 means nothing is chosen, and the result is then an empty
            // string.
            if (rbl.SelectedIndex != -1)
            {
                result = rbl.SelectedValue;
            }
            else { result = ""; }
            return result;
        }
        /// <summary>
        /// 产生分组ID
        /// </summary>
        /// <returns></returns>
        public static string getGroupId()
        {
            // 获取时间  
            DateTime now = DateTime.Now;
            // The result is 14 digits of local time followed by the current row count of
            // groupinfo. With 57 rows it is the timestamp digits plus "57"; two calls in the same
            // second with the same count return the same value.
            string sNow = String.Format("{0:yyyyMMddHHmmss}", now);
            string sql = "SELECT count(*) from groupinfo";
            return sNow + SqlServerHelper.RunSqlReturn(sql);
        }


        /// <summary>
        /// Writes the alert straight into the current response, ahead of the page markup if called
        /// before rendering. The message is JavaScript-string-encoded.
        /// </summary>
        public static void Show(string msg)
        {
            //弹出提示框
            System.Web.HttpContext.Current.Response.Write("<script language='javascript'>alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');</script>");
        }
        /// <summary>
        /// 开题的页面请求处理
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string FY(string id)
        {
            // Maps A, B, C and D to 1 to 4 and lowercase o to 8. Any other input, including null
            // or uppercase O, yields 1.
            string result = "1";
            if (id == "A")
            {
                result = "1";
            }
            if (id == "B")
            {
                result = "2";
            }
            if (id == "C")
            {
                result = "3";
            }
            if (id == "D")
            {
                result = "4";
            }
            if (id == "o")
            {
                result = "8";
            }
            return result;

        }


        public static string KTresult(string id)
        {
            // Maps 1, 0 and -1 to the three opening-report verdict texts (agree, revise or
            // supplement, disagree) and -5 to "not yet scored". Any other input is returned
            // unchanged.
            string result = id;
            if (id == "1")
            {
                result = "同意开题";
                return result;
            }
            else if (id == "0")
            {
                result = "建议修改或补充";
                return result;
            }
            else if (id == "-1")
            {
                result = "不同意开题";
                return result;
            }
            else
            {
                if (id == "-5")
                {
                    result = "还未打分";
                }
                return result;
            }

        }
        /// <summary>
        /// alert提示
        /// </summary>
        /// <param name="page"></param>
        /// <param name="nr"></param>
        public static void Message(System.Web.UI.Page page, string nr)
        {
            // Uses the fixed key "message", so only the first alert registered this way on a page
            // in one request is emitted.
            page.RegisterStartupScript("message", "<script language='javascript' defer>alert('" + HttpUtility.JavaScriptStringEncode(nr) + "');</script>");
        }
        public static string NFY(string id)
        {
            // Reverses FY for 1 to 4, and 5 or any unknown code gives A. For example, FY("C") is 3
            // and NFY("3") is C, while FY("o") is 8 and NFY("8") is A.
            string result = "A";
            if (id == "1")
            {
                result = "A";
            }
            if (id == "2")
            {
                result = "B";
            }
            if (id == "3")
            {
                result = "C";
            }
            if (id == "4")
            {
                result = "D";
            }
            if (id == "5")
            {
                result = "A";
            }
            return result;

        }
        /// <summary>
        /// 绑定datagrid控件
        /// </summary>
        /// <param name="dg"></param>
        /// <param name="id"></param>
        /// <param name="strsql"></param>
        /// <param name="Tname"></param>
        public static void BindDG(System.Web.UI.WebControls.GridView dg, string id, string strsql, string Tname)
        {

            SqlConnection conn = SqlServerHelper.DBCon();
            // Fill opens and closes conn on its own. The id column becomes DataKeyNames, so a
            // row's key can be read back from the grid on postback.
            SqlDataAdapter myAdapter = new SqlDataAdapter(strsql, conn);
            DataSet mydataset = new DataSet();
            myAdapter.Fill(mydataset, Tname);
            dg.DataSource = mydataset.Tables[Tname];
            dg.DataKeyNames = new string[] { id };
            dg.DataBind();
        }
        //执行SQL语句
        public static void OperateData(string strsql)
        {
            SqlConnection conn = SqlServerHelper.DBCon();
            conn.Open();
            // Runs finished SQL text as given; any values must already be embedded in strsql.
            SqlCommand myCommand = new SqlCommand(strsql, conn);
            try { myCommand.ExecuteNonQuery(); }
            finally { conn.Close(); }

        }
        /// <summary>
        /// //判断学生是否存在： 
        /// </summary>
        /// <param name="studentNum"></param>
        /// <param name="studentPwd"></param>
        /// <returns></returns>
        public static bool CheckStudent(string studentNum, string studentPwd)
        {
            SqlConnection conn = SqlServerHelper.DBCon();
            conn.Open();
            //学生的编号 密码
            SqlCommand cmd = new SqlCommand("select count(*) from tb_student where StudentNum=@StudentNum and StudentPwd=@StudentPwd", conn);
            cmd.Parameters.Add(Param("@StudentNum", studentNum));
            cmd.Parameters.Add(Param("@StudentPwd", studentPwd));
            int i;
            try { i = Convert.ToInt32(cmd.ExecuteScalar()); }
            finally { conn.Close(); }
            if (i > 0)
            {

                return true;
            }
            else
            {
                return false;
            }
        }
        public static string getStuName(string sNum)
        {
            // Returns the first matching name, or an empty string when the student id is not
            // found.
            string temp = "select sname from student where sid=@sid";
            return SqlServerHelper.FindScalar(temp, Param("@sid", sNum));
        }


        /// <summary>
        ///获取班级信息
        /// </summary>
        /// <param name="sNum">班级代码</param>
        /// <returns></returns>
        public static string getStuClassName(string sNum)
        {
            string temp = "select classname from sclass where classid=@classid";
            return SqlServerHelper.FindScalar(temp, Param("@classid", sNum));
        }


        /// <summary>
        ///获取学生的导师工号
        /// </summary>
        /// <param name="sNum">学号</param>
        /// <returns></returns>
        public static string getStuDS(string sNum)
        {
            // If a student has several relation rows, only the first tid the server returns comes
            // back.
            string temp = "select tid from relation where sid=@sid";
            return SqlServerHelper.FindScalar(temp, Param("@sid", sNum));
        }
        /// <summary>
        ///获取毕设组长学号
        /// </summary>
        /// <param name="sid">学号</param>
        /// <returns></returns>
        public static string getDBLeader(string sid)
        {
            // Joins the student's groupinfo row to group_ALL and keeps only rows where both sides
            // have group type 3.
            string temp = "select DB_Leader from groupinfo A,group_ALL B where a.gid=B.grid and A.sid=@sid"
                          + " and A.grouptype=3 AND B.grtype=3 ";
            return SqlServerHelper.FindScalar(temp, Param("@sid", sid));
        }
        /// <summary>
        // 获取系信息
        /// </summary>
        /// <param name="sNum">系部编号</param>
        /// <returns></returns>
        public static string getDeptName(string sNum)
        {
            string temp = "select dept from department where deptid=@deptid";
            return SqlServerHelper.FindScalar(temp, Param("@deptid", sNum));
        }
        /// <summary>
        // 获取专业信息
        /// </summary>
        /// <param name="sNum">专业编号</param>
        /// <returns></returns>
        public static string getStuMajor(string sNum)
        {
            string temp = "select majorname from major where mid=@mid";
            return SqlServerHelper.FindScalar(temp, Param("@mid", sNum));
        }
        /// <summary>
        // 通过学生姓名获取学号
        /// </summary>
        /// <param name="name">学生姓名</param>
        /// <returns></returns>
        public static string getStuXH(string name)
        {
            // Names can repeat, and then the first sid the server returns is given back. An
            // unknown name yields an empty string.
            string temp = "select sid from student where sname=@sname";
            return SqlServerHelper.FindScalar(temp, Param("@sname", name));
        }
        //判断教师是否存在：

        public static bool CheckTeacher(string teacherNum, string teacherPwd)
        {
            SqlConnection conn = SqlServerHelper.DBCon();
            conn.Open();
            //教师的编号 密码
            SqlCommand cmd = new SqlCommand("select count(*) from teacher where tid=@tid and Pwd=@Pwd", conn);
            cmd.Parameters.Add(Param("@tid", teacherNum));
            cmd.Parameters.Add(Param("@Pwd", teacherPwd));
            int i;
            try { i = Convert.ToInt32(cmd.ExecuteScalar()); }
            finally { conn.Close(); }
            if (i > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// //通过教师工号得到教师名字
        /// </summary>
        /// <param name="teacherNum"></param>
        /// <returns></returns>

        public static string getTeaName(string teacherNum)
        {
            string temp = "select tname from teacher where tid=@tid ";
            return SqlServerHelper.FindScalar(temp, Param("@tid", teacherNum));
        }
        /// <summary>
        /// //通过教师名字得到教师工号
        /// </summary>
        /// <param name="teacher"></param>
        /// <returns></returns>

        public static string getTeaGH(string teacher)
        {
            // Looks the teacher up by name. With duplicate names, only the first tid returned is
            // given back.
            string temp = "select tid from teacher where tname=@tname ";
            return SqlServerHelper.FindScalar(temp, Param("@tname", teacher));
        }
        //判断管理员是否存在：

        public static bool CheckAdmin(string adminNum, string adminPwd)
        {
            SqlConnection conn = SqlServerHelper.DBCon();
            conn.Open();
            //管理员的编号 密码
            SqlCommand cmd = new SqlCommand("select count(*) from tb_Admin where AdminNum=@AdminNum and AdminPwd=@AdminPwd", conn);
            cmd.Parameters.Add(Param("@AdminNum", adminNum));
            cmd.Parameters.Add(Param("@AdminPwd", adminPwd));
            int i;
            try { i = Convert.ToInt32(cmd.ExecuteScalar()); }
            finally { conn.Close(); }
            if (i > 0)
                return true;
            else
                return false;
        }
        public static void execsql(string sql)
        {
            SqlConnection conn = SqlServerHelper.DBCon();
            conn.Open();
            // Same open, execute and close pattern as OperateData; the SQL text must be complete.
            SqlCommand cmd = new SqlCommand(sql, conn);
            try { cmd.ExecuteNonQuery(); }
            finally { conn.Close(); }
        }
        ///<summary>
        ///得到题目类型
        ///</summary>
        /// 
        public static string getProblemType(string sql)
        {
            // Maps PD, JD, MX, TK and DX to true/false, short answer, multiple choice, fill-in and
            // single choice labels. Unknown codes fall back to single choice.
            string result = "单选题";
            if (sql == "PD")
            {
                result = "判断题";
                return result;
            }
            else if (sql == "JD")
            {
                result = "简答题";
                return result;
            }
            else if (sql == "MX")
            {
                result = "多选题";
                return result;
            }
            else if (sql == "TK")
            {
                result = "填空题";
                return result;
            }
            else if (sql == "DX")
            {
                result = "单选题";
                return result;
            }
            else return result;
        }
        /// <summary>
        /// 执行sql语句并 bao返回一个值
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns>返回字符型值</returns>
        public static string RunSqlReturn(string sql)
        {
            SqlConnection conn = SqlServerHelper.DBCon();
            conn.Open();
            SqlCommand cmd = new SqlCommand(sql, conn);
            string temp;
            // Convert.ToString turns both "no row" (null) and a NULL value (DBNull) into an empty
            // string, so a caller cannot tell the two apart.
            try { temp = Convert.ToString(cmd.ExecuteScalar()); }
            finally { conn.Close(); }
            return temp;

        }

        /// <summary>
        /// 执行insert update delete语句 
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns>成功返回1，失败返回-1</returns>
        public static int ExecuteCmd(string sql)
        {
            // Returns 1 whenever the statement runs, even if it changed no rows. Any exception,
            // including a failed Open, gives -1 and the exception itself is lost.
            SqlConnection conn = SqlServerHelper.DBCon();
            try
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.ExecuteNonQuery();

                return 1;
            }
            catch
            {
                return -1;
            }
            finally
            {
                conn.Close();
            }

        }



        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <returns>返回数据集</returns>
        public static DataSet GetDataset(string sql)
        {
            SqlConnection conn = SqlServerHelper.DBCon();

            // Fill opens and closes the connection itself and puts the results into a table named
            // ds, which callers reach as Tables[0].
            SqlDataAdapter myAdapter = new SqlDataAdapter(sql, conn);
            DataSet mydataset = new DataSet();
            myAdapter.Fill(mydataset, "ds");
            closeConnection();//关闭数据库连接  
            return mydataset;
        }
        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>返回Dataset</returns>
        public static DataSet GetDataSet(string sql)
        {
            // Builds its result the same way as GetDataset; only the casing of the name differs.
            SqlConnection conn = SqlServerHelper.DBCon();

            SqlDataAdapter myAdapter = new SqlDataAdapter(sql, conn);
            DataSet mydataset = new DataSet();
            myAdapter.Fill(mydataset, "ds");
            closeConnection();//关闭数据库连接  
            return mydataset;
        }
        /// <summary>
        /// //获取数据集
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns>返回Datatable表</returns>
        public static DataTable GetDataTable(string sql)
        {
            // Any failure is rethrown as a plain Exception that carries the original message and
            // keeps the original as InnerException.
            try
            {
                SqlConnection conn = SqlServerHelper.DBCon();

                SqlDataAdapter adp = new SqlDataAdapter(sql, conn);  //生成适配器
                DataTable dt = new DataTable();
                adp.Fill(dt);            //填充数据
                closeConnection();//关闭数据库连接  
                return dt;

            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message, ex);
            }
            finally
            {
                closeConnection();//关闭数据库连接  
            }
        }
        /// <summary>
        /// 获取带参数查询的数据表
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="parameters">参数</param>
        /// <returns>返回Datatable表</returns>
        private static DataTable GetDataTableWithParams(string sql, params SqlParameter[] parameters)
        {
            // Adds the parameters to the adapter's select command before Fill, which opens and
            // closes the connection. GetstuTable uses it for both of its queries.
            SqlConnection conn = SqlServerHelper.DBCon();
            SqlDataAdapter adp = new SqlDataAdapter(sql, conn);
            adp.SelectCommand.Parameters.AddRange(parameters);
            DataTable dt = new DataTable();
            adp.Fill(dt);
            return dt;
        }
        /// <summary>
        /// 方法：返回数据集
        /// </summary>
        /// <param name="sql">语句</param>
        /// <param name="tablename">表名</param>
        /// <returns>dataset</returns>
        public static DataSet select(string sql, string tablename)
        {
            SqlConnection conn = SqlServerHelper.DBCon();

            // The result table is named after tablename, so callers read it as Tables[tablename].
            SqlDataAdapter myAdapter = new SqlDataAdapter(sql, conn);
            DataSet mydataset = new DataSet();
            myAdapter.Fill(mydataset, tablename);
            closeConnection();//关闭数据库连接  
            return mydataset;
        }
        /// <summary>
        /// 返回符合条件数量或记录
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>字符型</returns>
        public static string FindString(string sql)
        {
            SqlConnection conn = SqlServerHelper.DBCon();
            conn.Open();
            // Behaves like RunSqlReturn: the first column of the first row as text, with an empty
            // string for no row or NULL.
            SqlCommand cmd = new SqlCommand(sql, conn);
            string a;
            try { a = Convert.ToString(cmd.ExecuteScalar()); }
            finally { conn.Close(); }
            return a;
        }
        /// <summary>
        /// 执行带参数的查询并返回第一行第一列
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <param name="parameters">参数</param>
        /// <returns>字符型</returns>
        private static string FindScalar(string sql, params SqlParameter[] parameters)
        {
            SqlConnection conn = SqlServerHelper.DBCon();
            conn.Open();
            // The parameterised lookups above depend on this. A missing row or a NULL value both
            // become an empty string.
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.AddRange(parameters);
            string a;
            try { a = Convert.ToString(cmd.ExecuteScalar()); }
            finally { conn.Close(); }
            return a;
        }
        /// <summary>
        /// 生成字符串参数，空值按空字符串处理
        /// </summary>
        private static SqlParameter Param(string name, string value)
        {
            // A null value becomes an empty string, so it matches rows whose column is '' rather
            // than NULL. A string value is sent as NVarChar.
            return new SqlParameter(name, value ?? string.Empty);
        }
        /// <summary>
        /// 绑定控件
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="dg"></param>
        public static void binddatagrid(string sql, System.Web.UI.WebControls.DataGrid dg)
        {
            // Binds the first table's DefaultView, so any sort or filter applied to that view
            // shows up in the grid.
            DataSet myDataset = GetDataset(sql);
            dg.DataSource = myDataset.Tables[0].DefaultView;
            closeConnection();//关闭数据库连接  
            dg.DataBind();
        }
        /// <summary>
        /// 下拉框绑定
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="dl"></param>
        /// <param name="class_name"></param>
        /// <param name="id"></param>
        public static void bindDropDownList(string sql, System.Web.UI.WebControls.DropDownList dl, string class_name, string id)
        {
            DataSet myDataset = GetDataset(sql);
            dl.DataSource = myDataset.Tables[0].DefaultView;
            // The class_name column supplies the visible text of each item, and the id column
            // supplies its value.
            dl.DataTextField = class_name;
            dl.DataValueField = id;
            closeConnection();//关闭数据库连接  
            dl.DataBind();
        }
        /// <summary>
        /// 单选按钮绑定函数
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="rl"></param>
        /// <param name="class_name"></param>
        /// <param name="id"></param>
        public static void bindRadioButtonList(string sql, System.Web.UI.WebControls.RadioButtonList rl, string class_name, string id)
        {
            DataSet myDataset = GetDataset(sql);
            rl.DataSource = myDataset.Tables[0].DefaultView;
            rl.DataTextField = class_name;
            rl.DataValueField = id;
            // The index is set before any items exist. ListControl keeps it and applies it during
            // DataBind, so the first item ends up selected.
            rl.SelectedIndex = 0;
            closeConnection();//关闭数据库连接  
            rl.DataBind();
        }
        ///<summary>
        ///绑定gridview
        ///</summary>
        /// 
        public static void bindGridView(string sql, System.Web.UI.WebControls.GridView dg)
        {
            // Binds the first table of the query result through its DefaultView, just like
            // binddatagrid.
            DataSet myDataset = GetDataset(sql);
            dg.DataSource = myDataset.Tables[0].DefaultView;
            closeConnection();//关闭数据库连接  
            dg.DataBind();
        }
        /// <summary>
        /// 绑定datalist
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="dl"></param>
        public static void binddatalist(string sql, System.Web.UI.WebControls.DataList dl)
        {
            DataSet myDataset = GetDataset(sql);
            // Same binding as binddatagrid, for a DataList.
            dl.DataSource = myDataset.Tables[0].DefaultView;
            closeConnection();//关闭数据库连接  
            dl.DataBind();
        }
        /// <summary>
        /// 绑定repeater
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="rp"></param>
        public static void bindrepeater(string sql, System.Web.UI.WebControls.Repeater rp)
        {
            DataSet myDataset = GetDataset(sql);
            // Same binding as binddatagrid, for a Repeater.
            rp.DataSource = myDataset.Tables[0].DefaultView;
            closeConnection();//关闭数据库连接  
            rp.DataBind();
        }
        private static void closeConnection()
        {
            SqlConnection conn = SqlServerHelper.DBCon();
            SqlCommand cmd = new SqlCommand();
            if (conn.State == ConnectionState.Open)
            {
                conn.Close();
                conn.Dispose();
                cmd.Dispose();
            }
        }
        /// <summary>
        /// 将一个源文件目录下所有的文件 包括子文件目录和子文件都拷贝到另一个指定的文件目录下。
        /// </summary>
        /// <param name="sPath">源文件目录</param>
        /// <param name="dPath">指定的文件目录</param>
        public static void copyDirectory(string sPath, string dPath)
        {
            // Copies the files of sPath into dPath, creating dPath if needed. For each subfolder
            // it creates the matching folder, copies its files and recurses into it.
            string[] directories = System.IO.Directory.GetDirectories(sPath);
            //是否存在目标目录 
            if (!System.IO.Directory.Exists(dPath))
                System.IO.Directory.CreateDirectory(dPath);
            DirectoryInfo nPath = new DirectoryInfo(sPath);
            DirectoryInfo[] nGetDirectories = nPath.GetDirectories();    //获取指定目录下的目录.
            CopyFile(nPath, dPath);
            //循环遍历
            if (nGetDirectories.Length != 0)
            {
                foreach (DirectoryInfo temp in nGetDirectories)
                {
                    //源地址
                    string nFromPath = temp.FullName;
                    //目标地址
                    string nToPath = Path.Combine(dPath, temp.Name);
                    //判断替换后的文件夹是否存在
                    if (!Directory.Exists(nToPath))
                    {
                        //如果不存在则创建此文件夹
                        Directory.CreateDirectory(nToPath);
                    }
                    CopyFile(temp, nToPath);
                    //采用递归的方式
                    copyDirectory(nFromPath, nToPath);
                }
            }
        }
        /// <summary>
        /// 拷贝指定路径下的文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="desPath">目标路径</param>
        public static void CopyFile(DirectoryInfo path, string desPath)
        {
            // Copies only the files directly inside path, not those in subfolders. Overwrite is
            // true, so existing files of the same name at the target are replaced.
            FileInfo[] nFilesInfo = path.GetFiles();
            foreach (FileInfo temp in nFilesInfo)
            {
                //获取目标路径
                string nToPath = Path.Combine(desPath, temp.Name);
                //将文件拷贝到替换目录下 
                temp.CopyTo(nToPath, true);
            }
        }


    }
}
