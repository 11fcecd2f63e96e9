-- QCHAT 2010 v4 Admin: database schema (SQL Server) and seed rows for a new install
-- 23 tables; Q_System_info holds exactly one settings row
create table Q_member_info (
  manid nvarchar(50) not null primary key,
  nickname nvarchar(50),
  passwd nvarchar(50),
  Qlevle smallint not null default 0,
  hostid int not null default 0,
  uid int not null default 0,
  email nvarchar(100),
  Regdate datetime default getdate(),
  lastlogindate datetime,
  loginip nvarchar(50),
  loginLength int not null default 0,
  status smallint not null default 0,
  isstop smallint not null default 0
)
GO
create table Q_member_balance (
  manid nvarchar(50) not null primary key,
  remainPoint int not null default 0,
  payover datetime,
  paytype int not null default 0
)
GO
create table Q_girl_info (
  gid int identity(1,1) primary key,
  girlid nvarchar(50) not null,
  isManager int not null default 0,
  welcome nvarchar(500),
  girlbank nvarchar(200),
  codot nvarchar(50),
  duidot int not null default 0,
  showFlv smallint not null default 0
)
GO
create table Q_Host_Class (
  hid int identity(1,1) primary key,
  hostTitel nvarchar(50) not null,
  hostip nvarchar(50)
)
GO
create table Q_Order (
  orderid nvarchar(50) not null primary key,
  manid nvarchar(50) not null,
  cid int not null default 0,
  orderamount int not null default 0,
  dealamount int not null default 0,
  dealId nvarchar(50),
  ordertime datetime default getdate(),
  payStatus smallint not null,
  payip nvarchar(50),
  isvip nvarchar(50),
  isstop smallint not null default 0
)
GO
create table Q_Order_class (
  cid int identity(1,1) primary key,
  ctitle nvarchar(50) not null,
  cpoint int not null default 0,
  cps float not null default 0
)
GO
create table Q_Union (
  uid int identity(1,1) primary key,
  account nvarchar(50) not null,
  password nvarchar(50),
  isuid int not null default 0,
  isManager nvarchar(50),
  hostid int not null default 0,
  cps float not null default 0,
  Balance float not null default 0,
  Brokerage float not null default 0,
  email nvarchar(100),
  qq nvarchar(50),
  tel nvarchar(50),
  Alipay nvarchar(100),
  bank nvarchar(100),
  bankcard nvarchar(50),
  bankname nvarchar(50),
  website nvarchar(200),
  webDomain nvarchar(200),
  regtime datetime default getdate(),
  lasttime datetime,
  lastip nvarchar(50),
  logsum int not null default 0,
  isstop smallint not null default 0
)
GO
create table Q_Union_Billing (
  bid int identity(1,1) primary key,
  uid int not null,
  account nvarchar(50),
  bpmoney float not null default 0,
  bdmoney float not null default 0,
  btimeadd datetime default getdate(),
  btimeover datetime,
  bzt smallint not null default 0,
  babout nvarchar(500),
  isClear smallint not null default 0
)
GO
create table Q_girl_AtoRMB (
  qid int identity(1,1) primary key,
  manid nvarchar(50) not null,
  point int not null default 0,
  RMB int not null default 0,
  body nvarchar(500),
  paydate datetime default getdate(),
  ezt smallint not null default 0,
  isstop smallint not null default 0
)
GO
create table Q_chat_log (
  chatid int identity(1,1) primary key,
  girlid nvarchar(50) not null,
  manid nvarchar(50) not null,
  presentPoint int not null default 0,
  chatType int not null default 0,
  operationDate datetime default getdate(),
  isstop smallint not null default 0
)
GO
create table Q_Chat_Type (
  chatType int not null primary key,
  typeName nvarchar(50) not null
)
GO
create table Q_girl_time (
  tid int identity(1,1) primary key,
  girlid nvarchar(50) not null,
  onlinetime int not null default 0,
  operationDate datetime default getdate()
)
GO
create table Q_GirlManager (
  gid int identity(1,1) primary key,
  account nvarchar(50) not null,
  password nvarchar(50),
  hostid int not null default 0,
  regtime datetime default getdate(),
  lasttime datetime,
  logsum int not null default 0,
  isstop smallint not null default 0
)
GO
create table Q_Manager (
  account nvarchar(50) not null primary key,
  password nvarchar(50),
  hostid int not null default 0,
  regtime datetime default getdate(),
  lasttime datetime,
  logsum int not null default 0,
  isstop smallint not null default 0
)
GO
create table Q_Manager_info (
  account nvarchar(50) not null primary key,
  pwd nvarchar(50) not null,
  lasttime datetime,
  lastip nvarchar(50),
  logsum int not null default 0
)
GO
create table Q_Admin_info (
  aid int identity(1,1) primary key,
  account nvarchar(50) not null,
  hostid int not null default 0,
  type int not null default 0
)
GO
create table Q_goods_info (
  goodsid int identity(1,1) primary key,
  goodsName nvarchar(50) not null,
  goodsType nvarchar(50),
  goodsPoint int not null default 0,
  goodsPath nvarchar(200),
  px int not null default 0,
  goodsClass smallint not null default 0
)
GO
create table Q_help (
  hid int identity(1,1) primary key,
  htitle nvarchar(200) not null,
  hbody nvarchar(max),
  htype int not null default 0,
  htime datetime default getdate(),
  hits int not null default 0
)
GO
create table QC_Help (
  eid int identity(1,1) primary key,
  hostid int not null default 0,
  etitle nvarchar(200),
  etype nvarchar(50),
  ebody nvarchar(max),
  eyes int not null default 0,
  etime datetime default getdate()
)
GO
create table Q_Union_News (
  qid int identity(1,1) primary key,
  qtitle nvarchar(200) not null,
  qbody nvarchar(max),
  hostid int not null default 0,
  qtime datetime default getdate(),
  qhit int not null default 0
)
GO
create table Q_Bulletin (
  bid int identity(1,1) primary key,
  btitle nvarchar(500) not null,
  btime datetime default getdate()
)
GO
create table Q_man_buy (
  id int identity(1,1) primary key,
  manid nvarchar(50) not null,
  orderby nvarchar(50),
  point int not null default 0,
  paymoney int not null default 0,
  body nvarchar(200),
  buytime datetime default getdate(),
  isstop smallint not null default 0
)
GO
create table Q_System_info (
  replacesay nvarchar(500) not null,
  isgg smallint not null default 0,
  ggtime smallint not null default 0,
  islog smallint not null default 0,
  delay smallint not null default 0,
  bakopen smallint not null default 0,
  bakpath nvarchar(200) not null,
  baktime smallint not null default 0,
  stopip nvarchar(500) not null,
  onezfID nvarchar(50) not null,
  onezfMD5 nvarchar(50) not null,
  pointline int not null default 0,
  girlbl smallint not null default 0,
  kicking smallint not null default 0,
  kickmsg nvarchar(200) not null,
  invite smallint not null default 0,
  invitecontent nvarchar(500) not null,
  sktime smallint not null default 0,
  vip0 float not null default 0,
  vip1 float not null default 0,
  vip2 float not null default 0,
  vip3 float not null default 0,
  vip1days int not null default 0,
  vip2days int not null default 0,
  vip3days int not null default 0,
  svip0 smallint not null default 0,
  freeman smallint not null default 0,
  smanvod smallint not null default 0,
  mfkb smallint not null default 0,
  freemanOvertimes int not null default 0,
  vip2freekui smallint not null default 0,
  vip3freekui smallint not null default 0,
  qiankb int not null default 0,
  bp float not null default 0,
  bd float not null default 0,
  stime smallint not null default 0,
  scontinue smallint not null default 0,
  savetime smallint not null default 0,
  ktime smallint not null default 0,
  isstop smallint not null default 0,
  issay smallint not null default 0,
  nsaytime smallint not null default 0,
  ftp smallint not null default 0,
  quality smallint not null default 0,
  bandwidth smallint not null default 0
)
GO

