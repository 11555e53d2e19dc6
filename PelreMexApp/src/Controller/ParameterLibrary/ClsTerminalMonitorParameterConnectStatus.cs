
/*
 * Message of kind eConnectStatus that carries a ClsDefine.ConnectStatusEnum value for one device
 * number. Copy reaches its copy constructor through eConnectStatus.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterConnectStatus : ClsTerminalMonitorParameter
    {	
		#region Get/Setプロパティ
        /// <summary>
        /// 接続ステータス
        /// </summary>
        /// <remarks>送受信パラメータに対して接続ステータスを登録</remarks>
        public ClsDefine.ConnectStatusEnum ConnectStatus { get; set; }
		#endregion
		
		#region コンストラクタ
		/// <summary>
        /// 接続ステータス出力コンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～送受信先装置番号に対する代入処理 </remarks>
        public ClsTerminalMonitorParameterConnectStatus()
        {
            Parameter = ParameterKindEnum.eConnectStatus;
            // A new status message starts at eInitial with device 0 until the caller supplies real
            // values.
            ConnectStatus = ClsDefine.ConnectStatusEnum.eInitial;
            EquipmentNo = 0;
        }
        
		/// <summary>
        /// ClsTerminalMonitorParameterConnectStatus出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterConnectStatus()
        {
        }

		/// <summary>
        /// 接続ステータス出力引数付きコンストラクタ
		/// </summary>
        /// <param name="connectstatus">接続ステータス</param>
		/// <param name="equipmentno">送受信先装置番号</param>
		/// <remarks>代入値に送受信パラメータ処理～送受信先装置番号に対する代入処理</remarks>
        public ClsTerminalMonitorParameterConnectStatus(ClsDefine.ConnectStatusEnum connectstatus, int equipmentno)
        {
            // The argument order differs from the sibling classes: the status comes first and the
            // device number second.
            Parameter = ParameterKindEnum.eConnectStatus;
            ConnectStatus = connectstatus;
            EquipmentNo = equipmentno;
        }

		/// <summary>
        /// 接続ステータス出力コピーコンストラクタ
		/// </summary>
        /// <param name="data">コピー元</param>
		/// <remarks>代入値を送受信パラメータ～送受信先装置番号の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterConnectStatus(ClsTerminalMonitorParameterConnectStatus data)
            : base(data)
        {
            // ConnectStatus is the only payload, since Parameter and EquipmentNo arrive through
            // base(data).
            ConnectStatus = data.ConnectStatus;
        }
		#endregion
    };
    
    
}
