/*
 * Code-behind for a student search page with spreadsheet export. The search button builds a
 * filtered query from the name, sid and phone boxes, keeps it in view state and binds the grid.
 * Selecting a row writes that row's edited sid back to the student table and rebinds with the same
 * query. The export handler renders the grid's current HTML straight into the response as a
 * downloadable .xls attachment, which is why VerifyRenderingInServerForm is overridden.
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
using System.IO;
 
namespace DsmsWebProject.manage.Basic
{
    public partial class StudentGL : System.Web.UI.Page
    {
        private string SearchStr
        {
            get
            {
                return this.ViewState["SearchStr"] == null ? string.Empty : this.ViewState["SearchStr"].ToString();
            }
            set
            {
                this.ViewState["SearchStr"] = value;
            }
        }

        /// <summary>
        /// Used only as the export file-name prefix; it is an empty string until a value is stored
        /// in view state under this key.
        /// </summary>
        public string User
        {
            get
            {
                return this.ViewState["User"] == null ? string.Empty : this.ViewState["User"].ToString();
            }
            set
            {
                this.ViewState["User"] = value;
            }
        }


        /// <summary>
        /// No initial query is set here, so SearchStr stays empty until Button1_Click stores one.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

            }
        
        }
        private void Bindall()
        {

            GridView1.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridView1.DataBind();
        }
        /// <summary>
        /// Saves the text of the row's mId box as that student's sid, matched by the hidden id; a
        /// non-numeric id makes int.Parse throw into the catch.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            HiddenField HidId = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("HidId");
            TextBox mId = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mId");
            try
            {
                string strid = HidId.Value;
                string strsid = mId.Text;

                string strsql = "update student set sid='" + strsid.Replace("'", "''") + "'  where id=" + int.Parse(strid) + " ";
                SqlServerHelper.ExecuteCmd(strsql);
                Bindall();
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton btnCheck = (ImageButton)e.Row.FindControl("btnCheck");
                // Every data row gets the same icon, whatever its data.
                btnCheck.ImageUrl = "~/manage/images/success.gif";
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {

            // Starts from "1=1" so each non-empty box can append its own and-clause; e.g. name abc
            // and phone 138 give "... where 1=1  and sname like '%abc%' and sTel like '%138%'".
            string SearchStr = "select T.* from student T where 1=1 ";
            string xm = TextBoxName.Text;
            string xuehao = TextBoxXJh.Text;
            string tel = TextBoxTel.Text;
            if (xm != "" && xm != null)
            {
                SearchStr += " and sname like '%" + xm.Replace("'", "''") + "%'";
            }
            if (xuehao != "" && xuehao != null)
            {
                SearchStr += " and sid like '%" + xuehao.Replace("'", "''") + "%'";
            }
            if (tel != "" && tel != null)
            {
                SearchStr += " and sTel like '%" + tel.Replace("'", "''") + "%'";
            }
            this.SearchStr = SearchStr;
            Bindall();
        }
        protected void ButtonToEXCEL_Click(object sender, EventArgs e)
        {
            string fileNameDate = DateTime.Now.ToString("yyyyMMdd");
            // The prefix, then eight date digits, then ".xls"; with an empty User the name is only
            // the digits and the extension.
            string fileName = User + fileNameDate + ".xls";
            // 以字符流的形式下载文件
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            try
            {
                // Clears anything already buffered so the file holds only the grid markup.
                Response.Clear();
                Response.Buffer = true;
                //设置生成的文件名
                Response.AddHeader("content-disposition", string.Format("attachment; filename={0}", fileName));
                //设置生成文件的格式
                Response.ContentType = "application/ms-excel";
                Response.Charset = "UTF-8";
                this.EnableViewState = false;

                // 要进行转换的控件
                GridView1.RenderControl(htw);
                // The grid markup was rendered into the StringWriter, and its whole text becomes
                // the file body.
                Response.Write(sw.ToString());
                // Response.End ends the request by throwing ThreadAbortException; the when filter
                // lets that one pass uncaught so the download completes, while any other exception
                // is caught and discarded.
                Response.End();
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                string msg = ex.Message;
            }
            finally
            {
                // Runs on every path, including the abort from Response.End, so both writers are
                // always closed.
                sw.Close();
                sw = null;
                htw.Close();
                htw = null;
            }

        }
        /// <summary>
        /// Left empty so rendering GridView1 on its own in the export does not throw; the base
        /// method throws when a server control renders outside a runat=server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }
    }
}
