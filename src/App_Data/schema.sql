-- DsmsWebProject database: the tables and stored procedures that the site's code names, and the
-- few rows that a first sign-in and the pages' drop-down lists need. T-SQL, batches split by GO.

create table student (id int identity(1,1) primary key, sid nvarchar(20), sname nvarchar(50), sbelong nvarchar(20),
  sgrade nvarchar(10), Vclass nvarchar(50), stel nvarchar(20), pwd nvarchar(50), semail nvarchar(100), ssex nvarchar(10),
  scoll nvarchar(20), stid nvarchar(20), stname nvarchar(50), tel nvarchar(20), email nvarchar(100), sex nvarchar(10));
create table teacher (ID int identity(1,1) primary key, tid nvarchar(20), tname nvarchar(50), tsex nvarchar(10),
  tcoll nvarchar(20), ttel nvarchar(20), temail nvarchar(100), tbelong nvarchar(20), thonor nvarchar(50), taddress nvarchar(100),
  PWD nvarchar(50), tdire nvarchar(100), GH nvarchar(20), sex nvarchar(10), SUR_GROUP int, subject nvarchar(50),
  EMAIL nvarchar(100), KM nvarchar(50), USE_YES nvarchar(10));
create table USER_GROUP (ID int primary key, GROUPNAME nvarchar(50), GDESC nvarchar(200));
create table SPTES_DICTIONARYTYPE (TYPECODE nvarchar(20) primary key, TYPENAME nvarchar(50), TYPEDESC nvarchar(200));
create table SPTES_DICTIONARYITEM (ID int identity(1,1) primary key, TYPECODE nvarchar(20), itemcode nvarchar(20),
  ITEMNAME nvarchar(50), ITEMDESC nvarchar(200));
create table menu (ID int identity(1,1) primary key, typeid nvarchar(10), AUTHORITYNAME nvarchar(50), WEBURL nvarchar(200),
  TARGET nvarchar(50), Englishname nvarchar(50), Engtype nvarchar(20));
create table groupmenu (ID int identity(1,1) primary key, GROUPID nvarchar(10), WEBURL nvarchar(200), AUTHORITYNAME nvarchar(50),
  AUTHORITYID nvarchar(10), Englishname nvarchar(50), MENUTYPE nvarchar(10), Engtype nvarchar(20));
create table coll (collid nvarchar(20) primary key, coll nvarchar(50));
create table department (deptid nvarchar(20) primary key, dept nvarchar(50), collid nvarchar(20), univerid nvarchar(10));
create table belong (belongid nvarchar(20) primary key, belong nvarchar(50), blcoll nvarchar(20), deptid nvarchar(20), univerid nvarchar(10));
create table myclass (classid nvarchar(20) primary key, className nvarchar(50), blbelong nvarchar(20), univerid nvarchar(10));
create table course (cid nvarchar(20) primary key, cname nvarchar(50));
create table tb_Company (id int identity(1,1) primary key, CompanyName nvarchar(100), CompanyType nvarchar(20));
create table tb_Commodity (id int identity(1,1) primary key, CommodityName nvarchar(100), ShortName nvarchar(50),
  ProducePlace nvarchar(100), Unit nvarchar(20), Specs nvarchar(50), PassNumber nvarchar(50), PassList nvarchar(50),
  CompanyId nvarchar(20), Remark nvarchar(200), Username nvarchar(50), AddTime nvarchar(30));
create table sysloginfo (logNo int identity(1,1) primary key, opertype nvarchar(50), operuserno nvarchar(20),
  operusername nvarchar(50), remark nvarchar(500), operTime datetime default (getdate()));
create table empinfo (empNo int primary key, empName nvarchar(50), password nvarchar(50), status int, granttype int);
create table deptInfo (deptNo int primary key, deptName nvarchar(50), status int);
create table deptImgInfo (imgNo int identity(1,1) primary key, deptNo int, imgName nvarchar(100), imgUrl nvarchar(200));
create table studentInfo (studentNo int identity(1,1) primary key, studentName nvarchar(50), deptNo int, empNo int,
  carType nvarchar(10), regDate datetime, status int default (1));
