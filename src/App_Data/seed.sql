-- Reference rows the jobs start from.
insert into XLXHB (XLXHB_XLXHID, XLXHB_TYBZ) values
  ('YJV', 'N'), ('YJV22', 'N'), ('VV', 'N'), ('KVV', 'N'), ('BV', 'Y');

insert into XLDYDJB (XLDYDJB_DYDJID, XLDYDJB_XH, XLDYDJB_TYBZ) values
  ('0.6/1kV', 1, 'N'), ('8.7/15kV', 2, 'N'), ('26/35kV', 3, 'N'), ('450/750V', 4, 'Y');
