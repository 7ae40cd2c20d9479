-- Reference rows the jobs start from.
insert into XLXHB (XLXHB_XLXHID, XLXHB_TYBZ) values
  ('YJV', 'N'), ('YJV22', 'N'), ('VV', 'N'), ('KVV', 'N'), ('BV', 'Y');

insert into XLDYDJB (XLDYDJB_DYDJID, XLDYDJB_XH, XLDYDJB_TYBZ) values
  ('0.6/1kV', 1, 'N'), ('8.7/15kV', 2, 'N'), ('26/35kV', 3, 'N'), ('450/750V', 4, 'Y');

insert into XLBZ (XLBZ_XLBZID, XLBZ_XLBZLXMC, XLBZ_XLBZMS, XLBZ_DZSC, XLBZ_PX) values
  ('GB', '国标', 'GB/T 12706', 'N', 1),
  ('IEC', '国际电工标准', 'IEC 60502', 'N', 2),
  ('QB', '企业标准', 'Q/XL 001', 'N', 3);

insert into XLXSCPML (XLXSCPML_CPMLID, XLXSCPML_CPMLMC) values
  ('01', '电力电缆'), ('02', '控制电缆');

insert into GC (GC_GCID, GC_GCMC, GC_TYBZ) values
  ('01', '一厂', 'N'), ('02', '二厂', 'N'), ('09', '停用厂', 'Y');

insert into XLGYFL (XLGYFL_GYFLBM, XLGYFL_GCLIST) values
  ('DL', '01,02'), ('KZ', '02');

insert into XLJGCZBML (XLJGCZBML_JGCZBID, XLJGCZBML_JGCZBBBID, XLJGCZBML_JGCZBMC, XLJGCZBML_GYFLBM, XLJGCZBML_CPMLID) values
  ('JG-YJV', 'V1', 'YJV结构尺重表', 'DL', '01'),
  ('JG-KVV', 'V1', 'KVV结构尺重表', 'KZ', '02');

insert into XLXSBJXLGGTHB (XLXSBJXLGGTHB_XLGGID, XLXSBJXLGGTHB_XLGGIDCH) values
  ('3*2.5', '3×2.5'), ('4*10', '4×10');

insert into XLXSCLQD (XLXSCLQD_WPID, XLXSCLQD_JGCZBID, XLXSCLQD_JGCZBBBID, XLXSCLQD_XLXHID, XLXSCLQD_XLGGID, XLXSCLQD_XLBZID, XLXSCLQD_DYDJID) values
  ('ZZZZ', 'JG-YJV', 'V1', 'YJV', '4*10', 'GB', '0.6/1kV'),
  ('ZZZZ', 'JG-KVV', 'V1', 'KVV', '3*2.5', 'GB', '450/750V');

-- the start user (Web.config) may open the default-voltage and quotation module
insert into UserRight (UserId, UMID, CanOpen) values ('0001', 100860174, 'Y');

-- the quotation workflow
insert into WorkflowStep (WFID, WPID, WPName, BZSWID, XH) values
  ('XLXSBJ_BJD', '0010', '报价录入', '0010', 1),
  ('XLXSBJ_BJD', '0020', '报价审核', '0020', 2),
  ('XLXSBJ_BJD', '0030', '报价反馈', '0030', 3),
  ('XLXSBJ_BJD', 'ZZZZ', '结束', 'ZZZZ', 4);

insert into XZQH (XZQH_XZQHID, XZQH_FID, XZQH_PROVINCE, XZQH_CITY, XZQH_COUNTY) values
  ('320000', '86', '江苏省', '', ''),
  ('320100', '320000', '江苏省', '南京市', ''),
  ('320102', '320100', '江苏省', '南京市', '玄武区'),
  ('330000', '86', '浙江省', '', ''),
  ('330100', '330000', '浙江省', '杭州市', '');

