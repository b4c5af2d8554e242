// 替身：Excel 互操作类型（Excel 是宿主程序，Mono 下也没有 COM）。只含 ExportExcel 调用的成员：
// 工作表记下写入的单元格，文本格式“@”的单元格按文本保存，SaveCopyAs 用 MiniExcel 写出真实的 .xlsx。
using System;
using System.Collections.Generic;
using System.Linq;
using MiniExcelLibs;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate
    {
        xlWBATWorksheet = -4167,
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        /// <summary>
        /// 最后添加的工作簿的工作表
        /// </summary>
        public Sheets Worksheets
        {
            get { return Workbooks.list.Last().Worksheets; }
        }

        public void Quit()
        {
            Workbooks.list.Clear();
        }
    }

    public class Workbooks
    {
        internal List<Workbook> list = new List<Workbook>();

        public Workbook Add(object Template)
        {
            Workbook book = new Workbook();
            list.Add(book);
            return book;
        }
    }

    public interface _Workbook
    {
        bool Saved { get; set; }

        void SaveCopyAs(object Filename);
    }

    public class Workbook : _Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();

        public bool Saved { get; set; }

        /// <summary>
        /// 第一个工作表写成 .xlsx，列名 A、B、C…，不另加表头
        /// </summary>
        public void SaveCopyAs(object Filename)
        {
            // Only the first worksheet's values are written, with no formats or widths, whereas
            // Excel's SaveCopyAs saves the whole workbook.
            _Worksheet sheet = Worksheets.list[0];
            int rows = sheet.cells.Keys.Select(k => k.Item1).DefaultIfEmpty(0).Max();
            int cols = sheet.cells.Keys.Select(k => k.Item2).DefaultIfEmpty(0).Max();
            var data = new List<IDictionary<string, object>>();
            for (int r = 1; r <= rows; r++)
            {
                var row = new Dictionary<string, object>();
                for (int c = 1; c <= cols; c++)
                {
                    object value;
                    sheet.cells.TryGetValue(Tuple.Create(r, c), out value);
                    row[((char)('A' + c - 1)).ToString()] = value;
                }
                data.Add(row);
            }
            MiniExcel.SaveAs(Filename.ToString(), data, false, overwriteFile: true);
        }
    }

    public class Sheets
    {
        internal List<_Worksheet> list = new List<_Worksheet> { new _Worksheet() };

        public object get_Item(object Index)
        {
            // Accepts only a 1-based number here, whereas Excel's Sheets.Item also accepts a sheet
            // name.
            return list[Convert.ToInt32(Index) - 1];
        }
    }

    public class _Worksheet
    {
        internal Dictionary<Tuple<int, int>, object> cells = new Dictionary<Tuple<int, int>, object>();
        internal HashSet<Tuple<int, int>> text_cells = new HashSet<Tuple<int, int>>();

        /// <summary>
        /// 整个工作表，用 Range["A1"] 或 Range[单元格, 单元格] 取区域
        /// </summary>
        public Range Range
        {
            get { return new Range(this, 1, 1, int.MaxValue, int.MaxValue); }
        }

        /// <summary>
        /// 整个工作表，用 Cells[行, 列] 取单元格
        /// </summary>
        public Range Cells
        {
            get { return Range; }
        }
    }

    public class Range
    {
        readonly _Worksheet sheet;
        readonly int row1, col1, row2, col2;

        internal Range(_Worksheet sheet, int row1, int col1, int row2, int col2)
        {
            this.sheet = sheet;
            this.row1 = row1;
            this.col1 = col1;
            this.row2 = row2;
            this.col2 = col2;
        }

        /// <summary>
        /// [行, 列] 取单元格（从1开始）；["A1"] 取地址；[区域, 区域] 取包含两者的区域
        /// </summary>
        public Range this[object Cell1, object Cell2 = null]
        {
            get
            {
                if (Cell1 is int)
                {
                    int row = row1 + (int)Cell1 - 1;
                    int col = col1 + Convert.ToInt32(Cell2) - 1;
                    return new Range(sheet, row, col, row, col);
                }
                if (Cell1 is string)
                {
                    string address = ((string)Cell1).ToUpperInvariant();
                    // Parses one column letter and a single cell only, whereas Excel also accepts
                    // addresses such as "AA1" and ranges such as "A1:B2".
                    int col = address[0] - 'A' + 1;
                    int row = int.Parse(address.Substring(1));
                    return new Range(sheet, row, col, row, col);
                }
                Range a = (Range)Cell1;
                Range b = (Range)(Cell2 ?? Cell1);
                return new Range(sheet, Math.Min(a.row1, b.row1), Math.Min(a.col1, b.col1),
                    Math.Max(a.row2, b.row2), Math.Max(a.col2, b.col2));
            }
        }

        /// <summary>
        /// “@”表示文本格式，之后写入的值按文本保存
        /// </summary>
        public object NumberFormatLocal
        {
            set
            {
                for (int r = row1; r <= row2; r++)
                {
                    for (int c = col1; c <= col2; c++)
                    {
                        if ("@".Equals(value))
                        {
                            sheet.text_cells.Add(Tuple.Create(r, c));
                        }
                        else
                        {
                            sheet.text_cells.Remove(Tuple.Create(r, c));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 二维数组从左上角起写入区域，单个值写入每个单元格
        /// </summary>
        public object Value2
        {
            set
            {
                object[,] array = value as object[,];
                for (int r = row1; r <= row2; r++)
                {
                    for (int c = col1; c <= col2; c++)
                    {
                        object cell = array != null ? array[r - row1, c - col1] : value;
                        Tuple<int, int> key = Tuple.Create(r, c);
                        sheet.cells[key] = (cell != null && sheet.text_cells.Contains(key)) ? cell.ToString() : cell;
                    }
                }
            }
        }

        public Range Columns
        {
            get { return this; }
        }

        /// <summary>
        /// 列宽只影响显示，.xlsx 中不保存
        /// </summary>
        public object AutoFit()
        {
            // No width changes in this stub, whereas Excel resizes the columns to fit their
            // contents.
            return true;
        }
    }
}
