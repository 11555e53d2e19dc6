/*
 * Shows the saved product key split across five text boxes and accepts a new one. Init decrypts
 * the stored key from the shared setting data and fills the boxes. Enter moves from box to box;
 * Enter in the last box, or the button, runs RunningApp. RunningApp joins the five texts, checks
 * them with Program.ProductKey and, if the key is valid, stores it encrypted and closes with a
 * true result. An invalid key shows an error and leaves the dialog open for another try.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace PelreMex.View
{
    public partial class FormProductKey : Window
    {
        public FormProductKey()
        {
            InitializeComponent();
        }

        #region Window eventhandler

        // ロード時
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Init();
        }

        #endregion

        #region TextBox eventhandler

        // ＴＥＸＴが変更された
        private void tbxCheckProductKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            
        }

        // フォーカスが外れた
        private void tbxCheckProductKey_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        // キーが押された
        private void tbxCheckProductKey_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in boxes 1 to 4 moves focus to the next box, and Enter in box 5 submits the
            // key. Each test compares the same sender, so exactly one branch runs per key press.
            if (e.Key == Key.Return)
            {
                if (sender == tbxCheckProductKey1) { tbxCheckProductKey2.Focus(); }
                if (sender == tbxCheckProductKey2) { tbxCheckProductKey3.Focus(); }
                if (sender == tbxCheckProductKey3) { tbxCheckProductKey4.Focus(); }
                if (sender == tbxCheckProductKey4) { tbxCheckProductKey5.Focus(); }
                if (sender == tbxCheckProductKey5) { RunningApp(); }
            }
        }

        #endregion

        #region button eventhandler

        private void btnCheckProductKey_Click(object sender, RoutedEventArgs e)
        {
            RunningApp();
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
                // The icon comes from the application's resources. If it cannot be loaded, the
                // second icon is tried, and if that also fails the window has no icon, so a
                // missing icon never stops the dialog from opening.
                Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri(@"pack://application:,,,/Resources/meldaria.ico", System.UriKind.RelativeOrAbsolute));
            }
            catch(Exception)
            {
                try
                {
                    Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri(@"pack://application:,,,/Resources/meldaria_No256.ico", System.UriKind.RelativeOrAbsolute));
                }
                catch(Exception)
                {
                    Icon = null;
                }
            }
           
            //---------------------------------------------------------
            // プロダクトキー表示
            //---------------------------------------------------------
            string strDecryptProductKey = Program.ProductKey.DecryptProductKey(Program.CommonSettingData.productInfo.key);
            // The key is shown only when it decrypts to exactly 25 characters. It is cut into five
            // groups of 5: characters 0 to 4 go to box 1, 5 to 9 to box 2, and so on up to 20 to
            // 24 in box 5. A null, empty or differently sized result leaves all five boxes
            // unchanged.
            if (!string.IsNullOrEmpty(strDecryptProductKey) && (strDecryptProductKey.Length == 25)) {
                tbxCheckProductKey1.Text = strDecryptProductKey.Substring(0, 5);
                tbxCheckProductKey2.Text = strDecryptProductKey.Substring(5, 5);
                tbxCheckProductKey3.Text = strDecryptProductKey.Substring(10, 5);
                tbxCheckProductKey4.Text = strDecryptProductKey.Substring(15, 5);
                tbxCheckProductKey5.Text = strDecryptProductKey.Substring(20, 5);
            }
            
            // Runs after the key is filled in, so that texts are localised before the dialog is
            // first shown.
            InitLanguage();
            return true;
        }

        /// <summary>
        /// 言語を初期化する
        /// </summary>
        /// <returns></returns>
        private bool InitLanguage()
        {
            // Each text is replaced only when its translation is non-empty, so an untranslated
            // entry keeps the markup default.
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_ProductKey)) {
                Title = Program.LanguageSettingData.Dialog_ProductKey;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.Dialog_ProductKey_Message)) {
                lblMessage.Text = Program.LanguageSettingData.Dialog_ProductKey_Message;
            }
            if (!string.IsNullOrEmpty(Program.LanguageSettingData.CommonCtrl_OK)) {
                btnCheckProductKey.Content = Program.LanguageSettingData.CommonCtrl_OK;
            }
            
            return true;
        }

        /// <summary>
        /// 確認ボタンが押されたとき
        /// </summary>
        /// <returns></returns>
        private bool RunningApp()
        {
            bool bResult = false;

            // The groups are joined without separators, giving the same 25-character form that
            // Init splits. A box that is left short simply makes the joined key shorter.
            string strProductKey = tbxCheckProductKey1.Text + tbxCheckProductKey2.Text + tbxCheckProductKey3.Text + tbxCheckProductKey4.Text + tbxCheckProductKey5.Text;
            // A valid key replaces the stored one in encrypted form, in the same field that Init
            // decrypts the next time the dialog opens. An invalid key shows an error box and keeps
            // the dialog and its boxes for editing.
            if (Program.ProductKey.CheckProductKey(strProductKey))
            {
                // プロダクトキーを更新する
                Program.CommonSettingData.productInfo.key = Program.ProductKey.EncryptProductKey(strProductKey);

                // A true result tells the code that opened the dialog that a valid key was
                // accepted.
                DialogResult = true;
                Close();
            }
            else
            {
                // 有効なプロダクトキーではありません
                MessageBox.Show(this, Program.LanguageSettingData.Msg_ProductKey_KeyNg, Program.LanguageSettingData.CommonText1_AppName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bResult;
        }
        #endregion
    }
}
