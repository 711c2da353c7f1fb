/*
 * Copies the studentNo request value into the studentNo input on every load, and leaves the input
 * unchanged when the request has no such value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DsmsWebProject.manage.student
{
    public class studentUploadFile : DsmsWebProject.common.CommonPage
    {
        protected HtmlForm form1;
        protected HtmlInputText studentNo;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request["studentNo"] != null) studentNo.Value = Request["studentNo"];
        }
    }
}
