// Stands in for the platform's Excel reader and writer (BraraRia.N_MISPRO.Data), on NPOI.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace BraraRia.N_MISPRO.Data
{
    public enum NpoiColumnType
    {
        Text,
        Numeric
    }

    public class NpoiColumnStyle
    {
        public string DataFormat { get; set; }
        /// <summary>Width in pixels (0: the default).</summary>
        public double ColWidth { get; set; }
    }

    /// <summary>Comments on header cells, by column name.</summary>
    public class NpoiCellData
    {
        public Dictionary<string, string> CellComment { get; set; }
    }

    /// <summary>Column types and styles by column letter, and the frozen header rows.</summary>
    public class NpoiSheetData
    {
        public Dictionary<string, NpoiColumnType> ColumnType { get; set; }
        public Dictionary<string, NpoiColumnStyle> ColumnStyle { get; set; }
        public int FreezePaneRows { get; set; }
    }

    public static class TExcelData
    {
        /// <summary>The column letter of a zero-based column index (0: A, 26: AA).</summary>
        public static string ColIndexToReference(int index)
        {
            return CellReference.ConvertNumToColString(index);
        }

        /// <summary>
        /// Reads the named columns of a sheet, found by their captions in the first row, as text.
        /// Rows with no value in any of them are left out unless keepEmptyRows.
        /// </summary>
        public static DataSet ReadExcel(string path, string sheetName, string columnNames, bool keepEmptyRows, ref string errInfo)
        {
            DataSet ds = new DataSet();
            try
            {
                IWorkbook book;
                using (FileStream stream = File.OpenRead(path))
                    book = WorkbookFactory.Create(stream);
                ISheet sheet = null;
                for (int i = 0; i < book.NumberOfSheets && sheet == null; i++)
                    if (string.Equals(book.GetSheetName(i), sheetName, StringComparison.OrdinalIgnoreCase))
                        sheet = book.GetSheetAt(i);
                if (sheet == null)
                    throw new Exception("找不到工作表[" + sheetName + "]");
                IRow header = sheet.GetRow(sheet.FirstRowNum);
                DataFormatter formatter = new DataFormatter();
                DataTable table = ds.Tables.Add(sheetName);
                List<int> cells = new List<int>();
                foreach (string name in columnNames.Split(','))
                {
                    int index = -1;
                    for (int c = 0; header != null && c < header.LastCellNum && index < 0; c++)
                        if (formatter.FormatCellValue(header.GetCell(c)).Trim() == name.Trim())
                            index = c;
                    if (index < 0)
                        throw new Exception("缺少列[" + name + "]");
                    cells.Add(index);
                    table.Columns.Add(name.Trim(), typeof(string));
                }
                for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    string[] values = new string[cells.Count];
                    for (int c = 0; c < cells.Count; c++)
                        values[c] = row == null ? "" : formatter.FormatCellValue(row.GetCell(cells[c]));
                    if (keepEmptyRows || Array.Exists(values, v => v.Trim() != ""))
                        table.Rows.Add(values);
                }
            }
            catch (Exception ex)
            {
                errInfo = ex.Message;
            }
            return ds;
        }

        /// <summary>Writes each table of the data set to a sheet of an .xls file.</summary>
        public static void CreateExcel_NPOI(string path, DataSet ds, bool withHeader, NpoiCellData cellData, NpoiSheetData sheetData, ref string message)
        {
            try
            {
                HSSFWorkbook book = new HSSFWorkbook();
                foreach (DataTable table in ds.Tables)
                {
                    ISheet sheet = book.CreateSheet(table.TableName);
                    ICellStyle[] styles = new ICellStyle[table.Columns.Count];
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        string letter = CellReference.ConvertNumToColString(c);
                        NpoiColumnStyle columnStyle;
                        if (sheetData.ColumnStyle != null && sheetData.ColumnStyle.TryGetValue(letter, out columnStyle))
                        {
                            if (!string.IsNullOrEmpty(columnStyle.DataFormat))
                            {
                                styles[c] = book.CreateCellStyle();
                                styles[c].DataFormat = book.CreateDataFormat().GetFormat(columnStyle.DataFormat);
                                sheet.SetDefaultColumnStyle(c, styles[c]);
                            }
                            if (columnStyle.ColWidth > 0)
                                sheet.SetColumnWidth(c, Math.Min(255 * 256, (int)(columnStyle.ColWidth * 256 / 7)));
                        }
                    }
                    int rowIndex = 0;
                    if (withHeader)
                    {
                        IRow header = sheet.CreateRow(rowIndex++);
                        IDrawing drawing = sheet.CreateDrawingPatriarch();
                        for (int c = 0; c < table.Columns.Count; c++)
                        {
                            ICell cell = header.CreateCell(c);
                            cell.SetCellValue(table.Columns[c].Caption);
                            string comment;
                            if (cellData != null && cellData.CellComment != null && cellData.CellComment.TryGetValue(table.Columns[c].ColumnName, out comment))
                            {
                                IComment note = drawing.CreateCellComment(new HSSFClientAnchor(0, 0, 0, 0, c, 0, c + 2, 3));
                                note.String = new HSSFRichTextString(comment);
                                cell.CellComment = note;
                            }
                        }
                    }
                    foreach (DataRow dataRow in table.Rows)
                    {
                        IRow row = sheet.CreateRow(rowIndex++);
                        for (int c = 0; c < table.Columns.Count; c++)
                        {
                            ICell cell = row.CreateCell(c);
                            NpoiColumnType type = NpoiColumnType.Text;
                            bool typed = sheetData.ColumnType != null && sheetData.ColumnType.TryGetValue(CellReference.ConvertNumToColString(c), out type);
                            bool numeric = typed && type == NpoiColumnType.Numeric || !typed && !(dataRow[c] is string);
                            double number;
                            if (numeric && dataRow[c] != DBNull.Value && double.TryParse(dataRow[c].ToString(), out number))
                                cell.SetCellValue(number);
                            else
                                cell.SetCellValue(dataRow[c].ToString());
                            if (styles[c] != null) cell.CellStyle = styles[c];
                        }
                    }
                    if (sheetData.FreezePaneRows > 0)
                        sheet.CreateFreezePane(0, sheetData.FreezePaneRows);
                }
                using (FileStream stream = File.Create(path))
                    book.Write(stream);
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
        }
    }
}
