<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.Basic.RegTeacher" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>教师注册</title></head>
<body>
<form id="form1" runat="server">
<p>工号 <asp:TextBox ID="TextBoxGH" runat="server" /> 姓名 <asp:TextBox ID="TextBoxName" runat="server" /> 密码 <asp:TextBox ID="TextBoxPwd" runat="server" TextMode="Password" /> 性别 <asp:DropDownList ID="DropDownListSex" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:DropDownList> 职称 <asp:DropDownList ID="DropDownListZC" runat="server" /></p>
<p>EMAIL <asp:TextBox ID="TextBoxEmail" runat="server" /> 电话 <asp:TextBox ID="TextBoxtEL" runat="server" /> 办公室 <asp:TextBox ID="TextBoxRoom" runat="server" /> 研究方向 <asp:TextBox ID="TextBox1" runat="server" /></p>
<p>学院 <asp:DropDownList ID="DropDownListColl" runat="server" /> 系部 <asp:DropDownList ID="DropDownListDEPT" runat="server" /> 用户组 <asp:DropDownList ID="DropDownListGroup" runat="server" /> <asp:Button ID="ButtonSave" runat="server" Text="保存" OnClick="ButtonSave_Click" /> <asp:Button ID="Button1" runat="server" Text="按姓名查询" OnClick="Button1_Click" /></p>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanging="GridView1_SelectedIndexChanging" OnRowDataBound="GridView1_RowDataBound">
  <Columns>
    <asp:TemplateField HeaderText="编号"><ItemTemplate><asp:HiddenField ID="HidId" runat="server" Value='<%# Eval("ID") %>' /><asp:HyperLink ID="hlBillNo" runat="server" Text='<%# Eval("ID") %>' /><asp:ImageButton ID="btnCheck" runat="server" AlternateText="" /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="tid" HeaderText="工号" />
    <asp:TemplateField HeaderText="姓名"><ItemTemplate><asp:TextBox ID="mDate" runat="server" Text='<%# Eval("tname") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="用户组"><ItemTemplate><asp:DropDownList ID="DropDownListJXJ" runat="server" DataSource='<%# ddlbindRole() %>' DataTextField="GROUPNAME" DataValueField="ID" SelectedValue='<%# Eval("SUR_GROUP") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="科目"><ItemTemplate><asp:DropDownList ID="DropDownList1" runat="server" DataSource='<%# ddlbindKM() %>' DataTextField="cname" DataValueField="cid" /></ItemTemplate></asp:TemplateField>
    <asp:CommandField ShowSelectButton="true" SelectText="修改" />
  </Columns>
</asp:GridView>
</form>
</body>
</html>
