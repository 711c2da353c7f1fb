<%@ WebHandler Language="C#" Class="DsmsWebProject.manage.dept.deptUploadFileHandler" %>
