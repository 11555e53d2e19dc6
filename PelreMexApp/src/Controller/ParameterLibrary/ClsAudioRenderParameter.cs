/*
 * Defines the messages handed to the audio render side: a base class holding a kind tag and a
 * station number, and four subclasses that each fix their own tag in their constructors. Callers
 * build a message with one of the subclass constructors and duplicate it with the static Copy,
 * which reads the tag, casts the instance to the matching subclass and calls that subclass's copy
 * constructor. The tag and the runtime type must therefore agree. Byte buffers and the nested
 * property object are copied into new instances, so a copy shares no mutable state with its source
 * or with the caller's arguments.
 */
using System;

namespace PelreMex.App.Controller.ParameterLibrary
{
    /*
     * AudioRenderThreadIF用パラメータの派生生成元になるクラス
     */
    public class ClsAudioRenderParameter
    {
        /// <summary>
        /// パラメータ種類
        /// </summary>
        public enum ParameterKindEnum
        {
            /// <summary>
            /// Only the base default constructor sets this kind, and Copy turns an instance with it
            /// into a plain base-class copy.
            /// </summary>
            eNothing = 0,  //未定義
            eConnectStatus = 1,  //接続状態通知
            eAudioRenderControlReq = 2,  //音声再生制御依頼
            eAudioRenderStreamReport = 3,  //音声再生用音声データ通知
            eAudioRenderRecvErrorReport = 4   //音声再生用音声データ受信エラー通知
        }

        /// <summary>
        /// パラメータ種類
        /// </summary>
        public ParameterKindEnum Parameter { get; set; }

