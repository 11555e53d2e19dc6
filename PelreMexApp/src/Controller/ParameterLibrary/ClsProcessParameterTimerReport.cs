namespace PelreMex.App.Controller.ParameterLibrary
{
    /// <summary>
    /// SubControllerからTimerイベントを受けとるパラメータデータクラス
    /// </summary>
    public class ClsProcessParameterTimerReport : ClsProcessParameter
    {
        /// <summary>
        /// 発生したイベント
        /// </summary>
        public enum EventKindEnum { eNothing, eStorageSpace, eRetryRequest };

        /// <summary>
        /// イベントKind
        /// </summary>
        public EventKindEnum EventKind { get; set; }

        /// <summary>
        /// システムイベントにより発生するオブジェクト情報
        /// </summary>
        public object Obj { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsProcessParameterTimerReport()
        {
            Parameter = ParameterKindEnum.eTimerReport;
            // eNothing marks a report whose event kind was not set; Obj stays null.
            EventKind = EventKindEnum.eNothing;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsProcessParameterTimerReport()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eventkind">発生イベント</param>
        /// <param name="obj">発生イベント関連の情報</param>
        public ClsProcessParameterTimerReport(EventKindEnum eventkind, object obj)
        {
            Parameter = ParameterKindEnum.eTimerReport;
            EventKind = eventkind;
            // Obj is stored as given, so sender and receiver share the same object.
            Obj = obj;
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="data">ClsProcessParameterTimerReport オブジェクト</param>
        public ClsProcessParameterTimerReport(ClsProcessParameterTimerReport data)
        {
            Parameter = data.Parameter;
            EventKind = data.EventKind;
            // Obj is copied by reference, so the copy and the source share the same object.
            Obj = data.Obj;
        }
    }
}
