/*
 * These tests pin down the helper routines behind the serial protocol. They check how outgoing
 * command packets are built and how CRC, 32-bit, hex, display-value and time conversions behave,
 * along with the fallback names for unknown gas and unit codes. They then check that
 * `decode_ctrl_cmd_packet` stores each kind of reply in a `cdc_instance` property and reports it
 * through the instance's handler. Replies with a bad header, bad CRC, short data or a body length
 * the type does not allow must store and report nothing. Reply frames are built by hand with
 * `test_util.frame`, so packing and unpacking are checked against separate code.
 */
using data_export_tool;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static tests.test_util;

namespace tests
{
    public class cdc_helper_tests
    {
        /// <summary>
        /// Each name is a fixed 32-byte field, 64 hex digits. A file-list reply is a count byte
        /// followed by these fields.
        /// </summary>
        const string NAME_A = "612E637376000000000000000000000000000000000000000000000000000000";
        const string NAME_B = "622E637376000000000000000000000000000000000000000000000000000000";

        [Fact]
        public void gen_ctrl_cmd_packet_frames_type_length_body_and_crc()
        {
            // A command with no data comes out as an 8-byte packet.
            Assert.Equal(bytes("434D443001040000"), cdc_helper.gen_ctrl_cmd_packet(dev_cmd_type.DEV_CMD_GET_DEV_STATE, 0, new byte[0]));
            // The six data bytes follow the 8-byte header, giving 14 bytes in all.
            Assert.Equal(bytes("434D444164650006010203040506"), cdc_helper.gen_ctrl_cmd_packet(dev_cmd_type.MEM_CMD_WRITE16, 0, bytes("010203040506")));
            // 数据长度不符的命令发送空数据
            Assert.Equal(frame(dev_cmd_type.MEM_CMD_WRITE16, new byte[0]), cdc_helper.gen_ctrl_cmd_packet(dev_cmd_type.MEM_CMD_WRITE16, 0, bytes("0102030405")));
            // 升级数据：偏移、长度、数据、数据的 CRC
            byte[] ota = cdc_helper.gen_ctrl_cmd_packet(dev_cmd_type.OTA_CMD_SET_SEND_DATA, 0x01020304, bytes("AABB"));
            // After the 8-byte header come the offset 0x01020304 and the length 2, each as four
            // big-endian bytes, then the data itself.
            Assert.Equal(bytes("0102030400000002AABB"), ota.Skip(8).Take(10).ToArray());
            // The CRC covers those 10 bytes (4 + 4 + 2) and is stored high byte first at indexes
            // 18 and 19.
            Assert.Equal(cdc_helper.get_crc16(ota.Skip(8).ToArray(), 10), ota[18] * 256 + ota[19]);
        }

        [Fact]
        public void crc16_uint32_hex_display_value_and_time()
        {
            // The common check string "123456789" fixes which CRC-16 variant `get_crc16` computes.
            Assert.Equal(0x374B, cdc_helper.get_crc16(System.Text.Encoding.ASCII.GetBytes("123456789"), 9));
            // The value is read big-endian starting at the given index, so bytes 1 to 4 give
            // 0x01020304.
            Assert.Equal(0x01020304u, cdc_helper.get_uint32_from_byte(bytes("0001020304"), 1));
            // With only three bytes available the result is 0.
            Assert.Equal(0u, cdc_helper.get_uint32_from_byte(bytes("010203"), 0));

            byte[] hex;
            // Both upper- and lower-case hex digits are accepted.
            Assert.True(cdc_helper.convert_to_hex("0A1bFF", out hex));
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0xFF }, hex);
            // An empty string fails and leaves the output null; `test_util.bytes` relies on this.
            Assert.False(cdc_helper.convert_to_hex("", out hex));
            Assert.Null(hex);

            // The raw value is divided by ten to the number of decimals: 1234 with 2 decimals
            // gives 12.34. The next two cases pin inputs that come out as 0.
            Assert.Equal(12.34, cdc_helper.get_disp_val(1234, 2));
            Assert.Equal(0, cdc_helper.get_disp_val(10001, 0));
            Assert.Equal(0, cdc_helper.get_disp_val(100, 4));

