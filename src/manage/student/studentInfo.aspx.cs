/*
 * Shows active student records in a jqGrid and lets the grid toolbar add, edit, soft-delete and
 * export them. Each request first saves the grid state to session. It then checks the grant level,
 * fills the lookup drop-downs and rebinds the grid, and last hooks the row and search handlers,
 * which build SQL strings from the posted row fields. A field name is used only when IsColumnName
 * accepts it, each value goes through SqlText, and ToStudentNo turns student numbers into numbers.
 * ExportBtn_Click reads the saved state back to export the filtered rows.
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

namespace DsmsWebProject.manage.student
{
    public class studentInfo : CommonPage
    {
        protected HtmlForm MainForm;
        protected JQGrid JQGrid;
        protected DropDownList deptNoList_Edit;
        protected DropDownList empNoList_Edit;
        protected JQDatePicker DatePicker_Edit;
        protected JQDatePicker DatePicker_Search;
        protected DropDownList carTypeList_Edit;
        protected DropDownList carTypeList_Search;
        protected LinkButton ExportBtn;

        DbHelper dbHelper = new DbHelper();

        protected void Page_Load(object sender, EventArgs e)
        {
            // save old state
            if (JQGrid.AjaxCallBackMode != AjaxCallBackMode.RequestData)
            {
                // The state is stored on full posts and other callbacks but not on data requests,
                // so ExportBtn_Click exports with the state from the page's last non-data request.
                // The other grid pages write the same session key, so whichever page loaded last
                // wins.
                Session["gridFilterPageState"] = JQGrid.GetState();
            }

            GetGrantSettings();    //获取用户操作权限设置

            BindJQGridBaseData();  //绑定基础数据
            BindJQGridData();      //绑定JQGrid
            

            // Handlers are attached on every request because event wiring made in code is not kept
            // between requests. They fire later in the page life cycle, after the grid is bound.
            JQGrid.RowAdding += new JQGrid.JQGridRowAddEventHandler(this.JQGrid_RowAdding);       //添加操作: 
            JQGrid.RowEditing += new JQGrid.JQGridRowEditEventHandler(this.JQGrid_RowEditing);        //编辑操作: 
            JQGrid.RowDeleting += new JQGrid.JQGridRowDeleteEventHandler(this.JQGrid_RowDeleting); //删除操作
            JQGrid.Searching += new JQGrid.JQGridSearchEventHandler(JQGrid_Searching);
        }



        #region//自定义方法集合
        protected void GetGrantSettings()
        {
            // Grant level from session: below 4 the user goes to the no-right page, and 32768
            // keeps the full toolbar. Any other value of 4 or more may view and export but loses
            // the add, edit and delete buttons.
            int curCode = Convert.ToInt32(Session["flash_granttype"].ToString());
            if (curCode < 4)
            {
                Response.Redirect("../../error/NoRight.htm");
                return;//负责管理员退出该方法.防止代码继续运行导致出错
            }
            if (curCode != 32768)
            {
                JQGrid.ToolBarSettings.ShowAddButton = false;
                JQGrid.ToolBarSettings.ShowDeleteButton = false;
                JQGrid.ToolBarSettings.ShowEditButton = false;
            }
        }
        protected void BindJQGridBaseData()
        { 
            DataRow dr;
            //驾驶证准驾车型
            DataTable dt = dbHelper.getDataTable("select codeStr as codeValue,codeText as codeName from coderef where colName='carType' order by rowIndex");
            // The table is copied before the [All] row is added. That way the edit list offers
            // only real car types, while the search list starts with the [All] choice that
            // JQGrid_Searching ignores.
            DataTable bak_dt = dt.Copy();       //查询时使用
            dr = dt.NewRow();
            dr["codeValue"] = "[All]";
            dr["codeName"] = "[所有]";
            dt.Rows.InsertAt(dr, 0);
            carTypeList_Search.DataSource = dt; carTypeList_Search.DataBind();
            carTypeList_Edit.DataSource = bak_dt; carTypeList_Edit.DataBind();

            //部门
            DataTable dept_dt = dbHelper.getDataTable("select deptNo codeValue,deptName codeName from deptInfo where deptNo>0 and status=1 order by deptNo,deptName");
            deptNoList_Edit.DataSource = dept_dt; deptNoList_Edit.DataBind();


            //员工
            DataTable emp_dt = dbHelper.getDataTable("select empNo codeValue,empName codeName from empInfo where empNo>0 and status=1 and granttype<32768 order by empNo,empName");
            empNoList_Edit.DataSource = emp_dt; empNoList_Edit.DataBind();
        }
        protected void BindJQGridData()
        {
            // Rows that JQGrid_RowDeleting has marked with status 0 drop out here.
            DataTable dt = dbHelper.getDataTable("select * from studentInfo where studentNo>0 and status=1 order by deptNo,empNo,studentNo");

            JQGrid.DataSource = dt;
            JQGrid.DataBind();
        }

        //快捷搜索 事件: 如果选择 [All]或-999则忽略
        protected void JQGrid_Searching(object sender, JQGridSearchEventArgs e)
        {
            // Cancelling the search leaves the grid unfiltered on that field, so picking [All]
            // shows every car type.
            if (e.SearchString == "[All]" || e.SearchString == "-999")
                e.Cancel = true;
        }
        //学生基本信息 添加: 
        protected void JQGrid_RowAdding(object sender, JQGridRowAddEventArgs e)
        {
            string sqlStr = "";
            string strValue = "", strField = "";
            // Builds matching column and value lists, with each item prefixed by a comma. For
            // fields a and b with values 1 and x'y, the result is a,b and '1','x''y'.
            for (int i = 0; i < e.RowData.AllKeys.Length; i++)
            {
                string keyName = e.RowData.Keys[i].ToLower();
                string keyValue = e.RowData[i].ToString();
                if (keyName.ToLower() == "oper" || keyName.ToLower() == "id")
                {
                    continue;
                }
                // A key is placed into the SQL text as is, so only names made of letters, digits
                // and underscores are kept.
                if (!IsColumnName(keyName))
                {
                    continue;
                }

                strField += "," + keyName;
                strValue += ",'" + SqlText(keyValue) + "'";
            }
            // Drops the leading comma. At least one field must survive the filters, since
            // Substring(1) on an empty string throws.
            strField = strField.Substring(1);
            strValue = strValue.Substring(1);

            sqlStr = "insert into studentInfo(" + strField + ")values(" + strValue + ")";
            // A result below 1 counts as failure, and the helper's error text is shown in the
            // grid's edit dialog.
            if (dbHelper.executeSQL(sqlStr) < 1)
            {
                JQGrid.ShowEditValidationMessage(dbHelper.error);
            }
        }
        //学生基本信息 编辑: 
        protected void JQGrid_RowEditing(object sender, JQGridRowEditEventArgs e)
        {
            string sqlstr = "";
            int i = 0;
            while (i < e.RowData.AllKeys.Length)
            {
                string keyName = e.RowData.Keys[i].ToLower();
                string keyValue = e.RowData[i].ToString();
                // studentNo is left out of the SET list because it identifies the row in the WHERE
                // clause.
                if (keyName.ToLower() == "studentno" || keyName.ToLower() == "id" || !IsColumnName(keyName))
                {
                    i = i + 1;
                    continue;
                }

                sqlstr = sqlstr + "," + keyName + "='" + SqlText(keyValue) + "'";
                i = i + 1;
            }
            sqlstr = sqlstr.Substring(1);

            // The number is appended after a literal 0, so studentNo 125 gives studentno=0125,
            // which SQL reads as 125. A value that fails to parse gives 0 and so studentno=00.
            sqlstr = sqlstr + " where studentno=0" + ToStudentNo(e.RowData["studentNo"]);
            sqlstr = "update studentInfo set " + sqlstr;

            if (dbHelper.executeSQL(sqlstr) < 1)
            {
                JQGrid.ShowEditValidationMessage(dbHelper.error);
            }
        }
        //学生基本信息 删除: 
        protected void JQGrid_RowDeleting(object sender, JQGridRowDeleteEventArgs e)
        {
            // RowKey holds one key, or several comma-separated keys when more rows are selected.
            // Each row is marked with status 0 instead of being removed, and the results are not
            // checked.
            string[] arr = e.RowKey.Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
            string sqlstr = "update studentInfo set status=0 where studentNo=0" + ToStudentNo(arr[i]);
            dbHelper.executeSQL(sqlstr);
            }
       }

        private static long ToStudentNo(string value)
        {
            long no;
            // Returns 0 when the text is null or not a whole number, because TryParse leaves the
            // out value at 0 when it fails.
            long.TryParse(value, out no);
            return no;
        }

        private static bool IsColumnName(string name)
        {
            return Regex.IsMatch(name, @"^\w+$");
        }

        private static string SqlText(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal. A null
            // value passes through, and the concatenation then adds nothing between the quotes.
            return value == null ? value : value.Replace("'", "''");
        }



        protected void ExportBtn_Click(object sender, EventArgs e)
        {
            JQGridState State = Session["gridFilterPageState"] as JQGridState;
            
            // Filtered exports only the rows that match the filters held in the saved state.
            JQGrid.ExportSettings.ExportDataRange = ExportDataRange.Filtered;
            JQGrid.ExportToExcel("学员基本信息表.xls", State);
        }
        #endregion

    }
}
