/*
 * Reply message of kind eRecReqResult that carries an overall TerminalMonitorResultEnum, the
 * extension it concerns and an integer Status code. The public Status_ constants list the codes
 * the class names for Status. Construction and copying follow the shared pattern, and Copy chooses
 * this class for eRecReqResult.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// Status is a plain int, so values outside the Status_ constants are stored without complaint.
    /// </summary>
    public class ClsTerminalMonitorParameterRecReqResult : ClsTerminalMonitorParameter
    {
        #region 定数宣言
        /// <summary>
        /// 正常応答
        /// </summary>
        public const int Status_Ok = 0;

        /// <summary>
        /// 内線衝突
        /// </summary>
        public const int Status_Conflict = 100;

        /// <summary>
        /// 録音回線一杯
        /// </summary>
        public const int Status_Over_Request = 101;

        /// <summary>
        /// コネクション一杯またはサーバーシステム幅輳
        /// </summary>
        public const int Status_Busy = 102;

        /// <summary>
        /// 録音機能なしの端末(&lt;Phone &gt;)で返答
        /// </summary>
        public const int Status_Station_Unconnected = 110;

        /// <summary>
        /// 転送機能なしの端末(&lt;PBU &gt;)で返答
        /// </summary>
        public const int Status_Not_Recordable = 111;

        /// <summary>
        /// プロトコルエラー
        /// </summary>
        public const int Status_Protocol_Error = 120;
        #endregion

        #region Get/Setプロパティ
        /// <summary>
        /// 結果
        /// </summary>
        /// <remarks>送受信パラメータに結果登録</remarks>
        public TerminalMonitorResultEnum Result { get; set; }

        /// <summary>
        /// 内線No
        /// </summary>
        /// <remarks>送受信パラメータに内線No登録</remarks>
        public string StnNo { get; set; }

        /// <summary>
        /// ステータス
        /// </summary>
        public int Status { get; set; }

        #endregion

        #region コンストラクタ
		/// <summary>
        /// コンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～内線No対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecReqResult()
        {
            Parameter = ParameterKindEnum.eRecReqResult;
            EquipmentNo = 0;
            // Result starts at eNG, so an unfilled reply does not report success through Result.
            Result = TerminalMonitorResultEnum.eNG;
            StnNo = string.Empty;
            // 0 here is the same value as Status_Ok.
            Status = 0;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRecReqResult出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRecReqResult()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
		/// <remarks>代入値を送受信パラメータ～ステータスの値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecReqResult(int equipmentno, TerminalMonitorResultEnum result, string stnno, int status)
        {
            // Arguments follow field order: device, result, extension, status. The status is taken
            // unchecked, for example 101 (Status_Over_Request) or any other int.
            Parameter = ParameterKindEnum.eRecReqResult;
            EquipmentNo = equipmentno;
            Result = result;
            StnNo = stnno;
            Status = status;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
		/// <remarks>代入値を送受信パラメータ～ステータスの値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecReqResult(ClsTerminalMonitorParameterRecReqResult data)
            : base(data)
        {
            // All three payload fields are copied here; the kind and the device came from
            // base(data).
            Result = data.Result;
            StnNo = data.StnNo;
            Status = data.Status;
        }
		#endregion
    }
   
}