insert into XSY (XSY_TXY, XSY_GH, XSY_XSJLMC, XSY_XSBMID, XSY_TYBZ) values
  ('张三', '0001', '李经理', 'XS01', 'N'),
  ('王五', '0002', '李经理', 'XS01', 'N');

insert into XSQY (XSQY_XSQYID, XSQY_XSQYMC, XSQY_TYBZ) values
  ('HD', '华东', 'N'), ('HN', '华南', 'N');

-- a quotation category with plain defaults
insert into XLXSBJFL (XLXSBJFL_BJFLID, XLXSBJFL_BJFLMC, XLXSBJFL_MXBH, XLXSBJFL_BJDHQLY,
  XLXSBJFL_BJJCLLX, XLXSBJFL_LJJCLLX, XLXSBJFL_CPBJMRXSWS,
  XLXSBJFL_XSTZCPBJ, XLXSBJFL_XSTZZDXJ, XLXSBJFL_XSTZBJJE, XLXSBJFL_XSZDXJ,
  XLXSBJFL_XSBJDHQLJ, XLXSBJFL_XSLJ, XLXSBJFL_XSJGBJJ, XLXSBJFL_XSJCL, XLXSBJFL_XSLJJCL, XLXSBJFL_XSJSJ,
  XLXSBJFL_JLBJDHQ, XLXSBJFL_JYF, XLXSBJFL_BJHYF, XLXSBJFL_TZCLHQ, XLXSBJFL_XTCPBJYZ,
  XLXSBJFL_TBJCLID, XLXSBJFL_LBJCLID) values
  ('XS01', '销售报价', 'BJD', '1', '1', '1', 2,
   'N', 'N', 'N', 'N', 'N', 'N', 'N', 'N', 'N', 'N', 'N', 'N', 'N', 'N', 'N', 'CU', 'AL');

-- settings rows of the modules the code reads
insert into XLXSBJPZ (XLXSBJPZ_UMID, XLXSBJPZ_BJDWQFZ, XLXSBJPZ_CLJGXSWS, XLXSBJPZ_XMMCCZCF, XLXSBJPZ_XSZBXX, XLXSBJPZ_ZDZD) values
  (100860000, 'N', null, 'N', 'N', 'N'),
  (100860014, 'N', 3, 'N', 'N', 'N'),
  (100860063, 'N', null, 'N', 'N', 'N'),
  (100860068, 'N', null, 'N', 'N', 'N');

-- a price table of the quotation factors and two of its factors
insert into XLXSJGB (XLXSJGB_JGBID, XLXSJGB_JGBMC, XLXSJGB_MXBH, XLXSJGB_TJYS) values
  ('BJD01', '报价因子价格表', 'BJD', '1');

insert into XLXSTZYZ (XLXSTZYZ_YZID, XLXSTZYZ_YZMC, XLXSTZYZ_JJFS, XLXSTZYZ_JGBID, XLXSTZYZ_MXBH, XLXSTZYZ_TJYS, XLXSTZYZ_BCYTJ) values
  ('BJ01', '运费', 'JJ', 'BJD01', 'BJD', '1', 'N'),
  ('BJ02', '加点', 'JD', 'BJD01', 'BJD', '1', 'N');

-- colours
insert into XLYSB (XLYSB_XLYSID, XLYSB_XLYSMC) values
  ('BK', '黑色'), ('RD', '红色');

