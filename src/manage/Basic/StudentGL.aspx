<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" Inherits="DsmsWebProject.manage.Basic.StudentGL" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>学生管理</title></head>
<body>
<form id="form1" runat="server">
<p>姓名 <asp:TextBox ID="TextBoxName" runat="server" /> 学号 <asp:TextBox ID="TextBoxXJh" runat="server" /> 手机 <asp:TextBox ID="TextBoxTel" runat="server" /> <asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" /> <asp:Button ID="ButtonToEXCEL" runat="server" Text="导出Excel" OnClick="ButtonToEXCEL_Click" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" OnRowDataBound="GridView1_RowDataBound">
  <Columns>
    <asp:TemplateField HeaderText="编号"><ItemTemplate><asp:HiddenField ID="HidId" runat="server" Value='<%# Eval("id") %>' /><asp:HyperLink ID="hlBillNo" runat="server" Text='<%# Eval("id") %>' /><asp:ImageButton ID="btnCheck" runat="server" AlternateText="" /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="sname" HeaderText="姓名" />
    <asp:BoundField DataField="stel" HeaderText="手机" />
    <asp:TemplateField HeaderText="学号"><ItemTemplate><asp:TextBox ID="mId" runat="server" Text='<%# Eval("sid") %>' /></ItemTemplate></asp:TemplateField>
    <asp:CommandField ShowSelectButton="true" SelectText="修改" />
  </Columns>
</asp:GridView>
</form>
</body>
</html>
