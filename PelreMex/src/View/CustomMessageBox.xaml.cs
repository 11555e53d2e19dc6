/*
 * Shows a message with a caption and one of several button layouts, either modeless (nothing
 * returned) or modal (returning the button that closed it). Callers may set the static button
 * caption strings beforehand; each instance applies them, along with its icon, when its window
 * loads. A Show overload picks the layout and fills in the text and title. The button handlers
 * then record the pressed button in CustomDialogResult before closing. Only the modal overloads
 * set the modal flag, so only they let the handlers set DialogResult.
 */
using PelreMex.App;
using System;
using System.Windows;

namespace PelreMex.View
{
    /// <summary>
    /// Interaction logic for CustomMessageBox.xaml
    /// </summary>
    public partial class CustomMessageBox : Window
    {
        /// <summary>
        /// True only for windows opened through ShowDialog. WPF throws if DialogResult is set on a
        /// window opened with Show, so the handlers check this first.
        /// </summary>
        bool mModalDialog;
        public CustomMessageBox()
        {
            mModalDialog = false;
            InitializeComponent();
        }
        /// <summary>
        /// Shared by all instances and read when a window loads; null or empty keeps the caption
        /// defined in the XAML.
        /// </summary>
        public static string ButtonOKString
        { get; set; }
        public static string ButtonCancelString
        { get; set; }
        public static string ButtonYesString
        { get; set; }
        public static string ButtonNoString
        { get; set; }
        public static string ButtonYesToAllString
        { get; set; }