-- a sample quotation with three lines
insert into XLXSBJD (XLXSBJD_BJDID, XLXSBJD_BJRQ, XLXSBJD_BJFLID, XLXSBJD_TJ, XLXSBJD_LJ, XLXSBJD_ZJE, XLXSBJD_ZZL,
  XLXSBJD_LRL, XLXSBJD_YSFY, XLXSBJD_FJS, XLXSBJD_KHID, XLXSBJD_KH, XLXSBJD_TXY, XLXSBJD_KHLXR, XLXSBJD_LXDH,
  XLXSBJD_FKQXNR, XLXSBJD_XMMC, XLXSBJD_JZBJHS, XLXSBJD_KQZYZDBS, XLXSBJD_BZ, XLXSBJD_FZBZ,
  XLXSBJD_SQR, XLXSBJD_SQRGH, XLXSBJD_SQRID, XLXSBJD_SQRQ, XLXSBJD_WHR, XLXSBJD_WHRID, XLXSBJD_WHSJ) values
  ('BJ0001', '2024-05-06', 'XS01', 68000, 19000, 66730, 0,
   0, 0, 0, 'KH0001', '华东电力工程有限公司', '管理员', '李工', '0571-88880000',
   '货到30天付款', '变电站配套电缆', 'Y', 'N', '样例报价单', 'N',
   '管理员', '0001', 'R0001', '2024-05-06 10:00:00', '管理员', '0001', '2024-05-06 10:00:00');

insert into XLXSBJDMX (XLXSBJDMX_BJDID, XLXSBJDMX_XH, XLXSBJDMX_XSSX, XLXSBJDMX_BJCP, XLXSBJDMX_BJCPSD,
  XLXSBJDMX_XLXHID, XLXSBJDMX_XLGGID, XLXSBJDMX_XLBZID, XLXSBJDMX_DYDJID, XLXSBJDMX_XLYSID, XLXSBJDMX_JLDW,
  XLXSBJDMX_BJSL, XLXSBJDMX_JGBBJ, XLXSBJDMX_TZQCPBJ, XLXSBJDMX_TZCPBJ, XLXSBJDMX_CPBJ, XLXSBJDMX_YXJG,
  XLXSBJDMX_TZQBJJE, XLXSBJDMX_TZBJJE, XLXSBJDMX_BJJE, XLXSBJDMX_BJSDBZ, XLXSBJDMX_WGCPBZ, XLXSBJDMX_JGFBZ,
  XLXSBJDMX_CPMLMC, XLXSBJDMX_ZHCPMLMC, XLXSBJDMX_BZ, XLXSBJDMX_WHR, XLXSBJDMX_WHRID, XLXSBJDMX_WHSJ) values
  ('BJ0001', 1, 1, 'YJV-0.6/1kV 4×10', 'N', 'YJV', '4*10', 'GB', '0.6/1kV', 'BK', '米',
   500, 85.5, 85.5, 0, 85.5, 0, 42750, 0, 42750, 'N', 'N', 'N', '电力电缆', '电力电缆', '', '管理员', '0001', '2024-05-06 10:00:00'),
  ('BJ0001', 2, 2, 'VV-0.6/1kV 3×2.5', 'N', 'VV', '3*2.5', 'GB', '0.6/1kV', 'BK', '米',
   1000, 12.3, 12.3, 0, 12.3, 0, 12300, 0, 12300, 'N', 'N', 'N', '电力电缆', '电力电缆', '', '管理员', '0001', '2024-05-06 10:00:00'),
  ('BJ0001', 3, 3, 'YJV-0.6/1kV 3×2.5', 'N', 'YJV', '3*2.5', 'GB', '0.6/1kV', 'BK', '米',
   800, 14.6, 14.6, 0, 14.6, 0, 11680, 0, 11680, 'N', 'N', 'N', '电力电缆', '电力电缆', '', '管理员', '0001', '2024-05-06 10:00:00');

-- voltages in volts for the voltage tiers
update XLDYDJB set XLDYDJB_XXLXDY = 0.6, XLDYDJB_XXXXDY = 1, XLDYDJB_DYJLDW = 'kV' where XLDYDJB_DYDJID = '0.6/1kV';
update XLDYDJB set XLDYDJB_XXLXDY = 8.7, XLDYDJB_XXXXDY = 15, XLDYDJB_DYJLDW = 'kV' where XLDYDJB_DYDJID = '8.7/15kV';
update XLDYDJB set XLDYDJB_XXLXDY = 26, XLDYDJB_XXXXDY = 35, XLDYDJB_DYJLDW = 'kV' where XLDYDJB_DYDJID = '26/35kV';
update XLDYDJB set XLDYDJB_XXLXDY = 450, XLDYDJB_XXXXDY = 750, XLDYDJB_DYJLDW = 'V' where XLDYDJB_DYDJID = '450/750V';

