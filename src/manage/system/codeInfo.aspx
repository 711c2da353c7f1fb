<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.system.codeInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>数据字典</title></head>
<body>
<form id="MainForm" runat="server">
  <p><asp:DropDownList ID="ddlType" runat="server" /> <asp:Button ID="btnSearch" runat="server" Text="查询" />
     <asp:LinkButton ID="ExportBtn" runat="server" Text="导出Excel" OnClick="ExportBtn_Click" /></p>
</form>
<trirand:JQGrid ID="JQGrid_CodeRef" runat="server">
  <Columns>
    <trirand:JQGridColumn DataField="colNo" HeaderText="编号" PrimaryKey="true" Editable="false" />
    <trirand:JQGridColumn DataField="colName" HeaderText="字段名" />
    <trirand:JQGridColumn DataField="codeStr" HeaderText="代码" />
    <trirand:JQGridColumn DataField="codeText" HeaderText="名称" />
    <trirand:JQGridColumn DataField="rowIndex" HeaderText="序号" />
  </Columns>
  <ToolBarSettings ShowAddButton="true" ShowEditButton="true" ShowDeleteButton="true" />
</trirand:JQGrid>
</body>
</html>
