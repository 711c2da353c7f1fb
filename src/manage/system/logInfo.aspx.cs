/*
 * Lists system log rows newest first in a jqGrid and lets an administrator delete and export them;
 * no add or edit handler is hooked. Each request saves the grid state to session and checks
 * access. It then binds the grid from the SQL fields and hooks the delete handler.
 */
using System;
using System.Data;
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
    public class logInfo : CommonPage
    {
        protected HtmlHead Head1;
        protected HtmlForm MainForm;
        protected DropDownList ddlType;
        protected Button btnSearch;
        protected JQGrid JQGrid_SysLog;
        protected LinkButton ExportBtn;

        DbHelper dbHelper = new DbHelper();

        /// <summary>
        /// This is the key column that the delete handler matches.
        /// </summary>
        string primaryKeyName = "logNo";
        string BindBaseSQL = "select * from sysLogInfo";
        string WhereSQL = "";
        /// <summary>
        /// Sorting by descending logNo puts the newest entries first.
        /// </summary>
        string OrderSQL = "order by logNo desc";

        protected void Page_Load(object sender, EventArgs e)
        {
            // save old state
            if (JQGrid_SysLog.AjaxCallBackMode != AjaxCallBackMode.RequestData)
            {
                Session["gridFilterPageState"] = JQGrid_SysLog.GetState();
            }

            GetGrantSettings();           //获取用户操作权限设置

            BindJQGridBaseData();
            BindJQGridData(BindBaseSQL + " " + WhereSQL + " " + OrderSQL);       

            JQGrid_SysLog.RowDeleting += new JQGrid.JQGridRowDeleteEventHandler(this.JQGrid_SysLog_RowDeleting);       //删除操作: 
        }



        #region//自定义方法集合
        protected void GetGrantSettings()
        {
            if (Session["flash_userno"] == null)
            {
                // A missing user number shows an alert, sends the parent window to the login page
                // and ends the request.
                Response.Write("<script>alert('获取登录用户信息失败，请退出系统重新登录!');parent.location.href='../self/login.aspx';</script>");
                Response.End();
            }
            else
            {


                int curCode = Convert.ToInt32(Session["flash_granttype"].ToString());
                if (curCode != 32768)//非管理员跳转到无权限操作页面
                {
                    Response.Redirect("../../error/NoRight.htm");
                }


            }
        }
        protected void BindJQGridBaseData()
        {
           
        }
        protected void BindJQGridData(string BindSQL)
        {
            DataTable dt = dbHelper.getDataTable(BindSQL);

            JQGrid_SysLog.DataSource = dt;
            JQGrid_SysLog.DataBind();
        }



        //系统日志管理 删除: 
        protected void JQGrid_SysLog_RowDeleting(object sender, JQGridRowDeleteEventArgs e)
        {
            // Several selected rows arrive as one comma-separated key. Each key gets its own
            // DELETE with single quotes doubled, and the results are not checked. Keys 7,8 give
            // two statements, ending logNo='7' and logNo='8'.
            string[] arr = e.RowKey.Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
                string sqlstr = "delete sysLogInfo where " + primaryKeyName + "='" + arr[i].Replace("'", "''") + "'";
                dbHelper.executeSQL(sqlstr);
            }
        }




        protected void ExportBtn_Click(object sender, EventArgs e)
        {
            JQGridState State = Session["gridFilterPageState"] as JQGridState;
            
            // Exports all rows rather than only the filtered ones.
            JQGrid_SysLog.ExportSettings.ExportDataRange = ExportDataRange.All;
            JQGrid_SysLog.ExportToExcel("系统操作日志.xls", State);
        }
        #endregion

    }
}
