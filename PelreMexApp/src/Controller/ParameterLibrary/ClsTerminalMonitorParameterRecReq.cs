/*
 * Message of kind eRecReq for one extension (StnNo) on one device, with a Paging flag. Its
 * constructors and copy constructor follow the shared pattern, so Copy can clone it by its kind.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRecReq : ClsTerminalMonitorParameter
    {
        #region Get/Setプロパティ
        /// <summary>
        /// 内線No
        /// </summary>
		/// <remarks>送受信パラメータに対して内線Noを登録</remarks>
        public string StnNo { get; set; }

        /// <summary>
        /// ページングか
        /// </summary>
		/// <remarks>送受信パラメータに対してページングの有無を登録</remarks>
        public bool Paging { get; set; }
        #endregion

        #region コンストラクタ
		/// <summary>
        /// コンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～ページングの有無に対する初期化値登録</remarks>
        public ClsTerminalMonitorParameterRecReq()
        {
            // The implicit base() call set eNothing, and this line replaces it with the kind that
            // Copy dispatches on.
            Parameter = ParameterKindEnum.eRecReq;
            EquipmentNo = 0;
            // Defaults are device 0, an empty StnNo and Paging false, so every payload field has a
            // defined value before use.
            StnNo = string.Empty;
            Paging = false;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRecReq出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRecReq()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
        /// <param name="equipmentno">送受信先装置番号</param>
		/// <param name="stnno">内線No</param>
		/// <param name="paging">ページングか</param>
		/// <remarks>代入値に送受信パラメータ処理～ページングの有無に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecReq(int equipmentno, string stnno, bool paging)
        {
            // Arguments come in field order: device, extension, paging. The kind is fixed by the
            // class.
            Parameter = ParameterKindEnum.eRecReq;
            EquipmentNo = equipmentno;
            StnNo = stnno;
            Paging = paging;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
        /// <param name="data">コピー元</param>
		/// <remarks>代入値を送受信パラメータ～ページングの有無の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecReq(ClsTerminalMonitorParameterRecReq data)
            : base(data)
        {
            // Both payload fields are copied here; the kind and the device came through
            // base(data).
            StnNo = data.StnNo;
            Paging = data.Paging;
        }
		#endregion
    }
}
