/*
 * Seeds quotation T-Q7 with three lines and a detail-grid layout for user 0001, filters the grid
 * to model YJV and posts its Export menu command. It then downloads the file the reply points at
 * and checks the first sheet's cells and first column width. The layout row is deleted in finally,
 * so later page loads get the default columns.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Web.Tests.Records
{
    public class QuotationExportTests
    {
        /// <summary>
        /// Only the XLXSBJDMX_XH entry has V set to N, and the exported header row asserted below
        /// starts at the model column; the model column's W of 120 is the width checked at the end.
        /// </summary>
        private const string Layout = "[{\"V\":\"N\",\"F\":\"XLXSBJDMX_XH\",\"C\":\"序号\",\"W\":\"80\"},"
            + "{\"V\":\"Y\",\"F\":\"XLXSBJDMX_XLXHID\",\"C\":\"线缆型号\",\"W\":\"120\"},"
            + "{\"V\":\"Y\",\"F\":\"XLXSBJDMX_XLBZID\",\"C\":\"执行标准\",\"W\":\"80\"},"
            + "{\"V\":\"Y\",\"F\":\"XLXSBJDMX_XLYSID\",\"C\":\"护套颜色\",\"W\":\"80\"},"
            + "{\"V\":\"Y\",\"F\":\"XLXSBJDMX_BJSL\",\"C\":\"数量\",\"W\":\"80\"},"
            + "{\"V\":\"Y\",\"F\":\"XLXSBJDMX_BJJE\",\"C\":\"金额\",\"W\":\"80\"}]";

        [Fact]
        public void ExportsTheFilteredLinesUnderTheUsersLayoutWithATotal()
        {
            WebPage.Sql("delete from XLXSBJDMX where XLXSBJDMX_BJDID = 'T-Q7'");
            WebPage.Sql("delete from XLXSBJD where XLXSBJD_BJDID = 'T-Q7'");
            WebPage.Sql("insert into XLXSBJD (XLXSBJD_BJDID, XLXSBJD_BJRQ, XLXSBJD_BJFLID, XLXSBJD_WFID, XLXSBJD_WPID) values ('T-Q7', '2026-12-01', 'XS01', 'XLXSBJ_BJD', '0020')");
            WebPage.Sql("insert into XLXSBJDMX (XLXSBJDMX_BJDID, XLXSBJDMX_XH, XLXSBJDMX_XSSX, XLXSBJDMX_XLXHID, XLXSBJDMX_XLGGID, XLXSBJDMX_XLBZID, XLXSBJDMX_XLYSID, XLXSBJDMX_BJSL, XLXSBJDMX_BJJE) values "
                + "('T-Q7', 1, 2, 'YJV', '3*2.5', 'GB', 'BK', 100, 1000.5), ('T-Q7', 2, 1, 'YJV', '3*4', 'T-Q7', null, 200, 2000), ('T-Q7', 3, 3, 'VV', '3*2.5', 'GB', 'BK', 300, 3000)");
            WebPage.Sql("delete from GridLayout where UserId = '0001' and PagePath = 'Records/XLBJDInfo.aspx'");
            WebPage.Sql("insert into GridLayout (UserId, PagePath, GridId, Layout) values ('0001', 'Records/XLBJDInfo.aspx', 'detailGrid', @p0)", Layout);
            try
            {
                WebPage page = WebPage.Open("Records/XLBJDInfo.aspx?XLXSBJD_BJDID=T-Q7");
                string grid = page.Name("detailGrid");
                WebPage filtered = page.PostBack(grid, "Filter", new Dictionary<string, string> { [grid + "$f3"] = "YJV" });
                WebPage exported = filtered.PostBack(grid, "Menu$Export");
                // The reply sets iJLDCfrm.src to the download address; the regex takes the text
                // between the single quotes, and HtmlDecode restores the ampersand before FileName
                // that the EndsWith assert needs.
                string url = WebUtility.HtmlDecode(Regex.Match(exported.Html, "iJLDCfrm.src = '([^']*)'").Groups[1].Value);
                Assert.Contains("N_MODEL/Dialog/TempFileDownload.ashx?TempFileName=", url);
                Assert.EndsWith("&FileName=线缆销售报价单 T-Q7.xls", url);

                ISheet sheet = new HSSFWorkbook(new MemoryStream(exported.Get(url).Body)).GetSheetAt(0);
                DataFormatter format = new DataFormatter();
                // DataFormatter returns each cell as displayed, so amounts compare as 2,000.00
                // rather than 2000.
                List<string[]> rows = Enumerable.Range(0, sheet.LastRowNum + 1)
                    .Select(r => Enumerable.Range(0, 5).Select(c => format.FormatCellValue(sheet.GetRow(r).GetCell(c)).Trim()).ToArray()).ToList();
                Assert.Equal(new[] { "线缆型号", "执行标准", "护套颜色", "数量", "金额" }, rows[0]);
                Assert.Equal(new[] { "YJV", "T-Q7|", "", "200.00", "2,000.00" }, rows[1]);
                Assert.Equal(new[] { "YJV", "国标", "黑色", "100.00", "1,000.50" }, rows[2]);
                Assert.Equal(new[] { "", "", "", "300.00", "3,000.50" }, rows[3]);
                Assert.Equal(4, rows.Count);
                // Integer arithmetic: 120 * 256 = 30720, and 30720 / 7 = 4388.
                Assert.Equal(120 * 256 / 7, sheet.GetColumnWidth(0));
            }
            finally
            {
                WebPage.Sql("delete from GridLayout where UserId = '0001' and PagePath = 'Records/XLBJDInfo.aspx'");
            }
        }
    }
}
