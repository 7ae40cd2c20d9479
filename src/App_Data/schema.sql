-- Tables and columns that the pages read and write.

-- cable models
create table XLXHB (
  XLXHB_XLXHID char(40) primary key,
  XLXHB_TYBZ char(1),
  XLXHB_CPYT char(10),
  XLXHB_DTCLID char(20),
  XLXHB_XLGGJDGZ char(10)
);

-- voltage grades
create table XLDYDJB (
  XLDYDJB_DYDJID char(20) primary key,
  XLDYDJB_XH int,
  XLDYDJB_TYBZ char(1),
  XLDYDJB_XXLXDY numeric,
  XLDYDJB_XXXXDY numeric,
  XLDYDJB_DYJLDW char(4)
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
  XLBZ_PX int,
  XLBZ_GYKH varchar(50)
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
  XLXSCLQD_DYDJID char(20),
  XLXSCLQD_CLZL numeric,
  XLXSCLQD_JGBWSCB numeric,
  XLXSCLQD_JGBHSCB numeric
);

-- spec ids and their display form (3×2.5)
create table XLXSBJXLGGTHB (
  XLXSBJXLGGTHB_XLGGID char(40) primary key,
  XLXSBJXLGGTHB_XLGGIDCH varchar(60)
);

-- administrative regions: provinces (parent 86), cities and counties
create table XZQH (
  XZQH_XZQHID char(12) primary key,
  XZQH_FID char(12),
  XZQH_PROVINCE varchar(50),
  XZQH_CITY varchar(50),
  XZQH_COUNTY varchar(50)
);

-- salesmen and the user number they sign in with
create table XSY (
  XSY_TXY varchar(20) primary key,
  XSY_GH varchar(20),
  XSY_XSJLMC varchar(20),
  XSY_XSBMID char(10),
  XSY_TYBZ char(1)
);

-- sales regions
create table XSQY (
  XSQY_XSQYID char(10) primary key,
  XSQY_XSQYMC varchar(50),
  XSQY_TYBZ char(1)
);

-- issued bills made from quotations
create table BJD (
  BJD_BJDID varchar(40) primary key
);

-- changed quotation lines (BDBZ other than '0' locks the quotation)
create table XLXSBJDBDMX (
  XLXSBJDBDMX_BJDID varchar(40) not null,
  XLXSBJDBDMX_XH int not null,
  XLXSBJDBDMX_BDBZ char(1),
  primary key (XLXSBJDBDMX_BJDID, XLXSBJDBDMX_XH)
);

-- quotation categories (报价分类)
create table XLXSBJFL (
  XLXSBJFL_BJFLID char(10) primary key,
  XLXSBJFL_BJFLMC varchar(100),
  XLXSBJFL_MXBH char(10),
  XLXSBJFL_CJGS varchar(2000),
  XLXSBJFL_BJDHQLY char(1),
  XLXSBJFL_BJBM varchar(50),
  XLXSBJFL_JGBBJBM varchar(50),
  XLXSBJFL_BJDHQLJBM varchar(50),
  XLXSBJFL_BJJCLLX char(1),
  XLXSBJFL_LJJCLLX char(1),
  XLXSBJFL_ZDXJJCLLX char(1),
  XLXSBJFL_CPBJMRXSWS int,
  XLXSBJFL_XSTZCPBJ char(1),
  XLXSBJFL_XSTZZDXJ char(1),
  XLXSBJFL_XSTZBJJE char(1),
  XLXSBJFL_XSZDXJ char(1),
  XLXSBJFL_XSBJDHQLJ char(1),
  XLXSBJFL_XSLJ char(1),
  XLXSBJFL_XSJGBJJ char(1),
  XLXSBJFL_XSJCL char(1),
  XLXSBJFL_XSLJJCL char(1),
  XLXSBJFL_XSJSJ char(1),
  XLXSBJFL_JLBJDHQ char(1),
  XLXSBJFL_JYF char(1),
  XLXSBJFL_YFWLID char(20),
  XLXSBJFL_BJHYF char(1),
  XLXSBJFL_JMBGSYZID char(10),
  XLXSBJFL_JMBGSBM varchar(50),
  XLXSBJFL_TZCLHQ char(1),
  XLXSBJFL_TBJCLID char(20),
  XLXSBJFL_LBJCLID char(20),
  XLXSBJFL_ZLGZCLS varchar(200),
  XLXSBJFL_TZJGBBJ varchar(100),
  XLXSBJFL_TZBJDHQLJ varchar(100),
  XLXSBJFL_XTCPBJYZ char(1),
  XLXSBJFL_LRBJCPWPID varchar(200),
  XLXSBJFL_XSYLRYZID char(10),
  XLXSBJFL_XSYKJJGHJ varchar(200),
  XLXSBJFL_XSYKJJGLM varchar(500),
  XLXSBJFL_XSQYIDS varchar(200),
  XLXSBJFL_YCJSLM varchar(500),
  XLXSBJFL_XJYYCLM varchar(500),
  XLXSBJFL_SJYYCLM varchar(500),
  XLXSBJFL_HJYYCLM varchar(500),
  XLXSBJFL_BZPFYZID char(10),
  XLXSBJFL_CPWJPFYZID char(10),
  XLXSBJFL_YFYZID char(10)
);

-- quotation parameter settings, one row per module (报价参数配置)
create table XLXSBJPZ (
  XLXSBJPZ_UMID int primary key,
  XLXSBJPZ_BJDWQFZ char(1),
  XLXSBJPZ_CLJGXSWS int,
  XLXSBJPZ_TDTGSCLID varchar(200),
  XLXSBJPZ_LDTGSCLID varchar(200),
  XLXSBJPZ_XMMCCZCF char(1),
  XLXSBJPZ_XSZBXX char(1),
  XLXSBJPZ_ZDQRWPID varchar(200),
  XLXSBJPZ_ZDZD char(1)
);

-- price tables (价格表目录)
create table XLXSJGB (
  XLXSJGB_JGBID char(20) primary key,
  XLXSJGB_JGBMC varchar(100),
  XLXSJGB_MXBH char(10),
  XLXSJGB_TJYS char(2)
);

-- adjustment factors (调整因子); the last six columns are those the given SQL reads
create table XLXSTZYZ (
  XLXSTZYZ_YZID char(10) primary key,
  XLXSTZYZ_YZMC varchar(100),
  XLXSTZYZ_JJFS char(2),
  XLXSTZYZ_JGBID char(20),
  XLXSTZYZ_MXBH char(10),
  XLXSTZYZ_TJYS char(2),
  XLXSTZYZ_MRTJFW varchar(50),
  XLXSTZYZ_WPIDLIST varchar(200),
  XLXSTZYZ_BCYTJ char(1),
  XLXSTZYZ_TJMDID int
);

