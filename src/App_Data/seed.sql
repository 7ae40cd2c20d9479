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
