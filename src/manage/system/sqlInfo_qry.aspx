<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.system.sqlInfo_qry" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>超级查询SQL</title></head>
<body>
<form id="frmMain" runat="server">
  <p><textarea id="sqlText" rows="4" cols="80"></textarea>
     <input type="button" value="查询" onclick="document.getElementById('result').src = 'sqlInfo.aspx?select=' + encodeURIComponent(document.getElementById('sqlText').value);" /></p>
</form>
<iframe id="result" name="result" width="100%" height="500" frameborder="0"></iframe>
</body>
</html>
