/*
 * Reads a PI8 settings file fully into memory and parses it as a flat run of records. Each record
 * is a table key byte, a parameter key byte, a two-byte big-endian size, and that many data bytes.
 * SetPI8File reads a fixed 32-byte header and then dispatches on each table key. Four parsers fill
 * System, EquipmentList, CoList and a private station list; every other table is skipped one
 * record at a time. Each parser steps back over the table key the dispatcher consumed and loops
 * while the key stays the same. When a different key appears, the parser steps back one byte so
 * the dispatcher reads that key. Parsed stations are attached to the equipment with the same ID at
 * the end of each station block, so only equipment parsed earlier can receive them. Station
 * numbers are padded using the digit count from the system table, so that table has to come first.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using System.Linq;

using PelreMex.App.Model.N8000Password;

namespace PelreMex.App.Model.PI8Reader
{
    /// <summary>
    /// Fill the public fields by calling ReadPI8File. Nothing here clears EquipmentList or CoList,
    /// so a second call adds to what the first call stored.
    /// </summary>
    public class SystemSettings
    {
        /// <summary>
        /// ヘッダ情報
        /// </summary>
        public HeaderInfo Header = new HeaderInfo();
        /// <summary>
        /// システム設定情報
        /// </summary>
        public SystemInfo System = new SystemInfo();
        /// <summary>
        /// 機器情報リスト
        /// </summary>
        public List<EquipmentInfo> EquipmentList = new List<EquipmentInfo>();
        /// <summary>
        /// CO回線情報リスト
        /// </summary>
        public List<CoInfo> CoList = new List<CoInfo>();
        /// <summary>
        /// MiroZa.App.Modelに変換する前のStationデータ
        /// </summary>
        private PI8Reader.PI8Header pi8Header = new PI8Reader.PI8Header();
        /// <summary>
        /// Holds stations that are parsed but not yet attached to an equipment. It is cleared only
        /// after CombineEquipmentsAndStations has distributed them. If no equipment exists yet,
        /// they stay here until a later station block runs the combine again.
        /// </summary>
        private List<PI8Reader.StationInfo> tmpStationList = new List<PI8Reader.StationInfo>();


        // General Format
        // [Table key][Param key][Param Size 2byte][Param]
        // Paramの中に、[Param key][Param Size 2byte][Param] を挟むことがある。その場合は3重
        #region Enum
        /// DBに保存されているテーブルの通し番号
        private enum DBTable
        {
            /// <summary>
            /// These numbers are the table keys in the file, so the order must not change: Paging
            /// is 2, Station is 9 and CO is 14, and the parsers compare table keys with them.
            /// </summary>
            SystemInfo = 1,             // システム設定
            Paging,                     // 放送情報
            BlockingGroup,				// グループ
            BlockingPaging,				// グループ-放送
            Equipment,					// 機器
            Func,						// ファンクション
            SamplingAdjust,				// サンプリング調整
            EquipmentPagSetting,		// 機器放送
            Station,					// 端局
            AF,							// AF
            AFExternalCtrl,				// AF外部制御
            TimeEvent,					// 時刻設定
            AudioMI,					// MI入出力
            CO,							// CO Ext.History
            Contact,					// 接点入出力
            Transfer,					// 着信転送
            ScanMonitorGroup,			// スキャンモニタグループ設定
            AudioTrigger				// AUDIOトリガ
        }

        // システム設定テーブル DB項目通し番号
        private enum DBObj_SystemInfo
        {
            /// <summary>
            /// Parameter keys inside table 1. Only system_name, sta_no_digits and passwd are stored
            /// by SetPI8SystemInfo; every other key is read and dropped.
            /// </summary>
            system_name = 1,
            sta_no_digits,
            pag_no_digits,
            ctrl_no_digits,
            co_passwd,
            response_mode,
            master_clock_id,
            time_signal_id,
            DST_enable,
            dst_start_time,
            dst_end_time,
            passwd,
            sta_passwd,
            language,
            clock_sync,
            multicast_addr,
            siren_no
        }

        // 全館放送テーブル DB項目通し番号
        private enum DBObj_Paging
        {
            system_name = 1,
            pk,
            pag_no,
            pag_name
        }

        // グループ設定テーブル DB項目通し番号
        private enum DBObj_BlockingGroup
        {
            system_name = 1,
            pk,
            no,
            grp1,
            grp2,
            grp3,
            grp4,
            grp5,
            grp6,
            grp7,
            grp8,
            grp9,
            grp10,
            grp11,
            grp12,
            grp13,
            grp14,
            grp15,
            grp16,
            grp17,
            grp18,
            grp19,
            grp20,
            grp21,
            grp22,
            grp23,
            grp24,
            grp25,
            grp26,
            grp27,
            grp28,
            grp29,
            grp30,
            grp31
        }

        // グループ-放送テーブル DB項目通し番号
        private enum DBObj_BlockingPaging
        {
            system_name = 1,
            pk,
            pag_no,
            grp1,
            grp2,
            grp3,
            grp4,
            grp5,
            grp6,
            grp7,
            grp8,
            grp9,
            grp10,
            grp11,
            grp12,
            grp13,
            grp14,
            grp15,
            grp16,
            grp17,
            grp18,
            grp19,
            grp20,
            grp21,
            grp22,
            grp23,
            grp24,
            grp25,
            grp26,
            grp27,
            grp28,
            grp29,
            grp30,
            grp31
        }

        // 機器テーブル DB項目通し番号
        private enum DBObj_Equipment
        {
            /// <summary>
            /// Parameter keys inside table 5. is_connectable (31) is the last key of an equipment
            /// record, and SetPI8EquipmentInfo uses it as the signal to store the record.
            /// </summary>
            system_name = 1,
            pk,
            id,
            ex_id,
            ex_name,
            ex_type,
            ip_address,
            subnet,
            gateway,
            webs_port,
            tcp_port,
            udp_port,
            multicast_port,
            wan_ip_addr,
            wan_webs_port,
            wan_tcp_port,
            wan_udp_port,
            network_id,
            fs,
            len,
            range,
            bgm_input_no1,
            bgm_input_no2,
            bgm_input_no3,
            bgm_input_no4,
            bgm_input_no5,
            bgm_input_no6,
            bgm_input_no7,
            bgm_input_no8,
            is_receive_multicast,
            is_connectable
        }

        // ファンクションテーブル DB項目通し番号
        private enum DBObj_Func
        {
            system_name = 1,
            pk,
            id,
            is_abs_xfer,
            is_time_xfer,
            abs_xfer_start_time,
            abs_xfer_end_time,
            is_busy_xfer,
            is_no_ans_xfer,
            no_ans_time,
            alert_time,
            cnv_time,
            pag_answer_mode,
            pag_priority_mode,
            is_pag_signal,
            pag_time,
            oneshot_time,
            calling_party_indication_mode,
            ds_out_mode,
            is_enable_time_trigger,
            trigger_start_time,
            trigger_end_time,
            trigger_mon_time,
            pag_delay,
            is_enable_input_pag_priority,
            ds_ext_out_mode2,
            ds_ext_out_mode3,
            ds_ext_out_mode4,
            ds_ext_out_mode5
        }
        
        // サンプリング調整テーブル DB項目通し番号
        private enum DBObj_SamplingAdjust
        {
            system_name = 1,
            pk,
            id,
            syn_mode,
            syn_source,
            syn_multi,
            syn1_dest_ip,
            syn2_dest_ip,
            syn3_dest_ip,
            syn4_dest_ip,
            syn5_dest_ip,
            syn6_dest_ip,
            syn7_dest_ip,
            syn8_dest_ip,
            syn9_dest_ip,
            syn10_dest_ip,
            syn11_dest_ip,
            syn12_dest_ip,
            syn13_dest_ip,
            syn14_dest_ip,
            syn15_dest_ip,
            syn16_dest_ip,
            syn1_dest_port,
            syn2_dest_port,
            syn3_dest_port,
            syn4_dest_port,
            syn5_dest_port,
            syn6_dest_port,
            syn7_dest_port,
            syn8_dest_port,
            syn9_dest_port,
            syn10_dest_port,
            syn11_dest_port,
            syn12_dest_port,
            syn13_dest_port,
            syn14_dest_port,
            syn15_dest_port,
            syn16_dest_port
        }

        // 機器放送テーブル DB項目通し番号
        private enum DBObj_EquipmentPagSetting
        {
            system_name = 1,
            pk,
            id,
            pag_no,
            line1,
            line2,
            line3,
            line4,
            line5,
            line6,
            line7,
            line8,
            line9,
            line10,
            line11,
            line12,
            line13,
            line14,
            line15,
            line16,
            pa1,
            pa2,
            contact1,
            contact2,
            contact3,
            contact4,
            contact5,
            contact6,
            contact7,
            contact8,
            contact9,
            contact10,
            contact11,
            contact12,
            contact13,
            contact14,
            contact15,
            contact16
        }

        // 端局テーブル DB項目通し番号
        private enum DBObj_Station
        {
            /// <summary>
            /// Parameter keys inside table 9. Only id, line_no, sta_type, sta_no and sta_name are
            /// stored. second_call_level, the last member, tells SetPI8StationInfo that a station
            /// record is complete.
            /// </summary>
            system_name = 1,
            pk,
            id,
            line_no,
            sta_type,
            sta_no,
            sta_name,
            block_gr_no,
            is_enable_pag,
            is_enable_emerg_pag,
            is_enable_ctrl,
            is_enable_monitor,
            door_sta_timer,
            is_enable_emerg_call,
            is_trigger_setting,
            receipt_mode,
            auto_callsig,
            manual_callsig,
            priority_call_level,
            rec_id,
            door_remote,
            calling_no,
            called_no1,
            called_no2,
            called_no3,
            called_no4,
            called_no5,
            called_no6,
            called_no7,
            called_no8,
            gr_member1,
            gr_member2,
            gr_member3,
            gr_member4,
            gr_member5,
            gr_member6,
            gr_member7,
            gr_member8,
            gr_member9,
            gr_member10,
            gr_member11,
            gr_member12,
            gr_member13,
            gr_member14,
            gr_member15,
            mic_level,
            sp_level,
            sig_level,
            priority_sta,
            priority_lim,
            mon_time,
            mon_alert,
            onetouch7,
            onetouch8,
            onetouch9,
            onetouch0,
            onetouch_oh,
            bgm_mode,
            remote,
            is_enable_msg_pag,
            start_mode,
            repeat_param,
            msg_pag_id,
            interlock_mode,
            interlock_contact,
            rec_mode,
            is_enable_internal_eout,
            mpag_direction,
            internal_eout_mode,
            mpag_priority_order,
            is_enable_invalid_mpag,
            invalid_mpag_start_time,
            invalid_mpag_stop_time,
            sp_talking,
            sp_paging,
            ein_dial,
            second_call_level
        }

        // AF（Audio Filer）テーブル DB項目通し番号
        private enum DBObj_AF
        {
            system_name = 1,
            pk,
            id,
            af_mode,
            input_level,
            output_level,
            in1_pag_id,
            in2_pag_id,
            in3_pag_id,
            in4_pag_id,
            in5_pag_id,
            in6_pag_id,
            in7_pag_id,
            in8_pag_id,
            schedule_id,
            is_enable_clock_adjust,
            clock_adjust_start,
            clock_adjust_stop,
            sig1_time,
            sig2_time,
            sig3_time,
            sig4_time,
            sig5_time,
            sig6_time,
            sig7_time,
            sig8_time,
            sig9_time,
            ext_ctrl_id,
            ext_ctrl_time,
            mic_line,
        }

        // AF外部制御テーブル DB項目通し番号
        private enum DBObj_AFExternalCtrl
        {
            system_name = 1,
            pk,
            id,
            ch,
            ext_timer_is_enable,
            ext_timer_sig_no,
            ext_timer_is_enable_ctrl,
            ext_timer_pag_id1,
            ext_timer_pag_id2,
            ext_timer_pag_id3,
            ext_timer_pag_id4,
            ext_timer_pag_id5,
            ext_timer_pag_id6,
            ext_timer_pag_id7,
            ext_timer_pag_id8,
            ext_timer_pag_id9,
            ext_timer_pag_id10
        }

        // 時刻設定テーブル DB項目通し番号
        private enum DBObj_TimeEvent
        {
            system_name = 1,
            pk,
            id,
            event_no,
            schedule_id,
            event_time,
            day_of_week,
            day,
            event_sig_no,
            is_enable_ctrl,
            event_pag_id1,
            event_pag_id2,
            event_pag_id3,
            event_pag_id4,
            event_pag_id5,
            event_pag_id6,
            event_pag_id7,
            event_pag_id8,
            event_pag_id9,
            event_pag_id10,
            schedule_name
        }

        // AudioMIテーブル DB項目通し番号
        private enum DBObj_AudioMI
        {
            system_name = 1,
            pk,
            id,
            ch,
            audio_in_mode,
            audio_out_mode,
            pag_id,
            line_attr,
            line_start,
            input_level,
            output_level,
            access,
            block_gr_no
        }

        // COテーブル DB項目通し番号
        private enum DBObj_CO
        {
            /// <summary>
            /// Parameter keys inside table 14. A CoInfo is stored when co_access (10) is read.
            /// Later keys such as xfer_telephone and calling_no fall into the default case and are
            /// dropped.
            /// </summary>
            system_name = 1,
            pk,
            id,
            audio_in_mode,
            audio_out_mode,
            co_name,
            co_line_time
        ,
            co_line_mon_time
        ,
            is_enable_co_call
        ,
            co_access
        ,
            xfer_telephone
        ,
            is_enable_did
        ,
            is_enable_dil
        ,
            dil_representative_sta
        ,
            dil_member_sta1
        ,
            dil_member_sta2
        ,
            dil_member_sta3
        ,
            is_enable_co_passwd
        ,
            calling_no
        }

        // 接点入出力テーブル DB項目通し番号
        private enum DBObj_Contact
        {
            system_name = 1,
            pk,
            id,
            ch,
            ein_mode,
            operation_number,
            block_gr_no,
            input_signal_no,
            pag_id,
            bridge_eout,
            remote_stn,
            remote_dial,
            direct_master,
            direct_stn,
            network_surveillance,
            line_surveillance,
            output_device
        }

        // 着信転送テーブル DB項目通し番号
        private enum DBObj_Transfer
        {
            system_name = 1,
            pk,
            id,
            line_no,
            xfer_abs,
            xfer_time,
            xfer_noans,
            xfer_busy
        }

        // スキャンモニタ―グループ設定テーブル DB項目通し番号
        private enum DBObj_ScanMonitorGroup
        {
            system_name = 1,
            pk,
            id,
            line_no,
            group_no,
            mon_grp_sta1,
            mon_grp_sta2,
            mon_grp_sta3,
            mon_grp_sta4,
            mon_grp_sta5,
            mon_grp_sta6,
            mon_grp_sta7,
            mon_grp_sta8,
            mon_grp_sta9,
            mon_grp_sta10,
            mon_grp_sta11,
            mon_grp_sta12,
            mon_grp_sta13,
            mon_grp_sta14,
            mon_grp_sta15,
            mon_grp_sta16
        }

        // AUDIOトリガテーブル DB項目通し番号
        private enum DBObj_AudioTrigger
        {
            system_name = 1,
            pk,
            id,
            line_no,
            is_enable_trigger,
            trigger_mode,
            trigger_eout_id,
            trigger_detect,
            trigger_duration,
            trigger_level
        }
        #endregion // Enum


        /// <summary>
        /// PI8設定ファイルから、設定を読み込む
        /// </summary>
        /// <param name="filePath"></param>
        public void ReadPI8File(string filePath)
        {
            // Every exception from opening, reading or parsing is caught and rethrown as one plain
            // Exception with a fixed message. The original exception is not attached to it.
            try
            {
                // 1.ファイルストリームを開く
                FileStream streamFile = new FileStream(filePath, FileMode.Open, FileAccess.Read);

                // 2.メモリストリームに4096byteずつ読んで書き込んでく
                MemoryStream memoryStream = new MemoryStream();
                // The file is copied in 4096-byte chunks, so a file of any size ends up wholly in
                // memory before parsing begins.
                byte[] readBuffer = new byte[4096];
                while (true)
                {
                    // Read may return fewer bytes than requested, so only readByte bytes of the
                    // buffer are copied on each pass.
                    int readByte = streamFile.Read(readBuffer, 0, readBuffer.Length);
                    // FileStream.Read returns 0 only at end of file, which is the loop's sole exit
                    // apart from an exception.
                    if (readByte == 0)
                    {
                        break;
                    }
                    memoryStream.Write(readBuffer, 0, readByte);
                }
                // After this close the file is no longer needed; all parsing works on the
                // in-memory copy.
                streamFile.Close();

                // 3.PI8設定ファイルを解析し、各設定をセットして行く
                memoryStream.Position = 0;
                // The position was reset to 0 just above because writing left it at the end.
                // SetPI8File starts at the current position and would otherwise see Position ==
                // Length and parse nothing.
                this.SetPI8File(memoryStream);
                memoryStream.Close();
            }
            catch
            {
                // 例外がでたら、外側に流す
                throw new Exception("PI8ファイル読込エラー");
            }
            return;
        }


        /// <summary>
        /// PI8移行用ファイルの解析、SystemSetting.menuに情報を格納する
        /// </summary>
        /// <param name="pi8MemoryStream">PI8設定情報が格納されたメモリストリーム</param>
        private void SetPI8File(MemoryStream pi8MemoryStream)
        {
            // ヘッダ情報取得
            this.SetPI8Header(pi8MemoryStream);

            // PI8設定ファイルの終端確認用（MemoryStreamのLengthプロパティはファイルサイズを返す）
            long pi8FileEndPosition = pi8MemoryStream.Length;

            // PI8ファイルに記載されているIDに従った項目のセットを行う
            while (pi8MemoryStream.Position < pi8FileEndPosition)
            {
                // 最初の1byteはテーブルの識別子
                int tableID = pi8MemoryStream.ReadByte();

                // 以降は、テーブルの識別子によって、どんどんパラメータを抜いていく
                switch ((DBTable)tableID)
                {
                    // Each of the four parsers expects the table key to be consumed already. Each
                    // steps back over it itself and leaves the stream on the next table key it did
                    // not handle.
                    case DBTable.SystemInfo:
                        this.SetPI8SystemInfo(pi8MemoryStream);
                        break;
                    case DBTable.Equipment:
                        this.SetPI8EquipmentInfo(pi8MemoryStream);
                        break;
                    case DBTable.Station:
                        this.SetPI8StationInfo(pi8MemoryStream);
                        break;
                    case DBTable.CO:
                        this.SetPI8CoInfo(pi8MemoryStream);
                        break;
                    // These tables are skipped one record per loop pass. SetNothing consumes the
                    // parameter key, size and data, and the loop then reads the next table key.
                    case DBTable.Paging:
                    case DBTable.BlockingGroup:
                    case DBTable.BlockingPaging:
                    case DBTable.Func:
                    case DBTable.SamplingAdjust:
                    case DBTable.EquipmentPagSetting:
                    case DBTable.AF:
                    case DBTable.AFExternalCtrl:
                    case DBTable.TimeEvent:
                    case DBTable.AudioMI:
                    case DBTable.Contact:
                    case DBTable.Transfer:
                    case DBTable.ScanMonitorGroup:
                    case DBTable.AudioTrigger:
                        this.SetNothing(pi8MemoryStream);
                        break;
                    // For a byte outside the enum's values 1 to 18, nothing more is consumed, so
                    // the next pass treats the following byte as a table key.
                    default:
                        break;
                }
            }

            // 正常終了
            return;
        }


        /// <summary>
        /// 続くパラメータのサイズを返す。
        /// </summary>
        /// <param name="pi8MemoryStream"></param>
        /// <returns></returns>
        private int Read_SizeOfParameterLength(MemoryStream pi8MemoryStream)
        {
            // パラメータのサイズは2byte。C#でのバイナリ→ushortの操作が分からなかったので、×256で計算した
            int size1 = pi8MemoryStream.ReadByte();
            // The first byte is the high byte. For example, 0x01 then 0x2C gives 1 * 256 + 44 =
            // 300. Valid results range from 0 to 65535. If the stream has ended, ReadByte yields
            // -1 and the result is negative; a negative size makes the caller's byte array
            // allocation throw, which ReadPI8File turns into its own exception.
            int size2 = pi8MemoryStream.ReadByte();
            return size1 * 256 + size2; // 最大64k
        }


        /// <summary>
        /// PI8ファイルのヘッダを読む
        /// </summary>
        /// <param name="pi8MemoryStream"></param>
        private void SetPI8Header(MemoryStream pi8MemoryStream)
        {
            // 4.PI8ヘッダ番を解析
            const int reserve1Size = 6;
            // The header is 1 + 1 + 6 + 19 + 5 = 32 bytes, so the first record starts at offset
            // 32.
            const int dateSize = 19;
            const int reserve2Size = 5;

            byte[] date = new byte[dateSize];

            // The major and minor versions are one byte each, taken as values from 0 to 255.
            pi8Header.MajorVersion = pi8MemoryStream.ReadByte();
            pi8Header.MinorVersion = pi8MemoryStream.ReadByte();
            // This Read fills pi8Header.Reserve1 from index 0. That array must hold at least 6
            // bytes, or Read throws.
            pi8MemoryStream.Read(pi8Header.Reserve1, 0, reserve1Size);
            pi8MemoryStream.Read(date, 0, dateSize);
            // All 19 bytes are decoded as UTF-8 and kept as text; the date is not parsed or
            // validated.
            pi8Header.Date = Encoding.UTF8.GetString(date);
            pi8MemoryStream.Read(pi8Header.Reserve2, 0, reserve2Size);
        }


        /// <summary>
        /// 次のパラメータがシステム設定の物だったら、読み込んで格納する
        /// </summary>
        /// <param name="pi8MemoryStream"></param>
        private void SetPI8SystemInfo(MemoryStream pi8MemoryStream)
        {
            // Stepping back lets the loop read the table key exactly as it reads every later key,
            // so the first record is handled like the rest.
            pi8MemoryStream.Position--; // 最初の1byteを飛ばしているので
            int paramID = pi8MemoryStream.ReadByte();

            // Each pass handles one record: parameter key, size, then data. The loop stops when
            // the next table key is not 1, or is -1 at end of stream.
            while (paramID == (int)DBTable.SystemInfo) // ひたすら1が来ている限り解析を続ける
            {
                // Param IDをみて、どのパラメータなのか判定
                // Param IDの次はSize。可変長なのでSizeが1byteでは表現できないため2byte。
                int paramID_Child = pi8MemoryStream.ReadByte();
                // The size is read before the data so that the exact number of data bytes can be
                // consumed.
                int paramSize = this.Read_SizeOfParameterLength(pi8MemoryStream);

                // パラメータサイズが0byteだったら終わる
                if (paramSize == 0)
                {
                    // This return skips the step-back at the end. The stream stays just after the
                    // two size bytes, and the dispatcher reads the following byte as a table key.
                    return;
                }

                // パラメータの実体を読んでくる
                byte[] paramData = new byte[paramSize];
                // The data is read before the switch, so the stream reaches the next record even
                // for keys that are not stored.
                pi8MemoryStream.Read(paramData, 0, paramSize);

                // 各項目のパラメータをセットする
                switch ((DBObj_SystemInfo)paramID_Child)
                {
                    // 各パスワード（ステーションパスワードなど）は、パラメータを移行しても意味がないので
                    // 移行しないようにしている
                    case DBObj_SystemInfo.sta_passwd:
                        break;
                    // Like sta_passwd, these keys are read and dropped on purpose; listing them
                    // only documents that they are skipped.
                    case DBObj_SystemInfo.language:
                        break;
                    case DBObj_SystemInfo.clock_sync:
                        break;
                    case DBObj_SystemInfo.multicast_addr:
                        break;
                    case DBObj_SystemInfo.siren_no:
                        break;


                    // システム名は日本語で設定されているので、ASCIIコードアルゴリズムで読んではいけない
                    case DBObj_SystemInfo.system_name:
                        // The whole data array is decoded with code page 932. Any trailing zero
                        // bytes in the data stay in the string.
                        this.System.SystemName = Encoding.GetEncoding(932).GetString(paramData);  //CP932 shift_jis
                        break;
                    case DBObj_SystemInfo.sta_no_digits:
                        // Only the first data byte is used. For example, 4 makes station numbers
                        // format as "{0:D4}", so 12 becomes "0012".
                        this.System.DigitsOfStationNumber = paramData.ElementAt(0);
                        break;

                    // 管理者パスワードのみ移行がありうるので、読み込む処理を挿入する
                    // N8000パスワードの保存パスに、最初からアプリ側が要求するシステム名を記載しておく
                    case DBObj_SystemInfo.passwd:
                        N8000PasswordManager n8000PasswordManager = new N8000PasswordManager(this.System.SystemName);
                        // The whole data array is decoded as UTF-8 and stored unchanged as
                        // System.Password.
                        string password = Encoding.UTF8.GetString(paramData);
                        this.System.Password = password;
                        break;

                    // Keys not listed, including the other passwords and modes, are dropped here;
                    // their data was already consumed above.
                    default:
                        break;
                }

                // 次の親パラメータのIDを読む
                paramID = pi8MemoryStream.ReadByte();
            }

            // paramID == 1 が消えたところでwhile文が終了した場合、
            // 親パラメータのIDも無駄に読んでしまているので、ポインタを戻す（byteの位置関係を戻す）
            // At the end of the file nothing was read (-1), so there is nothing to step back over.
            if (paramID != -1)
            {
                // This undoes the read of the foreign table key so that the dispatcher can read
                // it.
                pi8MemoryStream.Position--;
            }
        }


        /// <summary>
        /// 機器情報を保存する
        /// </summary>
        /// <param name="pi8MemoryStream"></param>
        private void SetPI8EquipmentInfo(MemoryStream pi8MemoryStream)
        {
            /* 詳しくはこれだけですが、Equipmentのparameter keyは機種の数しかないので
             * 当然最初のレコードのParameter keyの中に、何機種分もの情報が入っています
             * 
             * ですので、1機種ごとの情報はバラして情報を保存する必要があります
             * 
             * そのためだけにstatic EquipmentInfo tmp みたいなものを宣言すると
             * SystemSettingsの機能IFから見てきたときに生存しているため混乱を増やすので
             * SetPI8EquipmentInfoの関数内に変数を作る
             */

            pi8MemoryStream.Position--; // 最初の1byteを飛ばしているので
            // This rereads the table key that was stepped back over; it is 5 on entry.
            int paramID = pi8MemoryStream.ReadByte();

            // One object gathers fields across several records and is stored only when its
            // is_connectable record arrives.
            EquipmentInfo equipment = new EquipmentInfo();

            while (paramID == (int)DBTable.Equipment) // ひたすら5が来ている限り解析を続ける
            {
                // Param IDをみて、どのパラメータなのか判定
                // Param IDの次はSize。可変長なのでSizeが1byteでは表現できないため2byte。
                int paramID_Child = pi8MemoryStream.ReadByte();
                // The size is read even for key 0, so the two size bytes are consumed before the
                // check below.
                int paramSize = this.Read_SizeOfParameterLength(pi8MemoryStream);

                // パラメータIDが0だったら終わる
                if (paramID_Child == 0)
                {
                    // Key 0 ends parsing without reading its data and without stepping back; the
                    // dispatcher continues right after the size bytes. An equipment that is partly
                    // filled, because is_connectable has not arrived, is never added to the list.
                    return;
                }

                // パラメータの実体を読んでくる
                byte[] paramData = new byte[paramSize];
                // The data is consumed here for every nonzero key, including ignored ones, which
                // keeps the stream aligned on record boundaries.
                pi8MemoryStream.Read(paramData, 0, paramSize);

                // 各項目のパラメータをセットする
                switch ((DBObj_Equipment)paramID_Child)
                {
                    // システム名はいらんと思うので、放置しておく
                    case DBObj_Equipment.system_name:
                        break;

                    // IDテーブルなどで使われており、ここで当てた値にかかわらず評価対象は弾かれるので放置しておく
                    case DBObj_Equipment.pk:
                        break;


                    // id のみ繋がりを保つためだけだからほっときゃいいや
                    case DBObj_Equipment.id:
                        // BitConverter reads the first two data bytes in the machine's byte order,
                        // unlike the big-endian size field. On a little-endian machine, 0x03 0x00
                        // gives 3. Data shorter than two bytes makes ToInt16 throw.
                        // CombineEquipmentsAndStations matches stations against this ID.
                        equipment.ID = BitConverter.ToInt16(paramData, 0);
                        break;

                    case DBObj_Equipment.ex_id:
                        {
                            // The number becomes plain decimal text with no padding, so 11 gives
                            // "11" and 5 gives "5".
                            int value = BitConverter.ToInt16(paramData, 0);
                            equipment.EquipmentID = value.ToString();
                        }
                        break;

                    // SJISで入ってるので文字コードアルゴリズム変えんと死ぬわこれ
                    case DBObj_Equipment.ex_name:
                        // The name is Shift_JIS text and is decoded with code page 932, the same
                        // as the system name.
                        equipment.Name = Encoding.GetEncoding(932).GetString(paramData);
                        break;

                    case DBObj_Equipment.ex_type:
                        // The model type and the three address fields below are stored as UTF-8
                        // text without checking their format.
                        equipment.Type = Encoding.UTF8.GetString(paramData);
                        break;

                    case DBObj_Equipment.ip_address:
                        equipment.IPAddress = Encoding.UTF8.GetString(paramData);
                        break;

                    case DBObj_Equipment.subnet:
                        equipment.SubnetMask = Encoding.UTF8.GetString(paramData);
                        break;

                    case DBObj_Equipment.gateway:
                        equipment.DefaultGateway = Encoding.UTF8.GetString(paramData);
                        break;

                    case DBObj_Equipment.tcp_port:
                        // ToInt32 needs at least four data bytes. The ushort cast keeps only the
                        // low 16 bits, so 70000 becomes 4464 before it is widened back to int.
                        equipment.TcpPort = (ushort)BitConverter.ToInt32(paramData, 0);
                        break;

                    // 機器はもう必要ないので、この辺で一旦終了する
                    case DBObj_Equipment.is_connectable:    // is_connectableは、リストに追加してからの最後に控えている項目なので
                        // is_connectable is the last key of a record, so the filled object is
                        // stored here. A record that lacks this key is never stored.
                        EquipmentList.Add(equipment);       // ここにリスト格納処理を記載する
                        // The list holds a reference, so a fresh object is needed; without it the
                        // next record would overwrite the equipment just stored.
                        equipment = new EquipmentInfo();    // newしていざという時に備える
                        break;


                    // Ports other than tcp_port and all remaining keys are dropped, because their
                    // data was already read.
                    default:
                        break;
                }

                // 次の親パラメータのIDを読む
                paramID = pi8MemoryStream.ReadByte();
            }


            // paramID == 5 が消えたところでwhile文が終了した場合、
            // 親パラメータのIDも無駄に読んでしまているので、ポインタを戻す（byteの位置関係を戻す）
            // At the end of the file nothing was read (-1), so there is nothing to step back over.
            if (paramID != -1)
            {
                // This returns the foreign table key to the dispatcher, as in the system parser.
                pi8MemoryStream.Position--;
            }
        }


        /// <summary>
        /// Stationの情報を取りだして、tmpStationに格納する
        /// </summary>
        /// <param name="pi8MemoryStream"></param>
        private void SetPI8StationInfo(MemoryStream pi8MemoryStream)
        {
            /* 淡々と端局情報をスキャンし、情報を格納してやる
             * tmpStationを、最後に屍になるようコーディングしてやればきっとメモリリークしない
             */

            pi8MemoryStream.Position--; // 最初の1byteを飛ばしているので
            // This rereads the table key; it is 9 on entry.
            int paramID = pi8MemoryStream.ReadByte();

            // One object gathers fields across records until its second_call_level record arrives.
            StationInfo station = new StationInfo();

            while (paramID == (int)DBTable.Station) // ひたすら9が来ている限り解析を続ける
            {
                // Param IDをみて、どのパラメータなのか判定
                // Param IDの次はSize。可変長なのでSizeが1byteでは表現できないため2byte。
                int paramID_Child = pi8MemoryStream.ReadByte();
                // As in the equipment parser, the size bytes are consumed before key 0 is checked.
                int paramSize = this.Read_SizeOfParameterLength(pi8MemoryStream);

                // パラメータIDが0だったら終わる
                if (paramID_Child == 0)
                {
                    // The stations read so far still go to their devices.
                    this.CombineEquipmentsAndStations();
                    // The data bytes for key 0 are left unread and the stream is not stepped back.
                    // A station that is partly filled is not added to tmpStationList.
                    return;
                }

                // パラメータの実体を読んでくる
                byte[] paramData = new byte[paramSize];
                pi8MemoryStream.Read(paramData, 0, paramSize);

                // 各項目のパラメータをセットする
                switch ((DBObj_Station)paramID_Child)
                {
                    // system_name はいらんでしょ
                    case DBObj_Station.system_name:
                        break;

                    // PKは端局に性検三が振られていない時に、当てられる値なので
                    // これは0～fff の範囲内なので、ブッちぎってる値は属性に値が存在しないと言うことで破棄する
                    case DBObj_Station.pk:
                        break;

                    // id は端局と親機を簡単に繋ぐだけ
                    case DBObj_Station.id:
                        // The first two bytes are read in machine byte order. The value links the
                        // station to the equipment whose ID is equal.
                        station.ID = BitConverter.ToInt16(paramData, 0);
                        break;

                    case DBObj_Station.line_no:
                        // Only the first data byte is used, giving a line number from 0 to 255.
                        station.LineNumber = paramData.ElementAt(0);
                        break;

                    case DBObj_Station.sta_type:
                        station.Type = Encoding.UTF8.GetString(paramData);
                        break;

                    // ステーションナンバーが負の値の場合は、値を破棄する
                    case DBObj_Station.sta_no:
                        // ToInt32 reads four data bytes in machine byte order and throws if there
                        // are fewer.
                        int stationNumber = BitConverter.ToInt32(paramData, 0);
                        if (stationNumber < 0)
                        {
                            // A negative number leaves StationNumber at whatever a new StationInfo
                            // holds; the rest of the record is still parsed.
                            break;
                        }
                        // The digit count sets the minimum width but never cuts a number. With 3
                        // digits, 7 gives "007" and 1234 stays "1234". If the system table has not
                        // been read yet, the current value of DigitsOfStationNumber is used
                        // instead.
                        station.StationNumber = string.Format("{0:D" + System.DigitsOfStationNumber.ToString()+ "}", stationNumber);
                        break;

                    // 端局名が入ります
                    // SJISですので、変換をインストールすること
                    case DBObj_Station.sta_name:
                        // The station name is Shift_JIS and is decoded with code page 932.
                        station.Name = Encoding.GetEncoding(932).GetString(paramData);
                        break;
                        
                        
                    // 端局はもう必要ないので、この辺で一旦終了する
                    case DBObj_Station.second_call_level:   // second_call_levelは、リストに追加してからの最後に控えている項目なので
                        // second_call_level is the last key of a station record. The station goes
                        // to the pending list, not straight to an equipment.
                        tmpStationList.Add(station);        // ここにリスト格納処理を記載する
                        // The list keeps a reference, so the next record must fill a new object.
                        station = new StationInfo();        // newしていざという時に備える
                        break;
                        


                    // All the other station keys are consumed and dropped.
                    default:
                        break;
                }

                // 次の親パラメータのIDを読む
                paramID = pi8MemoryStream.ReadByte();
            }

            // paramID == 9 が消えたところでwhile文が終了した場合、
            // 親パラメータのIDも無駄に読んでしまているので、ポインタを戻す（byteの位置関係を戻す）
            // At the end of the file nothing was read (-1), so there is nothing to step back over.
            if (paramID != -1)
            {
                // The foreign table key is handed back before the combine runs, so the combine
                // cannot disturb the stream position.
                pi8MemoryStream.Position--;
            }

            // 機器と端局のリスト作成が終わったので、リストを結合してやる（これでやっとリストが完成した）
            this.CombineEquipmentsAndStations();
        }


        /// <summary>
        /// tmpStationListを、親機単位でequipmentListに分配して、そのタメに使ったtmpStationListはclearしてやる
        /// </summary>
        private void CombineEquipmentsAndStations()
        {
            // 機器リストが無かったり
            if (this.EquipmentList.Count <= 0)
            {
                // Returning before the Clear keeps the stations pending. A later station block
                // that runs after equipment has been read can still attach them.
                return;
            }

            // 端局リストが無かったら、なんもしなくていいので
            if (this.tmpStationList.Count <= 0)
            {
                // With nothing pending, there is nothing to attach or clear.
                return;
            }


            // TMPからstationListに定期する
            foreach (PI8Reader.StationInfo tmpStation in this.tmpStationList)
            {
                // Each station goes to the first equipment with the same ID. If equipment IDs
                // repeat, later equipment gets nothing. A station with no matching equipment is
                // lost when the list is cleared below.
                foreach (PI8Reader.EquipmentInfo equipment in this.EquipmentList)
                {
                    if (tmpStation.ID == equipment.ID)
                    {
                        // The same StationInfo object is shared, not copied, between the pending
                        // list and the equipment's list, until the pending list is cleared.
                        equipment.StationList.Add(tmpStation);
                        break;
                    }
                }
            }

            // 使って用済みになった一時リスト用領域は、初期化してやれば安全なのでやってやる
            this.tmpStationList.Clear();
        }


        /// <summary>
        /// CO回線の情報を読み込んで、格納する。
        /// </summary>
        /// <param name="pi8MemoryStream"></param>
        private void SetPI8CoInfo(MemoryStream pi8MemoryStream)
        {
            // The step-back and reread follow the same pattern as the other parsers; the key is 14
            // on entry.
            pi8MemoryStream.Position--; // 最初の1byteを飛ばしているので
            int paramID = pi8MemoryStream.ReadByte();

            // One object gathers fields across records and is stored when its co_access record
            // arrives.
            CoInfo coInfo = new CoInfo();
            while (paramID == (int)DBTable.CO)
            {
                int paramID_Child = pi8MemoryStream.ReadByte();
                // The size is consumed before key 0 is checked, as in the equipment and station
                // parsers.
                int paramSize = this.Read_SizeOfParameterLength(pi8MemoryStream);

                // パラメータIDが0だったら終わる
                if (paramID_Child == 0)
                {
                    // Key 0 ends parsing with its data unread and no step-back. A CoInfo whose
                    // co_access record has not arrived is not stored.
                    return;
                }

                // パラメータの実体を読んでくる
                byte[] paramData = new byte[paramSize];
                // The data is read here for every nonzero key, so ignored keys still advance the
                // stream to the next record.
                pi8MemoryStream.Read(paramData, 0, paramSize);

                // 各項目のパラメータをセットする
                switch ((DBObj_CO)paramID_Child)
                {
                    // システム名はいらんでしょ
                    case DBObj_CO.system_name:
                        break;

                    // PKは端局に性検三が振られていない時に、当てられる値なので
                    // これは0～fff の範囲内なので、ブッちぎってる値は属性に値が存在しないと言うことで破棄する
                    case DBObj_CO.pk:
                        break;

                    case DBObj_CO.id:
                        // The first two bytes are read in machine byte order.
                        coInfo.ID = BitConverter.ToInt16(paramData, 0);
                        break;

                    case DBObj_CO.co_name:
                        // The CO line name is Shift_JIS and is decoded with code page 932.
                        coInfo.Name = Encoding.GetEncoding(932).GetString(paramData);
                        break;
                        
                    // co_accessを読んだところで、リスト格納処理を行う
                    case DBObj_CO.co_access:
                        // Access is worked out from the first data byte before the object is
                        // stored. A fresh object then takes the next line's fields.
                        coInfo.Access = this.CalculateCoAccess(paramData);
                        CoList.Add(coInfo);
                        coInfo = new CoInfo();
                        break;
                        

                    // Keys other than id, co_name and co_access are read and dropped.
                    default:
                        break;
                }

                // 次の親パラメータのIDを読む
                paramID = pi8MemoryStream.ReadByte();
            }

            // paramID == 14 が消えたところでwhile文が終了した場合、
            // 親パラメータのIDも無駄に読んでしまているので、ポインタを戻す（byteの位置関係を戻す）
            // At the end of the file nothing was read (-1), so there is nothing to step back over.
            if (paramID != -1)
            {
                // The foreign table key is returned to the dispatcher.
                pi8MemoryStream.Position--;
            }
        }

        /// <summary>
        /// CO回線の使用方法情報を計算して返す
        /// </summary>
        /// <param name="coAccessBuffer">CO回線用に確保している領域の先頭ポインタ</param>
        /// <returns></returns>
        private string CalculateCoAccess(byte[] coAccessBuffer)
        {
            // Only the first byte is used, so data lies from 0 to 255 and the lower-bound checks
            // below always hold.
            int data = coAccessBuffer.ElementAt(0);

            if (0 <= data && data < 10)
            {
                // Values 0 to 9 give one digit; for example, 7 gives "7".
                return string.Format("{0:D1}", data);
            }

            if (10 <= data && data < 100)
            {
                // Values 10 to 99 give two digits; for example, 42 gives "42".
                return string.Format("{0:D2}", data);
            }

            if (100 <= data && data < 110)
            {
                // Values 100 to 109 drop the 100 and keep two digits. So 105 gives "05", which
                // differs from the "5" that 5 produces.
                data = data - 100;
                return string.Format("{0:D2}", data);
            }

            // Values 110 to 255 give an empty string.
            return "";
        }


        // 設定情報を読む必要が無い場合、Posを動かさずに移行する方法が無いので、読んで捨ててるだけの動作
        private void SetNothing(MemoryStream pi8MemoryStream)
        {
            // The dispatcher has already read the table key. This reads and discards the parameter
            // key, which is not needed to skip the record.
            pi8MemoryStream.ReadByte();
            // The size tells how many data bytes must be skipped to reach the next table key.
            int paramSize = this.Read_SizeOfParameterLength(pi8MemoryStream);

            // パラメータサイズが0byteだったら終わる
            if (paramSize == 0)
            {
                // With size 0 there is no data, and the stream already sits on the next table key.
                return;
            }
            byte[] paramData = new byte[paramSize];
            // The bytes are read only to move the stream past them; the array is then discarded.
            pi8MemoryStream.Read(paramData, 0, paramSize);
        }
    }
}  // namespace
