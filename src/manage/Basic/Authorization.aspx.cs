/*
 * Lets an administrator grant menu entries to a user group and revoke them. The first load fills
 * the group list, the full menu grid and the selected group's granted entries in GridView2. Later
 * postbacks do one of three things: filter the menu grid by type, copy checked menu rows into
 * GROUPMENU for the selected group, or delete checked GROUPMENU rows. All SQL is built from
 * strings and run through SqlServerHelper. The selected value of DropDownListGroup is the shared
 * state that every grant, revoke and GridView2 refresh reads.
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

namespace DsmsWebProject.manage.Basic
{
    public class Authorization : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected DropDownList DropDownListGroup;
        protected DropDownList DropDownListType;
        protected Button ButtonYan;
        protected GridView GridView1;
        protected Button UserLic;
        protected GridView GridView2;
        protected Button Btn_add;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding runs only on the first request, so the group selection and the checked rows
            // posted back reach the click handlers instead of being replaced by a fresh bind.
            if (!IsPostBack)
            {
                BindGroup();
                BindMenu();
                // BindGroupMenu reads DropDownListGroup.SelectedValue, so it has to follow
                // BindGroup; after that bind the value is the first group's ID, or an empty string
                // when USER_GROUP has no rows.
                BindGroupMenu();
            }
        }
        private void BindGroup()
        {
            string strSql = "select t.ID,t.GROUPNAME from USER_GROUP t ";
            DataSet objDataSet = SqlServerHelper.GetDataSet(strSql);
            DropDownListGroup.DataTextField = "GROUPNAME";
            DropDownListGroup.DataValueField = "ID";
            DropDownListGroup.DataSource = objDataSet.Tables[0];
            DropDownListGroup.DataBind();
        }
        private void BindMenu()
        {
            string strSql = "select * from menu order by AUTHORITYNAME";
            DataSet objDataSet = SqlServerHelper.GetDataSet(strSql);
            DataView dv = objDataSet.Tables[0].DefaultView;
            GridView1.DataSource = dv;
            GridView1.DataBind();
        }
        private void BindMenu2(string Vtype)
        {
            // A null type yields typeid = '' because concatenating null adds nothing; otherwise
            // single quotes are doubled so the value stays inside the SQL string literal, e.g. O'B
            // becomes O''B.
            string strSql = "select * from menu where typeid='" + (Vtype == null ? null : Vtype.Replace("'", "''")) + "' order by AUTHORITYNAME";
            DataSet objDataSet = SqlServerHelper.GetDataSet(strSql);
            DataView dv = objDataSet.Tables[0].DefaultView;
            GridView1.DataSource = dv;
            GridView1.DataBind();
        }
        private void BindGroupMenu()
        {
            string strSql = "select * from groupmenu where groupid ='" + DropDownListGroup.SelectedValue.Replace("'", "''") + "'";
            DataSet objDataSet = SqlServerHelper.GetDataSet(strSql);
            DataView dv = objDataSet.Tables[0].DefaultView;
            GridView2.DataSource = dv;
            GridView2.DataBind();
        }
        /// <summary>
        /// Refreshes the selected group's granted entries and narrows the menu grid to the chosen
        /// type, so both grids match the current group and type before anything is granted.
        /// </summary>
        protected void ButtonYan_Click(object sender, EventArgs e)
        {
            BindGroupMenu();
            string Vtype = DropDownListType.SelectedValue;
            BindMenu2(Vtype);
        }
        protected void UserLic_Click(object sender, EventArgs e)
        {
            CheckBox selectCB;
            // Walks every menu row; the cell indexes below tie this code to the grid's column
            // order, with the checkbox in cell 0 and the menu ID in cell 4.
            for (int i = 0; i <= this.GridView1.Rows.Count - 1; i++)
            {
                string strSql = "";
                selectCB = (CheckBox)this.GridView1.Rows[i].Cells[0].FindControl("mCk1");

                if (selectCB.Checked)
                {
                    string GroupID = DropDownListGroup.SelectedValue;
                    string AUTHORITYID = GridView1.Rows[i].Cells[4].Text;//menuid
                    string AUTHORITYNAME = GridView1.Rows[i].Cells[1].Text;
                    string WEBURL = GridView1.Rows[i].Cells[2].Text;
                    string TARGET = GridView1.Rows[i].Cells[3].Text;
                    string englishname = GridView1.Rows[i].Cells[5].Text;//等于menu种的englishname
                    string engtype = GridView1.Rows[i].Cells[6].Text;

                    // Grants a menu only when the group does not already hold that AUTHORITYID, so
                    // re-checking a granted entry inserts nothing; such a row goes straight to the
                    // next row through continue, skipping the try block and its rebind.
                    if (int.Parse(SqlServerHelper.RunSqlReturn("select count(*) from GROUPMENU  where GROUPID='" + GroupID.Replace("'", "''") + "' and AUTHORITYID='" + AUTHORITYID.Replace("'", "''") + "'")) < 1)
                    {
                        strSql = "insert into GROUPMENU(GROUPID,WEBURL,AUTHORITYNAME,AUTHORITYID,Englishname,MENUTYPE,Engtype)  VALUES('" + GroupID.Replace("'", "''") + "','" + WEBURL.Replace("'", "''") + "','" + AUTHORITYNAME.Replace("'", "''") + "', '" + AUTHORITYID.Replace("'", "''") + "','" + TARGET.Replace("'", "''") + "','" + englishname.Replace("'", "''") + "','" + engtype.Replace("'", "''") + "')";
                    }
                    else
                    {
                        continue;
                    }
                }
                // Unchecked rows arrive with an empty strSql, so no SQL runs, but the finally
                // block still rebinds GridView2 once per row; a negative ExecuteCmd result or an
                // exception shows the failure message.
                try
                {
                    if (strSql != "" && SqlServerHelper.ExecuteCmd(strSql) < 0) SqlServerHelper.Message(this, "操作失败!");
                }
                catch
                {
                    SqlServerHelper.Message(this, "操作失败!");
                }
                finally
                {
                    BindGroupMenu();
                }
            }
            // Message shows only the first message of a page, so a failure above wins over this.
            SqlServerHelper.Message(this, "操作成功!");
            // Clears every checked menu box after the grant so the grid comes back unchecked.
            CheckNone_G1();
        }
        private void CheckNone_G1()
        {
            CheckBox selectCB;
            for (int i = 0; i <= this.GridView1.Rows.Count - 1; i++)
            {
                selectCB = (CheckBox)this.GridView1.Rows[i].Cells[0].FindControl("mCk1");
                if (selectCB.Checked)
                {
                    selectCB.Checked = false;
                }
            }
        }
        protected void CancleLic_Click(object sender, EventArgs e)
        {
            CheckBox selectCB;
            string GroupID = DropDownListGroup.SelectedValue;
            for (int i = 0; i <= this.GridView2.Rows.Count - 1; i++)
            {
                string strSql = "";
                // For each checked granted row, deletes the GROUPMENU row whose ID equals the text
                // in cell 4 of that row.
                selectCB = (CheckBox)this.GridView2.Rows[i].Cells[0].FindControl("mCk2");
                if (selectCB.Checked)
                {
                    string AUTHORITYID = GridView2.Rows[i].Cells[4].Text;
                    strSql = "delete from groupmenu  where ID ='" + AUTHORITYID.Replace("'", "''") + "'  ";
                    SqlServerHelper.ExecuteCmd(strSql);

                }
                try
                {
                }
                catch
                {
                    SqlServerHelper.Message(this, "操作失败!");
                }
                finally
                {
                    SqlServerHelper.Message(this, "操作成功!");
                }
            }
            // Unchecks the granted rows and rebinds GridView2 so the revoked entries disappear
            // from the list.
            CheckNone_G2();
            BindGroupMenu();
        }
        private void CheckNone_G2()
        {
            CheckBox selectCB;
            for (int i = 0; i <= this.GridView2.Rows.Count - 1; i++)
            {
                selectCB = (CheckBox)this.GridView2.Rows[i].Cells[0].FindControl("mCk2");
                if (selectCB.Checked)
                {
                    selectCB.Checked = false;

                }
            }
        }
    }
}
