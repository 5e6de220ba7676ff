-- Sample data for the SQL Server stand-in: what the monthly report page (Default.aspx) shows,
-- site 17, 2011-09, indicator 发电量, component 风机.
insert into dbo.t_zk_model (modeltype) values (N'风机');
insert into dbo.t_zk_model (modeltype) values (N'太阳能板');
GO
insert into dbo.t_zk_device (devicename, deviceaname, deviceprojectid) values (N'一号风光互补路灯', N'FG-01', 17);
insert into dbo.t_zk_device (devicename, deviceaname, deviceprojectid) values (N'二号风光互补路灯', N'FG-02', 17);
GO
insert into dbo.t_zk_c_mreport1 (cyear, cmonth, projectid, deviceid, modelid, indextype, indextypeunit, data01, data02, data03, data15, data30)
select 2011, 9, 17, d.deviceid, m.modelid, N'发电量', N'瓦时', 120.5, 98.25, 143, 87.4, 110
from dbo.t_zk_device d, dbo.t_zk_model m
where d.deviceaname = N'FG-01' and m.modeltype = N'风机'
GO
insert into dbo.t_zk_c_mreport1 (cyear, cmonth, projectid, deviceid, modelid, indextype, indextypeunit, data01, data02, data03, data15, data30)
select 2011, 9, 17, d.deviceid, m.modelid, N'发电量', N'瓦时', 101, 77.75, 130.2, 95, 60.6
from dbo.t_zk_device d, dbo.t_zk_model m
where d.deviceaname = N'FG-02' and m.modeltype = N'风机'
GO
