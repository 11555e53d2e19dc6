/*
 * Shows an About dialog whose window title, application name and OK button text come from the
 * language settings, with markup defaults kept where a translation is empty. The version text is
 * built on demand by the Version property from ClsDefine.GetSoftwareVersion.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PelreMex.App;

namespace PelreMex.View {
    public partial class FormAbout : Window {
        public FormAbout() {
            InitializeComponent();

            // Makes the window its own data context, so bindings in it resolve against this
            // class's properties, such as Version.
            DataContext = this;
        }

        #region プロパティ

        /// <summary>
        /// Nothing is cached: each read of the property calls getVersion again.
        /// </summary>
        public string Version { get { return getVersion(); } }

        #endregion

        #region Window eventhandler

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            Init();
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            // Only the OK button sets a true result, which closes the dialog when it was opened
            // with ShowDialog.
            if (sender == btnOK) {
                DialogResult = true;
            }
        }

        #endregion

        #region Private functions

        /// <summary>
        /// 初期化する
        /// </summary>
        /// <returns>成功・失敗</returns>
        private bool Init() {
            InitLanguage();

            return true;
        }

        /// <summary>
        /// 言語初期化する
        /// </summary>
        /// <returns>成功・失敗</returns>
        private bool InitLanguage() {
            // Each text is replaced only when its translation is non-empty; otherwise the text set
            // in the window markup stays.
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_About)) {
                Title = Program.LanguageSettingData.Dialog_About;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonText1_AppName)) {
                SoftwareName.Text = Program.LanguageSettingData.CommonText1_AppName;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonCtrl_OK)) {
                btnOK.Content = Program.LanguageSettingData.CommonCtrl_OK;
            }

            return true;
        }

        /// <summary>
        /// バージョンを取得する
        /// </summary>
        /// <returns>取得したバージョン</returns>
        private string getVersion() {
            string strVersion = " -- soft version get failed --";
            string strRet = string.Empty;

            // On success the returned text gets a prefix, for example "1.2.3" becomes "Ver.1.2.3";
            // on failure the placeholder text set above is returned instead.
            bool bGetVersion = ClsDefine.GetSoftwareVersion(ref strRet);
            if (bGetVersion) {
                strVersion = "Ver." + strRet;
            }

            return strVersion;
        }

        #endregion
	}
}
