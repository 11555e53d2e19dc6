/*
 * Implements a two-band sub-band ADPCM speech codec in the G.722 style: one 2-bit and one 6-bit
 * adaptive coder, fed through a 24-tap quadrature mirror filter pair. G722_encode takes two 16-bit
 * little-endian samples as four bytes and splits them into two band signals with the filter. It
 * quantizes one band at 2 bits and the other at 6 bits with encode_adpcm, then packs both codes
 * into one byte; G722_decode reverses this, turning one byte back into two samples. All adaptive
 * state lives in a caller-owned main_unit, which keeps encode and decode predictor states apart
 * per band plus one filter state holding both transmit and receive delay lines. reset_main should
 * run before the first call, because the constructor leaves every step size at zero, and bytes
 * must be fed in stream order since each call advances the state.
 */
namespace PelreMex.App.Controller.AudioRenderLibrary
{
    /// <summary>
    /// Holds only constant tables and static routines; all per-stream state is passed in by the
    /// caller.
    /// </summary>
    class ClsG722
    {
        /// <summary>
        /// Predictor and step-size state for one band in one direction. detl is the linear step
        /// size, looked up in tbl_ila from bits 6 to 14 of the adapted value nbl. sl is the
        /// prediction for the next sample, formed from spl (pole part) and szl (zero part). al
        /// holds pole coefficients at 1 and 2, bl zero coefficients at 1 to 6, dlt the current and
        /// six past differences, plt and rlt the current and two past partial and full
        /// reconstructions; index 0 of al and bl is not read.
        /// </summary>
        public  class adpcm_state
        {
            public short nbl;
            public short detl;
            public short sl;
            public short spl;
            public short szl;
            public short[] al = new short[3];
            public short[] bl = new short[7];
            public short[] dlt = new short[7];
            public short[] plt = new short[3];
            public short[] rlt = new short[3];
        }

        /// <summary>
        /// Keeps encoder and decoder state apart so one band can be encoded and decoded through the
        /// same main_unit without one path disturbing the other's prediction.
        /// </summary>
        public class coder_unit
        {
            public adpcm_state st_encode = new adpcm_state();
            public adpcm_state st_decode = new adpcm_state();
        }

        /// <summary>
        /// Twelve-entry delay lines (TAP / 2): tx lines are written by G722_encode, rx lines by
        /// G722_decode, and index 0 holds the newest value.
        /// </summary>
        public class qmf_state
        {
            public short[] qmf_tx_delayx_lo = new short[TAP / 2];
            public short[] qmf_tx_delayx_hi = new short[TAP / 2];
            public short[] qmf_rx_delayz_lo = new short[TAP / 2];
            public short[] qmf_rx_delayz_hi = new short[TAP / 2];
        }

        /// <summary>
        /// Whole codec state for one stream. st_coder[0] is the 2-bit band and st_coder[1] the
        /// 6-bit band in both directions; QDIV - 1 gives a single filter state.
        /// </summary>
        public class main_unit
        {
            public coder_unit[] st_coder = new coder_unit[QDIV];
            public qmf_state[] st_qmf = new qmf_state[QDIV - 1];
            /// <summary>
            /// Fills the arrays with fresh objects. Numeric fields start at zero, including detl,
            /// so reset_main is still needed to set the starting step sizes.
            /// </summary>
            public main_unit()
            {
                for (int i = 0; i < st_coder.Length; i++)
                {
                    st_coder[i] = new coder_unit();
                }
                for (int i = 0; i < st_qmf.Length; i++)
                {
                    st_qmf[i] = new qmf_state();
                }
            }
        }

        /// <summary>
        /// Twelve coefficients applied to the matching delay line entries; coef_qmf_hi is this
        /// array in reverse order.
        /// </summary>
        static readonly short[] coef_qmf_lo =
          {3, -11, 12, 32, -210, 951, 3876, -805, 362, -156,53, -11};

        static readonly short[] coef_qmf_hi =
          {-11, 53, -156, 362, -805, 3876, 951, -210, 32, 12, -11, 3};

        /// <summary>
        /// Maps [sign + 1][magnitude index] to the 2-bit code returned by encode_adpcm; row 0
        /// serves negative differences, row 1 zero or positive ones.
        /// </summary>
        static readonly short[][] misi2 =
        {
            new short[] { 0x01, 00 },
            new short[] { 0x03, 0x02 }
        };

        //	G.722 ADPCM codec constans
        static readonly short q2 = 4512;

        /// <summary>
        /// Same role as misi2 for the 6-bit coder, indexed by the bisection result, which lies in
        /// 1..30.
        /// </summary>
        static readonly short[][] misi6 =
        {
            new short[] {
                0x00,0x3f,0x3e,0x1f,0x1e,0x1d,0x1c,0x1b,0x1a,0x19,0x18,0x17,0x16,0x15,0x14,
	            0x13,0x12,0x11,0x10,0x0f,0x0e,0x0d,0x0c,0x0b,0x0a,0x09,0x08,0x07,0x06,0x05,
                0x04,0x00 
            },
            new short[] {
                0x00,0x3d,0x3c,0x3b,0x3a,0x39,0x38,0x37,0x36,0x35,0x34,0x33,0x32,0x31,0x30,
                0x2f,0x2e,0x2d,0x2c,0x2b,0x2a,0x29,0x28,0x27,0x26,0x25,0x24,0x23,0x22,0x21,
                0x20,0x00 
            }
        };

