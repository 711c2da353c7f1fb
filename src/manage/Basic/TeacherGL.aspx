<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.Basic.TeacherGL" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>教师管理</title></head>
<body>
<form id="form1" runat="server">
<p>系部 <asp:DropDownList ID="DropDownListDEPT" runat="server" /> 姓名 <asp:TextBox ID="TextBox1" runat="server" /> <asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" OnRowDataBound="GridView1_RowDataBound">
  <Columns>
    <asp:TemplateField HeaderText="编号"><ItemTemplate><asp:HiddenField ID="HidId" runat="server" Value='<%# Eval("ID") %>' /><asp:HyperLink ID="hlBillNo" runat="server" Text='<%# Eval("ID") %>' /><asp:ImageButton ID="btnCheck" runat="server" AlternateText="" /><asp:HiddenField ID="HidGRoup" runat="server" Value='<%# Eval("SUR_GROUP") %>' /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="tid" HeaderText="工号" />
    <asp:BoundField DataField="tname" HeaderText="姓名" />
    <asp:BoundField DataField="USE_YES" HeaderText="启用" />
    <asp:TemplateField HeaderText="用户组"><ItemTemplate><asp:DropDownList ID="DropDownListGroup" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="启用"><ItemTemplate><asp:DropDownList ID="DropDownListJXJ" runat="server"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:DropDownList></ItemTemplate></asp:TemplateField>
    <asp:CommandField ShowSelectButton="true" SelectText="修改" />
  </Columns>
</asp:GridView>
</form>
</body>
</html>
