/*
 * Builds and parses framed command packets for a byte link and turns the decoded fields into
 * display text. gen_ctrl_cmd_packet shapes a body for each command, puts the command byte and a
 * two-byte big-endian body length in front of it, runs get_crc16 over those bytes, and prefixes
 * the ASCII marker 'CMD' plus the CRC. decode_ctrl_cmd_packet undoes that frame, checks the same
 * CRC, and then switches on the command byte to fill one field of a cdc_instance passed by
 * reference. get_uint32_from_byte, GetTime, convert_to_hex and the gas name and unit lookups
 * support the decoder. get_disp_val is a standalone scaling helper, and the class keeps no state
 * of its own.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace data_export_tool
{
    ///////////////////////////////////////////////////////
    /// 通信协议与数据结构定义
    ///////////////////////////////////////////////////////
   public class cdc_helper
    {
        /// <summary>
        /// 绕包命令帧
        /// </summary>
        public static byte[] gen_ctrl_cmd_packet(dev_cmd_type type, uint cur_sz, byte[] dat)
        {
            // The body is collected here and sent out unframed. Later steps wrap it as type,
            // length and body, then put 'CMD' and the CRC in front.
            List<byte> mess_body = new List<byte>();

            // Each command has its own rule for the body. Some commands never carry one, some copy
            // dat as it is, and some copy dat only when it has an exact length. A null or
            // wrong-length dat in a length-checked case is not rejected: the switch leaves the
            // body empty and a frame with a zero length field is still built and returned.
            switch (type)
            {
                // These commands are pure queries. Any dat passed with them is ignored and the
                // frame carries a length of 0.
                case dev_cmd_type.DEV_CMD_GET_BOOT_VER:
                case dev_cmd_type.DEV_CMD_GET_APP_INFO:
                case dev_cmd_type.DEV_CMD_GET_VBATT:
                case dev_cmd_type.DEV_CMD_GET_MEMORY:
                case dev_cmd_type.DEV_CMD_GET_DEV_STATE:
                case dev_cmd_type.DEV_CMD_SET_SLEEP:
                case dev_cmd_type.DEV_CMD_SET_WAKEUP:
                case dev_cmd_type.DEV_CMD_SET_ADJUST_START:
                case dev_cmd_type.DEV_CMD_SET_ADJUST_END:
                case dev_cmd_type.SEN_CMD_GET_SEN_STATE:
                case dev_cmd_type.SEN_CMD_GET_CFG_ALL:
                case dev_cmd_type.SEN_CMD_GET_INTERFACE:
                case dev_cmd_type.ALM_CMD_GET_ALM_STATE:
                case dev_cmd_type.FIL_CMD_GET_FILE_INFO:
                case dev_cmd_type.FIL_CMD_GET_FILE_DATA:
                    break;
                // The snapshot request carries a single selector byte. Any other length, or null,
                // sends the request with an empty body.
                case dev_cmd_type.DEV_CMD_GET_SNAP:
                    if (dat == null || dat.Length != 1)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // The OTA queries copy dat unchecked. List.AddRange throws ArgumentNullException
                // on null, so callers must pass at least an empty array here. An empty array gives
                // a zero-length body.
                case dev_cmd_type.OTA_CMD_GET_BOOT_VER:
                case dev_cmd_type.OTA_CMD_GET_OTA_INFO:
                case dev_cmd_type.OTA_CMD_GET_APP_INFO:
                case dev_cmd_type.OTA_CMD_GET_FONT_INFO:
                case dev_cmd_type.OTA_CMD_GET_RES_INFO:
                case dev_cmd_type.OTA_CMD_GET_VERIFY_RESULT:
                case dev_cmd_type.OTA_CMD_GET_VBATT:
                    mess_body.AddRange(dat);
                    break;
                // The bin-info payload goes out exactly as the caller laid it out. As above, dat
                // must not be null.
                case dev_cmd_type.OTA_CMD_SET_BIN_INFO:
                    mess_body.AddRange(dat);
                    break;
                // The data chunk body is a 4-byte offset, a 4-byte chunk length, the chunk itself,
                // and a 2-byte CRC of all of these. For example, cur_sz 0x00012345 is written as
                // 00 01 23 45.
                case dev_cmd_type.OTA_CMD_SET_SEND_DATA:
                    mess_body.Add((byte)(cur_sz / 0x1000000));
                    mess_body.Add((byte)((cur_sz % 0x1000000) / 0x10000));
                    mess_body.Add((byte)((cur_sz % 0x10000) / 0x100));
                    mess_body.Add((byte)(cur_sz % 0x100));
                    // The chunk length is written big-endian in the same way as the offset, so a
                    // 256-byte chunk becomes 00 00 01 00. A null dat throws here, because
                    // dat.Length is read before anything else checks it.
                    mess_body.Add((byte)(dat.Length / 0x1000000));
                    mess_body.Add((byte)((dat.Length % 0x1000000) / 0x10000));
                    mess_body.Add((byte)((dat.Length % 0x10000) / 0x100));
                    mess_body.Add((byte)(dat.Length % 0x100));
                    // The chunk is appended before the inner CRC is taken, so the CRC covers the
                    // offset, the length and the data together.
                    mess_body.AddRange(dat);
                    // This inner CRC protects only the data chunk body. The outer frame CRC taken
                    // below covers it again, together with the type and length bytes.
                    byte[] buf = mess_body.ToArray();
                    ushort data_crc = get_crc16(buf, buf.Length);
                    // The high byte of get_crc16's result goes first, the same order the outer
                    // frame uses for its own CRC.
                    mess_body.Add((byte)(data_crc / 0x100));
                    mess_body.Add((byte)(data_crc % 0x100));
                    break;
                // These commands pass caller-built parameters straight through, with no length
                // check. dat must be non-null, because AddRange throws on null.
                case dev_cmd_type.FIL_CMD_GET_FILE_ENTRY:
                case dev_cmd_type.MEM_CMD_READ32:
                case dev_cmd_type.MEM_CMD_READ16:
                case dev_cmd_type.MEM_CMD_READ8:
                case dev_cmd_type.MEM_CMD_READ_SRAM:
                case dev_cmd_type.SEN_CMD_SET_PARAM:
                    mess_body.AddRange(dat);
                    break;
                // A 32-bit write must supply exactly 12 bytes. The layout of those bytes is the
                // caller's business, since this code only checks the count.
                case dev_cmd_type.MEM_CMD_WRITE32:
                    if (dat == null || dat.Length != 12)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // The 16-bit write requires exactly 6 bytes and the 8-bit write below requires
                // exactly 5. Any other size leaves the body empty.
                case dev_cmd_type.MEM_CMD_WRITE16:
                    if (dat == null || dat.Length != 6)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                case dev_cmd_type.MEM_CMD_WRITE8:
                    if (dat == null || dat.Length != 5)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // The next three cases each need exactly 4 bytes. They are still written out one
                // by one, so each count can be changed on its own.
                case dev_cmd_type.MEM_CMD_FPGA_W:
                    if (dat == null || dat.Length != 4)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                case dev_cmd_type.SEN_CMD_WRITE_CMD:
                    if (dat == null || dat.Length != 4)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // A flash write frame must carry exactly 267 bytes. That gives a length field of
                // 0x01 0x0B.
                case dev_cmd_type.SEN_CMD_FLASH_W:
                    if (dat == null || dat.Length != 267)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                case dev_cmd_type.SEN_CMD_FLASH_E:
                    if (dat == null || dat.Length != 4)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // The measurement item request needs a 6-byte selector.
                case dev_cmd_type.MEA_CMD_GET_ITEM_DATA:
                    if (dat == null || dat.Length != 6)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // These measurement and history commands never send a body, even when dat is
                // supplied. The replies to several of them are decoded further down.
                case dev_cmd_type.MEA_CMD_GET_PARAM:
                case dev_cmd_type.MEA_CMD_GET_CNT:
                case dev_cmd_type.HIS_CMD_GET_ITEM_CNT:
                case dev_cmd_type.HIS_CMD_SET_ITEM_CNT:
                case dev_cmd_type.HIS_CMD_GET_ITEM_DATA:
                    break;
                // The measurement parameter set needs exactly 3 bytes, and the electrode set below
                // needs exactly 9.
                case dev_cmd_type.MEA_CMD_SET_PARAM:
                    if (dat == null || dat.Length != 3)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                case dev_cmd_type.SEN_CMD_SET_ELECTRODE:
                    if (dat == null || dat.Length != 9)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // The file name and size requests take a single index byte, which must be 0 to 3.
                // An index of 4, for example, sends the request with an empty body.
                case dev_cmd_type.FIL_CMD_GET_FILE_NAME:
                case dev_cmd_type.FIL_CMD_GET_FILE_SIZE:
                    if (dat == null || dat.Length != 1 || dat[0] > 3)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // The config data write needs exactly 32 bytes, and the file send below needs
                // exactly 7.
                case dev_cmd_type.FIL_CMD_SET_CONFIG_DAT:
                    if (dat == null || dat.Length != 32)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                case dev_cmd_type.FIL_CMD_SET_SEND_DATA:
                    if (dat == null || dat.Length != 7)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // These four alarm commands all require a 4-byte argument.
                case dev_cmd_type.ALM_CMD_GET_ALM_SET:
                case dev_cmd_type.ALM_CMD_GET_ALM_SET_LOC:
                case dev_cmd_type.ALM_CMD_SET_SILENCE:
                case dev_cmd_type.ALM_CMD_RESET:
                    if (dat == null || dat.Length != 4)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // These two commands take a 2-byte argument.
                case dev_cmd_type.ALM_CMD_GET_ALM_SET_GLB:
                case dev_cmd_type.DEV_CMD_SET_COMM_STATE:
                    if (dat == null || dat.Length != 2)
                    {
                        break;
                    }
                    mess_body.AddRange(dat);
                    break;
                // Commands not listed above, including FIL_CMD_GET_FILE_LIST and
                // FIL_CMD_SET_FILE_DATA, get no body. They are still framed and returned.
                default:
                    break;
            }

            // ToArray always returns an array, possibly empty. The null test further down
            // therefore always passes, and only the length test matters.
            byte[] body = mess_body.ToArray();

            // This inner list is exactly the span the CRC covers: command byte, length high,
            // length low, then the body. decode_ctrl_cmd_packet checks the same span, starting at
            // offset 5 of a received frame.
            List<byte> mess = new List<byte>();
            // The command code takes one byte, so the code sits at offset 5 of the finished frame.
            mess.Add((byte)type);
            // The length is a big-endian 16-bit count. A 267-byte body gives 0x01 and 0x0B.
            // Lengths of 65536 or more would wrap, because of the modulo.
            mess.Add((byte)((body.Length % 0x10000) / 0x100));
            mess.Add((byte)(body.Length % 0x100));
            if (body != null && body.Length > 0)
            {
                mess.AddRange(body);
            }

            // The CRC has to be taken before the marker bytes are added, because the marker and
            // the CRC field itself are not part of the protected span.
            byte[] crc_data = mess.ToArray();

            /// CRC校验
            ushort crc = get_crc16(crc_data, crc_data.Length);
          
            // The list is rebuilt so that the finished frame reads 'C' 'M' 'D', CRC high, CRC low,
            // then the protected span. For a body-less query the frame is 8 bytes long.
            mess = new List<byte>();
            mess.Add((byte)'C');
            mess.Add((byte)'M');
            mess.Add((byte)'D');
            // The CRC is written high byte first. Because get_crc16 already swaps its bytes, the
            // low byte of the raw CRC register goes out first.
            mess.Add((byte)(crc / 0x100));
            mess.Add((byte)(crc % 0x100));
            mess.AddRange(crc_data);

            // The caller gets a fresh array it owns. Nothing is cached between calls.
            return mess.ToArray();
        }

        /// <summary>
        /// Reads four bytes starting at idx as a big-endian unsigned integer. Bytes 12 34 56 78
        /// give 0x12345678. If the array is null or fewer than four bytes remain from idx, the
        /// result is 0, which looks the same as a real zero value.
        /// </summary>
        public static uint get_uint32_from_byte(byte[] dat, int idx)
        {
            if (dat == null || idx + 4 > dat.Length)
            {
                return 0;
            }

            // Each byte is scaled by its place value and the parts are summed. With a leading byte
            // of 0x80 or above, the int product wraps in the default unchecked context, and the
            // cast to uint restores the intended bits.
            return (uint)((dat[idx]) * 0x1000000) + (uint)((dat[idx + 1]) * 0x10000) + (uint)((dat[idx + 2]) * 0x00100) + (uint)(dat[idx + 3]);
        }

        /// <summary>
        /// Computes a 16-bit CRC over the first len bytes, using the reflected polynomial 0xA001
        /// and a start value of 0xFFFF, as in CRC-16/MODBUS. A len above data.Length throws
        /// IndexOutOfRangeException. A len of zero or less skips the loop and returns 0xFFFF.
        /// </summary>
        public static ushort get_crc16(byte[] data, int len)
        {
            ushort wCrc = 0xFFFF;
            for (uint i = 0; i < len; i++)
            {
                // Each byte is folded into the low end of the register. The following eight shifts
                // then process its bits least significant first, which is the reflected form of
                // the algorithm.
                wCrc ^= data[i];
                for (uint j = 0; j < 8; j++)
                {
                    // The bit about to be shifted out decides whether the polynomial is XORed in
                    // after the shift.
                    ushort bit = (ushort)(wCrc & 0x01);
                    wCrc >>= 1;
                    if (bit > 0)
                        wCrc ^= 0xA001;
                }
            }
            // The two bytes are swapped before returning. If the register ends at 0x1234, the
            // result is 0x3412, and the frame writers then emit 0x34 before 0x12. Both the encoder
            // and decoder compare against this swapped value, so they agree.
            wCrc = (ushort)(((wCrc & 0xff00) >> 8) | ((wCrc & 0xff) << 8));
            return wCrc;
        }

        /// <summary>
        /// Scales a raw reading by a count of decimal places: raw 1234 with dec 2 gives 12.34, and
        /// with dec 0 it gives 1234. A raw value above 10000 or a dec above 3 returns 0, which
        /// cannot be told apart from a true zero reading.
        /// </summary>
        public static double get_disp_val(ushort disp_raw, byte dec)
        {
            if (disp_raw > 10000 || dec > 3)
            {
                return 0;
            }
            // Five divisors are listed, but the guard above caps dec at 3, so only the first four
            // are ever used.
            double[] e = { 1, 10, 100, 1000, 10000 };
            return disp_raw / e[dec];
        }

        /// <summary>
        /// Turns a count of seconds into a DateTime, counted from 1970-01-01 as interpreted through
        /// the current time zone.
        /// </summary>
        public static DateTime GetTime(long TimeStamp)   
        {   
            // 28800 seconds are added to every timestamp before the conversion. A timestamp of 0
            // therefore lands 8 hours after the converted start value.
            TimeStamp += 8*3600;
           
            // The start value comes from the obsolete TimeZone API, so the result depends on the
            // zone settings of the machine running this code.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // One second is 10,000,000 ticks, which is where the multiplier comes from.
            return dtStart.AddTicks(TimeStamp * 10000000);
        } 

        /// <summary>
        /// 字符串转16进制数组
        /// </summary>
        public static bool convert_to_hex(string hex_str, out byte[] ret)
        {
            // Parses pairs of hexadecimal characters into bytes; for example, "5F3A" gives { 0x5F,
            // 0x3A }. A null or empty string returns false with ret set to null, and every other
            // string returns true or throws.
            if (hex_str == null || hex_str.Length < 1)
            {
                ret = null;
                return false;
            }

            // The output has half as many bytes as the input has characters, so each byte comes
            // from one two-character pair.
            ret = new byte[hex_str.Length / 2];
            for (int i = 0; i < hex_str.Length; i += 2)
            {
                // Convert.ToByte with base 16 accepts upper or lower case digits but throws
                // FormatException on any other character. With an odd-length string, Substring
                // throws ArgumentOutOfRangeException on the last single character.
                ret[i / 2] = Convert.ToByte(hex_str.Substring(i, 2), 16);
            }

            return true;
        }

        /// <summary>
        /// Maps a gas_type code to the Chinese display name shown in the decoded channel text.
        /// Codes not listed fall through to the same name as GAS_TYPE_UNKNOWN, so an unexpected
        /// byte from a packet never throws here.
        /// </summary>
        public static string get_gas_name(gas_type type_id)
        {
            switch (type_id)
            {
                case gas_type.GAS_TYPE_UNKNOWN:
                    return "其他气体";
                case gas_type.GAS_TYPE_CO:
                    return "一氧化碳";
                case gas_type.GAS_TYPE_H2S:
                    return "硫化氢";
                case gas_type.GAS_TYPE_SO2:
                    return "二氧化硫";
                case gas_type.GAS_TYPE_NO2:
                    return "二氧化氮";
                case gas_type.GAS_TYPE_CL2:
                    return "氯气";
                case gas_type.GAS_TYPE_CLO2:
                    return "二氧化氯";
                case gas_type.GAS_TYPE_HCN:
                    return "氰化氢";
                case gas_type.GAS_TYPE_PH3:
                    return "磷化氢";
                case gas_type.GAS_TYPE_H2:
                    return "氢气";
                case gas_type.GAS_TYPE_CO2:
                    return "二氧化碳";
                case gas_type.GAS_TYPE_HF:
                    return "氟化氢";
                case gas_type.GAS_TYPE_NO:
                    return "一氧化氮";
                case gas_type.GAS_TYPE_NH3:
                    return "氨气";
                case gas_type.GAS_TYPE_HCL:
                    return "氯化氢";
                case gas_type.GAS_TYPE_CH4O:
                    return "甲醇";
                case gas_type.GAS_TYPE_C7H8:
                    return "甲苯";
                case gas_type.GAS_TYPE_BR2:
                    return "溴气";
                case gas_type.GAS_TYPE_COCL2:
                    return "光气";
                case gas_type.GAS_TYPE_O3:
                    return "臭氧";
                case gas_type.GAS_TYPE_O2:
                    return "氧气";
                case gas_type.GAS_TYPE_CH4:
                    return "甲烷";
                case gas_type.GAS_TYPE_EX:
                    return "可燃气体";
                case gas_type.GAS_TYPE_ETO:
                    return "环氧乙烷";
                case gas_type.GAS_TYPE_CH2CHCL:
                    return "氯乙烯";
                case gas_type.GAS_TYPE_N2H4:
                    return "联氨";
                case gas_type.GAS_TYPE_CH2CHCN:
                    return "丙烯腈";
                case gas_type.GAS_TYPE_CHOOH:
                    return "甲酸";
                case gas_type.GAS_TYPE_HBR:
                    return "溴化氢";
                case gas_type.GAS_TYPE_CH2O:
                    return "甲醛";
                case gas_type.GAS_TYPE_CH4S:
                    return "甲硫醇";
                case gas_type.GAS_TYPE_C2H5OH:
                    return "乙醇";
                case gas_type.GAS_TYPE_C4H8:
                    return "丁烯";
                // GAS_TYPE_C2H3CL returns the same name as GAS_TYPE_CH2CHCL above, so these two
                // codes cannot be told apart by their display text.
                case gas_type.GAS_TYPE_C2H3CL:
                    return "氯乙烯";
                case gas_type.GAS_TYPE_C2H4:
                    return "乙烯";
                case gas_type.GAS_TYPE_C3H8:
                    return "丙烷";
                case gas_type.GAS_TYPE_C2H2:
                    return "乙炔";
                case gas_type.GAS_TYPE_VOC:
                    return "挥发性有机物";
                case gas_type.GAS_TYPE_F2:
                    return "氟气";
                case gas_type.GAS_TYPE_NOX:
                    return "氮氧化物";
                case gas_type.GAS_TYPE_C6H6:
                    return "苯";
                case gas_type.GAS_TYPE_C8H10:
                    return "二甲苯";
                case gas_type.GAS_TYPE_CH2CL2:
                    return "二氯甲烷";
                case gas_type.GAS_TYPE_H2SO4:
                    return "硫酸雾";
                case gas_type.GAS_TYPE_C4H10:
                    return "异丁烷";
                case gas_type.GAS_TYPE_AsH3:
                    return "砷化氢";
                case gas_type.GAS_TYPE_C2H4O2:
                    return "乙酸";
                case gas_type.GAS_TYPE_C3H40:
                    return "丙烯醛";
                case gas_type.GAS_TYPE_N2:
                    return "氮气";
                case gas_type.GAS_TYPE_C3H8O:
                    return "异丙醇";
                // The five user slots get fixed numbered labels rather than any configured name.
                case gas_type.GAS_TYPE_USER1:
                    return "自定义1";
                case gas_type.GAS_TYPE_USER2:
                    return "自定义2";
                case gas_type.GAS_TYPE_USER3:
                    return "自定义3";
                case gas_type.GAS_TYPE_USER4:
                    return "自定义4";
                case gas_type.GAS_TYPE_USER5:
                    return "自定义5";
                // The PID entry here only gives a generic label. The specific compound names live
                // in get_gas_name_pid, which uses its own gas_type_pid code space.
                case gas_type.GAS_TYPE_PID:
                    return "PID类型";
                // Unlisted values return the unknown-gas name instead of throwing. That includes
                // casts from bytes that match no enum member.
                default:
                    return "其他气体";
            }
        }

        /// <summary>
        /// Maps a gas_type_pid code to its Chinese compound name. This enum is separate from
        /// gas_type, so the same byte value can name different gases in the two lookups. As in
        /// get_gas_name, unknown codes return the generic unknown-gas name.
        /// </summary>
        public static string get_gas_name_pid(gas_type_pid type_id)
        {
            switch (type_id)
            {
                // The unknown member of gas_type_pid is mapped to the same name as the default
                // branch.
                case gas_type_pid.GAS_TYPE_UNKNOWN:
                    return "其他气体";
                case gas_type_pid.PID_GAS_TYPE_C2H4O:
                    return "环氧乙烷";
                case gas_type_pid.PID_GAS_TYPE_C2H4O2:
                    return "乙酸";
                case gas_type_pid.PID_GAS_TYPE_C3H6O:
                    return "丙酮";
                case gas_type_pid.PID_GAS_TYPE_C3H4O:
                    return "丙烯醛";
                case gas_type_pid.PID_GAS_TYPE_C3H4O2:
                    return "丙烯酸";
                case gas_type_pid.PID_GAS_TYPE_C3H6O_1:
                    return "烯丙醇";
                case gas_type_pid.PID_GAS_TYPE_C3H5Cl:
                    return "3-氯丙烯";
                case gas_type_pid.PID_GAS_TYPE_H3N:
                    return "氨气";
                case gas_type_pid.PID_GAS_TYPE_C7H14O2:
                    return "乙酸戊酯";
                case gas_type_pid.PID_GAS_TYPE_C5H12O:
                    return "戊烷基醇";
                case gas_type_pid.PID_GAS_TYPE_C6H7N:
                    return "苯胺";
                case gas_type_pid.PID_GAS_TYPE_C7H8O:
                    return "茴香醚";
                // The NEVER_ members map to mixtures and fuels that have no single formula. Their
                // names are returned like any other entry.
                case gas_type_pid.PID_GAS_TYPE_NEVER_1:
                    return "石油沥青";
                case gas_type_pid.PID_GAS_TYPE_C7H6O:
                    return "苯甲醛";
                case gas_type_pid.PID_GAS_TYPE_C6H6:
                    return "苯";
                case gas_type_pid.PID_GAS_TYPE_C6H5SH:
                    return "硫醇";
                case gas_type_pid.PID_GAS_TYPE_C7H5N:
                    return "苯甲腈";
                case gas_type_pid.PID_GAS_TYPE_C7H8O_1:
                    return "苯甲醇";
                case gas_type_pid.PID_GAS_TYPE_C7H7Cl:
                    return "氯化苄";
                case gas_type_pid.PID_GAS_TYPE_C8H8O2:
                    return "苯甲酸甲酯";
                case gas_type_pid.PID_GAS_TYPE_C12H10:
                    return "联苯基";
                case gas_type_pid.PID_GAS_TYPE_C6H10O3:
                    return "  二环氧丙基醚";
                case gas_type_pid.PID_GAS_TYPE_C6H5Br:
                    return "溴苯";
                case gas_type_pid.PID_GAS_TYPE_C2H5Br:
                    return "溴乙烷";
                case gas_type_pid.PID_GAS_TYPE_C3H7OBr:
                    return "溴乙基甲基醚";
                case gas_type_pid.PID_GAS_TYPE_CHBr3:
                    return "三溴甲烷";
                case gas_type_pid.PID_GAS_TYPE_C3H7Br:
                    return "1-溴丙烷";
                case gas_type_pid.PID_GAS_TYPE_C4H6:
                    return "丁二烯";
                case gas_type_pid.PID_GAS_TYPE_C4H6O2:
                    return "丁二烯二环氧化物";
                case gas_type_pid.PID_GAS_TYPE_C4H10:
                    return "正丁烷";
                case gas_type_pid.PID_GAS_TYPE_C4H10O:
                    return "正丁醇";
                case gas_type_pid.PID_GAS_TYPE_C4H8:
                    return "丁烯";
                case gas_type_pid.PID_GAS_TYPE_C6H14O2:
                    return "丁氧基乙醇";
                case gas_type_pid.PID_GAS_TYPE_C6H12O2:
                    return "乙酸正丁酯";
                case gas_type_pid.PID_GAS_TYPE_C7H12O2:
                    return "丙烯酸正丁酯";
                case gas_type_pid.PID_GAS_TYPE_C4H10S:
                    return "丁硫醇";
                case gas_type_pid.PID_GAS_TYPE_C4H11N:
                    return "2-丁胺";
                case gas_type_pid.PID_GAS_TYPE_C4H11N_1:
                    return "丁胺";
                case gas_type_pid.PID_GAS_TYPE_C10H16:
                    return "莰烯";
                case gas_type_pid.PID_GAS_TYPE_CS2:
                    return "二硫化碳";
                case gas_type_pid.PID_GAS_TYPE_CBr4:
                    return "四溴甲烷";
                case gas_type_pid.PID_GAS_TYPE_ClO2:
                    return "二氧化氯";
                case gas_type_pid.PID_GAS_TYPE_C4H5Cl:
                    return "氯丁二烯";
                case gas_type_pid.PID_GAS_TYPE_C6H5Cl:
                    return "氯苯";
                case gas_type_pid.PID_GAS_TYPE_C2H5ClO:
                    return "2-氯乙醇";
                case gas_type_pid.PID_GAS_TYPE_C3H7ClO:
                    return "2-氯乙氧基甲烷";
                case gas_type_pid.PID_GAS_TYPE_C7H7Cl_1:
                    return "邻氯甲苯";
                case gas_type_pid.PID_GAS_TYPE_C7H7Cl_2:
                    return "对氯甲苯";
                case gas_type_pid.PID_GAS_TYPE_C2ClF3:
                    return "氟乙烯";
                case gas_type_pid.PID_GAS_TYPE_C7H8O_2:
                    return "间甲酚";
                case gas_type_pid.PID_GAS_TYPE_C7H8O_3:
                    return "邻甲酚";
                case gas_type_pid.PID_GAS_TYPE_C7H8O_4:
                    return "对甲酚";
                case gas_type_pid.PID_GAS_TYPE_C4H6O:
                    return "巴豆醛";
                case gas_type_pid.PID_GAS_TYPE_C9H12:
                    return "枯烯";
                case gas_type_pid.PID_GAS_TYPE_C6H12:
                    return "环己烷";
                case gas_type_pid.PID_GAS_TYPE_C6H12O:
                    return "环己醇";
                case gas_type_pid.PID_GAS_TYPE_C6H10O:
                    return "环己酮";
                case gas_type_pid.PID_GAS_TYPE_C6H10:
                    return "环己烯";
                case gas_type_pid.PID_GAS_TYPE_C6H13N:
                    return "环己胺";
                case gas_type_pid.PID_GAS_TYPE_C5H10:
                    return "环戊烷";
                case gas_type_pid.PID_GAS_TYPE_C10H22:
                    return "癸烷";
                case gas_type_pid.PID_GAS_TYPE_C6H12O2_1:
                    return "双丙酮醇";
                case gas_type_pid.PID_GAS_TYPE_CHBr2Cl:
                    return "溴氯甲烷";
                case gas_type_pid.PID_GAS_TYPE_C2H4Br2:
                    return "二溴乙烷";
                case gas_type_pid.PID_GAS_TYPE_C3H4Cl2:
                    return "2,3-二氯-1-丙烯";
                case gas_type_pid.PID_GAS_TYPE_C6H4Cl2:
                    return "邻二氯苯";
                case gas_type_pid.PID_GAS_TYPE_C2H2Cl2:
                    return "1,1‑二氯乙烯";
                case gas_type_pid.PID_GAS_TYPE_C2H2Cl2_1:
                    return "顺-1,2-二氯乙烯";
                case gas_type_pid.PID_GAS_TYPE_C2H2Cl2_2:
                    return "反-1,2-二氯乙烯";
                case gas_type_pid.PID_GAS_TYPE_C2H2Cl2_3:
                    return "1,2‑二氯乙烯";
                case gas_type_pid.PID_GAS_TYPE_CH2Cl2:
                    return "二氯甲烷";
                case gas_type_pid.PID_GAS_TYPE_C10H12:
                    return "二环戊二烯";
                case gas_type_pid.PID_GAS_TYPE_NEVER_2:
                    return "柴油机燃料";
                case gas_type_pid.PID_GAS_TYPE_C4H10O_1:
                    return "二乙醚";
                case gas_type_pid.PID_GAS_TYPE_C4H10S_1:
                    return "乙硫醚";
                case gas_type_pid.PID_GAS_TYPE_C4H11N_2:
                    return "二乙胺";
                case gas_type_pid.PID_GAS_TYPE_C6H15ON:
                    return "二乙氨基乙醇";
                case gas_type_pid.PID_GAS_TYPE_C8H16:
                    return "二异丁烯";
                case gas_type_pid.PID_GAS_TYPE_C6H14O:
                    return "二异丙醚";
                case gas_type_pid.PID_GAS_TYPE_C6H15N:
                    return "异丙胺";
                case gas_type_pid.PID_GAS_TYPE_C4H4O2:
                    return "双烯酮";
                case gas_type_pid.PID_GAS_TYPE_C3H8O2:
                    return "二甲氧基甲烷";
                case gas_type_pid.PID_GAS_TYPE_C8H16_1:
                    return "二甲基环己烷";
                case gas_type_pid.PID_GAS_TYPE_C2H6S2:
                    return "二甲基二硫";
                case gas_type_pid.PID_GAS_TYPE_C2H6O:
                    return "二甲醚";
                case gas_type_pid.PID_GAS_TYPE_C2H6S:
                    return "二甲硫";
                case gas_type_pid.PID_GAS_TYPE_C2H7N:
                    return "二甲胺";
                case gas_type_pid.PID_GAS_TYPE_C8H11N:
                    return "二甲基苯胺";
                case gas_type_pid.PID_GAS_TYPE_C4H11N_3:
                    return "二甲基乙胺";
                case gas_type_pid.PID_GAS_TYPE_C3H7NO:
                    return "二甲基甲酰胺";
                case gas_type_pid.PID_GAS_TYPE_C9H18O:
                    return "异戊酮";
                case gas_type_pid.PID_GAS_TYPE_C2H8N2:
                    return "偏二甲肼";
                case gas_type_pid.PID_GAS_TYPE_C4H8O2:
                    return "二氧杂环己烷";
                case gas_type_pid.PID_GAS_TYPE_C4H8O2_1:
                    return "二氧六环";
                case gas_type_pid.PID_GAS_TYPE_C12H10O:
                    return "二苯醚";
                case gas_type_pid.PID_GAS_TYPE_C10H10:
                    return "二乙烯基苯";
                case gas_type_pid.PID_GAS_TYPE_C3H5ClO:
                    return "表氯醇";
                case gas_type_pid.PID_GAS_TYPE_C6H12O2_2:
                    return "异丙基缩水甘油醚";
                case gas_type_pid.PID_GAS_TYPE_C2H6O_1:
                    return "乙醇";
                case gas_type_pid.PID_GAS_TYPE_C2H7NO:
                    return "乙醇胺";
                case gas_type_pid.PID_GAS_TYPE_C4H10O2:
                    return "乙氧基乙醇";
                case gas_type_pid.PID_GAS_TYPE_C5H10O3:
                    return "乳酸乙酯";
                case gas_type_pid.PID_GAS_TYPE_C4H8O2_2:
                    return "乙酸乙酯";
                case gas_type_pid.PID_GAS_TYPE_C5H8O2:
                    return "丙酸乙酯";
                case gas_type_pid.PID_GAS_TYPE_C2H7N_1:
                    return "乙胺";
                case gas_type_pid.PID_GAS_TYPE_C8H10:
                    return "苯乙酯";
                case gas_type_pid.PID_GAS_TYPE_C6H12O2_3:
                    return "丁酸乙酯";
                case gas_type_pid.PID_GAS_TYPE_C3H5O2Cl:
                    return "氯甲酸乙酯";
                case gas_type_pid.PID_GAS_TYPE_C3H6O2:
                    return "甲酸乙酯";
                case gas_type_pid.PID_GAS_TYPE_C11H20O2:
                    return "丙烯酸辛酯";
                case gas_type_pid.PID_GAS_TYPE_C2H6S_1:
                    return "乙硫醇";
                case gas_type_pid.PID_GAS_TYPE_C2H4:
                    return "乙烯";
                case gas_type_pid.PID_GAS_TYPE_C2H6O2:
                    return "乙烯乙二醇";
                case gas_type_pid.PID_GAS_TYPE_C2H4O_1:
                    return "乙撑氧";
                case gas_type_pid.PID_GAS_TYPE_C5H4O2:
                    return "糠醛";
                case gas_type_pid.PID_GAS_TYPE_C5H6O2:
                    return "糠醇";
                case gas_type_pid.PID_GAS_TYPE_NEVER_3:
                    return "汽油蒸汽";
                case gas_type_pid.PID_GAS_TYPE_NEVER_4:
                    return "汽油蒸汽92辛烷";
                case gas_type_pid.PID_GAS_TYPE_GeH4:
                    return "锗烷";
                case gas_type_pid.PID_GAS_TYPE_C5H8O2_1:
                    return "戊二醛";
                case gas_type_pid.PID_GAS_TYPE_C7H14O:
                    return "2-庚酮";
                case gas_type_pid.PID_GAS_TYPE_C7H14O_1:
                    return "3-庚酮";
                case gas_type_pid.PID_GAS_TYPE_C7H16:
                    return "正庚烷";
                case gas_type_pid.PID_GAS_TYPE_C6H12O_1:
                    return "2-己酮";
                case gas_type_pid.PID_GAS_TYPE_C6H14:
                    return "正己烷";
                case gas_type_pid.PID_GAS_TYPE_C6H12_1:
                    return "1-己烯";
                case gas_type_pid.PID_GAS_TYPE_H4N2:
                    return "联氨";
                case gas_type_pid.PID_GAS_TYPE_H2S:
                    return "硫化氢";
                case gas_type_pid.PID_GAS_TYPE_C6H6O2:
                    return "对苯二酚";
                case gas_type_pid.PID_GAS_TYPE_C4H11NO2:
                    return "二乙醇胺";
                case gas_type_pid.PID_GAS_TYPE_C9H8:
                    return "茚";
                case gas_type_pid.PID_GAS_TYPE_I2:
                    return "碘";
                case gas_type_pid.PID_GAS_TYPE_CHI3:
                    return "碘仿";
                case gas_type_pid.PID_GAS_TYPE_CH3I:
                    return "碘甲烷";
                case gas_type_pid.PID_GAS_TYPE_C7H14O2_1:
                    return "乙酸异戊酯";
                case gas_type_pid.PID_GAS_TYPE_C4H10_1:
                    return "异丁烷";
                case gas_type_pid.PID_GAS_TYPE_C4H10O_2:
                    return "丁醇";
                case gas_type_pid.PID_GAS_TYPE_C6H12O2_4:
                    return "乙酸异丁酯";
                case gas_type_pid.PID_GAS_TYPE_C7H12O2_1:
                    return "丙烯酸异丁酯";
                case gas_type_pid.PID_GAS_TYPE_C4H8_1:
                    return "异丁烯";
                case gas_type_pid.PID_GAS_TYPE_C4H8O_1:
                    return "丁醛";
                case gas_type_pid.PID_GAS_TYPE_C8H18:
                    return "异辛烷";
                case gas_type_pid.PID_GAS_TYPE_C8H18O:
                    return "异辛醇";
                case gas_type_pid.PID_GAS_TYPE_C5H12:
                    return "异戊烷";
                case gas_type_pid.PID_GAS_TYPE_C9H14O:
                    return "异佛尔酮";
                case gas_type_pid.PID_GAS_TYPE_C5H8:
                    return "异戊二烯";
                case gas_type_pid.PID_GAS_TYPE_C3H8O:
                    return "异丙醇";
                case gas_type_pid.PID_GAS_TYPE_C5H10O2:
                    return "乙酸异丙酯";
                case gas_type_pid.PID_GAS_TYPE_C4H7O2Cl:
                    return "氯甲酸异丙酯";
                case gas_type_pid.PID_GAS_TYPE_NEVER_5:
                    return "JP-4 喷射燃料";
                case gas_type_pid.PID_GAS_TYPE_NEVER_6:
                    return "JP-5 喷射燃料";
                case gas_type_pid.PID_GAS_TYPE_NEVER_7:
                    return "JP-8 喷射燃料";
                case gas_type_pid.PID_GAS_TYPE_NEVER_8:
                    return "C10-C16 煤油";
                case gas_type_pid.PID_GAS_TYPE_C2H2O:
                    return "乙烯酮";
                case gas_type_pid.PID_GAS_TYPE_C4H6O2_1:
                    return "甲基丙烯酸";
                case gas_type_pid.PID_GAS_TYPE_CH4O:
                    return "甲醇";
                case gas_type_pid.PID_GAS_TYPE_C3H8O2_1:
                    return "2-甲氧基乙醇";
                case gas_type_pid.PID_GAS_TYPE_C5H12O3:
                    return "二乙二醇单甲醚";
                case gas_type_pid.PID_GAS_TYPE_C6H14O3:
                    return "二丙二醇甲醚";
                case gas_type_pid.PID_GAS_TYPE_C4H10O2_1:
                    return "丙二醇单甲醚";
                case gas_type_pid.PID_GAS_TYPE_C6H12O3:
                    return "甲氧基丙醇乙酸酯";
                case gas_type_pid.PID_GAS_TYPE_C3H6O2_1:
                    return "乙酸甲酯";
                case gas_type_pid.PID_GAS_TYPE_C4H6O2_2:
                    return "丙烯酸甲酯";
                case gas_type_pid.PID_GAS_TYPE_CH3Br:
                    return "甲基溴";
                case gas_type_pid.PID_GAS_TYPE_C4H8O_2:
                    return "甲基乙基酮";
                case gas_type_pid.PID_GAS_TYPE_C6H12O_2:
                    return "MIBK";
                case gas_type_pid.PID_GAS_TYPE_C2H3NS:
                    return "甲基硫氰酸";
                case gas_type_pid.PID_GAS_TYPE_CH4S:
                    return "甲硫醇";
                case gas_type_pid.PID_GAS_TYPE_C5H8O2_2:
                    return "甲基丙烯酸甲酯";
                case gas_type_pid.PID_GAS_TYPE_C5H10O:
                    return "甲基丙基酮";
                case gas_type_pid.PID_GAS_TYPE_C2H6S_2:
                    return "二甲基硫醚";
                case gas_type_pid.PID_GAS_TYPE_C5H12O_1:
                    return "甲基叔丁基醚";
                case gas_type_pid.PID_GAS_TYPE_C4H8O_3:
                    return "异丁烯醇";
                case gas_type_pid.PID_GAS_TYPE_C5H9NO:
                    return "N-甲基吡咯烷酮";
                case gas_type_pid.PID_GAS_TYPE_C8H14O:
                    return "甲基庚烯酮";
                case gas_type_pid.PID_GAS_TYPE_CH5N:
                    return "甲胺";
                case gas_type_pid.PID_GAS_TYPE_C5H12O_2:
                    return "异戊醇";
                case gas_type_pid.PID_GAS_TYPE_C7H14:
                    return "甲基环己烷";
                case gas_type_pid.PID_GAS_TYPE_C7H14O_2:
                    return "甲基环己醇";
                case gas_type_pid.PID_GAS_TYPE_C7H12O:
                    return "甲基环己酮";
                case gas_type_pid.PID_GAS_TYPE_C8H16O:
                    return "戊基乙基酮";
                case gas_type_pid.PID_GAS_TYPE_C7H14O_3:
                    return "甲基异戊基酮";
                case gas_type_pid.PID_GAS_TYPE_CH6N2:
                    return "甲基联氨";
                case gas_type_pid.PID_GAS_TYPE_C6H10O_1:
                    return "甲基异丁烯基酮";
                case gas_type_pid.PID_GAS_TYPE_C6H14O_1:
                    return "MIBC";
                case gas_type_pid.PID_GAS_TYPE_C6H14O2_1:
                    return "己二醇";
                case gas_type_pid.PID_GAS_TYPE_C9H10:
                    return "甲基苯乙烯";
                case gas_type_pid.PID_GAS_TYPE_NEVER_9:
                    return "矿油精";
                case gas_type_pid.PID_GAS_TYPE_C10H8:
                    return "卫生球";
                case gas_type_pid.PID_GAS_TYPE_NO:
                    return "一氧化氮";
                case gas_type_pid.PID_GAS_TYPE_C6H6N2O2:
                    return "对硝基苯胺";
                case gas_type_pid.PID_GAS_TYPE_C6H5NO2:
                    return "硝基苯";
                case gas_type_pid.PID_GAS_TYPE_NCl3:
                    return "三氯化氮";
                case gas_type_pid.PID_GAS_TYPE_C9H20:
                    return "正壬烷";
                case gas_type_pid.PID_GAS_TYPE_C8H18_1:
                    return "正辛烷";
                case gas_type_pid.PID_GAS_TYPE_C8H16_2:
                    return "1-辛烯";
                case gas_type_pid.PID_GAS_TYPE_C4H10O3:
                    return "二甘醇";
                case gas_type_pid.PID_GAS_TYPE_C5H10O_1:
                    return "2-戊酮";
                case gas_type_pid.PID_GAS_TYPE_C5H10O_2:
                    return "3-戊酮";
                case gas_type_pid.PID_GAS_TYPE_C5H8O2_3:
                    return "乙酰丙酮";
                case gas_type_pid.PID_GAS_TYPE_C5H12_1:
                    return "正戊烷";
                case gas_type_pid.PID_GAS_TYPE_C6H6O:
                    return "石碳酸";
                case gas_type_pid.PID_GAS_TYPE_C9H10_1:
                    return "2-丙烯苯";
                case gas_type_pid.PID_GAS_TYPE_C9H10O2:
                    return "苯基缩水甘油醚";
                case gas_type_pid.PID_GAS_TYPE_C6H8N2:
                    return "对苯二胺";
                case gas_type_pid.PID_GAS_TYPE_C6H7N_1:
                    return "3-甲基吡啶";
                case gas_type_pid.PID_GAS_TYPE_C10H16_1:
                    return "α-蒎烯";
                case gas_type_pid.PID_GAS_TYPE_C10H16_2:
                    return "β-蒎烯";
                case gas_type_pid.PID_GAS_TYPE_C5H8_1:
                    return "戊间二烯";
                case gas_type_pid.PID_GAS_TYPE_C3H8O_1:
                    return "正丙醇";
                case gas_type_pid.PID_GAS_TYPE_C3H8O2_2:
                    return "1,2-丙二醇";
                case gas_type_pid.PID_GAS_TYPE_C3H6:
                    return "丙烯";
                case gas_type_pid.PID_GAS_TYPE_C3H6O_2:
                    return "乙醛";
                case gas_type_pid.PID_GAS_TYPE_C3H6O2_2:
                    return "丙烯酸酯";
                case gas_type_pid.PID_GAS_TYPE_C5H10O2_1:
                    return "乙酸正丙酯";
                case gas_type_pid.PID_GAS_TYPE_C3H6O_3:
                    return "环氧丙烷";
                case gas_type_pid.PID_GAS_TYPE_C3H7N:
                    return "丙烯亚胺";
                case gas_type_pid.PID_GAS_TYPE_C5H5N:
                    return "吡啶";
                case gas_type_pid.PID_GAS_TYPE_C5H6N2:
                    return "2-氨基吡啶";
                case gas_type_pid.PID_GAS_TYPE_C8H8:
                    return "苯乙烯";
                case gas_type_pid.PID_GAS_TYPE_C10H16_3:
                    return "异松油烯";
                case gas_type_pid.PID_GAS_TYPE_C2H2Br4:
                    return "四溴乙烷";
                case gas_type_pid.PID_GAS_TYPE_C2Cl4:
                    return "四氯乙烯";
                case gas_type_pid.PID_GAS_TYPE_C2F4:
                    return "四氟乙烯";
                case gas_type_pid.PID_GAS_TYPE_C4H8O_4:
                    return "四氢呋喃";
                case gas_type_pid.PID_GAS_TYPE_C7H8_1:
                    return "甲苯";
                case gas_type_pid.PID_GAS_TYPE_C9H6N2O2:
                    return "TDI";
                case gas_type_pid.PID_GAS_TYPE_C12H27N:
                    return "三丁胺";
                case gas_type_pid.PID_GAS_TYPE_C6H3Cl3:
                    return "三氯苯";
                case gas_type_pid.PID_GAS_TYPE_C2HCl3:
                    return "三氯乙烯";
                case gas_type_pid.PID_GAS_TYPE_C6H15N_1:
                    return "三乙胺";
                case gas_type_pid.PID_GAS_TYPE_C9H12_2:
                    return "三甲基苯混合物";
                case gas_type_pid.PID_GAS_TYPE_C9H12_3:
                    return "均三甲苯";
                case gas_type_pid.PID_GAS_TYPE_C10H16_4:
                    return "松萜";
                case gas_type_pid.PID_GAS_TYPE_NEVER_10:
                    return "TVOC";
                case gas_type_pid.PID_GAS_TYPE_C11H24:
                    return "十一烷";
                case gas_type_pid.PID_GAS_TYPE_C4H6O2_3:
                    return "醋酸乙烯";
                case gas_type_pid.PID_GAS_TYPE_C2H3Br:
                    return "乙烯基溴";
                case gas_type_pid.PID_GAS_TYPE_C2H3Cl:
                    return "乙烯基氯";
                case gas_type_pid.PID_GAS_TYPE_C6H9NO:
                    return "NVP";
                case gas_type_pid.PID_GAS_TYPE_C8H10_1:
                    return "混合二甲苯";
                case gas_type_pid.PID_GAS_TYPE_C8H10_2:
                    return "间二甲苯";
                case gas_type_pid.PID_GAS_TYPE_C8H10_3:
                    return "邻二甲苯";
                case gas_type_pid.PID_GAS_TYPE_C8H10_4:
                    return "对二甲苯";
                case gas_type_pid.PID_GAS_TYPE_AsH3_1:
                    return "胂";
                case gas_type_pid.PID_GAS_TYPE_C4H10PO2F:
                    return "沙林";
                case gas_type_pid.PID_GAS_TYPE_C7H16FO2P:
                    return "索曼";
                case gas_type_pid.PID_GAS_TYPE_C5H11PN202:
                    return "塔崩";
                case gas_type_pid.PID_GAS_TYPE_C11H26PNS02:
                    return "VX毒剂";
                case gas_type_pid.PID_GAS_TYPE_C7H14P02F:
                    return "GF毒剂";
                case gas_type_pid.PID_GAS_TYPE_C3H9P03:
                    return "DMMP";
                case gas_type_pid.PID_GAS_TYPE_C6H15P03:
                    return "TEP";
                // Any code not listed falls back to the unknown-gas name.
                default:
                    return "其他气体";
            }
        }

        /// <summary>
        /// Maps a gas_unit code to the unit suffix shown next to concentrations. Unlisted codes,
        /// including a zero or garbage byte, fall back to "PPM", the same as GAS_UNIT_PPM.
        /// </summary>
        public static string get_gas_unit(gas_unit unit_id)
        {
            switch (unit_id)
            {
                case gas_unit.GAS_UNIT_PPM:
                    return "PPM";
                case gas_unit.GAS_UNIT_VOL:
                    return "%VOL";
                case gas_unit.GAS_UNIT_LEL:
                    return "%LEL";
                case gas_unit.GAS_UNIT_MGM3:
                    return "mg/m3";
                case gas_unit.GAS_UNIT_UMOLMOL:
                    return "µmol/mol";
                case gas_unit.GAS_UNIT_KPPM:
                    return "KPPM";
                default:
                    return "PPM";
            }
        }

        /// <summary>
        /// Parses one received frame laid out as 'C' 'M' 'D', CRC (2), type (1), length (2), body.
        /// It writes only the instance field that matches the command type. A frame that fails the
        /// marker, length or CRC checks, or any body-size rule below, returns without touching any
        /// field, so earlier values stay in place. ref lets the updates reach the caller's variable
        /// even if cdc_instance is a value type.
        /// </summary>
        public static void decode_ctrl_cmd_packet(ref cdc_instance instance, byte[] mess, int mess_len)
        {
            // 0x43, 0x4D and 0x44 are the ASCII codes for 'C', 'M' and 'D', the marker
            // gen_ctrl_cmd_packet writes. mess must hold at least three bytes before this line
            // reads it.
            if (mess[0] != 0x43 || mess[1] != 0x4D || mess[2] != 0x44)
            {
                return;
            }

            // This check only rejects frames of four bytes or fewer. The next lines read up to
            // index 7, so mess itself must be at least 8 bytes long.
            if (mess_len <= 4)
            {
                return;
            }

            // The body length is big-endian at offsets 6 and 7, the same order gen_ctrl_cmd_packet
            // writes it.
            ushort packet_len = (ushort)((mess[6]) * 0x100 + (mess[7]));
            // The received CRC is read high byte first and compared with get_crc16's byte-swapped
            // result, which matches how the encoder stored it.
            ushort rx_crc = (ushort)(mess[3] * 0x100 + mess[4]);

            // 8 is the size of the marker, CRC, type and length header. A 10-byte body needs
            // mess_len of at least 18. Any extra trailing bytes are ignored.
            if (packet_len + 8 > mess_len)
            {
                return;
            }

            // The CRC span starts at offset 5 and covers the type byte, both length bytes and the
            // body, which is packet_len + 3 bytes. That mirrors the span hashed by the encoder.
            byte[] crc_data = new byte[packet_len + 3];
            Array.Copy(mess, 5, crc_data, 0, packet_len + 3);
            if (get_crc16(crc_data, packet_len + 3) != rx_crc)
            {
                return;
            }

            // body is a copy of the payload starting at offset 8. Most cases below still index
            // mess directly, so their mess offsets are body offsets plus 8.
            byte[] body = new byte[packet_len];
            Array.Copy(mess, 8, body, 0, packet_len);

            // The command byte selects how the body is read. Bytes that match no listed case fall
            // to the default branch, which handles one-byte status replies.
            dev_cmd_type type = (dev_cmd_type)mess[5];
            switch (type)
            {
                // The boot version is free text of any non-zero length.
                case dev_cmd_type.OTA_CMD_GET_BOOT_VER:
                    if (packet_len < 1)
                    {
                        break;
                    }

                    byte[] boot_ver = new byte[packet_len];
                    Array.Copy(mess, 8, boot_ver, 0, packet_len);
                    // The text is decoded as UTF-8, then NUL padding is removed and surrounding
                    // whitespace is trimmed.
                    string ver_string = Encoding.UTF8.GetString(boot_ver);
                    ver_string = ver_string.Replace("\0", "").Trim();

                    instance.boot_ver = ver_string;
                    break;
                // The OTA image and application headers share one 128-byte layout (mess offsets):
                // key 8-9, info length 10, name length 11, version 12-15, image length 16-19, two
                // 32-bit version words 20-27, info CRC 28-29, file name from 30. The result text
                // goes to ota_info or app_info, depending on which command answered.
                case dev_cmd_type.OTA_CMD_GET_OTA_INFO:
                case dev_cmd_type.OTA_CMD_GET_APP_INFO:
                    if (packet_len != 128)
                    {
                        break;
                    }

                    // ota_key is later compared with a CRC of the 18 header bytes at offsets 10 to
                    // 27.
                    ushort ota_key = (ushort)((mess[8]) * 0x100 + (mess[9]));
                    uint ota_version = get_uint32_from_byte(mess, 12);
                    uint ota_length = get_uint32_from_byte(mess, 16);
                    uint ota_hw_version = get_uint32_from_byte(mess, 20);
                    uint ota_sw_version = get_uint32_from_byte(mess, 24);
                    ushort ota_info_crc = (ushort)((mess[28]) * 0x100 + (mess[29]));

                    // A name length capped at 104 keeps the name inside the body: 30 + 104 = 134,
                    // which stays within the 136 bytes of header plus body.
                    byte info_len = mess[10];
                    byte file_name_len = mess[11];
                    // Erased-looking values (all 0xFF), an image length above 1966080, or header
                    // lengths above their caps all produce the failure text instead of a parsed
                    // header.
                    if (ota_key == 0xFFFF || ota_version == 0xFFFFFFFF ||
                        ota_length > 1966080 || info_len > 128 || file_name_len > 104)
                    {
                        if (type == dev_cmd_type.OTA_CMD_GET_OTA_INFO)
                        {
                            instance.ota_info = "校验失败";
                        }
                        else
                        {
                            instance.app_info = "校验失败";
                        }
                        break;
                    }

                    // Either 32-bit version word reading all 0xFF is also treated as a failed
                    // header.
                    if (ota_hw_version == 0xFFFFFFFF || ota_sw_version == 0xFFFFFFFF)
                    {
                        if (type == dev_cmd_type.OTA_CMD_GET_OTA_INFO)
                        {
                            instance.ota_info = "校验失败";
                        }
                        else
                        {
                            instance.app_info = "校验失败";
                        }
                        break;
                    }

                    // The key covers offsets 10 to 27: the two length bytes, version, image length
                    // and both version words. A change in any of them makes the key mismatch.
                    byte[] key_buf = new byte[18];
                    Array.Copy(mess, 10, key_buf, 0, 18);
                    if (ota_key != get_crc16(key_buf, 18))
                    {
                        if (type == dev_cmd_type.OTA_CMD_GET_OTA_INFO)
                        {
                            instance.ota_info = "校验失败";
                        }
                        else
                        {
                            instance.app_info = "校验失败";
                        }
                        break;
                    }

                    // The name is read as ASCII with exactly file_name_len bytes, so no NUL
                    // stripping is applied here.
                    byte[] file_name_buf = new byte[file_name_len];
                    Array.Copy(mess, 30, file_name_buf, 0, file_name_len);
                    string file_name = Encoding.ASCII.GetString(file_name_buf);

                    // Each version word prints as top byte, next byte, then the low 16 bits.
                    // 0x01020003 prints as "1.2.3".
                    string hw_ver = (ota_sw_version / 0x1000000).ToString() + "." +
                        ((ota_sw_version % 0x1000000) / 0x10000).ToString() + "." +
                        (ota_sw_version % 0x10000).ToString();

                    string sw_ver = (ota_hw_version / 0x1000000).ToString() + "." +
                        ((ota_hw_version % 0x1000000) / 0x10000).ToString() + "." +
                        (ota_hw_version % 0x10000).ToString();

                    // The image length is shown in decimal, while the CRC and version appear
                    // together as hex: four digits followed by eight.
                    string file_size = ota_length.ToString();
                    string crc = ota_info_crc.ToString("X04");
                    string version = ota_version.ToString("X08");

                    // The header text is assembled before the build date is looked for. If no date
                    // can be parsed, the text is stored without that line.
                    string string_buf = "文件名称：" + file_name + Environment.NewLine +
                        "硬件版本：" + hw_ver + Environment.NewLine +
                        "软件版本：" + sw_ver + Environment.NewLine +
                        "文件长度：" + file_size + Environment.NewLine +
                        "校验信息：" + crc + version;

                    // The last 12 characters of the name are taken, with ".ota" removed, and are
                    // expected to be 8 hex digits. A name shorter than 12 characters makes
                    // Substring throw.
                    string date_string = file_name.Substring(file_name.Length - 12, 12);
                    string hex_string = date_string.Replace(".ota", "");
                    byte[] date_buf;
                    // convert_to_hex turns the 8 digits into 4 bytes. Fewer than 8 digits would
                    // leave date_buf too short for the four reads below.
                    if (convert_to_hex(hex_string, out date_buf))
                    {
                        // The four bytes form a big-endian count of seconds, so hex "00000E10"
                        // gives 3600.
                        uint date_dec = (uint)(date_buf[0]) * 0x1000000 + (uint)(date_buf[1]) * 0x10000 +
                            (uint)(date_buf[2]) * 0x100 + (uint)(date_buf[3]);

                        // The seconds are first scaled to milliseconds and then to ticks (10,000
                        // per millisecond), counting from a 1970-01-01 DateTime with no time zone
                        // conversion. This path differs from GetTime, which adds its own offset.
                        long lTime = (long)(date_dec) * 1000;
                        DateTime dateTimeStart = new DateTime(1970, 1, 1, 0, 0, 0);
                        long lTimeTicks = dateTimeStart.Ticks + lTime * 10000;
                        DateTime date = new DateTime(lTimeTicks);
                        // The "F" pattern gives the current culture's full date and long time.
                        string date_str = date.ToString("F");

                        string_buf = string_buf + Environment.NewLine + "生成日期：" + date_str;
                    }

                    if (type == dev_cmd_type.OTA_CMD_GET_OTA_INFO)
                    {
                        instance.ota_info = string_buf;
                    }
                    else
                    {
                        instance.app_info = string_buf;
                    }

                    break;
                // The font and resource headers share one 50-byte layout (mess offsets): name
                // 8-39, timestamp 40-43, size 44-47, type 48, option 49, CRC 50-51, key 52-55, and
                // a check value at 56-57.
                case dev_cmd_type.OTA_CMD_GET_FONT_INFO:
                case dev_cmd_type.OTA_CMD_GET_RES_INFO:
                    if (packet_len != 50)
                    {
                        break;
                    }

                    byte[] file_name_temp = new byte[32];
                    Array.Copy(mess, 8, file_name_temp, 0, 32);
                    // Both numbers are big-endian. get_uint32_from_byte returns 0 only when the
                    // frame is too short, which the length check above already rules out.
                    uint timestamp = get_uint32_from_byte(mess, 40);
                    uint bin_size = get_uint32_from_byte(mess, 44);
                    byte file_type = mess[48];
                    byte file_opt = mess[49];
                    ushort file_crc = (ushort)((mess[50]) * 0x100 + (mess[51]));
                    uint file_key = get_uint32_from_byte(mess, 52);
                    ushort sha_key = (ushort)((mess[56]) * 0x100 + (mess[57]));

                    // The header is rejected when the timestamp reads all 0xFF, the size is above
                    // 6 MiB (6,291,456 bytes), or the type or option byte is anything other than 0
                    // or 1.
                    if (timestamp == 0xFFFFFFFF || bin_size > 6 * 1024 * 1024 || file_type > 1 || file_opt > 1)
                    {
                        if (type == dev_cmd_type.OTA_CMD_GET_FONT_INFO)
                        {
                            instance.font_info = "校验失败";
                        }
                        else
                        {
                            instance.res_info = "校验失败";
                        }
                        break;
                    }

                    // The check value must equal get_crc16 over the first 48 body bytes, which is
                    // every field before the check value itself.
                    byte[] orig_file_buf = new byte[48];
                    Array.Copy(mess, 8, orig_file_buf, 0, orig_file_buf.Length);
                    if (sha_key != get_crc16(orig_file_buf, orig_file_buf.Length))
                    {
                        if (type == dev_cmd_type.OTA_CMD_GET_FONT_INFO)
                        {
                            instance.font_info = "校验失败";
                        }
                        else
                        {
                            instance.res_info = "校验失败";
                        }
                        break;
                    }

                    // The 32-byte name field is NUL-padded, so every NUL is removed with
                    // Regex.Replace. Other characters are left as they are.
                    string file_name_string = Encoding.ASCII.GetString(file_name_temp);
                    file_name_string = Regex.Replace(file_name_string, "\0", string.Empty);

                    // The timestamp goes through GetTime, which adds its fixed offset. The "U"
                    // pattern then prints the result as universal full date/time text.
                    DateTime date_time = GetTime(timestamp);
                    string file_date = date_time.ToString("U");
                    string file_size_string = bin_size.ToString();
                    // Type 0 is labelled as a font file. Type 1, the only other value the guard
                    // lets through, is labelled as a resource file.
                    string bin_type = (file_type == 0) ? "字库文件" : "资源文件";
                    string opt_type = file_opt.ToString();
                    string crc_key = file_crc.ToString("X04");
                    string crc_val = file_key.ToString("X08");

                    string out_string = "文件名称：" + file_name_string + Environment.NewLine +
                        "生成时间：" + file_date + Environment.NewLine +
                        "文件类型：" + bin_type + Environment.NewLine +
                        "文件长度：" + file_size_string + Environment.NewLine +
                        "文件优化：" + opt_type + Environment.NewLine +
                        "校验信息：" + crc_key + crc_val;

                    if (type == dev_cmd_type.OTA_CMD_GET_FONT_INFO)
                    {
                        instance.font_info = out_string;
                    }
                    else
                    {
                        instance.res_info = out_string;
                    }
                    break;
                // The battery reply is a 2-byte big-endian integer divided by 1000 and printed
                // with two decimals. 0x0E74 (3700) becomes "3.70".
                case dev_cmd_type.OTA_CMD_GET_VBATT:
                    if (packet_len != 2)
                    {
                        break;
                    }

                    double vbat = mess[8] * 256 + mess[9];
                    instance.vbat = (vbat / 1000.0).ToString("F2");
                    break;
                // Snapshot replies of at least 5 bytes are stored raw in snap_raw. Shorter ones
                // are dropped.
                case dev_cmd_type.DEV_CMD_GET_SNAP:
                    if (packet_len < 5)
                    {
                        break;
                    }

                    byte[] snap_raw = new byte[packet_len];
                    Array.Copy(mess, 8, snap_raw, 0, packet_len);

                    instance.snap_raw = snap_raw;
                    break;
                // Memory replies must be longer than 64 bytes. The raw copy goes into dev_info for
                // other code to interpret.
                case dev_cmd_type.DEV_CMD_GET_MEMORY:
                    if (packet_len <= 64)
                    {
                        break;
                    }

                    byte[] dev_info = new byte[packet_len];
                    Array.Copy(mess, 8, dev_info, 0, packet_len);

                    instance.dev_info = dev_info;
                    break;
                // Two state layouts exist. The 135-byte one adds pump, Bluetooth and accelerometer
                // sections. The 42- or 44-byte one omits them, and the 44-byte form adds a
                // reference voltage reading. Other lengths leave dev_state unchanged.
                case dev_cmd_type.DEV_CMD_GET_DEV_STATE:
                    if (packet_len == 135)
                    {
                        byte[] dev_state = new byte[packet_len];
                        Array.Copy(mess, 8, dev_state, 0, packet_len);

                        string dev_state_string = null;

                        dev_state_string += "------------- 系统状态 -------------" + Environment.NewLine;

                        // The six bytes at 0-5 are year, month, day, hour, minute and second, each
                        // printed with two digits. The year is prefixed with "20".
                        dev_state_string += "启动时间：20" + dev_state[0].ToString("D02") + "/" +
                            dev_state[1].ToString("D02") + "/" +
                            dev_state[2].ToString("D02") + " " +
                            dev_state[3].ToString("D02") + ":" +
                            dev_state[4].ToString("D02") + ":" +
                            dev_state[5].ToString("D02") + Environment.NewLine;

                        // Multi-byte counters throughout this block are big-endian 32-bit values
                        // read with get_uint32_from_byte at their fixed offsets.
                        dev_state_string += "开机时长：" + get_uint32_from_byte(dev_state, 6).ToString() + "秒" + Environment.NewLine;
                        dev_state_string += "任务状态：" + ((dev_state[10] > 0) ? "运行中" : "未启动") + Environment.NewLine;
                        dev_state_string += "设备休眠：" + ((dev_state[11] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "启动完成：" + ((dev_state[12] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "采样泵状态：" + ((dev_state[13] > 0) ? "运行" : "停止") + Environment.NewLine;
                        // The temperature byte is signed, so 0xF6 prints as -10.
                        dev_state_string += "设备温度：" + ((sbyte)dev_state[14]).ToString() + " ℃" + Environment.NewLine;
                        dev_state_string += "采样泵电流：" + get_uint32_from_byte(dev_state, 15).ToString() + " mA" + Environment.NewLine;
                        dev_state_string += "设备时钟：" + dev_state[19].ToString() + Environment.NewLine;

                        dev_state_string += "------------- 蓝牙模块 -------------" + Environment.NewLine;
                        dev_state_string += "电源：" + ((dev_state[20] > 0) ? "打开" : "关闭") + Environment.NewLine;
                        dev_state_string += "就绪：" + ((dev_state[21] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "广播：" + ((dev_state[22] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "连接：" + ((dev_state[23] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "发送：" + get_uint32_from_byte(dev_state, 24).ToString() + Environment.NewLine;
                        dev_state_string += "接收：" + get_uint32_from_byte(dev_state, 28).ToString() + Environment.NewLine;

                        // The Bluetooth name sits at offsets 32-63 and the address text at 64-95.
                        // Both are ASCII, with NUL padding removed and whitespace trimmed.
                        byte[] bt_name_buf = new byte[32];
                        byte[] bt_mac_buf = new byte[32];

                        Array.Copy(dev_state, 32, bt_name_buf, 0, bt_name_buf.Length);
                        Array.Copy(dev_state, 64, bt_mac_buf, 0, 32);

                        string bt_name = Encoding.ASCII.GetString(bt_name_buf);
                        string bt_mac_addr = Encoding.ASCII.GetString(bt_mac_buf);
                        bt_name = bt_name.Replace("\0", "").Trim();
                        bt_mac_addr = bt_mac_addr.Replace("\0", "").Trim();

                        dev_state_string += "广播名称：" + bt_name + Environment.NewLine;
                        dev_state_string += "MAC地址：" + bt_mac_addr + Environment.NewLine;

                        dev_state_string += "------------- USB 接口 -------------" + Environment.NewLine;
                        dev_state_string += "使能：" + ((dev_state[96] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "连接：" + ((dev_state[97] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "发送：" + get_uint32_from_byte(dev_state, 98).ToString() + Environment.NewLine;
                        dev_state_string += "接收：" + get_uint32_from_byte(dev_state, 102).ToString() + Environment.NewLine;

                        dev_state_string += "------------- 充电状态 -------------" + Environment.NewLine;
                        dev_state_string += "充电状态：" + ((dev_state[106] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "充电连接：" + ((dev_state[107] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "持续时间：" + get_uint32_from_byte(dev_state, 108).ToString() + Environment.NewLine;

                        dev_state_string += "------------- 电池状态 -------------" + Environment.NewLine;
                        dev_state_string += "充电：" + ((dev_state[112] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "充满：" + ((dev_state[113] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "欠压：" + ((dev_state[114] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "欠压时间：" + get_uint32_from_byte(dev_state, 115).ToString() + Environment.NewLine;
                        // The voltage is a 16-bit big-endian value divided by 1000, so 0x0E74
                        // prints as "3.70V".
                        dev_state_string += "电压：" + (((double)(dev_state[119] * 256 + dev_state[120]) / 1000)).ToString("F2") + "V" + Environment.NewLine;
                        dev_state_string += "百分比：" + dev_state[121].ToString() + Environment.NewLine;
                        dev_state_string += "格数：" + dev_state[122].ToString() + Environment.NewLine;

                        dev_state_string += "------------- ACC 器件 -------------" + Environment.NewLine;
                        // Each accelerometer axis is cast to short, so 0xFFFE prints as -2 rather
                        // than 65534.
                        dev_state_string += "X：" + ((short)(dev_state[123] * 256 + dev_state[124])).ToString() + Environment.NewLine;
                        dev_state_string += "Y：" + ((short)(dev_state[125] * 256 + dev_state[126])).ToString() + Environment.NewLine;
                        dev_state_string += "Z：" + ((short)(dev_state[127] * 256 + dev_state[128])).ToString() + Environment.NewLine;
                        dev_state_string += "合成：" + get_uint32_from_byte(dev_state, 129).ToString() + Environment.NewLine;
                        dev_state_string += "静止：" + ((dev_state[133] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "跌落：" + ((dev_state[134] > 0) ? "是" : "否") + Environment.NewLine;

                        instance.dev_state = dev_state_string;
                    }
                    else if (packet_len == 42 || packet_len == 44)
                    {
                        // is_50 marks the 44-byte variant. Its two extra bytes at 42-43 are the
                        // only difference from the 42-byte form.
                        bool is_50 = false;
                        if (packet_len == 44)
                        {
                            is_50 = true;
                        }

                        byte[] dev_state = new byte[packet_len];
                        Array.Copy(mess, 8, dev_state, 0, packet_len);

                        string dev_state_string = null;

                        dev_state_string += "------------- 系统状态 -------------" + Environment.NewLine;

                        dev_state_string += "启动时间：20" + dev_state[0].ToString("D02") + "/" +
                            dev_state[1].ToString("D02") + "/" +
                            dev_state[2].ToString("D02") + " " +
                            dev_state[3].ToString("D02") + ":" +
                            dev_state[4].ToString("D02") + ":" +
                            dev_state[5].ToString("D02") + Environment.NewLine;

                        dev_state_string += "开机时长：" + get_uint32_from_byte(dev_state, 6).ToString() + "秒" + Environment.NewLine;
                        dev_state_string += "任务状态：" + ((dev_state[10] > 0) ? "运行中" : "未启动") + Environment.NewLine;
                        dev_state_string += "设备休眠：" + ((dev_state[11] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "启动完成：" + ((dev_state[12] > 0) ? "是" : "否") + Environment.NewLine;
                        // Compared with the 135-byte layout, the pump fields are absent, so the
                        // temperature and clock sit at 13 and 14, and every later section shifts
                        // down.
                        dev_state_string += "设备温度：" + ((sbyte)dev_state[13]).ToString() + " ℃" + Environment.NewLine;
                        dev_state_string += "设备时钟：" + dev_state[14].ToString() + Environment.NewLine;

                        dev_state_string += "------------- USB 接口 -------------" + Environment.NewLine;
                        dev_state_string += "使能：" + ((dev_state[15] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "连接：" + ((dev_state[16] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "发送：" + get_uint32_from_byte(dev_state, 17).ToString() + Environment.NewLine;
                        dev_state_string += "接收：" + get_uint32_from_byte(dev_state, 21).ToString() + Environment.NewLine;

                        dev_state_string += "------------- 充电状态 -------------" + Environment.NewLine;
                        dev_state_string += "充电状态：" + ((dev_state[25] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "充电连接：" + ((dev_state[26] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "持续时间：" + get_uint32_from_byte(dev_state, 27).ToString() + Environment.NewLine;

                        dev_state_string += "------------- 电池状态 -------------" + Environment.NewLine;
                        dev_state_string += "充电：" + ((dev_state[31] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "充满：" + ((dev_state[32] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "欠压：" + ((dev_state[33] > 0) ? "是" : "否") + Environment.NewLine;
                        dev_state_string += "欠压时间：" + get_uint32_from_byte(dev_state, 34).ToString() + Environment.NewLine;
                        dev_state_string += "电压：" + (((double)(dev_state[38] * 256 + dev_state[39]) / 1000)).ToString("F2") + "V" + Environment.NewLine;
                        dev_state_string += "百分比：" + dev_state[40].ToString() + Environment.NewLine;
                        dev_state_string += "格数：" + dev_state[41].ToString() + Environment.NewLine;

                        if (is_50)
                        {
                            dev_state_string += "------------- 参考电压 -------------" + Environment.NewLine;
                            // The reference ADC sample is big-endian 16-bit and shown in both hex
                            // and decimal.
                            ushort vref_adc = (ushort)(dev_state[42] * 256 + dev_state[43]);
                            dev_state_string += "采样值：0x" + vref_adc.ToString("X4") + " " + vref_adc.ToString() + Environment.NewLine;
                            // The sample is scaled as vref_adc × 3.026 / 4096. A sample of 3386
                            // prints as "2.501V".
                            dev_state_string += "基准电压(2.5V)：" + ((vref_adc * 3.026) / 4096).ToString("F3") + "V" + Environment.NewLine;
                        }

                        instance.dev_state = dev_state_string;
                    }
                    break;
                // Sensor state starts with a channel count, followed by equal-size records. The
                // record size, and so which optional fields exist, is inferred from the body
                // length divided by the count.
                case dev_cmd_type.SEN_CMD_GET_SEN_STATE:
                    if (packet_len < 1)
                    {
                        break;
                    }

                    byte[] sen_state = new byte[packet_len];
                    Array.Copy(mess, 8, sen_state, 0, packet_len);

                    byte count = sen_state[0];

                    bool enable_220V = false;
                    bool enable_50 = false;

                    int offset = 0;
                    int adc_val = 0;

                    // adc_raw is allocated before the count is validated. When validation fails,
                    // the array is dropped and instance.adc_raw keeps its old value.
                    int[] adc_raw = new int[count];

                    // With zero channels, or a body too short for the smallest 9-byte record per
                    // channel, the reply is ignored.
                    if (count == 0 || packet_len < count * 9 + 1)
                    {
                        break;
                    }

                    // Record size rules: exactly 10 bytes per channel adds one calibration
                    // temperature byte. 11 or more selects the extended concentration layout, and
                    // 14 or more adds the temperature byte as well. For example, count 2 with
                    // packet_len 29 gives 28 / 2 = 14, so both flags are set.
                    if ((packet_len - 1) / count == 10)
                    {
                        enable_220V = false;
                        enable_50 = true;
                    }
                    else if ((packet_len - 1) / count > 9)
                    {
                        enable_220V = true;
                        if ((packet_len - 1) / count >= 14)
                        {
                            enable_50 = true;
                        }
                    }

                    // offset is the record stride: 9 by default, 13 with the extended layout, and
                    // 10 or 14 with the temperature byte. Channel i occupies bytes i*offset+1 to
                    // i*offset+offset.
                    offset = 9;
                    if (enable_220V)
                    {
                        offset += 4;
                    }

                    if (enable_50)
                    {
                        offset += 1;
                    }

                    // The last record must end inside the body. With count 2 and stride 14, index
                    // 28 has to be below a packet_len of 29.
                    int last_index = count * offset;
                    if (last_index >= packet_len)
                    {
                        break;
                    }

                    string sen_state_string = "通道总数：" + count.ToString() + Environment.NewLine;

                    // dec holds divisors for 0 to 3 decimal places. Only places 1 to 3 use it; 0
                    // and anything above 3 show the raw integer.
                    double[] dec = { 1, 10, 100, 1000 };

                    for (byte i = 0; i < count; i++)
                    {
                        sen_state_string += "------------- 通道 " + (i + 1) + "------------- " + Environment.NewLine;

                        // Each record starts with a port id, a gas type byte and a unit byte, at
                        // record positions 1, 2 and 3. They are passed to the gas name and unit
                        // lookups.
                        sen_state_string += "串口ID：" + sen_state[i * offset + 1].ToString() + Environment.NewLine;
                        sen_state_string += "气体类型：" + get_gas_name((gas_type)sen_state[i * offset + 2]) + Environment.NewLine;
                        sen_state_string += "气体单位：" + get_gas_unit((gas_unit)sen_state[i * offset + 3]) + Environment.NewLine;

                        // Basic layout: decimal places at 4, concentration at 5-6, ADC sample at
                        // 7-8, and the offline flag at 9. With the temperature byte present, that
                        // byte sits at 10.
                        if (!enable_220V)
                        {
                            // The offline flag is the record's last byte, or the byte before the
                            // temperature when enable_50 is set. A non-zero flag replaces the
                            // reading with dashes.
                            if (sen_state[i * offset + offset - ((enable_50 == true) ? 1 : 0)] > 0)
                            {
                                sen_state_string += "气体浓度：------" + Environment.NewLine;
                            }
                            else
                            {
                                // A concentration of 0x04D2 (1234) with 2 decimal places prints as
                                // 12.34. With 0 or more than 3 places it prints as 1234.
                                if (sen_state[i * offset + 4] > 3 || sen_state[i * offset + 4] == 0)
                                {
                                    sen_state_string += "气体浓度：" + (sen_state[i * offset + 5] * 256 + sen_state[i * offset + 6]).ToString() + Environment.NewLine;
                                }
                                else
                                {
                                    sen_state_string += "气体浓度：" + ((sen_state[i * offset + 5] * 256 + sen_state[i * offset + 6]) / dec[sen_state[i * offset + 4]]).ToString() + Environment.NewLine;
                                }
                            }

                            // Offline channels store 100000 in adc_raw. A 16-bit sample can never
                            // reach that value, so readers of adc_raw can tell offline channels
                            // apart.
                            if (sen_state[i * offset + offset - ((enable_50 == true) ? 1 : 0)] > 0)
                            {
                                adc_raw[i] = 100000;
                                sen_state_string += "采样值：------" + Environment.NewLine;
                            }
                            else
                            {
                                // Samples from 63536 to 65535 are taken as negative offsets by
                                // subtracting 65536, so 65530 becomes -6. Values up to 63535 stay
                                // positive.
                                adc_val = sen_state[i * offset + 7] * 256 + sen_state[i * offset + 8];
                                if (adc_val > 63535 && adc_val < 65536)
                                {
                                    adc_val -= 65536;
                                }
                                adc_raw[i] = adc_val;
                                sen_state_string += "采样值：" + adc_val.ToString() + Environment.NewLine;
                            }
                            sen_state_string += "掉线：" + ((sen_state[i * offset + offset - ((enable_50 == true) ? 1 : 0)] > 0) ? "是" : "否") + Environment.NewLine;
                            if (enable_50)
                            {
                                // The calibration temperature byte is stored offset by 50, so 75
                                // prints as 25 ℃.
                                byte point = sen_state[i * offset + offset];
                                int point_temp = point - 50;
                                sen_state_string += "标定点温度：" + point_temp + " ℃" + Environment.NewLine;
                            }
                        }
                        else
                        {
                            // Extended layout: final concentration at 5-6, compensated value at
                            // 7-8, uncompensated value at 9-10, ADC sample at 11-12, offline flag
                            // at 13, and the optional temperature at 14. All three concentrations
                            // share the decimal-places byte at position 4.
                            if (sen_state[i * offset + offset - ((enable_50 == true) ? 1 : 0)] > 0)
                            {
                                sen_state_string += "最终显示浓度：------" + Environment.NewLine;
                            }
                            else
                            {
                                if (sen_state[i * offset + 4] > 3 || sen_state[i * offset + 4] == 0)
                                {
                                    sen_state_string += "最终显示浓度：" + (sen_state[i * offset + 5] * 256 + sen_state[i * offset + 6]).ToString() + Environment.NewLine;
                                }
                                else
                                {
                                    sen_state_string += "最终显示浓度：" + ((sen_state[i * offset + 5] * 256 + sen_state[i * offset + 6]) / dec[sen_state[i * offset + 4]]).ToString() + Environment.NewLine;
                                }
                            }

                            if (sen_state[i * offset + offset - ((enable_50 == true) ? 1 : 0)] > 0)
                            {
                                sen_state_string += "补偿后浓度：------" + Environment.NewLine;
                            }
                            else
                            {
                                if (sen_state[i * offset + 4] > 3 || sen_state[i * offset + 4] == 0)
                                {
                                    sen_state_string += "补偿后浓度：" + (sen_state[i * offset + 7] * 256 + sen_state[i * offset + 8]).ToString() + Environment.NewLine;
                                }
                                else
                                {
                                    sen_state_string += "补偿后浓度：" + ((sen_state[i * offset + 7] * 256 + sen_state[i * offset + 8]) / dec[sen_state[i * offset + 4]]).ToString() + Environment.NewLine;
                                }
                            }

                            if (sen_state[i * offset + offset - ((enable_50 == true) ? 1 : 0)] > 0)
                            {
                                sen_state_string += "补偿前浓度：------" + Environment.NewLine;
                            }
                            else
                            {
                                if (sen_state[i * offset + 4] > 3 || sen_state[i * offset + 4] == 0)
                                {
                                    sen_state_string += "补偿前浓度：" + (sen_state[i * offset + 9] * 256 + sen_state[i * offset + 10]).ToString() + Environment.NewLine;
                                }
                                else
                                {
                                    sen_state_string += "补偿前浓度：" + ((sen_state[i * offset + 9] * 256 + sen_state[i * offset + 10]) / dec[sen_state[i * offset + 4]]).ToString() + Environment.NewLine;
                                }
                            }

                            if (sen_state[i * offset + offset - ((enable_50 == true) ? 1 : 0)] > 0)
                            {
                                adc_raw[i] = 100000;
                                sen_state_string += "采样值：------" + Environment.NewLine;
                            }
                            else
                            {
                                // The ADC sample moves to 11-12 in this layout. The negative
                                // mapping and the offline marker are the same as in the basic
                                // layout.
                                adc_val = sen_state[i * offset + 11] * 256 + sen_state[i * offset + 12];
                                if (adc_val > 63535 && adc_val < 65536)
                                {
                                    adc_val -= 65536;
                                }
                                adc_raw[i] = adc_val;
                                sen_state_string += "采样值：" + adc_val.ToString() + Environment.NewLine;
                            }
                            sen_state_string += "掉线：" + ((sen_state[i * offset + offset - ((enable_50 == true) ? 1 : 0)] > 0) ? "是" : "否") + Environment.NewLine;
                            if (enable_50)
                            {
                                byte point = sen_state[i * offset + offset];
                                int point_temp = point - 50;
                                sen_state_string += "标定点温度：" + point_temp + " ℃" + Environment.NewLine;
                            }
                        }
                    }

                    // Both fields are written only after every channel has been formatted, so a
                    // rejected reply leaves the old sample array and text together.
                    instance.adc_raw = adc_raw;
                    instance.sen_state = sen_state_string;
                    break;
                // The alarm reply is an enable flag, a channel count, then 7 flags per channel,
                // followed by summary flags. Which summary block follows is chosen by exact
                // length. Any other length leaves alarm_state unchanged.
                case dev_cmd_type.ALM_CMD_GET_ALM_SET:
                    if (packet_len < 26)
                    {
                        break;
                    }

                    byte[] alert_set = new byte[packet_len];
                    Array.Copy(mess, 8, alert_set, 0, packet_len);

                    // table_num drives every index below. With 4 channels, the full form is 4*7+26
                    // = 54 bytes and the short form is 4*7+24 = 52.
                    byte table_num = alert_set[1];

                    // Full form: channel flags from 2 upward, then after the last channel 7
                    // summary flags (+2 to +8), 10 hardware fault flags (+9 to +18), 6 overall
                    // flags (+19 to +24), and silence at +25, all relative to table_num*7.
                    if (packet_len == table_num * 7 + 4 + 22)
                    {
                        /// 包含全局
                        string alert_set_string = "报警是能：" + ((alert_set[0] > 0) ? "是" : "否") + Environment.NewLine;
                        // Every flag below prints as yes when it is non-zero and no when it is
                        // zero.
                        alert_set_string += "通道总数：" + table_num.ToString() + Environment.NewLine;

                        // Channel i's seven flags are at i*7+2 through i*7+8, in the order low,
                        // high, STEL, TWA, comm, parameter and over-range.
                        for (byte i = 0; i < table_num; i++)
                        {
                            alert_set_string += "------------- 通道 " + (i + 1) + "------------- " + Environment.NewLine;
                            alert_set_string += "低报：" + ((alert_set[i * 7 + 2] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "高报：" + ((alert_set[i * 7 + 3] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "STEL：" + ((alert_set[i * 7 + 4] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "TWA ：" + ((alert_set[i * 7 + 5] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "通讯：" + ((alert_set[i * 7 + 6] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "参数：" + ((alert_set[i * 7 + 7] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "超限：" + ((alert_set[i * 7 + 8] > 0) ? "是" : "否") + Environment.NewLine;
                        }
                        alert_set_string += "------------- 通道总计 ------------- " + Environment.NewLine;
                        alert_set_string += "低报：" + ((alert_set[table_num * 7 + 2] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "高报：" + ((alert_set[table_num * 7 + 3] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "STEL：" + ((alert_set[table_num * 7 + 4] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "TWA ：" + ((alert_set[table_num * 7 + 5] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "通讯：" + ((alert_set[table_num * 7 + 6] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "参数：" + ((alert_set[table_num * 7 + 7] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "超限：" + ((alert_set[table_num * 7 + 8] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "------------- 硬件故障 ------------- " + Environment.NewLine;
                        alert_set_string += "参考：" + ((alert_set[table_num * 7 + 9] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "温度：" + ((alert_set[table_num * 7 + 10] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "ACC ：" + ((alert_set[table_num * 7 + 11] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "RTC ：" + ((alert_set[table_num * 7 + 12] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "ADC ：" + ((alert_set[table_num * 7 + 13] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "PMU ：" + ((alert_set[table_num * 7 + 14] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "CLK ：" + ((alert_set[table_num * 7 + 15] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "EEP ：" + ((alert_set[table_num * 7 + 16] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "SPI ：" + ((alert_set[table_num * 7 + 17] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "QSPI：" + ((alert_set[table_num * 7 + 18] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "------------- 总 状 态 ------------- " + Environment.NewLine;

                        // Only the full form carries the fall and pump overall flags. That is why
                        // silence sits at +25 here and at +23 in the short form.
                        alert_set_string += "传感器：" + ((alert_set[table_num * 7 + 19] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "配置：" + ((alert_set[table_num * 7 + 20] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "通讯：" + ((alert_set[table_num * 7 + 21] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "跌落：" + ((alert_set[table_num * 7 + 22] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "电池：" + ((alert_set[table_num * 7 + 23] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "采样泵：" + ((alert_set[table_num * 7 + 24] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "------------- 消音状态 ------------- " + Environment.NewLine;

                        alert_set_string += "消音：" + ((alert_set[table_num * 7 + 25] > 0) ? "是" : "否") + Environment.NewLine;
                        instance.alarm_state = alert_set_string;
                    }
                    else if (packet_len == table_num * 7 + 24)
                    {
                        /// 不包含全局
                        string alert_set_string = "报警是能：" + ((alert_set[0] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "通道总数：" + table_num.ToString() + Environment.NewLine;

                        for (byte i = 0; i < table_num; i++)
                        {
                            alert_set_string += "------------- 通道 " + (i + 1) + "------------- " + Environment.NewLine;
                            alert_set_string += "低报：" + ((alert_set[i * 7 + 2] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "高报：" + ((alert_set[i * 7 + 3] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "STEL：" + ((alert_set[i * 7 + 4] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "TWA ：" + ((alert_set[i * 7 + 5] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "通讯：" + ((alert_set[i * 7 + 6] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "参数：" + ((alert_set[i * 7 + 7] > 0) ? "是" : "否") + Environment.NewLine;
                            alert_set_string += "超限：" + ((alert_set[i * 7 + 8] > 0) ? "是" : "否") + Environment.NewLine;
                        }
                        // The short form shares the channel, summary and hardware fault indexes
                        // with the full form.
                        alert_set_string += "------------- 通道总计 ------------- " + Environment.NewLine;
                        alert_set_string += "低报：" + ((alert_set[table_num * 7 + 2] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "高报：" + ((alert_set[table_num * 7 + 3] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "STEL：" + ((alert_set[table_num * 7 + 4] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "TWA ：" + ((alert_set[table_num * 7 + 5] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "通讯：" + ((alert_set[table_num * 7 + 6] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "参数：" + ((alert_set[table_num * 7 + 7] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "超限：" + ((alert_set[table_num * 7 + 8] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "------------- 硬件故障 ------------- " + Environment.NewLine;
                        alert_set_string += "参考：" + ((alert_set[table_num * 7 + 9] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "温度：" + ((alert_set[table_num * 7 + 10] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "ACC ：" + ((alert_set[table_num * 7 + 11] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "RTC ：" + ((alert_set[table_num * 7 + 12] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "ADC ：" + ((alert_set[table_num * 7 + 13] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "PMU ：" + ((alert_set[table_num * 7 + 14] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "CLK ：" + ((alert_set[table_num * 7 + 15] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "EEP ：" + ((alert_set[table_num * 7 + 16] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "SPI ：" + ((alert_set[table_num * 7 + 17] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "QSPI：" + ((alert_set[table_num * 7 + 18] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "------------- 总 状 态 ------------- " + Environment.NewLine;
                        // Here the overall section has four flags, at +19 to +22. The silence flag
                        // at +23 is the last body byte.
                        alert_set_string += "传感器：" + ((alert_set[table_num * 7 + 19] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "配置：" + ((alert_set[table_num * 7 + 20] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "通讯：" + ((alert_set[table_num * 7 + 21] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "电池：" + ((alert_set[table_num * 7 + 22] > 0) ? "是" : "否") + Environment.NewLine;
                        alert_set_string += "------------- 消音状态 ------------- " + Environment.NewLine;

                        alert_set_string += "消音：" + ((alert_set[table_num * 7 + 23] > 0) ? "是" : "否") + Environment.NewLine;
                        instance.alarm_state = alert_set_string;
                    }
                    break;
                // Device config is stored raw only when it is 391 or 398 bytes long. Other code
                // interprets the two sizes.
                case dev_cmd_type.DEV_CMD_GET_CFG_ALL:
                    if (packet_len != 391 && packet_len != 398)
                    {
                        break;
                    }

                    byte[] dev_cfg = new byte[packet_len];
                    Array.Copy(mess, 8, dev_cfg, 0, packet_len);

                    instance.dev_cfg = dev_cfg;
                    break;
                // A 32-bit memory read must return a whole number of words. The words are unpacked
                // from the body copy rather than from mess.
                case dev_cmd_type.MEM_CMD_READ32:
                    if (packet_len < 1 || packet_len % 4 != 0)
                    {
                        break;
                    }

                    // Each word is big-endian, so body bytes 00 00 01 00 give 256.
                    uint[] mem_raw = new uint[packet_len / 4];
                    for (int i = 0; i < mem_raw.Length; i++)
                    {
                        mem_raw[i] = get_uint32_from_byte(body, i * 4);
                    }

                    instance.mem_data = mem_raw;
                    break;
                // Sensor config is stored raw only at exactly 79 bytes.
                case dev_cmd_type.SEN_CMD_GET_CFG_ALL:
                    if (packet_len != 79)
                    {
                        break;
                    }

                    byte[] sen_cfg = new byte[packet_len];
                    Array.Copy(mess, 8, sen_cfg, 0, packet_len);

                    instance.sen_cfg = sen_cfg;
                    break;
                // Interface data must be a multiple of 10 bytes. A 0-byte body passes this test
                // and stores an empty array.
                case dev_cmd_type.SEN_CMD_GET_INTERFACE:
                    if (packet_len % 10 != 0)
                    {
                        break;
                    }

                    byte[] usart_raw = new byte[packet_len];
                    Array.Copy(mess, 8, usart_raw, 0, packet_len);

                    instance.sen_interface = usart_raw;
                    break;
                // History counts arrive as four big-endian 16-bit values in an 8-byte body.
                case dev_cmd_type.HIS_CMD_GET_ITEM_CNT:
                    if (packet_len != 8)
                    {
                        break;
                    }

                    uint[] his_cnt = {
                        (uint)(mess[8] * 256) + mess[9],
                        (uint)(mess[10] * 256) + mess[11],
                        (uint)(mess[12] * 256) + mess[13],
                        (uint)(mess[14] * 256) + mess[15],
                    };

                    instance.his_cnt = his_cnt;
                    break;
                // All four history item types share the same 32-byte record and the same his_item
                // field, so whichever arrives last overwrites the others.
                case dev_cmd_type.HIS_CMD_GET_ITEM_DATA:
                case dev_cmd_type.HIS_CMD_GET_ITEM_DATA_1:
                case dev_cmd_type.HIS_CMD_GET_ITEM_DATA_2:
                case dev_cmd_type.HIS_CMD_GET_ITEM_DATA_3:
                    if (packet_len != 32)
                    {
                        break;
                    }

                    byte[] his_item = new byte[packet_len];
                    Array.Copy(mess, 8, his_item, 0, packet_len);

                    instance.his_item = his_item;
                    break;
                // A file data set reply must be 40 bytes long. Its last byte, mess[47], is the
                // success flag.
                case dev_cmd_type.FIL_CMD_SET_FILE_DATA:
                    if (packet_len != 40)
                    {
                        break;
                    }
                    if (mess[47] > 0)
                    {
                        instance.op_result = true;
                    }
                    else
                    {
                        instance.op_result = false;
                    }
                    break;
                // The measurement parameters are kept as the raw 3 bytes.
                case dev_cmd_type.MEA_CMD_GET_PARAM:
                    if (packet_len != 3)
                    {
                        break;
                    }

                    byte[] mea_param = new byte[packet_len];
                    Array.Copy(mess, 8, mea_param, 0, packet_len);

                    instance.mea_param = mea_param;
                    break;
                case dev_cmd_type.MEA_CMD_GET_CNT:
                    if (packet_len != 4)
                    {
                        break;
                    }

                    byte[] mea_cnt_raw = new byte[packet_len];
                    Array.Copy(mess, 8, mea_cnt_raw, 0, packet_len);

                    // The measurement count is a big-endian 32-bit value, so 00 00 01 2C gives
                    // 300.
                    uint mea_cnt = get_uint32_from_byte(mea_cnt_raw, 0);

                    instance.mea_cnt = mea_cnt;
                    break;
                // Measurement item data of 6 bytes or more is stored raw.
                case dev_cmd_type.MEA_CMD_GET_ITEM_DATA:
                    if (packet_len < 6)
                    {
                        break;
                    }

                    byte[] mea_data = new byte[packet_len];
                    Array.Copy(mess, 8, mea_data, 0, packet_len);

                    instance.mea_data = mea_data;
                    break;
                // The channel number reply must be exactly 2 bytes. Its big-endian value goes into
                // ch_num.
                case dev_cmd_type.SEN_CMD_SET_COMM_STATE:
                    if (packet_len < 2 || packet_len != 2)
                    {
                        break;
                    }

                    byte[] ch_num_raw = new byte[packet_len];
                    Array.Copy(mess, 8, ch_num_raw, 0, packet_len);

                    instance.ch_num = (ushort)((ch_num_raw[0] << 8) | ch_num_raw[1]);
                    break;
                // The 10-byte disk reply skips body byte 0. It reads two big-endian words from
                // body 1-4 and 5-8, and widens the single byte at body 9 into the third entry.
                case dev_cmd_type.FIL_CMD_GET_DISK_INFO:
                    if (packet_len != 10)
                    {
                        break;
                    }

                    uint[] disk_info = {
                        get_uint32_from_byte(mess, 9),
                        get_uint32_from_byte(mess, 13),
                        mess[17],
                    };

                    instance.disk_info = disk_info;
                    break;
                // An 11-byte file info reply sets op_result from body byte 0. Size and date are
                // parsed only when that byte is non-zero, so a negative reply leaves file_info
                // unchanged.
                case dev_cmd_type.FIL_CMD_GET_FILE_INFO:
                    if (packet_len != 11)
                    {
                        break;
                    }

                    if (mess[8] > 0)
                    {
                        instance.op_result = true;
                    }
                    else
                    {
                        instance.op_result = false;
                    }

                    if (mess[8] > 0)
                    {
                        // The file size is big-endian at body 1-4.
                        uint file_info_size = get_uint32_from_byte(mess, 9);

                        // Date bytes follow at body 5-10. 20 is subtracted from the year byte
                        // before it is printed after a literal "20", and the other parts are
                        // padded to two digits.
                        string file_info_date = "20" + (mess[13] - 20).ToString("D02") + "/" +
                            mess[14].ToString("D02") + "/" +
                            mess[15].ToString("D02") + " " +
                            mess[16].ToString("D02") + ":" +
                            mess[17].ToString("D02") + ":" +
                            mess[18].ToString("D02");

                        string[] file_info = new string[2] {
                            file_info_size.ToString(),
                            file_info_date
                        };
                        instance.file_info = file_info;
                    }
                    break;
                // File data chunks of 42 bytes or more are stored raw in file_data.
                case dev_cmd_type.FIL_CMD_GET_FILE_DATA:
                    if (packet_len < 42)
                    {
                        break;
                    }

                    byte[] file_data = new byte[packet_len];
                    Array.Copy(mess, 8, file_data, 0, packet_len);

                    instance.file_data = file_data;
                    break;
                // The file list is a count byte, then 32-byte ASCII names. From 1 to 10 names are
                // accepted.
                case dev_cmd_type.FIL_CMD_GET_FILE_LIST:
                    if (packet_len < 1)
                    {
                        break;
                    }

                    // An invalid count, or a body too short for count*32+1 bytes, sets file_list
                    // to null. So unlike most rejections here, this one clears the previous list.
                    byte file_count = mess[8];
                    if (file_count < 1 || file_count > 10 || packet_len < file_count * 32 + 1)
                    {
                        instance.file_list = null;
                        break;
                    }

                    string[] file_list_out = new string[file_count];
                    for (byte i = 0; i < file_count; i++)
                    {
                        byte[] file_buffer = new byte[32];
                        // Name i starts at mess offset 9 + i*32. NUL padding is removed and
                        // whitespace is trimmed.
                        Array.Copy(mess, 9 + i * 32, file_buffer, 0, 32);
                        file_list_out[i] = Encoding.ASCII.GetString(file_buffer);
                        file_list_out[i] = file_list_out[i].Replace("\0", "").Trim();
                    }

                    instance.file_list = file_list_out;
                    break;
                // The verify result and every unlisted command type are read as a one-byte status.
                // Non-zero sets op_result to true, zero sets it to false, and any other length is
                // ignored.
                case dev_cmd_type.OTA_CMD_GET_VERIFY_RESULT:
                default:
                    if (packet_len != 1)
                    {
                        break;
                    }

                    if (mess[8] > 0)
                    {
                        instance.op_result = true;
                    }
                    else
                    {
                        instance.op_result = false;
                    }
                    break;
            }
        }
    }
}