        /// <summary>
        /// Decision thresholds for the 6-bit quantizer; encode_adpcm scales each one by detl with
        /// multi and bisects over them.
        /// </summary>
        static readonly short[] q6 =
        {
            0x00,0x118,
	        0x240,0x370,0x4b0,0x5f0,0x748,0x8a0,0xa18,0xb90,0xd30,0xec8,0x1090,0x1258,
	        0x1450,0x1650,0x1890,0x1ad0,0x1d60,0x1ff8,0x2308,0x2618,0x29d8,0x2d90,0x3260,
	        0x3728,0x3de0,0x4498,0x4fe8,0x5b38,0x7fff,0x7fff 
        };

        /// <summary>
        /// For a 2-bit code, ril2 gives the index into oq2 and risi2 the sign: codes 0 and 1
        /// reconstruct negative values, 2 and 3 positive ones.
        /// </summary>
        static readonly short[] ril2 =
        {
            0x01, 0x00, 0x01, 0x00 
        };

        static readonly short[] risi2 =
        {
            -1, -1, 0x01, 0x01 
        };

        static readonly short[] oq2 =
        {
            0x650, 0x1cf0 
        };

        /// <summary>
        /// ril4, risi4 and oq4 do the same for the 4-bit value both coders derive from a 6-bit
        /// code. Indices 0 to 7 are negative and 8 to 15 positive, and ril4[i] equals i &amp; 7.
        /// </summary>
        static readonly short[] ril4 =
        {
            0x00,0x01,0x02,0x03,0x04,0x05,0x06,0x07,0x00,
	        0x01,0x02,0x03,0x04,0x05,0x06,0x07 
        };

        static readonly short[] risi4 =
        {
            -1,-1,-1,-1,-1,-1,-1,-1,0x1,
            0x1,0x1,0x1,0x1,0x1,0x1,0x1 
        };

        static readonly short[] oq4 =
        {
            0x00,0x4b0,0xa18,0x1090,
            0x1890,0x2308,0x3260,0x4fe8 
        };

        /// <summary>
        /// Turns a 6-bit code into a value whose bits above the lowest two (after &gt;&gt; 2) form
        /// the 4-bit index used for adaptation, so the predictor follows only the coarser part of
        /// the code.
        /// </summary>
        static readonly short[] il624 =
        {
            02,02,02,02,
            31,30,29,28,27,26,25,24,23,22,21,
            20,19,18,17,16,15,14,13,12,11,10,
            9,8,7,6,5,4,
            63,62,61,60,59,58,57,56,55,54,53,
            52,51,50,49,48,47,46,45,44,43,42,
            41,40,39,38,37,36,35,34,3,2 
        };

        /// <summary>
        /// Magnitude index into oq6 and sign for each 6-bit code, used only to build the decoder's
        /// output sample.
        /// </summary>
        static readonly short[] ril6 =
        { 02,02,02,02,31,30,29,28,27,26,25,24,23,22,21,
	        20,19,18,17,16,15,14,13,12,11,10,9,8,7,6,5,4,
	        31,30,29,28,27,26,25,24,23,22,21,20,19,18,17,
	        16,15,14,13,12,11,10,9,8,7,6,5,4,3,2,3,2 
        };

        static readonly short[] risi6 =
        {
            -1,-1,-1,-1,-1,-1,-1,-1,-1,-1,
	        -1,-1,-1,-1,-1,-1,-1,-1,-1,-1,
	        -1,-1,-1,-1,-1,-1,-1,-1,-1,-1,
	        -1,-1,0x01,0x01,0x01,0x01,0x01,0x01,0x01,0x01,
            0x01,0x01,0x01,0x01,0x01,0x01,0x01,0x01,0x01,0x01,
	        0x01,0x01,0x01,0x01,0x01,0x01,0x01,0x01,0x01,0x01,
            0x01,0x01,-1,-1 
        };

        static readonly short[] oq6 =
        {
            0x00,0x00,0x88,0x1b0,0x2d8,0x410,0x550,
	        0x698,0x7f0,0x960,0xad8,	0xc60,
	        0xdf8,0xfa8,0x1170,0x1350,0x1550,
	        0x1770,	0x19b0,
	        0x1c18,0x1eb0,0x2180,0x2490,	
            0x27f8,0x2bb8,
	        0x2ff8,0x34c8,0x3a88,	0x4140,
            0x4a40,0x5590,0x60e8 
        };

        /// <summary>
        /// Added to the decayed nbl after each sample. Entries for the smaller reconstruction
        /// magnitude are negative and shrink the step size; those for larger magnitudes are
        /// positive and grow it.
        /// </summary>
        static readonly short[] w2 =
        {
            -214, 0x31e
        };

