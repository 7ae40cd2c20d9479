using BraraRia.N_MISPRO.Data;

namespace BraraRia.Records
{
  /// <summary>
  /// 线缆销售报价附件信息: what the quotation list shows of a quotation's attachments.
  /// </summary>
  public class XLXSBJFJXX
  {
    /// <summary>
    /// 同步报价单的附件信息 after saving (called with the saved quotation's ID): the header's
    /// 附件数 (XLXSBJD_FJS) becomes the number of files in the quotation's document group, the
    /// one its XLXSBJD_DOCGRPID names or the one kept under its number.
    /// </summary>
    public static void UpdateLBXSFJXX(string sBJDID)
    {
      TDatabase DBERP = TContextDatabases.GetDatabase("DBERP");
      QueryBuilder sql = new QueryBuilder(DBERP);
      sql.Add("update XLXSBJD set XLXSBJD_FJS=(select count(*) from DocFile where DocFile.DOCGRPID in");
      sql.Add("       (select DOCGRPID from DocGroup where BillID=XLXSBJD_BJDID or rtrim(cast(DOCGRPID as varchar(20)))=rtrim(XLXSBJD_DOCGRPID)))");
      sql.Add(" where XLXSBJD_BJDID=:pBJDID");
      sql.ParamByName("pBJDID").Value = (sBJDID ?? "").Trim();
      DBERP.ExecSQL(sql);
    }
  }
}
