<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.Basic.AddUser" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加用户</title></head>
<body>
<form id="form1" runat="server">
<p>用户组 <asp:DropDownList ID="DropDownList1" runat="server" /></p>
</form>
</body>
</html>
