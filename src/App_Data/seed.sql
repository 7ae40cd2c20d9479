-- Reference rows the jobs start from.
insert into XLXHB (XLXHB_XLXHID, XLXHB_TYBZ) values
  ('YJV', 'N'), ('YJV22', 'N'), ('VV', 'N'), ('KVV', 'N'), ('BV', 'Y');

insert into XLDYDJB (XLDYDJB_DYDJID, XLDYDJB_XH, XLDYDJB_TYBZ) values
  ('0.6/1kV', 1, 'N'), ('8.7/15kV', 2, 'N'), ('26/35kV', 3, 'N'), ('450/750V', 4, 'Y');

insert into XLBZ (XLBZ_XLBZID, XLBZ_XLBZLXMC, XLBZ_XLBZMS, XLBZ_DZSC, XLBZ_PX) values
  ('GB', '国标', 'GB/T 12706', 'N', 1),
  ('IEC', '国际电工标准', 'IEC 60502', 'N', 2),
  ('QB', '企业标准', 'Q/XL 001', 'N', 3);
