/*
 * Keeps the latest value received for each device query and tells one listener when a value
 * changes. Each public property writes its private field and then, if a handler is attached, calls
 * it with the dev_cmd_type constant tied to that property, so the listener knows which part of the
 * data to reload. The handler runs synchronously inside the setter, after the field is written, so
 * getters called from the handler already return the new value. The his_item setter signals four
 * commands from one assignment. The adc_raw and dev_type setters store without signalling.
 */
namespace data_export_tool
{
    public class cdc_instance
    {
        /// <summary>
        /// The argument names the command whose data changed, not the data itself, so a listener
        /// must read the new value back through the matching getter.
        /// </summary>
        public delegate void refresh_handler(dev_cmd_type type);
        /// <summary>
        /// Public delegate field: callers can attach with += to chain several listeners, or clear
        /// it with null. While it is null, every setter still stores its value and just skips
        /// notification.
        /// </summary>
        public refresh_handler handler;

        /// <summary>
        /// Backing fields start as null, false or zero until their setter runs, so getters can
        /// return null strings or arrays before any reply has been stored.
        /// </summary>
        private string s_boot_ver;
        private string s_ota_info;
        private string s_app_info;
        private string s_font_info;
        private string s_res_info;
        private bool s_verify;
        private string s_vbat;
        private string s_encrypt_key;
        private bool s_ota_result;
        private bool s_op_result;

        /// <summary>
        /// Array setters store the reference they are given without copying it. Changing elements
        /// of a stored array later raises no notification, because only assigning the property
        /// does.
        /// </summary>
        private byte[] s_dev_info;
        private string s_dev_state;
        private string s_sen_state;
        private string s_alarm_state;
        private byte[] s_dev_cfg;
        private byte[] s_sen_cfg;
        private uint[] s_his_cnt;
        private byte[] s_his_item;

        private string[] s_file_list;
        private string[] s_file_info;
        private byte[] s_file_data;
        private uint[] s_disk_info;

        private byte[] s_snap_raw;
        private uint[] s_mem_data;

        private int[] s_adc_raw;

        private byte[] s_mea_param;
        private byte[] s_mea_data;
        private uint s_mea_cnt;
        private ushort s_ch_num;
        private byte[] s_sen_interface;
        private byte s_dev_type;

        public string boot_ver
        {
            get
            {
                return this.s_boot_ver;
            }
            set
            {
                // The field is written before the handler call, so a listener reading boot_ver
                // during the callback sees the new string rather than the old one.
                this.s_boot_ver = value;
                // The null check lets values be stored before any listener is attached; calling a
                // null delegate would throw NullReferenceException.
                if (this.handler != null) this.handler(dev_cmd_type.OTA_CMD_GET_BOOT_VER);
            }
        }

        public string ota_info
        {
            get
            {
                return this.s_ota_info;
            }
            set
            {
                this.s_ota_info = value;
                if (this.handler != null) this.handler(dev_cmd_type.OTA_CMD_GET_OTA_INFO);
            }
        }

        public string app_info
        {
            get
            {
                return this.s_app_info;
            }
            set
            {
                this.s_app_info = value;
                if (this.handler != null) this.handler(dev_cmd_type.OTA_CMD_GET_APP_INFO);
            }
        }

        public string font_info
        {
            get
            {
                return this.s_font_info;
            }
            set
            {
                this.s_font_info = value;
                if (this.handler != null) this.handler(dev_cmd_type.OTA_CMD_GET_FONT_INFO);
            }
        }

        public string res_info
        {
            get
            {
                return this.s_res_info;
            }
            set
            {
                this.s_res_info = value;
                if (this.handler != null) this.handler(dev_cmd_type.OTA_CMD_GET_RES_INFO);
            }
        }

        public bool verify
        {
            get
            {
                return this.s_verify;
            }
            set
            {
                // No setter compares the new value with the old one. Assigning false twice raises
                // OTA_CMD_GET_VERIFY_RESULT twice, so each assignment counts as a fresh result.
                this.s_verify = value;
                if (this.handler != null) this.handler(dev_cmd_type.OTA_CMD_GET_VERIFY_RESULT);
            }
        }

        public string vbat
        {
            get
            {
                return this.s_vbat;
            }
            set
            {
                this.s_vbat = value;
                if (this.handler != null) this.handler(dev_cmd_type.OTA_CMD_GET_VBATT);
            }
        }

