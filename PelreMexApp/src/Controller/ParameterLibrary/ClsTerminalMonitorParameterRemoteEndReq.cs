/*
 * Message of kind eRemoteEndReq with no payload beyond the device number it is addressed to.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// Having a derived class for this kind gives Copy a matching type to cast to for
    /// eRemoteEndReq.
    /// </summary>
    public class ClsTerminalMonitorParameterRemoteEndReq : ClsTerminalMonitorParameter
    {
        #region コンストラクタ
		/// <summary>
        /// コンストラクタ
		/// </summary>
		/// <remarks>代入値に送受信パラメータ処理～送受信先装置番号に対する代入処理</remarks>		
        public ClsTerminalMonitorParameterRemoteEndReq()
        {
            // Only this kind distinguishes the class from the base, and it is what lets Copy pick
            // this type.
            Parameter = ParameterKindEnum.eRemoteEndReq;
            EquipmentNo = 0;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRemoteEndReq出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRemoteEndReq()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
        /// <param name="equipmentno">送受信先装置番号</param>
		/// <remarks>代入値に送受信パラメータ処理～送受信先装置番号に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRemoteEndReq(int equipmentno)
        {
            // The device number is the whole content of the request; for example, equipmentno 2
            // gives eRemoteEndReq for device 2.
            Parameter = ParameterKindEnum.eRemoteEndReq;
            EquipmentNo = equipmentno;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
        /// <param name="data">コピー元</param>
		/// <remarks>代入値を送受信パラメータ～送受信先装置番号の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRemoteEndReq(ClsTerminalMonitorParameterRemoteEndReq data)
            : base(data)
        {
            
        }
		#endregion
    };
}