-- quotation headers (线缆销售报价单); dates the page keeps as text are varchar;
-- amounts and rates are 0 unless given, as the given SQL computes with them without isnull
create table XLXSBJD (
  XLXSBJD_BJDID char(30) primary key,
  XLXSBJD_BJRQ varchar(30),
  XLXSBJD_BJFLID char(10),
  XLXSBJD_JGBID char(20),
  XLXSBJD_CLJGBID char(20),
  XLXSBJD_TJ numeric default 0,
  XLXSBJD_LJ numeric default 0,
  XLXSBJD_XSQYID char(10),
  XLXSBJD_ZJE numeric default 0,
  XLXSBJD_ZZL numeric default 0,
  XLXSBJD_LRL numeric default 0,
  XLXSBJD_YSFY numeric default 0,
  XLXSBJD_FJS numeric default 0,
  XLXSBJD_ZDXJJCL numeric default 0,
  XLXSBJD_LJJCL numeric default 0,
  XLXSBJD_SYDWID char(20),
  XLXSBJD_KHID char(20),
  XLXSBJD_KH varchar(200),
  XLXSBJD_XSJLMC varchar(50),
  XLXSBJD_XSBMID char(20),
  XLXSBJD_TXY varchar(50),
  XLXSBJD_KHLXR varchar(50),
  XLXSBJD_LXDH varchar(50),
  XLXSBJD_KHDH varchar(50),
  XLXSBJD_FKQXNR varchar(200),
  XLXSBJD_FKSM varchar(500),
  XLXSBJD_PJLX char(10),
  XLXSBJD_XZQHID char(10),
  XLXSBJD_XXDZ varchar(200),
  XLXSBJD_XMID char(30),
  XLXSBJD_XMMC varchar(200),
  XLXSBJD_YSJDID char(20),
  XLXSBJD_GYSID char(20),
  XLXSBJD_CZJSXY char(10),
  XLXSBJD_KQZYZDBS char(1),
  XLXSBJD_JZBJHS char(1),
  XLXSBJD_BZ varchar(1000),
  XLXSBJD_BJSM varchar(1000),
  XLXSBJD_SQR varchar(50),
  XLXSBJD_SQRGH char(20),
  XLXSBJD_SQRID char(20),
  XLXSBJD_SQRQ varchar(30),
  XLXSBJD_SQDH char(30),
  XLXSBJD_ZDQRRGH char(20),
  XLXSBJD_ZDZDLX varchar(500),
  XLXSBJD_ZT char(1),
  XLXSBJD_FZBZ char(1),
  XLXSBJD_YBJDIDS char(200),
  XLXSBJD_PTBB varchar(20),
  XLXSBJD_DRSJ varchar(30),
  XLXSBJD_WFID char(20),
  XLXSBJD_WFINST char(20),
  XLXSBJD_WPID char(10),
  XLXSBJD_HANDLER varchar(200),
  XLXSBJD_AWAITER varchar(200),
  XLXSBJD_WHR varchar(50),
  XLXSBJD_WHRID char(20),
  XLXSBJD_WHSJ varchar(30),
  XLXSBJD_DOCGRPID varchar(20)
);

-- quotation lines (线缆销售报价单明细), one per XH; XSSX is the display order;
-- amounts and rates are 0 and Y/N flags N unless given
create table XLXSBJDMX (
  XLXSBJDMX_BJDID char(30) not null,
  XLXSBJDMX_XH int not null,
  XLXSBJDMX_XSSX int,
  XLXSBJDMX_BJCP char(200),
  XLXSBJDMX_BJCPSD char(1) default 'N',
  XLXSBJDMX_XLXHID char(40),
  XLXSBJDMX_XLGGID char(40),
  XLXSBJDMX_XLBZID char(20),
  XLXSBJDMX_DYDJID char(20),
  XLXSBJDMX_XLYSID char(20),
  XLXSBJDMX_JLDW varchar(20),
  XLXSBJDMX_BJSL numeric default 0,
  XLXSBJDMX_CLZL numeric default 0,
  XLXSBJDMX_CLCB numeric default 0,
  XLXSBJDMX_BJDHQCLCB numeric default 0,
  XLXSBJDMX_BJDHQCLCBTZ char(1) default 'N',
  XLXSBJDMX_JGBJJ numeric default 0,
  XLXSBJDMX_JGBBJ numeric default 0,
  XLXSBJDMX_JGBBJTZ char(1) default 'N',
  XLXSBJDMX_JGBBJGXSJ timestamp,
  XLXSBJDMX_JGBBJJCL numeric default 0,
  XLXSBJDMX_JGBBJJCE numeric default 0,
  XLXSBJDMX_JGBBJLJJCL numeric default 0,
  XLXSBJDMX_CLCBJCL numeric default 0,
  XLXSBJDMX_CLCBJCLSDBZ char(1) default 'N',
  XLXSBJDMX_TZQCPBJ numeric default 0,
  XLXSBJDMX_TZCPBJ numeric default 0,
  XLXSBJDMX_CPBJ numeric default 0,
  XLXSBJDMX_YXJG numeric default 0,
  XLXSBJDMX_TZQZDXJ numeric default 0,
  XLXSBJDMX_TZZDXJ numeric default 0,
  XLXSBJDMX_ZDXJ numeric default 0,
  XLXSBJDMX_ZDXJJCL numeric default 0,
  XLXSBJDMX_ZDXJBJDID char(30),
  XLXSBJDMX_TZQBJJE numeric default 0,
  XLXSBJDMX_TZBJJE numeric default 0,
  XLXSBJDMX_BJJE numeric default 0,
  XLXSBJDMX_CJ numeric default 0,
  XLXSBJDMX_BJSDBZ char(1) default 'N',
  XLXSBJDMX_BJTJCZ varchar(20),
  XLXSBJDMX_WGCPBZ char(1) default 'N',
  XLXSBJDMX_JGFBZ char(1) default 'N',
  XLXSBJDMX_DZSC char(1) default 'N',
  XLXSBJDMX_XDXLXHID char(40),
  XLXSBJDMX_XDXLBZID char(20),
  XLXSBJDMX_GYKH varchar(50),
  XLXSBJDMX_CPMLMC varchar(100),
  XLXSBJDMX_ZHCPMLMC varchar(100),
  XLXSBJDMX_BZ varchar(500),
  XLXSBJDMX_WHR varchar(50),
  XLXSBJDMX_WHRID char(20),
  XLXSBJDMX_WHSJ timestamp,
  primary key (XLXSBJDMX_BJDID, XLXSBJDMX_XH)
);