create table coderef (colNo int identity(1,1) primary key, colName nvarchar(50), codeStr nvarchar(50), codeText nvarchar(50), rowIndex int);
create table groupinfo (id int identity(1,1) primary key, gid nvarchar(30), sid nvarchar(20), vtype nvarchar(10), grouptype int);
create table Group_All (grid nvarchar(30) primary key, grtype int, DB_DATE datetime, DB_Leader nvarchar(20));
create table fwork (sid nvarchar(20) primary key, KT_Report ntext, DS_PY ntext, DS_BCYJ ntext, JCZ_PY ntext, PY ntext, PY_LX int);
create table MIDwork (sid nvarchar(20) primary key, gzjd nvarchar(200), zl nvarchar(200), gztd nvarchar(200),
  DS_value nvarchar(200), JC_result nvarchar(200));
create table relation (sid nvarchar(20), tid nvarchar(20));
create table sclass (classid nvarchar(20) primary key, classname nvarchar(50));
create table major (mid nvarchar(20) primary key, majorname nvarchar(50));
create table tb_student (StudentNum nvarchar(20) primary key, StudentPwd nvarchar(50));
create table tb_Admin (AdminNum nvarchar(20) primary key, AdminPwd nvarchar(50));
GO

-- 保存开题报告: the report of a student (fwork.KT_Report), its row made on first save.
create procedure PROC_INSERT_fwork @StuID varchar(20), @paperNr ntext as begin
  update fwork set KT_Report = @paperNr where sid = @StuID;
  insert into fwork(sid, KT_Report) select @StuID, @paperNr where not exists (select 1 from fwork where sid = @StuID);
end
GO
-- 开题报告的评阅: the supervisor's review and added opinion.
create procedure PROC_DSYJ_fwork @StuID varchar(20), @DSpy nvarchar(4000), @DSbcYj nvarchar(4000) as begin
  update fwork set DS_PY = @DSpy, DS_BCYJ = @DSbcYj where sid = @StuID;
  insert into fwork(sid, DS_PY, DS_BCYJ) select @StuID, @DSpy, @DSbcYj where not exists (select 1 from fwork where sid = @StuID);
end
GO
-- 开题报告校级专家的评阅.
create procedure PROC_JCZ_fwork @StuID varchar(20), @fvalue nvarchar(4000) as begin
  update fwork set JCZ_PY = @fvalue where sid = @StuID;
  insert into fwork(sid, JCZ_PY) select @StuID, @fvalue where not exists (select 1 from fwork where sid = @StuID);
end
GO
-- 毕设开题的评阅, with its kind (@lx) kept beside it.
create procedure PROC_PY @StuID varchar(20), @fvalue varchar(8000), @lx int as begin
  update fwork set PY = @fvalue, PY_LX = @lx where sid = @StuID;
  insert into fwork(sid, PY, PY_LX) select @StuID, @fvalue, @lx where not exists (select 1 from fwork where sid = @StuID);
end
GO
-- 中期检查: progress, material and attitude.
create procedure PROC_MIDwork @StuID varchar(20), @gzjd varchar(200), @zl varchar(200), @gztd varchar(200) as begin
  update MIDwork set gzjd = @gzjd, zl = @zl, gztd = @gztd where sid = @StuID;
  insert into MIDwork(sid, gzjd, zl, gztd) select @StuID, @gzjd, @zl, @gztd where not exists (select 1 from MIDwork where sid = @StuID);
end
GO
-- 中期检查: the supervisor's value.
create procedure PROC_DS_MIDwork @StuID varchar(20), @dvalue varchar(200) as begin
  update MIDwork set DS_value = @dvalue where sid = @StuID;
  insert into MIDwork(sid, DS_value) select @StuID, @dvalue where not exists (select 1 from MIDwork where sid = @StuID);
