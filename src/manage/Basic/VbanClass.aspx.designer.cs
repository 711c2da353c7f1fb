namespace DsmsWebProject.manage.Basic
{
    public partial class VbanClass
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox TextBoxGroup;
        protected global::System.Web.UI.WebControls.TextBox TextBoxMs;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListDEPT;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListBelong;
        protected global::System.Web.UI.WebControls.Button ButtonSave;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
