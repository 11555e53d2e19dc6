/*
 * Reply message of kind eRecEndResult carrying only a TerminalMonitorResultEnum outcome for one
 * device. It is built, defaulted and copied the same way as the other result messages.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRecEndResult : ClsTerminalMonitorParameter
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
        public ClsTerminalMonitorParameterRecEndResult()
        {
            Parameter = ParameterKindEnum.eRecEndResult;
            EquipmentNo = 0;
            // Defaults to eNG, so a reply that is never filled in does not read as success.
            Result = TerminalMonitorResultEnum.eNG;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRecEndResult出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRecEndResult()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
		/// <remarks>代入値を送受信パラメータ～結果の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecEndResult(int equipmentno, TerminalMonitorResultEnum result)
        {
            // The kind is always eRecEndResult here, whatever the caller passes.
            Parameter = ParameterKindEnum.eRecEndResult;
            EquipmentNo = equipmentno;
            Result = result;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
		/// <remarks>代入値を送受信パラメータ～結果の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRecEndResult(ClsTerminalMonitorParameterRecEndResult data)
            : base(data)
        {
            // Result is the only field left to copy, because base(data) has already copied the
            // kind and the device number.
            Result = data.Result;
        }
		#endregion
    }
}
