/*
 * A bare page that holds only its form. Page_Load does nothing, and the class derives directly
 * from Page rather than CommonPage.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Trirand.Web.UI.WebControls;
using DsmsWebProject.common;

namespace DsmsWebProject.manage.system
{
    public class sqlInfo_qry : System.Web.UI.Page
    {
        protected HtmlForm frmMain;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
