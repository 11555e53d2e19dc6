using System;

namespace PelreMex.App.Controller.LogLibrary
{
    /// <summary>
    /// ログスレッドイベント データクラス
    /// </summary>
    /// <note>
    /// DB接続またはステータス更新等、DB関連処理の結果が格納される。
    /// </note>
    internal class LogThreadEventArgs : EventArgs
    {

        /// <summary>
        /// イベント結果
        /// </summary>
        public enum ResultEnum { eOK, eNG }

        /// <summary>
        /// イベントID
        /// </summary>
        public enum EventIdEnum { eConnectResult, eStatusUpdateResult }

        /// <summary>
        /// イベント結果
        /// </summary>
        public ResultEnum Result { get; private set; }

        /// <summary>
        /// ID
        /// </summary>
        public EventIdEnum EventId { get; private set; }

        /// <summary>
        /// ログ番号
        /// </summary>
        public uint LogId { get; private set; }

        /// <summary>
        /// ログ情報
        /// </summary>
        public string LogMessage { get; private set; }

        /// <summary>
        /// ログスレッドイベント データクラス
        /// </summary>
        /// <param name="id">ID</param>
        /// <param name="result">イベント結果</param>
        /// <param name="logid">ログ番号</param>
        /// <param name="logmessage">ログ情報</param>
        public LogThreadEventArgs(EventIdEnum id, ResultEnum result, uint logid, string logmessage)
        {
            // All values are set once here; the properties have private setters and cannot change
            // afterwards.
            EventId = id;
            Result = result;
            LogId = logid;
            LogMessage = logmessage;
        }

    }
}
