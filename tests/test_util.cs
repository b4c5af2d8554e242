/*
 * These are shared test helpers. They build byte arrays from hex strings, assemble reply frames
 * with their CRC, find controls and error tips on a form, and answer a save dialog from a timer.
 * The constants are sample bodies for device-state and sensor-state replies that several tests
 * reuse or trim.
 */
using data_export_tool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace tests
{
    static class test_util
    {
        // 设备状态 42 字节：启动时间 2025/12/14 10:30:00，温度 25 ℃，电池 3.70V 85%
        public const string DEV_STATE_42 = "190C0E0A1E0000000E10010001190101010000006400000032000000000000000100000000000E745504";
        // 传感器状态两个通道：一氧化碳 50 PPM 采样值 1024，硫化氢 10 PPM 采样值 512
        public const string SEN_STATE_2 = "0201010000003204000002020000000A020000";

        /// <summary>
        /// 十六进制字符串转字节，右侧补零到 pad_to 字节
        /// </summary>
        public static byte[] bytes(string hex, int pad_to = 0)
        {
            byte[] data;
            cdc_helper.convert_to_hex(hex, out data);
            // `convert_to_hex` gives null for an empty string, and Array.Resize then makes a new
            // array. So `bytes("", 32)` is 32 zero bytes, `bytes("")` is empty, and padding never
            // shortens the data.
            Array.Resize(ref data, Math.Max(pad_to, data == null ? 0 : data.Length));
            return data;
        }

        /// <summary>
        /// 手工组一个应答帧："CMD"、CRC 高低字节、类型、长度高低字节、数据
        /// </summary>
        public static byte[] frame(dev_cmd_type type, byte[] body)
        {
            // The CRC covers the type, the 16-bit big-endian length and the body, so it is
            // computed before the header goes in front.
            List<byte> packet = new List<byte> { (byte)type, (byte)(body.Length >> 8), (byte)body.Length };
            packet.AddRange(body);
            ushort crc = cdc_helper.get_crc16(packet.ToArray(), packet.Count);
            // The three header letters and the CRC, high byte first, make 5 bytes; a 2-byte body
            // therefore gives a 10-byte frame.
            packet.InsertRange(0, new byte[] { (byte)'C', (byte)'M', (byte)'D', (byte)(crc >> 8), (byte)crc });
            return packet.ToArray();
        }

        public static T find<T>(Control form, string name) where T : Control
        {
            // The search includes nested controls. A missing name throws when [0] is read on an
            // empty result.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// 窗口显示了此文本的提示
        /// </summary>
        public static bool has_tip(Form form, string text)
        {
            // The caption must match the text exactly.
            return form.OwnedForms.Any(f => f.Text == text);
        }

        /// <summary>
        /// 像用户一样回答 Mono 的保存对话框：输入路径并按保存，文件已存在时确认覆盖；path 为 null 时按取消。用完释放。
        /// </summary>
        public static Timer answer_save_dialog(string path)
        {
            // The Windows Forms timer ticks on the UI thread every 200 ms while the test waits on
            // a dialog.
            Timer timer = new Timer { Interval = 200 };
            string wait_for = "DialogForm";
            timer.Tick += (s, e) =>
            {
                // Dialogs are found by runtime type name, first the save dialog and then the
                // overwrite confirmation.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == wait_for);
                if (dialog == null)
                {
                    return;
                }
                if (wait_for == "MessageBoxForm")
                {
                    // The timer stops only after the confirmation is answered. After Cancel, or
                    // when no file exists, it keeps polling until the caller disposes of it.
                    timer.Stop();
                    dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    return;
                }
                wait_for = "MessageBoxForm";
                if (path != null)
                {
                    // The editable drop-down combo box is the file-name field.
                    dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                }
                // 在对话框自己的消息循环中按下，覆盖确认框出现时本计时器仍能触发
                Button button = dialog.Controls.OfType<Button>().First(b => b.Text == (path == null ? "Cancel" : "Save"));
                dialog.BeginInvoke((Action)button.PerformClick);
            };
            timer.Start();
            return timer;
        }
    }
}
