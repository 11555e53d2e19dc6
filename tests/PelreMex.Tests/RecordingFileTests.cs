/*
 * Checks how a recording file is named and read back, using a fresh temporary directory that the
 * constructor creates for each test and Dispose deletes. One test builds a file name from a
 * property and parses its start time back. The other writes a minimal file with a RIFF tag, an
 * "n8kr" header chunk and a data tag, and checks the fields GetRecordingDataFromFile returns, then
 * that a file without those tags is refused.
 */
using System;
using System.IO;
using System.Text;
using PelreMex.App;
using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Model.Data;
using Xunit;

namespace PelreMex.Tests
{
    public class RecordingFileTests : IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "PelreMexTests_" + Guid.NewGuid().ToString("N"));

        public RecordingFileTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void RecordingPathGivesItsStartTimeBack()
        {
            ClsAudioRenderProperty property = new ClsAudioRenderProperty();
            property.StartDate = new DateTime(2026, 3, 4, 5, 6, 7);
            property.Mode = ClsDefine.ModeKindEnum.ePaging;
            property.StnNo = "2:15";
            property.Number = "100";

            string path = ClsDefine.GetRecordingDataFilePath(mDir, property, 0, false);
            string[] parts = path.Split('\\');
            DateTime date;

            // The name is the start time as yyyyMMdd_HHmmss, the mode name without its leading
            // 'e', the station number with ':' turned into '_', and the number, followed by .wav.
            Assert.Equal("20260304_050607_Paging_2_15_100.wav", parts[parts.Length - 1]);
            Assert.True(ClsDefine.GetRecordingDateFromFile(parts[parts.Length - 1], out date));
            Assert.Equal(property.StartDate, date);
            // A name that does not begin with that time stamp yields false.
            Assert.False(ClsDefine.GetRecordingDateFromFile("recording_2026.wav", out date));
        }

        [Fact]
        public void RecordingHeaderIsReadBack()
        {
            // The file as ClsFileSaveThread lays it out: RIFF and fmt (36 bytes), then the
            // "n8kr" chunk of 1024 bytes with fixed-width fields, then "data".
            byte[] chunk = new byte[1024];
            // Writes ASCII text at a fixed offset; bytes left unwritten stay zero and end each
            // field.
            Action<int, string> put = (offset, text) => Encoding.ASCII.GetBytes(text).CopyTo(chunk, offset);
            put(0, "20260304050607");
            // 3725 seconds is 1 h 2 min 5 s; it is written as a duration string and must come back
            // as the same number of seconds.
            put(16, ClsDefine.GetDurationString(3725, string.Empty));
            put(32, "Conversation");
            put(80, "101");
            put(88, "Front");
            put(112, "202");
            put(120, "Office");
            put(144, "303");
            put(152, "Gate");
            put(160, "2");
            put(176, "P1");
            put(184, "SX3");
            string path = Path.Combine(mDir, "20260304_050607_Conversation_1_1_101.wav");
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                // 32 zero bytes that, together with "RIFF", fill the 36 bytes before the chunk.
                writer.Write(new byte[32]);
                writer.Write(Encoding.ASCII.GetBytes("n8kr"));
                // The chunk size is written as a 4-byte little-endian int, as BinaryWriter writes
                // an int.
                writer.Write(chunk.Length);
                writer.Write(chunk);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(0);
            }
            ClsSearchResultData data;

            Assert.True(ClsDefine.GetRecordingDataFromFile(path, out data));
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), data.StartDate);
            Assert.Equal(3725, data.Duration);
            Assert.Equal(ClsDefine.ModeKindEnum.eConversation, data.Application);
            Assert.Equal(new[] { "101", "Front", "202", "Office", "303", "Gate" },
                new[] { data.Callingno, data.Callingname, data.Calledno, data.Calledname, data.Called2no, data.Called2name });
            Assert.Equal(new[] { "P1", "SX3" }, data.Pagingno);

            // 1100 zero bytes contain none of the tags, so reading must fail.
            File.WriteAllBytes(path, new byte[1100]);
            Assert.False(ClsDefine.GetRecordingDataFromFile(path, out data));
        }
    }
}
