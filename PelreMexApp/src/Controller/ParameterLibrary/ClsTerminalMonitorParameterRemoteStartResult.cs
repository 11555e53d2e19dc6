/*
 * Reply message of kind eRemoteStartResult carrying a TerminalMonitorResultEnum outcome for one
 * device. Copy reaches its copy constructor through that kind.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRemoteStartResult : ClsTerminalMonitorParameter
    {
        #region Get/Setプロパティ
        /// <summary>
        /// 結果
        /// </summary>
        public TerminalMonitorResultEnum Result { get; set; }

		#endregion

        #region コンストラクタ
		/// <summary>
        /// コンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～結果に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRemoteStartResult()
        {
            Parameter = ParameterKindEnum.eRemoteStartResult;
            EquipmentNo = 0;
            // eNG is the default, so a reply whose outcome is never set does not report success.
            Result = TerminalMonitorResultEnum.eNG;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRemoteStartResult出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRemoteStartResult()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
		/// <remarks>代入値を送受信パラメータ～結果の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRemoteStartResult(int equipmentno, TerminalMonitorResultEnum result)
        {
            // The kind is fixed by the class, and the device number and result are taken as
            // passed.
            Parameter = ParameterKindEnum.eRemoteStartResult;
            EquipmentNo = equipmentno;
            Result = result;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
        /// <param name="data">代入値</param>
		/// <remarks>代入値を送受信パラメータ～結果の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRemoteStartResult(ClsTerminalMonitorParameterRemoteStartResult data)
            : base(data)
        {
            // Result is copied after base(data) has copied the kind and the device number.
            Result = data.Result;
        }
		#endregion
    }
}