        static readonly short[] w4 =
        {
            -60, -30, 0x3a, 0xac, 0x14e, 0x21a, 0x4ae,
            0xbe2 
        };

        /// <summary>
        /// Increasing step sizes indexed by bits 6 to 14 of nbl; the 6-bit coder adds 64 to that
        /// index.
        /// </summary>
        static readonly short[] tbl_ila =
        {
            8,8,8,8,8,8,8,8,8,8,8,8,8,8,8,8,8,8,8,
	        12,12,12,12,12,12,12,12,12,12,12,12,12,
	        16,16,16,16,16,16,16,16,16,16,16,20,20,
	        20,20,20,20,20,20,24,24,24,24,24,24,24,
	        28,28,28,28,28,28,32,32,32,32,32,32,36,
	        36,36,36,36,40,40,40,40,44,44,44,44,48,
	        48,48,48,52,52,52,56,56,56,56,60,60,64,
	        64,64,68,68,68,72,72,76,76,76,80,80,84,
	        84,88,88,92,92,96,96,100,100,104,104,108,
	        112,112,116,116,120,124,128,128,132,136,
            136,140,144,148,152,152,156,160,164,168,
	        172,176,180,184,188,192,196,200,204,208,
	        212,220,224,228,232,236,244,248,256,260,
	        264,272,276,284,288,296,304,308,316,324,
	        332,336,344,352,360,368,376,384,392,400,
	        412,420,428,440,448,456,468,476,488,500,
	        512,520,532,544,556,568,580,592,608,620,
	        632,648,664,676,692,708,724,740,756,772,
	        788,804,824,840,860,880,896,916,936,956,
	        980,1000,1024,1044,1068,1092,1116,1140,1164,
	        1188,1216,1244,1268,1296,1328,1356,1384,1416,
	        1448,1480,1512,1544,1576,1612,1648,1684,1720,
	        1760,1796,1836,1876,1916,1960,2004,2048,2092,
	        2136,2184,2232,2280,2332,2380,2432,2488,2540,
	        2596,2656,2712,2772,2832,2896,2960,3024,3088,
	        3156,3228,3296,3368,3444,3520,3596,3676,3756,
	        3836,3920,4008,4096,4184,4276,4372,4464,4564,
	        4664,4764,4868,4976,5084,5196,5312,5428,5548,
	        5668,5792,5920,6048,6180,6316,6456,6596,6740,
	        6888,7040,7192,7352,7512,7676,7844,8016,8192,
	        8372,8556,8744,8932,9128,9328,9532,9740,9956,
	        10172,10396,10624,10856,11096,11336,11584,11840,
	        12100,12364,12632,12912,13192,13484,13776,14080,
	        14388,14704,15024,15352,15688,16032,16384
        };

        /// <summary>
        /// Bounds for limit: lim16 clamps to -32768..32767 and lim15 to -16384..16383.
        /// </summary>
        private static readonly int lim16 = 0x8000;
        private static readonly int lim15 = 0x4000;
        /// <summary>
        /// Number of bands: main_unit sizes st_coder by it and st_qmf by one less.
        /// </summary>
        private static readonly int QDIV = 2;
        /// <summary>
        /// Total filter length; each delay line holds half of it, 12 entries.
        /// </summary>
        private static readonly int TAP = 24;

        /// <summary>
        /// Q15 multiply with an arithmetic right shift, so negative results round toward minus
        /// infinity. For example, multi(16384, 0x7f00) = 16384 * 32512 &gt;&gt; 15 = 16256, which
        /// is how the codec decays values by 32512/32768 per sample; the short cast drops bits
        /// beyond 16.
        /// </summary>
        private static short multi(int a, short b)
        {
            short e = 0;
            e = (short)((a * ((int)(b))) >> 15);
            return e;
        }

        /// <summary>
        /// Saturates rl to [-max, max - 1] before narrowing; with max 18433 the range is
        /// -18433..18432.
        /// </summary>
        private static short limit(int rl, int max)
        {
            if (rl > (max - 1))
            {
                rl = max - 1;
            }
            else if (rl < (-max))
            {
                rl = -max;
            }
            return (short)rl;
        }

        private static int subtra(short a, short b)
        {
            int c = 0;
            c = a - b;
            return c;
        }

        /// <summary>
        /// parrec, recons and predic, like subtra, return the plain int result without saturation,
        /// so callers wrap them in limit.
        /// </summary>
        private static int parrec(short a, short b)
        {
            int c = 0;
            c = a + b;
            return c;
        }

        private static int recons(short a, short b)
        {
            int c = 0;
            c = a + b;
            return c;
        }

        private static int predic(short a, short b)
        {
            int c = 0;
            c = a + b;
            return c;
        }


