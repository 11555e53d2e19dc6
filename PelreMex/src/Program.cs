/*
 * Starts the application as a single instance, builds the shared managers, settings objects and
 * windows, then takes the user through a product key check, a system selection dialog and the main
 * window, in that order. All shared state lives in static properties of Program, which any code in
 * the application can reach. The common settings file is loaded first. The per-system option and
 * system files are read and written under a folder named by
 * CommonSettingData.lastState.system.name. Working settings objects have "Org" counterparts that
 * hold the last loaded or saved state, and a log thread runs from startup until the main window
 * closes.
 */
using PelreMex.App;
using PelreMex.App.Controller;
using PelreMex.App.Controller.CheckProductKey;
using PelreMex.App.Controller.LogLibrary;
using PelreMex.App.Model.Data;
using PelreMex.App.Model.Setting;
using PelreMex.View;
using System;
using System.Threading;
using System.Windows;

namespace PelreMex
{
    /// <summary>
    /// Holds process-wide objects that are created once in Main and reached statically from
    /// elsewhere; every property is a plain auto-property, so any caller can replace an instance.
    /// </summary>
    static class Program
    {
        #region 破棄しないオブジェクト

        // 設定データ
        public static ClsLanguageSettingData LanguageSettingData
        {
            get;
            set;
        }
        public static ClsCommonSettingData CommonSettingData
        {
            get;
            set;
        }
        public static ClsSystemSettingData SystemSettingData
        {
            get;
            set;
        }
        public static ClsOptionSettingData OptionSettingData
        {
            get;
            set;
        }
        /// <summary>
        /// Baseline for the system settings, reset by UpdateSystemFile and by a successful
        /// SaveSystemFile.
        /// </summary>
        public static ClsSystemSettingData SystemSettingDataOrg
        {
            get;
            set;
        }
        /// <summary>
        /// Baseline for the option settings, set by LoadOptionFile and a successful SaveOptionFile,
        /// and used by SaveOptionFile to roll the working object back when saving fails.
        /// </summary>
        public static ClsOptionSettingData OptionSettingDataOrg
        {
            get;
            set;
        }

        // 録音状態
        public static ClsRecState RecState
        {
            get;
            set;
        }

        // 製品キー入力画面インスタンス
        public static FormProductKey FrmProductKey
        {
            get;
            set;
        }

        // システム選択画面インスタンス
        public static FormSystemSelection FrmSystemSelection
        {
            get;
            set;
        }

        // メイン画面インスタンス
        public static FormMain FrmMain
        {
            get;
            set;
        }

        // 端末管理インスタンス
        public static ClsTerminalManager TerminalManager
        {
            get;
            set;
        }

        // 録音管理インスタンス
        public static ClsRecordingManager RecordingManager
        {
            get;
            set;
        }

        // 検索管理インスタンス
        public static ClsSearchManager SearchManager
        {
            get;
            set;
        }

        // エクスポート管理インスタンス
        public static ClsExportManager ExportManager
        {
            get;
            set;
        }

        // メイン処理インスタンス
        public static ClsMainProcess MainProcess
        {
            get;
            set;
        }

        // プロダクトキーインスタンス
        public static IManageProductKey ProductKey
        {
            get;
            set;
        }

        // スタートキー管理インスタンス
        public static IManageKeyFile StartKeyFile
        {
            get;
            set;
        }
        #endregion

        #region Main()

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            string decriptKeyStr = default(string);
            string startKeyStr = default(string);
            bool ret;
            bool isCancel = false;

            // 二重起動チェック
            try
            {
                // A named mutex is visible across processes, and owning it marks this instance as
                // running. WaitOne with a zero timeout returns at once, so a second launch finds
                // the mutex held and exits without showing anything. Any exception while creating
                // or waiting also ends startup silently.
                mExecuteMutex = new Mutex(false, "___PELREMEX_RUNNING___");
                if (!mExecuteMutex.WaitOne (0, false))
                    return;
            }
            catch (Exception)
            {
                return;
            }

            //
            // インスタンス生成
            //
            ClsLogThread plog = ClsLogThread.GetInstance();

            // Every shared instance is assigned before the logger opens or any settings are read,
            // so the steps below and the windows find the static properties non-null.
            RecState = new ClsRecState();
            ProductKey = new ManageProductKey();
            StartKeyFile = new ManageProductKey();
            TerminalManager = new ClsTerminalManager();
            RecordingManager = new ClsRecordingManager();
            SearchManager = new ClsSearchManager();
            ExportManager = new ClsExportManager();
            MainProcess = new ClsMainProcess();

            LanguageSettingData = new ClsLanguageSettingData();
            CommonSettingData = new ClsCommonSettingData();
            SystemSettingData = new ClsSystemSettingData();
            OptionSettingData = new ClsOptionSettingData();