-- a project category for East China only with four factors of groups 空, 3 (by quantity), 4 (by model)
-- and 9 (by voltage), and the export category 04 (quoted without tax)
insert into XLXSBJFL (XLXSBJFL_BJFLID, XLXSBJFL_BJFLMC, XLXSBJFL_MXBH, XLXSBJFL_BJDHQLY,
  XLXSBJFL_BJJCLLX, XLXSBJFL_LJJCLLX, XLXSBJFL_CPBJMRXSWS, XLXSBJFL_XTCPBJYZ, XLXSBJFL_XSQYIDS) values
  ('XS02', '工程报价', 'BJD', '1', '1', '1', 2, 'N', 'HD'),
  ('04', '出口报价', 'BJD', '1', '1', '1', 2, 'N', null);

insert into XLXSTZYZ (XLXSTZYZ_YZID, XLXSTZYZ_YZMC, XLXSTZYZ_JJFS, XLXSTZYZ_JGBID, XLXSTZYZ_MXBH, XLXSTZYZ_TJYS, XLXSTZYZ_BCYTJ) values
  ('BJ03', '管理费', 'JD', 'BJD01', 'BJD', '', 'N'),
  ('BJ04', '批量优惠', 'KD', 'BJD01', 'BJD', '3', 'N'),
  ('BJ05', '型号折扣', 'KD', 'BJD01', 'BJD', '4', 'N'),
  ('BJ06', '高压加点', 'JD', 'BJD01', 'BJD', '9', 'N');

insert into XLXSBJFLYZ (XLXSBJFLYZ_BJFLID, XLXSBJFLYZ_YZID) values
  ('XS02', 'BJ03'), ('XS02', 'BJ04'), ('XS02', 'BJ05'), ('XS02', 'BJ06');

insert into XLXSBJDYZZ (XLXSBJDYZZ_JGBID, XLXSBJDYZZ_YZID, XLXSBJDYZZ_YZZ, XLXSBJDYZZ_MINC, XLXSBJDYZZ_MAXC) values
  ('BJD01', 'BJ03', 2.5, 0, 10);
insert into XLXSBJDYZZ3 (XLXSBJDYZZ3_JGBID, XLXSBJDYZZ3_YZID, XLXSBJDYZZ3_BJSLXX, XLXSBJDYZZ3_BJSLSX, XLXSBJDYZZ3_YZZ) values
  ('BJD01', 'BJ04', 0, 1000, 0.5), ('BJD01', 'BJ04', 1000, 0, 1.5);
insert into XLXSBJDYZZ4 (XLXSBJDYZZ4_JGBID, XLXSBJDYZZ4_YZID, XLXSBJDYZZ4_XLXHID, XLXSBJDYZZ4_YZZ) values
  ('BJD01', 'BJ05', 'YJV', 3), ('BJD01', 'BJ05', null, 1);
insert into XLXSBJDYZZ9 (XLXSBJDYZZ9_JGBID, XLXSBJDYZZ9_YZID, XLXSBJDYZZ9_DYXX, XLXSBJDYZZ9_DYSX, XLXSBJDYZZ9_YZZ) values
  ('BJD01', 'BJ06', 10000, 0, 2);

-- the sample category numbers its quotations BJ + year + 4 digits in every region
insert into XLXSBJDBHGZ (XLXSBJDBHGZ_BJFLID, XLXSBJDBHGZ_XZQHID, XLXSBJDBHGZ_QZ, XLXSBJDBHGZ_LSHWS) values
  ('XS01', ' ', 'BJ', 4);