        /// <summary>
        /// Every default constructor in this file sets this to an empty string rather than null;
        /// the other constructors store whatever they are given.
        /// </summary>
        public string StnNo { get; set; }
        #region 共通操作メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsAudioRenderParameter()
        {
            // Leaving the kind at eNothing makes Copy take its plain base-class branch for an
            // instance built this way.
            Parameter = ParameterKindEnum.eNothing;
            StnNo     = string.Empty;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsAudioRenderParameter()
        {
        }

        /// <summary>
        /// パラメータ種類指定
        /// </summary>
        /// <param name="parameter">パラメータ種類</param>
        /// <param name="stnno">局番号</param>
        public ClsAudioRenderParameter(ParameterKindEnum parameter, string stnno)
        {
            // Nothing here ties the kind to the runtime type. If a base-class instance is given a
            // subclass kind, Copy's cast fails with InvalidCastException.
            Parameter = parameter;
            StnNo = stnno;
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">コピー元</param>
        public ClsAudioRenderParameter(ClsAudioRenderParameter data)
        {
            // Copies only the two base fields. A subclass instance passed here yields a plain base
            // object without its extra data, so polymorphic duplication has to go through Copy.
            Parameter = data.Parameter;
            StnNo = data.StnNo;
        }

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="data">コピー元</param>
        /// <returns>コピー先</returns>
        static public ClsAudioRenderParameter Copy(ClsAudioRenderParameter data)
        {
            // Stays null for null input and for any tag value that no case in the switch below
            // handles, such as an integer cast to the enum.
            ClsAudioRenderParameter ret = null;
            // A message built with its default constructor holds no parameter; nor does its copy.
            if (data == null)
            {
                return ret;
            }
            // Dispatch is on the stored tag, not on the runtime type. For example, an object built
            // by ClsAudioRenderParameterConnectStatus carries eConnectStatus and is routed to that
            // class's copy constructor.
            switch (data.Parameter)
            {
                case ParameterKindEnum.eNothing:
                    ret = new ClsAudioRenderParameter(data);
                    break;
                case ParameterKindEnum.eConnectStatus:
                    ret = new ClsAudioRenderParameterConnectStatus((ClsAudioRenderParameterConnectStatus)data);
                    break;
                case ParameterKindEnum.eAudioRenderControlReq:
                    ret = new ClsAudioRenderParameterAudioRenderControlReq((ClsAudioRenderParameterAudioRenderControlReq)data);
                    break;
                case ParameterKindEnum.eAudioRenderStreamReport:
                    ret = new ClsAudioRenderParameterAudioRenderStreamReport((ClsAudioRenderParameterAudioRenderStreamReport)data);
                    break;
                case ParameterKindEnum.eAudioRenderRecvErrorReport:
                    ret = new ClsAudioRenderParameterAudioRenderRecvErrorReport((ClsAudioRenderParameterAudioRenderRecvErrorReport)data);
                    break;
                    
            }
            // On success the result is a new object whose arrays and property object are fresh
            // copies.
            return ret;
        }
        #endregion
    }

    /// <summary>
    /// 音声再生スレッド部用接続状態通知用パラメータクラス
    /// </summary>
    public class ClsAudioRenderParameterConnectStatus : ClsAudioRenderParameter
    {
        /// <summary>
        /// Starts at eInitial in the default constructor; the other constructors take the value as
        /// given.
        /// </summary>
        public ClsDefine.ConnectStatusEnum ConnectStatus { get; set; }
        /// <summary>
        /// Zero in the default constructor; no range check is made on the port passed in.
        /// </summary>
        public int RecvPort { get; set; }

        /// <summary>
        /// コンストラクタ (音声再生スレッド部用接続状態通知用パラメータクラス)
        /// </summary>
        public ClsAudioRenderParameterConnectStatus()
        {
            // Fixing the tag here is what lets Copy route instances of this class to their own
            // copy constructor.
            Parameter = ClsAudioRenderParameter.ParameterKindEnum.eConnectStatus;
            StnNo = string.Empty;
            ConnectStatus = ClsDefine.ConnectStatusEnum.eInitial;
            RecvPort = 0;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsAudioRenderParameterConnectStatus()
        {
        }

        /// <summary>
        /// コンストラクタ (音声再生スレッド部用接続状態通知用パラメータクラス)
        /// </summary>
        /// <param name="stnno">局番号</param>
        /// <param name="connectstatus">音声再生スレッド接続状態</param>
        /// <param name="recvport">データ受信ポート番号</param>
        public ClsAudioRenderParameterConnectStatus(string stnno, ClsDefine.ConnectStatusEnum connectstatus, int recvport)
        {
            Parameter = ParameterKindEnum.eConnectStatus;
            StnNo = stnno;
            ConnectStatus = connectstatus;
            RecvPort = recvport;
        }

        /// <summary>
        /// コピーコンストラクタ (音声再生スレッド部用接続状態通知用パラメータクラス)
        /// </summary>
        /// <param name="data">コピー元音声再生スレッド部用接続状態通知用パラメータクラス</param>
        public ClsAudioRenderParameterConnectStatus(ClsAudioRenderParameterConnectStatus data)
        {
            // Takes the tag from the source rather than resetting it, so the copy keeps whatever
            // tag the source held.
            Parameter = data.Parameter;
            StnNo = data.StnNo;
            ConnectStatus = data.ConnectStatus;
            RecvPort = data.RecvPort;
        }
    }

    /// <summary>
    /// 音声再生スレッド管理部用音声再生制御用パラメータクラス
    /// </summary>
    public class ClsAudioRenderParameterAudioRenderControlReq : ClsAudioRenderParameter
    {
        /// <summary>
        /// 行動種別
        /// </summary>
        public enum ActionKindEnum
        {
            eNone  = 0,  //未定義
            eStream= 1,  //再生ストリーム通知
            eHold  = 2,  //保留再生ストリーム通知
            eHoldOther = 3  //保留再生ストリーム通知
        }
        /// <summary>
        /// 再生状態
        /// </summary>
        public enum StatusEnum
        {
            eNone = 0,  //未定義
            eStart = 1,
            eEnd = 2
        }

        /// <summary>
        /// Each constructor fills this with a new instance (an empty one by default), so the
        /// message never shares the caller's property object.
        /// </summary>
        public ClsAudioRenderProperty AudioRenderProperty { get; set; }
        public ActionKindEnum ActionKind { get; set; }
        public StatusEnum Status { get; set; }

        /// <summary>
        /// コンストラクタ (音声再生スレッド管理部用音声再生制御用パラメータクラス)
        /// </summary>
        public ClsAudioRenderParameterAudioRenderControlReq()
        {
            // The default request has an empty property object, not null, and action and status
            // both at eNone.
            Parameter   = ClsAudioRenderParameter.ParameterKindEnum.eAudioRenderControlReq;
            StnNo       = string.Empty;
            AudioRenderProperty = new ClsAudioRenderProperty();
            ActionKind = ClsAudioRenderParameterAudioRenderControlReq.ActionKindEnum.eNone;
            Status = ClsAudioRenderParameterAudioRenderControlReq.StatusEnum.eNone;
        }

        /// <summary>
        /// コンストラクタ (音声再生スレッド管理部用音声再生制御用パラメータクラス)
        /// </summary>
        /// <param name="stnno">局番号</param>
        /// <param name="audiorenderproperty">音声再生プロパティ</param>
        /// <param name="actionkind">行動種別</param>
        /// <param name="status">再生状態</param>
        public ClsAudioRenderParameterAudioRenderControlReq(string stnno, ClsAudioRenderProperty audiorenderproperty,
                                                            ClsAudioRenderParameterAudioRenderControlReq.ActionKindEnum actionkind,
                                                            ClsAudioRenderParameterAudioRenderControlReq.StatusEnum status)
        {
            Parameter = ClsAudioRenderParameter.ParameterKindEnum.eAudioRenderControlReq;
            StnNo = stnno;
            // Copies the caller's property so later edits to it do not reach the queued message. A
            // null argument throws NullReferenceException inside the property copy constructor.
            AudioRenderProperty = new ClsAudioRenderProperty(audiorenderproperty);
            ActionKind = actionkind;
            Status = status;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsAudioRenderParameterAudioRenderControlReq()
        {
        }

        /// <summary>
        /// コピーコンストラクタ (音声再生スレッド管理部用音声再生制御用パラメータクラス)
        /// </summary>
        /// <param name="data">コピー元音声再生スレッド管理部用音声再生制御用パラメータクラス</param>
        public ClsAudioRenderParameterAudioRenderControlReq(ClsAudioRenderParameterAudioRenderControlReq data)
        {
            Parameter = data.Parameter;
            StnNo = data.StnNo;
            // The source's property must be non-null, because the property copy constructor reads
            // its fields directly.
            AudioRenderProperty = new ClsAudioRenderProperty(data.AudioRenderProperty);
            ActionKind = data.ActionKind;
            Status = data.Status;
        }

    }

    /// <summary>
    /// 音声再生スレッド管理部用PCMデータ通知用パラメータクラス
    /// </summary>
    public class ClsAudioRenderParameterAudioRenderStreamReport : ClsAudioRenderParameter
    {
        /// <summary>
        /// 受信パケットのペイロードタイプ
        /// </summary>
        public byte PayloadType { get; set; }

        /// <summary>
        /// 受信パケットのシーケンスNo
        /// </summary>
        public ushort RcvSeqNo { get; set; }

        /// <summary>
        /// 受信パケットのタイムスタンプ
        /// </summary>
        public ulong RcvTimeStamp { get; set; }

        /// <summary>
        /// 受信パケットのPCMデータ
        /// </summary>
        public byte[] PCMData { get; set; }

        /// <summary>
        /// 受信パケットのPCMデータ時間
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// 音声再生スレッド側録音ファイル作成要否
        /// </summary>
        public bool FileCreate { get; set; }

        /// <summary>
        /// コンストラクタ (音声再生スレッド管理部用PCMデータ通知用パラメータクラス)
        /// </summary>
        public ClsAudioRenderParameterAudioRenderStreamReport()
        {
            // A default stream report carries no audio: PCMData is null and Duration is zero.
            Parameter   = ParameterKindEnum.eAudioRenderStreamReport;
            StnNo       = string.Empty;
            PayloadType = 0;
            RcvSeqNo    = 0;
            RcvTimeStamp = 0;
            PCMData     = null;
            Duration    = 0;
            FileCreate  = false;
        }

        /// <summary>
        /// コンストラクタ (音声再生スレッド管理部用PCMデータ通知用パラメータクラス)
        /// </summary>
        /// <param name="stnno">局番号</param>
        /// <param name="payloadtype">受信パケットのペイロードタイプ</param>
        /// <param name="rcvseqno">受信パケットのシーケンスNo</param>
        /// <param name="rcvtimestamp">受信パケットのタイムスタンプ</param>
        /// <param name="pcmdata">受信パケットのPCMデータ</param>
        /// <param name="duration">受信パケットのPCMデータ時間</param>
        /// <param name="filecreate">音声再生スレッド側録音ファイル作成要否</param>
        public ClsAudioRenderParameterAudioRenderStreamReport(string stnno, byte payloadtype, ushort rcvseqno, ulong rcvtimestamp,
                                                              byte[] pcmdata, int duration, bool filecreate)
        {
            Parameter   = ParameterKindEnum.eAudioRenderStreamReport;
            StnNo       = stnno;
            PayloadType = payloadtype;
            RcvSeqNo    = rcvseqno;
            RcvTimeStamp = rcvtimestamp;
            // Allocates a new array the same length as the input, so the caller can reuse its
            // receive buffer. For example, a 320-byte packet gives a new 320-byte array. A null
            // input stays null.
            if (pcmdata != null)
            {
                PCMData = new byte[pcmdata.Length];
                // For a byte array, BlockCopy's byte offsets and count equal element indices, so
                // Length copies the whole buffer.
                Buffer.BlockCopy(pcmdata, 0, PCMData, 0, pcmdata.Length);
            }
            else
            {
                PCMData = null;
            }
            // Stored as given; it is not checked against the length of PCMData.
            Duration    = duration;
            FileCreate  = filecreate;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsAudioRenderParameterAudioRenderStreamReport()
        {
        }

        /// <summary>
        /// コピーコンストラクタ (音声再生スレッド管理部用PCMデータ通知用パラメータクラス)
        /// </summary>
        /// <param name="data">コピー元音声再生スレッド管理部用PCMデータ通知用パラメータクラス</param>
        public ClsAudioRenderParameterAudioRenderStreamReport(ClsAudioRenderParameterAudioRenderStreamReport data)
        {
            Parameter = data.Parameter;
            StnNo = data.StnNo;
            PayloadType = data.PayloadType;
            RcvSeqNo = data.RcvSeqNo;
            RcvTimeStamp = data.RcvTimeStamp;
            // Uses the same deep copy as the value constructor, so the copy and the source never
            // share an audio buffer.
            if (data.PCMData != null)
            {
                PCMData = new byte[data.PCMData.Length];
                Buffer.BlockCopy(data.PCMData, 0, PCMData, 0, data.PCMData.Length);
            }
            else
            {
                PCMData = null;
            }
            Duration = data.Duration;
            FileCreate = data.FileCreate;
        }
    }

    /// <summary>
    /// 音声再生スレッド管理部用データ受信エラー通知用パラメータクラス
    /// </summary>
    public class ClsAudioRenderParameterAudioRenderRecvErrorReport : ClsAudioRenderParameter
    {
        /// <summary>
        /// 音声再生スレッド部データ受信エラーコード
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// コンストラクタ (音声再生スレッド管理部用データ受信エラー通知用パラメータクラス)
        /// </summary>
        public ClsAudioRenderParameterAudioRenderRecvErrorReport()
        {
            // The error code defaults to zero; the values it takes are not defined in this class.
            Parameter = ParameterKindEnum.eAudioRenderRecvErrorReport;
            StnNo = string.Empty;
            ErrorCode = 0;
        }

        /// <summary>
        /// コンストラクタ (音声再生スレッド管理部用データ受信エラー通知用パラメータクラス)
        /// </summary>
        /// <param name="stnno">局番号</param>
        /// <param name="errorcode">音声再生スレッド部データ受信エラーコード</param>
        public ClsAudioRenderParameterAudioRenderRecvErrorReport(string stnno, int errorcode)
        {
            Parameter = ParameterKindEnum.eAudioRenderRecvErrorReport;
            StnNo = stnno;
            ErrorCode = errorcode;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsAudioRenderParameterAudioRenderRecvErrorReport()
        {
        }

        /// <summary>
        /// コピーコンストラクタ (音声再生スレッド管理部用データ受信エラー通知用パラメータクラス)
        /// </summary>
        /// <param name="data">コピー元音声再生スレッド管理部用データ受信エラー通知用パラメータクラス</param>
        public ClsAudioRenderParameterAudioRenderRecvErrorReport(ClsAudioRenderParameterAudioRenderRecvErrorReport data)
        {
            Parameter = data.Parameter;
            StnNo = data.StnNo;
            ErrorCode = data.ErrorCode;
        }
    }
}
