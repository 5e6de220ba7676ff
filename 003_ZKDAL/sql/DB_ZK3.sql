-- Database DB_ZK3: the tables, views and procedures that the data layer (003_ZKDAL) uses.
-- T-SQL for SQL Server; batches are separated by GO.

create table dbo.t_zk_code (
    codeid nvarchar(16),
    codename nvarchar(50),
    codeaname nvarchar(50),
    codelevel int
)
GO

create table dbo.t_zk_user (
    userid int identity(1,1) primary key,
    username nvarchar(50),
    username2 nvarchar(50),
    userpwd nvarchar(50),
    userstate nvarchar(50),
    userauthorityid int,
    subroleid int,
    rolelevel nvarchar(10),
    userownerid int,
    userlastlogin datetime,
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_authority (
    id int identity(1,1) primary key,
    authorityname nvarchar(50),
    authoritydescription nvarchar(500),
    authoritycontent nvarchar(600),
    authoritystate nvarchar(50),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_subrole (
    subroleid int identity(1,1) primary key,
    subrolename nvarchar(50),
    subrolememo nvarchar(500),
    subrolestate nvarchar(50),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_subrole_c (
    id int identity(1,1) primary key,
    subroleid int,
    ritem nvarchar(50),
    ritemtype nvarchar(50),
    ritemlevel nvarchar(50),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_resource (
    tablename nvarchar(50),
    tabelcname nvarchar(50),
    tableaname nvarchar(50),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_column (
    tablename nvarchar(50),
    columnname nvarchar(50),
    columncname nvarchar(50),
    columnaname nvarchar(50),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_owner (
    ownerid int identity(1,1) primary key,
    ownername nvarchar(50),
    owneraname nvarchar(50),
    owneraddress nvarchar(50),
    ownercontact nvarchar(50),
    ownertel nvarchar(50),
    ownerstate nvarchar(50),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_project (
    projectid int identity(1,1) primary key,
    projectname nvarchar(50),
    projectaname nvarchar(50),
    projecttype nvarchar(50),
    ownerid int,
    producetime datetime,
    projectstate nvarchar(50),
    projectmanager nvarchar(100),
    installmanager nvarchar(100),
    engineer nvarchar(100),
    projectamount int,
    distance int,
    assignstyle nvarchar(50),
    deploytime datetime,
    checktime datetime,
    contractnumber nvarchar(50),
    projectnumber nvarchar(50),
    lightdesign nvarchar(500),
    uselife nvarchar(100),
    expirationdate nvarchar(100),
    expendtime datetime,
    admindivision nvarchar(16),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_road (
    roadid int identity(1,1) primary key,
    roadname nvarchar(50),
    roadaname nvarchar(50),
    roadlocation nvarchar(50),
    roadlonlat nvarchar(50),
    roadprojectid int,
    roadownerid int,
    producetime datetime,
    roadstate nvarchar(10),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_device (
    deviceid int identity(1,1) primary key,
    devicename nvarchar(50),
    deviceaname nvarchar(50),
    devicemodel nvarchar(50),
    devicemanufacturer nvarchar(50),
    devicenameplate nvarchar(50),
    deviceparameter nvarchar(500),
    devicestate nvarchar(50),
    deviceownerid int,
    deviceprojectid int,
    deviceroadid int,
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_model (
    modelid int identity(1,1) primary key,
    modeltype nvarchar(50)
)
GO

create table dbo.t_zk_component (
    componentid int identity(1,1) primary key,
    deviceid int,
    componentname nvarchar(50),
    componenttype nvarchar(50),
    componentmodel nvarchar(50),
    componentmanufacturer nvarchar(50),
    componentparameter nvarchar(500),
    componentmac nvarchar(16),
    netdeviceid int,
    modemid int,
    componentstate nvarchar(50),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_netdevice (
    netdeviceid int identity(1,1) primary key,
    netdevicename nvarchar(50),
    netdevicetype nvarchar(50),
    netdevicemodel nvarchar(50),
    netdevicemanufacturer nvarchar(50),
    netdeviceparameter nvarchar(500),
    netdevicemac nvarchar(16),
    netdevicesim nvarchar(50),
    netdeviceownerid int,
    netdeviceprojectid int,
    deviceid int,
    netdevicestate nvarchar(50),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_deviceinstall (
    deviceid int,
    devicelocation nvarchar(50),
    devicelon float,
    devicelat float,
    deviceinstalldatetime datetime,
    deviceinstaller nvarchar(50),
    deviceroadside nvarchar(50),
    deviceroadid int,
    componentmac nvarchar(16),
    netdevicemac nvarchar(16),
    modemmac nvarchar(16),
    netdevicesim nvarchar(50),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_log (
    id int identity(1,1) primary key,
    logmodule nvarchar(50),
    logfunction nvarchar(50),
    logcontent nvarchar(500),
    loguser nvarchar(50),
    logdatetime datetime
)
GO

-- cyear and cmonth are numbers: the report compares cmonth with 2 and with '09'.

create table dbo.t_zk_c_mreport1 (
    id int identity(1,1) primary key,
    cyear int,
    cmonth int,
    projectid int,
    deviceid int,
    modelid int,
    indextype nvarchar(50),
    indextypeunit nvarchar(50),
    data01 decimal(18,2),
    data02 decimal(18,2),
    data03 decimal(18,2),
    data04 decimal(18,2),
    data05 decimal(18,2),
    data06 decimal(18,2),
    data07 decimal(18,2),
    data08 decimal(18,2),
    data09 decimal(18,2),
    data10 decimal(18,2),
    data11 decimal(18,2),
    data12 decimal(18,2),
    data13 decimal(18,2),
    data14 decimal(18,2),
    data15 decimal(18,2),
    data16 decimal(18,2),
    data17 decimal(18,2),
    data18 decimal(18,2),
    data19 decimal(18,2),
    data20 decimal(18,2),
    data21 decimal(18,2),
    data22 decimal(18,2),
    data23 decimal(18,2),
    data24 decimal(18,2),
    data25 decimal(18,2),
    data26 decimal(18,2),
    data27 decimal(18,2),
    data28 decimal(18,2),
    data29 decimal(18,2),
    data30 decimal(18,2),
    data31 decimal(18,2),
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

create table dbo.t_zk_project_mreport (
    id int identity(1,1) primary key,
    cyear int,
    cmonth int,
    projecttotal int,
    roadtotal int,
    ownertotal int,
    mileagetotal decimal(18,2),
    lamptotal int,
    windtotal int,
    slrpowertotal decimal(18,2),
    newprojecttotal int,
    newroadtotal int,
    newownertotal int,
    newmileagetotal decimal(18,2),
    newlamptotal int,
    newwindtotal int,
    newslrpowertotal decimal(18,2),
    newcpdprojecttotal int,
    checked bit,
    checktime datetime,
    checkid int,
    createdatetime datetime,
    createuserid int,
    updatetime datetime,
    updateuserid int,
    flag char(1)
)
GO

-- The times and handleid are text: TV_ZK_Controllerhandle_DAL writes '' where they are absent.

create table dbo.t_zk_controllerhandle (
    id int identity(1,1) primary key,
    projectid int,
    deviceid int,
    componentid int,
    alarms nvarchar(500),
    alarmtime nvarchar(50),
    processed bit,
    handles nvarchar(500),
    handleid nvarchar(50),
    handletime nvarchar(50),
    createdatetime nvarchar(50),
    createuserid int,
    updatetime nvarchar(50),
    updateuserid int,
    flag char(1)
)
GO

-- Records collected from the wind/solar lamp controllers; device is the controller's componentmac.

create table dbo.t_zk_c005alog (
    id int identity(1,1) primary key,
    device nvarchar(16),
    updatetime datetime,
    regbuff varbinary(max),
    DateTimeCurrent datetime,
    B197WarnLight int,
    B198WarnBattery int,
    B200WarnSolar int,
    B201WarnWind int,
    VSolarOutput float,
    ISolarOutput float,
    IWindOutput float,
    SpeedWind float,
    TimePartLight int,
    PLoadExpend float,
    VBattery float,
    EPBattery float,
    handled int
)
GO

create table dbo.t_zk_alarmhandle (
    id int identity(1,1) primary key,
    alarmid int,
    alarmofyes bit,
    checkid int,
    checktime datetime
)
GO

-- UPS readings; date holds three bytes whose hex digits are yyMMdd.

create table dbo.t_zk_c0075log (
    id int identity(1,1) primary key,
    device nvarchar(16),
    date varbinary(3),
    firstTime_Fan int,
    lastTime_Fan int
)
GO

-- A log record belongs to a project through its controller: componentmac -> deviceid -> deviceprojectid.
create view dbo.V_C005ALog_Project as
select a.*, b.deviceid, b.deviceprojectid as projectid
from dbo.t_zk_c005alog a
inner join dbo.t_zk_component c on c.componentmac = a.device
inner join dbo.t_zk_device b on b.deviceid = c.deviceid
GO

create view dbo.V_Day_Bug_Num as
select projectid, convert(varchar(10), updatetime, 120) as bugdate, count(id) as C005ALog_count
from dbo.V_C005ALog_Project
where B197WarnLight = 1 or B198WarnBattery = 1 or B200WarnSolar = 1 or B201WarnWind = 1
group by projectid, convert(varchar(10), updatetime, 120)
GO

create view dbo.V_Month_Bug_Num as
select projectid, convert(varchar(7), updatetime, 120) as bugMonth, count(id) as C005ALog_count
from dbo.V_C005ALog_Project
where B197WarnLight = 1 or B198WarnBattery = 1 or B200WarnSolar = 1 or B201WarnWind = 1
group by projectid, convert(varchar(7), updatetime, 120)
GO

create view dbo.V_Light_Bug_Num as
select projectid, convert(varchar(7), updatetime, 120) as bugMonth, count(id) as C005ALog_count
from dbo.V_C005ALog_Project
where B197WarnLight = 1
group by projectid, convert(varchar(7), updatetime, 120)
GO

-- Register 0019 is the two bytes at 39 of regbuff; bits 0x03e0 are its warnings.
create view dbo.V_Warning_0019_Bug_Record as
select projectid, convert(varchar(7), updatetime, 120) as yearMonth, device, substring(regbuff, 39, 2) as regbuff_0019
from dbo.V_C005ALog_Project
where cast(substring(regbuff, 39, 2) as int) & cast(0x03e0 as int) <> 0
GO

create view dbo.V_warn_sunBoard_num as
select projectid, convert(varchar(10), updatetime, 120) as date from dbo.V_C005ALog_Project where B200WarnSolar = 1
GO

create view dbo.V_warn_windMachine_num as
select projectid, convert(varchar(10), updatetime, 120) as date from dbo.V_C005ALog_Project where B201WarnWind = 1
GO

create view dbo.V_Warn_battery_Num as
select projectid, convert(varchar(10), updatetime, 120) as date from dbo.V_C005ALog_Project where B198WarnBattery = 1
GO

create view dbo.V_Warn_light_Num as
select projectid, convert(varchar(10), updatetime, 120) as date from dbo.V_C005ALog_Project where B197WarnLight = 1
GO

-- The alarm records: collected records with a warning flag set.
create view dbo.v_t_zk_c005alog_sd as
select id, projectid, deviceid, device, updatetime, DateTimeCurrent,
       B201WarnWind, B200WarnSolar, B198WarnBattery, B197WarnLight,
       VSolarOutput, ISolarOutput, IWindOutput, SpeedWind, TimePartLight, PLoadExpend, VBattery, EPBattery
from dbo.V_C005ALog_Project
where B197WarnLight = 1 or B198WarnBattery = 1 or B200WarnSolar = 1 or B201WarnWind = 1
GO

create view dbo.V_ZK_Controllerhandle as
select * from dbo.t_zk_controllerhandle
GO

create procedure dbo.UPS_Project_AND_Device @projectid int
as
begin
    select p.projectaname, p.admindivision, p.projectamount,
           (select count(r.roadid) from dbo.t_zk_road r where r.roadprojectid = p.projectid) as roadNum,
           o.owneraname,
           (select min(r.roadlocation) from dbo.t_zk_road r where r.roadprojectid = p.projectid) as roadlocation
    from dbo.t_zk_project p
    left outer join dbo.t_zk_owner o on o.ownerid = p.ownerid
    where p.projectid = @projectid;
end
GO

create procedure dbo.UPS_Component_Info @deviceid int
as
begin
    select max(case when componenttype = N'风机' then componentmodel end) as fan_Type,
           max(case when componenttype = N'风机' then componentmanufacturer end) as fan_Factory,
           max(case when componenttype = N'太阳能板' then componentmodel end) as sunboard_Type,
           max(case when componenttype = N'太阳能板' then componentmanufacturer end) as sunboard_Factory,
           max(case when componenttype = N'控制器' then componentmodel end) as controller_Type,
           max(case when componenttype = N'控制器' then componentmanufacturer end) as controller_Factory,
           max(case when componenttype = N'蓄电池' then componentmodel end) as battery_Type,
           max(case when componenttype = N'蓄电池' then componentmanufacturer end) as battery_Factory,
           max(case when componenttype = N'灯' then componentmodel end) as light_Type,
           max(case when componenttype = N'灯' then componentmanufacturer end) as light_Factory
    from dbo.t_zk_component
    where deviceid = @deviceid
    having count(componentid) > 0;
end
GO

create procedure dbo.UPS_Log_Total
as
begin
    select logmodule, count(id) as logtotal
    from dbo.t_zk_log
    where convert(varchar(8), logdatetime, 112) = convert(varchar(8), getdate(), 112)
    group by logmodule;
end
GO

create procedure dbo.UPS_T_ZK_C0075Log_Analysis @currentDate int, @yesterdayDate int
as
begin
    select b.deviceprojectid as projectid, l.device, l.date, l.firstTime_Fan, l.lastTime_Fan
    from dbo.t_zk_c0075log l
    inner join dbo.t_zk_component c on c.componentmac = l.device
    inner join dbo.t_zk_device b on b.deviceid = c.deviceid
    where cast(l.date as int) = @currentDate or cast(l.date as int) = @yesterdayDate
    order by l.device, l.date;
end
GO

create procedure dbo.UPS_Insert_T_ZK_ALARMHANDLE @id int, @alarmofyes bit, @checkid int, @checktime datetime
as
begin
    insert into dbo.t_zk_alarmhandle (alarmid, alarmofyes, checkid, checktime)
    values (@id, @alarmofyes, @checkid, @checktime);
    update dbo.t_zk_c005alog set handled = 1 where id = @id;
end
GO
