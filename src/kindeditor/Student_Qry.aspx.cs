/*
 * Searches students by name, id and phone, and exports the current grid as a spreadsheet download.
 * Button1_Click builds the query from whichever boxes are filled, saves it in view state through
 * SearchStr and binds the grid via Bindall. The export button renders the grid as it stands into
 * the response, so a search has to run first for the export to contain rows.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DsmsWebProject.common;

namespace kindeditor
{
    public class Student_Qry : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox TextBoxName;
        protected TextBox TextBoxXJh;
        protected TextBox TextBoxTel;
        protected Button ButtonToEXCEL;
        protected Button Button1;
        protected GridView GridViewNew;

        #region 查询提示

        //查询
        private String SearchStr
        {
            get
            {
                // Returns an empty string until a search has run.
                object obj = this.ViewState["SearchStr"];
                return ((obj == null) ? string.Empty : (string)obj);
            }
            set
            {
                this.ViewState["SearchStr"] = value;
            }
        }
        private void Bindall()
        {

            // Binds from the saved query, so the grid can be rebuilt on any postback without
            // re-reading the text boxes.
            GridViewNew.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridViewNew.DataBind();

        }//绑定详细表的信息

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Nothing is bound on first load, so the grid stays empty until a search.
            if (!IsPostBack)
            {
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // where 1=1 lets each optional filter be appended with and.
            String code = "select T.* from student T where 1=1 ";


            String sname = TextBoxName.Text;
            String xjh = TextBoxXJh.Text;
            String tel = TextBoxTel.Text;
            // Blank boxes add no filter, so searching with all three empty lists every student.
            // Each filled box adds a substring match, so 138 in the phone box adds Tel like
            // '%138%'.
            if (sname != "" && sname != null)
            {
                code = code + " and stname like '%" + sname.Replace("'", "''") + "%'";
            }
            if (xjh != "" && xjh != null)
            {
                code = code + " and stid like '%" + xjh.Replace("'", "''") + "%'";
            }
            if (tel != "" && tel != null)
            {
                code = code + " and Tel like '%" + tel.Replace("'", "''") + "%'";
            }

            SearchStr = code;

            Bindall();


        }
        protected void ButtonToEXCEL_Click(object sender, EventArgs e)
        {
            String path = "2018XS.xls";
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);



            try
            {
                Response.Clear();
                Response.Buffer = true;
                // The attachment header makes the browser save the output under the fixed file
                // name instead of displaying it.
                Response.AddHeader("content-disposition", string.Format("attachment; filename={0}", path));
                Response.ContentType = "application/ms-excel";
                Response.Charset = "UTF-8";
                this.EnableViewState = false;


                // The downloaded file holds the grid rendered as an HTML table, not a native
                // spreadsheet format.
                GridViewNew.RenderControl(htmlWrite);

                Response.Write(stringWrite.ToString());
                // Response.End stops the page so no further page markup is appended. It does this
                // by throwing ThreadAbortException, which the filter below lets pass.
                Response.End();
            }
            catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
            {
                // Any other error is caught and its message is only kept in a local, so a failed
                // export ends without feedback.
                string errorMessage = ex.Message;


            }
            finally
            {
                // The writers are closed whether or not the export finished.
                stringWrite.Close();
                stringWrite = null;
                htmlWrite.Close();
                htmlWrite = null;
            }

        }//导出


        /// <summary>
        /// Left empty so RenderControl can render the grid outside the page's form; the base check
        /// would otherwise throw.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }
    }
}