        /// <summary>
        /// Records which button closed the window; modal callers receive it as the Show return
        /// value.
        /// </summary>
        public CustomMessageBoxResult CustomDialogResult
        { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Init();
        }
        /// <summary>
        /// Every handler, Cancel and No included, sets DialogResult to true. ShowDialog returning
        /// true therefore only means that some button was pressed, and the pressed button is read
        /// from CustomDialogResult.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            CustomDialogResult = CustomMessageBoxResult.OK;
            if (mModalDialog)
            {
                DialogResult = true;
            }
            Close();
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CustomDialogResult = CustomMessageBoxResult.Cancel;
            if (mModalDialog)
            {
                DialogResult = true;
            }
            Close();
        }
        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            CustomDialogResult = CustomMessageBoxResult.Yes;
            if (mModalDialog)
            {
                DialogResult = true;
            }
            Close();
        }
        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            CustomDialogResult = CustomMessageBoxResult.No;
            if (mModalDialog)
            {
                DialogResult = true;
            }
            Close();
        }
        private void AllButton_Click(object sender, RoutedEventArgs e)
        {
            CustomDialogResult = CustomMessageBoxResult.YesToAll;
            if (mModalDialog)
            {
                DialogResult = true;
            }
            Close();
        }
        /// <summary>
        /// Runs on Loaded, so the captions reflect the static strings at the moment the window
        /// first appears, not at construction. Always returns true.
        /// </summary>
        bool Init()
        {
            try
            {
                // Loading the first icon resource may throw; the second resource is tried next,
                // and if that also fails the window has no icon.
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

        /// <summary>
        /// Each caption is copied to every button with that role in every layout, because any one
        /// of the layout panels may be the visible one.
        /// </summary>
        bool InitLanguage()
        {
            if (!string.IsNullOrEmpty(ButtonOKString))
            {
                OK_OKButton.Content = ButtonOKString;
                OKCancel_OKButton.Content = ButtonOKString;
            }
            if (!string.IsNullOrEmpty(ButtonCancelString))
            {
                OKCancel_CancelButton.Content = ButtonCancelString;
                YesNoCancel_CancelButton.Content = ButtonCancelString;
                YesAllNoCancel_CancelButton.Content = ButtonCancelString;
            }
            if (!string.IsNullOrEmpty(ButtonYesString))
            {
                YesNoCancel_YesButton.Content = ButtonYesString;
                YesNo_YesButton.Content = ButtonYesString;
                YesAllNoCancel_YesButton.Content = ButtonYesString;
            }
            if (!string.IsNullOrEmpty(ButtonNoString))
            {
                YesNoCancel_NoButton.Content = ButtonNoString;
                YesNo_NoButton.Content = ButtonNoString;
                YesAllNoCancel_NoButton.Content = ButtonNoString;
            }
            if (!string.IsNullOrEmpty(ButtonYesToAllString))
            {
                YesAllNoCancel_AllButton.Content = ButtonYesToAllString;
            }

            return true;
        }
        /// <summary>
        /// Only makes the matching panel visible and never hides one, so a second call with another
        /// value leaves both panels shown. A value not listed changes nothing. Always returns true.
        /// </summary>
        public bool SetMessageBoxButton(CustomMessageBoxButton button)
        {
            switch (button)
            {
                case CustomMessageBoxButton.OK:
                    OK_StackPanel.Visibility = Visibility.Visible;
                    break;
                case CustomMessageBoxButton.OKCancel:
                    OKCancel_StackPanel.Visibility = Visibility.Visible;
                    break;
                case CustomMessageBoxButton.YesNoCancel:
                    YesNoCancel_StackPanel.Visibility = Visibility.Visible;
                    break;
                case CustomMessageBoxButton.YesAllNoCancel:
                    YesAllNoCancel_StackPanel.Visibility = Visibility.Visible;
                    break;
                case CustomMessageBoxButton.YesNo:
                    YesNo_StackPanel.Visibility = Visibility.Visible;
                    break;
            }

            return true;
        }
        public void Show(string messageBoxText, string caption)
        {
            // The modeless form returns nothing, so OK is preset as the value CustomDialogResult
            // holds even if the window is closed from the title bar.
            CustomDialogResult = CustomMessageBoxResult.OK;
            SetMessageBoxButton(CustomMessageBoxButton.OK);

            txtMessageBoxText.Text = messageBoxText;
            Title = caption;
            // Resolves to Window.Show, which opens the window without waiting. mModalDialog stays
            // false, so the handlers only close it.
            Show();
        }
        public CustomMessageBoxResult Show(string messageBoxText, string caption, CustomMessageBoxButton button)
        {
            CustomMessageBoxResult result = CustomMessageBoxResult.None;
            // Stays None unless a button handler runs.
            CustomDialogResult = CustomMessageBoxResult.None;
            SetMessageBoxButton(button);

            txtMessageBoxText.Text = messageBoxText;
            Title = caption;
            // Must be set before ShowDialog, because the handlers that run during it use this flag
            // to decide whether to set DialogResult.
            mModalDialog = true;
            bool? flg = ShowDialog();

            // ShowDialog returns true only when a handler set DialogResult; closing the window by
            // other means leaves the result as None.
            if (flg != null)
            {
                if (flg == true)
                {
                    result = CustomDialogResult;
                }
            }
            return result;
        }

        public void Show(Window owner, string messageBoxText, string caption)
        {
            CustomDialogResult = CustomMessageBoxResult.OK;
            SetMessageBoxButton(CustomMessageBoxButton.OK);

            Owner = owner;
            txtMessageBoxText.Text = messageBoxText;
            Title = caption;
            Show();
        }
        public CustomMessageBoxResult Show(Window owner, string messageBoxText, string caption, CustomMessageBoxButton button)
        {
            CustomMessageBoxResult result = CustomMessageBoxResult.None;
            CustomDialogResult = CustomMessageBoxResult.None;
            SetMessageBoxButton(button);

            // Owner is assigned before showing so the box belongs to the given window; otherwise
            // this matches the overload without an owner.
            Owner = owner;
            txtMessageBoxText.Text = messageBoxText;
            Title = caption;
            mModalDialog = true;
            bool? flg = ShowDialog();
            if (flg != null)
            {
                if (flg == true)
                {
                    result = CustomDialogResult;
                }
            }
            return result;
        }
    }
}
