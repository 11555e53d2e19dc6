/*
 * Reply message of kind eRecStartAckResult that carries only a TerminalMonitorResultEnum outcome
 * for one device, with the same three constructors as the other result messages.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRecStartAckResult : ClsTerminalMonitorParameter
    {
        #region Get/Setプロパティ
        /// <summary>
        /// 結果
        /// </summary>
		/// <remarks>送受信パラメータに対して結果登録</remarks>
        public TerminalMonitorResultEnum Result { get; set; }
        #endregion

        #region コンストラクタ
		/// <summary>
        /// コンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～結果に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecStartAckResult()
        {
            Parameter = ParameterKindEnum.eRecStartAckResult;
            EquipmentNo = 0;
            // eNG as the default keeps a reply that is never filled in from looking successful.
            Result = TerminalMonitorResultEnum.eNG;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRecStartAckResult出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRecStartAckResult()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
        /// <param name="equipmentno">装置番号</param>
		/// <param name="result">処理結果</param>
		/// <remarks>代入値を送受信パラメータ～結果の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecStartAckResult(int equipmentno, TerminalMonitorResultEnum result)
        {
            // The kind is fixed by the class, and the device number and result are stored as
            // passed.
            Parameter = ParameterKindEnum.eRecStartAckResult;
            EquipmentNo = equipmentno;
            Result = result;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
		/// <remarks>代入値を送受信パラメータ～結果の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecStartAckResult(ClsTerminalMonitorParameterRecStartAckResult data)
            : base(data)
        {
            // Result is copied after base(data) has set the kind and the device number.
            Result = data.Result;
        }
		#endregion
    }
}
