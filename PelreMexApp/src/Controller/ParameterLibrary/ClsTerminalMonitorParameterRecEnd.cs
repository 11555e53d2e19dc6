/*
 * Message of kind eRecEnd naming one extension number (StnNo) on one device. Copy clones it
 * through the copy constructor when it sees eRecEnd.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRecEnd : ClsTerminalMonitorParameter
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
        public ClsTerminalMonitorParameterRecEnd()
        {
            Parameter = ParameterKindEnum.eRecEnd;
            EquipmentNo = 0;
            // StnNo starts as an empty string rather than null, so a default-built message can be
            // read without a null check.
            StnNo = string.Empty;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRecEnd出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRecEnd()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
        /// <param name="equipmentno">送受信先装置番号</param>
		/// <param name="stnno">内線No</param>
		/// <remarks>代入値を送受信パラメータ～内線Noの値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecEnd(int equipmentno, string stnno)
        {
            Parameter = ParameterKindEnum.eRecEnd;
            EquipmentNo = equipmentno;
            // stnno is stored as given, so a null argument stays null, unlike the default
            // constructor's empty string.
            StnNo = stnno;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
        /// <param name="data">コピー元</param>
		/// <remarks>代入値を送受信パラメータ～内線No値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecEnd(ClsTerminalMonitorParameterRecEnd data)
            : base(data)
        {
            // Strings are immutable, so sharing the reference gives the copy a value that cannot
            // change under it.
            StnNo = data.StnNo;
        }
		#endregion
    }
}
