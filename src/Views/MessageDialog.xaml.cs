/*
 * Shows a modal message whose colour, icon character and sound depend on which localized type
 * string the caller passes, with either a single OK button or a yes/no pair. The type is compared
 * with the i18n texts for Warning, Failed, Success and Confirmation in the current culture, so a
 * caller must pass the string from that same culture for the styling to apply. The buttons and the
 * Enter and Escape keys end the dialog by setting DialogResult to true or false.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TXTvault.Localization;
using TXTvault.Views;

namespace TXTvault.Views
{
    /// <summary>
    /// Logica de interactiune pentru MessageDialog.xaml
    /// </summary>
    public partial class MessageDialog : Window
    {
        public MessageDialog(string type, string content, bool okDialog)
        {
            InitializeComponent();

            // A type matching none of the four strings plays no sound and keeps the title, brushes
            // and icon defined in the XAML.
            if (type == i18n.Warning)
            {
                PlaySound("warning");
                messageTitle.Content = type;
                // Brushes are looked up by key in this window's resources; each branch paints the
                // header, icon, both confirming buttons and the border with one brush, and the
                // branches differ only in sound name, brush key and icon character.
                messageColor.Background = (Brush)Resources["warningBrush"];
                messageIcon.Foreground = (Brush)Resources["warningBrush"];
                okBtn.Background = (Brush)Resources["warningBrush"];
                yesBtn.Background = (Brush)Resources["warningBrush"];
                this.BorderBrush = (Brush)Resources["warningBrush"];
                messageIcon.Content = (char)57;
            }
            else if (type == i18n.Failed)
            {
                PlaySound("error");
                messageTitle.Content = type;
                messageColor.Background = (Brush)Resources["alertBrush"];
                messageIcon.Foreground = (Brush)Resources["alertBrush"];
                okBtn.Background = (Brush)Resources["alertBrush"];
                yesBtn.Background = (Brush)Resources["alertBrush"];
                this.BorderBrush = (Brush)Resources["alertBrush"];
                messageIcon.Content = (char)56;
            }
            else if(type == i18n.Success)
            {
                PlaySound("success");
                messageTitle.Content = type;
                messageColor.Background = (Brush)Resources["successBrush"];
                messageIcon.Foreground = (Brush)Resources["successBrush"];
                okBtn.Background = (Brush)Resources["successBrush"];
                yesBtn.Background = (Brush)Resources["successBrush"];
                this.BorderBrush = (Brush)Resources["successBrush"];
                messageIcon.Content = (char)55;
            }
            else if(type == i18n.Confirmation)
            {
                PlaySound("messagebox");
                messageTitle.Content = type;
                messageColor.Background = (Brush)Resources["confirmBrush"];
                messageIcon.Foreground = (Brush)Resources["confirmBrush"];
                okBtn.Background = (Brush)Resources["confirmBrush"];
                yesBtn.Background = (Brush)Resources["confirmBrush"];
                this.BorderBrush = (Brush)Resources["confirmBrush"];
                messageIcon.Content = (char)54;
            }

            // okDialog picks the button set: true leaves only OK, false shows Yes and No; hidden
            // buttons still keep their layout space.
            if (okDialog)
            {
                yesBtn.Visibility = Visibility.Hidden;
                noBtn.Visibility = Visibility.Hidden;
                okBtn.Visibility = Visibility.Visible;
            } else
            {
                yesBtn.Visibility = Visibility.Visible;
                noBtn.Visibility = Visibility.Visible;
                okBtn.Visibility = Visibility.Hidden;
            }

            // content is displayed exactly as passed, with no localization applied here.
            messageBox.Text = content;
        }


        /// <summary>
        /// Discards playback errors so a missing sound file does not affect the message.
        /// </summary>
        private void Mp_MediaFailed(object? sender, System.Windows.Media.ExceptionEventArgs e)
        {
            _ = e.ErrorException;
        }

        private void PlaySound(string sound)
        {
            var mp = new System.Windows.Media.MediaPlayer();

            mp.MediaFailed += Mp_MediaFailed;

            mp.Open(new Uri(String.Format("pack://siteoforigin:,,,/Resources/{0}.mp3", sound)));
            mp.Play();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and returns the
            // value to the caller; OK and Yes both report true.
            this.DialogResult = true;
        }

        private void yesBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void noBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// PreviewKeyDown tunnels down from the window, so Enter and Escape are seen before the
        /// focused button handles them; Enter accepts, Escape declines, and other keys are ignored.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.DialogResult = true;
            } else if (e.Key == Key.Escape)
            {
                this.DialogResult = false;
            }
        }

        /// <summary>
        /// A further button handler that closes the dialog with false, the same result as No or
        /// Escape.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
