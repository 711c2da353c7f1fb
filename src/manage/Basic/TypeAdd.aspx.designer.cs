namespace DsmsWebProject.manage.Basic
{
    public partial class TypeAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox TextBoxBcode;
        protected global::System.Web.UI.WebControls.TextBox TextBoxBdesc;
        protected global::System.Web.UI.WebControls.TextBox TextBoxBz;
        protected global::System.Web.UI.WebControls.Button ButtonBigAdd;
        protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
        protected global::System.Web.UI.WebControls.Button ButtonQry;
        protected global::System.Web.UI.WebControls.TextBox TextBoxScode;
        protected global::System.Web.UI.WebControls.TextBox TextBoxSdesc;
        protected global::System.Web.UI.WebControls.TextBox TextBoxBz0;
        protected global::System.Web.UI.WebControls.Button BtnSmallTypeAdd;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
