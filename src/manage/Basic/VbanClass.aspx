<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.Basic.VbanClass" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>班级添加</title></head>
<body>
<form id="form1" runat="server">
<p>班级编号 <asp:TextBox ID="TextBoxGroup" runat="server" /> 班级名称 <asp:TextBox ID="TextBoxMs" runat="server" /> 系部 <asp:DropDownList ID="DropDownListDEPT" runat="server" /> 专业 <asp:DropDownList ID="DropDownListBelong" runat="server" /> <asp:Button ID="ButtonSave" runat="server" Text="保存" OnClick="ButtonSave_Click" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" OnRowDataBound="GridView1_RowDataBound">
  <Columns>
    <asp:TemplateField HeaderText="编号"><ItemTemplate><asp:HiddenField ID="HidId" runat="server" Value='<%# Eval("blbelong") %>' /><asp:HyperLink ID="hlBillNo" runat="server" Text='<%# Eval("blbelong") %>' /><asp:ImageButton ID="btnCheck" runat="server" AlternateText="" /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="classid" HeaderText="班级编号" />
    <asp:BoundField DataField="className" HeaderText="班级名称" />
    <asp:BoundField DataField="dept" HeaderText="系部" />
    <asp:TemplateField HeaderText="专业名称"><ItemTemplate><asp:TextBox ID="mDate" runat="server" Text='<%# Eval("belong") %>' /></ItemTemplate></asp:TemplateField>
    <asp:CommandField ShowSelectButton="true" SelectText="修改" />
  </Columns>
</asp:GridView>
</form>
</body>
</html>
