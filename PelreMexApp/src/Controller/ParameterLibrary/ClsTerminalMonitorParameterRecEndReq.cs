/*
 * Message of kind eRecEndReq with the same shape as the eRecEnd message: an extension number for
 * one device. The two differ only in the kind they set, and that kind is what Copy switches on.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRecEndReq : ClsTerminalMonitorParameter
    {
        #region Get/Setプロパティ
        /// <summary>
        /// 内線No
        /// </summary>
		/// <remarks>送受信パラメータに対して内線Noを登録</remarks>
        public string StnNo { get; set; }
        #endregion

        #region コンストラクタ
		/// <summary>
        /// コンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～StnNoに対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecEndReq()
        {
            // The kind, not the shape of the class, is what keeps it apart from
            // ClsTerminalMonitorParameterRecEnd in Copy.
            Parameter = ParameterKindEnum.eRecEndReq;
            EquipmentNo = 0;
            StnNo = string.Empty;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRecEndReq出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRecEndReq()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
		/// <remarks>代入値を送受信パラメータ～内線Noの値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecEndReq(int equipmentno, string stnno)
        {
            Parameter = ParameterKindEnum.eRecEndReq;
            EquipmentNo = equipmentno;
            // stnno is not checked, so a null argument is kept as is.
            StnNo = stnno;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
		/// <remarks>代入値を送受信パラメータ～内線No値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecEndReq(ClsTerminalMonitorParameterRecEndReq data)
            : base(data)
        {
            // StnNo is copied after base(data) has copied the kind and the device number.
            StnNo = data.StnNo;
        }
		#endregion
    }
}