        /// <summary>
        /// Decodes one code for one band and advances its predictor. ilr must fit 2 bits when bit
        /// is 2 and 6 bits when bit is 6; any other bit leaves the output at 0 and updates the
        /// predictor with the previous dlt[0]. The result is the clamped reconstruction doubled, so
        /// it spans -32768..32766.
        /// </summary>
        public static short decode_adpcm(
            int bit, short ilr, ref adpcm_state s)
        {
            short sl = 0;
            short il;
            int wd1;


            if (bit == 6)
            {
                // Full 6-bit reconstruction: the oq6 magnitude with the risi6 sign, scaled by
                // detl. It is used only for the output sample.
                wd1 = oq6[ril6[ilr]] * risi6[ilr];
                s.dlt[0] = multi(wd1, s.detl);
                sl = limit(recons(s.sl, s.dlt[0]), lim15);
                // Reduce the code to its 4-bit index. From here dlt[0] and the adaptation use the
                // coarser value, as encode_adpcm does, so both sides keep identical predictor
                // state.
                il = (short)(il624[ilr] >> 2);

                wd1 = oq4[ril4[il]] * risi4[il];
                s.dlt[0] = multi(wd1, s.detl);
                // Decay nbl by 32512/32768, add the w4 adjustment, then clamp it to 0..18432.
                wd1 = multi(s.nbl, 0x7f00);
                s.nbl = limit(wd1 + w4[ril4[il]], 18433);
                if (s.nbl < 0)
                {
                    s.nbl = 0;
                }

                // The largest nbl gives 18432 >> 6 = 288, plus 64, so index 352.
                wd1 = ((s.nbl >> 6) & 0x1ff) + 64;
                s.detl = tbl_ila[wd1];
            }
            else if (bit == 2)
            {
                // 2-bit path: output and adaptation use the same difference.
                wd1 = oq2[ril2[ilr]] * risi2[ilr];

                s.dlt[0] = multi(wd1, s.detl);
                sl = limit(recons(s.sl, s.dlt[0]), lim15);

                il = ilr;

                wd1 = multi(s.nbl, 0x7f00);
                s.nbl = limit(wd1 + w2[ril2[il]], 22529);
                if (s.nbl < 0)
                {
                    s.nbl = 0;
                }

                // No offset here: 22528 >> 6 = 352, so both coders share the same top index.
                wd1 = ((s.nbl >> 6) & 0x1ff);
                s.detl = tbl_ila[wd1];
            }

            // plt is the partial reconstruction (difference plus zero prediction) and rlt the full
            // one (difference plus the previous prediction s.sl); both feed the pole update below.
            s.plt[0] = limit(parrec(s.dlt[0], s.szl), lim16);
            s.rlt[0] = limit(recons(s.dlt[0], s.sl), lim16);

            int wd2;
            // Zero-coefficient increment: ±128 by sign agreement, or none when the difference is
            // exactly zero.
            if (s.dlt[0] == 0)
            {
                wd2 = 0;
            }
            else
            {
                wd2 = 128;
            }

            int wd3;
            int wd4, wd5, wd6, wd7;
            // Shifting a short right by 15 yields -1 for negative values and 0 otherwise, used as
            // a sign test.
            int sgx = (s.dlt[0] >> 15);
            int sg;
            // Each bl[i] decays by 32640/32768 and moves by the increment, positive when the
            // current and i-th past difference share a sign. This must run before the dlt shift,
            // since it compares dlt[0] with the old history.
            for (int i = 6; i > 0; i--)
            {
                sg = s.dlt[i] >> 15;
                if (sgx == sg)
                {
                    wd3 = wd2;
                }
                else
                {
                    wd3 = -wd2;
                }
                wd4 = multi(s.bl[i], 0x7f80);
                s.bl[i] = limit(wd3 + wd4, lim16);

            }
            // Shift the difference history; dlt[0] keeps its value until the next call overwrites
            // it.
            s.dlt[6] = s.dlt[5];
            s.dlt[5] = s.dlt[4];
            s.dlt[4] = s.dlt[3];
            s.dlt[3] = s.dlt[2];
            s.dlt[2] = s.dlt[1];
            s.dlt[1] = s.dlt[0];

            sgx = (s.plt[0] >> 15);
            int sg1 = (s.plt[1] >> 15);
            int sg2 = (s.plt[2] >> 15);

            // wd2 becomes 4 * al[1], saturated after each doubling.
            wd2 = limit((s.al[1] + s.al[1]), lim16);
            wd2 = limit((wd2 + wd2), lim16);

            // For al[1] = 1000, wd2 = 4000: if the new and previous plt share a sign, wd3 = -4000
            // >> 7 = -32, otherwise 4000 >> 7 = 31.
            if (sgx == sg1)
            {
                wd3 = limit(-wd2, lim16) >> 7;
            }
            else
            {
                wd3 = wd2 >> 7;
            }

            if (sgx == sg2)
            {
                wd4 = +128;
            }
            else
            {
                wd4 = -128;
            }

            wd5 = limit(wd3 + wd4, lim16);
            // al[2] decays by 32512/32768 and takes the increment, then is held within ±12288.
            wd6 = multi(s.al[2], 0x7f00);
            s.al[2] = limit(wd5 + wd6, lim16);

            if (s.al[2] > 12288)
            {
                s.al[2] = 12288;
            }
            else if (s.al[2] < -12288)
            {
                s.al[2] = -12288;
            }

            // al[1] is updated after al[2] because its bound, 15360 - al[2], uses the new al[2];
            // with al[2] = 12288 the bound is 3072.
            if (sgx == sg1)
            {
                wd2 = 192;
            }
            else
            {
                wd2 = -192;
            }
            wd3 = multi(s.al[1], 0x7f80);
            s.al[1] = limit(wd2 + wd3, lim16);
            wd4 = limit(15360 - s.al[2], lim16);

            if (s.al[1] > wd4)
            {
                s.al[1] = (short)wd4;
            }
            else if (s.al[1] < -wd4)
            {
                s.al[1] = (short)-wd4;
            }

            // Shift plt only after both pole updates have read plt[1] and plt[2].
            s.plt[2] = s.plt[1];
            s.plt[1] = s.plt[0];

            // Zero predictor: for each of the six newest differences, 2 * dlt[i] times bl[i] in
            // Q15, which amounts to a shift of 14.
            wd2 = limit((s.dlt[1] + s.dlt[1]), lim16);
            wd2 = multi(wd2, s.bl[1]);
            wd3 = limit((s.dlt[2] + s.dlt[2]), lim16);
            wd3 = multi(wd3, s.bl[2]);
            wd4 = limit((s.dlt[3] + s.dlt[3]), lim16);
            wd4 = multi(wd4, s.bl[3]);
            wd5 = limit((s.dlt[4] + s.dlt[4]), lim16);
            wd5 = multi(wd5, s.bl[4]);
            wd6 = limit((s.dlt[5] + s.dlt[5]), lim16);
            wd6 = multi(wd6, s.bl[5]);
            wd7 = limit((s.dlt[6] + s.dlt[6]), lim16);
            wd7 = multi(wd7, s.bl[6]);

            s.szl = limit((wd2 + wd3 + wd4 + wd5 + wd6 + wd7), lim16);

            // rlt is shifted before the pole predictor, so rlt[1] is this call's reconstruction.
            s.rlt[2] = s.rlt[1];
            s.rlt[1] = s.rlt[0];

            wd1 = limit((s.rlt[1] + s.rlt[1]), lim16);
            s.spl = multi(wd1, s.al[1]);

            wd1 = limit((s.rlt[2] + s.rlt[2]), lim16);
            s.spl = limit((multi(wd1, s.al[2]) + s.spl), lim16);
            // sl becomes the prediction against which the next call's code is reconstructed.
            s.sl = limit(predic(s.spl, s.szl), lim16);
            // Doubling undoes the halving applied to the input in encode_adpcm.
            return (short)(sl << 1);
        }

