using System;

namespace BraraRia.Records
{
  /// <summary>
  /// 线缆销售报价附加信息. Lands as NotImplementedException until the save job gives it its work.
  /// </summary>
  public class XLXSBJFJXX
  {
    /// <summary>同步报价单的附件/附加信息 after saving (called with the saved quotation's ID)</summary>
    public static void UpdateLBXSFJXX(string sBJDID)
    {
      throw new NotImplementedException();
    }
  }
}
