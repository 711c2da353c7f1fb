<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.self.login" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>登录</title></head>
<body>
<form id="loginForm" runat="server">
  <p>用户名 <asp:TextBox ID="user_name" runat="server" /></p>
  <p>密码 <asp:TextBox ID="pwd" runat="server" TextMode="Password" /></p>
  <p><asp:ImageButton ID="login_btn" runat="server" AlternateText="登录" OnClick="login_btn_Click" /></p>
  <p><asp:Label ID="tip_msg" runat="server" /></p>
  <p><asp:Label ID="lblCopyright" runat="server" /></p>
</form>
</body>
</html>
