/*
 * Adds commodity records and lists them in a paged GridView that allows row deletion. The first
 * load binds the grid and fills the company list with matching companies. Button1_Click inserts
 * the form values, stamped with the session user name and the current time, then shows an alert
 * and reloads the page. Paging and deleting rebind the grid from tb_Commodity each time.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DsmsWebProject.common;


namespace DsmsWebProject.manage.wmsBasic
{
    public class Commodity_add : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox CommodityName;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox ShortName;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox ProducePlace;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected TextBox Unit;
        protected RequiredFieldValidator RequiredFieldValidator5;
        protected TextBox Specs;
        protected RequiredFieldValidator RequiredFieldValidator6;
        protected TextBox PassNumber;
        protected RequiredFieldValidator RequiredFieldValidator7;
        protected TextBox PassList;
        protected DropDownList CompanyId;
        protected TextBox Remark;
        protected Button Button1;
        protected ValidationSummary ValidationSummary1;
        protected GridView GridView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists are filled only on the first load, so the choice that is posted back stays
            // selected.
            if (!IsPostBack)
            {

                bind();

                string strSQL = "select * from tb_Company where CompanyType='供应商' order by id desc";
                // Only companies whose CompanyType equals the literal are offered, ordered by id
                // descending.
                CompanyId.DataSource = SqlServerHelper.GetDataTable(strSQL);
                CompanyId.DataValueField = "id";
                CompanyId.DataTextField = "CompanyName";
                CompanyId.DataBind();
            }


        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            string CommodityName = this.CommodityName.Text;
            string ShortName = this.ShortName.Text;
            string ProducePlace = this.ProducePlace.Text;
            string Unit = this.Unit.Text;
            string Specs = this.Specs.Text;
            string PassNumber = this.PassNumber.Text;
            string PassList = this.PassList.Text;
            // A drop-down's Text returns its selected value, which here is the company id.
            string CompanyId = this.CompanyId.Text;
            string Remark = this.Remark.Text;
            string Username = Convert.ToString(Session["username"]);
            // The time is stored as text in the format of the server's current culture.
            string AddTime = Convert.ToString(System.DateTime.Now);

            // Every value is quoted and has its single quotes doubled, CompanyId included.
            string strSQL = "insert into tb_Commodity(CommodityName, ShortName, ProducePlace, Unit, Specs, PassNumber, PassList, CompanyId, Remark, Username, AddTime)values('" + SqlText(CommodityName) + "', '" + SqlText(ShortName) + "', '" + SqlText(ProducePlace) + "', '" + SqlText(Unit) + "', '" + SqlText(Specs) + "', '" + SqlText(PassNumber) + "', '" + SqlText(PassList) + "', '" + SqlText(CompanyId) + "', '" + SqlText(Remark) + "', '" + SqlText(Username) + "', '" + SqlText(AddTime) + "')";

            SqlServerHelper.ExecuteCmd(strSQL);
            SqlServerHelper.Message(this, "您已经添加成功!");

            // The script shows an alert and then loads the page again, which leaves it with an
            // empty form.
            Response.Write("<script language=javascript>alert('您已经添加成功');location='Commodity_add.aspx'</script>");




            bind();
        }
        public void bind()
        {
            GridView1.DataSource = SqlServerHelper.GetDataTable("select * from tb_Commodity order by id desc");
            // DataKeyNames keeps each row's id so that GridView1_RowDeleting can find it by row
            // index.
            GridView1.DataKeyNames = new string[] { "id" };
            GridView1.DataBind();


        }
        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The page index must be set before rebinding, because the grid is bound from a fresh
            // query each time.
            GridView1.PageIndex = e.NewPageIndex;
            bind();
        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The id comes from the grid's data keys, not from the posted form, and is placed
            // unquoted in the DELETE.
            string id = GridView1.DataKeys[e.RowIndex].Value.ToString();
            string strSQL = "delete from tb_Commodity where id=" + id;
            SqlServerHelper.ExecuteCmd(strSQL);
            bind();
        }

        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