-- colours (芯线颜色), shown with a line's colour id
create table XLYSB (
  XLYSB_XLYSID char(20) primary key,
  XLYSB_XLYSMC varchar(50)
);

-- a line's quotation factors BJ01..BJ20 (XLXSBJDYZZ0_YZZ01..20), shown as TZYZ_BJ01..20
create table XLXSBJDYZZ0 (
  XLXSBJDYZZ0_BJDID char(30) not null,
  XLXSBJDYZZ0_XH int not null,
  XLXSBJDYZZ0_YZZ01 numeric default 0, XLXSBJDYZZ0_YZZ02 numeric default 0, XLXSBJDYZZ0_YZZ03 numeric default 0, XLXSBJDYZZ0_YZZ04 numeric default 0,
  XLXSBJDYZZ0_YZZ05 numeric default 0, XLXSBJDYZZ0_YZZ06 numeric default 0, XLXSBJDYZZ0_YZZ07 numeric default 0, XLXSBJDYZZ0_YZZ08 numeric default 0,
  XLXSBJDYZZ0_YZZ09 numeric default 0, XLXSBJDYZZ0_YZZ10 numeric default 0, XLXSBJDYZZ0_YZZ11 numeric default 0, XLXSBJDYZZ0_YZZ12 numeric default 0,
  XLXSBJDYZZ0_YZZ13 numeric default 0, XLXSBJDYZZ0_YZZ14 numeric default 0, XLXSBJDYZZ0_YZZ15 numeric default 0, XLXSBJDYZZ0_YZZ16 numeric default 0,
  XLXSBJDYZZ0_YZZ17 numeric default 0, XLXSBJDYZZ0_YZZ18 numeric default 0, XLXSBJDYZZ0_YZZ19 numeric default 0, XLXSBJDYZZ0_YZZ20 numeric default 0,
  primary key (XLXSBJDYZZ0_BJDID, XLXSBJDYZZ0_XH)
);

-- quotation payment lines (付款明细), inserted by InsertFKMX when the quotation has none yet
create table XLXSBJDFKMX (
  XLXSBJDFKMX_BJDID char(30) not null,
  XLXSBJDFKMX_XH int not null,
  XLXSBJDFKMX_FKQXNR varchar(200),
  XLXSBJDFKMX_FKFS char(10),
  XLXSBJDFKMX_FKSM varchar(500),
  XLXSBJDFKMX_FKJE numeric,
  XLXSBJDFKMX_WHR varchar(50),
  XLXSBJDFKMX_WHRID char(20),
  XLXSBJDFKMX_WHSJ timestamp,
  primary key (XLXSBJDFKMX_BJDID, XLXSBJDFKMX_XH)
);

