/*
 * Adds menu entries and lists every row of the menu table. The save button takes the name, the
 * URL, the English name and a type ID from DropDownListlM. It derives a type code from that ID
 * with MunuFun, inserts a menu row and then rebinds the grid.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DsmsWebProject.common;

namespace DsmsWebProject.manage.Basic
{
    public class MenuNameAdd : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox TextBoxMenuName;
        protected TextBox TextBoxEng;
        protected TextBox TextBoxUrl;
        protected DropDownList DropDownList1;
        protected DropDownList DropDownListlM;
        protected Button Button1;
        protected GridView GridView1;
        private String SearchStr
        {
            get
            {
                object strSearch = this.ViewState["SearchStr"];
                return ((strSearch == null) ? string.Empty : strSearch.ToString());
            }
            set
            {
                this.ViewState["SearchStr"] = value;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindStudent();
                
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            string MenuName = TextBoxMenuName.Text;
            string WEBURL = TextBoxUrl.Text;         
            string typeid = DropDownListlM.SelectedValue;
            string englishname = TextBoxEng.Text;
            string engtype=MunuFun(typeid);//记录类型英文便于2个不同系统调用
            // TARGET is written as the fixed text 'l-link'; engtype is concatenated as is, since
            // MunuFun returns only one of its fixed codes or an empty string.
            string strSql = "insert into menu(typeid,AUTHORITYNAME,WEBURL,TARGET,Englishname,Engtype) values('" + typeid.Replace("'", "''") + "','" + MenuName.Replace("'", "''") + "','" + WEBURL.Replace("'", "''") + "','l-link','" + englishname.Replace("'", "''") + "','"
                +engtype+"')";
            try
            {
                // A negative result from ExecuteCmd or an exception shows the failure message;
                // BindStudent runs either way so the grid shows the stored rows.
                SqlServerHelper.Message(this, SqlServerHelper.ExecuteCmd(strSql) < 0 ? "操作失败!" : "操作成功!");
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
            finally
            {
                BindStudent();
            }
        }
        /// <summary>
        /// Maps the type IDs "1" to "7" to a short English code by exact string match, e.g. "3"
        /// gives "KT". Any other input, including null, "0" or " 3", returns an empty string. The
        /// tests are separate ifs, but at most one can match because the IDs differ.
        /// </summary>
        public string MunuFun(string str)
        {
            string s = string.Empty;
            if (str == "1")
            {
                s = "base";
            }
            if (str == "2")
            {
                s = "selTeach";
            }
            if (str == "3")
            {
                s = "KT";
            }
            if (str == "4")
            {
                s = "ZQ";
            }
            if (str == "5")
            {
                s = "DB";
            }
            if (str == "6")
            {
                s = "TJ";
            }
            if (str == "7")
            {
                s = "system";
            }
           
         
            return s;
            
        }
        private void BindStudent()
        {
            SearchStr = "select * from menu " ;
            GridView1.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridView1.DataBind();
        }
    }
}
