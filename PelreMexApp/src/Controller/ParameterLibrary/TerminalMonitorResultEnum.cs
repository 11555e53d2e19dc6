namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// 
    /// 端末状態監視ロジックでの結果
    /// 
    /// </summary>
    public enum TerminalMonitorResultEnum
    {
        /// <summary>
        /// 端末状態監視が終了
        /// </summary>
        eOK,

        /// <summary>
        /// 端末を開放できない
        /// </summary>
        eNG,

        /// <summary>
        /// タイムアウト
        /// </summary>
        eNG_Timeout
    }
}
