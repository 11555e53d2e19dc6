/*
 * Runs a mailbox-driven worker that records PCM audio blocks into a WAV file. The file has a
 * 1024-byte extension chunk of Shift_JIS text fields between the fmt and data chunks. Callers post
 * Start, Stop and Request mails through start, stop and request; run takes one mail per pass and
 * analyzeMail routes it to the receive methods. An open-file request closes any previous file,
 * creates the new one and writes the full header. Each later data request appends samples and
 * patches the RIFF size, data size and duration fields in place. Status changes and write failures
 * reach StatusNotifyHandler subscribers through the status-change event.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Reflection;

using PelreMex.App.Controller.ThreadLibrary;
using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Controller.LogLibrary;

namespace PelreMex.App.Controller.AudioRenderLibrary
{
    /// <summary>
    /// File save task
    /// </summary>
    internal class ClsFileSaveThread : ClsThread
    {
        // ファイル保存スレッドハンドラー定義
        public delegate void FileSaveThreadHandlerDelegate(object sender, ClsFileSaveParameter e);

        /// <summary>
        /// ファイル保存スレッドのハンドラエベントイベント定義
        /// </summary>
        public event FileSaveThreadHandlerDelegate StatusNotifyHandler;

        /// <summary>
        /// Event id type
        /// </summary>
        protected enum EventIdEnum
        {
            /// <summary>
            /// The only event id; postEvent acts on this value alone.
            /// </summary>
            eStatusChangeNotify,
        }

        // Define(wave)
        private static readonly byte[] RIFF_VALUE = { 0x52, 0x49, 0x46, 0x46 };            // "RIFF"
        private static readonly byte[] WAVE_VALUE = { 0x57, 0x41, 0x56, 0x45 };            // "WAVE"
        private static readonly byte[] FMT_VALUE = { 0x66, 0x6d, 0x74, 0x20 };             // "fmt "
        private static readonly byte[] DATA_VALUE = { 0x64, 0x61, 0x74, 0x61 };            // "data"
        private static readonly byte[] EXP_VALUE = { 0x6E, 0x38, 0x6B, 0x72 };             // "n8kr"
        /// <summary>
        /// Length of the fmt chunk body that follows the size field: format id 2, channels 2, rate
        /// 4, byte rate 4, block size 2, sample size 2 bytes.
        /// </summary>
        private static readonly UInt32 FMT_SIZE_VALUE = 16;                                // 16B(fixed)
        /// <summary>
        /// Fixed length of the extension chunk body; CreateWaveFileHeader fills exactly this many
        /// bytes, and every offset it stores after this chunk depends on it.
        /// </summary>
        private static readonly UInt32 EXP_SIZE_VALUE = 1024;                              // 1024B(fixed)
        private static readonly byte[] PCM_VALUE = { 0x01, 0x00 };                         // 1(fixed)
        private static readonly byte[] CHANNEL_VALUE = { 0x01, 0x00 };                     // 1
        /// <summary>
        /// Block size 2 = 1 channel × 16 bits / 8. It is written as given, not computed from
        /// CHANNEL_VALUE or BIT_VALUE, so changing either of those needs this changed too.
        /// </summary>
        private static readonly byte[] BLOCKSIZE_VALUE = { 0x02, 0x00 };                   // 2(fixed)
        private static readonly byte[] BIT_VALUE = { 0x10, 0x00 };                         // 16(fixed)

        //
        // Variable declaration section
        //

        /// <summary>
        /// Mail box instance
        /// </summary>
        private ClsMailBox mMbx = null;

        /// <summary>
        /// FileStream
        /// </summary>
        private FileStream mFileStream = null;

        /// <summary>
        /// BinaryWriter
        /// </summary>
        private BinaryWriter mBinaryWriter = null;

        /// <summary>
        /// SizePosition
        /// </summary>
        private int mSizeBuffPos = 0;

        /// <summary>
        /// DataSize Position
        /// </summary>
        private int mDataSizeBuffPos = 0;

        /// <summary>
        /// Header Size
        /// </summary>
        private UInt32 mHeaderSize = 0;

        /// <summary>
        /// DataSize
        /// </summary>
        private UInt32 mDataSize = 0;

        /// <summary>
        /// 連続送信時間[sec]
        /// </summary>
        private int mDuration = 0;

        /// <summary>
        /// 連続送信時間バッファの位置[byte]
        /// </summary>
        private int mDurationBuffPos = 0;

        /// <summary>
        /// 録音DataFilePath
        /// </summary>
        private string mRecordingDataFolderPath = string.Empty;

        /// <summary>
        /// AudioRenderProperty
        /// </summary>
        private ClsAudioRenderProperty mAudioRenderProperty = null;

        /// <summary>
        /// 録音DataFileName
        /// </summary>
        private string mRecordingDataFilePath = string.Empty;

        // データ同期用
        private object mLock;

        /// <summary>
        /// Constructor
        /// </summary>
        public ClsFileSaveThread()
            : base()
        {
            // Instance for mailbox
            this.mMbx = new ClsMailBox();
            // mLock is taken by CloseWaveFile and WriteWaveData, so a close and a data write
            // cannot interleave.
            mLock = new object();

            // The header offsets and mHeaderSize are set by CreateWaveFileHeader: 4, 1072, 60 and
            // 1068 for the layout it writes. Until a file is opened, the writer stays null and
            // WriteWaveData returns false.
            this.mFileStream = null;
            this.mBinaryWriter = null;
            this.mSizeBuffPos = 0;
            this.mHeaderSize = 0;
            this.mDataSizeBuffPos = 0;
            this.mDuration = 0;
            this.mDurationBuffPos = 0;
            this.mRecordingDataFolderPath = string.Empty;
            this.mAudioRenderProperty = null;
            this.mRecordingDataFilePath = string.Empty;
        }


        /// <summary>
        /// Destructor
        /// </summary>
        ~ClsFileSaveThread()
        {
        }

        /// <summary>
        /// Send of notification event
        /// </summary>
        /// <param name="id">イベントのID</param>
        /// <param name="objarray">イベントに必要なパラメータのobject配列</param>
        protected override void postEvent(int id, Object[] objarray)
        {
            // The int id is cast back to EventIdEnum; ids outside the enum fall through the switch
            // and do nothing.
            EventIdEnum type = (EventIdEnum)id;

            switch (type)
            {
                case EventIdEnum.eStatusChangeNotify:			// Status change notification
                    // With no subscriber, the event is neither logged nor delivered.
                    if (this.StatusNotifyHandler != null)
                    {
                        this.writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_1,
                            ClsLogThread.LogDivisionEnum.eDivisionInfomation,
                            "Event:Status changed notification(" + objarray[0].ToString() + ")");

                        // Subscribers receive the object returned by ClsFileSaveParameter.Copy,
                        // not the posted object itself.
                        this.StatusNotifyHandler(this, ClsFileSaveParameter.Copy((ClsFileSaveParameter)objarray[0])); //Status change(CopyをClsFileSaveParameterに渡す)
                    }
                    break;
            }
        }

        /// <summary>
        /// End of thread.
        /// </summary>
        /// <returns>true:Success</returns>
        public override bool Close()
        {

            return (true);
        }

        /// <summary>
        /// Thread processing
        /// </summary>
        /// <returns>true:success/false:Stop instruction</returns>
        protected override bool run()
        {
            bool stat = true;

            //
            // Mail reception
            //
            ClsFileSaveThreadMail mail = (ClsFileSaveThreadMail)this.mMbx.receive(3);

            // When receive yields no mail, stat stays true and the pass ends without work.
            if (mail != null) {
                stat = this.analyzeMail(mail);
                // The mail is disposed once analyzeMail returns, so each receive method must
                // finish with it before then.
                mail.Dispose();
            }

            return (stat);
        }

        /// <summary>
        /// Mail analysis
        /// </summary>
        /// <param name="mail">受信メールパラメータ</param>
        /// <returns>true:success/false:Stop instruction</returns>
        private bool analyzeMail(ClsFileSaveThreadMail mail)
        {
            bool stat = true;

            // Every handled id yields true, and unknown ids leave stat true. A Stop mail therefore
            // ends the thread through stopThread, not through this return value.
            switch (mail.Id)
            {
                case ClsFileSaveThreadMail.MailIDEnum.eStart:				//受信メールID:Start
                    this.writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_2,
                        ClsLogThread.LogDivisionEnum.eDivisionInfomation,
                        "Mail receive(" + mail.Id.ToString() + ")");

                    stat = this.receiveStart(mail);
                    break;

                case ClsFileSaveThreadMail.MailIDEnum.eStop:				//受信メールID:Stop
                    this.writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_2,
                        ClsLogThread.LogDivisionEnum.eDivisionInfomation,
                        "Mail receive(" + mail.Id.ToString() + ")");

                    stat = this.receiveStop(mail);
                    break;

                case ClsFileSaveThreadMail.MailIDEnum.eRequest:				//受信メールID:Request

                    // Data requests are not logged, keeping per-block traffic out of the log; all
                    // other request kinds are logged.
                    if (((ClsFileSaveParameterFileSaveControlReq)mail.Obj).ActionKind != ClsFileSaveParameterFileSaveControlReq.ActionKindEnum.eData)
                    {
                        this.writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_2,
                            ClsLogThread.LogDivisionEnum.eDivisionInfomation,
                            "Mail receive(" + mail.Id.ToString() + ")");
                    }
                    
                    stat = this.receiveRequest(mail);
                    break;
            }

            return (stat);
        }

        /// <summary>
        /// Process upon receipt of Start
        /// </summary>
        /// <param name="mail">受信メールパラメータ</param>
        /// <returns>true:success/false:Stop instruction</returns>
        private bool receiveStart(ClsFileSaveThreadMail mail)
        {
            //Statusを返す
            ClsFileSaveParameterStatusReport status = new ClsFileSaveParameterStatusReport(string.Empty, ClsFileSaveParameterStatusReport.StatusEnum.eStart);
            // Start only reports eStart with an empty station string; no file is opened until an
            // open-file request arrives.
            Object[] objArray = { status };

            this.fireEvent((int)EventIdEnum.eStatusChangeNotify, objArray);

            return (true);

        }

        /// <summary>
        /// Stop受信時の処理
        /// </summary>
        /// <param name="mail">受信メールパラメータ</param>
        /// <returns>true:success/false:Stop instruction</returns>
        private bool receiveStop(ClsFileSaveThreadMail mail)
        {
            // Any open file is closed first, so its header keeps the totals of the last
            // WriteWaveData call.
            this.CloseWaveFile();
            this.ClearFileInfo();

            //Statusを返す
            ClsFileSaveParameterStatusReport status = new ClsFileSaveParameterStatusReport(string.Empty,
                ClsFileSaveParameterStatusReport.StatusEnum.eStop);
            Object[] objArray = { status };
            this.fireEvent((int)EventIdEnum.eStatusChangeNotify, objArray);
            // stopThread(0) comes after fireEvent, so the eStop report is raised before the thread
            // is told to stop.
            this.stopThread(0);

            return (true);
        }

        /// <summary>
        /// Request受信時の処理
        /// </summary>
        /// <param name="mail">受信メールパラメータ</param>
        /// <returns>true:success/false:Stop instruction</returns>
        private bool receiveRequest(ClsFileSaveThreadMail mail)
        {
            //Requestパラメータを取得
            ClsFileSaveParameterFileSaveControlReq param = (ClsFileSaveParameterFileSaveControlReq)mail.Obj;

            switch (param.ActionKind)
            {
                case ClsFileSaveParameterFileSaveControlReq.ActionKindEnum.eData:				//送信データ受信
                    // Data is appended only while a file is open; otherwise WriteWaveData returns
                    // false and the block is dropped, while this method still returns true.
                    this.WriteWaveData(param.Duration, param.PCMData);
                    break;

                case ClsFileSaveParameterFileSaveControlReq.ActionKindEnum.eOpenFile:			//ファイルオープン要求受信
                    // A new open request closes the current file first, so at most one file is
                    // open at a time.
                    this.CloseWaveFile();

                    // ClearFileInfo resets mDuration to 0 before the path is built, so the file
                    // path is always generated with a duration of 0.
                    this.ClearFileInfo();

                    this.mRecordingDataFolderPath = param.FilePath;
                    // The property is copied into a new ClsAudioRenderProperty, kept for the
                    // header fields and for the station number in error reports.
                    this.mAudioRenderProperty = new ClsAudioRenderProperty(param.AudioRenderProperty);

					//録音データファイルパスの生成
					this.mRecordingDataFilePath = ClsDefine.GetRecordingDataFilePath(this.mRecordingDataFolderPath, this.mAudioRenderProperty, this.mDuration, false);

                    // False here means the folder, file or writer could not be created;
                    // OpenWaveFile has already released whatever it opened.
                    bool stat = this.OpenWaveFile(this.mRecordingDataFilePath);

                    if (stat) {
                        // A header that cannot be written closes the file and ends as an error.
                        try {
                            stat = this.CreateWaveFileHeader(this.mAudioRenderProperty);
                        }
                        catch (Exception) {
                            this.CloseWaveFile();
                            stat = false;
                        }
                    }
                    if (!stat) {

                        // StnNo is read before ClearFileInfo sets mAudioRenderProperty to null, so
                        // these steps must stay in this order.
                        ClsFileSaveParameterStatusReport status = new ClsFileSaveParameterStatusReport(
                                                                        this.mAudioRenderProperty.StnNo,
                                                                        ClsFileSaveParameterStatusReport.StatusEnum.eError);

                        this.ClearFileInfo();

                        Object[] objArray = { status };
                        this.fireEvent((int)EventIdEnum.eStatusChangeNotify, objArray);
                    }

                    break;

                case ClsFileSaveParameterFileSaveControlReq.ActionKindEnum.eCloseFile:			//ファイルクローズ要求受信
                    // A close request leaves the thread running, so a later open request can start
                    // a new file.
                    this.CloseWaveFile();

                    this.ClearFileInfo();

                    break;
            }

            return (true);
        }

        /// <summary>
        /// Mail transmission
        /// </summary>
        /// <param name="mail">送信メールパラメータ</param>
        /// <returns>true:success/false:Fault</returns>
        private bool sendMail(ClsFileSaveThreadMail mail)
        {
            bool stat = false;

            // Mails are queued only while the thread is running; otherwise stat stays false, which
            // start, stop and request ignore.
            if (this.isRunning())
            {
                // Every mail except a data request is logged here, and analyzeMail logs it again
                // on receipt.
                if ((mail.Id != ClsFileSaveThreadMail.MailIDEnum.eRequest) ||
                    (((ClsFileSaveParameterFileSaveControlReq)mail.Obj).ActionKind != ClsFileSaveParameterFileSaveControlReq.ActionKindEnum.eData))
                {
                    this.writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_2,
                        ClsLogThread.LogDivisionEnum.eDivisionInfomation,
                        "Mail receive(" + mail.Id.ToString() + ")");
                }

                stat = this.mMbx.send(mail);
            }

            return (stat);
        }

        /// <summary>
        /// 新規ファイルの作成
        /// </summary>
        /// <param name="strFilePath">オープンするファイルパス</param>
        /// <returns>true:成功/false:失敗</returns>
        private bool OpenWaveFile(string strFilePath)
        {
            // The folder is the text before the last backslash; a path with no backslash makes
            // Substring throw, which is caught and returned as false.
            try
            {
                //録音データの出力フォルダがなかったら作る
                string recordFolder = strFilePath.Substring(0, strFilePath.LastIndexOf('\\'));
                if (!Directory.Exists(recordFolder))
                {
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(recordFolder);
                }

                // FileMode.Create truncates an existing file of the same name, and FileShare.None
                // keeps other handles from opening it while recording.
                this.mFileStream = new FileStream(strFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
            }
            catch (Exception)
            {
                if (this.mFileStream != null)
                {
                    this.mFileStream.Close();
                    this.mFileStream.Dispose();
                    this.mFileStream = null;
                }

                return (false);
            }

            try
            {
                this.mBinaryWriter = new BinaryWriter(this.mFileStream);
            }
            catch (Exception)
            {
                // Cleanup releases the stream too, so a failed open leaves both mBinaryWriter and
                // mFileStream null.
                if (this.mBinaryWriter != null)
                {
                    this.mBinaryWriter.Close();
                    this.mBinaryWriter.Dispose();
                    this.mBinaryWriter = null;
                }

                if (this.mFileStream != null)
                {
                    this.mFileStream.Close();
                    this.mFileStream.Dispose();
                    this.mFileStream = null;
                }

                return (false);
            }

            return (true);
        }

        /// <summary>
        /// オープンしたファイルのクローズ
        /// </summary>
        /// <returns>true:成功/false:失敗</returns>
        private bool CloseWaveFile()
        {
            bool stat = true;

            lock (this.mLock)
            {
                try
                {
                    if (this.mBinaryWriter != null)
                    {
                        // Closing the BinaryWriter also closes the underlying mFileStream, so the
                        // later stream close finds it already closed.
                        this.mBinaryWriter.Close();
                        this.mBinaryWriter.Dispose();
                        this.mBinaryWriter = null;
                    }
                }
                catch (Exception)
                {
                    // The reference is dropped even when Close throws, so later calls do not retry
                    // the failed object; the result becomes false.
                    this.mBinaryWriter = null;
                    stat = false;
                }

                try
                {
                    if (this.mFileStream != null)
                    {
                        this.mFileStream.Close();
                        this.mFileStream.Dispose();
                        this.mFileStream = null;
                    }
                }
                catch (Exception)
                {
                    this.mFileStream = null;
                    stat = false;
                }
            }

            return (stat);
        }

        /// <summary>
        /// ファイル情報クリア
        /// </summary>
        /// <returns>true:成功/false:失敗</returns>
        private bool ClearFileInfo()
        {
            // Only path and property data are cleared. The header offsets and mDataSize keep their
            // values until the next CreateWaveFileHeader resets them.
            this.mRecordingDataFolderPath = string.Empty;
            this.mAudioRenderProperty = null;
            this.mDuration = 0;
            this.mRecordingDataFilePath = string.Empty;

            return (true);
        }

        /// <summary>
        /// 新規ファイルの生成(Header)
        /// </summary>
        /// <param name="audiorenderproperty">録音制御パラメータ</param>
        /// <returns>true:成功/false:失敗</returns>
        private bool CreateWaveFileHeader(ClsAudioRenderProperty audiorenderproperty)
        {
            // Requires the writer built by OpenWaveFile. Exceptions from the writes or the text
            // copies are not caught here and reach receiveRequest.
            if (this.mBinaryWriter == null)
            {
                return (false);
            }

            // buffpos tracks the file offset being written, so the size, duration and data-length
            // positions can be recorded for later patching.
            this.mBinaryWriter.Seek(0, SeekOrigin.Begin);

            // Ext8K.Wav Header
            // Offset0
            int buffpos = 0;
            this.mBinaryWriter.Write(RIFF_VALUE);                        // "RIFF"
            buffpos += 4;                                           // Add offset 4byte

            // Offset4
            this.mSizeBuffPos = buffpos;
            // Write(0) writes a 4-byte int placeholder; WriteWaveData later overwrites it with
            // data size plus mHeaderSize.
            this.mBinaryWriter.Write(0);						    // File Size[byte](-8byte)
            buffpos += 4;                                           // Add offset 4byte

            // Offset8
            this.mBinaryWriter.Write(WAVE_VALUE);						// "WAVE"
            buffpos += 4;                                           // Add offset 4byte

            // Offset12
            this.mBinaryWriter.Write(FMT_VALUE);						// "fmt "
            buffpos += 4;                                           // Add offset 4byte
            this.mBinaryWriter.Write(BitConverter.GetBytes(FMT_SIZE_VALUE));    // Fmt Size:16Byte(Fixed)
            buffpos += 4;                                           // Add offset 4byte

            // Offset20
            this.mBinaryWriter.Write(PCM_VALUE);						// Format ID:PCM(Fixed)
            buffpos += 2;                                           // Add offset 2byte

            // Offset22
            this.mBinaryWriter.Write(CHANNEL_VALUE);					// channel:1(Fixed)
            buffpos += 2;                                           // Add offset 2byte

            // Offset24
            this.mBinaryWriter.Write(BitConverter.GetBytes(audiorenderproperty.SamplingRate));     //size[Hz]
            buffpos += 4;                                           // Add offset 4byte

            // Offset28
            int bytepersec_value = audiorenderproperty.SamplingRate * (BIT_VALUE[0]/8) * CHANNEL_VALUE[0];
            this.mBinaryWriter.Write(BitConverter.GetBytes(bytepersec_value));          // Sample rate(Hz) * Block size(Byte) * Number of channels
            buffpos += 4;                                           // Add offset 4byte

            // Offset32
            this.mBinaryWriter.Write(BLOCKSIZE_VALUE);					// Block size
            buffpos += 2;                                           // Add offset 2byte

            // Offset34
            this.mBinaryWriter.Write(BIT_VALUE);						// Sample size[bit](Fixed)
            buffpos += 2;                                           // Add offset 2byte

            //
            // Exp Chunk
            //

            // Offset36
            this.mBinaryWriter.Write(EXP_VALUE);						// "n8kr"
            buffpos += 4;                                           // Add offset 4byte

            // Offset40
            this.mBinaryWriter.Write(BitConverter.GetBytes(EXP_SIZE_VALUE));    // Exp領域cnk_sz(1024B)
            buffpos += 4;                                           // Add offset 4byte

            // The extension body is built in a zeroed 1024-byte buffer and written whole, so any
            // slot whose text is shorter than its width, or that is skipped, stays zero-filled.
            byte[] cnkbuff = new byte[EXP_SIZE_VALUE];
            
            //---------------------------------------------
            const int CHARSIZE = 8;

            // iIndex is the offset inside the extension body. Each field sits in a fixed slot of
            // 8, 16 or 32 bytes, and iIndex advances by the slot width, not by the encoded length.
            int iIndex = 0;

            byte[] databuff;
            string[] spstr;

            System.Text.Encoding encSjis = System.Text.Encoding.GetEncoding("Shift_JIS");

            //Offset44
            //Start date  (00h~0Fh) 
            databuff = encSjis.GetBytes(audiorenderproperty.StartDate.ToString("yyyyMMddHHmmss"));
            // The date text is 14 digits, leaving the last 2 bytes of its 16-byte slot zero.
            Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
            iIndex += CHARSIZE * 2;

            // mDuration restarts at 0, so the first data block whose duration differs from 0
            // rewrites this slot.
            this.mDuration = 0;
            // The duration slot starts 16 bytes into the extension body, and buffpos is 44 here,
            // so mDurationBuffPos is 60; WriteWaveData rewrites the text at that file offset.
            this.mDurationBuffPos = iIndex + buffpos;
            //Duration or Hold  (10h~1Fh)
            databuff = encSjis.GetBytes(ClsDefine.GetDurationString(this.mDuration, string.Empty));
            Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
            iIndex += CHARSIZE * 2;

            //Mode Str  (20h~3Fh)
            databuff = encSjis.GetBytes(ClsDefine.GetModeKindString(audiorenderproperty.Mode));
            Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
            // After the 32-byte mode slot, iIndex is 64.
            iIndex += CHARSIZE * 4;

            //TransMit
            //番組
            if (!string.IsNullOrEmpty(audiorenderproperty.TxNo))
            {
                // With two or more parts, the first two go into two 8-byte slots and any further
                // parts are ignored; with one part, it fills the whole 16-byte slot.
                spstr = audiorenderproperty.TxNo.Split(ClsDefine.EQ_LINE_SPLIT_CHAR);
                if (spstr.Length > 1)
                {
                    //送信機IDと番組IDがある
                    databuff = encSjis.GetBytes(spstr[0]);//送信機ID
                    Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
                    iIndex += CHARSIZE;

                    databuff = encSjis.GetBytes(spstr[1]);//番組ID
                    Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
                    iIndex += CHARSIZE;
                }
                else
                {
                    databuff = encSjis.GetBytes(spstr[0]);//送信機ID
                    Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
                    iIndex += CHARSIZE * 2;
                }

            }
            else
            {
                // A null or empty TxNo leaves its 16-byte slot zero.
                iIndex += CHARSIZE * 2;
            }

            //送信機情報がNONEなら送信機IDを書く。
            if (audiorenderproperty.TxInfo.CompareTo("NONE") != 0)
            {
                // Unless TxInfo is exactly "NONE", it fills the next 8-byte slot; otherwise the
                // whole unsplit TxNo is written there.
                databuff = encSjis.GetBytes(audiorenderproperty.TxInfo);//送信機情報
            }
            else
            {
                databuff = encSjis.GetBytes(audiorenderproperty.TxNo);//送信機ID
            }

            Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
            iIndex += CHARSIZE;

            //送信機名称
            databuff = encSjis.GetBytes(audiorenderproperty.TxName);
            Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
            // The transmitter block ends at iIndex 96.
            iIndex += CHARSIZE;


            //Receiver1
            //番組
            if (!string.IsNullOrEmpty(audiorenderproperty.RxNo))
            {
                // The receiver fields repeat the transmitter layout (16 bytes of id, 8 of info, 8
                // of name) and end at iIndex 128.
                spstr = audiorenderproperty.RxNo.Split(ClsDefine.EQ_LINE_SPLIT_CHAR);
                if (spstr.Length > 1)
                {
                    //受信機IDと番組IDがある
                    databuff = encSjis.GetBytes(spstr[0]);//受信機ID
                    Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
                    iIndex += CHARSIZE;

                    databuff = encSjis.GetBytes(spstr[1]);//番組ID
                    Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
                    iIndex += CHARSIZE;
                }
                else
                {
                    databuff = encSjis.GetBytes(spstr[0]);//受信機ID
                    Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
                    iIndex += CHARSIZE * 2;
                }

            }
            else
            {
                iIndex += CHARSIZE * 2;
            }

            //受信機情報がNONEなら受信機IDを書く。
            if (audiorenderproperty.RxInfo.CompareTo("NONE") != 0)
            {
                databuff = encSjis.GetBytes(audiorenderproperty.RxInfo);//受信機情報
            }
            else
            {
                databuff = encSjis.GetBytes(audiorenderproperty.RxNo);//受信機ID
            }

            Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
            iIndex += CHARSIZE;

            //受信機名称
            databuff = encSjis.GetBytes(audiorenderproperty.RxName);
            Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
            iIndex += CHARSIZE;

            //Receiver2
            //番組
            if (!string.IsNullOrEmpty(audiorenderproperty.Rx2No))
            {
                // The second receiver uses the same layout and ends at iIndex 160.
                spstr = audiorenderproperty.Rx2No.Split(ClsDefine.EQ_LINE_SPLIT_CHAR);
                if (spstr.Length > 1)
                {
                    //受信機IDと番組IDがある
                    databuff = encSjis.GetBytes(spstr[0]);//受信機ID
                    Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
                    iIndex += CHARSIZE;

                    databuff = encSjis.GetBytes(spstr[1]);//番組ID
                    Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
                    iIndex += CHARSIZE;
                }
                else
                {
                    databuff = encSjis.GetBytes(spstr[0]);//受信機ID
                    Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
                    iIndex += CHARSIZE * 2;
                }

            }
            else
            {
                iIndex += CHARSIZE * 2;
            }

            //受信機情報がNONEなら受信機IDを書く。
            if (audiorenderproperty.Rx2Info.CompareTo("NONE") != 0)
            {
                databuff = encSjis.GetBytes(audiorenderproperty.Rx2Info);//受信機情報
            }
            else
            {
                databuff = encSjis.GetBytes(audiorenderproperty.Rx2No);//受信機ID
            }

            Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
            iIndex += CHARSIZE;

            //受信機名称
            databuff = encSjis.GetBytes(audiorenderproperty.Rx2Name);
            Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
            iIndex += CHARSIZE;

            //呼出し情報
            int pagingNum = 0;
            // spstr is reset so no earlier split is reused. With no paging info, pagingNum stays 0
            // and the loop stops at num < pagingNum before spstr.Length is read.
            spstr = null;
            if (!string.IsNullOrEmpty(audiorenderproperty.PagingInfo))
            {
                spstr = audiorenderproperty.PagingInfo.Split(ClsDefine.PAGING_SPLIT_CHAR);
                pagingNum = spstr.Length;
            }

            //宛先数を書く
            databuff = encSjis.GetBytes(pagingNum.ToString());
            // The destination count is written as decimal text in a 16-byte slot at body offset
            // 160; for example, 3 is written as the text "3".
            Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
            iIndex += CHARSIZE*2;//16BYTE

            //宛先は最大16宛先で400BYTE
            for (int num = 0; num < pagingNum && num < spstr.Length && iIndex < cnkbuff.Length; num++)
            {
                // Each destination takes an 8-byte slot starting at body offset 176; the loop also
                // stops once iIndex reaches the end of the buffer.
                databuff = encSjis.GetBytes(spstr[num]);
                // Text that would run past the end of cnkbuff makes Buffer.BlockCopy throw
                // ArgumentException.
                Buffer.BlockCopy(databuff, 0, cnkbuff, iIndex, databuff.Length);
                iIndex += CHARSIZE;

            }
            //宛先領域の残り
            iIndex += 400 - pagingNum * CHARSIZE;                   //残り

            // When the count fits the 400-byte area, iIndex ends at 176 + 400 + 448 = 1024; for
            // example, 3 destinations give 176 + 24 + 376 = 576 before this step.
            iIndex += 448; // 残の448バイトは空き領域

            this.mBinaryWriter.Write(cnkbuff);

            // buffpos moves from 44 to 1068, the offset of the data chunk id.
            buffpos += cnkbuff.Length;                              // Exp Chunk Addr,Size Add data pos


			// Ext8K.Wav Header
            this.mBinaryWriter.Write(DATA_VALUE);						// "data"
            buffpos += 4;                                           // Add offset 4byte

            // mDataSizeBuffPos becomes 1072, the data length field patched by every WriteWaveData
            // call.
            this.mDataSizeBuffPos = buffpos;
            this.mBinaryWriter.Write(0);			            // Entity data length
            buffpos += 4;                                           // Add offset 4byte

            // mHeaderSize = 1076 − 8 = 1068: the header bytes counted by the RIFF size field,
            // which excludes its first 8 bytes.
            this.mHeaderSize = (UInt32)(buffpos - 8);
            this.mDataSize = 0;

            // Flush pushes the header through to the file before any data arrives.
            this.mBinaryWriter.Flush();

            return (true);
        }

        /// <summary>
        /// 送信データのファイル書き込み
        /// </summary>
        /// <param name="duration">[s]連続送信時間</param>
        /// <param name="data">送信データ</param>
        /// <returns>true:成功/false:失敗</returns>
        private bool WriteWaveData(int duration, byte[] data)
        {
            // The lock covers the header patches and the append together, so CloseWaveFile cannot
            // run between them.
            lock (this.mLock)
            {
                try
                {
                    if (this.mBinaryWriter == null)
                    {
                        // Returning inside the lock releases it; data that arrives with no open
                        // file is dropped.
                        return (false);
                    }

                    // mDataSize is a UInt32 running total of PCM bytes; for example, two 320-byte
                    // blocks make 640.
                    this.mDataSize += (uint)data.Length;

                    // The RIFF size is rewritten on every block as mDataSize + mHeaderSize, for
                    // example 640 + 1068 = 1708, so the file carries the totals of its last
                    // completed write.
                    this.mBinaryWriter.Seek(this.mSizeBuffPos, SeekOrigin.Begin);
                    this.mBinaryWriter.Write(this.mDataSize + this.mHeaderSize);

                    // The duration text is rewritten only when the caller's value differs from the
                    // last one written.
                    if (duration!=this.mDuration){

                        System.Text.Encoding encSjis = System.Text.Encoding.GetEncoding("Shift_JIS");

                        this.mDuration = duration;

                        this.mBinaryWriter.Seek(this.mDurationBuffPos, SeekOrigin.Begin);
                        byte[] strDatebuff = encSjis.GetBytes(ClsDefine.GetDurationString(this.mDuration, string.Empty));
                        this.mBinaryWriter.Write(strDatebuff);
                    }

                    this.mBinaryWriter.Seek(this.mDataSizeBuffPos, SeekOrigin.Begin);
                    this.mBinaryWriter.Write(this.mDataSize);

                    // Seeking to the end after the patches makes each block land after all earlier
                    // blocks.
                    this.mBinaryWriter.Seek(0, SeekOrigin.End);
                    this.mBinaryWriter.Write(data);
                    this.mBinaryWriter.Flush();
                }
                catch (Exception)
                {
                    // On any write error, this reports eError, closes the file and drops its info;
                    // StnNo is read before ClearFileInfo nulls the property. The method still
                    // returns true.
                    ClsFileSaveParameterStatusReport status = new ClsFileSaveParameterStatusReport(this.mAudioRenderProperty.StnNo,
                                                                ClsFileSaveParameterStatusReport.StatusEnum.eError);

                    this.CloseWaveFile();
                    this.ClearFileInfo();

                    Object[] objArray = { status };
                    this.fireEvent((int)EventIdEnum.eStatusChangeNotify, objArray);
                }
            }

            return (true);
        }

        /// <summary>
        /// 処理履歴書き込み
        /// </summary>
        /// <description>指定したコメントをログファイルに書き込みます</description>
        /// <param name="name">メソッド名</param>
        /// <param name="level">ログ出力レベル</param>
        /// <param name="division">ログ出力区分</param>
        /// <param name="message">コメント文</param>
        /// <returns>書き込みの結果</returns>
        private bool writeLogProcess(string name, ClsLogThread.LogLevelEnum level, ClsLogThread.LogDivisionEnum division, string message)
        {
            // The log source is the runtime class name joined to the given method name with a dot.
            return (ClsLogThread.GetInstance().WriteLogProcess((int)level, String.Format("{0}.{1}", this.GetType().Name, name), division, message));
        }

        /// <summary>
        /// 外部I/O受信ログ書き込み
        /// </summary>
        /// <description>指定したコメントをログファイルに書き込みます</description>
        /// <param name="name">メソッド名</param>
        /// <param name="level">ログ出力レベル</param>
        /// <param name="division">ログ出力区分</param>
        /// <param name="message">コメント文</param>
        /// <param name="size">外部I/O受送信データサイズ</param>
        /// <param name="data">外部I/O受送信データ</param>
        /// <returns>書き込みの結果</returns>
        private bool writeLogDeviceInterface(string name, ClsLogThread.LogLevelEnum level, ClsLogThread.LogDivisionEnum division, string message, int size, byte[] data)
        {
            string stmp = "";

            stmp += message + ":";

            // Appends the first size bytes of data, two uppercase hex digits each, after
            // "message:"; bytes 0x0A and 0xFF give "message:0AFF". A size larger than data.Length
            // throws IndexOutOfRangeException.
            for (int i = 0; i < size; i++)
            {
                stmp += String.Format("{0:X2}", data[i]);
            }

            return (ClsLogThread.GetInstance().WriteLogProcess((int)level, String.Format("{0}.{1}", this.GetType().Name, name), division, stmp));
        }

        /// <summary>
        /// Start
        /// </summary>
        /// <returns>true</returns>
        public bool start()
        {
            // The sendMail result is discarded, so true is returned even when the thread is not
            // running and nothing is queued.
            this.sendMail(new ClsFileSaveThreadMail(ClsFileSaveThreadMail.MailIDEnum.eStart, null));
            return (true);
        }

        /// <summary>
        /// Stop
        /// </summary>
        /// <returns>true</returns>
        public bool stop()
        {
            // On the worker thread, Stop closes any file, reports eStop and then calls stopThread.
            this.sendMail(new ClsFileSaveThreadMail(ClsFileSaveThreadMail.MailIDEnum.eStop, null));
            return (true);
        }

        /// <summary>
        /// 要求送信
        /// </summary>
        /// <param name="param">送信パラメータ</param>
        /// <returns>true</returns>
        public bool request(ClsFileSaveParameterFileSaveControlReq param)
        {
            // analyzeMail and receiveRequest cast mail.Obj to
            // ClsFileSaveParameterFileSaveControlReq, so request mails must carry that type.
            this.sendMail(new ClsFileSaveThreadMail(ClsFileSaveThreadMail.MailIDEnum.eRequest,
                                                        param));
            return (true);
        }

    }
}
