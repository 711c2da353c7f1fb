<%@ Page Language="C#" AutoEventWireup="true" Inherits="kindeditor.GroupId" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>用户组添加</title></head>
<body>
<form id="form1" runat="server">
<p>用户组编号 <asp:TextBox ID="TextBoxGroup" runat="server" /> 用户组名称 <asp:TextBox ID="TextBoxMs" runat="server" /> <asp:Button ID="ButtonSave" runat="server" Text="保存" OnClick="ButtonSave_Click" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" OnRowDataBound="GridView1_RowDataBound">
  <Columns>
    <asp:TemplateField HeaderText="编号"><ItemTemplate><asp:HiddenField ID="HidId" runat="server" Value='<%# Eval("ID") %>' /><asp:HyperLink ID="hlBillNo" runat="server" Text='<%# Eval("ID") %>' /><asp:ImageButton ID="btnCheck" runat="server" AlternateText="" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="名称"><ItemTemplate><asp:TextBox ID="mDate" runat="server" Text='<%# Eval("GROUPNAME") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="描述"><ItemTemplate><asp:TextBox ID="mDs" runat="server" Text='<%# Eval("GDESC") %>' /></ItemTemplate></asp:TemplateField>
    <asp:CommandField ShowSelectButton="true" SelectText="修改" />
  </Columns>
</asp:GridView>
</form>
</body>
</html>
