/*
 * Gives the web forms a base page that checks the login session key flash_userno on every Load.
 * When the key is absent, the page writes a script that alerts, sends the enclosing frames to the
 * login page, and ends the response. Pages that derive from it also get helpers: one registers a
 * call to parent.jsprint, one writes a plain alert, one sends a DataTable as a tab-separated
 * download with an .xls name, and one records an operation log row. DbHelper opens a new
 * connection for each call. It reports the outcome through its public error field and catches
 * exceptions instead of letting them reach the caller.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Trirand.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data.OleDb;


namespace DsmsWebProject.common
{
    public class CommonPage : System.Web.UI.Page
    {

        /// <summary>
        /// Subscribing in the constructor makes the session check run for every page that derives
        /// from this class, without each page wiring it up itself.
        /// </summary>
        public CommonPage()
        {
            this.Load += new System.EventHandler(CommonPage_Load);
        }

        public void CommonPage_Load(object sender, EventArgs e)
        {
            // Only the presence of flash_userno is tested, not its value. WriteLog below also
            // reads flash_username and calls ToString on both, so both keys must be set there.
            if (Session["flash_userno"] == null)//判断登录用户是否有效
            {
                // Each parent step climbs one frame level, and the parent of the top window is
                // itself. So up to four levels of nesting reach the outermost frame, and the whole
                // frameset moves to the login page. The path is relative to this page's folder.
                Response.Write("<script>alert('登录信息已过期或无效，请重新登录!');parent.parent.parent.parent.location.href='../self/login.aspx';</script>");

                // Response.End stops the request here, so no further page code runs and no page
                // markup follows the script.
                Response.End();
            }
        }



        /// <summary>
        /// 返回不用刷新的提示信息
        /// </summary>
        /// <param name="msgtitle">提示信息内容 str</param>
        /// <param name="url">转向页面 str</param>
        /// <param name="msgcss">提示信息样式 str error info</param>
        protected void JscriptMsg(string msgtitle, string url, string msgcss)
        {
            // JavaScriptStringEncode escapes quotes, backslashes and line breaks, so each argument
            // stays inside its double-quoted literal. parent.jsprint must exist in the parent
            // window when the script runs.
            string jsForDivMsg = "parent.jsprint(\"" + HttpUtility.JavaScriptStringEncode(msgtitle) + "\", \"" + HttpUtility.JavaScriptStringEncode(url) + "\", \"" + HttpUtility.JavaScriptStringEncode(msgcss) + "\")";
            // Registration is keyed on the page type and the fixed key JsPrint. Only the first
            // call in a request is emitted, and later calls in the same request are ignored.
            ClientScript.RegisterClientScriptBlock(this.Page.GetType(), "JsPrint", jsForDivMsg, true);
        }
        /// <summary>
        /// 返回不用刷新的提示信息
        /// </summary>
        /// <param name="msgtitle">提示信息内容 str</param>
        /// <param name="url">转向页面 str</param>
        /// <param name="msgcss">提示信息样式 str error info</param>
        /// <param name="callback">JavaScript回调方法</param>
        public void JscriptMsg(string msgtitle, string url, string msgcss, string callback)
        {
            // callback is inserted as raw JavaScript, not quoted or encoded, so it must be a
            // function name or a function expression. The other three arguments are encoded as in
            // the three-argument overload.
            string jsForDivMsg = "parent.jsprint(\"" + HttpUtility.JavaScriptStringEncode(msgtitle) + "\", \"" + HttpUtility.JavaScriptStringEncode(url) + "\", \"" + HttpUtility.JavaScriptStringEncode(msgcss) + "\", " + callback + ")";
            ClientScript.RegisterClientScriptBlock(this.Page.GetType(), "JsPrint", jsForDivMsg, true);
        }


        /// <summary>
        /// 新增的从前台直接弹出的窗口
        /// </summary>
        /// <param name="msg">提示信息内容</param>

        public void JsciptAlert(string msg)
        {
            // The script goes straight into the response stream. When this is called before
            // rendering, the alert lands ahead of the page's markup.
            Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');</script>");

        }

        #region"Excel导入"

        /// <summary>
        /// 获取Stream
        /// </summary>
        /// <param name="dt">传入要转换的datatble</param>
        public StringWriter GetStringWriter(DataTable dt)
        {
            // Builds tab-separated text: a header line of column names, then one line per row,
            // with a tab after every field including the last. Columns A,B with one row (1,2) give
            // "A\tB\t", a newline, "1\t2\t", and a newline.
            StringWriter sw = new StringWriter();

            foreach (DataColumn cln in dt.Columns)
                sw.Write(cln.ColumnName + "\t");
         
            sw.Write(sw.NewLine);
            //判断表中是否有数据
            if (dt != null)
            {
                //逐行写入数据
                foreach (DataRow dr in dt.Rows)
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        // DBNull.ToString returns an empty string, so null cells become empty
                        // fields. Tabs or line breaks inside a value are written unchanged and
                        // shift the columns in the output.
                        sw.Write(dr[i].ToString() + "\t");
                    }
                    sw.Write(sw.NewLine);//表底换行
                }
            }
            // A closed StringWriter still returns its accumulated text through ToString, and
            // Response.Write(object) in ExcelImport relies on that.
            sw.Close();


            return sw;
        }
        /// <summary>
        /// 弹出Excel导出的下载
        /// </summary>
        /// <param name="dt">传入要转换的datatble</param>
        /// <param name="ExportFileName">输出的excel名称</param>
        public void ExcelImport(DataTable dt, string ExportFileName)
        {

            // With no rows, only an alert is registered and the page renders normally, so nothing
            // is downloaded.
            if (dt.Rows.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "message", "<script>alert('没有数据...');</script>");
            }
            else
            {
                StringWriter sw = GetStringWriter(dt);
                // The body is encoded as GB2312 so that Chinese column names and values arrive in
                // that code page. The file name is URL-encoded as UTF-8 separately.
                HttpContext.Current.Response.ContentEncoding = Encoding.GetEncoding("GB2312");//设置输出流为简体中文_
                string filename = HttpUtility.UrlEncode(ExportFileName, System.Text.Encoding.UTF8);
                // UrlEncode turns spaces into '+', so "my report" becomes filename=my+report.xls.
                // The .xls extension and the ms-excel content type make the browser hand the
                // tab-separated text to a spreadsheet program.
                string attachment = "attachment;filename=" + filename + ".xls";
                HttpContext.Current.Response.AppendHeader("Content-Disposition", attachment);

                HttpContext.Current.Response.ContentType = "application/ms-excel";//指定输出文件类型为excel_

                this.EnableViewState = false;
                Response.Write(sw);
                // Ending the response keeps the page's own HTML from being appended after the
                // exported text.
                Response.End();
            }
        }

        #endregion



        //写入操作名称日志
        public void WriteLog(string title, string content)
        {
            // DATEDIFF(MONTH) counts month boundaries crossed, not elapsed days. A row from the
            // last day of a month therefore counts as one month old on the next day, and rows are
            // deleted once that count passes 6.
            DbHelper data = new DbHelper();
            //先清理过期的日志
            data.executeSQL("delete sysloginfo where DATEDIFF(MONTH,operTime,getdate())>6");
            string sqlstr = "insert sysloginfo(opertype,operuserno,operusername,remark)"
                           + "values(@opertype,@operuserno,@operusername,@remark)";
            // title and content fall back to empty strings, but the session values are read with
            // ToString, so a missing flash_username throws here. Failures of the insert appear
            // only in data.error.
            data.executeSQL(sqlstr,
                new SqlParameter("@opertype", title ?? string.Empty),
                new SqlParameter("@operuserno", Session["flash_userno"].ToString()),
                new SqlParameter("@operusername", Session["flash_username"].ToString()),
                new SqlParameter("@remark", content ?? string.Empty));
        }
    }

    /// <summary>
    /// 数据库操作帮助类
    /// </summary>
    public class DbHelper
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        public DbHelper()
        {

        }

        //错误信息

        public String error = "";
        //数据库联结

        string connString = System.Configuration.ConfigurationManager.AppSettings["connectionString"].ToString();
        /// <summary>
        /// //获取数据集
        /// </summary>
        /// <param name="dynSQL">sql语句</param>
        /// <returns>返回Datatable表</returns>
        public DataTable getDataTable(string dynSQL)
        {
            // Opens a fresh connection per call and closes it in finally. error is reset, then set
            // to a not-found message when no rows come back, or to the exception message. The
            // table is returned in every case, so callers detect problems only through error.
            SqlConnection conn = new SqlConnection(connString);
            DataTable dt = new DataTable();
            error = "";
            try
            {
                conn.Open();
                SqlDataAdapter adp = new SqlDataAdapter(dynSQL, conn);  //生成适配器
                adp.Fill(dt);            //填充数据
                if (dt.Rows.Count < 1)
                {
                    error = "系统没有找到符合条件的数据行进行操作.";
                }
                adp.Dispose();
            }
            catch (Exception ex)
            {

                error = ex.Message;
            }
            finally
            {
                conn.Close();
                conn.Dispose();
                GC.Collect();
            }

            return dt;
        }

        /// <summary>
        /// 执行修改操作 SQL语句
        /// </summary>
        /// <param name="dynSQL">sql语句</param>
        /// <returns>影响的行数</returns>

        public int executeSQL(string dynSQL)
        {
            // Returns the rows affected, 0 with the not-found message in error, or -1 with the
            // exception message. A DELETE matching three rows returns 3 and leaves error empty.
            int affectrows = 0;
            SqlConnection conn = new SqlConnection(connString);
            try
            {
                error = "";
                conn.Open();
                SqlCommand comm = new SqlCommand(dynSQL, conn);      //生成查询命令
                // ExecuteNonQuery itself returns -1 for statements other than INSERT, UPDATE and
                // DELETE. A result of -1 therefore proves an exception only when error is also
                // non-empty.
                affectrows = comm.ExecuteNonQuery();                //执行查询
                if (0 == affectrows)
                {

                    error = "系统没有找到符合条件的数据行进行操作.";
                }
                comm.Dispose();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                affectrows = -1;
            }
            finally
            {
                conn.Close();
                conn.Dispose();
                GC.Collect();
            }
            return affectrows;

        }

        /// <summary>
        /// 执行带参数的修改操作 SQL语句
        /// </summary>
        /// <param name="dynSQL">sql语句</param>
        /// <param name="parameters">参数</param>
        /// <returns>影响的行数</returns>
        public int executeSQL(string dynSQL, params SqlParameter[] parameters)
        {
            // Has the same result contract as the overload above. It lets WriteLog pass values
            // without placing them in the SQL text.
            int affectrows = 0;
            SqlConnection conn = new SqlConnection(connString);
            try
            {
                error = "";
                conn.Open();
                SqlCommand comm = new SqlCommand(dynSQL, conn);      //生成查询命令
                // A SqlParameter can belong to only one command's collection at a time. Passing
                // the same parameter objects to a second call throws inside the try, and that call
                // returns -1.
                comm.Parameters.AddRange(parameters);
                affectrows = comm.ExecuteNonQuery();                //执行查询
                if (0 == affectrows)
                {

                    error = "系统没有找到符合条件的数据行进行操作.";
                }
                comm.Dispose();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                affectrows = -1;
            }
            finally
            {
                conn.Close();
                conn.Dispose();
                GC.Collect();
            }
            return affectrows;

        }


    }


}
