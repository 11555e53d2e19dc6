/*
 * Message of kind eActiveReq for one device, plus an InThread flag. The copy constructor lets the
 * base copy Parameter and EquipmentNo first and then copies InThread.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterActiveReq : ClsTerminalMonitorParameter
    {
		#region Get/Setプロパティ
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
		/// <remarks>代入値に送受信パラメータ処理～スレッド起動の有無に対する初期化値登録</remarks>
        public ClsTerminalMonitorParameterActiveReq()
        {
            // The implicit base() call has already set eNothing and 0. This kind is written over
            // eNothing so that Copy recognises the object as eActiveReq.
            Parameter = ParameterKindEnum.eActiveReq;
            EquipmentNo = 0;
            InThread = false;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterActiveReq出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterActiveReq()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
        /// <param name="equipmentno">装置番号</param>
		/// <param name="inthread">スレッド起動中か</param>
		/// <remarks>代入値に送受信パラメータ処理～スレッド起動の有無に対する登録処理</remarks>
        public ClsTerminalMonitorParameterActiveReq(int equipmentno, bool inthread)
        {
            // The kind is fixed by the class, and only the device number and the flag come from
            // the caller.
            Parameter = ParameterKindEnum.eActiveReq;
            EquipmentNo = equipmentno;
            InThread = inthread;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
        /// <param name="data">コピー元</param>
		/// <remarks>代入値を送受信パラメータ～スレッド起動の有無の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterActiveReq(ClsTerminalMonitorParameterActiveReq data)
            : base(data)
        {
            // Only InThread is copied here, because base(data) has already copied Parameter and
            // EquipmentNo.
            InThread = data.InThread;
        }
		#endregion
    };

    
}
