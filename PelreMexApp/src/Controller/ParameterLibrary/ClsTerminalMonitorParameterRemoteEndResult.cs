
/*
 * Reply message of kind eRemoteEndResult holding a TerminalMonitorResultEnum outcome for one
 * device. It has the default, field and copy constructors shared by all parameter classes.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRemoteEndResult : ClsTerminalMonitorParameter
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
        public ClsTerminalMonitorParameterRemoteEndResult()
        {
            Parameter = ParameterKindEnum.eRemoteEndResult;
            EquipmentNo = 0;
            // Starts as eNG, so an outcome that is never filled in does not read as success.
            Result = TerminalMonitorResultEnum.eNG;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRemoteEndResult出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRemoteEndResult()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～送受信先装置番号に対する代入処理と引数のresult値に対する登録処理</remarks>
        public ClsTerminalMonitorParameterRemoteEndResult(int equipmentno, TerminalMonitorResultEnum result)
        {
            // The kind is fixed here, and equipmentno and result are stored without checks.
            Parameter = ParameterKindEnum.eRemoteEndResult;
            EquipmentNo = equipmentno;
            Result = result;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
        /// <param name="data">送受信パラメータ</param>
		/// <remarks>代入値を送受信パラメータ～結果の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRemoteEndResult(ClsTerminalMonitorParameterRemoteEndResult data)
            : base(data)
        {
            // Result is copied after base(data) has copied the kind and the device number.
            Result = data.Result;
        }
		#endregion
	}
}
