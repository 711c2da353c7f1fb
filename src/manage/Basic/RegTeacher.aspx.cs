/*
 * Code-behind for a teacher registration page. On the first load it fills the college, department
 * and title drop-downs and lists every teacher by name. A view-state query string holds the grid's
 * current query, so each postback can rerun it through BindTeacher. Saving builds an insert from
 * the form fields, checks tid and tname for duplicates, runs the insert, then narrows the grid to
 * the entered tid. The search button rewrites the query with a name filter, and selecting a grid
 * row either updates that teacher or, when its name box is empty, deletes it.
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
using System.Data.SqlClient;

namespace DsmsWebProject.manage.Basic
{
    public partial class RegTeacher : System.Web.UI.Page
    {
        /// <summary>
        /// Kept in view state rather than a field so the query survives postbacks; reads as an
        /// empty string before anything is stored.
        /// </summary>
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
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Lists are bound only on the first request; on postbacks view state keeps their
                // items and the user's choice.
                BindKm();
                // Must be set before BindTeacher, which reads SearchStr to pick its rows.
                SearchStr = "select * from teacher order by tname";
                BindTeacher();
            }
        }
        private void BindKm()
        {


            string strsql = "select * from coll ";
            DataTable dt = SqlServerHelper.GetDataTable(strsql);
            // Ids are the values and names the texts; ButtonSave later reads this list's text, not
            // its value.
            DropDownListColl.DataValueField = "collid";
            DropDownListColl.DataTextField = "coll";
            DropDownListColl.DataSource = dt;
            DropDownListColl.DataBind();


            string strsql1 = "select * from department ";
            DataTable dt1 = SqlServerHelper.GetDataTable(strsql1);
            DropDownListDEPT.DataValueField = "deptid";
            DropDownListDEPT.DataTextField = "dept";
            DropDownListDEPT.DataSource = dt1;
            DropDownListDEPT.DataBind();

            string strsql2 = "select * from SPTES_DICTIONARYITEM where TYPECODE='ZC'";
            DataTable dt2 = SqlServerHelper.GetDataTable(strsql2);
            DropDownListZC.DataValueField = "itemcode";
            DropDownListZC.DataTextField = "ITEMNAME";
            DropDownListZC.DataSource = dt2;
            DropDownListZC.DataBind();
            // Inserted after DataBind so the bind does not drop it; a string item gets equal text
            // and value, which lets ButtonSave spot the placeholder through SelectedValue.
            DropDownListZC.Items.Insert(0, "-请选择-");

            
        }


        private void BindTeacher()
        {
            // Runs whatever query SearchStr currently holds; handlers that change data or filters
            // call this afterwards to refresh the grid.
            GridView1.DataSource = SqlServerHelper.GetDataTable(SearchStr);
            GridView1.DataBind();
        }
        /// <summary>
        /// Treats the grid's select command as save-or-delete for the chosen row: a non-empty name
        /// box updates SUR_GROUP and tname, and an empty one deletes the row by its hidden ID.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            HiddenField HidId = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("HidId");
            TextBox mDate = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mDate");
            DropDownList DropDownListJXJ = (DropDownList)GridView1.Rows[e.NewSelectedIndex].FindControl("DropDownListJXJ");
          
        
            try
            {
                string strid = HidId.Value;
                string strgroup = DropDownListJXJ.SelectedValue;   
                string strmDate = mDate.Text;   
                if (strmDate != "" && strmDate != null)
                {
                    
                    // int.Parse keeps the group and id numeric in the SQL, and a non-numeric value
                    // throws into the catch below; quotes in the name are doubled so they stay
                    // inside the literal, e.g. O'Neil becomes O''Neil.
                    string strsql = "update Teacher set SUR_GROUP=" + int.Parse(strgroup) + ",tname='" + strmDate.Replace("'", "''") + "'  where ID=" + int.Parse(strid) + " ";
                    SqlServerHelper.ExecuteCmd(strsql);
                    BindTeacher();
                }
                else
                {
                    string strsql = "delete from Teacher where  ID=" + int.Parse(strid);
                    SqlServerHelper.ExecuteCmd(strsql);
                    SqlServerHelper.Message(this, "删除成功!");
                }
                BindTeacher();

            }
            catch
            {
                // Any exception from parsing, a missing control or the database ends here with
                // only a message; nothing is rethrown.
                SqlServerHelper.Message(this, "操作失败!");
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }
        public DataSet ddlbindRole()
        {
            DataSet ds = SqlServerHelper.GetDataSet("select * from USER_GROUP ");
            return ds;
        }
        public DataSet ddlbindKM()
        {
            DataSet ds = SqlServerHelper.GetDataSet("select * from course  ");
            return ds;
        }
        /// <summary>
        /// Reads every form field and builds the insert first, then checks tid and tname against
        /// existing rows before running it.
        /// </summary>
        protected void ButtonSave_Click(object sender, EventArgs e)
        {
            string gh = TextBoxGH.Text;
            string xm = TextBoxName.Text;
            string xb = DropDownListSex.SelectedValue;
            string tel = TextBoxtEL.Text;
            string js = TextBox1.Text;
            string pwd = TextBoxPwd.Text;
            string dept = DropDownListDEPT.SelectedValue;
            string email = TextBoxEmail.Text;
            // The college is stored by its display text, while the department and title are stored
            // by their value fields.
            string coll =DropDownListColl.SelectedItem.Text;
            string zc = DropDownListZC.SelectedValue;
            string bg = TextBoxRoom.Text;
           
            string strsql = "insert into teacher(tid,tname,tsex,tcoll,ttel,temail,tbelong,thonor,taddress,PWD,tdire) ";
            // Values follow the column list in order, so js goes into tdire, bg into taddress and
            // zc into thonor.
            strsql += "values('" + gh.Replace("'", "''") + "','" + xm.Replace("'", "''") + "','" + xb.Replace("'", "''") + "','" + coll.Replace("'", "''") + "','" + tel.Replace("'", "''") + "','" + email.Replace("'", "''") + "','" + dept.Replace("'", "''") + "','" + zc.Replace("'", "''") + "','" + bg.Replace("'", "''") + "','" + pwd.Replace("'", "''") + "','" + js.Replace("'", "''") + "')";
            int count = 0;
          
            
           // RunSqlReturn's text result is parsed as a row count; any row with the same tid stops
           // the save here.
           count = int.Parse(SqlServerHelper.RunSqlReturn("select count(*) from teacher where tid='" + gh.Replace("'", "''") + "'"));
            if (count > 0)
            {

                SqlServerHelper.Message(this, "工号重复，请认真审核!");
            }
            else
            {
                // A name match only shows a message; execution continues to the placeholder check
                // and the insert.
                count = int.Parse(SqlServerHelper.RunSqlReturn("select count(*) from teacher where tname='" + xm.Replace("'", "''") + "'"));
                if (count > 0)
                {                     

                    SqlServerHelper.Message(this, "名字重复，请认真审核!");
                }
                // Compares against the placeholder inserted in BindKm; when no real title is
                // picked the save stops here.
                if (zc.Equals("-请选择-"))
                {
                    SqlServerHelper.Message(this, "请选择科目!");
                    return;
                }



                try
                {
                    // A result below zero counts as failure; any other value, zero included,
                    // reports success.
                    SqlServerHelper.Message(this, SqlServerHelper.ExecuteCmd(strsql) < 0 ? "操作失败!" : "操作成功!");
                    
                }
                catch
                {
                    SqlServerHelper.Message(this, "操作失败!");
                }
                finally
                {
                    // Runs in finally, so even after a failed insert the grid is narrowed to rows
                    // with the entered tid.
                    SearchStr = "select * from teacher where tid='" + gh.Replace("'", "''") + "'";
                    BindTeacher();
                }

              
            }
         }
        
        protected void Button1_Click(object sender, EventArgs e)
        {
            // This local shadows the property, which the last line sets through this.SearchStr.
            // "1=1" lets filters start with "and"; e.g. name abc gives "... where 1=1  and tname
            // like '%abc%' order by tname", and an empty box gives like '%%', matching every
            // teacher.
            string SearchStr = "select * from teacher  where 1=1";
            string tname = TextBoxName.Text;
            SearchStr += "  and tname like '%" + tname.Replace("'", "''") + "%'";
            this.SearchStr = SearchStr + " order by tname";
            BindTeacher();
        }
    }
}
