
/*
 * Message of kind eRecStartReq carrying the settings for starting a recording on one device. These
 * are the sampling frequency Fs, an RTP port and packet size, a ClsDefine.ModeKindEnum mode, the
 * extension StnNo, the channel extensions TxNo, RxNo and Rx2No, the matching TxInfo, RxInfo and
 * Rx2Info numbers, and PagNo. The default constructor gives every field a zero, eNone or empty
 * value. The field constructor takes all thirteen values positionally, and the copy constructor
 * copies all twelve payload fields after base(data).
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRecStartReq : ClsTerminalMonitorParameter
    {
        #region Get/Setプロパティ
        /// <summary>
        /// サンプリング周波数
        /// </summary>
		/// <remarks>送受信パラメータに対してサンプリング周波数登録</remarks>
        public int Fs { get; set; }

        /// <summary>
        /// RTP片方向ポート
        /// </summary>
		/// <remarks>送受信パラメータに対してRTP片方向ポートを登録</remarks>
        public int Port { get; set; }

        /// <summary>
        /// RTPパケットサイズ
        /// </summary>
		/// <remarks>送受信パラメータに対してRTPパケットサイズを登録</remarks>
        public int PktSize { get; set; }

        /// <summary>
        /// スクリーンモード状態
        /// </summary>
		/// <remarks>送受信パラメータに対してスクリーンモード設定（オフ状態かどうか）の有無を登録</remarks>
        public ClsDefine.ModeKindEnum Mode { get; set; }

        /// <summary>
        /// 内線No
        /// </summary>
		/// <remarks>送受信パラメータに対して内線Noを登録</remarks>
        public string StnNo { get; set; }

        /// <summary>
        /// 送信チャネル内線No
        /// </summary>
		/// <remarks>送受信パラメータに対して送信チャネル内線番号を登録</remarks>
        public string TxNo { get; set; }

        /// <summary>
        /// 受信チャネル内線No
        /// </summary>
		/// <remarks>送受信パラメータに対して受信チャネル内線番号を登録</remarks>
        public string RxNo { get; set; }

        /// <summary>
        /// 受信チャネル２内線No
        /// </summary>
		/// <remarks>送受信パラメータに対して受信チャネル２内線番号を登録</remarks>
        public string Rx2No { get; set; }

        /// <summary>
        /// 送信先電話番号
        /// </summary>
		/// <remarks>送受信パラメータに対して送信先電話番号を登録</remarks>
        public string TxInfo { get; set; }

        /// <summary>
        /// 受信先電話番号
        /// </summary>
		/// <remarks>送受信パラメータに対して受信先電話番号を登録</remarks>
        public string RxInfo { get; set; }

        /// <summary>
        /// 受信先２電話番号
        /// </summary>
		/// <remarks>送受信パラメータに対して受信先２電話番号を登録</remarks>
        public string Rx2Info { get; set; }

        /// <summary>
        /// PAGENo.
        /// </summary>
		/// <remarks>送受信パラメータに対してPAGENo.を登録</remarks>
        public string PagNo { get; set; }

        #endregion

        #region コンストラクタ
		/// <summary>
		/// ClsTerminalMonitorParameterRecStartReqコンストラクタ
		/// </summary>
		/// <remarks>送受信パラメータを含む代入値に対する登録クラス</remarks>
        public ClsTerminalMonitorParameterRecStartReq()
        {
            // The implicit base() call set eNothing, and this kind replaces it so that Copy
            // selects this class.
            Parameter = ParameterKindEnum.eRecStartReq;
            EquipmentNo = 0;
            // Fs, Port and PktSize all stay 0 until set, and nothing in this class rejects 0 or
            // negative values.
            Fs = 0;
            Port = 0;
            PktSize = 0;
            Mode = ClsDefine.ModeKindEnum.eNone;
            // Every string starts empty, so no string property is null after default construction.
            StnNo = string.Empty;
            TxNo = string.Empty;
            RxNo = string.Empty;
            Rx2No = string.Empty;
            TxInfo = string.Empty;
            RxInfo = string.Empty;
            Rx2Info = string.Empty;
            PagNo = string.Empty;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRecStartReq出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRecStartReq()
        {
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRecStartReq引数付きコンストラクタ
		/// </summary>
		/// <remarks>送受信パラメータを含む代入値に対する登録クラス</remarks>
        public ClsTerminalMonitorParameterRecStartReq(int equipmentno, int fs, int port, int pktsize, ClsDefine.ModeKindEnum mode, string stnno, string txno, string rxno, string rx2no, string txinfo, string rxinfo, string rx2info, string pagno)
        {
            // The constructor takes thirteen positional arguments, many of them adjacent strings
            // of the same type, so swapping txno and rxno, for example, still compiles. Call sites
            // must keep the order device, fs, port, pktsize, mode, stnno, txno, rxno, rx2no,
            // txinfo, rxinfo, rx2info, pagno.
            Parameter = ParameterKindEnum.eRecStartReq;
            EquipmentNo = equipmentno;
            Fs = fs;
            Port = port;
            PktSize = pktsize;
            Mode = mode;
            // Strings are stored as passed, so a null argument stays null, unlike the default
            // constructor's empty values.
            StnNo = stnno;
            TxNo = txno;
            RxNo = rxno;
            Rx2No = rx2no;
            TxInfo = txinfo;
            RxInfo = rxinfo;
            Rx2Info = rx2info;
            PagNo = pagno;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRecStartReqコピーコンストラクタ
		/// </summary>
		/// <remarks>送受信パラメータを含む代入値に対する登録クラス</remarks>
        public ClsTerminalMonitorParameterRecStartReq(ClsTerminalMonitorParameterRecStartReq data)
            : base(data)
        {
            // All twelve payload fields must be listed here. A property added to the class but
            // left out of this list would keep its type default, 0 or null, in copies made through
            // Copy.
            Fs = data.Fs;
            Port = data.Port;
            PktSize = data.PktSize;
            Mode = data.Mode;
            StnNo = data.StnNo;
            TxNo = data.TxNo;
            RxNo = data.RxNo;
            Rx2No = data.Rx2No;
            TxInfo = data.TxInfo;
            RxInfo = data.RxInfo;
            Rx2Info = data.Rx2Info;
            PagNo = data.PagNo;
        }
		#endregion
    }
}
