<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.system.logInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>系统操作日志</title></head>
<body>
<form id="MainForm" runat="server">
  <p><asp:DropDownList ID="ddlType" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="查询" />
     <asp:LinkButton ID="ExportBtn" runat="server" Text="导出Excel" OnClick="ExportBtn_Click" /></p>
</form>
<trirand:JQGrid ID="JQGrid_SysLog" runat="server">
  <Columns>
    <trirand:JQGridColumn DataField="logNo" HeaderText="编号" PrimaryKey="true" Editable="false" />
    <trirand:JQGridColumn DataField="opertype" HeaderText="操作类型" />
    <trirand:JQGridColumn DataField="operuserno" HeaderText="用户编号" />
    <trirand:JQGridColumn DataField="operusername" HeaderText="用户名" />
    <trirand:JQGridColumn DataField="remark" HeaderText="内容" />
    <trirand:JQGridColumn DataField="operTime" HeaderText="时间" />
  </Columns>
  <ToolBarSettings ShowDeleteButton="true" />
</trirand:JQGrid>
</body>
</html>
