/*
 * Lets an administrator maintain the coderef table in a jqGrid: add, edit, delete and export rows.
 * On each request the page saves the grid state to session and checks access. It then binds the
 * grid from SQL assembled from the BindBaseSQL, WhereSQL and OrderSQL fields, and hooks the row
 * handlers last. The add and edit handlers store every value in upper case and find rows by the
 * column named in primaryKeyName. The student page reads its car type list from this table.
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
    public class codeInfo : CommonPage
    {
        protected HtmlHead Head1;
        protected HtmlForm MainForm;
        protected DropDownList ddlType;
        protected Button btnSearch;
        protected JQGrid JQGrid_CodeRef;
        protected LinkButton ExportBtn;

        DbHelper dbHelper = new DbHelper();

        /// <summary>
        /// This is the column the edit and delete handlers use in their WHERE clauses, and edits
        /// never change it.
        /// </summary>
        string primaryKeyName = "colNo";
        string BindBaseSQL = "select * from coderef";
        string WhereSQL = "";
        /// <summary>
        /// With WhereSQL empty, the bound query is select * from coderef  order by colName; the
        /// extra space changes nothing.
        /// </summary>
        string OrderSQL = "order by colName";

        protected void Page_Load(object sender, EventArgs e)
        {
            // save old state
            if (JQGrid_CodeRef.AjaxCallBackMode != AjaxCallBackMode.RequestData)
            {
                // Saved only on non-data requests, for ExportBtn_Click. The session key is shared
                // with the other grid pages.
                Session["gridFilterPageState"] = JQGrid_CodeRef.GetState();
            }

            GetGrantSettings();           //获取用户操作权限设置

            BindJQGridBaseData();
            BindJQGridData(BindBaseSQL + " " + WhereSQL + " " + OrderSQL);

            JQGrid_CodeRef.RowAdding += new JQGrid.JQGridRowAddEventHandler(this.JQGrid_CodeRef_RowAdding);       //添加操作: 
            JQGrid_CodeRef.RowEditing += new JQGrid.JQGridRowEditEventHandler(this.JQGrid_CodeRef_RowEditing);        //编辑操作: 
            JQGrid_CodeRef.RowDeleting += new JQGrid.JQGridRowDeleteEventHandler(this.JQGrid_CodeRef_RowDeleting); //删除操作
        }



        #region//自定义方法集合
        protected void GetGrantSettings()
        {
            if (Session["flash_userno"] == null)
            {
                // A missing user number writes a script that shows an alert and sends the parent
                // window to the login page. Response.End then stops the request, so nothing below
                // runs.
                Response.Write("<script>alert('获取登录用户信息失败，请退出系统重新登录!');parent.location.href='../self/login.aspx';</script>");
                Response.End();
            }
            else
            {
               

                int curCode = Convert.ToInt32(Session["flash_granttype"].ToString());
                if (curCode != 32768)//非管理员跳转到无权限操作页面
                {
                    // Redirect ends the response, so the grid is never bound for any other grant
                    // level.
                    Response.Redirect("../../error/NoRight.htm");
                }
     

            }
        }
        /// <summary>
        /// This method has no body, so it binds nothing.
        /// </summary>
        protected void BindJQGridBaseData()
        {
        }
        protected void BindJQGridData(string BindSQL)
        {
            DataTable dt = dbHelper.getDataTable(BindSQL);

            JQGrid_CodeRef.DataSource = dt;
            JQGrid_CodeRef.DataBind();
        }
 


        //数据字典 添加: 
        protected void JQGrid_CodeRef_RowAdding(object sender, JQGridRowAddEventArgs e)
        {
            string sqlStr = "";
            string strValue = "", strField = "";
            for (int i = 0; i < e.RowData.AllKeys.Length; i++)
            {
                string keyName = e.RowData.Keys[i].ToLower();
                // Values are lower-cased here and upper-cased before saving, so every stored value
                // is in upper case: a posted Car is stored as 'CAR'.
                string keyValue = e.RowData[i].ToLower();
                if (keyName.ToLower() == "oper" || keyName.ToLower() == "id")
                {
                    continue;
                }
                // Only names made of word characters are put into the SQL text.
                if (!IsColumnName(keyName))
                {
                    continue;
                }

                strField += "," + keyName;
                strValue += ",'" + SqlText(keyValue.ToUpper()) + "'";
            }
            // Removes the leading commas, so the posted row must keep at least one field.
            strField = strField.Substring(1);
            strValue = strValue.Substring(1);

            

            sqlStr = "insert into coderef(" + strField + ")values(" + strValue + ")";
            if (dbHelper.executeSQL(sqlStr) < 1)
            {
                JQGrid_CodeRef.ShowEditValidationMessage(dbHelper.error);
            }
        }
        //数据字典 编辑: 
        protected void JQGrid_CodeRef_RowEditing(object sender, JQGridRowEditEventArgs e)
        {
            string sqlstr = "";
            int i = 0;
            while (i < e.RowData.AllKeys.Length)
            {
                string keyName = e.RowData.Keys[i].ToLower();
                string keyValue = e.RowData[i].ToLower();
                // The key column and the grid's id field are kept out of the SET list.
                if (keyName.ToLower() == primaryKeyName.ToLower() || keyName.ToLower() == "id" || !IsColumnName(keyName))
                {
                    i = i + 1;
                    continue;
                }

                sqlstr = sqlstr + "," + keyName + "='" + SqlText(keyValue.ToUpper()) + "'";
                i = i + 1;
            }
            sqlstr = sqlstr.Substring(1);

            // The key value is read from the row as posted, without the case change, and its
            // quotes are doubled.
            sqlstr = sqlstr + " where " + primaryKeyName + "='" + SqlText(e.RowData[primaryKeyName]) + "'";
            sqlstr = "update coderef set " + sqlstr;

            if (dbHelper.executeSQL(sqlstr) < 1)
            {
                JQGrid_CodeRef.ShowEditValidationMessage(dbHelper.error);
            }
        }
        //数据字典 删除: 
        protected void JQGrid_CodeRef_RowDeleting(object sender, JQGridRowDeleteEventArgs e)
        {
            // RowKey is quoted whole rather than split on commas as on the student and log pages,
            // and the result is not checked.
            string sqlstr = "delete coderef where " + primaryKeyName + "='" + SqlText(e.RowKey) + "'";
            dbHelper.executeSQL(sqlstr);
           
        }

        private static bool IsColumnName(string name)
        {
            return Regex.IsMatch(name, @"^\w+$");
        }

        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }




        protected void ExportBtn_Click(object sender, EventArgs e)
        {
            JQGridState State = Session["gridFilterPageState"] as JQGridState;
            
            // All is used here rather than the filtered range.
            JQGrid_CodeRef.ExportSettings.ExportDataRange = ExportDataRange.All;
            JQGrid_CodeRef.ExportToExcel("数据字典表.xls", State);
        }
        #endregion

    }
}
