/*
 * Displays export progress as a bar and a formatted "(value / total)" count, with a Cancel button.
 * The caller updates it through SetValue and closes it with ForceClose. Cancel instead sets
 * ClickCancelButton, which the caller checks to stop its work. The count's format string is
 * replaced by a localized one when the window loads.
 */
using PelreMex.App;
using System;
using System.Windows;

namespace PelreMex.View
{
    /// <summary>
    /// Interaction logic for FormProgress.xaml
    /// </summary>
    public partial class FormProgress : Window
    {
        /// <summary>
        /// Composite format string with {0} as the current value and {1} as the total.
        /// </summary>
        string mExportProgressString;

        public FormProgress()
        {
            InitializeComponent();
            mExportProgressString = "({0} / {1})";

            ClickCancelButton = false;
        }
        /// <summary>
        /// Only the Cancel button sets this; ForceClose and closing from the title bar leave it
        /// false.
        /// </summary>
        public bool ClickCancelButton
        { get; set; }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            ClickCancelButton = true;
            Close();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Init();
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

            return true;
        }
        bool InitLanguage()
        {
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingExport_ExportMessage))
            {
                txtMessageText.Text = Program.LanguageSettingData.Dialog_RecordingExport_ExportMessage;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_RecordingExport_ExportProgress))
            {
                // Replaced only on Loaded, so SetValue calls made before the window loads use the
                // default format.
                mExportProgressString = Program.LanguageSettingData.Dialog_RecordingExport_ExportProgress;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonCtrl_Cancel))
            {
                btnCancelButton.Content =Program.LanguageSettingData.CommonCtrl_Cancel;
            }
            return true;
        }
        public bool SetValue(int value, int totalvalue)
        {
            bool result = true;
            // A total of zero or less cannot scale the bar, so that case shows an empty bar with
            // blank counts and returns false.
            if(totalvalue>0)
            {
                // Maximum is set before Value because the bar coerces Value into its range. For
                // example, SetValue(3, 10) fills the bar 30% and, with the default format, the
                // text reads (3 / 10).
                prgProgressBar.Maximum =totalvalue;
                prgProgressBar.Minimum = 0;
                prgProgressBar.Value = value;
                txtMessageProgressText.Text = string.Format(mExportProgressString, value, totalvalue);
                result = true;
            }
            else
            {
                prgProgressBar.Maximum =100;
                prgProgressBar.Minimum = 0;
                prgProgressBar.Value = 0;
                txtMessageProgressText.Text = string.Format(mExportProgressString, "   ", "   ");
                result = false;
            }

            return result;
        }
        public bool ForceClose()
        {
            Close();
            return true;
        }
    }
}
