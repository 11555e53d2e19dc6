using System.Threading;

namespace PelreMex.App.Model.Data
{
    /// <summary>
    /// 録音要求リトライデータ
    /// </summary>
    public class ClsRetryRequestData
    {
        /// <summary> リトライタイマー </summary>
        public Timer RetryTimer { get; set; }
        /// <summary> 設備番号 </summary>
        public int EquipmentNo { get; set; }
        /// <summary> 回線番号 </summary>
        public int LineNo { get; set; }

        public ClsRetryRequestData(Timer retrytimer, int equipmentno, int lineno)
        {
            this.RetryTimer = retrytimer;
            this.EquipmentNo = equipmentno;
            this.LineNo = lineno;
        }
    }
}
