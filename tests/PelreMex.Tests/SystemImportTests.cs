using System;
using System.IO;
using System.Text;
using PelreMex.App;
using PelreMex.App.Model.Convert;
using PelreMex.App.Model.N8000Password;
using PelreMex.App.Model.PI8Reader;
using PelreMex.App.Model.Setting;
using Xunit;

namespace PelreMex.Tests
{
    // The import as FormSystemSelection.AddImportData joins it: read the .pi8, convert, save the
    // system file; then load it back as ReadSystemNameList does and check the password as
    // CheckPassword does.
    public class SystemImportTests : IDisposable
    {
        private const string SystemName = "Plant1";
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "PelreMexImport_" + Guid.NewGuid().ToString("N"));
        private readonly MemoryStream mPi8 = new MemoryStream();

        public SystemImportTests() { Directory.CreateDirectory(mDir); }

        public void Dispose() { Directory.Delete(mDir, true); }

        // One parameter: [table key][parameter key][size, 2 bytes big-endian][data].
        private void Put(int table, int param, byte[] data)
        {
            mPi8.Write(new byte[] { (byte)table, (byte)param, (byte)(data.Length >> 8), (byte)data.Length }, 0, 4);
            mPi8.Write(data, 0, data.Length);
        }

        private static byte[] Sjis(string text) { return Encoding.GetEncoding(932).GetBytes(text); }

        // Table 5: id 3 (the DB id stations refer to), ex_id 4, ex_name 5, ex_type 6, ip 7,
        // tcp_port 11 (4 bytes); is_connectable 31 closes the record.
        private void Equipment(short id, short exId, string type, string name, string ip)
        {
            Put(5, 3, BitConverter.GetBytes(id));
            Put(5, 4, BitConverter.GetBytes(exId));
            Put(5, 5, Sjis(name));
            Put(5, 6, Encoding.UTF8.GetBytes(type));
            Put(5, 7, Encoding.UTF8.GetBytes(ip));
            Put(5, 11, BitConverter.GetBytes(20000));
            Put(5, 31, new byte[] { 1 });
        }

        // Table 9: id 3, line_no 4 (1 byte), sta_type 5 (left out for an unused line), sta_no 6
        // (4 bytes), sta_name 7; second_call_level 77 closes the record.
        private void Station(short equipmentId, byte line, string type, int number, string name)
        {
            Put(9, 3, BitConverter.GetBytes(equipmentId));
            Put(9, 4, new byte[] { line });
            if (type != null)
            {
                Put(9, 5, Encoding.UTF8.GetBytes(type));
            }
            Put(9, 6, BitConverter.GetBytes(number));
            Put(9, 7, Sjis(name));
            Put(9, 77, new byte[] { 1 });
        }

        // How the station table ends: another table follows, a zero parameter key closes it, or
        // the file ends with it (its last byte, 1, is also the system table's key).
        public enum Ending { NextTable, ZeroKey, EndOfFile }

