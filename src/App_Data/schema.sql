-- Tables and columns that the pages read and write.

-- cable models
create table XLXHB (
  XLXHB_XLXHID char(40) primary key,
  XLXHB_TYBZ char(1)
);

-- voltage grades
create table XLDYDJB (
  XLDYDJB_DYDJID char(20) primary key,
  XLDYDJB_XH int,
  XLDYDJB_TYBZ char(1)
);

-- default voltage of a model for a range of main-core sections
create table MRDYWH (
  XLXHID char(40) not null,
  ZXJMS numeric not null,
  ZXJMZ numeric not null,
  DYDJID char(20),
  primary key (XLXHID, ZXJMS, ZXJMZ)
);

-- standards
create table XLBZ (
  XLBZ_XLBZID char(20) primary key,
  XLBZ_XLBZLXMC varchar(100),
  XLBZ_XLBZMS varchar(200),
  XLBZ_DZSC char(1),
  XLBZ_PX int
);

-- a standard named in a quotation's header matched to a standard of XLBZ
create table dbo.StandardMatchRule (
  ID serial primary key,
  HeaderStd varchar(100) not null,
  DbStd varchar(50) not null,
  Priority int,
  IsActive int,
  Remark varchar(200),
  CreateTime timestamp
);
