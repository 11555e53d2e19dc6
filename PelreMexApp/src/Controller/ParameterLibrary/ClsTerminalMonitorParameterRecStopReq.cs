
/*
 * Message of kind eRecStopReq carrying the mode and the extension numbers StnNo, TxNo, RxNo and
 * Rx2No for one device. These are the same channel identifiers as in the start request, without
 * its audio settings and numbers. It follows the shared three-constructor pattern, so Copy can
 * clone it by kind.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRecStopReq : ClsTerminalMonitorParameter
    {
        #region Get/Setプロパティ
        /// <summary>
        /// スクリーンモード状態
        /// </summary>
		/// <remarks>送受信パラメータにスクリーンモード状態設定（オフ状態かどうか）の有無を登録</remarks>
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
		#endregion
		
		#region コンストラクタ
		/// <summary>
        /// コンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～Rx2Noに対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecStopReq()
        {
            Parameter = ParameterKindEnum.eRecStopReq;
            EquipmentNo = 0;
            // Mode starts at eNone and every extension field at an empty string, so a
            // default-built stop request holds no null strings.
            Mode = ClsDefine.ModeKindEnum.eNone;
            StnNo = string.Empty;
            TxNo = string.Empty;
            RxNo = string.Empty;
            Rx2No = string.Empty;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRecStopReq出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRecStopReq()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
		/// <remarks>代入値を送受信パラメータ～Rx2Noの値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecStopReq(int equipmentno, ClsDefine.ModeKindEnum mode, string stnno, string txno, string rxno, string rx2no)
        {
            // Argument order is device, mode, stnno, txno, rxno, rx2no. The four strings share one
            // type, so swapped arguments still compile and are stored as given.
            Parameter = ParameterKindEnum.eRecStopReq;
            EquipmentNo = equipmentno;
            Mode = mode;
            StnNo = stnno;
            TxNo = txno;
            RxNo = rxno;
            Rx2No = rx2no;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
		/// <remarks>代入値を送受信パラメータ～Rx2Noの値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecStopReq(ClsTerminalMonitorParameterRecStopReq data)
            : base(data)
        {
            // All five payload fields are copied here. A field added to the class must also be
            // added here, or copies leave it at its type default.
            Mode = data.Mode;
            StnNo = data.StnNo;
            TxNo = data.TxNo;
            RxNo = data.RxNo;
            Rx2No = data.Rx2No;
        }
		#endregion
    }
}
