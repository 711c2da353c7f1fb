namespace DsmsWebProject.manage.Basic
{
    public partial class StudentGL
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox TextBoxName;
        protected global::System.Web.UI.WebControls.TextBox TextBoxXJh;
        protected global::System.Web.UI.WebControls.TextBox TextBoxTel;
        protected global::System.Web.UI.WebControls.Button ButtonToEXCEL;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
