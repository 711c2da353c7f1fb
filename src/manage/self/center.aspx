<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.self.center" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>首页</title></head>
<body>
<form id="frmMain" runat="server">
  <p>欢迎使用本系统，请从左侧菜单选择要进行的操作。</p>
</form>
</body>
</html>
