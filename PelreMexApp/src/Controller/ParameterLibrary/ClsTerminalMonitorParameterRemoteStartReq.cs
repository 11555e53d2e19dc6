/*
 * Message of kind eRemoteStartReq carrying a SystemName text for one device. It is built and
 * copied with the shared constructor pattern, and Copy clones it through eRemoteStartReq.
 */
namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsTerminalMonitorParameterRemoteStartReq : ClsTerminalMonitorParameter
    {
        #region Get/Setプロパティ
        /// <summary>
        /// 端末名
        /// </summary>
        public string SystemName { get; set; }
        #endregion

        #region コンストラクタ
		/// <summary>
        /// コンストラクタ
		/// </summary>
        /// <remarks>代入値に送受信パラメータ処理～装置名称の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRemoteStartReq()
        {
            Parameter = ParameterKindEnum.eRemoteStartReq;
            EquipmentNo = 0;
            // SystemName starts as an empty string, never null, after default construction.
            SystemName = string.Empty;
        }

		/// <summary>
        /// ClsTerminalMonitorParameterRemoteStartReq出力デストラクタ
		/// </summary>
        ~ClsTerminalMonitorParameterRemoteStartReq()
        {
        }

		/// <summary>
        /// 引数付きコンストラクタ
		/// </summary>
        /// <param name="equipmentno">送受信先装置番号</param>
		/// <param name="systemname">端末名</param>
		/// <remarks>代入値に送受信パラメータ処理～装置名称の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRemoteStartReq(int equipmentno, string systemname)
        {
            Parameter = ParameterKindEnum.eRemoteStartReq;
            EquipmentNo = equipmentno;
            // systemname is stored as given, so a null argument remains null.
            SystemName = systemname;
        }

		/// <summary>
        /// コピーコンストラクタ
		/// </summary>
        /// <param name="data">コピー元</param>
		/// <remarks>代入値を送受信パラメータ～装置名称の値に対する代入処理</remarks>
        public ClsTerminalMonitorParameterRemoteStartReq(ClsTerminalMonitorParameterRemoteStartReq data)
            : base(data)
        {
            // Only SystemName needs copying here; the kind and the device came through base(data).
            SystemName = data.SystemName;
        }
		#endregion
    }
}
