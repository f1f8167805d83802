-- The central database (SQL Server): every table and column the library's jobs use.
create table users (
  id int identity(1,1) primary key,
  userId nvarchar(50) not null default '',
  nickname nvarchar(50) not null default '',
  pwd nvarchar(100) not null default '',
  authGroup nvarchar(50) not null default '',
  Des nvarchar(200) not null default '',
  authXML ntext null,
  userInfo ntext null,
  addTime datetime not null default getdate(),
  G3H3UserId nvarchar(50) not null default '',
  FRId nvarchar(50) not null default '',
  BDTJSite nvarchar(200) not null default '',
  BDTJSubSite nvarchar(200) not null default '',
  BDTJSiteXML ntext null,
  BDTJType int not null default 0,
  Enabled int not null default 1,
  HeadPic nvarchar(200) not null default '',
  score decimal(18,2) not null default 0,
  Keys nvarchar(max) null,
  Online int not null default 0,
  OnlineMinute int not null default 0,
  DivisionDId int not null default 0,
  Birth_Day datetime null,
  start_work_day datetime null,
  parent_user nvarchar(50) not null default '',
  sub_userCount int not null default 0,
  OnlyShowFR int not null default 0,
  postList nvarchar(max) null,
  PbEditTime datetime null
);
GO
create table Division (
  id int identity(1,1) primary key,
  dId int not null default 0,
  Name nvarchar(50) not null default '',
  backUrl nvarchar(200) not null default '',
  sortIndex int not null default 0
);
GO
create table Setting (
  id int identity(1,1) primary key,
  Name nvarchar(100) not null default '',
  sValue nvarchar(max) null
);
GO
create table CustomScore (
  id int identity(1,1) primary key,
  sType nvarchar(50) not null default '',
  Name nvarchar(200) not null default '',
  Des nvarchar(500) not null default '',
  Score decimal(18,2) not null default 0,
  ResId int not null default 0,
  RuleId int not null default 0,
  ScoreDate datetime not null default getdate(),
  UserId nvarchar(50) not null default '',
  FileXML ntext null,
  Url nvarchar(500) not null default '',
  AddUser nvarchar(50) not null default '',
  AddTime datetime not null default getdate(),
  isAudit int not null default 0,
  DivisionDId int not null default 0
);
GO
create table CustomScoreRule (
  id int identity(1,1) primary key,
  Name nvarchar(200) not null default '',
  Des nvarchar(500) not null default '',
  Score decimal(18,2) not null default 0,
  ScoreCount int not null default 1,
  UserId nvarchar(50) not null default '',
  TypeId int not null default 0,
  AddUser nvarchar(50) not null default '',
  Enabled int not null default 1,
  AddTime datetime not null default getdate(),
  DivisionDId int not null default 0
);
GO
create table Filter (
  id int identity(1,1) primary key,
  Name nvarchar(100) not null default '',
  FilterWord nvarchar(max) null,
  DivisionDId int not null default 0,
  Enabled int not null default 1,
  AddTime datetime not null default getdate()
);
GO
create table MatchRule (
  id int identity(1,1) primary key,
  Name nvarchar(100) not null default '',
  Des nvarchar(500) not null default '',
  MatchWord nvarchar(max) null,
  Enabled int not null default 1,
  Priority int not null default 0,
  AddTime datetime not null default getdate()
);
GO
create table c_Company (
  id int identity(1,1) primary key,
  name nvarchar(200) not null default '',
  defContactId int not null default 0,
  contactCount int not null default 0,
  orderCount int not null default 0,
  CancelOrderCount int not null default 0,
  EarlyOrderCount int not null default 0,
  NormalOrderCount int not null default 0,
  LateOrderCount int not null default 0,
  GameCount int not null default 0,
  LinkCount int not null default 0,
  BagCount int not null default 0,
  NewestOrderTime datetime null,
  NoOrder int not null default 0,
  NoOrderStart datetime null,
  NoOrderEnd datetime null,
  AddTime datetime not null default getdate()
);
GO
create table c_Contact (
  id int identity(1,1) primary key,
  CompanyId int not null default 0,
  name nvarchar(100) not null default '',
  xml ntext null,
  AddTime datetime not null default getdate()
);
GO
create table c_Order (
  id int identity(1,1) primary key,
  CompanyId int not null default 0,
  CompanyName nvarchar(200) not null default '',
  ContactId int not null default 0,
  ContactName nvarchar(100) not null default '',
  RecSeatId int not null default 0,
  RecSeatName nvarchar(100) not null default '',
  sType nvarchar(50) not null default '',
  State int not null default 0,
  isStateDelay int not null default 0,
  OrderTime datetime not null default getdate(),
  AddTime datetime not null default getdate()
);
GO
create table c_Game (
  id int identity(1,1) primary key,
  CompanyId int not null default 0,
  CompanyName nvarchar(200) not null default '',
  Name nvarchar(200) not null default '',
  LinkCount int not null default 0,
  AddTime datetime not null default getdate()
);
GO
create table c_GiftBag (
  id int identity(1,1) primary key,
  CompanyId int not null default 0,
  CompanyName nvarchar(200) not null default '',
  GameId int not null default 0,
  Name nvarchar(200) not null default '',
  AddTime datetime not null default getdate()
);
GO
create table c_Link (
  id int identity(1,1) primary key,
  CompanyId int not null default 0,
  GameId int not null default 0,
  Url nvarchar(500) not null default '',
  AddTime datetime not null default getdate()
);
GO
create table c_RecSeat (
  id int identity(1,1) primary key,
  sName nvarchar(100) not null default '',
  iCount int not null default 0,
  clickCount decimal(18,3) not null default 0,
  AddTime datetime not null default getdate()
);
GO
create table c_GameIndex (
  id int identity(1,1) primary key,
  GameId int not null default 0,
  IndexTime datetime not null,
  BIndex bigint not null default 0
);
GO
