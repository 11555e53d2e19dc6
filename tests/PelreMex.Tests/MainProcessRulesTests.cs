/*
 * Each test builds its own objects, and only the option-file test touches disk, inside a temporary
 * directory named with a fresh GUID. xUnit creates a new instance for every test, so the
 * constructor creates that directory for each test and Dispose deletes it with everything in it.
 */
using System;
using System.IO;
using PelreMex.App;
using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Model.Data;
using PelreMex.App.Model.Setting;
using Xunit;

namespace PelreMex.Tests
{
    // The rules ClsMainProcess rests on for the record tab: the option file it loads at start and
    // saves from Options, the "equipment:line" station number of every station event, and the
    // statuses that stop() and Pause end.
    public class MainProcessRulesTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps parallel test runs from sharing a directory.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "PelreMexRules_" + Guid.NewGuid().ToString("N"));

        public MainProcessRulesTests() { Directory.CreateDirectory(mDir); }

        public void Dispose() { Directory.Delete(mDir, true); }

        [Fact]
        public void OptionSettingsSavedLoadBackTheSame()
        {
            // Laid out as settings root\system\OptionSettings.xml; the code splits at the last '\'.
            string path = Path.Combine(mDir, "System1") + "\\" + ClsDefine.OPTION_SETTING_FILE;
            ClsOptionSettingData saved = new ClsOptionSettingData();
            saved.system.name = "System1";
            saved.system.options.recordingDataFolderPath = @"D:\Recordings";

            Assert.True(saved.Save(path));
            ClsOptionSettingData loaded = new ClsOptionSettingData();
            Assert.True(loaded.Load(path));

            Assert.True(loaded.LoadSuccess);
            // CompareTo returning 0 means every compared field matched.
            Assert.Equal(0, loaded.CompareTo(saved));
            Assert.Equal("System1", loaded.system.name);
            Assert.Equal(@"D:\Recordings", loaded.system.options.recordingDataFolderPath);
        }

        [Fact]
        public void SystemChangeIsFoundWhenOneSideHasAnEmptyList()
        {
            // CheckExit offers to save when the system differs from the copy loaded at start.
            ClsSystemSettingData loaded = new ClsSystemSettingData();
            // Both variants are built from the same loaded object, and the first assertion below
            // checks that a plain copy compares equal.
            ClsSystemSettingData withEquipment = new ClsSystemSettingData(loaded);
            withEquipment.system.equipmentList.Add(new equipment());
            ClsSystemSettingData withName = new ClsSystemSettingData(loaded);
            withName.system.allStationsNameList.Add(new stationName());
            equipment withStation = new equipment();
            withStation.stationList.Add(new station());

            Assert.Equal(0, loaded.CompareTo(new ClsSystemSettingData(loaded)));
            // Checked in both directions, because the empty list may be on either side of the
            // comparison.
            foreach (ClsSystemSettingData changed in new[] { withEquipment, withName })
            {
                Assert.NotEqual(0, changed.CompareTo(loaded));
                Assert.NotEqual(0, loaded.CompareTo(changed));
            }
            // The same rule one level down, for an equipment's station list.
            Assert.NotEqual(0, withStation.CompareTo(new equipment()));
            Assert.NotEqual(0, new equipment().CompareTo(withStation));
        }

        [Fact]
        public void ReportsBuiltWithoutTheirParameterCopy()
        {
            // ClsProcessParameter.Copy copies each kind of message that ClsMainProcess handles.
            ClsProcessParameter[] reports =
            {
                new ClsProcessParameterStatusChangeReport(), new ClsProcessParameterRecDataRecvErrReport(),
                new ClsProcessParameterFileOutputErrReport(), new ClsProcessParameterSearchStatusChangeReport(),
                new ClsProcessParameterSearchResultReport(), new ClsProcessParameterSearchEndReport(),
                new ClsProcessParameterExportStatusChangeReport(), new ClsProcessParameterExportConfirmWaitReport(),
                new ClsProcessParameterExportEndReport(), new ClsProcessParameterExportStopReq(),
            };

            foreach (ClsProcessParameter report in reports)
            {
                // Each report kind must keep its Parameter value through ClsProcessParameter.Copy.
                Assert.Equal(report.Parameter, ClsProcessParameter.Copy(report).Parameter);
            }
        }

        [Fact]
        public void StationNumberGivesEquipmentAndLine()
        {
            int equipmentNo;
            int lineNo;

            Assert.True(ClsDefine.GetEquipmentNoLineNo("3:12", out equipmentNo, out lineNo));
            Assert.Equal(3, equipmentNo);
            Assert.Equal(12, lineNo);

            // Without a colon the parse fails and both outputs are set to 0.
            Assert.False(ClsDefine.GetEquipmentNoLineNo("3", out equipmentNo, out lineNo));
            Assert.Equal(0, equipmentNo);
            Assert.Equal(0, lineNo);
            // A non-numeric line part also fails; the outputs are not checked in this case.
            Assert.False(ClsDefine.GetEquipmentNoLineNo("3:x", out equipmentNo, out lineNo));
        }

        [Fact]
        public void LinesUnderRecordingAreManagedAndStoppedOrRefusedOnesAreNot()
        {
            Status[] managed =
            {
                Status.Ready, Status.Recording, Status.FailingToRecord,
                Status.Conflict, Status.OverRequest, Status.Busy,
                Status.StationUnconnected, Status.NotRecordable, Status.ProtocolError,
            };
            // Pausing, Denied, RequestTimeout and None are the statuses that are not counted as
            // managed.
            Status[] notManaged = { Status.None, Status.Pausing, Status.Denied, Status.RequestTimeout };

            foreach (Status status in managed)
            {
                Assert.True(ClsDefine.GetRecordingManagStatus(status), status.ToString());
            }
            foreach (Status status in notManaged)
            {
                Assert.False(ClsDefine.GetRecordingManagStatus(status), status.ToString());
            }
        }
    }
}