        /// <summary>
        /// Turns one code byte into two 16-bit samples, written little-endian to pcm1/pcm2 and
        /// pcm3/pcm4. The top two bits go to the 2-bit coder and the low six bits to the 6-bit
        /// coder, the inverse of the packing in G722_encode.
        /// </summary>
        public static void G722_decode(
            byte code, ref byte pcm1, ref byte pcm2, ref byte pcm3, ref byte pcm4, ref main_unit st_main)
        {
            short[] DEC_SECTION__ilr = new short[2];
            short[] DEC_SECTION__qmfh = new short[2];
            short i;
            int sumeven = 0, sumodd = 0;


            DEC_SECTION__ilr[0] = (short)((code >> 6) & 0x0003);
            DEC_SECTION__ilr[1] = (short)(code & 0x003f);

            /*
             *	Decode Lower Sub band and Higher Sub band.
             */
            DEC_SECTION__qmfh[0] = decode_adpcm(
                bit: 2,
                ilr: DEC_SECTION__ilr[0],
                s: ref st_main.st_coder[0].st_decode);

            DEC_SECTION__qmfh[1] = decode_adpcm(
                bit: 6,
                ilr: DEC_SECTION__ilr[1],
                s: ref st_main.st_coder[1].st_decode);

            /*
                Linear transformation
            */
            //	QMF FILTER for LOW SUBBAND
            int tmpOdd = DEC_SECTION__qmfh[1] - DEC_SECTION__qmfh[0];
            // The difference and the sum of the two band outputs enter the receive delay lines at
            // index 0, saturated to 16 bits.
            st_main.st_qmf[0].qmf_rx_delayz_lo[0] = limit(tmpOdd, lim16);

            //	QMF FILTER for HIGH SUBBAND
            int tmpEven = DEC_SECTION__qmfh[1] + DEC_SECTION__qmfh[0];
            st_main.st_qmf[0].qmf_rx_delayz_hi[0] = limit(tmpEven, lim16);



            // The sums are taken before the shift, so the newest value at index 0 is included.
            for (i = 0; i < TAP / 2; i++)
            {
                //	QMF FILTER for LOW SUBBAND
                sumodd = sumodd +
                    coef_qmf_lo[i] * st_main.st_qmf[0].qmf_rx_delayz_lo[i];
                //	QMF FILTER for HIGH SUBBAND
                sumeven = sumeven +
                    coef_qmf_hi[i] * st_main.st_qmf[0].qmf_rx_delayz_hi[i];
            }

            //	QMF FILTER for LOW SUBBAND
            for (i = (short)(TAP / 2 - 1); i > 0; i--)
            {
                // Shifting from the end downward copies each entry before it is overwritten; index
                // 0 keeps its value until the next call replaces it.
                st_main.st_qmf[0].qmf_rx_delayz_lo[i] =
                    st_main.st_qmf[0].qmf_rx_delayz_lo[i - 1];
                //	QMF FILTER for HIGH SUBBAND
                st_main.st_qmf[0].qmf_rx_delayz_hi[i] =
                    st_main.st_qmf[0].qmf_rx_delayz_hi[i - 1];
            }

            // Shifting left 1 and then right 13 scales by 2^-12, rounding down: sumodd = 8192
            // gives 16384 >> 13 = 2, which is then clamped to 16 bits.
            sumodd = sumodd << 1;
            short rout = limit(sumodd >> 13, lim16);
            // The high byte goes to pcm2 and the low byte to pcm1; pcm4 and pcm3 receive the
            // second sample the same way.
            pcm2 = (byte)((rout >> 8) & 0xff);
            pcm1 = (byte)(rout & 0xff);

            sumeven = sumeven << 1;
            rout = limit(sumeven >> 13, lim16);
            pcm4 = (byte)((rout >> 8) & 0xff);
            pcm3 = (byte)(rout & 0xff);
        }