insert into Q_System_info (replacesay,isgg,ggtime,islog,delay,bakopen,bakpath,baktime,stopip,onezfID,onezfMD5,pointline,girlbl,kicking,kickmsg,invite,invitecontent,sktime,vip0,vip1,vip2,vip3,vip1days,vip2days,vip3days,svip0,freeman,smanvod,mfkb,freemanOvertimes,vip2freekui,vip3freekui,qiankb,bp,bd,stime,scontinue,savetime,ktime,isstop,issay,nsaytime,ftp,quality,bandwidth)
values ('',1,10,1,0,0,'D:\bak\',24,'','','qchatkey',1000,50,1,'您已被管理员请出房间',1,'欢迎来到视频聊天室',5,0,30,80,150,30,90,180,0,1,1,10,30,5,10,100,0.3,0.05,30,1,7,5,0,1,5,1,80,256)
GO
insert into Q_Host_Class (hostTitel,hostip) values ('主站','127.0.0.1')
GO
insert into Q_Order_class (ctitle,cpoint,cps) values ('网银充值',10,0.9)
GO
insert into Q_Order_class (ctitle,cpoint,cps) values ('手机充值',10,0.8)
GO
insert into Q_Chat_Type (chatType,typeName) values (1,'礼物')
GO
insert into Q_Chat_Type (chatType,typeName) values (2,'私聊')
GO
insert into Q_Chat_Type (chatType,typeName) values (3,'一对一视频')
GO
insert into Q_Chat_Type (chatType,typeName) values (4,'其他消费')
GO
insert into Q_Manager_info (account,pwd,lasttime,lastip,logsum) values ('admin','7C464014B06A0DE4AA694C9663BEC6BF',null,'',0)
GO
