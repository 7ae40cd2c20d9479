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

-- product catalogues
create table XLXSCPML (
  XLXSCPML_CPMLID char(20) primary key,
  XLXSCPML_CPMLMC varchar(100)
);

-- factories
create table GC (
  GC_GCID char(10) primary key,
  GC_GCMC varchar(100),
  GC_TYBZ char(1)
);

-- process classes and the factories (comma list) that run them
create table XLGYFL (
  XLGYFL_GYFLBM char(20) primary key,
  XLGYFL_GCLIST varchar(200)
);

-- structure (dimension and weight) tables, by version
create table XLJGCZBML (
  XLJGCZBML_JGCZBID char(30) not null,
  XLJGCZBML_JGCZBBBID char(10) not null,
  XLJGCZBML_JGCZBMC varchar(100),
  XLJGCZBML_GYFLBM char(20),
  XLJGCZBML_CPMLID char(20),
  primary key (XLJGCZBML_JGCZBID, XLJGCZBML_JGCZBBBID)
);

-- quotation material lists: a structure table version used for a model, spec, standard and voltage
create table XLXSCLQD (
  XLXSCLQD_ID serial primary key,
  XLXSCLQD_WPID char(4),
  XLXSCLQD_JGCZBID char(30),
  XLXSCLQD_JGCZBBBID char(10),
  XLXSCLQD_XLXHID char(40),
  XLXSCLQD_XLGGID char(40),
  XLXSCLQD_XLBZID char(20),
  XLXSCLQD_DYDJID char(20)
);

-- spec ids and their display form (3×2.5)
create table XLXSBJXLGGTHB (
  XLXSBJXLGGTHB_XLGGID char(40) primary key,
  XLXSBJXLGGTHB_XLGGIDCH varchar(60)
);
