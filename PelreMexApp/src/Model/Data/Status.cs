namespace PelreMex.App.Model.Data
{
    /// <summary>
    /// ステータス
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// 未記録
        /// </summary>
        None,
        /// <summary>
        /// 記録中
        /// </summary>
        Recording,
        /// <summary>
        /// DISC容量オーバーフロー
        /// </summary>
        FailingToRecord,
        /// <summary>
        /// 通信OK
        /// </summary>
        Ready,
        /// <summary>
        /// 多重呼前エラー
        /// </summary>
        Conflict,
        /// <summary>
        /// アプリケーション容量オーバー
        /// </summary>
        OverRequest,
        /// <summary>
        /// CTIフレームワークビジー
        /// </summary>
        Busy,
        /// <summary>
        /// CTIリンク切断中
        /// </summary>
        StationUnconnected,
        /// <summary>
        /// メディアエラー
        /// </summary>
        NotRecordable,
        /// <summary>
        /// プロトコルエラー
        /// </summary>
        ProtocolError,       
        /// <summary>
        /// 未記録
        /// </summary>
        NotFound,
        /// <summary>
        /// 無応答
        /// </summary>
        RequestTimeout,
        /// <summary>
        /// アプリケーション拒否
        /// </summary>
        Denied,
        /// <summary>
        /// ディスク取り出し中
        /// </summary>
        Pausing
    }
}
