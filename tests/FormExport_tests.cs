/*
 * Exercises the export path end to end through FormMain. Reply frames go straight into
 * cdc_receive, and the export button is clicked. A 100 ms timer then acts inside the modal
 * FormExport loop: it clicks one of the dialog's buttons while answer_save_dialog answers the save
 * dialog, and then it closes the dialog. Each test checks the written file with MiniExcel,
 * PdfReader or Bitmap, or checks the tips the dialog shows. frame, bytes, find, has_tip,
 * answer_save_dialog and the state constants come from test_util, and because FormMain.form_export
 * is static, export returns the dialog made by the current window.
 */
using data_export_tool;
using iTextSharp.text.pdf;
using MiniExcelLibs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static tests.test_util;

namespace tests
{
    public class FormExport_tests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test writes into its own fresh
        /// temporary folder.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        /// <summary>
        /// 主窗口收到这些应答后按导出按钮；导出窗口显示时按它的按钮，在保存对话框中填入 path（null 为取消），然后关闭导出窗口
        /// </summary>
        static FormExport export(FormMain main, byte[][] frames, string button, string path, Action<FormExport> before_click = null)
        {
            // Showing the window makes its buttons visible, which PerformClick needs before it
            // raises Click.
            main.Show();
            foreach (byte[] f in frames)
            {
                // The frames bypass the serial port and the timer, so the rows exist before the
                // export click.
                main.cdc_receive(f, f.Length);
            }
            // ShowDialog blocks the test thread, so the dialog is driven from timer ticks, which
            // still run inside the modal message loop.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    FormExport form = FormMain.form_export;
                    if (!form.Visible)
                    {
                        return;
                    }
                    // Stopped first, so the actions run only once even if more ticks are pending.
                    timer.Stop();
                    // Lets a test change the dialog's fields after FormMain has set them and
                    // before the click.
                    before_click?.Invoke(form);
                    using (answer_save_dialog(path))
                    {
                        find<Button>(form, button).PerformClick();
                    }
                    // Closing ends ShowDialog, so the PerformClick below returns and the caller
                    // can inspect the dialog.
                    form.Close();
                };
                timer.Start();
                find<Button>(main, "uiSymbolButton_export").PerformClick();
            }
            return FormMain.form_export;
        }

        /// <summary>
        /// Repeats one frame array count times, which gives count identical rows.
        /// </summary>
        static byte[][] rows(dev_cmd_type type, string hex, int count)
        {
            return Enumerable.Repeat(frame(type, bytes(hex)), count).ToArray();
        }

        [Fact]
        public void excel_holds_header_and_every_row_as_text()
        {
            string path = Path.Combine(dir, "t.xlsx");
            using (FormMain main = new FormMain())
            {
                byte[][] frames = { frame(dev_cmd_type.OTA_CMD_GET_BOOT_VER, bytes("3031")), frame(dev_cmd_type.HIS_CMD_GET_ITEM_CNT, bytes("000A000500030014")) };
                FormExport form = export(main, frames, "uiSymbolButton_excel", path);

                // MiniExcel.Query without a header option returns every row as data, including the
                // sheet's own header row.
                var sheet = MiniExcel.Query(path).Cast<IDictionary<string, object>>().Select(r => string.Join("|", r.Values));
                DataTable table = form.DataTable_all;
                // The sheet must hold the three column names followed by exactly the table's rows,
                // cell text for cell text.
                Assert.Equal(new[] { "时间|类型|内容" }.Concat(table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray))), sheet);
                // Skipping the timestamp checks only the type and the formatted content of the
                // boot version reply.
                Assert.Equal("OTA_CMD_GET_BOOT_VER|01", string.Join("|", table.Rows[0].ItemArray.Skip(1)));
                Assert.True(has_tip(form, "保存完成！"));
            }
        }

        [Fact]
        public void pdf_of_table_has_a_page_for_each_pageful_of_rows()
        {
            using (FormMain main = new FormMain())
            {
                export(main, rows(dev_cmd_type.DEV_CMD_GET_DEV_STATE, DEV_STATE_42, 1), "uiSymbolButton_pdf", Path.Combine(dir, "1.pdf"));
                Assert.Equal(1, new PdfReader(Path.Combine(dir, "1.pdf")).NumberOfPages);
            }
            using (FormMain main = new FormMain())
            {
                // Four rows give two pages, so a page holds two or three of these rows; the first
                // page must be portrait.
                export(main, rows(dev_cmd_type.DEV_CMD_GET_DEV_STATE, DEV_STATE_42, 4), "uiSymbolButton_pdf", Path.Combine(dir, "2.pdf"));
                PdfReader reader = new PdfReader(Path.Combine(dir, "2.pdf"));
                Assert.Equal(2, reader.NumberOfPages);
                Assert.True(reader.GetPageSizeWithRotation(1).Height > reader.GetPageSizeWithRotation(1).Width);
            }
            // 文件被别的程序占用：报告失败，处理中窗口关闭
            using (FormMain main = new FormMain())
            using (new FileStream(Path.Combine(dir, "3.pdf"), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // The open FileStream with FileShare.None makes the write of 3.pdf fail.
                FormExport form = export(main, rows(dev_cmd_type.DEV_CMD_GET_DEV_STATE, DEV_STATE_42, 1), "uiSymbolButton_pdf", Path.Combine(dir, "3.pdf"));
                Assert.True(has_tip(form, "保存文件失败！"));
                Assert.False(has_tip(form, "处理中"));
            }
        }

        [Fact]
        public void picture_is_the_chart()
        {
            string path = Path.Combine(dir, "c.jpg");
            using (FormMain main = new FormMain())
            {
                export(main, rows(dev_cmd_type.SEN_CMD_GET_SEN_STATE, SEN_STATE_2, 2), "uiSymbolButton_pic", path);
                using (Bitmap picture = new Bitmap(path))
                {
                    // JPEGFormat.Save renders at chart.Width by chart.Height, so the picture must
                    // match the control's current size.
                    Assert.Equal(find<Control>(main, "tChart_curve").Size, picture.Size);
                }
            }
        }

        [Fact]
        public void pdf_of_chart_is_landscape_and_leaves_no_temporary_picture()
        {
            string path = Path.Combine(dir, "c.pdf");
            using (FormMain main = new FormMain())
            {
                FormExport form = export(main, rows(dev_cmd_type.SEN_CMD_GET_SEN_STATE, SEN_STATE_2, 2), "uiSymbolButton_pdf", path);
                PdfReader reader = new PdfReader(path);
                Assert.Equal(1, reader.NumberOfPages);
                // The chart PDF must be a single landscape page, and the temporary picture named
                // file_name + ".jpg" in data_dir_path must be gone afterwards.
                Assert.True(reader.GetPageSizeWithRotation(1).Width > reader.GetPageSizeWithRotation(1).Height);
                Assert.False(File.Exists(Path.Combine(FormMain.data_dir_path, form.file_name + ".jpg")));
            }
            // 文件被别的程序占用：报告失败，不留临时图片
            using (FormMain main = new FormMain())
            using (new FileStream(Path.Combine(dir, "d.pdf"), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                FormExport form = export(main, rows(dev_cmd_type.SEN_CMD_GET_SEN_STATE, SEN_STATE_2, 2), "uiSymbolButton_pdf", Path.Combine(dir, "d.pdf"));
                Assert.True(has_tip(form, "保存文件失败！"));
                Assert.False(File.Exists(Path.Combine(FormMain.data_dir_path, form.file_name + ".jpg")));
            }
        }

        [Fact]
        public void empty_table_missing_name_and_cancel_write_nothing()
        {
            string path = Path.Combine(dir, "t.xlsx");
            byte[][] vbat = { frame(dev_cmd_type.OTA_CMD_GET_VBATT, bytes("0E74")) };
            // No frames are fed, so data_table is empty; the override enables the Excel button so
            // that its click reaches the dialog.
            using (FormMain main = new FormMain())
            {
                // 主窗口表格为空时按钮置灰；按钮可用时由导出窗口自己检查
                Assert.True(has_tip(export(main, new byte[0][], "uiSymbolButton_excel", path, f => f.btn_enable = new[] { true, true, false }), "没有可导出的数据！"));
            }
            using (FormMain main = new FormMain())
            {
                // A null file name must be reported with a tip instead of writing anything.
                Assert.True(has_tip(export(main, vbat, "uiSymbolButton_pdf", path, f => f.file_name = null), "未获取到文件名！"));
            }
            using (FormMain main = new FormMain())
            {
                // A null path cancels the save dialog; tips already open are closed before the
                // click, so an empty OwnedForms afterwards means cancelling showed no tip.
                FormExport form = export(main, vbat, "uiSymbolButton_excel", null, f => f.OwnedForms.ToList().ForEach(t => t.Close()));
                Assert.Empty(form.OwnedForms);
            }
            // None of the three cases may leave a file in the test folder.
            Assert.Empty(Directory.GetFiles(dir));
        }
    }
}
