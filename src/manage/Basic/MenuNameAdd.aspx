<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.Basic.MenuNameAdd" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>系统菜单添加</title></head>
<body>
<form id="form1" runat="server">
<p>菜单名称 <asp:TextBox ID="TextBoxMenuName" runat="server" /> 英文名 <asp:TextBox ID="TextBoxEng" runat="server" /> 地址 <asp:TextBox ID="TextBoxUrl" runat="server" /></p>
<p>系统 <asp:DropDownList ID="DropDownList1" runat="server"><asp:ListItem Value="1">本系统</asp:ListItem></asp:DropDownList> 菜单类型 <asp:DropDownList ID="DropDownListlM" runat="server"><asp:ListItem Value="1">基础信息</asp:ListItem><asp:ListItem Value="2">选导师管理</asp:ListItem><asp:ListItem Value="3">开题管理</asp:ListItem><asp:ListItem Value="4">中期管理</asp:ListItem><asp:ListItem Value="5">答辩管理</asp:ListItem><asp:ListItem Value="6">统计</asp:ListItem><asp:ListItem Value="7">系统维护</asp:ListItem></asp:DropDownList> <asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" /></p>
<asp:GridView ID="GridView1" runat="server" />
</form>
</body>
</html>
