/*
 * Checks the G.722 codec in ClsCodecs with separate encoder and decoder states, each reset before
 * use. One test encodes and decodes a sampled tone and requires the output to match the input
 * within a tenth of its RMS level; the other checks that an odd-length code buffer leaves the
 * output buffer untouched.
 */
using System;
using System.Linq;
using PelreMex.App.Controller.AudioRenderLibrary;
using Xunit;

namespace PelreMex.Tests
{
    public class G722Tests
    {
        [Fact]
        public void ToneSurvivesEncodeAndDecode()
        {
            // 0.2 s of a 1 kHz tone at 16 kHz, 16-bit little-endian: 4 PCM bytes per code byte.
            const int samples = 3200;
            short[] input = new short[samples];
            byte[] pcm = new byte[samples * 2];
            for (int i = 0; i < samples; i++)
            {
                // A 1000 Hz tone sampled at 16000 Hz with amplitude 8000, split into little-endian
                // bytes: low byte first, then high.
                input[i] = (short)(8000 * Math.Sin(2 * Math.PI * 1000 * i / 16000.0));
                pcm[2 * i] = (byte)input[i];
                pcm[2 * i + 1] = (byte)(input[i] >> 8);
            }
            ClsCodecs codecs = new ClsCodecs();
            ClsG722.main_unit encoder = new ClsG722.main_unit();
            ClsG722.main_unit decoder = new ClsG722.main_unit();
            codecs.G722Reset(ref encoder);
            codecs.G722Reset(ref decoder);
            // Two samples per code byte: 3200 samples give 1600 code bytes, and those decode back
            // to 6400 PCM bytes.
            byte[] code = new byte[samples / 2];
            byte[] output = new byte[samples * 2];

            codecs.G722EncodeToBuff(ref pcm, ref code, pcm.Length, ref encoder);
            codecs.G722DecodeToBuffEx(ref code, code.Length, ref output, code.Length, ref decoder);

            // The codec delays the signal by a few samples: take the best lag, skipping the
            // first samples while the ADPCM adapts, and compare the RMS error with the tone's.
            Func<int, short> decoded = i => (short)(output[2 * i] | (output[2 * i + 1] << 8));
            double signal = Math.Sqrt(Enumerable.Range(400, 2500).Average(i => (double)input[i] * input[i]));
            // The window covers samples 400 to 2899 and lags go up to 63, so the largest index
            // read, 2962, stays within the 3200 decoded samples.
            double error = Enumerable.Range(0, 64).Min(lag => Math.Sqrt(
                Enumerable.Range(400, 2500).Average(i => Math.Pow(decoded(i + lag) - input[i], 2))));
            // The tone's RMS is about 8000/√2 ≈ 5657, so the best-lag error must stay under about
            // 566.
            Assert.True(error < signal / 10, "RMS error " + error + " against signal " + signal);
        }

        [Fact]
        public void OddLengthPayloadIsLeftUndecoded()
        {
            ClsCodecs codecs = new ClsCodecs();
            ClsG722.main_unit decoder = new ClsG722.main_unit();
            codecs.G722Reset(ref decoder);
            byte[] code = { 0x12, 0x34, 0x56 };
            // Pre-filled with 0xAA, so any byte the decoder writes would break the assertion
            // below.
            byte[] output = Enumerable.Repeat((byte)0xAA, code.Length * 4).ToArray();

            // Three code bytes make an odd length, the case receivePacket can meet with an odd RTP
            // payload.
            codecs.G722DecodeToBuffEx(ref code, code.Length, ref output, code.Length, ref decoder);

            Assert.All(output, b => Assert.Equal(0xAA, b));
        }
    }
}
