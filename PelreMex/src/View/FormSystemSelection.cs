/*
 * Lets the user pick one of the saved systems and unlock it with that system's password. On load,
 * Init reads every system folder under the setting root into mSystemSettingDataList and fills the
 * combo box and the edit list from it. Every import and delete changes that list and then rebuilds
 * both controls through UpdateSystemNameForComboAndList. Imports come from one chosen PI8 file or
 * from each folder of the N8000 setting software, each passed through AddImportData, which handles
 * overwrites, writes the files and keeps the list sorted. OK is enabled only while the typed
 * password matches the selected system.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.IO;
using System.Xml.Serialization;

namespace PelreMex.View
{
    using PelreMex.App;
    using PelreMex.App.Model.Setting;

    public partial class FormSystemSelection : Window
    {
        /// <summary>
        /// Holds the systems in memory and is the single source for both name controls and for
        /// password checks. It is created in Init, so any handler that reads it depends on
        /// Window_Loaded having run first.
        /// </summary>
        List<ClsSystemSettingData> mSystemSettingDataList;

        public FormSystemSelection()
        {
            InitializeComponent();
        }

        #region Window eventlhandler

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Init();
        }

        #endregion

        #region ComboBox eventhandler

        private void cmbSystemName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no password typed, the OK state is simply rechecked for the new system.
            // Otherwise the password is cleared, which raises PasswordChanged and so runs
            // UpdateOkButton there, and a password typed for one system is never kept for another.
            if (string.IsNullOrEmpty(txtPassword.Password))
            {
                UpdateOkButton();
            }
            else
            {
                txtPassword.Password = string.Empty;
            }
        }
        #endregion

        #region Button eventlhandler

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            RunningApp();
        }

        private void btnImportFile_Click(object sender, RoutedEventArgs e)
        {
            // A fresh flag is used here: with bOne set to true, AddImportData asks about each
            // overwrite on its own, so the Yes to All choice never applies to a single file.
            bool bWrite = false;

            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.FileName = "";
            ofd.DefaultExt = "*.pi8";
            ofd.Filter = "PI8 files (*.pi8)|*.pi8";

            System.Windows.Forms.DialogResult result = ofd.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                AddImportData(ofd.FileName, true, ref bWrite);
                // Runs whatever AddImportData returned. An empty name makes the rebuild keep the
                // system currently shown in the combo box.
                UpdateSystemNameForComboAndList(string.Empty);
            }
        }

        private void btnImportN8000_Click(object sender, RoutedEventArgs e)
        {
            bool bExistPI8File = false;

            // If the software's data folder does not exist, an error box is shown and nothing is
            // imported.
            if (!System.IO.Directory.Exists(ClsDefine.N8000SettingSoftware()))
            {
                // データが見つかりません
                MessageBox.Show(this, Program.LanguageSettingData.Msg_SystemSelection_NoData_N8000SettingSoftware, Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // N8000設定ソフトからデータを持ってくる
            string[] strDirPaths = System.IO.Directory.GetDirectories(ClsDefine.N8000SettingSoftware());
            string[] strPathParts;

            string strPI8FilePath;

            bool bSet = false;
            bool bAllWrite = false;
            // Each subfolder D is expected to hold a file named after D itself. For example, the
            // folder ...\Plant1 is searched for ...\Plant1\Plant1.pi8. Subfolders without that
            // file are skipped.
            for(int i=0;i<strDirPaths.Length;i++)
            {
                strPathParts = strDirPaths[i].Split(new char[] { '\\' });
                // PI8ファイルを開いてみる
                strPI8FilePath = strDirPaths[i] + "\\" + strPathParts[strPathParts.Length - 1] + ".pi8";

                bExistPI8File = System.IO.File.Exists(strPI8FilePath);
                if (bExistPI8File)
                {
                    // bAllWrite is shared by reference across the loop, so one Yes to All answer
                    // covers every later duplicate in this import.
                    bSet = AddImportData(strPI8FilePath, false, ref bAllWrite);
                    // A false result comes from Cancel, an unnamed file or a failed save, and it
                    // stops the remaining folders. A No answer returns true, so the loop goes on.
                    // Systems imported before the stop stay saved and listed.
                    if (!bSet)
                    {
                        break;
                    }
                }
            }
           
            // The controls are rebuilt once, after all folders are handled, rather than after each
            // one.
            UpdateSystemNameForComboAndList(string.Empty);
        }

        private void lstSystemName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The Delete button follows the list selection. When the selection is cleared, for
            // example by a rebuild, keyboard focus moves to the window itself.
            if (lstSystemName.SelectedIndex >= 0)
            {
                btnDelete.IsEnabled = true;
            }
            else
            {
                btnDelete.IsEnabled = false;
                Focus();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (lstSystemName.SelectedIndex >= 0)
            {
                btnDelete.IsEnabled = true;
            }

            // The selected system name is passed as the format argument of the confirmation text.
            // Only OK goes on to delete.
            MessageBoxResult result = MessageBox.Show(this, string.Format(Program.LanguageSettingData.Msg_SystemSelection_Delete, lstSystemName.SelectedItem.ToString()), Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (result != MessageBoxResult.OK)
            {
                return;
            }
            // The result of DelData is not checked here; the rebuild that follows shows whether
            // the system is still listed.
            DelData(lstSystemName.SelectedItem.ToString());
            UpdateSystemNameForComboAndList(string.Empty);
        }

        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdateOkButton();
        }

        private void txtPassword_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter takes the same path as the OK button. RunningApp refuses while OK is disabled,
            // so Enter cannot pass the password check.
            if (e.Key == Key.Return)
            {
                RunningApp();
            }
        }
        #endregion

        #region Private functions

        /// <summary>
        /// 初期化する
        /// </summary>
        /// <returns></returns>
        private bool Init()
        {
            // Window のアイコン
            try
            {
                // Same icon fallback as the product key dialog: the first resource, then the
                // second, then no icon.
                Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri(@"pack://application:,,,/Resources/meldaria.ico", System.UriKind.RelativeOrAbsolute));
            }
            catch (Exception)
            {
                try
                {
                    Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri(@"pack://application:,,,/Resources/meldaria_No256.ico", System.UriKind.RelativeOrAbsolute));
                }
                catch (Exception)
                {
                    Icon = null;
                }
            }
            // メンバ変数

            mSystemSettingDataList = new List<ClsSystemSettingData>();

            // 言語を初期化する
            InitLanguage();


            // システム名称一覧 作成
            ReadSystemNameList();

            // N8000設定ソフトからとってこれるかチェック
            EnableBtnImportN8000Software();

            // Tries to restore the system used last time. This needs ReadSystemNameList to have
            // filled the list first; a name that no longer exists falls back to the first entry.
            UpdateSystemNameForComboAndList(Program.CommonSettingData.lastState.system.name);

            return true;
        }

        /// <summary>
        /// 言語を初期化する
        /// </summary>
        /// <returns></returns>
        private bool InitLanguage()
        {
            // Each text is replaced only when its translation is non-empty; otherwise the markup
            // default stays.
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_SystemSelection))
            {
                Title = Program.LanguageSettingData.Dialog_SystemSelection;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonText1_SystemName))
            {
                lblSystemName.Text = Program.LanguageSettingData.CommonText1_SystemName;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonText1_Password))
            {
                lblPassword.Text = Program.LanguageSettingData.CommonText1_Password;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonCtrl_OK))
            {
                btnOK.Content = Program.LanguageSettingData.CommonCtrl_OK;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_SystemSelection_EditSystemList))
            {
                lblExpander.Text = Program.LanguageSettingData.Dialog_SystemSelection_EditSystemList;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonCtrl_Delete))
            {
                btnDelete.Content = Program.LanguageSettingData.CommonCtrl_Delete;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_SystemSelection_ImportFromFile))
            {
                btnImportFile.Content = Program.LanguageSettingData.Dialog_SystemSelection_ImportFromFile;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_SystemSelection_ImportFromN8000))
            {
                btnImportN8000.Content = Program.LanguageSettingData.Dialog_SystemSelection_ImportFromN8000;
            }
       
            return true;
        }

        /// <summary>
        /// システム名称一覧を作成する
        /// </summary>
        /// <returns></returns>
        private bool ReadSystemNameList()
        {
            ClsSystemSettingData systemSettingData = null;

            bool bRead = false;

            // Each subfolder of the setting root is treated as one candidate system. The root
            // folder must exist, because GetDirectories throws if it is missing.
            string[] strDirPaths = System.IO.Directory.GetDirectories(ClsDefine.SettingDataRootPath());
            string[] strPathParts;
            for (int i = 0; i < strDirPaths.Length; i++)
            {
                systemSettingData = new ClsSystemSettingData();
                // システム設定ファイルを開いてみる
                strPathParts = strDirPaths[i].Split(new char[] { '\\' });

                bRead = systemSettingData.Load(strDirPaths[i] + "\\" + ClsDefine.SYSTEM_SETTING_FILE);
                // A system is kept only if its file loads and its stored name equals the folder
                // name. For example, a folder Alpha whose file names the system Beta is skipped.
                // This lets save and delete rebuild the folder path from the name alone.
                if ((bRead) && (systemSettingData.system.name.CompareTo(strPathParts[strPathParts.Length - 1]) == 0))
                {
                    // リストに登録
                    mSystemSettingDataList.Add(systemSettingData);
                }
            }

            // The list keeps the order in which GetDirectories returned the folders; it is sorted
            // by name only after an import.
            return true;
        }

        /// <summary>
        /// ボタンの有効無効を更新する
        /// </summary>
        /// <returns></returns>
        private bool EnableBtnImportN8000Software()
        {
            bool bExistN8000SettingSoftware = ClsDefine.CheckExistN8000SettingSoftware();
            // The import button is enabled only when ClsDefine reports the setting software as
            // present.
            btnImportN8000.IsEnabled = bExistN8000SettingSoftware;
            return true;
        }

        /// <summary>
        /// システム名称一覧をセットする
        /// </summary>
        /// <param name="strSelectSystemName">選択するシステム名称</param>
        private bool UpdateSystemNameForComboAndList(string strSelectSystemName)
        {
            // The system to select is the one asked for, or, if that is empty, the text currently
            // shown in the combo box.
            string strSSName = strSelectSystemName;
            if (string.IsNullOrEmpty(strSSName))
            {
                strSSName = cmbSystemName.Text;
            }
            // The edit list's selection is read before the items are cleared, so that it can be
            // restored afterwards.
            string strName = string.Empty;
            if (lstSystemName.SelectedItem != null)
            {
                strName = lstSystemName.SelectedItem.ToString();
            }

            // Resetting the combo selection raises its SelectionChanged handler. That handler
            // clears a typed password or disables OK, so a rebuild always requires the password to
            // be entered again.
            cmbSystemName.Items.Clear();
            cmbSystemName.SelectedIndex = -1;
            lstSystemName.Items.Clear();
            lstSystemName.SelectedIndex = -1;

            for (int i = 0; i < mSystemSettingDataList.Count; i++)
            {
                cmbSystemName.Items.Add(mSystemSettingDataList[i].system.name);
                lstSystemName.Items.Add(mSystemSettingDataList[i].system.name);
            }
            // The match must be exact, by a CompareTo result of zero.
            for (int i = 0; i < cmbSystemName.Items.Count; i++)
            {
                if (strSSName.CompareTo(cmbSystemName.Items[i].ToString()) == 0)
                {
                    cmbSystemName.SelectedIndex = i;
                    break;
                }
            }
            // If nothing matched, the first entry is chosen. For example, with items A, B and C
            // and the just-deleted name D as the target, index 0 (A) is selected. An empty list
            // leaves no selection.
            if ((cmbSystemName.SelectedIndex < 0) && (cmbSystemName.Items.Count > 0))
            {
                cmbSystemName.SelectedIndex = 0;
            }
            // The list selection comes back only if the same name still exists. Otherwise it stays
            // at -1, which disables Delete through lstSystemName_SelectionChanged.
            for (int i = 0; i < lstSystemName.Items.Count; i++)
            {
                if (strName.CompareTo(lstSystemName.Items[i].ToString()) == 0)
                {
                    lstSystemName.SelectedIndex = i;
                    break;
                }
            }

            // The password box can be used only when at least one system exists.
            if (cmbSystemName.Items.Count > 0)
            {
                txtPassword.IsEnabled = true;
            }
            else
            {
                txtPassword.IsEnabled = false;
            }
            return true;
        }

        /// <summary>
        /// インポートデータを追加する
        /// </summary>
        /// <param name="strFilePath">追加したいファイルパス</param>
        /// <param name="bOne">true:一つだけ　false:複数</param>
        /// <param name="bAllWrite">true:全て上書き　false:上書きしない</param>
        /// <returns></returns>
        private bool AddImportData(string strFilePath, bool bOne, ref bool bAllWrite)
        {
            bool bResult = false;

            PelreMex.App.Model.PI8Reader.SystemSettings systemSettings = new PelreMex.App.Model.PI8Reader.SystemSettings();
            // Pi8ファイルを読む
            systemSettings.ReadPI8File(strFilePath);
            // A file that yields no system name is rejected without any message. In the N8000
            // loop, this false result stops the remaining imports.
            if (string.IsNullOrEmpty(systemSettings.System.SystemName))
            {
                return false;
            }
            // Names are matched with an ordinal-style CompareTo; an existing entry is removed
            // once the new one is saved, just before it is added, so names stay unique and a
            // failed save leaves the existing system listed.
            int i;
            MessageBoxResult result;
            ClsSystemSettingData existing = null;
            for (i = 0; i < mSystemSettingDataList.Count; i++)
            {
                if (mSystemSettingDataList[i].system.name.CompareTo(systemSettings.System.SystemName) == 0)
                {
                    // 既に存在する
                    if (bOne)
                    {
                        // 1つだけの場合
                        // 上書きしますか
                        result = MessageBox.Show(this, string.Format(Program.LanguageSettingData.Msg_SystemSelection_OverWrite, systemSettings.System.SystemName), Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                        // Only Cancel aborts. OK goes on to overwrite the existing system.
                        if (result == MessageBoxResult.Cancel)
                        {
                            // キャンセル
                            return false;
                        }
                    }
                    else
                    {
                        // Once bAllWrite is true, later duplicates are overwritten without asking.
                        if (!bAllWrite)
                        {
                            // すべて上書きしない場合
                            // 上書きしますか
                            CustomMessageBox msgBoxCustom = new CustomMessageBox();
                            CustomMessageBoxResult resultCustom = msgBoxCustom.Show(this,
                                string.Format(Program.LanguageSettingData.Msg_SystemSelection_OverWrite, systemSettings.System.SystemName),
                                Program.LanguageSettingData.CommonText1_AppName, CustomMessageBoxButton.YesAllNoCancel);
                            if (resultCustom == CustomMessageBoxResult.Cancel)
                            {
                                return false;
                            }
                            // No skips this file without writing anything, and returns true so
                            // that a multi-file import goes on with the next file.
                            if (resultCustom == CustomMessageBoxResult.No)
                            {
                                // 上書きしない
                                return true;
                            }
                            // Yes to All also overwrites this file. A plain Yes overwrites only
                            // this one and leaves the flag unchanged.
                            if (resultCustom == CustomMessageBoxResult.YesToAll)
                            {
                                // すべて上書きする
                                bAllWrite = true;
                            }
                        }
                    }
                    // Taken out of the list only once the new data is saved.
                    existing = mSystemSettingDataList[i];
                    break;
                }
            }

            // データを保存する
            ClsSystemSettingData systemSettingData = PelreMex.App.Model.Convert.ClsConvertPI8toSystemSettingData.Convert(systemSettings);

            // システム名称は設定フォルダ直下のフォルダ名として使う
            if (!IsSystemDirectoryName(systemSettingData.system.name))
            {
                // エラー処理
                MessageBox.Show(this, string.Format(Program.LanguageSettingData.Msg_SystemSelection_SaveErrorSystemSetting, systemSettings.System.SystemName), Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // Systemファイルを保存する
            bResult = systemSettingData.Save(ClsDefine.SettingDataRootPath() + "\\" + systemSettingData.system.name + "\\" + ClsDefine.SYSTEM_SETTING_FILE);
            // The system file is written to the setting root, then a folder named after the
            // system, then the system setting file name, which matches the layout
            // ReadSystemNameList reads back.
            if (!bResult)
            {
                // エラー処理
                MessageBox.Show(this, string.Format(Program.LanguageSettingData.Msg_SystemSelection_SaveErrorSystemSetting, systemSettings.System.SystemName), Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            // The option file is created only when missing, so overwriting an existing system
            // keeps its current options.
            bool bExistFile = System.IO.File.Exists(ClsDefine.SettingDataRootPath() + "\\" + systemSettingData.system.name + "\\" + ClsDefine.OPTION_SETTING_FILE);

            if (!bExistFile)
            {
                ClsOptionSettingData optionSettingData = new ClsOptionSettingData();
                // Option.xmlファイルのデフォルト値を作る

                optionSettingData.system.name = systemSettingData.system.name;
                // A new system starts with the default recording data folder.
                optionSettingData.system.options.recordingDataFolderPath = ClsDefine.RecordingDataDefaultPath();    // 録音データのディレクトリ
                // Option.xmlファイルを保存する
                bResult = optionSettingData.Save(ClsDefine.SettingDataRootPath() + "\\" + systemSettingData.system.name + "\\" + ClsDefine.OPTION_SETTING_FILE);
                if (!bResult)
                {
                    // エラー処理
                    MessageBox.Show(this, Program.LanguageSettingData.Msg_SystemSelection_SaveErrorOptionSetting, Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }
            // When there was no duplicate, existing is null and Remove finds nothing to take out.
            mSystemSettingDataList.Remove(existing);
            mSystemSettingDataList.Add(systemSettingData);
            // 追加したらSortする
            mSystemSettingDataList.Sort(
                delegate(ClsSystemSettingData ssd1, ClsSystemSettingData ssd2)
                {
                    // The list is sorted ascending by name. For example, adding B to the list A, C
                    // gives A, B, C.
                    return ssd1.system.name.CompareTo(ssd2.system.name);
                }
                );

            return true;
        }

        /// <summary>
        /// システム名称が1つのフォルダ名として使えるかチェックする
        /// </summary>
        /// <param name="strName">システム名称</param>
        /// <returns></returns>
        private static bool IsSystemDirectoryName(string strName)
        {
            // The name becomes one folder under the setting root. An empty name, "." or ".." would
            // instead point at the root itself or at its parent.
            if (string.IsNullOrEmpty(strName) || strName == "." || strName == "..")
            {
                return false;
            }
            // Any character not allowed in a file name, which includes the path separators,
            // rejects the name. For example, "A\B" would otherwise create nested folders.
            return strName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// データを削除する
        /// </summary>
        /// <param name="strSystemName">システム名称</param>
        /// <returns></returns>
        private bool DelData(string strSystemName)
        {
            bool bResult = false;

            // ファイルを削除する
            try
            {
                // A missing file is no failure. A system file that cannot be deleted keeps the
                // system listed and returns false; the later steps ignore their own failure, and
                // the folders are removed only if already empty.
                System.IO.File.Delete(ClsDefine.SettingDataRootPath() + "\\" + strSystemName + "\\" + ClsDefine.SYSTEM_SETTING_FILE);
            }
            catch (Exception)
            {
                return bResult;
            }
            try
            {
                // The option file may be missing or locked; either way, deletion goes on.
                System.IO.File.Delete(ClsDefine.SettingDataRootPath() + "\\" + strSystemName + "\\" + ClsDefine.OPTION_SETTING_FILE);
            }
            catch (Exception)
            {
            }
            try
            {
                // The system's folder under the default recording path is removed only if it is
                // empty, so existing recordings are never deleted.
                System.IO.Directory.Delete(ClsDefine.RecordingDataPath(ClsDefine.RecordingDataDefaultPath(), strSystemName), false);
            }
            catch (Exception)
            {
            }
            try
            {
                System.IO.Directory.Delete(ClsDefine.SettingDataRootPath() + "\\" + strSystemName, false);
            }
            catch (Exception)
            {
            }

            // The entry is removed from memory once its system file is gone.
            for (int i = 0; i < mSystemSettingDataList.Count; i++)
            {
                // Names in the list are unique because AddImportData replaces duplicates, so the
                // first match is the only one.
                if (mSystemSettingDataList[i].system.name.CompareTo(strSystemName) == 0)
                {
                    mSystemSettingDataList.Remove(mSystemSettingDataList[i]);
                    break;
                }
            }

            // True once the system file is gone, whatever the later steps did.
            bResult = true;
            return bResult;
        }

        /// <summary>
        /// パスワードが一致しているかチェックする
        /// </summary>
        /// <param name="strSystemName">システム名称</param>
        /// <param name="strPassword">パスワード</param>
        /// <returns></returns>
        private bool CheckPassword(string strSystemName, string strPassword)
        {
            bool bResult = false;

            // Finds the selected system by exact name. If no entry matches, the password check
            // fails.
            for (int i = 0; i < mSystemSettingDataList.Count; i++)
            {
                if (mSystemSettingDataList[i].system.name.CompareTo(strSystemName) == 0)
                {
                    // 見つかった
                    PelreMex.App.Model.N8000Password.N8000PasswordManager passwordManager =
                        new PelreMex.App.Model.N8000Password.N8000PasswordManager(mSystemSettingDataList[i].system.name);
                    // The stored password is decrypted by a manager created for this system's
                    // name. The typed text is then compared with the plain result.
                    string strDecryptPassword = passwordManager.DecryptPassword(mSystemSettingDataList[i].system.password);
                    // A null result from decryption counts as a mismatch. Otherwise the comparison
                    // must be exact, by a CompareTo result of zero.
                    if ((strDecryptPassword != null) && (strDecryptPassword.CompareTo(strPassword) == 0))
                    {
                        // パスワードが一致した
                        bResult = true;
                    }
                    // The search stops at the first name match, whether or not the password
                    // matched.
                    break;
                }
            }
            return bResult;
        }

        /// <summary>
        /// OKボタンの更新処理をする
        /// </summary>
        /// <returns></returns>
        private bool UpdateOkButton()
        {
            bool bCheck = false;
            // With no system selected, OK stays disabled and no password is checked.
            if (cmbSystemName.SelectedIndex >= 0)
            {
                // パスワードが一致しているかチェックする
                bCheck = CheckPassword(cmbSystemName.SelectedItem.ToString(), txtPassword.Password);
            }
            // IsEnabled is written only when the check result differs from the current state.
            if (bCheck != btnOK.IsEnabled)
            {
                btnOK.IsEnabled = bCheck;
            }
            return bCheck;
        }
        #endregion

        #region Button eventhandler
        private bool RunningApp()
        {
            bool bResult = false;

            // This guard is what enforces the password check for both the OK button and the Enter
            // key.
            if (!btnOK.IsEnabled)
            {
                return false;
            }

            // The chosen name is written to the shared setting data, where Init reads it the next
            // time this window opens.
            Program.CommonSettingData.lastState.system.name = cmbSystemName.SelectedItem.ToString();

            // A true result tells the code that opened the dialog that a system was unlocked.
            DialogResult = true;
            Close();

            return bResult;
		}
		#endregion
	}
}
