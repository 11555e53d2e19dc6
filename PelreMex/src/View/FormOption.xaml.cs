/*
 * Edits the recording-data folder setting held in OptionSettingData, which the caller may assign
 * before showing the dialog. On load, the folder text box is filled from that object, and a new
 * default object is created if none was given; the shown folder is created if it is missing. OK
 * writes the path back only after ClsDefine.CheckDirectory reports success, then closes with
 * DialogResult true. Cancel closes with false and leaves the object untouched. Browse opens a
 * folder picker seeded from the current path or the default path.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;

using PelreMex.App;
using PelreMex.App.Model.Setting;

namespace PelreMex.View
{
    /// <summary>
    /// Interaction logic for FormOption.xaml
    /// </summary>
    public partial class FormOption : Window
    {
        /// <summary>
        /// Read in Init and written by OK. The caller keeps its reference and reads the updated
        /// path after ShowDialog returns true.
        /// </summary>
        public ClsOptionSettingData OptionSettingData { get; set; }

        public FormOption()
        {
            InitializeComponent();

            OptionSettingData = null;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Init must run first because it fills the text box that the path below is read from.
            Init();

            string path = txtRecordDataFolder.Text;
            // Creates the shown folder so it exists when browsed or checked; a failure here is
            // ignored and shows up later through the check on OK.
            if (!System.IO.Directory.Exists(path))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// One handler serves all three buttons and branches on the one that raised the event.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender == btnBrowse)
            {
                ClsDefine.CheckDirectoryResultEnum checkresult;
                string dirpath = txtRecordDataFolder.Text;
                checkresult = ClsDefine.CheckDirectory(dirpath);
                // When the typed path fails the check, the picker starts at the default recording
                // path instead, which is created first if it is missing.
                if (checkresult != ClsDefine.CheckDirectoryResultEnum.eSuccess)
                {
                    dirpath = ClsDefine.RecordingDataDefaultPath();
                    if (!System.IO.Directory.Exists(dirpath))
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(dirpath);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                FolderBrowserDialog folder = new FolderBrowserDialog();
                folder.SelectedPath = dirpath;
                // This is the Windows Forms folder picker; the text box changes only when the user
                // confirms with OK.
                DialogResult dr = folder.ShowDialog();
                if (dr == System.Windows.Forms.DialogResult.OK)
                {
                    txtRecordDataFolder.Text = folder.SelectedPath;
                }
            }
            else if (sender == btnOK)
            {
                ClsDefine.CheckDirectoryResultEnum checkresult;

                checkresult = ClsDefine.CheckDirectory(txtRecordDataFolder.Text);
                // The path is stored only on success; on failure the dialog stays open so the user
                // can correct it.
                if (checkresult == ClsDefine.CheckDirectoryResultEnum.eSuccess)
                {
                    OptionSettingData.system.options.recordingDataFolderPath = txtRecordDataFolder.Text;
                    // Setting DialogResult on a modal window closes it, and ShowDialog then
                    // returns true.
                    DialogResult = true;
                    Close();
                }
                else
                {
                    // Results other than eNotFound and eWriteError show no message but still keep
                    // the dialog open.
                    if (checkresult == ClsDefine.CheckDirectoryResultEnum.eNotFound)
                    {
                        System.Windows.MessageBox.Show(this, Program.LanguageSettingData.Msg_RecordingOption_PathError, Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else if (checkresult == ClsDefine.CheckDirectoryResultEnum.eWriteError)
                    {
                        System.Windows.MessageBox.Show(this, Program.LanguageSettingData.Msg_RecordingOption_PathWriteError, Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            else if (sender == btnCancel)
            {
                DialogResult = false;
                Close();
            }
        }
        bool Init()
        {
            try
            {
                Uri uri = new Uri("pack://application:,,,/Resources/meldaria.ico", UriKind.RelativeOrAbsolute);
                this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(uri);
            }
            catch (Exception)
            {
                try
                {
                    Uri uri = new Uri("pack://application:,,,/Resources/meldaria_No256.ico", UriKind.RelativeOrAbsolute);
                    this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(uri);
                }
                catch (Exception)
                {
                    this.Icon = null;
                }
            }
            InitLanguage();
            // A missing setting object is replaced by a new default, so the OK branch always has
            // an object to write into.
            if (OptionSettingData == null)
            {
                OptionSettingData = new ClsOptionSettingData();
            }
            txtRecordDataFolder.Text = OptionSettingData.system.options.recordingDataFolderPath;

            return true;
        }
        bool InitLanguage()
        {
            // Each localized string replaces the XAML default only when it is non-empty.
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingOption))
            {
                Title = Program.LanguageSettingData.Dialog_RecordingOption;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingOption_RecordDataFolder))
            {
                grpRecordDataFolder.Header = Program.LanguageSettingData.Dialog_RecordingOption_RecordDataFolder;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonCtrl_Browse))
            {
                btnBrowse.Content = Program.LanguageSettingData.CommonCtrl_Browse;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonCtrl_OK))
            {
                btnOK.Content = Program.LanguageSettingData.CommonCtrl_OK;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonCtrl_Cancel))
            {
                btnCancel.Content = Program.LanguageSettingData.CommonCtrl_Cancel;
            }

            return true;
        }
    }
}
