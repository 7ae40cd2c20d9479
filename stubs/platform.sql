-- Stands in for the platform's own tables: options, rights, active modules, module pages,
-- workflow and attachments.

-- a module's options (GetOption(umid, key))
create table Options (
  UMID int not null,
  OptionKey varchar(20) not null,
  OptionValue varchar(200),
  primary key (UMID, OptionKey)
);

-- a user's rights on a module
create table UserRight (
  UserId varchar(20) not null,
  UMID int not null,
  CanOpen char(1),
  primary key (UserId, UMID)
);

-- optional modules that are active
create table ActiveModule (
  UMID int primary key
);

-- the page a module opens
create table ModuleUrl (
  UMID int primary key,
  Url varchar(200)
);

-- the steps of a workflow: WPID, its name and the business step it serves (BZSWID)
create table WorkflowStep (
  WFID varchar(30) not null,
  WPID char(4) not null,
  WPName varchar(50),
  BZSWID char(4),
  XH int,
  primary key (WFID, WPID)
);

-- a bill's run through its workflow
create table WorkflowInstance (
  WFInst serial primary key,
  WFID varchar(30),
  BillID varchar(40),
  WPID char(4)
);

-- attachments: document groups and their files
create table DocGroup (
  DOCGRPID serial primary key,
  UMID int,
  BillID varchar(40)
);

create table DocFile (
  DOCGRPID int not null,
  FileName varchar(200) not null,
  Content bytea,
  primary key (DOCGRPID, FileName)
);

-- a user's column layout of a page's grid (MasterBDOBill's txtCustomize): a JSON list of the
-- columns with V (shown, Y/N), F (field), C (caption) and W (width)
create table GridLayout (
  UserId varchar(20) not null,
  PagePath varchar(200) not null,
  GridId varchar(50) not null,
  Layout text,
  primary key (UserId, PagePath, GridId)
);
