/*
 * Code-behind for maintaining a two-level code dictionary: type rows in SPTES_DICTIONARYTYPE and
 * item rows in SPTES_DICTIONARYITEM, each item tied to its type by TYPECODE. The grid shows items
 * joined to their type name and is driven by the view-state SearchStr, while DropDownList1 lists
 * the types. The add, query and drop-down handlers rewrite SearchStr and call Bindall to refresh
 * the grid. Selecting a grid row saves its edited name and description or, when the name is blank,
 * deletes the item, keyed by type code plus item code.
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
    public partial class TypeAdd : System.Web.UI.Page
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
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The join on TYPECODE leaves out items with no matching type row and brings in
                // TYPENAME for display.
                SearchStr = "select t.*,y.TYPENAME from SPTES_DICTIONARYITEM t,SPTES_DICTIONARYTYPE y where y.TYPECODE=t.TYPECODE ";
                Bindall();
                // Fills DropDownList1 after the grid; on postbacks view state keeps its items and
                // selection.
                BindBigType();
            }
          
        }
        protected void ButtonBigAdd_Click(object sender, EventArgs e)
        {
            // Code and name are trimmed and upper-cased before storing, so " ab " becomes "AB";
            // the remark only has its ends trimmed.
            string code = TextBoxBcode.Text.Trim().ToUpper();
            string name = TextBoxBdesc.Text.Trim().ToUpper();
            string bz = TextBoxBz.Text.Trim();
            // The insert names no columns, so the three values must match SPTES_DICTIONARYTYPE's
            // column order.
            string strsql = "insert into SPTES_DICTIONARYTYPE values('" + code.Replace("'", "''") + "','" + name.Replace("'", "''") + "','" + bz.Replace("'", "''") + "')";
            try
            {
                SqlServerHelper.ExecuteCmd(strsql);
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }
            finally
            {
                // Rebinding in finally refreshes DropDownList1 whether or not the insert
                // succeeded, so a new type shows up at once.
                BindBigType();
            }
        }
        protected void BtnSmallTypeAdd_Click(object sender, EventArgs e)
        {
            string code = TextBoxScode.Text.Trim().ToUpper();
            string name = TextBoxSdesc.Text.Trim().ToUpper();
            // This remark is stored as typed, without the trim used for the type remark.
            string bz = TextBoxBz0.Text;
            string typeCode = "";
            try
            {
                // If reading the selection throws, the handler returns before building any SQL.
                typeCode = DropDownList1.SelectedValue;
            }
            catch { return; }
            // The new item is filed under the type currently selected in DropDownList1.
            string strsql = "insert into SPTES_DICTIONARYITEM(TYPECODE,itemcode,ITEMNAME,ITEMDESC) values('" + typeCode.Replace("'", "''") + "','" + code.Replace("'", "''") + "','" + name.Replace("'", "''") + "','" + bz.Replace("'", "''") + "')";
            try
            {
                SqlServerHelper.ExecuteCmd(strsql);
            }
            catch
            {
                SqlServerHelper.Message(this, "操作失败!");
            }

            finally
            {
                // Whether the insert succeeded or not, the grid then shows only the items of the
                // chosen type.
                SearchStr = "select t.*,y.TYPENAME from SPTES_DICTIONARYITEM t,SPTES_DICTIONARYTYPE y where y.TYPECODE=t.TYPECODE and t.TYPECODE='" + typeCode.Replace("'", "''") + "'";
                Bindall();
            }
            
           
        }
        private void Bindall()
       {
           // Reruns whatever query SearchStr currently holds.
           DataTable dt = SqlServerHelper.GetDataTable(SearchStr);
           GridView1.DataSource = dt;
           GridView1.DataBind();
       }
        private void BindBigType()
        {
            string strsql = "select * from SPTES_DICTIONARYTYPE t";
            DataTable dt = SqlServerHelper.GetDataTable(strsql);
            
            DropDownList1.DataValueField = "TYPECODE";
            DropDownList1.DataTextField = "TYPENAME";
            DropDownList1.DataSource = dt;
            DropDownList1.DataBind();
        
        }
        /// <summary>
        /// Saves or deletes the chosen item: a non-blank name updates itemname and ITEMDESC, a
        /// blank one deletes the row, and either way the grid is rebound.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            HiddenField HidId = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("HidId");
            TextBox mITEMNAME = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mITEMNAME");
            HiddenField Hidtypecode = (HiddenField)GridView1.Rows[e.NewSelectedIndex].FindControl("Hidtypecode");
            TextBox mBz = (TextBox)GridView1.Rows[e.NewSelectedIndex].FindControl("mBz");
            try
            {
                string strname = mITEMNAME.Text.Trim();
                // HidId holds the item code here, not a numeric key, so it is quoted like the type
                // code.
                string strid = HidId.Value;
                string strtypecode = Hidtypecode.Value;
                string strbz = mBz.Text.Trim();
                // The name is already trimmed, so a box of spaces counts as blank and deletes the
                // item.
                if (strname != "" && strname != null)
                {

                    // Both the type code and the item code must match, since item codes alone can
                    // repeat across types.
                    string strsql = "update SPTES_DICTIONARYITEM set itemname='" + strname.Replace("'", "''") + "',ITEMDESC='" + strbz.Replace("'", "''") + "'  where itemcode='" + strid.Replace("'", "''") + "' and  TYPECODE='" + strtypecode.Replace("'", "''") + "'";
                    try
                    {
                        SqlServerHelper.ExecuteCmd(strsql);
                    }
                    catch
                    {
                        SqlServerHelper.Message(this, "操作失败!");
                    }
                    finally
                    {
                      
                    }
                }
                else
                {

                    string strsql = "delete SPTES_DICTIONARYITEM where TYPECODE='" + strtypecode.Replace("'", "''") + "'  and itemcode='" + strid.Replace("'", "''") + "'";
                    try
                    {
                        SqlServerHelper.ExecuteCmd(strsql);
                    }
                    catch
                    {
                        SqlServerHelper.Message(this, "操作失败!");
                    }
                    finally
                    {
                      
                    }
                }
                // Runs after either branch; database errors there already showed a message, and
                // the outer catch silently drops anything else, such as a missing control.
                Bindall();
            }
            catch
            { 
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
        }
        /// <summary>
        /// Builds a filter from the selected type and the code and name boxes, stores it in
        /// SearchStr and rebinds the grid.
        /// </summary>
        protected void ButtonQry_Click(object sender, EventArgs e)
        {
            string itemCode = TextBoxScode.Text.Trim().ToUpper();
            string SearchStr = "select t.*,y.TYPENAME from SPTES_DICTIONARYITEM t,SPTES_DICTIONARYTYPE y where y.TYPECODE=t.TYPECODE";

         
            string typeCode = "";
            try
            {
                typeCode = DropDownList1.SelectedValue;
            }
            catch { }
          
            if (typeCode != "" && typeCode != null)
            {
                // Wildcards on both sides, so type code ZC also matches any type code that
                // contains ZC.
                SearchStr += "  and t.TYPECODE like '%" + typeCode.Replace("'", "''") + "%'";
            }
            // The check uses the raw text but the clause uses the trimmed value, so a box of
            // spaces adds like '%%', which matches every item.
            if (TextBoxScode.Text != "" && TextBoxScode.Text != null)
            {
                SearchStr += "  and t.itemcode like '%" + itemCode.Replace("'", "''") + "%'";
            }
            string txtName = TextBoxSdesc.Text.Trim();
            if (TextBoxSdesc.Text != "" && TextBoxSdesc.Text != null)
            {
                SearchStr += "  and t.itemname like '%" + txtName.Replace("'", "''") + "%'";
            }


            this.SearchStr = SearchStr;
            Bindall();
        }

        /// <summary>
        /// Refilters the grid to the newly selected type, ignoring the code and name boxes.
        /// </summary>
        protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            string SearchStr = "select t.*,y.TYPENAME from SPTES_DICTIONARYITEM t,SPTES_DICTIONARYTYPE y where y.TYPECODE=t.TYPECODE";
            string typeCode = "";
            try
            {
                typeCode = DropDownList1.SelectedValue;
            }
            catch
            { }
            if (typeCode != "" && typeCode != null)
            {
                SearchStr += "  and t.TYPECODE like '%" + typeCode.Replace("'", "''") + "%'";
            }
        

            this.SearchStr = SearchStr;
            Bindall();
        }
    }
}
