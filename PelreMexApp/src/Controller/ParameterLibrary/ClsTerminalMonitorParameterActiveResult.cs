
/*
 * Reply message of kind eActiveResult holding a TerminalMonitorResultEnum outcome and the InThread
 * flag for one device. It follows the same three-constructor pattern as the other parameter
 * classes, and Copy reaches its copy constructor through eActiveResult.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterActiveResult : ClsTerminalMonitorParameter
    {
		#region Get/Setプロパティ
		/// <summary>
        /// 結果	
		/// </summary>
		/// <remarks>送受信パラメータに対して結果登録</remarks>
        public TerminalMonitorResultEnum Result { get; set; }

		/// <summary>
        /// スレッド起動中か
		/// </summary>
		/// <remarks>送受信パラメータにスレッド起動の有無を登録</remarks>
        public bool InThread { get; set; }
		#endregion
		
		#region コンストラクタ
		/// <summary>
        /// コンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～スレッド起動の有無に対する代入処理</remarks>
        public ClsTerminalMonitorParameterActiveResult()
        {
            Parameter = ParameterKindEnum.eActiveResult;
            EquipmentNo = 0;
            // Result starts at eNG, so an instance that is never given an outcome does not report
            // success.
            Result = TerminalMonitorResultEnum.eNG;
            InThread = false;
           }

		/// <summary>
        /// ClsTerminalMonitorParameterActiveResult出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterActiveResult()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
        /// <param name="equipmentno">送受信先装置番号</param>
		/// <param name="result">処理結果</param>
		/// <param name="inthread">スレッド起動中か</param>
		/// <remarks>代入値に送受信パラメータ処理～スレッド起動の有無と送受信先装置番号に対する代入処理</remarks>
        public ClsTerminalMonitorParameterActiveResult(int equipmentno, TerminalMonitorResultEnum result, bool inthread)
        {
            // The kind is fixed by the class whatever the arguments are. Only the device number,
            // result and flag come from the caller, and none of them is checked.
            Parameter = ParameterKindEnum.eActiveResult;
            EquipmentNo = equipmentno;
            Result = result;
            InThread = inthread;
        }

		/// <summary>
        /// 送受信パラメータ含むコピーコンストラクタ
		/// </summary>
        /// <param name="data">送受信パラメータを含む代入値</param>
		/// <remarks>代入値を送受信パラメータ～スレッド起動の有無の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterActiveResult(ClsTerminalMonitorParameterActiveResult data)
            : base(data)
        {
            // Result and InThread are copied after base(data) has copied the kind and the device
            // number.
            Result = data.Result;
            InThread = data.InThread;
        }
		#endregion
    }
}
