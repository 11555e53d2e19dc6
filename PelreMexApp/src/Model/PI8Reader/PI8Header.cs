/*
 * Declares the in-memory header of a PI8 file and the recording-device information taken from this
 * program's own version resource. PI8Header starts with zero versions, a placeholder date text and
 * zero-filled reserved arrays of fixed size. HeaderInfo fills its fields when it is constructed,
 * and Version builds a dotted string from them.
 */
using System;

namespace PelreMex.App.Model.PI8Reader
{
    // PI8 ファイルヘッダ 
    internal class PI8Header
    {
        /// <summary>
        /// Fixed sizes of 6 and 5 bytes, set by the constructor; arrays of other lengths are not
        /// checked here.
        /// </summary>
        public byte[] Reserve1;         // 予約領域(6バイト)
        public byte[] Reserve2;         // 予約領域(5バイト)

        /// <summary>
        /// コンストラクタ 
        /// </summary>
        public PI8Header()
        {
            MajorVersion = 0;
            MinorVersion = 0;
            Date = "0000/00/00 00:00:00";
            Reserve1 = new byte[6];     // 予約領域(6バイト) 
            Reserve2 = new byte[5];     // 予約領域(5バイト) 
        }

        public int MajorVersion { get; set; }   // メジャーバージョン
        public int MinorVersion { get; set; }   // マイナーバージョン
        public string Date { get; set; }        // 生成日時
    }

    /// <summary>
    /// PI8 記録情報
    /// </summary>
    public class HeaderInfo
    {
        public HeaderInfo()
        {
            // Reads the version resource of the file the executing assembly was loaded from, so
            // the values describe this program and not the caller.
            var ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            SoftwareName = ver.ProductName;
            MajorVersion = ver.ProductMajorPart;
            MinorVersion = ver.ProductMinorPart;
            ReleaseVersion = ver.ProductBuildPart;
            BuildVersion = ver.ProductPrivatePart;
        }

        /// <summary>
        /// 記録装置 名称
        /// </summary>
        public string SoftwareName { get; set; }

        /// <summary>
        /// 記録装置 メジャーバージョン
        /// </summary>
        public int MajorVersion { get; set; }

        /// <summary>
        /// 記録装置 マイナーバージョン
        /// </summary>
        public int MinorVersion { get; set; }

        /// <summary>
        /// 記録装置 リリースバージョン
        /// </summary>
        public int ReleaseVersion { get; set; }

        /// <summary>
        /// 記録装置 ビルドバージョン
        /// </summary>
        public int BuildVersion { get; set; }

        public string Version
        {
            get
            {
                // Only three parts are joined and BuildVersion is left out: for example 2, 1, 3
                // and 7 give "2.1.3".
                return MajorVersion.ToString() + "." + MinorVersion + "." + ReleaseVersion;
            }
        }
    }
}
