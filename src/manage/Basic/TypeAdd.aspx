<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.Basic.TypeAdd" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>数据字典维护</title></head>
<body>
<form id="form1" runat="server">
<p>类型代码 <asp:TextBox ID="TextBoxBcode" runat="server" /> 类型名称 <asp:TextBox ID="TextBoxBdesc" runat="server" /> 备注 <asp:TextBox ID="TextBoxBz" runat="server" /> <asp:Button ID="ButtonBigAdd" runat="server" Text="添加类型" OnClick="ButtonBigAdd_Click" /></p>
<p>类型 <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /> 代码 <asp:TextBox ID="TextBoxScode" runat="server" /> 名称 <asp:TextBox ID="TextBoxSdesc" runat="server" /> 备注 <asp:TextBox ID="TextBoxBz0" runat="server" />
   <asp:Button ID="BtnSmallTypeAdd" runat="server" Text="添加项目" OnClick="BtnSmallTypeAdd_Click" /> <asp:Button ID="ButtonQry" runat="server" Text="查询" OnClick="ButtonQry_Click" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" OnRowDataBound="GridView1_RowDataBound">
  <Columns>
    <asp:TemplateField HeaderText="编号"><ItemTemplate><asp:HiddenField ID="HidId" runat="server" Value='<%# Eval("itemcode") %>' /><asp:HyperLink ID="hlBillNo" runat="server" Text='<%# Eval("itemcode") %>' /><asp:ImageButton ID="btnCheck" runat="server" AlternateText="" /><asp:HiddenField ID="Hidtypecode" runat="server" Value='<%# Eval("TYPECODE") %>' /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="TYPENAME" HeaderText="类型" />
    <asp:TemplateField HeaderText="名称"><ItemTemplate><asp:TextBox ID="mITEMNAME" runat="server" Text='<%# Eval("ITEMNAME") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="备注"><ItemTemplate><asp:TextBox ID="mBz" runat="server" Text='<%# Eval("ITEMDESC") %>' /></ItemTemplate></asp:TemplateField>
    <asp:CommandField ShowSelectButton="true" SelectText="修改" />
  </Columns>
</asp:GridView>
</form>
</body>
</html>
