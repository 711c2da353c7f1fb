<%@ Page Language="C#" AutoEventWireup="true" Inherits="DsmsWebProject.manage.student.studentInfo" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>学员基本信息</title></head>
<body>
<form id="MainForm" runat="server">
  <p>部门 <asp:DropDownList ID="deptNoList_Edit" runat="server" DataTextField="codeName" DataValueField="codeValue" />
     员工 <asp:DropDownList ID="empNoList_Edit" runat="server" DataTextField="codeName" DataValueField="codeValue" />
     准驾车型 <asp:DropDownList ID="carTypeList_Edit" runat="server" DataTextField="codeName" DataValueField="codeValue" />
     日期 <trirand:JQDatePicker ID="DatePicker_Edit" runat="server" /></p>
  <p>查询车型 <asp:DropDownList ID="carTypeList_Search" runat="server" DataTextField="codeName" DataValueField="codeValue" />
     查询日期 <trirand:JQDatePicker ID="DatePicker_Search" runat="server" />
     <asp:LinkButton ID="ExportBtn" runat="server" Text="导出Excel" OnClick="ExportBtn_Click" /></p>
</form>
<trirand:JQGrid ID="JQGrid" runat="server">
  <Columns>
    <trirand:JQGridColumn DataField="studentNo" HeaderText="学员编号" PrimaryKey="true" Editable="false" />
    <trirand:JQGridColumn DataField="studentName" HeaderText="姓名" />
    <trirand:JQGridColumn DataField="deptNo" HeaderText="部门" />
    <trirand:JQGridColumn DataField="empNo" HeaderText="员工" />
    <trirand:JQGridColumn DataField="carType" HeaderText="准驾车型" />
    <trirand:JQGridColumn DataField="regDate" HeaderText="登记日期" />
  </Columns>
  <ToolBarSettings ShowAddButton="true" ShowEditButton="true" ShowDeleteButton="true" />
</trirand:JQGrid>
</body>
</html>
