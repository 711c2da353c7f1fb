<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.Basic.BelongAdd" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>专业添加</title></head>
<body>
<form id="form1" runat="server">
<p>专业编号 <asp:TextBox ID="TextBoxGroup" runat="server" /> 专业名称 <asp:TextBox ID="TextBoxMs" runat="server" /> 学院 <asp:DropDownList ID="DropDownListColl" runat="server" /> 系部 <asp:DropDownList ID="DropDownListDEPT" runat="server" /> <asp:Button ID="ButtonSave" runat="server" Text="保存" OnClick="ButtonSave_Click" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" OnRowDataBound="GridView1_RowDataBound">
  <Columns>
    <asp:TemplateField HeaderText="编号"><ItemTemplate><asp:HiddenField ID="HidId" runat="server" Value='<%# Eval("belongid") %>' /><asp:HyperLink ID="hlBillNo" runat="server" Text='<%# Eval("belongid") %>' /><asp:ImageButton ID="btnCheck" runat="server" AlternateText="" /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="coll" HeaderText="学院" />
    <asp:BoundField DataField="dept" HeaderText="系部" />
    <asp:TemplateField HeaderText="专业名称"><ItemTemplate><asp:TextBox ID="mDate" runat="server" Text='<%# Eval("belong") %>' /></ItemTemplate></asp:TemplateField>
    <asp:CommandField ShowSelectButton="true" SelectText="修改" />
  </Columns>
</asp:GridView>
</form>
</body>
</html>
