<%@ Page Language="C#" AutoEventWireup="true" Inherits="kindeditor.Student_Qry" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>学生查询</title></head>
<body>
<form id="form1" runat="server">
<p>姓名 <asp:TextBox ID="TextBoxName" runat="server" /> 学号 <asp:TextBox ID="TextBoxXJh" runat="server" /> 手机 <asp:TextBox ID="TextBoxTel" runat="server" /> <asp:Button ID="Button1" runat="server" Text="查询" OnClick="Button1_Click" /> <asp:Button ID="ButtonToEXCEL" runat="server" Text="导出Excel" OnClick="ButtonToEXCEL_Click" /></p>
<asp:GridView ID="GridViewNew" runat="server" />
</form>
</body>
</html>
