/*
 * Runs a serial-port console for a device and collects its replies for export. The user picks a
 * port and a command name, and hex text from the data box becomes a packet through
 * cdc_helper.gen_ctrl_cmd_packet that is written to the port. A 50 ms timer polls the port, and
 * cdc_receive cuts the incoming bytes into frames that start with "CMD" and passes each one to
 * cdc_helper.decode_ctrl_cmd_packet with the shared cdc_instance, whose handler is refresh.
 * refresh appends a timestamped row to data_table, which the grid shows, and for sensor-state
 * replies it adds one chart point per channel; the export button hands the table and the chart to
 * the shared FormExport dialog.
 */
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace data_export_tool
{
    /// <summary>
    /// Serves as both the program entry point and the main window; each construction replaces the
    /// static form_export, so the export dialog is always the one made by the most recently created
    /// FormMain.
    /// </summary>
    public class FormMain : UIForm
    {
        /// <summary>
        /// 数据目录，导出PDF时在此临时保存曲线图片
        /// </summary>
        public static string data_dir_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        /// <summary>
        /// 导出窗口
        /// </summary>
        public static FormExport form_export;

        /// <summary>
        /// Latest decoded device values; the decoder receives it by ref, and value_of and refresh
        /// read it back after each reply.
        /// </summary>
        cdc_instance instance = new cdc_instance();     // 设备最新数据
        /// <summary>
        /// Keeps received bytes between timer ticks until a whole frame is present; any bytes after
        /// a frame stay here for the next pass.
        /// </summary>
        List<byte> rx_buffer = new List<byte>();        // 接收缓存
        /// <summary>
        /// Reply log bound to the grid; the export button passes this same object to FormExport,
        /// not a copy.
        /// </summary>
        DataTable data_table = new DataTable();         // 回复记录
        /// <summary>
        /// Shared x value for all channels; it rises by one per sensor-state reply, even when a
        /// channel is skipped as offline.
        /// </summary>
        int curve_index = 0;                            // 曲线横坐标

        /// <summary>
        /// InitializeComponent configures it for 115200 baud, 8 data bits, no parity and one stop
        /// bit; PortName is set only when the port is opened.
        /// </summary>
        private System.IO.Ports.SerialPort serial_port;
        private System.Windows.Forms.Timer timer_rx;
        private System.Windows.Forms.ComboBox comboBox_port;
        private System.Windows.Forms.ComboBox comboBox_cmd;
        private System.Windows.Forms.TextBox textBox_data;
        private System.Windows.Forms.DataGridView dataGridView_data;
        private Steema.TeeChart.TChart tChart_curve;
        private Sunny.UI.UISymbolButton uiSymbolButton_open;
        private Sunny.UI.UISymbolButton uiSymbolButton_send;
        private Sunny.UI.UISymbolButton uiSymbolButton_export;
        private Sunny.UI.UILabel uiLabel_port;
        private Sunny.UI.UILabel uiLabel_cmd;
        private Sunny.UI.UILabel uiLabel_data;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 程序入口
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormMain());
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormMain()
        {
            InitializeComponent();

            // Creates the folder if it is missing and does nothing if it exists, so every new
            // window can safely make this call.
            Directory.CreateDirectory(data_dir_path);
            // Replaces the shared dialog, so both the export button and the tests see the one made
            // by the latest FormMain.
            form_export = new FormExport();

            // These three names are the grid headers; the tests also expect them as the header row
            // of the Excel export.
            data_table.Columns.Add("时间");
            data_table.Columns.Add("类型");
            data_table.Columns.Add("内容");
            dataGridView_data.DataSource = data_table;

            // The port list is read only once here, so ports attached later need a new window.
            comboBox_port.Items.AddRange(SerialPort.GetPortNames());
            // The items are the enum names, which the send handler parses back with Enum.Parse;
            // the DropDownList style keeps the text one of them.
            comboBox_cmd.Items.AddRange(Enum.GetNames(typeof(dev_cmd_type)));
            // Selecting the first item keeps the command text from being empty if Send is pressed
            // first.
            comboBox_cmd.SelectedIndex = 0;

            // Installs refresh as the instance's callback for decoded replies.
            instance.handler = refresh;
        }

        /// <summary>
        /// 打开/关闭串口
        /// </summary>
        private void uiSymbolButton_open_Click(object sender, EventArgs e)
        {
            // Works as a toggle: an open port is closed and the caption reset, and the port name
            // is left unchanged.
            if (serial_port.IsOpen)
            {
                serial_port.Close();
                uiSymbolButton_open.Text = "打开";
                return;
            }

            try
            {
                // An empty or stale port name makes Open throw; the catch turns this into an error
                // tip, and the caption stays 打开.
                serial_port.PortName = comboBox_port.Text;
                serial_port.Open();
                uiSymbolButton_open.Text = "关闭";
            }
            catch (Exception ex)
            {
                ShowErrorTip("打开串口失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 发送命令帧
        /// </summary>
        private void uiSymbolButton_send_Click(object sender, EventArgs e)
        {
            if (!serial_port.IsOpen)
            {
                ShowErrorTip("串口未打开！");
                return;
            }

            // 数据为空时发送空数组，有的命令对数据执行AddRange
            byte[] data = new byte[0];
            // Spaces are dropped, so "01 02 0A" and "01020A" give the same bytes.
            string hex_str = textBox_data.Text.Replace(" ", "");
            try
            {
                // An empty box skips conversion and sends the zero-length array; any exception
                // from convert_to_hex stops the send with a tip.
                if (hex_str.Length > 0)
                {
                    cdc_helper.convert_to_hex(hex_str, out data);
                }
            }
            catch (Exception)
            {
                ShowErrorTip("数据不是十六进制！");
                return;
            }

            // The combo text is always an enum name (see the constructor), so Enum.Parse gets a
            // valid member.
            dev_cmd_type type = (dev_cmd_type)Enum.Parse(typeof(dev_cmd_type), comboBox_cmd.Text);
            byte[] packet = cdc_helper.gen_ctrl_cmd_packet(type, 0, data);
            // Replies to this packet arrive later, through timer_rx_Tick.
            serial_port.Write(packet, 0, packet.Length);
        }

        /// <summary>
        /// 定时读取串口（Mono 不触发 DataReceived）
        /// </summary>
        private void timer_rx_Tick(object sender, EventArgs e)
        {
            if (!serial_port.IsOpen || serial_port.BytesToRead < 1)
            {
                return;
            }

            // The array is sized to the bytes waiting at this moment; Read may return fewer, so
            // len is passed on instead of buf.Length.
            byte[] buf = new byte[serial_port.BytesToRead];
            int len = serial_port.Read(buf, 0, buf.Length);
            cdc_receive(buf, len);
        }

        /// <summary>
        /// 接收数据，从缓存中取出完整的帧交给解码
        /// </summary>
        public void cdc_receive(byte[] buf, int len)
        {
            // Take(len) appends only the bytes actually read and ignores the unused tail of buf.
            rx_buffer.AddRange(buf.Take(len));

            // Loops so that several frames arriving in one read are all decoded; it leaves through
            // return once the rest is incomplete.
            while (rx_buffer.Count >= 3)
            {
                // 丢弃帧头"CMD"之前的字节
                int head = 0;
                // Scanning stops where fewer than three bytes remain, so a header split across
                // reads survives: for "xxCM", head stops at 2 and "CM" is kept for the next tick.
                while (head + 2 < rx_buffer.Count &&
                    !(rx_buffer[head] == 'C' && rx_buffer[head + 1] == 'M' && rx_buffer[head + 2] == 'D'))
                {
                    head++;
                }
                rx_buffer.RemoveRange(0, head);

                // Bytes 0 to 7 must be present because the data length sits in bytes 6 and 7.
                if (rx_buffer.Count < 8)
                {
                    return;
                }

                // 帧长 = 8 + 数据长度，不完整时等待后续数据
                int frame_len = 8 + rx_buffer[6] * 0x100 + rx_buffer[7];
                // The length is big-endian: bytes 6 and 7 of 0x01 0x02 give 8 + 258 = 266, and the
                // method waits until that many bytes are buffered.
                if (rx_buffer.Count < frame_len)
                {
                    return;
                }

                // The frame is copied out before removal, so decoding works on its own array while
                // the buffer moves on to the next header.
                byte[] frame = rx_buffer.GetRange(0, frame_len).ToArray();
                rx_buffer.RemoveRange(0, frame_len);
                cdc_helper.decode_ctrl_cmd_packet(ref instance, frame, frame.Length);
            }
        }

        /// <summary>
        /// 设备数据更新，添加一行记录；传感器状态同时添加曲线
        /// </summary>
        private void refresh(dev_cmd_type type)
        {
            // A row is added for every decoded reply type; types that value_of does not map give
            // null, which format_value shows as an empty string.
            data_table.Rows.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), type.ToString(), format_value(value_of(type)));

            if (type == dev_cmd_type.DEV_CMD_GET_SEN_STATE)
            {
                int[] adc_raw = instance.adc_raw;
                for (int i = 0; i < adc_raw.Length; i++)
                {
                    // Series are created on demand, one per channel index and titled from 1, so
                    // the first reply with n channels builds n lines; a later reply with fewer
                    // channels leaves the extra lines without a point.
                    if (tChart_curve.Series.Count <= i)
                    {
                        tChart_curve.Series.Add(new Steema.TeeChart.Styles.Line { Title = "通道 " + (i + 1) });
                    }

                    // 100000 表示通道掉线
                    if (adc_raw[i] != 100000)
                    {
                        // An offline channel gets no point at this x, which leaves a gap in its
                        // line.
                        tChart_curve.Series[i].Add(curve_index, adc_raw[i]);
                    }
                }
                // Incremented after all channels, so every channel's point for one reply shares
                // the same x.
                curve_index++;
                tChart_curve.Invalidate();
            }
        }

        /// <summary>
        /// 以该类型通知的属性值
        /// </summary>
        private object value_of(dev_cmd_type type)
        {
            // Picks the instance field for each reply type; the four history item types share
            // his_item, so their rows show whichever item was decoded last.
            switch (type)
            {
                case dev_cmd_type.OTA_CMD_GET_BOOT_VER: return instance.boot_ver;
                case dev_cmd_type.OTA_CMD_GET_OTA_INFO: return instance.ota_info;
                case dev_cmd_type.OTA_CMD_GET_APP_INFO: return instance.app_info;
                case dev_cmd_type.OTA_CMD_GET_FONT_INFO: return instance.font_info;
                case dev_cmd_type.OTA_CMD_GET_RES_INFO: return instance.res_info;
                case dev_cmd_type.OTA_CMD_GET_VERIFY_RESULT: return instance.verify;
                case dev_cmd_type.OTA_CMD_GET_VBATT: return instance.vbat;
                case dev_cmd_type.OTA_CMD_GET_ENCRYPT_KEY: return instance.encrypt_key;
                case dev_cmd_type.OTA_CMD_GET_OTA_RESULT: return instance.ota_result;
                case dev_cmd_type.OTA_CMD_REFRESH_OP_RESULT: return instance.op_result;
                case dev_cmd_type.DEV_CMD_GET_INFO: return instance.dev_info;
                case dev_cmd_type.DEV_CMD_GET_DEV_STATE: return instance.dev_state;
                case dev_cmd_type.DEV_CMD_GET_SEN_STATE: return instance.sen_state;
                case dev_cmd_type.DEV_CMD_GET_ALARM_STATE: return instance.alarm_state;
                case dev_cmd_type.DEV_CMD_GET_CFG_ALL: return instance.dev_cfg;
                case dev_cmd_type.SEN_CMD_GET_CFG_ALL: return instance.sen_cfg;
                case dev_cmd_type.HIS_CMD_GET_ITEM_CNT: return instance.his_cnt;
                case dev_cmd_type.HIS_CMD_GET_ALARM_ITEM:
                case dev_cmd_type.HIS_CMD_GET_ERROR_ITEM:
                case dev_cmd_type.HIS_CMD_GET_CAL_ITEM:
                case dev_cmd_type.HIS_CMD_GET_RUN_ITEM: return instance.his_item;
                case dev_cmd_type.FIL_CMD_GET_LIST: return instance.file_list;
                case dev_cmd_type.FIL_CMD_GET_FILE_INFO: return instance.file_info;
                case dev_cmd_type.FIL_CMD_GET_FILE_DATA: return instance.file_data;
                case dev_cmd_type.FIL_CMD_GET_DISK_INFO: return instance.disk_info;
                case dev_cmd_type.DEV_CMD_GET_SNAP: return instance.snap_raw;
                case dev_cmd_type.DEV_CMD_GET_MEMORY: return instance.mem_data;
                case dev_cmd_type.MEA_CMD_GET_PARAM: return instance.mea_param;
                case dev_cmd_type.MEA_CMD_GET_ITEM_DATA: return instance.mea_data;
                case dev_cmd_type.MEA_CMD_GET_ITEM_COUNT: return instance.mea_cnt;
                case dev_cmd_type.SEN_CMD_GET_INTERFACE: return instance.sen_interface;
                case dev_cmd_type.DEV_CMD_GET_CH_ALL: return instance.ch_num;
                default: return null;
            }
        }

        /// <summary>
        /// 显示文本：布尔为是/否，字节数组为十六进制，其他数组逐项连接
        /// </summary>
        private static string format_value(object value)
        {
            // The checks run in order; byte[] must be tested before Array because a byte array is
            // also an Array.
            if (value is bool)
            {
                return (bool)value ? "是" : "否";
            }
            if (value is byte[])
            {
                // For example, { 0x01, 0xAB } becomes "01 AB".
                return BitConverter.ToString((byte[])value).Replace("-", " ");
            }
            if (value is Array)
            {
                // Other arrays join the text of each element, so int[] { 5, 7 } gives "5, 7".
                return string.Join(", ", ((Array)value).Cast<object>());
            }
            // Convert.ToString turns null into an empty string and uses the value's own ToString
            // otherwise.
            return Convert.ToString(value);
        }

        /// <summary>
        /// 导出按钮
        /// </summary>
        private void uiSymbolButton_export_Click(object sender, EventArgs e)
        {
            bool has_rows = data_table.Rows.Count > 0;

            // The same dialog object is reused on every click, so all of its fields are set again
            // before it is shown.
            form_export.DataTable_all = data_table;
            // The name is stamped to the second, so two exports within one second get the same
            // name.
            form_export.file_name = "数据_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            // Binds a new exporter to the live chart, so the chart is rendered as it is at saving
            // time.
            form_export.export_jpg = new Steema.TeeChart.Export.JPEGFormat(tChart_curve);
            // The first two flags follow whether the table has rows; the third is true once any
            // chart line holds at least one point.
            form_export.btn_enable = new bool[] { has_rows, has_rows, tChart_curve.Series.Any(s => s.Count > 0) };
            // ShowDialog blocks this window until the export dialog closes.
            form_export.ShowDialog(this);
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
        /// Sets up all the controls in designer style; the receive timer is enabled here, so
        /// polling starts as soon as the window is built.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.serial_port = new System.IO.Ports.SerialPort(this.components);
            this.timer_rx = new System.Windows.Forms.Timer(this.components);
            this.comboBox_port = new System.Windows.Forms.ComboBox();
            this.comboBox_cmd = new System.Windows.Forms.ComboBox();
            this.textBox_data = new System.Windows.Forms.TextBox();
            this.dataGridView_data = new System.Windows.Forms.DataGridView();
            this.tChart_curve = new Steema.TeeChart.TChart();
            this.uiSymbolButton_open = new Sunny.UI.UISymbolButton();
            this.uiSymbolButton_send = new Sunny.UI.UISymbolButton();
            this.uiSymbolButton_export = new Sunny.UI.UISymbolButton();
            this.uiLabel_port = new Sunny.UI.UILabel();
            this.uiLabel_cmd = new Sunny.UI.UILabel();
            this.uiLabel_data = new Sunny.UI.UILabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_data)).BeginInit();
            this.SuspendLayout();
            // 
            // serial_port
            // 
            this.serial_port.BaudRate = 115200;
            this.serial_port.DataBits = 8;
            this.serial_port.Parity = System.IO.Ports.Parity.None;
            this.serial_port.StopBits = System.IO.Ports.StopBits.One;
            // 
            // timer_rx
            // 
            this.timer_rx.Enabled = true;
            this.timer_rx.Interval = 50;
            this.timer_rx.Tick += new System.EventHandler(this.timer_rx_Tick);
            // 
            // uiLabel_port
            // 
            this.uiLabel_port.Location = new System.Drawing.Point(12, 15);
            this.uiLabel_port.Name = "uiLabel_port";
            this.uiLabel_port.Size = new System.Drawing.Size(50, 23);
            this.uiLabel_port.Text = "端口";
            // 
            // comboBox_port
            // 
            this.comboBox_port.Location = new System.Drawing.Point(65, 12);
            this.comboBox_port.Name = "comboBox_port";
            this.comboBox_port.Size = new System.Drawing.Size(200, 23);
            this.comboBox_port.TabIndex = 0;
            // 
            // uiSymbolButton_open
            // 
            this.uiSymbolButton_open.Location = new System.Drawing.Point(275, 10);
            this.uiSymbolButton_open.Name = "uiSymbolButton_open";
            this.uiSymbolButton_open.Size = new System.Drawing.Size(80, 28);
            this.uiSymbolButton_open.TabIndex = 1;
            this.uiSymbolButton_open.Text = "打开";
            this.uiSymbolButton_open.Click += new System.EventHandler(this.uiSymbolButton_open_Click);
            // 
            // uiLabel_cmd
            // 
            this.uiLabel_cmd.Location = new System.Drawing.Point(12, 51);
            this.uiLabel_cmd.Name = "uiLabel_cmd";
            this.uiLabel_cmd.Size = new System.Drawing.Size(50, 23);
            this.uiLabel_cmd.Text = "命令";
            // 
            // comboBox_cmd
            // 
            this.comboBox_cmd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_cmd.Location = new System.Drawing.Point(65, 48);
            this.comboBox_cmd.Name = "comboBox_cmd";
            this.comboBox_cmd.Size = new System.Drawing.Size(260, 23);
            this.comboBox_cmd.TabIndex = 2;
            // 
            // uiLabel_data
            // 
            this.uiLabel_data.Location = new System.Drawing.Point(335, 51);
            this.uiLabel_data.Name = "uiLabel_data";
            this.uiLabel_data.Size = new System.Drawing.Size(50, 23);
            this.uiLabel_data.Text = "数据";
            // 
            // textBox_data
            // 
            this.textBox_data.Location = new System.Drawing.Point(390, 48);
            this.textBox_data.Name = "textBox_data";
            this.textBox_data.Size = new System.Drawing.Size(300, 23);
            this.textBox_data.TabIndex = 3;
            // 
            // uiSymbolButton_send
            // 
            this.uiSymbolButton_send.Location = new System.Drawing.Point(700, 46);
            this.uiSymbolButton_send.Name = "uiSymbolButton_send";
            this.uiSymbolButton_send.Size = new System.Drawing.Size(80, 28);
            this.uiSymbolButton_send.TabIndex = 4;
            this.uiSymbolButton_send.Text = "发送";
            this.uiSymbolButton_send.Click += new System.EventHandler(this.uiSymbolButton_send_Click);
            // 
            // uiSymbolButton_export
            // 
            this.uiSymbolButton_export.Location = new System.Drawing.Point(790, 46);
            this.uiSymbolButton_export.Name = "uiSymbolButton_export";
            this.uiSymbolButton_export.Size = new System.Drawing.Size(80, 28);
            this.uiSymbolButton_export.TabIndex = 5;
            this.uiSymbolButton_export.Text = "导出";
            this.uiSymbolButton_export.Click += new System.EventHandler(this.uiSymbolButton_export_Click);
            // 
            // dataGridView_data
            // 
            this.dataGridView_data.AllowUserToAddRows = false;
            this.dataGridView_data.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_data.Location = new System.Drawing.Point(12, 85);
            this.dataGridView_data.Name = "dataGridView_data";
            this.dataGridView_data.ReadOnly = true;
            this.dataGridView_data.Size = new System.Drawing.Size(960, 280);
            this.dataGridView_data.TabIndex = 6;
            // 
            // tChart_curve
            // 
            this.tChart_curve.Location = new System.Drawing.Point(12, 375);
            this.tChart_curve.Name = "tChart_curve";
            this.tChart_curve.Size = new System.Drawing.Size(960, 280);
            this.tChart_curve.TabIndex = 7;
            // 
            // FormMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(984, 667);
            this.Controls.Add(this.uiLabel_port);
            this.Controls.Add(this.comboBox_port);
            this.Controls.Add(this.uiSymbolButton_open);
            this.Controls.Add(this.uiLabel_cmd);
            this.Controls.Add(this.comboBox_cmd);
            this.Controls.Add(this.uiLabel_data);
            this.Controls.Add(this.textBox_data);
            this.Controls.Add(this.uiSymbolButton_send);
            this.Controls.Add(this.uiSymbolButton_export);
            this.Controls.Add(this.dataGridView_data);
            this.Controls.Add(this.tChart_curve);
            this.Name = "FormMain";
            this.Text = "数据导出工具";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_data)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
