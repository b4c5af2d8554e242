/*
 * Shows a small dialog with three buttons that export data chosen by the caller: a DataTable goes
 * to an .xlsx workbook through Excel interop or to a paged PDF table, and a TeeChart chart image
 * goes to a JPG file or onto a landscape PDF page. The caller fills DataTable_all, file_name,
 * export_jpg and btn_enable before the user clicks. Each click handler checks that state, creates
 * a SaveFileDialog and passes it to an export method that returns an int code. The handlers treat
 * positive codes as failure, zero as success and negative codes as silent outcomes such as a
 * cancelled dialog. Both PDF routes attach CreatHeaderAndFoot, which stamps each page with a
 * file-name header and a page-number footer.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Sunny.UI;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using BaseColor = iTextSharp.text.BaseColor;
using Excel = Microsoft.Office.Interop.Excel;
using Font = iTextSharp.text.Font;

namespace data_export_tool
{
    public class FormExport : UIForm
    {
        #region 属性


        /// <summary>
        /// Backing store for btn_enable; index 0 controls the Excel button, 1 the PDF button and 2
        /// the image button.
        /// </summary>
        bool[] s_btn_enable;                          // 按钮状态

        /// <summary>
        /// 控件状态，是否置灰
        /// </summary>
        public bool[] btn_enable
        {
            get
            {
                return s_btn_enable;
            }
            set
            {
                s_btn_enable = value;

                // Only an array of exactly three flags is applied to the buttons; null or any
                // other length is still stored but leaves the buttons unchanged. The state of
                // button 2 also decides which route the PDF button takes.
                if (s_btn_enable != null && s_btn_enable.Length == 3)
                {
                    uiSymbolButton_excel.Enabled = s_btn_enable[0];
                    uiSymbolButton_pdf.Enabled = s_btn_enable[1];
                    uiSymbolButton_pic.Enabled = s_btn_enable[2];
                }
            }
        }

        /// <summary>
        /// Shared by the Excel and table-PDF exports; the image button does not read it, so it may
        /// stay null when only a chart is exported.
        /// </summary>
        System.Data.DataTable s_data_table_all;

        /// <summary>
        /// 获取或设置源数据表
        /// </summary>
        public System.Data.DataTable DataTable_all {
            get
            {
                return s_data_table_all;
            }
            set
            {
                s_data_table_all = value;
            }
        }

        /// <summary>
        /// Base name without extension: the handlers append ".xlsx", ".pdf" or ".jpg", the
        /// image-PDF route uses it for the temporary JPG, and the PDF page header shows it with
        /// ".pdf" added.
        /// </summary>
        string s_file_name;

        /// <summary>
        /// 保存图表的文件名
        /// </summary>
        public string file_name {
            get
            {
                return s_file_name;
            }
            set
            {
                s_file_name = value;
            }
        }

        /// <summary>
        /// Chart exporter whose Save writes a JPG to a path; when null, the image button and the
        /// image route of the PDF button report that there is nothing to export.
        /// </summary>
        Steema.TeeChart.Export.JPEGFormat s_export_jpg;

        public Steema.TeeChart.Export.JPEGFormat export_jpg {
            get {
                return s_export_jpg;
            }
            set {
                s_export_jpg = value;
            }
        }

        #endregion

        private Sunny.UI.UISymbolButton uiSymbolButton_pic;
        private Sunny.UI.UISymbolButton uiSymbolButton_pdf;
        private Sunny.UI.UISymbolButton uiSymbolButton_excel;
        private Sunny.UI.UILabel uiLabel8;
        private Sunny.UI.UILabel uiLabel3;
        private Sunny.UI.UILabel uiLabel2;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormExport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 将JPG转换为PDF格式
        /// </summary>
        /// <param name="PDFFile">保存路径</param>
        public int ConvertJPGToPDF(string PDFFile, SaveFileDialog saveFileDialog)
        {
            // Returns -3 without an exporter, -1 when the dialog is cancelled, -2 for an empty
            // name, -4 when the temporary image was not written, 1 when the PDF file cannot be
            // opened and 0 on success; callers show nothing for negative codes.
            if(export_jpg == null)
            {
                return -3;
            }

            saveFileDialog.Filter = "PDF文件(*.pdf)|*.pdf";    // 设置文件格式
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = PDFFile;
            saveFileDialog.Title = "导出记录文件到PDF";         // 设置标题

            // 选择保存文件名对话框button确定
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return -1;
            }

            // 选择保存文件名
            if (saveFileDialog.FileName == "")
            {
                return -2;
            }

            // 在data_dir路径下面，临时保存一份图片拍摄图片
            string quxian_file = Path.Combine(FormMain.data_dir_path, file_name + ".jpg");
            // The chart is first written as a JPG under FormMain.data_dir_path so that
            // Image.GetInstance can load it from that path; the copy is deleted after the PDF is
            // closed, or when opening the output fails.
            export_jpg.Save(quxian_file);
            if(File.Exists(quxian_file) == false)
            {
                return -4;
            }

            // 创建PDF文件，A3横向，四周边距50
            Document doc = new Document(PageSize.A3.Rotate(), 50, 50, 50, 50);

            PdfWriter writer;
            try
            {
                // FileMode.Create replaces any existing file of the same name; an IOException
                // here, for example when the target is open elsewhere, becomes return code 1.
                writer = PdfWriter.GetInstance(doc, new FileStream(saveFileDialog.FileName, FileMode.Create));
            }
            catch (IOException)
            {
                File.Delete(quxian_file);
                return 1;
            }
            // The page event is set before doc.Open so that every page, including the first, gets
            // the header and footer when it ends.
            writer.PageEvent = new CreatHeaderAndFoot();      // 添加页眉页脚

            doc.Open();
            iTextSharp.text.Image imgPDF = iTextSharp.text.Image.GetInstance(quxian_file);
            // The position is in points from the lower-left corner; 120 leaves room above the
            // footer. ScaleToFit keeps the aspect ratio, so the image fits within the page width
            // by 600 points on the landscape A3 page of about 1191 by 842.
            imgPDF.SetAbsolutePosition(0, 120);

            // 按固定尺寸缩放图片
            imgPDF.ScaleToFit(doc.PageSize.Width, 600);
            doc.Add(imgPDF);
            // Closing the document finishes the last page, which fires OnEndPage, and flushes the
            // PDF to the file stream before the temporary image is removed.
            doc.Close();
            writer.Close();

            File.Delete(quxian_file);
            return 0;
        }




        /// <summary>
        /// DataTable导出到pdf自定义页面大小
        /// </summary>
        /// <param name="PDFFile">保存路径</param>
        /// <param name="Data">DataTable数据</param>
        public int ConvertDataTableToPDF(string PDFFile, DataTable Data, SaveFileDialog saveFileDialog)
        {
            // Same dialog setup and codes as the image route: -1 cancelled, -2 empty name, 1 when
            // the file cannot be opened, 0 when written; this route has no -3 or -4 case.
            saveFileDialog.Filter = "PDF文件(*.pdf)|*.pdf";    // 设置文件格式
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = PDFFile;
            saveFileDialog.Title = "导出记录文件到PDF";         // 设置标题

            // 选择保存文件名对话框button确定
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return -1;
            }

            // 选择保存文件名
            if (saveFileDialog.FileName == "")
            {
                return -2;
            }

            // The progress form is shown after the dialog, and the IOException return below leaves
            // it open; the button handler calls HideProcessForm again after every export, so it is
            // closed in that case too.
            this.ShowProcessForm(200);

            // 创建PDF文件，方向竖向
            Document doc = new Document();
            PdfWriter writer;
            try
            {
                writer = PdfWriter.GetInstance(doc, new FileStream(saveFileDialog.FileName, FileMode.Create));
            }
            catch (IOException)
            {
                return 1;
            }

            writer.PageEvent = new CreatHeaderAndFoot();      // 添加页眉页脚
            doc.Open();

            // 创建字体，字体集文件名后面的",0"表示使用其中的第一个字体
            Font text_fnt = new Font(BaseFont.CreateFont("C:\\Windows\\Fonts\\simsun.ttc,0", BaseFont.IDENTITY_H, false, this.Font.Bold), 12);
            // Both fonts load SimSun from the Windows fonts folder with IDENTITY_H encoding so
            // that Chinese column names and values render; headers use 12 pt and data uses 9 pt.
            Font data_fnt = new Font(BaseFont.CreateFont("C:\\Windows\\Fonts\\simsun.ttc,0", BaseFont.IDENTITY_H, false, this.Font.Bold), 9);

            // 创建表格，参数是表格的列数
            PdfPTable pdftable = new PdfPTable(Data.Columns.Count);

            // 宽度，占页面宽度的百分比
            pdftable.WidthPercentage = 100;

            // 默认填充值
            pdftable.DefaultCell.Padding = 1;

            // 单元格边框宽度，设置为0表示看不见单元格的边框
            pdftable.DefaultCell.BorderWidth = 1;

            // 单元格内容水平居中
            pdftable.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;

            // 换页时重复第一行表头
            pdftable.HeaderRows = 1;

            // 设置列标题
            foreach (DataColumn column in Data.Columns)
            {
                // 将列标题写入表格，创建单元格，执行写入时的操作
                var cell = new PdfPCell(new Phrase(column.ColumnName, text_fnt));

                // Header cells are at least 20 points tall with a light blue fill; data cells
                // below use 14 points and no fill.
                cell.MinimumHeight = 20;    // 最小行高       
                cell.BackgroundColor = new BaseColor(176, 224, 230);       // 设置单元格背景颜色

                cell.HorizontalAlignment = Element.ALIGN_CENTER;  // 水平居中
                cell.VerticalAlignment = Element.ALIGN_MIDDLE;    // 竖直居中
                pdftable.AddCell(cell);
            }

            // 逐行显示数据
            for (int i = 0; i < Data.Rows.Count; ++i)
            {
                for (int j = 0; j < Data.Columns.Count; j++)
                {
                    // Cells are filled row by row, so each row must add exactly Columns.Count
                    // cells to keep values under their headers; a DBNull value prints as an empty
                    // string.
                    var cell = new PdfPCell(new Phrase(Data.Rows[i][j].ToString(), data_fnt));

                    cell.MinimumHeight = 14;    // 最小行高       
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;  // 水平居中
                    cell.VerticalAlignment = Element.ALIGN_MIDDLE;    // 竖直居中

                    pdftable.AddCell(cell);
                }
            }


            // 各列的相对宽度
            float[] cellSizeArray = new float[Data.Columns.Count];
            // 初始化设置每一列宽度相等
            for (int sizeCount = 0; sizeCount < cellSizeArray.Length; ++sizeCount)
            {
                // Widths are relative weights, not points; with all ones every column gets an
                // equal share of the full page width.
                cellSizeArray[sizeCount] = 1;
            }

            // 10列
            if (cellSizeArray.Length == 10)
            {
                // For 10 columns the weights become 1,4,3,1,3,1,3,1,3,1, which sum to 21, so
                // column 1 takes 4/21, about 19 percent, and columns 2, 4, 6 and 8 take 3/21 each.
                cellSizeArray[1] = 4;
                cellSizeArray[2] = 3;
                cellSizeArray[4] = 3;
                cellSizeArray[6] = 3;
                cellSizeArray[8] = 3;
            }
            // 14列
            else if (cellSizeArray.Length == 14)
            {
                // With 14 columns only column 1 is doubled, which gives it 2/15 of the width.
                cellSizeArray[1] = 2;
            }
            // 其他列数
            else if (cellSizeArray.Length > 2) {
                // For any other count above two, column 2 gets weight 3; with 5 columns that is
                // 3/7, about 43 percent. One or two columns stay equal.
                cellSizeArray[2] = 3;
            }

            // SetWidths needs one weight per column, which holds because the array was sized from
            // Data.Columns.Count.
            pdftable.SetWidths(cellSizeArray);

            doc.Add(pdftable);
            doc.Close();
            writer.Close();

            this.HideProcessForm();
            return 0;
        }

/// <summary>
/// 导出到excel,导出时处理界面消息，导出量大时不会假死
/// </summary>
/// <param name="name">默认文件名</param>
/// <param name="myDGV">DataTable数据</param>
/// <returns>返回0完成，1保存失败，2无法启动excel，-1取消，-2文件名为空</returns>
public int ExportExcel(string name, DataTable myDGV, SaveFileDialog saveFileDialog)
        {
            // Placeholder value; every path through the try block replaces it with 0 or 1 before
            // it is returned.
            int ret = 9999;

            saveFileDialog.Filter = "Execl文件(*.xlsx)|*.xlsx";    // 设置文件格式
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = name;
            saveFileDialog.Title = "导出记录文件到Excel";         // 设置标题

            // 选择保存文件名对话框button确定
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return -1;
            }

            // 选择保存文件名
            if (saveFileDialog.FileName == "")
            {
                return -2;
            }

            this.ShowProcessForm(200);

            int startRowNum = 0;
            int startColNum = 0;

            int colCount = myDGV.Columns.Count;
            int rowCount = myDGV.Rows.Count;

            Excel.Application excelApp = new Excel.Application();

            if (excelApp == null)
            {
                return 2;
            }
            try
            {
                Excel.Workbooks workbooks = excelApp.Workbooks;

                Excel._Workbook workbook = workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);

                Excel.Sheets worksheets = excelApp.Worksheets;

                Excel._Worksheet worksheet = (Excel._Worksheet)worksheets.get_Item(1);

                Excel.Range range = worksheet.Range["A1"];

                // One extra row holds the headers; for 3 rows and 4 columns the array is 4 by 4
                // and later maps onto A1:D4.
                object[,] data = new object[rowCount + 1, colCount];

                // 写列头
                foreach (DataColumn dc in myDGV.Columns)
                {
                    // startColNum serves as the header column index here and is reset by the row
                    // loop below.
                    data[0, startColNum++] = dc.ColumnName;
                }
                ++startRowNum;

                // 逐行写入数据
                foreach (DataRow row in myDGV.Rows)
                {
                    for (startColNum = 0; startColNum < colCount; startColNum++)
                    {
                        // excel把首字母是0的数字自动变成整数去掉了前面的0，字符串和日期字段按字符串写入
                        if (row[startColNum].GetType() == typeof(string) || row[startColNum].GetType() == typeof(DateTime))
                        {
                            data[startRowNum, startColNum] = row[startColNum].ToString();
                        }
                        else {
                            data[startRowNum, startColNum] = row[startColNum];
                        }
                    }
                    // Pumping window messages after each row keeps the form repainting during long
                    // exports; it also lets other queued input be handled while the export runs.
                    Application.DoEvents();
                    ++startRowNum;
                }

                // The range covers exactly the header plus data area, matching the dimensions of
                // the array.
                range = worksheet.Range[worksheet.Cells[1, 1], worksheet.Cells[rowCount + 1, colCount]];

                // The text format must be set before Value2 is assigned; otherwise Excel would
                // already have converted strings like "007" to numbers.
                range.NumberFormatLocal = "@";  // 指定单元格格式为文本格式

                // Assigning the whole array at once writes every cell in a single interop call
                // instead of one call per cell.
                range.Value2 = data;
                range.Columns.AutoFit();

                // Marking the workbook saved lets Quit close Excel without a save prompt, and
                // SaveCopyAs writes the file to the chosen path while the workbook itself stays
                // untitled.
                workbook.Saved = true;
                workbook.SaveCopyAs(saveFileDialog.FileName);
                ret = 0;
            }
            catch (Exception)
            {
                // Any failure while building or saving the workbook is reported as code 1.
                ret = 1;
            }
            finally
            {
                // Runs on success and on failure, so Excel is told to quit and the progress form
                // closes in either case; the collection lets interop wrappers that are no longer
                // referenced be finalized.
                excelApp.Quit();
                GC.Collect();
                this.HideProcessForm();
            }

            return ret;
        }

/// <summary>
/// excel按钮
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
private void uiSymbolButton_excel_Click(object sender, EventArgs e)
        {
            // Excel and PDF both require a table with at least one row and a non-empty file name
            // before any dialog opens.
            if (s_data_table_all == null || s_data_table_all.Rows.Count < 1)
            {
                ShowErrorTip("没有可导出的数据！");
                return;
            }

            if (file_name == null || file_name.Length < 1)
            {
                ShowErrorTip("未获取到文件名！");
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();

            int ret = ExportExcel(file_name + ".xlsx", s_data_table_all, saveFileDialog);

            // Some export paths return after showing the progress form without hiding it, such as
            // code 2 from ExportExcel, so it is hidden again here.
            this.HideProcessForm();

            // Positive codes mean a failed save and zero means success; negative codes, such as a
            // cancelled dialog or an empty name, show no message.
            if (ret > 0)
            {
                ShowErrorTip("保存文件失败！");
            }
            else if (ret == 0)
            {
                ShowInfoTip("保存完成！");
            }
        }

        /// <summary>
        /// pdf按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uiSymbolButton_pdf_Click(object sender, EventArgs e)
        {
            if (s_data_table_all == null || s_data_table_all.Rows.Count < 1)
            {
                ShowErrorTip("没有可导出的数据！");
                return;
            }

            if (file_name == null || file_name.Length < 1)
            {
                ShowErrorTip("未获取到文件名！");
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            int ret;
            // With the image button disabled, the PDF holds the data table; with it enabled, the
            // PDF holds only the chart image, even if a table is also set.
            if(uiSymbolButton_pic.Enabled == false)
            {
                ret = ConvertDataTableToPDF(file_name + ".pdf", s_data_table_all, saveFileDialog);
            }
            else { 
                ret = ConvertJPGToPDF(file_name + ".pdf", saveFileDialog);
            }

            this.HideProcessForm();

            if (ret > 0)
            {
                ShowErrorTip("保存文件失败！");
            }
            else if (ret == 0)
            {
                ShowInfoTip("保存完成！");
            }
        }

        /// <summary>
        /// 图片按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uiSymbolButton_pic_Click(object sender, EventArgs e)
        {
            // Unlike the other buttons, this one needs only the file name and the chart exporter,
            // not the table.
            if (file_name == null || file_name.Length < 1)
            {
                ShowErrorTip("未获取到文件名！");
                return;
            }

            if(export_jpg == null)
            {
                ShowErrorTip("没有可导出的数据！");
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "jpg文件(*.jpg)|*.jpg";    // 设置文件格式
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = file_name + ".jpg";

            // 保存记录文件
            saveFileDialog.Title = "导出曲线到jpg";         // 设置标题

            // 选择保存文件名对话框button确定
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // 选择保存文件名
            if (saveFileDialog.FileName == "")
            {
                return;
            }
            else {
                // The chart is written directly to the chosen path, with no temporary copy and no
                // return code.
                export_jpg.Save(saveFileDialog.FileName);
                ShowInfoTip("保存完成！");
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: three 71 by 72 symbol buttons for Excel, PDF and image in a row,
        /// captions below them, a dark grey 497 by 257 window, and the Click wiring for each
        /// button.
        /// </summary>
        private void InitializeComponent()
        {
            this.uiSymbolButton_pic = new Sunny.UI.UISymbolButton();
            this.uiSymbolButton_pdf = new Sunny.UI.UISymbolButton();
            this.uiSymbolButton_excel = new Sunny.UI.UISymbolButton();
            this.uiLabel8 = new Sunny.UI.UILabel();
            this.uiLabel3 = new Sunny.UI.UILabel();
            this.uiLabel2 = new Sunny.UI.UILabel();
            this.SuspendLayout();
            // 
            // uiSymbolButton_pic
            // 
            this.uiSymbolButton_pic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.uiSymbolButton_pic.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiSymbolButton_pic.Location = new System.Drawing.Point(323, 96);
            this.uiSymbolButton_pic.MinimumSize = new System.Drawing.Size(1, 1);
            this.uiSymbolButton_pic.Name = "uiSymbolButton_pic";
            this.uiSymbolButton_pic.Size = new System.Drawing.Size(71, 72);
            this.uiSymbolButton_pic.Symbol = 361893;
            this.uiSymbolButton_pic.SymbolOffset = new System.Drawing.Point(0, 3);
            this.uiSymbolButton_pic.SymbolSize = 64;
            this.uiSymbolButton_pic.TabIndex = 36;
            this.uiSymbolButton_pic.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiSymbolButton_pic.Click += new System.EventHandler(this.uiSymbolButton_pic_Click);
            // 
            // uiSymbolButton_pdf
            // 
            this.uiSymbolButton_pdf.Cursor = System.Windows.Forms.Cursors.Hand;
            this.uiSymbolButton_pdf.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiSymbolButton_pdf.Location = new System.Drawing.Point(207, 96);
            this.uiSymbolButton_pdf.MinimumSize = new System.Drawing.Size(1, 1);
            this.uiSymbolButton_pdf.Name = "uiSymbolButton_pdf";
            this.uiSymbolButton_pdf.Size = new System.Drawing.Size(71, 72);
            this.uiSymbolButton_pdf.Symbol = 361889;
            this.uiSymbolButton_pdf.SymbolOffset = new System.Drawing.Point(0, 3);
            this.uiSymbolButton_pdf.SymbolSize = 64;
            this.uiSymbolButton_pdf.TabIndex = 32;
            this.uiSymbolButton_pdf.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiSymbolButton_pdf.Click += new System.EventHandler(this.uiSymbolButton_pdf_Click);
            // 
            // uiSymbolButton_excel
            // 
            this.uiSymbolButton_excel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.uiSymbolButton_excel.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiSymbolButton_excel.Location = new System.Drawing.Point(85, 96);
            this.uiSymbolButton_excel.MinimumSize = new System.Drawing.Size(1, 1);
            this.uiSymbolButton_excel.Name = "uiSymbolButton_excel";
            this.uiSymbolButton_excel.Size = new System.Drawing.Size(71, 72);
            this.uiSymbolButton_excel.Symbol = 361891;
            this.uiSymbolButton_excel.SymbolOffset = new System.Drawing.Point(0, 3);
            this.uiSymbolButton_excel.SymbolSize = 64;
            this.uiSymbolButton_excel.TabIndex = 31;
            this.uiSymbolButton_excel.TipsFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiSymbolButton_excel.Click += new System.EventHandler(this.uiSymbolButton_excel_Click);
            // 
            // uiLabel8
            // 
            this.uiLabel8.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiLabel8.ForeColor = System.Drawing.Color.White;
            this.uiLabel8.Location = new System.Drawing.Point(299, 183);
            this.uiLabel8.Name = "uiLabel8";
            this.uiLabel8.Size = new System.Drawing.Size(119, 23);
            this.uiLabel8.TabIndex = 35;
            this.uiLabel8.Text = "图片";
            this.uiLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uiLabel3
            // 
            this.uiLabel3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiLabel3.ForeColor = System.Drawing.Color.White;
            this.uiLabel3.Location = new System.Drawing.Point(190, 183);
            this.uiLabel3.Name = "uiLabel3";
            this.uiLabel3.Size = new System.Drawing.Size(107, 23);
            this.uiLabel3.TabIndex = 34;
            this.uiLabel3.Text = "PDF";
            this.uiLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // uiLabel2
            // 
            this.uiLabel2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uiLabel2.ForeColor = System.Drawing.Color.White;
            this.uiLabel2.Location = new System.Drawing.Point(69, 183);
            this.uiLabel2.Name = "uiLabel2";
            this.uiLabel2.Size = new System.Drawing.Size(104, 23);
            this.uiLabel2.TabIndex = 33;
            this.uiLabel2.Text = "Excel";
            this.uiLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormExport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.ClientSize = new System.Drawing.Size(497, 257);
            this.Controls.Add(this.uiSymbolButton_pic);
            this.Controls.Add(this.uiSymbolButton_pdf);
            this.Controls.Add(this.uiSymbolButton_excel);
            this.Controls.Add(this.uiLabel8);
            this.Controls.Add(this.uiLabel3);
            this.Controls.Add(this.uiLabel2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExport";
            this.RectColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.ShowIcon = false;
            this.Text = "导出数据";
            this.ZoomScaleRect = new System.Drawing.Rectangle(15, 15, 800, 450);
            this.ResumeLayout(false);

        }
    }


    /// <summary>
    /// 添加页眉与页脚
    /// </summary>
    public class CreatHeaderAndFoot : PdfPageEventHelper
    {
        //字体引用(注意C#的windows路径问题)
        static BaseFont BsFont = BaseFont.CreateFont("C:\\Windows\\Fonts\\simsun.ttc,0", BaseFont.IDENTITY_H, true);

        /// <summary>
        /// Called by iTextSharp as each page ends. The header is right-aligned 6 points above the
        /// top margin. The footer, "第 n 页" with 1.3 points of character spacing, is centred at x =
        /// Right / 2, 10 points below the bottom margin; on landscape A3 with 50-point margins that
        /// is about x = 571, y = 40.
        /// </summary>
        public override void OnEndPage(PdfWriter writer, Document document)
        {
            // The header text comes from FormMain.form_export.file_name rather than from the
            // document being written, so that instance must have file_name set before any page
            // ends.
            base.OnEndPage(writer, document);
            //创建字体
            Font font = new Font(BsFont, 10);
            //设置输出内容的位置
            PdfContentByte cb = writer.DirectContent;

            //添加页眉内容
            Phrase header = new Phrase(FormMain.form_export.file_name + ".pdf", font);
            //输出页眉，参数为：画布，对齐方式，内容，x坐标，y坐标，旋转角度
            ColumnText.ShowTextAligned(cb, Element.ALIGN_RIGHT, header, document.Right, document.Top + 6, 0);

            //添加页脚位置
            PdfContentByte footer = writer.DirectContent;


            //设置字间距
            footer.SetCharacterSpacing(1.3f);

            //页脚输出内容
            Phrase footerText = new Phrase("第 " + writer.PageNumber.ToString() + " 页", font);
            //输出页脚，参数为：画布，对齐方式，内容，x坐标，y坐标，旋转角度
            ColumnText.ShowTextAligned(footer, Element.ALIGN_CENTER, footerText, document.Right / 2, document.Bottom - 10, 0);
        }
    }
}