            // The windows are constructed here but shown only later, one at a time, as modal
            // dialogs.
            FrmSystemSelection = new FormSystemSelection();
            FrmProductKey = new FormProductKey();
            FrmMain = new FormMain();

            plog.Path = ClsDefine.SettingDataRootPath() + @"_log\";
            // Level parsing and thread start happen only when Open succeeds; if it fails, the
            // level keeps its default and the log calls below still run against the unopened
            // logger.
            if( plog.Open ( FrmMain ) ){

                plog.LogLevel = (int)ClsLogThread.LogLevelEnum.Warning;
                {
                    int level = 0;
                    string[] commandLineArgs = Environment.GetCommandLineArgs();

                    // Index 0 of GetCommandLineArgs is the executable path, so parsing starts at
                    // 1. Each argument maps to a level, and the level is only ever raised, so the
                    // largest numeric value among Warning and all recognised arguments wins. An
                    // unrecognised argument maps to Warning and cannot lower the level; for
                    // example, "Debug2 foo" ends at whichever of Warning and Info_2 is larger.
                    for (int index = 1; index < commandLineArgs.Length; index++)
                    {
                        if (commandLineArgs[index].CompareTo("Debug1") == 0)
                        { level = (int)ClsLogThread.LogLevelEnum.Info_1; }
                        else if (commandLineArgs[index].CompareTo("Debug2") == 0)
                        { level = (int)ClsLogThread.LogLevelEnum.Info_2; }
                        else if (commandLineArgs[index].CompareTo("Debug3") == 0)
                        { level = (int)ClsLogThread.LogLevelEnum.Info_3; }
                        else
                        { level = (int)ClsLogThread.LogLevelEnum.Warning; }

                        if (plog.LogLevel < level)
                        { plog.LogLevel = level; }
                    }
                }
                plog.startThread();
                plog.Start();
            }
            plog.WriteLogProcess((int)ClsLogThread.LogLevelEnum.Info_1, "Main", ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Application Run(LogLevel=" + plog.LogLevel + ")");

            // 言語取り込み
            LanguageSettingData.Load(ClsDefine.LanguageSettingDataPath());
            // Button captions for CustomMessageBox come from the language file, so they must be
            // set before any message box is shown.
            CustomMessageBox.ButtonOKString = LanguageSettingData.CommonCtrl_OK;
            CustomMessageBox.ButtonCancelString = LanguageSettingData.CommonCtrl_Cancel;
            CustomMessageBox.ButtonYesString = LanguageSettingData.CommonCtrl_Yes;
            CustomMessageBox.ButtonNoString = LanguageSettingData.CommonCtrl_No;
            CustomMessageBox.ButtonYesToAllString = LanguageSettingData.CommonCtrl_YesToAll;

            // 共通設定取り込み
            ret = CommonSettingData.Load(ClsDefine.SettingDataRootPath() + @"\" + ClsDefine.COMMON_SETTING_FILE);
            // If the common settings file cannot be loaded, the object as constructed is written
            // out, so a file exists on the next start.
            if (ret == false)
            {
                CommonSettingData.Save(ClsDefine.SettingDataRootPath() + @"\" + ClsDefine.COMMON_SETTING_FILE);
            }
            if (isCancel == false)
                {
                    // 共通設定のキーを復号化
                    decriptKeyStr = ProductKey.DecryptProductKey(CommonSettingData.productInfo.key);

                    // スタートキーファイルからキーを読み込む
                    StartKeyFile.ReadKeyFile(out startKeyStr, ClsDefine.ApplicationRootPath() + @"\" + ClsDefine.STARTKEY_FILE);

                    // Either key passing the check is enough; the key dialog appears only when
                    // both the decrypted stored key and the key read from the start key file fail.
                    bool isDecriptCheck = ProductKey.CheckProductKey(decriptKeyStr);
                    bool isStartKeyCheck = ProductKey.CheckProductKey(startKeyStr);
                    // キー内容チェック
                    if (isDecriptCheck == false && isStartKeyCheck == false)
                    {
                        // 製品キー入力画面表示
                        var result = FrmProductKey.ShowDialog();
                        // ShowDialog returns a nullable bool, so both false and null count as a
                        // cancel.
                        if (result != true)
                        {
                            isCancel = true;
                        }
                        else
                        {
                            // 共通設定ファイルを保存
                            CommonSettingData.Save(ClsDefine.SettingDataRootPath() + @"\" + ClsDefine.COMMON_SETTING_FILE);
                        }
                    }
                }
                // Each later stage runs only while isCancel stays false. Cancelling the key dialog
                // or the system selection therefore skips every remaining stage, including the
                // save and the main window, but not the logger shutdown below.
                if (isCancel == false)
                {
                    var result = FrmSystemSelection.ShowDialog();
                    if (result != true)
                    {
                        isCancel = true;
                    }
                }
                // Common settings are written once more after the selection dialog and before the
                // main window opens.
                if (isCancel == false)
                {
                    // 共通設定ファイルを保存
                    CommonSettingData.Save(ClsDefine.SettingDataRootPath() + @"\" + ClsDefine.COMMON_SETTING_FILE);
                }

                if (isCancel == false)
                {
                    FrmMain.ShowDialog();
                }

            // The exit is logged before the logger is stopped, its thread is stopped with the
            // argument 5000, and the log is closed. This teardown runs on every path that got past
            // the single-instance check, including cancels.
            plog.WriteLogProcess((int)ClsLogThread.LogLevelEnum.Info_1, "Main", ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Application Exit");
            plog.Stop();
            plog.stopThread(5000);
            plog.Close();
        }

        // プログラム二重起動防止用
        private static Mutex mExecuteMutex;
        #endregion

        #region システムファイルの取り扱い

        /// <summary>
        /// システムファイル読込処理
        /// </summary>
        /// <param name="systemSettingData">読み込んだシステム設定データを返す</param>
        /// <returns>処理結果</returns>
        public static bool LoadSystemFile(out ClsSystemSettingData systemSettingData)
        {
            // Loads into a new object rather than the static SystemSettingData, so a failed load
            // leaves the current settings untouched. The path is root\system
            // name\SYSTEM_SETTING_FILE, so CommonSettingData and its lastState must already be
            // set.
            bool result = false;
            systemSettingData = new ClsSystemSettingData();
            result = systemSettingData.Load(ClsDefine.SettingDataRootPath() + @"\" + CommonSettingData.lastState.system.name + @"\" + ClsDefine.SYSTEM_SETTING_FILE);
            return result;
        }

        /// <summary>
        /// システムファイル更新処理
        /// </summary>
        /// <param name="systemSettingData">システム設定データ</param>
        /// <returns>処理結果</returns>
        public static bool UpdateSystemFile(ClsSystemSettingData systemSettingData)
        {
            // Two distinct objects are constructed from the input, one working and one baseline,
            // so the two properties never share a reference. Always returns true.
            SystemSettingData = new ClsSystemSettingData(systemSettingData);
            SystemSettingDataOrg = new ClsSystemSettingData(systemSettingData);
            return true;
        }

        /// <summary>
        /// システムファイル保存処理
        /// </summary>
        /// <returns>処理結果</returns>
        public static bool SaveSystemFile()
        {
            // The baseline moves forward only when saving succeeds. On failure the working object
            // keeps its unsaved edits, and the baseline still holds the last saved state.
            bool result = SystemSettingData.Save(ClsDefine.SettingDataRootPath() + @"\" + CommonSettingData.lastState.system.name + @"\" + ClsDefine.SYSTEM_SETTING_FILE);
            if (result == true)
            {
                SystemSettingDataOrg = new ClsSystemSettingData(SystemSettingData);
            }
            return result;
        }

        /// <summary>
        /// オプションファイル読込処理
        /// </summary>
        /// <returns>録音データフォルダチェック結果</returns>
        public static ClsDefine.CheckDirectoryResultEnum LoadOptionFile()
        {
            // オプションファイルを読み込む
            OptionSettingData.Load(ClsDefine.SettingDataRootPath() + @"\" + CommonSettingData.lastState.system.name + @"\" + ClsDefine.OPTION_SETTING_FILE);
            // The Load result is ignored, and whatever the object holds afterwards is validated.
            // If the recording folder check fails for any reason, the path is replaced with the
            // default, but the original check result is returned so the caller can react to it.
            ClsDefine.CheckDirectoryResultEnum ret = ClsDefine.CheckDirectory(OptionSettingData.system.options.recordingDataFolderPath);
            if (ret != ClsDefine.CheckDirectoryResultEnum.eSuccess)
            {
                OptionSettingData.system.options.recordingDataFolderPath = ClsDefine.RecordingDataDefaultPath();
            }

            // The baseline is taken after the path substitution, so a default folder counts as
            // saved state.
            OptionSettingDataOrg = new ClsOptionSettingData(OptionSettingData);
            return ret;
        }

        /// <summary>
        /// オプションファイル保存処理
        /// </summary>
        /// <returns>処理結果</returns>
        public static bool SaveOptionFile()
        {
            // The system name is copied from the common settings before saving, so the option file
            // carries the current system's name.
            OptionSettingData.system.name = CommonSettingData.lastState.system.name ;

            bool result = OptionSettingData.Save(ClsDefine.SettingDataRootPath() + @"\" + CommonSettingData.lastState.system.name + @"\" + ClsDefine.OPTION_SETTING_FILE);
            // Unlike SaveSystemFile, a failed save here discards unsaved option edits by
            // rebuilding the working object from the baseline.
            if (result == true)
            {
                OptionSettingDataOrg = new ClsOptionSettingData(OptionSettingData);
            }
            else
            {
                OptionSettingData = new ClsOptionSettingData(OptionSettingDataOrg);
            }

            return result;
        }
        #endregion
    }
}
