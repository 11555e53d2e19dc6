/*
 * Constants for the fixed 12-byte RTP header: the version byte 0x80, plus zero values for the
 * padding, extension, CSRC-count and marker fields.
 */
namespace PelreMex.App.Controller.AudioRenderLibrary
{
    class ClsNetPAdefine
    {
        public const int RTP_HEAD_LENGTH = 12;  // RTPヘッダ（12バイト）
        public const byte RTP_VERSION = 0x80;   // バージョン
        public const byte RTP_NON_PADDING = 0x00;   // パディング
        public const byte RTP_NON_EXTENSION = 0x00; // 拡張
        public const byte RTP_CSRC_COUNT0 = 0x00;   // CSRC カウンタ
        public const byte RTP_NON_MARKER = 0x00; // マーカ
    }
}
