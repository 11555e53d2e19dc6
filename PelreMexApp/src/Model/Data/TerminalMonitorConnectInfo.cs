/*
 * Holds the address, port, system name and equipment number used to reach one terminal monitor. It
 * has constructors for defaults, explicit values and copying, and a CompareTo that serves as an
 * equality test.
 */
using System;

namespace PelreMex.App.Model.Data
{
    public class TerminalMonitorConnectInfo : System.IComparable
    {
        /// <summary> IPアドレス </summary>
        public string IPAddress { get; set; }
        /// <summary> ポート番号 </summary>
        public int PortNo { get; set; }
        /// <summary> システム名 </summary>
        public string SystemName { get; set; }
        /// <summary> 設備番号 </summary>
        public int EquipmentNo { get; set; }

        #region "コンストラクタ"
        public TerminalMonitorConnectInfo()
        {
            this.IPAddress = string.Empty;
            this.PortNo = 0;
            this.SystemName = string.Empty;
            this.EquipmentNo = 0;
        }
        ~TerminalMonitorConnectInfo()
        {
        }
        public TerminalMonitorConnectInfo(string ipaddress, int portno, string systemname, int equipmentno)
        {
            this.IPAddress = ipaddress;
            this.PortNo = portno;
            this.SystemName = systemname;
            this.EquipmentNo = equipmentno;
        }
        /// <summary>
        /// Copies the fields one by one; the strings are shared, which is harmless because strings
        /// are immutable.
        /// </summary>
        public TerminalMonitorConnectInfo(TerminalMonitorConnectInfo data)
        {
            this.IPAddress = data.IPAddress;
            this.PortNo = data.PortNo;
            this.SystemName = data.SystemName;
            this.EquipmentNo = data.EquipmentNo;
        }
        #endregion

        #region "関数 - 比較"
        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="obj">比較対象オブジェクト</param>
        /// <returns>0:内容同じ, 0以外:内容違う</returns>
        public int CompareTo(object obj)
        {
            // Returns 0 only when all four fields match and -1 otherwise, never a positive value,
            // so it cannot order a sorted list; obj must be a TerminalMonitorConnectInfo or the
            // cast throws.
            TerminalMonitorConnectInfo target = (TerminalMonitorConnectInfo)obj;

            // Null and empty strings count as equal here: both null, both empty, or one of each
            // passes this check and skips the text comparison.
            if (string.IsNullOrEmpty(this.IPAddress) != string.IsNullOrEmpty(target.IPAddress)) { return -1; }
            if (!string.IsNullOrEmpty(this.IPAddress)) { if (this.IPAddress.CompareTo(target.IPAddress) != 0) { return -1; } }
            if (this.PortNo != target.PortNo) { return -1; }

            if (string.IsNullOrEmpty(this.SystemName) != string.IsNullOrEmpty(target.SystemName)) { return -1; }
            if (!string.IsNullOrEmpty(this.SystemName)) { if (this.SystemName.CompareTo(target.SystemName) != 0) { return -1; } }
            if (this.EquipmentNo != target.EquipmentNo) { return -1; }

            return 0;
        }
        #endregion
    }
}
