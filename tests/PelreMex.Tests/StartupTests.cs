/*
 * Checks the start-up pieces: the language file shipped with the program, a round trip of the
 * common settings through a fresh temporary directory, refusal of malformed product keys, and
 * CheckDirectory's result for an existing and a missing folder. The directory is created for each
 * test by the constructor and deleted by Dispose.
 */
using System;
using System.IO;
using PelreMex.App;
using PelreMex.App.Controller.CheckProductKey;
using PelreMex.App.Model.Setting;
using Xunit;

namespace PelreMex.Tests
{
    public class StartupTests : IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "PelreMexTests_" + Guid.NewGuid().ToString("N"));

        public StartupTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void ShippedLanguageFileLoadsItsTexts()
        {
            ClsLanguageSettingData language = new ClsLanguageSettingData();

            // Reads the language file at LanguageSettingDataPath, so the test needs that file to
            // be present where the program expects it.
            Assert.True(language.Load(ClsDefine.LanguageSettingDataPath()));
            Assert.Equal("OK", language.CommonCtrl_OK);
            // The message is a format string whose placeholder takes the system name.
            Assert.Equal("The system \"S1\" already exists. Overwrite?", string.Format(language.Msg_SystemSelection_OverWrite, "S1"));

            // A file that does not exist makes Load return false.
            Assert.False(new ClsLanguageSettingData().Load(Path.Combine(mDir, "pelremex_xx.lng")));
        }

        [Fact]
        public void CommonSettingsSavedLoadBackTheSame()
        {
            string path = Path.Combine(mDir, "Settings") + "\\" + ClsDefine.COMMON_SETTING_FILE;
            ClsCommonSettingData saved = new ClsCommonSettingData();
            saved.lastState.system.name = "System1";
            saved.productInfo.key = "0123456789";

            Assert.True(saved.Save(path));
            ClsCommonSettingData loaded = new ClsCommonSettingData();
            Assert.True(loaded.Load(path));

            Assert.Equal(0, loaded.CompareTo(saved));
            Assert.Equal("System1", loaded.lastState.system.name);
            Assert.Equal("0123456789", loaded.productInfo.key);
        }

        [Fact]
        public void MalformedProductKeysAreRefused()
        {
            ManageProductKey productKey = new ManageProductKey();

            // Keys with too few or too many groups are refused, and null is refused without
            // throwing.
            Assert.False(productKey.CheckProductKey("ABCDE-FGHJK-LMNPQ"));
            Assert.False(productKey.CheckProductKey("ABCDE-FGHJK-LMNPQ-RSTUV-WZZZZ"));
            Assert.False(productKey.CheckProductKey(null));
        }

        [Fact]
        public void CheckDirectoryTellsWritableFromMissing()
        {
            Assert.Equal(ClsDefine.CheckDirectoryResultEnum.eSuccess, ClsDefine.CheckDirectory(mDir));
            // Whatever CheckDirectory does to judge the folder, it must leave the folder empty.
            Assert.Empty(Directory.GetFileSystemEntries(mDir));
            // A path that does not exist gives eNotFound, not a failure result.
            Assert.Equal(ClsDefine.CheckDirectoryResultEnum.eNotFound, ClsDefine.CheckDirectory(Path.Combine(mDir, "missing")));
        }
    }
}
