<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.self.userChk" %>
<!DOCTYPE html>
<html>
<head>
  <meta charset="utf-8" />
  <title>主框架</title>
  <script type="text/javascript">
    // Each menu link opens its page in the content frame.
    function f_addTab(name, title, href) {
      var frame = document.getElementById('content');
      frame.title = title;
      frame.src = href;
    }
    // Pages in the content frame report their messages here; callback runs after the message shows.
    function jsprint(msgtitle, url, msgcss, callback) {
      var box = document.getElementById('msgbox');
      box.className = msgcss;
      box.textContent = msgtitle;
      if (typeof callback === 'function') callback();
    }
  </script>
</head>
<body>
<form id="userChkForm" runat="server">
  <div><asp:Label ID="lblUser" runat="server" /> <asp:LinkButton ID="lbtnExit" runat="server" Text="退出" OnClick="lbtnExit_Click" /></div>
  <div id="msgbox"></div>
  <table width="100%"><tr>
    <td valign="top" width="200"><div id="global_left_nav" runat="server"></div></td>
    <td valign="top"><iframe id="content" name="content" src="center.aspx" width="100%" height="600" frameborder="0"></iframe></td>
  </tr></table>
  <div><asp:Label ID="lblCopyright" runat="server" /></div>
</form>
</body>
</html>
