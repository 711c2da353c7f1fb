namespace DsmsWebProject.manage.Basic
{
    public partial class RegTeacher
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox TextBoxGH;
        protected global::System.Web.UI.WebControls.TextBox TextBoxName;
        protected global::System.Web.UI.WebControls.TextBox TextBoxPwd;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListSex;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListZC;
        protected global::System.Web.UI.WebControls.TextBox TextBoxEmail;
        protected global::System.Web.UI.WebControls.TextBox TextBoxtEL;
        protected global::System.Web.UI.WebControls.TextBox TextBoxRoom;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListDEPT;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListColl;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListGroup;
        protected global::System.Web.UI.WebControls.Button ButtonSave;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