        //---------------
        // encoder funcs
        //---------------

        public static short encode_adpcm(
            int bit, short xl, ref adpcm_state s)
        {
            // Quantizes one band sample against the predictor and returns the code, 2 bits when
            // bit is 2 and 6 bits when bit is 6; any other bit returns 0 without quantizing. The
            // predictor update after quantization matches decode_adpcm, so an encoder and a
            // decoder fed the same codes stay in step.
            short il = 0;

            // Halve the input; decode_adpcm doubles its result to match.
            xl >>= 1;

            short il_idx = 0;

            int wd1 = 0, wd2, wd3;
            if (bit == 6)
            {
                // Prediction error, saturated to 16 bits.
                wd1 = limit(subtra(xl, s.sl), lim16);

                int sgn;
                if (wd1 >= 0)
                {
                    sgn = 0;
                    wd2 = wd1;
                }
                else
                {
                    sgn = -1;
                    // For negative errors this gives the magnitude minus one: wd1 = -100 gives
                    // 32867 & 32767 = 99.
                    wd2 = (32767 - wd1) & 32767;
                }

                // Bisection over the q6 thresholds scaled by detl. Steps of 8, 4, 2 and 1 from 16
                // reach an odd index 1..31, the extra test lowers it by one when wd2 is still
                // below that threshold, and the final +1 gives 1..32, clamped to 30.
                il = 16;
                if (wd2 < multi(q6[il], s.detl))
                {
                    il -= 8;
                }
                else
                {
                    il += 8;
                }
                if (wd2 < multi(q6[il], s.detl))
                {
                    il -= 4;
                }
                else
                {
                    il += 4;
                }
                if (wd2 < multi(q6[il], s.detl))
                {
                    il -= 2;
                }
                else
                {
                    il += 2;
                }
                if (wd2 < multi(q6[il], s.detl))
                {
                    il -= 1;
                }
                else
                {
                    il += 1;
                }
                if (wd2 < multi(q6[il], s.detl))
                {
                    il -= 1;
                }
                il += 1;
                if (il > 30)
                {/*limit*/
                    il = 30;
                }

                // The sign row and the magnitude index pick the 6-bit code that is returned.
                il_idx = misi6[sgn + 1][il];

                // Adaptation from here uses the 4-bit index, exactly as decode_adpcm does for the
                // same code.
                il = (short)(il624[il_idx] >> 2);

                wd2 = oq4[ril4[il]] * risi4[il];
                s.dlt[0] = multi(wd2, s.detl);

                wd2 = multi(s.nbl, 0x7f00);
                s.nbl = limit(wd2 + w4[ril4[il]], 18433);
                if (s.nbl < 0)
                {
                    s.nbl = 0;
                }
                wd2 = ((s.nbl >> 6) & 0x1ff) + 64;
                s.detl = tbl_ila[wd2];
            }

            else if (bit == 2)
            {
                wd1 = limit(subtra(xl, s.sl), lim16);

                int sgn;
                if (wd1 >= 0)
                {
                    sgn = 0;
                    wd2 = wd1;
                }
                else
                {
                    sgn = -1;
                    wd2 = (32767 - wd1) & 32767;
                }

                // A single threshold, q2 scaled by detl, splits the magnitude into two levels.
                if (wd2 >= multi(q2, s.detl))
                {
                    il = 1;
                }
                else
                {
                    il = 0;
                }

                // il_idx is both the returned code and the index into ril2 and risi2, as the
                // received code is in decode_adpcm.
                il_idx = misi2[sgn + 1][il];

                wd2 = oq2[ril2[il_idx]] * risi2[il_idx];
                s.dlt[0] = multi(wd2, s.detl);

                wd2 = multi(s.nbl, 0x7f00);
                s.nbl = limit(wd2 + w2[ril2[il_idx]], 22529);
                if (s.nbl < 0)
                {
                    s.nbl = 0;
                }
                wd2 = ((s.nbl >> 6) & 0x1ff);
                s.detl = tbl_ila[wd2];
            }

            //	compute PARREC
            s.plt[0] = limit(parrec(s.dlt[0], s.szl), lim16);
            // From here the update repeats decode_adpcm step for step; a change on one side must
            // be mirrored on the other or the two predictors drift apart.
            s.rlt[0] = limit(recons(s.dlt[0], s.sl), lim16);

            //	compute UPZERO
            int wd2x;
            if ((int)s.dlt[0] == 0)
            {
                wd2x = 0;
            }
            else
            {
                wd2x = +128;
            }

            int sg;
            int sgx = ((int)s.dlt[0] >> 15);
            
            for (int i = 6; i > 0; i--)
            {
                sg = ((int)s.dlt[i] >> 15);
                if (sgx == sg)
                {
                    wd3 = wd2x;
                }
                else
                {
                    wd3 = -wd2x;
                }
                wd2 = multi(s.bl[i], 0x7f80);
                s.bl[i] = limit(wd3 + wd2, lim16);

            }

            //	UPZERO : update zeros
            s.dlt[6] = s.dlt[5];
            s.dlt[5] = s.dlt[4];
            s.dlt[4] = s.dlt[3];
            s.dlt[3] = s.dlt[2];
            s.dlt[2] = s.dlt[1];
            s.dlt[1] = s.dlt[0];

            //	UPPOL2 : UPDATE POLE 

            sgx = ((int)s.plt[0] >> 15);
            int sgx1 = ((int)s.plt[1] >> 15);
            int sgx2 = ((int)s.plt[2] >> 15);

            wd2x = limit((s.al[1] + s.al[1]), lim16);
            wd2x = limit((wd2x + wd2x), lim16);

            if (sgx == sgx1)
            {
                wd3 = limit(-wd2x, lim16) >> 7;
            }
            else
            {
                wd3 = wd2x >> 7;
            }


            if (sgx == sgx2)
            {
                wd2 = +128;
            }
            else
            {
                wd2 = -128;
            }

            wd1 = limit(wd3 + wd2, lim16);
            wd3 = multi(s.al[2], 0x7f00);
            s.al[2] = limit(wd1 + wd3, lim16);


            if (s.al[2] > 12288)
            {
                s.al[2] = 12288;
            }
            else if (s.al[2] < -12288)
            {
                s.al[2] = -12288;
            }

            //	UPPOL1 : UPDATE POLE 

            if (sgx == sgx1)
            {
                wd2x = 192;
            }
            else
            {
                wd2x = -192;
            }
            wd3 = multi(s.al[1], 0x7f80);
            s.al[1] = limit(wd2x + wd3, lim16);

            // The bound on al[1] uses the al[2] just updated, as in the decoder.
            wd1 = limit(15360 - (int)s.al[2], lim16);

            if (s.al[1] > (short)wd1)
            {
                s.al[1] = (short)wd1;
            }
            else if (s.al[1] < (short)(-wd1))
            {
                s.al[1] = (short)(-wd1);
            }
            //	store plt for next sample 
            s.plt[2] = s.plt[1];
            s.plt[1] = s.plt[0];

            wd2x = limit((s.dlt[1] + s.dlt[1]), lim16);
            wd2x = multi(wd2x, s.bl[1]);

            wd3 = limit((s.dlt[2] + s.dlt[2]), lim16);
            wd3 = multi(wd3, s.bl[2]);

            wd2 = limit((s.dlt[3] + s.dlt[3]), lim16);
            wd2 = multi(wd2, s.bl[3]);

            wd1 = limit((s.dlt[4] + s.dlt[4]), lim16);
            wd1 = multi(wd1, s.bl[4]);

            int wd4 = limit((s.dlt[5] + s.dlt[5]), lim16);
            wd4 = multi(wd4, s.bl[5]);

            int wd5 = limit((s.dlt[6] + s.dlt[6]), lim16);
            wd5 = multi(wd5, s.bl[6]);

            // Zero predictor from the six newest differences, each doubled and multiplied by its
            // bl coefficient.
            s.szl = limit(wd2x + wd3 + wd2 + wd1 + wd4 + wd5, lim16);

            s.rlt[2] = s.rlt[1];
            s.rlt[1] = s.rlt[0];

            wd1 = limit((s.rlt[1] + s.rlt[1]), lim16);

            s.spl = multi(wd1, s.al[1]);

            wd1 = limit((s.rlt[2] + s.rlt[2]), lim16);

            s.spl = limit((multi(wd1, s.al[2]) + s.spl), lim16);

            // Prediction for the next input sample of this band.
            s.sl = limit(predic(s.spl, s.szl), lim16);

            // Only the code leaves the method; all reconstruction state stays in s.
            return (short)(il_idx);
        }