end
GO
-- 中期检查: the inspection group's result (督控考察).
create procedure PROC_JC_MIDwork @StuID varchar(20), @sresult varchar(200) as begin
  update MIDwork set JC_result = @sresult where sid = @StuID;
  insert into MIDwork(sid, JC_result) select @StuID, @sresult where not exists (select 1 from MIDwork where sid = @StuID);
end
GO

insert into student(sid, sname, pwd, stel, semail, ssex, scoll, sbelong, sgrade) values('1001', N'张三', '123456', '13800000000', 'zhangsan@example.com', N'男', '01', '010101', '2024');
insert into empinfo(empNo, empName, password, status, granttype) values(1001, N'张三', 'E10ADC3949BA59ABBE56E057F20F883E', 1, 1);
insert into empinfo(empNo, empName, password, status, granttype) values(9000, N'管理员', '0192023A7BBD73250516F069DF18B500', 1, 32768);
insert into tb_Admin(AdminNum, AdminPwd) values('9000', 'admin123');
insert into USER_GROUP(ID, GROUPNAME, GDESC) values(1, N'学生', N'学生用户');
insert into USER_GROUP(ID, GROUPNAME, GDESC) values(32768, N'管理员', N'系统管理员');
insert into coll(collid, coll) values('01', N'信息工程学院');
insert into department(deptid, dept, collid, univerid) values('0101', N'计算机系', '01', '100');
insert into belong(belongid, belong, blcoll, deptid, univerid) values('010101', N'软件工程', '01', '0101', '100');
insert into course(cid, cname) values('01', N'软件工程导论');
insert into SPTES_DICTIONARYTYPE(TYPECODE, TYPENAME, TYPEDESC) values('ZC', N'职称', '');
insert into SPTES_DICTIONARYTYPE(TYPECODE, TYPENAME, TYPEDESC) values('SUB', N'科目', '');
insert into SPTES_DICTIONARYITEM(TYPECODE, itemcode, ITEMNAME, ITEMDESC) values('ZC', '01', N'讲师', '');
insert into SPTES_DICTIONARYITEM(TYPECODE, itemcode, ITEMNAME, ITEMDESC) values('ZC', '02', N'教授', '');
insert into SPTES_DICTIONARYITEM(TYPECODE, itemcode, ITEMNAME, ITEMDESC) values('SUB', '01', N'数学', '');
insert into coderef(colName, codeStr, codeText, rowIndex) values('carType', 'C1', 'C1', 1);
insert into coderef(colName, codeStr, codeText, rowIndex) values('carType', 'B2', 'B2', 2);
insert into deptInfo(deptNo, deptName, status) values(1, N'教务处', 1);
insert into tb_Company(CompanyName, CompanyType) values(N'示例供应商', N'供应商');
insert into menu(typeid, AUTHORITYNAME, WEBURL, TARGET, Englishname, Engtype) values('1', N'学院添加', '../Basic/CollAdd.aspx', 'l-link', 'base_coll', 'base');
insert into menu(typeid, AUTHORITYNAME, WEBURL, TARGET, Englishname, Engtype) values('1', N'学生管理', '../Basic/StudentGL.aspx', 'l-link', 'base_student', 'base');
insert into menu(typeid, AUTHORITYNAME, WEBURL, TARGET, Englishname, Engtype) values('7', N'数据字典', '../system/codeInfo.aspx', 'l-link', 'sys_code', 'system');
insert into groupmenu(GROUPID, WEBURL, AUTHORITYNAME, AUTHORITYID, Englishname, MENUTYPE, Engtype) values('32768', '../Basic/CollAdd.aspx', N'学院添加', '1', 'base_coll', '1', 'base');
insert into groupmenu(GROUPID, WEBURL, AUTHORITYNAME, AUTHORITYID, Englishname, MENUTYPE, Engtype) values('32768', '../Basic/StudentGL.aspx', N'学生管理', '2', 'base_student', '1', 'base');
insert into groupmenu(GROUPID, WEBURL, AUTHORITYNAME, AUTHORITYID, Englishname, MENUTYPE, Engtype) values('32768', '../system/codeInfo.aspx', N'数据字典', '3', 'sys_code', '7', 'system');
GO
