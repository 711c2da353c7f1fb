<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.Basic.Authorization" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜单授权</title></head>
<body>
<form id="form1" runat="server">
<p>用户组 <asp:DropDownList ID="DropDownListGroup" runat="server" /> 菜单类型 <asp:DropDownList ID="DropDownListType" runat="server"><asp:ListItem Value="1">基础信息</asp:ListItem><asp:ListItem Value="2">选导师管理</asp:ListItem><asp:ListItem Value="3">开题管理</asp:ListItem><asp:ListItem Value="4">中期管理</asp:ListItem><asp:ListItem Value="5">答辩管理</asp:ListItem><asp:ListItem Value="6">统计</asp:ListItem><asp:ListItem Value="7">系统维护</asp:ListItem></asp:DropDownList> <asp:Button ID="ButtonYan" runat="server" Text="查询" OnClick="ButtonYan_Click" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:TemplateField HeaderText="选择"><ItemTemplate><asp:CheckBox ID="mCk1" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="AUTHORITYNAME" HeaderText="菜单" /> <asp:BoundField DataField="WEBURL" HeaderText="地址" /> <asp:BoundField DataField="Englishname" HeaderText="英文名" /> <asp:BoundField DataField="ID" HeaderText="编号" /> <asp:BoundField DataField="typeid" HeaderText="类型" /> <asp:BoundField DataField="Engtype" HeaderText="类型英文" />
  </Columns>
</asp:GridView>
<p><asp:Button ID="UserLic" runat="server" Text="授权" OnClick="UserLic_Click" /></p>
<asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:TemplateField HeaderText="选择"><ItemTemplate><asp:CheckBox ID="mCk2" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="AUTHORITYNAME" HeaderText="菜单" /> <asp:BoundField DataField="WEBURL" HeaderText="地址" /> <asp:BoundField DataField="MENUTYPE" HeaderText="类型" /> <asp:BoundField DataField="ID" HeaderText="编号" /> <asp:BoundField DataField="Englishname" HeaderText="英文名" />
  </Columns>
</asp:GridView>
<p><asp:Button ID="Btn_add" runat="server" Text="取消授权" OnClick="CancleLic_Click" /></p>
</form>
</body>
</html>