        //-----------------
        //	G.722 encoder
        //-----------------

        public static void G722_encode(
            byte pcm1, byte pcm2, byte pcm3, byte pcm4, ref byte code, ref main_unit st_main)
        {
            // Packs two 16-bit little-endian samples into one code byte. pcm1/pcm2 enter the hi
            // transmit line and pcm3/pcm4 the lo line; after filtering, the difference of the two
            // sums feeds the 2-bit coder and their sum feeds the 6-bit coder.
            short[] DEC_SECTION__xin = new short[2];
            short[] DEC_SECTION__ilr = new short[2];
            int sumeven = 0, sumodd = 0;

            // This forms a signed 16-bit sample: bytes 0x34 and 0x12 give 0x1234, while 0x00 and
            // 0x80 give -32768.
            st_main.st_qmf[0].qmf_tx_delayx_hi[0] =
                (short)(((short)pcm2 << 8) | pcm1);
            st_main.st_qmf[0].qmf_tx_delayx_lo[0] =
                (short)(((short)pcm4 << 8) | pcm3);

            // Filter before shifting, as in G722_decode.
            for (int i = 0; i < TAP / 2; i++)
            {
                //	QMF FILTER for LOW SUBBAND
                sumeven = sumeven +
                    (int)coef_qmf_lo[i] * (int)st_main.st_qmf[0].qmf_tx_delayx_lo[i];
                //	QMF FILTER for HIGH SUBBAND
                sumodd = sumodd +
                    (int)coef_qmf_hi[i] * (int)st_main.st_qmf[0].qmf_tx_delayx_hi[i];
            }

            for (int i = TAP / 2 - 1; i > 0; i--)
            {
                //	QMF FILTER for LOW SUBBAND
                st_main.st_qmf[0].qmf_tx_delayx_lo[i] =
                    st_main.st_qmf[0].qmf_tx_delayx_lo[i - 1];
                //	QMF FILTER for HIGH SUBBAND
                st_main.st_qmf[0].qmf_tx_delayx_hi[i] =
                    st_main.st_qmf[0].qmf_tx_delayx_hi[i - 1];
            }

            //Analysis filtering operations 
            DEC_SECTION__xin[0] =
                limit((sumeven - sumodd) >> 13, lim16);
            // Each sum is scaled by 2^-13, rounding down, and clamped to 16 bits.
            DEC_SECTION__xin[1] =
                limit((sumeven + sumodd) >> 13, lim16);

            DEC_SECTION__ilr[0] = encode_adpcm(
                2, DEC_SECTION__xin[0], ref st_main.st_coder[0].st_encode);
            DEC_SECTION__ilr[1] = encode_adpcm(
                6, DEC_SECTION__xin[1], ref st_main.st_coder[1].st_encode);

            // The 2-bit code goes in bits 7-6 and the 6-bit code in bits 5-0, the layout
            // G722_decode unpacks.
            code = (byte)(((DEC_SECTION__ilr[0] & 0x3) << 6) | (DEC_SECTION__ilr[1] & 0x3f));
        }


