/*
 * Message of kind eRecStartAck carrying an extension number, a text Status and a port for one
 * device. The STATUS_OK and STATUS_NG constants are the two text values the class names for
 * Status. Copy reaches its copy constructor through eRecStartAck.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRecStartAck : ClsTerminalMonitorParameter
    {
        #region 定数宣言
        /// <summary>
        /// Status is a free string, and C# string equality is case-sensitive, so "ok" is not equal
        /// to STATUS_OK.
        /// </summary>
        public const string STATUS_OK = "OK";
        public const string STATUS_NG = "NG";
        #endregion

        #region Get/Setプロパティ
        /// <summary>
        /// 内線No
        /// </summary>
        /// <remarks>送受信パラメータに対して内線Noを登録</remarks>
        public string StnNo { get; set; }

        /// <summary>
        /// ステータス
        /// </summary>
        /// <remarks>送受信パラメータにステータスを登録</remarks>
        public string Status { get; set; }

        /// <summary>
        /// ポート
        /// </summary>
        /// <remarks>送受信パラメータにポートを登録</remarks>
        public int Port { get; set; }

        #endregion

        #region コンストラクタ
		/// <summary>
        /// コンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～ポートに対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecStartAck()
        {
            Parameter = ParameterKindEnum.eRecStartAck;
            EquipmentNo = 0;
            StnNo = string.Empty;
            // Status starts empty, which matches neither STATUS_OK nor STATUS_NG, so a
            // default-built ack is neither OK nor NG until it is set.
            Status = string.Empty;
            Port = 0;
        }

		/// <summary>
        /// デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRecStartAck()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
        /// <param name="equipmentno">送受信先装置番号</param>
		/// <param name="stnno">内線No</param>
		/// <param name="status">ステータス</param>
		/// <param name="port">ポート</param>
		/// <remarks>代入値を送受信パラメータ～ポートの値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecStartAck(int equipmentno, string stnno, string status, int port)
        {
            // Arguments follow field order: device, extension, status text, port. None of them is
            // validated; for example, status "OK" and port 5004 are stored exactly as passed.
            Parameter = ParameterKindEnum.eRecStartAck;
            EquipmentNo = equipmentno;
            StnNo = stnno;
            Status = status;
            Port = port;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
        /// <param name="data">送受信パラメータに含む代入値</param>
		/// <remarks>代入値を送受信パラメータ～ポートの値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecStartAck(ClsTerminalMonitorParameterRecStartAck data)
            : base(data)
        {
            // All three payload fields are copied after base(data) has copied the kind and the
            // device number.
            StnNo = data.StnNo;
            Status = data.Status;
            Port = data.Port;
        }
		#endregion
    }
}
