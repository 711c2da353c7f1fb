<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.wmsBasic.Commodity_add" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>商品添加</title></head>
<body>
<form id="form1" runat="server">
  <p>商品名称 <asp:TextBox ID="CommodityName" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="CommodityName" ErrorMessage="请输入商品名称" Text="*" /></p>
  <p>简称 <asp:TextBox ID="ShortName" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="ShortName" ErrorMessage="请输入简称" Text="*" /></p>
  <p>产地 <asp:TextBox ID="ProducePlace" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="ProducePlace" ErrorMessage="请输入产地" Text="*" /></p>
  <p>单位 <asp:TextBox ID="Unit" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="Unit" ErrorMessage="请输入单位" Text="*" /></p>
  <p>规格 <asp:TextBox ID="Specs" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="Specs" ErrorMessage="请输入规格" Text="*" /></p>
  <p>批准文号 <asp:TextBox ID="PassNumber" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator6" runat="server" ControlToValidate="PassNumber" ErrorMessage="请输入批准文号" Text="*" /></p>
  <p>批号 <asp:TextBox ID="PassList" runat="server" /> <asp:RequiredFieldValidator ID="RequiredFieldValidator7" runat="server" ControlToValidate="PassList" ErrorMessage="请输入批号" Text="*" /></p>
  <p>供应商 <asp:DropDownList ID="CompanyId" runat="server" /></p>
  <p>备注 <asp:TextBox ID="Remark" runat="server" /></p>
  <p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
  <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
  <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="5" OnPageIndexChanging="GridView1_PageIndexChanging" OnRowDeleting="GridView1_RowDeleting">
    <Columns>
      <asp:HyperLinkField DataTextField="CommodityName" HeaderText="商品名称" DataNavigateUrlFields="id" DataNavigateUrlFormatString="Commodity_open.aspx?id={0}" Target="_blank" />
      <asp:BoundField DataField="ShortName" HeaderText="简称" />
      <asp:BoundField DataField="ProducePlace" HeaderText="产地" />
      <asp:BoundField DataField="AddTime" HeaderText="添加时间" />
      <asp:CommandField ShowDeleteButton="true" DeleteText="删除" />
    </Columns>
  </asp:GridView>
</form>
</body>
</html>
