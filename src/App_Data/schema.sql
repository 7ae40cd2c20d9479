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