        //------------
        // Reset func
        //------------


        private static void reset_adpcm(short bit, ref adpcm_state s)
        {
            // The starting step size is 8 for the 2-bit coder and 32 otherwise; coefficients,
            // histories and predictions all go to zero, so the first sample is coded against a
            // zero prediction.
            if (bit == 2)
            {
                s.detl = 8;
            }
            else
            {
                s.detl = 32;
            }
            s.nbl = s.sl = s.spl = s.szl = 0;
            short i;
            for (i = 0; i < (3); i++)
            {
                s.al[i] = 0;
                s.plt[i] = 0;
                s.rlt[i] = 0;
            }
            for (i = 0; i < (7); i++)
            {
                s.bl[i] = 0;
                s.dlt[i] = 0;
            }
        }

        /// <summary>
        /// Clears all four delay lines so filtering starts from silence.
        /// </summary>
        private static void reset_qmf(ref qmf_state s)
        {
            for (short i = 0; i < TAP / 2; i++)
            {
                s.qmf_tx_delayx_lo[i] = 0;
                s.qmf_tx_delayx_hi[i] = 0;
                s.qmf_rx_delayz_lo[i] = 0;
                s.qmf_rx_delayz_hi[i] = 0;
            }
        }

        /// <summary>
        /// Resets the encoder and decoder states of both bands and every filter state. An encoder
        /// and a decoder stay in step only from matching states, so both sides should be reset
        /// before a new stream.
        /// </summary>
        public static void reset_main(ref main_unit s)
        {
            reset_adpcm(2, ref s.st_coder[0].st_encode);
            reset_adpcm(2, ref s.st_coder[0].st_decode);
            reset_adpcm(6, ref s.st_coder[1].st_encode);
            reset_adpcm(6, ref s.st_coder[1].st_decode);
            for (short i = 0; i < QDIV - 1; i++)
            {
                reset_qmf(ref s.st_qmf[i]);
            }
        }
    }
}
