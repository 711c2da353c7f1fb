/*
 * Runs an ad hoc query for an administrator, taken from the select request value, and shows the
 * result in a jqGrid whose columns are built from that result. After the access check, the text
 * must match a select-only pattern; if it does not, a message is shown instead and nothing runs.
 * Results and errors appear in the shMsg element. ExportBtn_Click exports the shown grid using the
 * state saved in session.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Trirand.Web.UI.WebControls;
using DsmsWebProject.common;

namespace DsmsWebProject.manage.system
{
    public class sqlInfo : CommonPage
    {
        protected HtmlHead Head1;
        protected HtmlForm frmMain;
        protected JQGrid JQGrid_SQL;
        protected HtmlGenericControl shMsg;
        protected LinkButton ExportBtn;

        DbHelper dbHelper = new DbHelper();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (JQGrid_SQL.AjaxCallBackMode != AjaxCallBackMode.RequestData)
            {
                // Saved on non-data requests for the export. The session key is shared with the
                // other grid pages.
                Session["gridFilterPageState"] = JQGrid_SQL.GetState();
            }

            GetGrantSettings();

            string strSQL = "";
            if (Request["select"] != null) strSQL = Request["select"];

            // Only a query runs here: a statement that starts with select and holds no word that writes or runs other code.
            if (strSQL != "" && !Regex.IsMatch(strSQL, @"^\s*select\b(?!.*\b(insert|update|delete|merge|truncate|drop|alter|create|into|exec|execute|grant|revoke|deny)\b)", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                // For example, select * from a passes, while select * into b from a and any text
                // starting with delete are rejected. The check ignores case, and with Singleline
                // the banned-word scan also crosses line breaks.
                shMsg.InnerHtml = "只能执行查询(select)语句.";
                strSQL = "";
            }
            if (strSQL != "") BindJQGridData(strSQL);   
        }



        #region//自定义方法集合
        protected void GetGrantSettings()
        {
            if (Session["flash_userno"] == null)
            {
                // parent.parent sends the window two frame levels up to the login page.
                Response.Write("<script>alert('获取登录用户信息失败，请退出系统重新登录!');parent.parent.location.href='../self/login.aspx';</script>");
                Response.End();
            }
            else
            {


                int curCode = Convert.ToInt32(Session["flash_granttype"].ToString());
                if (curCode !=32768)	//非管理员跳转到无权限操作页面
                {
                    Response.Redirect("../../error/NoRight.htm");
                }


            }
        }
        //自定义 数据绑定 方法
        private void BindJQGridData(string dynSQL)
        {
            DataTable dt = dbHelper.getDataTable(dynSQL);

            // Columns from an earlier binding are dropped so that the grid matches only this
            // query's result.
            JQGrid_SQL.Columns.Clear();
            // An empty result and a failed query both hide the grid, and the helper's error text
            // is shown instead.
            if (dt.Rows.Count < 1)
            {
                JQGrid_SQL.Visible = false;
                shMsg.InnerHtml = dbHelper.error;
            }
            else
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // Each result column becomes a left-aligned, fixed-width column titled by its
                    // own name, which cannot be searched or edited.
                    JQGridColumn myCol = new JQGridColumn();
                    myCol.DataField = dt.Columns[i].ColumnName;
                    myCol.HeaderText = dt.Columns[i].ColumnName;
                    myCol.Searchable = false;
                    myCol.Editable = false;
                    myCol.TextAlign = Trirand.Web.UI.WebControls.TextAlign.Left;
                    myCol.FixedWidth = true;

                    JQGrid_SQL.Columns.Add(myCol);
                }
                JQGrid_SQL.DataSource = dt;
                JQGrid_SQL.DataBind();
            }
        }


        protected void ExportBtn_Click(object sender, EventArgs e)
        {
            JQGridState State = Session["gridFilterPageState"] as JQGridState;

            JQGrid_SQL.ExportSettings.ExportDataRange = ExportDataRange.All;
            JQGrid_SQL.ExportToExcel("超级查询SQL导出结果.xls", State);
        }
        #endregion
    }
}
