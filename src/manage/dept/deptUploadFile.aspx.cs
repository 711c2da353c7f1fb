/*
 * Copies the deptNo request value into the page's deptNo input field; when the request carries no
 * deptNo, the field is left as it is.
 */
using System;
using System.Web;
using System.Web.Security;
using DsmsWebProject.common;

namespace DsmsWebProject.manage.dept
{
    public class deptUploadFile : CommonPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputText deptNo;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["deptNo"] != null) deptNo.Value = Request["deptNo"];
        }
    }
}
