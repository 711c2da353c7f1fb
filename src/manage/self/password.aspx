<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.self.password" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>密码修改</title></head>
<body>
<form id="form1" runat="server">
  <p>原始密码 <asp:TextBox ID="txtLoginPwd" runat="server" TextMode="Password" /></p>
  <p>新密码 <asp:TextBox ID="txtNewLoginPwd" runat="server" TextMode="Password" /></p>
  <p>确认新密码 <asp:TextBox ID="txtReLoginPwd" runat="server" TextMode="Password" /></p>
  <p><asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
     <asp:Button ID="btnCancel" runat="server" Text="取消" /></p>
  <p><asp:Label ID="msg" runat="server" /></p>
</form>
</body>
</html>
