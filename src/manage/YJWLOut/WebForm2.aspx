<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.YJWLOut.WebForm2" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>WebForm2</title></head>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
