<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.student.studentUploadFile" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>学员文件上传</title></head>
<body>
<form id="form1" runat="server">
  <p>学员编号 <input type="text" id="studentNo" runat="server" /></p>
</form>
</body>
</html>
