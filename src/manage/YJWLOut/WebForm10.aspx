<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.YJWLOut.WebForm10" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>WebForm10</title></head>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
