/*
 * Defines the messages handed to the file-save side, using the same pattern: a base class with a
 * kind tag and a static Copy that casts by tag to one of two subclasses. Unlike the audio
 * messages, the station number lives only in the status report subclass. The control request has
 * three value constructors that fill path plus property, duration plus PCM data, or neither,
 * leaving the unused fields null or empty. ClsAudioRenderProperty carries the description of a
 * stream and its stations, and its copy constructor duplicates it field by field so that request
 * messages can hold their own instance.
 */
using System;

namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// FileSaveThreadIF用パラメータの派生生成元になるクラス
    /// </summary>
    public class ClsFileSaveParameter
    {
        /// <summary>
        /// パラメータ種類
        /// </summary>
        public enum ParameterKindEnum
        {
            /// <summary>
            /// Only the base default constructor sets this kind; Copy then produces a plain
            /// base-class copy.
            /// </summary>
            eNothing           =  0,  //未使用
            eStatusReport      =  1,  //ステータス通知
            eFileSaveControlReq=  2   //録音ファイル作成依頼
        }

        /// <summary>
        /// パラメータ種類
        /// </summary>
        public ParameterKindEnum Parameter { get; set; }

        #region 共通操作メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsFileSaveParameter()
        {
            Parameter = ParameterKindEnum.eNothing;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsFileSaveParameter()
        {
        }

        /// <summary>
        /// パラメータ種類指定
        /// </summary>
        /// <param name="parameter">パラメータ種類</param>
        public ClsFileSaveParameter(ParameterKindEnum parameter)
        {
            // The kind is stored unchecked. A base instance given a subclass kind makes Copy throw
            // InvalidCastException.
            Parameter = parameter;
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">コピー元</param>
        public ClsFileSaveParameter(ClsFileSaveParameter data)
        {
            // Copies only the tag, so passing a subclass here loses its fields; use Copy for
            // subclass instances.
            Parameter = data.Parameter;
        }

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="data">コピー元</param>
        /// <returns>コピー先</returns>
        static public ClsFileSaveParameter Copy(ClsFileSaveParameter data)
        {
            // Returned as null for null input and for any tag not listed in the switch.
            ClsFileSaveParameter ret = null;
            // A message built with its default constructor holds no parameter; nor does its copy.
            if (data == null)
            {
                return ret;
            }
            // The cast in each case requires the tag to match the runtime type; a mismatch throws
            // InvalidCastException.
            switch (data.Parameter)
            {
                case ParameterKindEnum.eNothing:
                    ret = new ClsFileSaveParameter(data);
                    break;
                case ParameterKindEnum.eStatusReport:
                    ret = new ClsFileSaveParameterStatusReport((ClsFileSaveParameterStatusReport)data);
                    break;
                case ParameterKindEnum.eFileSaveControlReq:
                    ret = new ClsFileSaveParameterFileSaveControlReq((ClsFileSaveParameterFileSaveControlReq)data);
                    break;
            }
            return ret;
        }
        #endregion
    }

    /// <summary>
    /// 録音ファイル作成スレッド部用状態通知用パラメータクラス
    /// </summary>
    public class ClsFileSaveParameterStatusReport : ClsFileSaveParameter
    {
        /// <summary>
        /// 録音ファイル作成状態
        /// </summary>
        public enum StatusEnum
        {
            /// <summary>
            /// The status defaults to eNone in the default constructor; the other constructors take
            /// it from the caller.
            /// </summary>
            eNone   = 0,  //未使用
            eStart  = 1,  //録音ファイル作成スレッド起動完了状態
            eStop   = 2,  //録音ファイル作成スレッド停止状態
            eError  = 3   //エラー発生状態
        }

        /// <summary>
        /// 宛先局番号
        /// </summary>
        public string StnNo { get; set; }
        /// <summary>
        /// 録音ファイル作成状態
        /// </summary>
        public StatusEnum Status { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsFileSaveParameterStatusReport()
        {
            // The default status report has an empty station number, not null.
            Parameter   = ParameterKindEnum.eStatusReport;
            StnNo       = string.Empty;
            Status      = StatusEnum.eNone;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsFileSaveParameterStatusReport()
        {
        }

        /// <summary>
        /// パラメータの各値を指定して作成するコンストラクタ
        /// </summary>
        /// <param name="stnno">宛先局番号</param>
        /// <param name="status">録音ファイル作成状態</param>
        public ClsFileSaveParameterStatusReport(string stnno, StatusEnum status)
        {
            Parameter   = ParameterKindEnum.eStatusReport;
            StnNo       = stnno;
            Status      = status;
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">コピー元録音ファイル作成スレッド部用状態通知用パラメータクラス</param>
        public ClsFileSaveParameterStatusReport(ClsFileSaveParameterStatusReport data)
        {
            // Both fields are immutable or value types, so copying them yields an independent
            // object.
            Parameter   = data.Parameter;
            StnNo       = data.StnNo;
            Status      = data.Status;
        }
    }

    /// <summary>
    /// 録音ファイル作成スレッド管理部用録音ファイル作成依頼用パラメータクラス
    /// </summary>
    public class ClsFileSaveParameterFileSaveControlReq : ClsFileSaveParameter
    {
        public enum ActionKindEnum
        {
            eNone       = 0,
            eOpenFile   = 1,    /* ファイルオープン */
            eCloseFile  = 2,    /* ファイルクローズ */
            eData       = 3     /* PCMデータ */
        }
        /// <summary>
        /// The constructors do not check the action kind against the fields they fill, so a
        /// consumer must not assume that, for example, eData always comes with non-null PCMData.
        /// </summary>
        public ActionKindEnum ActionKind { get; set; }
        public string FilePath { get; set; }
        public ClsAudioRenderProperty AudioRenderProperty { get; set; }
        public int Duration { get; set; }
        public byte[] PCMData { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsFileSaveParameterFileSaveControlReq()
        {
            // Unlike the audio control request, the default here leaves AudioRenderProperty null,
            // so readers must check it before use.
            Parameter           = ParameterKindEnum.eFileSaveControlReq;
            ActionKind          = ActionKindEnum.eNone;
            FilePath            = string.Empty;
            AudioRenderProperty = null;
            Duration            = 0;
            PCMData             = null;
        }

        public ClsFileSaveParameterFileSaveControlReq(ActionKindEnum actionkind, string filepath, ClsAudioRenderProperty audiorenderproperty)
        {
            Parameter           = ParameterKindEnum.eFileSaveControlReq;
            ActionKind          = actionkind;
            FilePath            = filepath;
            // Stores a copy of the property, so the caller's object can change afterwards. A null
            // argument throws NullReferenceException in the property copy constructor.
            AudioRenderProperty = new ClsAudioRenderProperty(audiorenderproperty);
            Duration            = 0;
            PCMData             = null;
        }

        /// <summary>
        /// Builds a request that carries only the action kind; path is empty, and property and data
        /// are null.
        /// </summary>
        public ClsFileSaveParameterFileSaveControlReq(ActionKindEnum actionkind)
        {
            Parameter           = ParameterKindEnum.eFileSaveControlReq;
            ActionKind          = actionkind;
            FilePath            = string.Empty;
            AudioRenderProperty = null;
            Duration            = 0;
            PCMData             = null;
        }

        /// <summary>
        /// Copies the PCM bytes into a new array, so the caller may overwrite its buffer once this
        /// returns. A null buffer stays null.
        /// </summary>
        public ClsFileSaveParameterFileSaveControlReq(ActionKindEnum actionkind, int duration, byte[] pcmdata)
        {
            Parameter = ParameterKindEnum.eFileSaveControlReq;
            ActionKind = actionkind;
            Duration = duration;
            if (pcmdata != null)
            {
                PCMData = new byte[pcmdata.Length];
                Buffer.BlockCopy(pcmdata, 0, PCMData, 0, pcmdata.Length);
            }
            else
            {
                PCMData = null;
            }
            // Path is empty rather than null, matching the other constructors that take no path.
            FilePath = string.Empty;
            AudioRenderProperty = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsFileSaveParameterFileSaveControlReq()
        {
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">コピー元録音ファイル作成スレッド管理部用録音ファイル作成依頼用パラメータクラス</param>
        public ClsFileSaveParameterFileSaveControlReq(ClsFileSaveParameterFileSaveControlReq data)
        {
            Parameter = data.Parameter;
            ActionKind = data.ActionKind;
            FilePath = data.FilePath;
            // The null check is needed because three of this class's four non-copy constructors
            // leave the property null.
            if (data.AudioRenderProperty != null)
            {
                AudioRenderProperty = new ClsAudioRenderProperty(data.AudioRenderProperty);
            }
            else
            {
                AudioRenderProperty = null;
            }
            Duration = data.Duration;
            // A non-null buffer is duplicated, so the copy and the source never share PCM data.
            if (data.PCMData != null)
            {
                PCMData = new byte[data.PCMData.Length];
                Buffer.BlockCopy(data.PCMData, 0, PCMData, 0, data.PCMData.Length);
            }
            else
            {
                PCMData = null;
            }
        }
    }

    /// <summary>
    /// 音声再生プロパティ
    /// </summary>
    public class ClsAudioRenderProperty
    {
        /// <summary>
        /// 局番号
        /// </summary>
        public string StnNo { get; set; }

        /// <summary>
        /// 卓番号
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// アドレス
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 受信ポート
        /// </summary>
        public int RecvPort { get; set; }

        /// <summary>
        /// パケット長さ
        /// </summary>
        public int PacketSize { get; set; }

        /// <summary>
        /// サンプリングレート
        /// </summary>
        public int SamplingRate { get; set; }

        /// <summary>
        /// 送信開始時間
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// 送信モード
        /// </summary>
        public ClsDefine.ModeKindEnum Mode { get; set; }

        /// <summary>
        /// 送信局番号
        /// </summary>
        public string TxNo { get; set; }

        /// <summary>
        /// 送信局卓番号情報
        /// </summary>
        public string TxInfo { get; set; }

        /// <summary>
        /// 送信局名称
        /// </summary>
        public string TxName { get; set; }

        /// <summary>
        /// 受信局番号
        /// </summary>
        public string RxNo { get; set; }

        /// <summary>
        /// 受信局卓番号情報
        /// </summary>
        public string RxInfo { get; set; }

        /// <summary>
        /// 受信局名称
        /// </summary>
        public string RxName { get; set; }

        /// <summary>
        /// 受信２局番号
        /// </summary>
        public string Rx2No { get; set; }

        /// <summary>
        /// 受信２局卓番号情報
        /// </summary>
        public string Rx2Info { get; set; }

        /// <summary>
        /// 受信２局名称
        /// </summary>
        public string Rx2Name { get; set; }

        /// <summary>
        /// ページング制御情報
        /// </summary>
        public string PagingInfo { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsAudioRenderProperty()
        {
            // Every string starts empty rather than null, and the numeric fields start at zero.
            StnNo = string.Empty;
            Number = string.Empty;
            Address = string.Empty;
            RecvPort = 0;
            PacketSize = 0;
            SamplingRate = 0;
            // A default-constructed DateTime equals DateTime.MinValue, which stands here for an
            // unset start time.
            StartDate = new DateTime();
            Mode = ClsDefine.ModeKindEnum.eNone;
            TxNo = string.Empty;
            TxInfo = string.Empty;
            TxName = string.Empty;
            RxNo = string.Empty;
            RxInfo = string.Empty;
            RxName = string.Empty;
            Rx2No = string.Empty;
            Rx2Info = string.Empty;
            Rx2Name = string.Empty;
            PagingInfo = string.Empty;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsAudioRenderProperty()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="stnno">局番号</param>
        /// <param name="number">卓番号</param>
        /// <param name="address">アドレス</param>
        /// <param name="recvport">受信ポート</param>
        /// <param name="packetsize">パケット長さ</param>
        /// <param name="samplingrate">サンプリングレート</param>
        /// <param name="startdate">送信開始時間</param>
        /// <param name="mode">送信モード</param>
        /// <param name="txno">送信局番号</param>
        /// <param name="txinfo">送信局卓番号情報</param>
        /// <param name="txname">送信局名称</param>
        /// <param name="rxno">受信局番号</param>
        /// <param name="rxinfo">受信局卓番号情報</param>
        /// <param name="rxname">受信局名称</param>
        /// <param name="rx2no">受信２局番号</param>
        /// <param name="rx2info">受信２局卓番号情報</param>
        /// <param name="rx2name">受信２局名称</param>
        /// <param name="paginginfo">ページング制御情報</param>
        public ClsAudioRenderProperty(string stnno, string number, string address, int recvport, int packetsize, int samplingrate, DateTime startdate,
                                      ClsDefine.ModeKindEnum mode, string txno, string txinfo, string txname, string rxno, string rxinfo, string rxname,
                                      string rx2no, string rx2info, string rx2name, string paginginfo)
        {
            // Every argument is stored as passed with no validation, so null strings and zero or
            // negative sizes pass through.
            StnNo = stnno;
            Number = number;
            Address = address;
            RecvPort = recvport;
            PacketSize = packetsize;
            SamplingRate = samplingrate;
            StartDate = startdate;
            Mode = mode;
            TxNo = txno;
            TxInfo = txinfo;
            TxName = txname;
            RxNo = rxno;
            RxInfo = rxinfo;
            RxName = rxname;
            Rx2No = rx2no;
            Rx2Info = rx2info;
            Rx2Name = rx2name;
            PagingInfo = paginginfo;
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">コピー元音声再生プロパティ</param>
        public ClsAudioRenderProperty(ClsAudioRenderProperty data)
        {
            // The strings can be shared because they are immutable, and DateTime and the enum are
            // value types, so this copy is fully independent of its source.
            StnNo = data.StnNo;
            Number = data.Number;
            Address = data.Address;
            RecvPort = data.RecvPort;
            PacketSize = data.PacketSize;
            SamplingRate = data.SamplingRate;
            StartDate = data.StartDate;
            Mode = data.Mode;
            TxNo = data.TxNo;
            TxInfo = data.TxInfo;
            TxName = data.TxName;
            RxNo = data.RxNo;
            RxInfo = data.RxInfo;
            RxName = data.RxName;
            Rx2No = data.Rx2No;
            Rx2Info = data.Rx2Info;
            Rx2Name = data.Rx2Name;
            PagingInfo = data.PagingInfo;
        }
    }
}