        public string encrypt_key
        {
            get
            {
                return this.s_encrypt_key;
            }
            set
            {
                this.s_encrypt_key = value;
                if (this.handler != null) this.handler(dev_cmd_type.OTA_CMD_GET_ENCRYPT_KEY);
            }
        }

        public bool ota_result
        {
            get
            {
                return this.s_ota_result;
            }
            set
            {
                this.s_ota_result = value;
                // The signal is raised even when the stored value is false, so the listener must
                // read ota_result to tell success from failure.
                if(this.handler != null) this.handler(dev_cmd_type.OTA_CMD_GET_OTA_RESULT);
            }
        }

        public bool op_result
        {
            get
            {
                return this.s_op_result;
            }
            set
            {
                this.s_op_result = value;
                // This setter signals OTA_CMD_REFRESH_OP_RESULT rather than a GET command, so
                // listeners must handle that constant separately from the query results.
                if (this.handler != null) this.handler(dev_cmd_type.OTA_CMD_REFRESH_OP_RESULT);
            }
        }

        public byte[] dev_info
        {
            get
            {
                return this.s_dev_info;
            }
            set
            {
                // The raw byte block is stored as given; parsing it into fields is left to whoever
                // reads dev_info.
                this.s_dev_info = value;
                if (this.handler != null) this.handler(dev_cmd_type.DEV_CMD_GET_INFO);
            }
        }

        public string dev_state
        {
            get
            {
                return this.s_dev_state;
            }
            set
            {
                this.s_dev_state = value;
                if (this.handler != null) this.handler(dev_cmd_type.DEV_CMD_GET_DEV_STATE);
            }
        }

        public string sen_state
        {
            get
            {
                return this.s_sen_state;
            }
            set
            {
                this.s_sen_state = value;
                if (this.handler != null) this.handler(dev_cmd_type.DEV_CMD_GET_SEN_STATE);
            }
        }

        public string alarm_state
        {
            get
            {
                return this.s_alarm_state;
            }
            set
            {
                this.s_alarm_state = value;
                if (this.handler != null) this.handler(dev_cmd_type.DEV_CMD_GET_ALARM_STATE);
            }
        }

        public byte[] dev_cfg
        {
            get
            {
                return this.s_dev_cfg;
            }
            set
            {
                this.s_dev_cfg = value;
                // dev_cfg signals DEV_CMD_GET_CFG_ALL, while sen_cfg below signals
                // SEN_CMD_GET_CFG_ALL. These are two separate buffers with two separate signals,
                // so updating one does not refresh the other.
                if (this.handler != null) this.handler(dev_cmd_type.DEV_CMD_GET_CFG_ALL);
            }
        }

        public byte[] sen_cfg
        {
            get
            {
                return this.s_sen_cfg;
            }
            set
            {
                this.s_sen_cfg = value;
                if (this.handler != null) this.handler(dev_cmd_type.SEN_CMD_GET_CFG_ALL);
            }
        }

        public uint[] his_cnt
        {
            get
            {
                return this.s_his_cnt;
            }
            set
            {
                this.s_his_cnt = value;
                // The his_cnt array is stored whole, and one signal covers every count in it.
                if (this.handler != null) this.handler(dev_cmd_type.HIS_CMD_GET_ITEM_CNT);
            }
        }

        public byte[] his_item
        {
            get
            {
                return this.s_his_item;
            }
            set
            {
                this.s_his_item = value;
                // One assignment produces four handler calls in a fixed order: alarm, error, cal,
                // then run. All four see the same s_his_item buffer, so the command argument alone
                // does not say which history kind the bytes hold. For example, a listener that
                // redraws on each call would redraw four times for a single assignment.
                if (this.handler != null)
                {
                    this.handler(dev_cmd_type.HIS_CMD_GET_ALARM_ITEM);
                    this.handler(dev_cmd_type.HIS_CMD_GET_ERROR_ITEM);
                    this.handler(dev_cmd_type.HIS_CMD_GET_CAL_ITEM);
                    this.handler(dev_cmd_type.HIS_CMD_GET_RUN_ITEM);
                }
            }
        }

