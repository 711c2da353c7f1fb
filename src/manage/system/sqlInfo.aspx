<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.system.sqlInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>超级查询SQL结果</title></head>
<body>
<form id="frmMain" runat="server">
  <p><asp:LinkButton ID="ExportBtn" runat="server" Text="导出Excel" OnClick="ExportBtn_Click" /></p>
  <div id="shMsg" runat="server"></div>
</form>
<trirand:JQGrid ID="JQGrid_SQL" runat="server" />
</body>
</html>
