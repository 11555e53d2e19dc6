/*
 * Wraps ClsG722 calls so whole byte buffers can be encoded or decoded. G722EncodeToBuff hands each
 * group of four PCM bytes to G722_encode and gets one encoded byte back. G722DecodeToBuffEx turns
 * each encoded byte into four PCM bytes through G722_decode. Every call passes the same main_unit
 * by reference, so whatever state it holds carries from one block to the next. G722Reset passes
 * that main_unit to reset_main.
 */
namespace PelreMex.App.Controller.AudioRenderLibrary
{
    class ClsCodecs
    {
        public void G722Reset( ref ClsG722.main_unit pMain )
        {
            ClsG722.reset_main( ref pMain );
            
            return;
        }
        public void G722EncodeToBuff(ref byte[] psPCMData, ref byte[] pcEncodedData, int n_iPCMDataLen, ref ClsG722.main_unit pMain )
        {
            if ((psPCMData == null) || (pcEncodedData == null) || (n_iPCMDataLen <= 0))
            {
                return;
            }

            // Only whole four-byte groups are counted. A length of 10 gives two encoded bytes, and
            // the last two PCM bytes are never read. pcEncodedData needs at least n_iPCMDataLen/4
            // elements.
            for (int i = 0; i < ( n_iPCMDataLen/4 ); i++)
            {
                ClsG722.G722_encode( psPCMData[i*4], psPCMData[i*4+1], psPCMData[i*4+2], psPCMData[i*4+3], ref pcEncodedData[i], ref pMain );
            }

            return;
        }

        public void G722DecodeToBuffEx(ref byte[] pcEncodedData, int n_iEncodeDataLen, ref byte[] psPCMData1, int n_iADPCMDataLen1, ref ClsG722.main_unit pMain)
        {
            if (n_iEncodeDataLen <= 0)
            {
                return;
            }

            if (n_iADPCMDataLen1 % 2 != 0)
            {
                return;
            }

            byte silenceByte = 0xff;
            if ((psPCMData1 == null) || (n_iADPCMDataLen1 <= 0))
            {
                return;
            }

            // Runs n_iADPCMDataLen1 times and writes four PCM bytes on each pass, so psPCMData1
            // needs 4 × n_iADPCMDataLen1 bytes. When pcEncodedData is null, the byte 0xff is
            // decoded in place of each input byte.
            for (int i = 0; i < n_iADPCMDataLen1; i++)
            {
                if (pcEncodedData == null)
                {
                    ClsG722.G722_decode(silenceByte, ref psPCMData1[i * 4], ref psPCMData1[i * 4 + 1], ref psPCMData1[i * 4 + 2], ref psPCMData1[i * 4 + 3], ref pMain);
                }
                else
                {
                    ClsG722.G722_decode(pcEncodedData[i], ref psPCMData1[i * 4], ref psPCMData1[i * 4 + 1], ref psPCMData1[i * 4 + 2], ref psPCMData1[i * 4 + 3], ref pMain);
                }
            }

            return;
        }
    }
}
