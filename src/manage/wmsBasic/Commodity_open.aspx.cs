/*
 * Edits one commodity, chosen by the id request value, in a window that closes itself when done.
 * The first load fills the company list with every company and copies the record's fields into the
 * text boxes. Later posts keep what the user typed. Button1_Click writes all fields back with the
 * session user and the current time, then reloads the opening window and closes this one.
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

namespace DsmsWebProject.manage.wmsBasic
{
    public class Commodity_open : System.Web.UI.Page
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
        protected HtmlInputButton Button2;
        protected ValidationSummary ValidationSummary1;

        protected void Page_Load(object sender, EventArgs e)
        {

            // Fields are filled only on the first load. Page_Load runs before Button1_Click, so
            // refilling on a postback would overwrite the user's edits before the click handler
            // reads them.
            if (!IsPostBack)
            {
                string strSQL = "select * from tb_Company order by id desc";
                DataSet objds = SqlServerHelper.GetDataset(strSQL);
                CompanyId.DataSource = objds;
                CompanyId.DataValueField = "id";
                CompanyId.DataTextField = "CompanyName";
                CompanyId.DataBind();

                string strSQL2 = "select * from tb_Commodity where id=" + GetRequestId();
                // When no row has that id, indexing the empty view throws.
                DataRowView rv = SqlServerHelper.GetDataTable(strSQL2).DefaultView[0];
                CommodityName.Text = rv["CommodityName"].ToString();
                ShortName.Text = rv["ShortName"].ToString();
                ProducePlace.Text = rv["ProducePlace"].ToString();
                Unit.Text = rv["Unit"].ToString();
                Specs.Text = rv["Specs"].ToString();
                PassNumber.Text = rv["PassNumber"].ToString();
                PassList.Text = rv["PassList"].ToString();
                // Setting Text on the list selects the item whose value equals the stored company
                // id.
                CompanyId.Text = rv["CompanyId"].ToString();
                Remark.Text = rv["Remark"].ToString();
            }
            // Button2 closes the window on the client without posting back.
            Button2.Attributes.Add("onclick", "window.close();");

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
            string CompanyId = this.CompanyId.Text;
            string Remark = this.Remark.Text;
            string Username = Convert.ToString(Session["username"]);
            // Username and AddTime are overwritten on every save, so they record the last editor
            // and edit time rather than who added the record.
            string AddTime = Convert.ToString(System.DateTime.Now);

            // All fields are written back, each quoted with its single quotes doubled. The row is
            // matched by the numeric id, parsed again from the request.
            string strSQL = "update tb_Commodity " +
                            "set CommodityName =" + "'" + SqlText(CommodityName) + "'" +
                            ",ShortName =" + "'" + SqlText(ShortName) + "'" +
                            ",ProducePlace =" + "'" + SqlText(ProducePlace) + "'" +
                            ",Unit" + "=" + "'" + SqlText(Unit) + "'" +
                             ",Specs" + "=" + "'" + SqlText(Specs) + "'" +
                             ",PassNumber" + "=" + "'" + SqlText(PassNumber) + "'" +
                             ",PassList" + "=" + "'" + SqlText(PassList) + "'" +
                             ",CompanyId" + "=" + "'" + SqlText(CompanyId) + "'" +
                             ",Remark" + "=" + "'" + SqlText(Remark) + "'" +
                             ",Username" + "=" + "'" + SqlText(Username) + "'" +
                             ",AddTime" + "=" + "'" + SqlText(AddTime) + "'" +
                              " where id=" + GetRequestId();
            SqlServerHelper.ExecuteCmd(strSQL);
            SqlServerHelper.Message(this, "您已经修改成功!");

            // The script shows an alert, reloads the window that opened this one, and then closes
            // this window.
            Response.Write("<script language=javascript>alert('您已经修改成功');opener.location.reload();window.close()</script>");

       

        }

        private int GetRequestId()
        {
            int id;
            // A missing or non-numeric id gives 0, so only a number reaches the SQL.
            int.TryParse(Request["id"], out id);
            return id;
        }

        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