        private string WritePi8(string storedPassword, Ending ending = Ending.NextTable)
        {
            // 32-byte header: major, minor, 6 reserved, 19-byte date text, 5 reserved.
            mPi8.Write(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 }, 0, 8);
            mPi8.Write(Encoding.ASCII.GetBytes("2020/01/02 03:04:05"), 0, 19);
            mPi8.Write(new byte[5], 0, 5);
            // Table 1: system_name 1, sta_no_digits 2, passwd 12 (stored encrypted).
            Put(1, 1, Sjis(SystemName));
            Put(1, 2, new byte[] { 3 });
            Put(1, 12, Encoding.UTF8.GetBytes(storedPassword));
            Equipment(100, 1, "N-8600MS", "Main", "127.0.0.10");
            Equipment(200, 11, "N-8000EX", "Sub", "127.0.0.11");
            Station(100, 1, "Station-MS", 101, "Gate");
            Station(100, 2, "Station-DS", 7, "受付");
            Station(200, 1, "Station-MS", 201, "Office");
            Station(200, 3, null, 0, string.Empty);
            Station(200, 2, "Station-DS", 202, "Door");
            if (ending == Ending.ZeroKey)
            {
                Put(9, 0, new byte[0]);
            }
            if (ending != Ending.EndOfFile)
            {
                // A table the reader skips (AudioTrigger 18), as a real export goes on past stations.
                Put(18, 1, Sjis(SystemName));
            }
            string path = Path.Combine(mDir, SystemName + ".pi8");
            File.WriteAllBytes(path, mPi8.ToArray());
            return path;
        }

        private ClsSystemSettingData ImportAndReload(string pi8Path)
        {
            SystemSettings pi8 = new SystemSettings();
            pi8.ReadPI8File(pi8Path);
            ClsSystemSettingData converted = ClsConvertPI8toSystemSettingData.Convert(pi8);
            // <settings root>\<system name>\SystemSettings.xml as the program names it.
            string path = Path.Combine(mDir, "Settings") + "\\" + converted.system.name + "\\" + ClsDefine.SYSTEM_SETTING_FILE;
            Assert.True(converted.Save(path));
            ClsSystemSettingData loaded = new ClsSystemSettingData();
            Assert.True(loaded.Load(path));
            Assert.Equal(0, loaded.CompareTo(converted));
            return loaded;
        }

        private static bool CheckPassword(ClsSystemSettingData system, string keyName, string typed)
        {
            string plain = new N8000PasswordManager(keyName).DecryptPassword(system.system.password);
            return plain != null && plain.CompareTo(typed) == 0;
        }

        [Theory]
        [InlineData(Ending.NextTable)]
        [InlineData(Ending.ZeroKey)]
        [InlineData(Ending.EndOfFile)]
        public void ImportedSystemSavesAndLoadsBackWithItsEquipmentAndStations(Ending ending)
        {
            ClsSystemSettingData loaded = ImportAndReload(WritePi8(new N8000PasswordManager(SystemName).EncryptPassword("1234"), ending));
            SystemInfoSystemSettings system = loaded.system;

            Assert.Equal(SystemName, system.name);
            Assert.Equal(2, system.equipmentList.Count);
            equipment main = system.equipmentList[0];
            Assert.Equal(new object[] { 1, "N-8600MS", "Main", "127.0.0.10", 20000 },
                new object[] { main.id, main.type, main.name, main.network.ipAddress, main.network.tcpPort });
            Assert.Equal(new[] { "1 101 Gate Station-MS", "2 007 受付 Station-DS" },
                main.stationList.ConvertAll(s => s.id + " " + s.number + " " + s.name + " " + s.type));
            Assert.DoesNotContain(main.stationList, s => s.doRecording || s.enableRecordingPaging);

            // On the EX equipment type only the master stations (type with "MS") are recordable;
            // its unused line has no type and is left out of both lists.
            equipment sub = system.equipmentList[1];
            Assert.Equal(11, sub.id);
            Assert.Equal(new[] { "1 201 Office" }, sub.stationList.ConvertAll(s => s.id + " " + s.number + " " + s.name));

            // Every typed station keeps a display name under "equipment:line".
            Assert.Equal(new[] { "1:1=Gate", "1:2=受付", "11:1=Office", "11:2=Door" },
                system.allStationsNameList.ConvertAll(n => n.id + "=" + n.name));
        }

        [Fact]
        public void ImportedPasswordMatchesOnlyUnderItsOwnSystemName()
        {
            string encrypted = new N8000PasswordManager(SystemName).EncryptPassword("1234");
            ClsSystemSettingData loaded = ImportAndReload(WritePi8(encrypted));

            Assert.Equal(encrypted, loaded.system.password);
            Assert.True(CheckPassword(loaded, loaded.system.name, "1234"));
            Assert.False(CheckPassword(loaded, loaded.system.name, "1235"));
            Assert.False(CheckPassword(loaded, "Other", "1234"));
        }
    }
}
