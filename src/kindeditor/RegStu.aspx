<%@ Page Language="C#" AutoEventWireup="true" Inherits="kindeditor.RegStu" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>学生注册</title></head>
<body>
<form id="form1" runat="server">
<p>学号 <asp:TextBox ID="TextBoxid" runat="server" /> 姓名 <asp:TextBox ID="TextBoxName" runat="server" /> 密码 <asp:TextBox ID="TextBoxPWD" runat="server" TextMode="Password" /> 确认密码 <asp:TextBox ID="TextBoxPwd2" runat="server" TextMode="Password" /></p>
<p>手机 <asp:TextBox ID="TextBoxTel" runat="server" /> EMAIL <asp:TextBox ID="TextBoxEmail" runat="server" /> 备注 <asp:TextBox ID="TextBox1" runat="server" /></p>
<p>性别 <asp:RadioButtonList ID="RadioButtonList1" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="男" Selected="true">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:RadioButtonList> <asp:Button ID="Button1" runat="server" Text="注册" OnClick="Button1_Click" /></p>
<p><asp:Label ID="Label1" runat="server" Visible="false" Text="注册成功！" /></p>
<asp:GridView ID="GridViewNew" runat="server" />
</form>
</body>
</html>
