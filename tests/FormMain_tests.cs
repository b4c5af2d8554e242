/*
 * These tests drive the main window the way the serial link and a user would. Raw reply frames are
 * fed to `cdc_receive` in pieces, with corrupt and stray bytes mixed in, and the tests check that
 * only whole, valid replies become grid rows and chart points. Two further tests click send and
 * open with no usable port and look for the error window each click raises.
 */
using data_export_tool;
using Steema.TeeChart;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static tests.test_util;

namespace tests
{
    public class FormMain_tests
    {
        [Fact]
        public void received_frames_become_rows_and_sensor_state_adds_chart_points()
        {
            FormMain main = new FormMain();
            // The grid's DataTable gets one row per decoded reply, so its row count and its 类型/内容
            // columns show what `cdc_receive` accepted.
            DataTable table = (DataTable)find<DataGridView>(main, "dataGridView_data").DataSource;
            TChart chart = find<TChart>(main, "tChart_curve");

            byte[] boot_ver = frame(dev_cmd_type.OTA_CMD_GET_BOOT_VER, bytes("56312E30"));
            byte[] bad_crc = frame(dev_cmd_type.OTA_CMD_GET_VBATT, bytes("0FA0"));
            // Byte 3 is the CRC high byte in the layout `frame` builds, so this frame no longer
            // checks and must add no row.
            bad_crc[3] ^= 0xFF;
            // Four stray bytes come ahead of a valid frame, so the receiver has to skip them
            // before it finds the header.
            byte[] vbat = bytes("00FF434D").Concat(frame(dev_cmd_type.OTA_CMD_GET_VBATT, bytes("0E74"))).ToArray();
            // 两个通道，通道 2 掉线
            byte[] sen_state = frame(dev_cmd_type.SEN_CMD_GET_SEN_STATE, bytes(SEN_STATE_2.Remove(36) + "01"));

            // Only the first six bytes of the frame arrive here, so no row may appear until the
            // next call delivers the rest.
            main.cdc_receive(boot_ver, 6);
            Assert.Equal(0, table.Rows.Count);
            main.cdc_receive(boot_ver.Skip(6).ToArray(), boot_ver.Length - 6);
            main.cdc_receive(bad_crc, bad_crc.Length);
            main.cdc_receive(vbat, vbat.Length);
            main.cdc_receive(sen_state, sen_state.Length);

            // There are three rows, not four, because the bad-CRC frame is dropped. The
            // sensor-state reply is listed under DEV_CMD_GET_SEN_STATE, and only the first line of
            // each content cell is compared.
            Assert.Equal(new[] { "OTA_CMD_GET_BOOT_VER|V1.0", "OTA_CMD_GET_VBATT|3.70", "DEV_CMD_GET_SEN_STATE|通道总数：2" },
                table.Rows.Cast<DataRow>().Select(r => r["类型"] + "|" + r["内容"].ToString().Split('\r', '\n')[0]));
            Assert.Contains("气体类型：一氧化碳", table.Rows[2]["内容"].ToString());
            // The first series gets one point, and the second gets none because its channel is
            // reported offline.
            Assert.Equal(new[] { 1, 0 }, chart.Series.Select(s => s.Count));
        }

        [Fact]
        public void send_with_port_closed_shows_error_tip()
        {
            using (FormMain main = new FormMain())
            {
                // The form is shown first because error tips appear as windows owned by it, which
                // `has_tip` finds through OwnedForms.
                main.Show();
                find<Button>(main, "uiSymbolButton_send").PerformClick();
                Assert.True(has_tip(main, "串口未打开！"));
            }
        }

        [Fact]
        public void open_of_missing_port_shows_error_tip()
        {
            using (FormMain main = new FormMain())
            {
                main.Show();
                // The port name is chosen so that opening it fails.
                find<ComboBox>(main, "comboBox_port").Text = "/dev/no_such_port";
                find<Button>(main, "uiSymbolButton_open").PerformClick();
                Assert.Contains(main.OwnedForms, f => f.Text.StartsWith("打开串口失败："));
                // The button caption stays 打开, which shows the form did not switch to its opened
                // state after the failure.
                Assert.Equal("打开", find<Button>(main, "uiSymbolButton_open").Text);
            }
        }
    }
}
