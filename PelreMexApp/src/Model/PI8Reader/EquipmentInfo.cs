using System;
using System.Collections.Generic;

namespace PelreMex.App.Model.PI8Reader
{
    /// <summary>
    /// PI8ファイルリーダーから取得する、機器情報を保持します。
    /// </summary>
    public class EquipmentInfo
    {
        // pi8内部から取得する項目
        /// <summary>
        /// システムデータベース（sqlite）上で、機器IDとして割り当てられている値
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// W-NET機器同士を区別する（親機、端局機 011～030）情報
        /// </summary>
        public string EquipmentID { get; set; }
        /// <summary>
        /// 機器の型式情報
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 機器名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 機器に接続されたIPアドレス（サーバアドレス）
        /// </summary>
        public string IPAddress { get; set; }
        /// <summary>
        /// 機器に接続されたサブネットマスク
        /// </summary>
        public string SubnetMask { get; set; }
        /// <summary>
        /// 機器に接続されたゲートウェイアドレス
        /// </summary>
        public string DefaultGateway { get; set; }
        /// <summary>
        /// 機器が使用しているTCPポート番号
        /// </summary>
        public int TcpPort { get; set; }


        /// <summary>
        /// 端局情報
        /// </summary>
        public List<PI8Reader.StationInfo> StationList = new List<PI8Reader.StationInfo>();
    }
}  // namespace