-- the lines of a price table (a product's prices)
create table XLXSJGBMX (
  XLXSJGBMX_JGBID char(20) not null,
  XLXSJGBMX_XLXHID char(40) not null,
  XLXSJGBMX_XLGGID char(40) not null,
  XLXSJGBMX_XLBZID char(20) not null,
  XLXSJGBMX_DYDJID char(20) not null,
  XLXSJGBMX_BJ numeric,
  primary key (XLXSJGBMX_JGBID, XLXSJGBMX_XLXHID, XLXSJGBMX_XLGGID, XLXSJGBMX_XLBZID, XLXSJGBMX_DYDJID),
  XLXSJGBMX_XH int,
  XLXSJGBMX_SYXH int,
  XLXSJGBMX_PXCD numeric,
  XLXSJGBMX_PTCD numeric
);

-- factor groups and what they read.
-- A group's table XLXSBJDYZZ<g> holds values (_YZZ) of factors (_YZID) of a factor price table
-- (_JGBID, as XLXSTZYZ_JGBID); a blank (null) condition column matches any line, a tier is
-- [_<x>XX, _<x>SX) with upper bound 0 for none; voltage tiers are in volts (XLDYDJB).


-- the factors of a quotation category and how it uses them: read-only (ZDBZ, or at the steps of
-- ZDWPIDLIST), subsidy (BTBZ), sales amount (XSJEBZ), negative (FSBZ)
create table XLXSBJFLYZ (
  XLXSBJFLYZ_BJFLID char(10) not null,
  XLXSBJFLYZ_YZID char(10) not null,
  XLXSBJFLYZ_ZDBZ char(1),
  XLXSBJFLYZ_ZDWPIDLIST varchar(200),
  XLXSBJFLYZ_BTBZ char(1),
  XLXSBJFLYZ_XSJEBZ char(1),
  XLXSBJFLYZ_FSBZ char(1),
  primary key (XLXSBJFLYZ_BJFLID, XLXSBJFLYZ_YZID)
);

-- quotation extension settings (报价扩展信息设置): a field (DYZD), the steps (XSBZ) and categories (SYBJFLID) it is shown for
create table XLXSBJKZXXSZ (
  XLXSBJKZXXSZ_XH int primary key,
  XLXSBJKZXXSZ_DYZD varchar(50),
  XLXSBJKZXXSZ_XSBZ varchar(200),
  XLXSBJKZXXSZ_SYBJFLID varchar(200)
);

-- specs as read by a model's spec rule: structure and conductor sections
create table XLGGB (
  XLGGB_XLGGID varchar(60) not null,
  XLGGB_XLGGJDGZ char(10) not null,
  XLGGB_XXJGID char(20),
  XLGGB_DTJMZHID char(20),
  primary key (XLGGB_XLGGID, XLGGB_XLGGJDGZ)
);

create table XLDTJMZHB (
  XLDTJMZHB_DTJMZHID char(20) primary key,
  XLDTJMZHB_DTJM1 numeric
);

-- group 空 (general), with the limits the factor dialogs show
create table XLXSBJDYZZ (
  XLXSBJDYZZ_JGBID char(20) not null, XLXSBJDYZZ_YZID char(10) not null,
  XLXSBJDYZZ_YZZ numeric, XLXSBJDYZZ_MINC numeric, XLXSBJDYZZ_MAXC numeric,
  primary key (XLXSBJDYZZ_JGBID, XLXSBJDYZZ_YZID)
);
-- group 1 by payment type
create table XLXSBJDYZZ1 (XLXSBJDYZZ1_JGBID char(20) not null, XLXSBJDYZZ1_YZID char(10) not null, XLXSBJDYZZ1_PJLX char(10), XLXSBJDYZZ1_YZZ numeric);
-- group 2 by conductor material, voltage and quantity; products of the uses in XLXSBJDYZZ2BSY1 are left out
create table XLXSBJDYZZ2 (XLXSBJDYZZ2_JGBID char(20) not null, XLXSBJDYZZ2_YZID char(10) not null, XLXSBJDYZZ2_DTCLID char(20) default ' ',
  XLXSBJDYZZ2_DYXX numeric not null default 0, XLXSBJDYZZ2_DYSX numeric not null default 0,
  XLXSBJDYZZ2_BJSLXX numeric not null default 0, XLXSBJDYZZ2_BJSLSX numeric not null default 0, XLXSBJDYZZ2_YZZ numeric);
create table XLXSBJDYZZ2BSY1 (XLXSBJDYZZ2BSY1_CPYT char(10) primary key);
-- groups 3..M, the scoring and the freight factors: condition columns as their callers' arguments
create table XLXSBJDYZZ3 (XLXSBJDYZZ3_JGBID char(20) not null, XLXSBJDYZZ3_YZID char(10) not null, XLXSBJDYZZ3_XLXHID char(40),
  XLXSBJDYZZ3_BJSLXX numeric not null default 0, XLXSBJDYZZ3_BJSLSX numeric not null default 0, XLXSBJDYZZ3_YZZ numeric);
create table XLXSBJDYZZ4 (XLXSBJDYZZ4_JGBID char(20) not null, XLXSBJDYZZ4_YZID char(10) not null, XLXSBJDYZZ4_XLXHID char(40), XLXSBJDYZZ4_YZZ numeric);
create table XLXSBJDYZZ5 (XLXSBJDYZZ5_JGBID char(20) not null, XLXSBJDYZZ5_YZID char(10) not null, XLXSBJDYZZ5_XSQYID char(10), XLXSBJDYZZ5_XLXHID char(40),
  XLXSBJDYZZ5_ZXJMXX numeric not null default 0, XLXSBJDYZZ5_ZXJMSX numeric not null default 0, XLXSBJDYZZ5_YZZ numeric);
create table XLXSBJDYZZ6 (XLXSBJDYZZ6_JGBID char(20) not null, XLXSBJDYZZ6_YZID char(10) not null,
  XLXSBJDYZZ6_BJSLXX numeric not null default 0, XLXSBJDYZZ6_BJSLSX numeric not null default 0, XLXSBJDYZZ6_YZZ numeric);
create table XLXSBJDYZZ7 (XLXSBJDYZZ7_JGBID char(20) not null, XLXSBJDYZZ7_YZID char(10) not null, XLXSBJDYZZ7_XXJGID char(20),
  XLXSBJDYZZ7_ZXJMXX numeric not null default 0, XLXSBJDYZZ7_ZXJMSX numeric not null default 0, XLXSBJDYZZ7_YZZ numeric);
create table XLXSBJDYZZ8 (XLXSBJDYZZ8_JGBID char(20) not null, XLXSBJDYZZ8_YZID char(10) not null, XLXSBJDYZZ8_FKQXNR varchar(200), XLXSBJDYZZ8_YZZ numeric);
create table XLXSBJDYZZ9 (XLXSBJDYZZ9_JGBID char(20) not null, XLXSBJDYZZ9_YZID char(10) not null, XLXSBJDYZZ9_XLXHID char(40),
  XLXSBJDYZZ9_DYXX numeric not null default 0, XLXSBJDYZZ9_DYSX numeric not null default 0, XLXSBJDYZZ9_YZZ numeric);
create table XLXSBJDYZZA (XLXSBJDYZZA_JGBID char(20) not null, XLXSBJDYZZA_YZID char(10) not null, XLXSBJDYZZA_XLXHID char(40), XLXSBJDYZZA_XLGGID char(40), XLXSBJDYZZA_YZZ numeric);
create table XLXSBJDYZZB (XLXSBJDYZZB_JGBID char(20) not null, XLXSBJDYZZB_YZID char(10) not null, XLXSBJDYZZB_SYDWID char(20), XLXSBJDYZZB_YZZ numeric);
create table XLXSBJDYZZC (XLXSBJDYZZC_JGBID char(20) not null, XLXSBJDYZZC_YZID char(10) not null, XLXSBJDYZZC_XLXHID char(40),
  XLXSBJDYZZC_ZXJMXX numeric not null default 0, XLXSBJDYZZC_ZXJMSX numeric not null default 0, XLXSBJDYZZC_YZZ numeric,
  XLXSBJDYZZC_BJDID char(30),
  XLXSBJDYZZC_CPMLID char(20),
  XLXSBJDYZZC_CPMLYZZ numeric,
  XLXSBJDYZZC_RDTYZZ numeric,
  XLXSBJDYZZC_NHYZZ numeric,
  XLXSBJDYZZC_PBYZZ numeric,
  XLXSBJDYZZC_WHR varchar(50),
  XLXSBJDYZZC_WHRID char(20),
  XLXSBJDYZZC_WHSJ timestamp);
create table XLXSBJDYZZD (XLXSBJDYZZD_JGBID char(20) not null, XLXSBJDYZZD_YZID char(10) not null, XLXSBJDYZZD_XLYSID char(20), XLXSBJDYZZD_YZZ numeric);
create table XLXSBJDYZZE (XLXSBJDYZZE_JGBID char(20) not null, XLXSBJDYZZE_YZID char(10) not null, XLXSBJDYZZE_XLXHID char(40),
  XLXSBJDYZZE_ZXJMXX numeric not null default 0, XLXSBJDYZZE_ZXJMSX numeric not null default 0,
  XLXSBJDYZZE_BJSLXX numeric not null default 0, XLXSBJDYZZE_BJSLSX numeric not null default 0, XLXSBJDYZZE_YZZ numeric);
create table XLXSBJDYZZF (XLXSBJDYZZF_JGBID char(20) not null, XLXSBJDYZZF_YZID char(10) not null, XLXSBJDYZZF_XXJGID char(20),
  XLXSBJDYZZF_BJSLXX numeric not null default 0, XLXSBJDYZZF_BJSLSX numeric not null default 0, XLXSBJDYZZF_YZZ numeric);
create table XLXSBJDYZZG (XLXSBJDYZZG_JGBID char(20) not null, XLXSBJDYZZG_YZID char(10) not null, XLXSBJDYZZG_XXJGID char(20),
  XLXSBJDYZZG_ZXJMXX numeric not null default 0, XLXSBJDYZZG_ZXJMSX numeric not null default 0,
  XLXSBJDYZZG_BJSLXX numeric not null default 0, XLXSBJDYZZG_BJSLSX numeric not null default 0, XLXSBJDYZZG_YZZ numeric);
create table XLXSBJDYZZH (XLXSBJDYZZH_JGBID char(20) not null, XLXSBJDYZZH_YZID char(10) not null, XLXSBJDYZZH_XLXHID char(40), XLXSBJDYZZH_XLYSID char(20),
  XLXSBJDYZZH_ZXJMXX numeric not null default 0, XLXSBJDYZZH_ZXJMSX numeric not null default 0, XLXSBJDYZZH_YZZ numeric);
create table XLXSBJDYZZK (XLXSBJDYZZK_JGBID char(20) not null, XLXSBJDYZZK_YZID char(10) not null, XLXSBJDYZZK_XLXHID char(40),
  XLXSBJDYZZK_BJSLXX numeric not null default 0, XLXSBJDYZZK_BJSLSX numeric not null default 0, XLXSBJDYZZK_YZZ numeric);
create table XLXSBJDYZZL (XLXSBJDYZZL_JGBID char(20) not null, XLXSBJDYZZL_YZID char(10) not null, XLXSBJDYZZL_XLBZID char(20),
  XLXSBJDYZZL_BJSLXX numeric not null default 0, XLXSBJDYZZL_BJSLSX numeric not null default 0, XLXSBJDYZZL_YZZ numeric);
create table XLXSBJDYZZM (XLXSBJDYZZM_JGBID char(20) not null, XLXSBJDYZZM_YZID char(10) not null,
  XLXSBJDYZZM_DYXX numeric not null default 0, XLXSBJDYZZM_DYSX numeric not null default 0,
  XLXSBJDYZZM_BJSLXX numeric not null default 0, XLXSBJDYZZM_BJSLSX numeric not null default 0, XLXSBJDYZZM_YZZ numeric);
create table XLXSBJDBZPFYZZ (XLXSBJDBZPFYZZ_JGBID char(20) not null, XLXSBJDBZPFYZZ_YZID char(10) not null, XLXSBJDBZPFYZZ_XLXHID char(40), XLXSBJDBZPFYZZ_XLBZID char(20), XLXSBJDBZPFYZZ_YZZ numeric);
create table XLXSBJDCPWJPFYZZ (XLXSBJDCPWJPFYZZ_JGBID char(20) not null, XLXSBJDCPWJPFYZZ_YZID char(10) not null, XLXSBJDCPWJPFYZZ_XLXHID char(40),
  XLXSBJDCPWJPFYZZ_BJSLXX numeric not null default 0, XLXSBJDCPWJPFYZZ_BJSLSX numeric not null default 0, XLXSBJDCPWJPFYZZ_YZZ numeric);
create table XLXSBJDYFYZZ (XLXSBJDYFYZZ_JGBID char(20) not null, XLXSBJDYFYZZ_YZID char(10) not null, XLXSBJDYFYZZ_XZQHID char(12), XLXSBJDYFYZZ_XLXHID char(40), XLXSBJDYFYZZ_YZZ numeric);

-- quotation numbering and the quotation's header prices

-- numbering rules (报价单编号规则): per category and region a prefix; a region without a rule
-- of its own takes its parent region's (XZQH_FID), then the category's rule for region ' '.
-- A number is prefix + year (yyyy) + running number of LSHWS digits.
create table XLXSBJDBHGZ (
  XLXSBJDBHGZ_BJFLID char(10) not null,
  XLXSBJDBHGZ_XZQHID char(12) not null,
  XLXSBJDBHGZ_QZ varchar(20) not null,
  XLXSBJDBHGZ_LSHWS int,
  primary key (XLXSBJDBHGZ_BJFLID, XLXSBJDBHGZ_XZQHID)
);

-- running numbers (报价单编号流水号): the last number given per prefix and year (QZ = prefix + yyyy)
create table XLXSBJDBHLSH (
  XLXSBJDBHLSH_QZ varchar(30) primary key,
  XLXSBJDBHLSH_LSH int not null
);

-- a quotation's material prices (报价单材料行情) and goods prices (报价单物料行情): without
-- tax (WSJG) and with tax (HSJG); a price that follows another material (JGYBJCLID1) is
-- the fixed part (WSJGF/HSJGF) plus that material's price (WSJG1/HSJG1) times JGBL1
create table XLXSBJDCLHQ (
  XLXSBJDCLHQ_BJDID char(30) not null,
  XLXSBJDCLHQ_BJCLID char(20) not null,
  XLXSBJDCLHQ_WSJG numeric, XLXSBJDCLHQ_HSJG numeric, XLXSBJDCLHQ_WSJGF numeric, XLXSBJDCLHQ_HSJGF numeric,
  XLXSBJDCLHQ_JGYBJCLID1 char(20), XLXSBJDCLHQ_WSJG1 numeric, XLXSBJDCLHQ_HSJG1 numeric, XLXSBJDCLHQ_JGBL1 numeric,
  XLXSBJDCLHQ_WHR varchar(50), XLXSBJDCLHQ_WHRID char(20), XLXSBJDCLHQ_WHSJ timestamp,
  primary key (XLXSBJDCLHQ_BJDID, XLXSBJDCLHQ_BJCLID)
);

create table XLXSBJDWLHQ (
  XLXSBJDWLHQ_BJDID char(30) not null,
  XLXSBJDWLHQ_WLID char(20) not null,
  XLXSBJDWLHQ_WSJG numeric, XLXSBJDWLHQ_HSJG numeric, XLXSBJDWLHQ_WSJGF numeric, XLXSBJDWLHQ_HSJGF numeric,
  XLXSBJDWLHQ_JGYBJCLID1 char(20), XLXSBJDWLHQ_WSJG1 numeric, XLXSBJDWLHQ_HSJG1 numeric, XLXSBJDWLHQ_JGBL1 numeric,
  XLXSBJDWLHQ_WHR varchar(50), XLXSBJDWLHQ_WHRID char(20), XLXSBJDWLHQ_WHSJ timestamp,
  primary key (XLXSBJDWLHQ_BJDID, XLXSBJDWLHQ_WLID)
);

-- market prices of materials and goods by date (报价材料行情, 报价物料行情): a quotation takes
-- the latest on or before its date
create table XLXSBJCLHQ (
  XLXSBJCLHQ_BJCLID char(20) not null,
  XLXSBJCLHQ_RQ date not null,
  XLXSBJCLHQ_WSJG numeric,
  XLXSBJCLHQ_HSJG numeric,
  primary key (XLXSBJCLHQ_BJCLID, XLXSBJCLHQ_RQ)
);

create table XLXSBJWLHQ (
  XLXSBJWLHQ_WLID char(20) not null,
  XLXSBJWLHQ_RQ date not null,
  XLXSBJWLHQ_WSJG numeric,
  XLXSBJWLHQ_HSJG numeric,
  primary key (XLXSBJWLHQ_WLID, XLXSBJWLHQ_RQ)
);

-- a price table's own material and goods prices (价格表行情), columns as the quotation's
create table XLXSJGBCLHQ (
  XLXSJGBCLHQ_JGBID char(20) not null,
  XLXSJGBCLHQ_BJCLID char(20) not null,
  XLXSJGBCLHQ_WSJG numeric, XLXSJGBCLHQ_HSJG numeric, XLXSJGBCLHQ_WSJGF numeric, XLXSJGBCLHQ_HSJGF numeric,
  XLXSJGBCLHQ_JGYBJCLID1 char(20), XLXSJGBCLHQ_WSJG1 numeric, XLXSJGBCLHQ_HSJG1 numeric, XLXSJGBCLHQ_JGBL1 numeric,
  primary key (XLXSJGBCLHQ_JGBID, XLXSJGBCLHQ_BJCLID)
);

create table XLXSJGBWLHQ (
  XLXSJGBWLHQ_JGBID char(20) not null,
  XLXSJGBWLHQ_WLID char(20) not null,
  XLXSJGBWLHQ_WSJG numeric, XLXSJGBWLHQ_HSJG numeric, XLXSJGBWLHQ_WSJGF numeric, XLXSJGBWLHQ_HSJGF numeric,
  XLXSJGBWLHQ_JGYBJCLID1 char(20), XLXSJGBWLHQ_WSJG1 numeric, XLXSJGBWLHQ_HSJG1 numeric, XLXSJGBWLHQ_JGBL1 numeric,
  primary key (XLXSJGBWLHQ_JGBID, XLXSJGBWLHQ_WLID)
);

-- the materials a category splits out at the quotation date's market price (报价分类报价日行情材料);
-- Master_BeforeSaveAction reads it (a category with any gets the material price table ZZZZZZZZ)
create table XLXSBJFLBJRHQCL (
  XLXSBJFLBJRHQCL_BJFLID char(10) not null,
  XLXSBJFLBJRHQCL_BJCLID char(20) not null,
  primary key (XLXSBJFLBJRHQCL_BJFLID, XLXSBJFLBJRHQCL_BJCLID)
);

-- two-character pieces of a quotation's project name (for collision checks)
create table XLXSBJZDCZ (
  XLXSBJZDCZ_BJDID char(30) not null,
  XLXSBJZDCZ_XMCZ varchar(10) not null,
  XLXSBJZDCZ_WHR varchar(50),
  XLXSBJZDCZ_WHRID char(20),
  XLXSBJZDCZ_WHSJ timestamp,
  primary key (XLXSBJZDCZ_BJDID, XLXSBJZDCZ_XMCZ)
);

-- the materials of a material list: usage per km, conductor (DTBZ 'Y') or other
create table XLXSCLQDMX (
  XLXSCLQDMX_CLQDID int not null,
  XLXSCLQDMX_BJCLID char(20) not null,
  XLXSCLQDMX_CLYL numeric,
  XLXSCLQDMX_DTBZ char(1),
  primary key (XLXSCLQDMX_CLQDID, XLXSCLQDMX_BJCLID)
);

-- payment-period shares of a quotation (账期占比), edited in the ZJBL dialog
create table XLXSBJDZQZB (
  XLXSBJDZQZB_BJDID char(30) not null
);

-- freight rules by region (区域运费): how a freight factor is worked out, copper and aluminium shares
create table XLXSBJDQYFZB (
  XLXSBJDQYFZB_XZQHID char(12) primary key,
  XLXSBJDQYFZB_YFJSFS char(4),
  XLXSBJDQYFZB_TCPBL numeric,
  XLXSBJDQYFZB_LCPBL numeric
);

-- customers and projects of the CRM, as the header links read them
create table KHXX (
  KHXX_CRMKHID char(20) primary key,
  KHXX_MC varchar(200)
);

create table YXXM (
  YXXM_XMID char(30) primary key,
  YXXM_WFID char(20),
  YXXM_WFINST char(20)
);

-- sets of quotation lines being recalculated: V_BJDXH a batch's lines, V_XSBJJSJGB the lines
-- whose factory price is worked out, with their costs
create table V_BJDXH (
  V_BJDXH_ID int not null,
  V_BJDXH_TIMESTAMP timestamp,
  V_BJDXH_BJDID char(30) not null,
  V_BJDXH_BJDXH int not null
);

create table V_XSBJJSJGB (
  V_XSBJJSJGB_ID int not null,
  V_XSBJJSJGB_BJDID char(30) not null,
  V_XSBJJSJGB_BJDXH int not null,
  V_XSBJJSJGB_WGCPBZ char(1),
  V_XSBJJSJGB_JGFBZ char(1),
  V_XSBJJSJGB_CLCB numeric,
  V_XSBJJSJGB_BJDHQCLCB numeric
);

-- a line's cost factors JZ01..JZ20 (XLXSBJDJJYZ_YZZ01..20)
create table XLXSBJDJJYZ (
  XLXSBJDJJYZ_BJDID char(30) not null,
  XLXSBJDJJYZ_XH int not null,
  XLXSBJDJJYZ_YZZ01 numeric, XLXSBJDJJYZ_YZZ02 numeric, XLXSBJDJJYZ_YZZ03 numeric, XLXSBJDJJYZ_YZZ04 numeric,
  XLXSBJDJJYZ_YZZ05 numeric, XLXSBJDJJYZ_YZZ06 numeric, XLXSBJDJJYZ_YZZ07 numeric, XLXSBJDJJYZ_YZZ08 numeric,
  XLXSBJDJJYZ_YZZ09 numeric, XLXSBJDJJYZ_YZZ10 numeric, XLXSBJDJJYZ_YZZ11 numeric, XLXSBJDJJYZ_YZZ12 numeric,
  XLXSBJDJJYZ_YZZ13 numeric, XLXSBJDJJYZ_YZZ14 numeric, XLXSBJDJJYZ_YZZ15 numeric, XLXSBJDJJYZ_YZZ16 numeric,
  XLXSBJDJJYZ_YZZ17 numeric, XLXSBJDJJYZ_YZZ18 numeric, XLXSBJDJJYZ_YZZ19 numeric, XLXSBJDJJYZ_YZZ20 numeric,
  primary key (XLXSBJDJJYZ_BJDID, XLXSBJDJJYZ_XH)
);

-- a quotation line's material cost: up to 80 materials with usage (CLSL) and price (CLDJ)
create table XLXSBJDCLCB (
  XLXSBJDCLCB_BJDID char(30) not null,
  XLXSBJDCLCB_XH int not null,
  XLXSBJDCLCB_CLID01 char(20), XLXSBJDCLCB_CLSL01 numeric, XLXSBJDCLCB_CLDJ01 numeric,
  XLXSBJDCLCB_CLID02 char(20), XLXSBJDCLCB_CLSL02 numeric, XLXSBJDCLCB_CLDJ02 numeric,
  XLXSBJDCLCB_CLID03 char(20), XLXSBJDCLCB_CLSL03 numeric, XLXSBJDCLCB_CLDJ03 numeric,
  XLXSBJDCLCB_CLID04 char(20), XLXSBJDCLCB_CLSL04 numeric, XLXSBJDCLCB_CLDJ04 numeric,
  XLXSBJDCLCB_CLID05 char(20), XLXSBJDCLCB_CLSL05 numeric, XLXSBJDCLCB_CLDJ05 numeric,
  XLXSBJDCLCB_CLID06 char(20), XLXSBJDCLCB_CLSL06 numeric, XLXSBJDCLCB_CLDJ06 numeric,
  XLXSBJDCLCB_CLID07 char(20), XLXSBJDCLCB_CLSL07 numeric, XLXSBJDCLCB_CLDJ07 numeric,
  XLXSBJDCLCB_CLID08 char(20), XLXSBJDCLCB_CLSL08 numeric, XLXSBJDCLCB_CLDJ08 numeric,
  XLXSBJDCLCB_CLID09 char(20), XLXSBJDCLCB_CLSL09 numeric, XLXSBJDCLCB_CLDJ09 numeric,
  XLXSBJDCLCB_CLID10 char(20), XLXSBJDCLCB_CLSL10 numeric, XLXSBJDCLCB_CLDJ10 numeric,
  XLXSBJDCLCB_CLID11 char(20), XLXSBJDCLCB_CLSL11 numeric, XLXSBJDCLCB_CLDJ11 numeric,
  XLXSBJDCLCB_CLID12 char(20), XLXSBJDCLCB_CLSL12 numeric, XLXSBJDCLCB_CLDJ12 numeric,
  XLXSBJDCLCB_CLID13 char(20), XLXSBJDCLCB_CLSL13 numeric, XLXSBJDCLCB_CLDJ13 numeric,
  XLXSBJDCLCB_CLID14 char(20), XLXSBJDCLCB_CLSL14 numeric, XLXSBJDCLCB_CLDJ14 numeric,
  XLXSBJDCLCB_CLID15 char(20), XLXSBJDCLCB_CLSL15 numeric, XLXSBJDCLCB_CLDJ15 numeric,
  XLXSBJDCLCB_CLID16 char(20), XLXSBJDCLCB_CLSL16 numeric, XLXSBJDCLCB_CLDJ16 numeric,
  XLXSBJDCLCB_CLID17 char(20), XLXSBJDCLCB_CLSL17 numeric, XLXSBJDCLCB_CLDJ17 numeric,
  XLXSBJDCLCB_CLID18 char(20), XLXSBJDCLCB_CLSL18 numeric, XLXSBJDCLCB_CLDJ18 numeric,
  XLXSBJDCLCB_CLID19 char(20), XLXSBJDCLCB_CLSL19 numeric, XLXSBJDCLCB_CLDJ19 numeric,
  XLXSBJDCLCB_CLID20 char(20), XLXSBJDCLCB_CLSL20 numeric, XLXSBJDCLCB_CLDJ20 numeric,
  XLXSBJDCLCB_CLID21 char(20), XLXSBJDCLCB_CLSL21 numeric, XLXSBJDCLCB_CLDJ21 numeric,
  XLXSBJDCLCB_CLID22 char(20), XLXSBJDCLCB_CLSL22 numeric, XLXSBJDCLCB_CLDJ22 numeric,
  XLXSBJDCLCB_CLID23 char(20), XLXSBJDCLCB_CLSL23 numeric, XLXSBJDCLCB_CLDJ23 numeric,
  XLXSBJDCLCB_CLID24 char(20), XLXSBJDCLCB_CLSL24 numeric, XLXSBJDCLCB_CLDJ24 numeric,
  XLXSBJDCLCB_CLID25 char(20), XLXSBJDCLCB_CLSL25 numeric, XLXSBJDCLCB_CLDJ25 numeric,
  XLXSBJDCLCB_CLID26 char(20), XLXSBJDCLCB_CLSL26 numeric, XLXSBJDCLCB_CLDJ26 numeric,
  XLXSBJDCLCB_CLID27 char(20), XLXSBJDCLCB_CLSL27 numeric, XLXSBJDCLCB_CLDJ27 numeric,
  XLXSBJDCLCB_CLID28 char(20), XLXSBJDCLCB_CLSL28 numeric, XLXSBJDCLCB_CLDJ28 numeric,
  XLXSBJDCLCB_CLID29 char(20), XLXSBJDCLCB_CLSL29 numeric, XLXSBJDCLCB_CLDJ29 numeric,
  XLXSBJDCLCB_CLID30 char(20), XLXSBJDCLCB_CLSL30 numeric, XLXSBJDCLCB_CLDJ30 numeric,
  XLXSBJDCLCB_CLID31 char(20), XLXSBJDCLCB_CLSL31 numeric, XLXSBJDCLCB_CLDJ31 numeric,
  XLXSBJDCLCB_CLID32 char(20), XLXSBJDCLCB_CLSL32 numeric, XLXSBJDCLCB_CLDJ32 numeric,
  XLXSBJDCLCB_CLID33 char(20), XLXSBJDCLCB_CLSL33 numeric, XLXSBJDCLCB_CLDJ33 numeric,
  XLXSBJDCLCB_CLID34 char(20), XLXSBJDCLCB_CLSL34 numeric, XLXSBJDCLCB_CLDJ34 numeric,
  XLXSBJDCLCB_CLID35 char(20), XLXSBJDCLCB_CLSL35 numeric, XLXSBJDCLCB_CLDJ35 numeric,
  XLXSBJDCLCB_CLID36 char(20), XLXSBJDCLCB_CLSL36 numeric, XLXSBJDCLCB_CLDJ36 numeric,
  XLXSBJDCLCB_CLID37 char(20), XLXSBJDCLCB_CLSL37 numeric, XLXSBJDCLCB_CLDJ37 numeric,
  XLXSBJDCLCB_CLID38 char(20), XLXSBJDCLCB_CLSL38 numeric, XLXSBJDCLCB_CLDJ38 numeric,
  XLXSBJDCLCB_CLID39 char(20), XLXSBJDCLCB_CLSL39 numeric, XLXSBJDCLCB_CLDJ39 numeric,
  XLXSBJDCLCB_CLID40 char(20), XLXSBJDCLCB_CLSL40 numeric, XLXSBJDCLCB_CLDJ40 numeric,
  XLXSBJDCLCB_CLID41 char(20), XLXSBJDCLCB_CLSL41 numeric, XLXSBJDCLCB_CLDJ41 numeric,
  XLXSBJDCLCB_CLID42 char(20), XLXSBJDCLCB_CLSL42 numeric, XLXSBJDCLCB_CLDJ42 numeric,
  XLXSBJDCLCB_CLID43 char(20), XLXSBJDCLCB_CLSL43 numeric, XLXSBJDCLCB_CLDJ43 numeric,
  XLXSBJDCLCB_CLID44 char(20), XLXSBJDCLCB_CLSL44 numeric, XLXSBJDCLCB_CLDJ44 numeric,
  XLXSBJDCLCB_CLID45 char(20), XLXSBJDCLCB_CLSL45 numeric, XLXSBJDCLCB_CLDJ45 numeric,
  XLXSBJDCLCB_CLID46 char(20), XLXSBJDCLCB_CLSL46 numeric, XLXSBJDCLCB_CLDJ46 numeric,
  XLXSBJDCLCB_CLID47 char(20), XLXSBJDCLCB_CLSL47 numeric, XLXSBJDCLCB_CLDJ47 numeric,
  XLXSBJDCLCB_CLID48 char(20), XLXSBJDCLCB_CLSL48 numeric, XLXSBJDCLCB_CLDJ48 numeric,
  XLXSBJDCLCB_CLID49 char(20), XLXSBJDCLCB_CLSL49 numeric, XLXSBJDCLCB_CLDJ49 numeric,
  XLXSBJDCLCB_CLID50 char(20), XLXSBJDCLCB_CLSL50 numeric, XLXSBJDCLCB_CLDJ50 numeric,
  XLXSBJDCLCB_CLID51 char(20), XLXSBJDCLCB_CLSL51 numeric, XLXSBJDCLCB_CLDJ51 numeric,
  XLXSBJDCLCB_CLID52 char(20), XLXSBJDCLCB_CLSL52 numeric, XLXSBJDCLCB_CLDJ52 numeric,
  XLXSBJDCLCB_CLID53 char(20), XLXSBJDCLCB_CLSL53 numeric, XLXSBJDCLCB_CLDJ53 numeric,
  XLXSBJDCLCB_CLID54 char(20), XLXSBJDCLCB_CLSL54 numeric, XLXSBJDCLCB_CLDJ54 numeric,
  XLXSBJDCLCB_CLID55 char(20), XLXSBJDCLCB_CLSL55 numeric, XLXSBJDCLCB_CLDJ55 numeric,
  XLXSBJDCLCB_CLID56 char(20), XLXSBJDCLCB_CLSL56 numeric, XLXSBJDCLCB_CLDJ56 numeric,
  XLXSBJDCLCB_CLID57 char(20), XLXSBJDCLCB_CLSL57 numeric, XLXSBJDCLCB_CLDJ57 numeric,
  XLXSBJDCLCB_CLID58 char(20), XLXSBJDCLCB_CLSL58 numeric, XLXSBJDCLCB_CLDJ58 numeric,
  XLXSBJDCLCB_CLID59 char(20), XLXSBJDCLCB_CLSL59 numeric, XLXSBJDCLCB_CLDJ59 numeric,
  XLXSBJDCLCB_CLID60 char(20), XLXSBJDCLCB_CLSL60 numeric, XLXSBJDCLCB_CLDJ60 numeric,
  XLXSBJDCLCB_CLID61 char(20), XLXSBJDCLCB_CLSL61 numeric, XLXSBJDCLCB_CLDJ61 numeric,
  XLXSBJDCLCB_CLID62 char(20), XLXSBJDCLCB_CLSL62 numeric, XLXSBJDCLCB_CLDJ62 numeric,
  XLXSBJDCLCB_CLID63 char(20), XLXSBJDCLCB_CLSL63 numeric, XLXSBJDCLCB_CLDJ63 numeric,
  XLXSBJDCLCB_CLID64 char(20), XLXSBJDCLCB_CLSL64 numeric, XLXSBJDCLCB_CLDJ64 numeric,
  XLXSBJDCLCB_CLID65 char(20), XLXSBJDCLCB_CLSL65 numeric, XLXSBJDCLCB_CLDJ65 numeric,
  XLXSBJDCLCB_CLID66 char(20), XLXSBJDCLCB_CLSL66 numeric, XLXSBJDCLCB_CLDJ66 numeric,
  XLXSBJDCLCB_CLID67 char(20), XLXSBJDCLCB_CLSL67 numeric, XLXSBJDCLCB_CLDJ67 numeric,
  XLXSBJDCLCB_CLID68 char(20), XLXSBJDCLCB_CLSL68 numeric, XLXSBJDCLCB_CLDJ68 numeric,
  XLXSBJDCLCB_CLID69 char(20), XLXSBJDCLCB_CLSL69 numeric, XLXSBJDCLCB_CLDJ69 numeric,
  XLXSBJDCLCB_CLID70 char(20), XLXSBJDCLCB_CLSL70 numeric, XLXSBJDCLCB_CLDJ70 numeric,
  XLXSBJDCLCB_CLID71 char(20), XLXSBJDCLCB_CLSL71 numeric, XLXSBJDCLCB_CLDJ71 numeric,
  XLXSBJDCLCB_CLID72 char(20), XLXSBJDCLCB_CLSL72 numeric, XLXSBJDCLCB_CLDJ72 numeric,
  XLXSBJDCLCB_CLID73 char(20), XLXSBJDCLCB_CLSL73 numeric, XLXSBJDCLCB_CLDJ73 numeric,
  XLXSBJDCLCB_CLID74 char(20), XLXSBJDCLCB_CLSL74 numeric, XLXSBJDCLCB_CLDJ74 numeric,
  XLXSBJDCLCB_CLID75 char(20), XLXSBJDCLCB_CLSL75 numeric, XLXSBJDCLCB_CLDJ75 numeric,
  XLXSBJDCLCB_CLID76 char(20), XLXSBJDCLCB_CLSL76 numeric, XLXSBJDCLCB_CLDJ76 numeric,
  XLXSBJDCLCB_CLID77 char(20), XLXSBJDCLCB_CLSL77 numeric, XLXSBJDCLCB_CLDJ77 numeric,
  XLXSBJDCLCB_CLID78 char(20), XLXSBJDCLCB_CLSL78 numeric, XLXSBJDCLCB_CLDJ78 numeric,
  XLXSBJDCLCB_CLID79 char(20), XLXSBJDCLCB_CLSL79 numeric, XLXSBJDCLCB_CLDJ79 numeric,
  XLXSBJDCLCB_CLID80 char(20), XLXSBJDCLCB_CLSL80 numeric, XLXSBJDCLCB_CLDJ80 numeric,
  primary key (XLXSBJDCLCB_BJDID, XLXSBJDCLCB_XH)
);