            // 时间戳按东八区显示
            DateTime expected = new DateTime(1970, 1, 1, 9, 0, 0).Add(TimeZone.CurrentTimeZone.GetUtcOffset(new DateTime(1970, 1, 1)));
            // 3600 s is one hour past the epoch, and the eight-hour shift makes that 09:00. Adding
            // this machine's offset at the epoch lets the expected value hold in any time zone.
            Assert.Equal(expected, cdc_helper.GetTime(3600));
        }

        [Fact]
        public void gas_names_and_units_with_unknown_values()
        {
            Assert.Equal("一氧化碳", cdc_helper.get_gas_name(gas_type.GAS_TYPE_CO));
            // Unknown gas codes fall back to 其他气体, and unknown units to PPM.
            Assert.Equal("其他气体", cdc_helper.get_gas_name((gas_type)200));
            Assert.Equal("环氧乙烷", cdc_helper.get_gas_name_pid(gas_type_pid.PID_GAS_TYPE_C2H4O));
            Assert.Equal("TEP", cdc_helper.get_gas_name_pid(gas_type_pid.PID_GAS_TYPE_C6H15P03));
            Assert.Equal("其他气体", cdc_helper.get_gas_name_pid((gas_type_pid)255));
            Assert.Equal("%LEL", cdc_helper.get_gas_unit(gas_unit.GAS_UNIT_LEL));
            Assert.Equal("PPM", cdc_helper.get_gas_unit((gas_unit)99));
        }

        /// <summary>
        /// `decode` swaps the instance's handler for one that records every notified type in order,
        /// so a test sees both what was stored and what was announced.
        /// </summary>
        static List<dev_cmd_type> decode(cdc_instance instance, byte[] mess)
        {
            List<dev_cmd_type> calls = new List<dev_cmd_type>();
            instance.handler = calls.Add;
            cdc_helper.decode_ctrl_cmd_packet(ref instance, mess, mess.Length);
            return calls;
        }

        /// <summary>
        /// For each row, a reply of `type` with `hex` as its body, zero-padded to `pad_to` bytes
        /// when that is larger, must notify `notified` and leave `property` matching `expected`.
        /// Several rows show the notified type differing from the reply type, such as
        /// SEN_CMD_GET_SEN_STATE reported as DEV_CMD_GET_SEN_STATE.
        /// </summary>
        [Theory]
        // 文本信息
        [InlineData(dev_cmd_type.OTA_CMD_GET_BOOT_VER, "56312E302E3300", 0, dev_cmd_type.OTA_CMD_GET_BOOT_VER, "boot_ver", "V1.0.3")]
        [InlineData(dev_cmd_type.OTA_CMD_GET_VBATT, "0E74", 0, dev_cmd_type.OTA_CMD_GET_VBATT, "vbat", "3.70")]
        [InlineData(dev_cmd_type.OTA_CMD_GET_OTA_INFO, "", 128, dev_cmd_type.OTA_CMD_GET_OTA_INFO, "ota_info", "校验失败")]
        [InlineData(dev_cmd_type.OTA_CMD_GET_FONT_INFO, "", 50, dev_cmd_type.OTA_CMD_GET_FONT_INFO, "font_info", "校验失败")]
        // 设备状态 42/44/135 字节
        [InlineData(dev_cmd_type.DEV_CMD_GET_DEV_STATE, DEV_STATE_42, 0, dev_cmd_type.DEV_CMD_GET_DEV_STATE, "dev_state", "电压：3.70V")]
        [InlineData(dev_cmd_type.DEV_CMD_GET_DEV_STATE, DEV_STATE_42 + "0800", 0, dev_cmd_type.DEV_CMD_GET_DEV_STATE, "dev_state", "基准电压(2.5V)：1.513V")]
        [InlineData(dev_cmd_type.DEV_CMD_GET_DEV_STATE, "190C0E0A1E00", 135, dev_cmd_type.DEV_CMD_GET_DEV_STATE, "dev_state", "采样泵状态：停止")]
        // 传感器状态与报警设置
        [InlineData(dev_cmd_type.SEN_CMD_GET_SEN_STATE, SEN_STATE_2, 0, dev_cmd_type.DEV_CMD_GET_SEN_STATE, "sen_state", "气体类型：硫化氢")]
        // 每通道带标定点温度（75 即 25℃）的两通道应答，通道 2 小数位为 1
        [InlineData(dev_cmd_type.SEN_CMD_GET_SEN_STATE, "020101000000320400004B02020001000A0200004B", 0, dev_cmd_type.DEV_CMD_GET_SEN_STATE, "sen_state", "气体浓度：1")]
        [InlineData(dev_cmd_type.ALM_CMD_GET_ALM_SET, "010101", 33, dev_cmd_type.DEV_CMD_GET_ALARM_STATE, "alarm_state", "低报：是")]
        // 历史记录、测量
        [InlineData(dev_cmd_type.HIS_CMD_GET_ITEM_CNT, "000A000500030014", 0, dev_cmd_type.HIS_CMD_GET_ITEM_CNT, "his_cnt", "10,5,3,20")]
        [InlineData(dev_cmd_type.HIS_CMD_GET_ITEM_DATA_2, "AA", 32, dev_cmd_type.HIS_CMD_GET_CAL_ITEM, "his_item", "AA-00")]
        [InlineData(dev_cmd_type.MEA_CMD_GET_PARAM, "010203", 0, dev_cmd_type.MEA_CMD_GET_PARAM, "mea_param", "01-02-03")]
        [InlineData(dev_cmd_type.MEA_CMD_GET_CNT, "00000100", 0, dev_cmd_type.MEA_CMD_GET_ITEM_COUNT, "mea_cnt", "256")]
        [InlineData(dev_cmd_type.MEA_CMD_GET_ITEM_DATA, "010203040506", 0, dev_cmd_type.MEA_CMD_GET_ITEM_DATA, "mea_data", "01-02-03-04-05-06")]
        // 文件
        [InlineData(dev_cmd_type.FIL_CMD_GET_FILE_LIST, "02" + NAME_A + NAME_B, 0, dev_cmd_type.FIL_CMD_GET_LIST, "file_list", "a.csv,b.csv")]
        [InlineData(dev_cmd_type.FIL_CMD_GET_FILE_INFO, "01000004002D0C0E0A1E00", 0, dev_cmd_type.FIL_CMD_GET_FILE_INFO, "file_info", "1024,2025/12/14 10:30:00")]
        [InlineData(dev_cmd_type.FIL_CMD_GET_DISK_INFO, "00001000000008000001", 0, dev_cmd_type.FIL_CMD_GET_DISK_INFO, "disk_info", "1048576,524288,1")]
        [InlineData(dev_cmd_type.FIL_CMD_GET_FILE_DATA, "04", 42, dev_cmd_type.FIL_CMD_GET_FILE_DATA, "file_data", "04-00")]
        // 原始数据
        [InlineData(dev_cmd_type.DEV_CMD_GET_SNAP, "0102030405", 0, dev_cmd_type.DEV_CMD_GET_SNAP, "snap_raw", "01-02-03-04-05")]
        [InlineData(dev_cmd_type.DEV_CMD_GET_MEMORY, "AB", 65, dev_cmd_type.DEV_CMD_GET_INFO, "dev_info", "AB-00")]
        [InlineData(dev_cmd_type.MEM_CMD_READ32, "0000000100000002", 0, dev_cmd_type.DEV_CMD_GET_MEMORY, "mem_data", "1,2")]
        [InlineData(dev_cmd_type.DEV_CMD_GET_CFG_ALL, "01", 391, dev_cmd_type.DEV_CMD_GET_CFG_ALL, "dev_cfg", "01-00")]
        [InlineData(dev_cmd_type.SEN_CMD_GET_CFG_ALL, "02", 79, dev_cmd_type.SEN_CMD_GET_CFG_ALL, "sen_cfg", "02-00")]
        [InlineData(dev_cmd_type.SEN_CMD_GET_INTERFACE, "03", 20, dev_cmd_type.SEN_CMD_GET_INTERFACE, "sen_interface", "03-00")]
        [InlineData(dev_cmd_type.SEN_CMD_SET_COMM_STATE, "0003", 0, dev_cmd_type.DEV_CMD_GET_CH_ALL, "ch_num", "3")]
        // 一字节结果
        [InlineData(dev_cmd_type.OTA_CMD_GET_VERIFY_RESULT, "01", 0, dev_cmd_type.OTA_CMD_REFRESH_OP_RESULT, "op_result", "True")]
        [InlineData(dev_cmd_type.DEV_CMD_SET_SLEEP, "00", 0, dev_cmd_type.OTA_CMD_REFRESH_OP_RESULT, "op_result", "False")]
        public void decode_stores_each_reply_and_notifies(dev_cmd_type type, string hex, int pad_to, dev_cmd_type notified, string property, string expected)
        {
            cdc_instance instance = new cdc_instance();
            byte[] body = bytes(hex, pad_to);
            List<dev_cmd_type> calls = decode(instance, frame(type, body));

            Assert.Contains(notified, calls);
            // The property is read by name, so one test body can cover every reply kind.
            object value = typeof(cdc_instance).GetProperty(property).GetValue(instance);
            if (value is byte[])
            {
                // Byte-array properties must hold the whole body, padding included, and begin with
                // the expected hex.
                Assert.Equal(body.Length, ((byte[])value).Length);
                Assert.StartsWith(expected, BitConverter.ToString((byte[])value));
            }
            else if (value is string && ((string)value).Contains(Environment.NewLine))
            {
                // Appending NewLine means `expected` must be a whole line's ending. For example,
                // 电压：3.70V matches, but 电压：3.7 would not.
                Assert.Contains(expected + Environment.NewLine, (string)value);
            }
            else
            {
                // Arrays are joined with commas. For example, 000A 0005 0003 0014 read as 16-bit
                // big-endian values gives 10,5,3,20.
                Assert.Equal(expected, value is Array ? string.Join(",", ((Array)value).Cast<object>()) : value.ToString());
            }
        }

        [Fact]
        public void his_item_notifies_four_kinds_and_adc_raw_none()
        {
            cdc_instance instance = new cdc_instance();
            // One 32-byte history item is reported as four kinds, in this order.
            Assert.Equal("HIS_CMD_GET_ALARM_ITEM,HIS_CMD_GET_ERROR_ITEM,HIS_CMD_GET_CAL_ITEM,HIS_CMD_GET_RUN_ITEM",
                string.Join(",", decode(instance, frame(dev_cmd_type.HIS_CMD_GET_ITEM_DATA, bytes("", 32)))));

            // 通道 2 掉线：采样值 100000；存 adc_raw 不通知
            Assert.Equal("DEV_CMD_GET_SEN_STATE", string.Join(",", decode(instance, frame(dev_cmd_type.SEN_CMD_GET_SEN_STATE, bytes(SEN_STATE_2.Remove(36) + "01")))));
            // The same instance is reused, and the offline second channel's sample is stored as
            // 100000 next to channel 1's 1024.
            Assert.Equal(new[] { 1024, 100000 }, instance.adc_raw);
        }

        [Fact]
        public void reply_with_bad_crc_wrong_length_or_cut_short_stores_nothing()
        {
            cdc_instance instance = new cdc_instance();
            // Byte 4 is the CRC low byte.
            byte[] bad_crc = frame(dev_cmd_type.OTA_CMD_GET_VBATT, bytes("0E74"));
            bad_crc[4] ^= 0xFF;
            // A 2-byte body makes a 10-byte frame, so keeping 9 bytes cuts off its last data byte.
            byte[] cut_short = frame(dev_cmd_type.OTA_CMD_GET_VBATT, bytes("0E74")).Take(9).ToArray();
            byte[] bad_header = frame(dev_cmd_type.OTA_CMD_GET_VBATT, bytes("0E74"));
            bad_header[0] = (byte)'X';

            Assert.Empty(decode(instance, bad_crc));
            Assert.Empty(decode(instance, cut_short));
            Assert.Empty(decode(instance, bad_header));
            // A 3-byte battery body and a 43-byte device state (between the accepted 42 and 44)
            // are both refused for their length.
            Assert.Empty(decode(instance, frame(dev_cmd_type.OTA_CMD_GET_VBATT, bytes("0E7400"))));
            Assert.Empty(decode(instance, frame(dev_cmd_type.DEV_CMD_GET_DEV_STATE, bytes("", 43))));
            // None of the five rejected replies may leave a value behind.
            Assert.Null(instance.vbat);
            Assert.Null(instance.dev_state);
        }
    }
}