        public string[] file_list
        {
            get
            {
                return this.s_file_list;
            }
            set
            {
                this.s_file_list = value;
                // file_list, file_info, file_data and disk_info each raise their own FIL_CMD
                // constant. A listener can refresh the file list without touching stored file
                // contents.
                if (this.handler != null) this.handler(dev_cmd_type.FIL_CMD_GET_LIST);
            }
        }

        public string[] file_info
        {
            get
            {
                return this.s_file_info;
            }
            set
            {
                this.s_file_info = value;
                if (this.handler != null) this.handler(dev_cmd_type.FIL_CMD_GET_FILE_INFO);
            }
        }

        public byte[] file_data
        {
            get
            {
                return this.s_file_data;
            }
            set
            {
                this.s_file_data = value;
                // The whole file content is kept in one array. Assigning a new array replaces the
                // previous one rather than appending to it.
                if (this.handler != null) this.handler(dev_cmd_type.FIL_CMD_GET_FILE_DATA);
            }
        }

        public uint[] disk_info
        {
            get
            {
                return this.s_disk_info;
            }
            set
            {
                this.s_disk_info = value;
                if (this.handler != null) this.handler(dev_cmd_type.FIL_CMD_GET_DISK_INFO);
            }
        }

        public byte[] snap_raw
        {
            get
            {
                return this.s_snap_raw;
            }
            set
            {
                this.s_snap_raw = value;
                // snap_raw and mem_data raise DEV_CMD_GET_SNAP and DEV_CMD_GET_MEMORY
                // respectively, so each can be refreshed independently.
                if (this.handler != null) this.handler(dev_cmd_type.DEV_CMD_GET_SNAP);
            }
        }

        public uint[] mem_data
        {
            get
            {
                return this.s_mem_data;
            }
            set
            {
                this.s_mem_data = value;
                if (this.handler != null) this.handler(dev_cmd_type.DEV_CMD_GET_MEMORY);
            }
        }

        public int[] adc_raw
        {
            get
            {
                return this.s_adc_raw;
            }
            set
            {
                // This setter calls no handler, so listeners learn nothing when adc_raw changes
                // and must read it themselves.
                this.s_adc_raw = value;
            }
        }

        public byte[] mea_param
        {
            get
            {
                return this.s_mea_param;
            }
            set
            {
                this.s_mea_param = value;
                // mea_param, mea_data and mea_cnt raise three different MEA_CMD constants, so a
                // change in the item count does not by itself refresh the stored item data.
                if (this.handler != null) this.handler(dev_cmd_type.MEA_CMD_GET_PARAM);
            }
        }

        public byte[] mea_data
        {
            get
            {
                return this.s_mea_data;
            }
            set
            {
                this.s_mea_data = value;
                if (this.handler != null) this.handler(dev_cmd_type.MEA_CMD_GET_ITEM_DATA);
            }
        }

        public uint mea_cnt
        {
            get
            {
                return this.s_mea_cnt;
            }
            set
            {
                this.s_mea_cnt = value;
                // Because mea_cnt is a uint, a count cannot be negative. Assigning 0 still raises
                // MEA_CMD_GET_ITEM_COUNT.
                if (this.handler != null) this.handler(dev_cmd_type.MEA_CMD_GET_ITEM_COUNT);
            }
        }

        public byte[] sen_interface
        {
            get
            {
                return this.s_sen_interface;
            }
            set
            {
                this.s_sen_interface = value;
                // sen_interface raises SEN_CMD_GET_INTERFACE, which is separate from the
                // SEN_CMD_GET_CFG_ALL signal used by sen_cfg.
                if(this.handler != null) this.handler(dev_cmd_type.SEN_CMD_GET_INTERFACE);
            }
        }

        public ushort ch_num
        {
            get
            {
                return this.s_ch_num;
            }
            set
            {
                this.s_ch_num = value;
                // A channel count change is signalled as DEV_CMD_GET_CH_ALL, so the listener
                // reacts under the channel-list command rather than a count-specific one.
                if (this.handler != null) this.handler(dev_cmd_type.DEV_CMD_GET_CH_ALL);
            }
        }

        public byte dev_type
        {
            get
            {
                return this.s_dev_type;
            }
            set
            {
                // Like adc_raw, dev_type is stored silently, with no handler call on assignment.
                this.s_dev_type = value;
            }
        }
    }
}