-- the pages of other modules that the header links and the quote menu's module items open (OpenModuleDialog)
insert into ModuleUrl (UMID, Url) values
  (100860080, '../Components/N_XLXSBJ/BJPF_FDList.aspx'),
  (100956000, '../Components/N_SQKH/KHDJInfo.aspx'),
  (100958000, '../Components/N_SQXM/SQXMDJInfo.aspx'),
  (102579012, '../Components/N_XLBJCL/XLBJD_CLZLList.aspx');

-- the quote menu's factors: freight (adjusted by module 100860071), standard and product scoring
-- (module 100860080) and the section-ratio formula; a category that uses them with 管理费
insert into XLXSTZYZ (XLXSTZYZ_YZID, XLXSTZYZ_YZMC, XLXSTZYZ_JJFS, XLXSTZYZ_JGBID, XLXSTZYZ_MXBH, XLXSTZYZ_TJYS, XLXSTZYZ_BCYTJ, XLXSTZYZ_TJMDID) values
  ('BJ07', '运费', 'JD', 'BJD01', 'BJD', '', 'N', 100860071),
  ('BJ08', '标准评分', 'JD', 'BJD01', 'BJD', '', 'N', 100860080),
  ('BJ09', '产品评分', 'KD', 'BJD01', 'BJD', '', 'N', 100860080),
  ('BJ10', '截面比系数', 'JD', 'BJD01', 'BJD', '', 'N', null);

insert into XLXSBJFL (XLXSBJFL_BJFLID, XLXSBJFL_BJFLMC, XLXSBJFL_MXBH, XLXSBJFL_BJDHQLY, XLXSBJFL_BJJCLLX, XLXSBJFL_LJJCLLX,
  XLXSBJFL_CPBJMRXSWS, XLXSBJFL_XTCPBJYZ, XLXSBJFL_BZPFYZID, XLXSBJFL_CPWJPFYZID, XLXSBJFL_YFYZID, XLXSBJFL_JMBGSYZID, XLXSBJFL_JMBGSBM) values
  ('XS03', '项目报价', 'BJD', '1', '1', '1', 2, 'N', 'BJ08', 'BJ09', 'BJ07', 'BJ10', '截面比公式');

insert into XLXSBJFLYZ (XLXSBJFLYZ_BJFLID, XLXSBJFLYZ_YZID) values
  ('XS03', 'BJ03'), ('XS03', 'BJ07'), ('XS03', 'BJ08'), ('XS03', 'BJ09');

-- scores: YJV 2 points, any other model 1; the product score 1.5; freight in Xuanwu 3%, whose
-- freight rule takes the values without a dialog
insert into XLXSBJDBZPFYZZ (XLXSBJDBZPFYZZ_JGBID, XLXSBJDBZPFYZZ_YZID, XLXSBJDBZPFYZZ_XLXHID, XLXSBJDBZPFYZZ_XLBZID, XLXSBJDBZPFYZZ_YZZ) values
  ('BJD01', 'BJ08', 'YJV', null, 2), ('BJD01', 'BJ08', null, null, 1);
insert into XLXSBJDCPWJPFYZZ (XLXSBJDCPWJPFYZZ_JGBID, XLXSBJDCPWJPFYZZ_YZID, XLXSBJDCPWJPFYZZ_XLXHID, XLXSBJDCPWJPFYZZ_YZZ) values
  ('BJD01', 'BJ09', null, 1.5);
insert into XLXSBJDYFYZZ (XLXSBJDYFYZZ_JGBID, XLXSBJDYFYZZ_YZID, XLXSBJDYFYZZ_XZQHID, XLXSBJDYFYZZ_XLXHID, XLXSBJDYFYZZ_YZZ) values
  ('BJD01', 'BJ07', '320102', null, 3);
insert into XLXSBJDQYFZB (XLXSBJDQYFZB_XZQHID, XLXSBJDQYFZB_YFJSFS, XLXSBJDQYFZB_TCPBL, XLXSBJDQYFZB_LCPBL) values
  ('320102', ' ', 0, 0);
