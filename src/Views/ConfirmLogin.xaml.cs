/*
 * Asks again for the stored "Enter" password and reports the outcome through DialogResult. It is
 * true only for an exact match, and false for a mismatch, the close button or Escape.
 */
using System.Windows;
using System.Windows.Input;
using TXTvault.Localization;

namespace TXTvault.Views
{
    /// <summary>
    /// Asks the vault password again before the passwords leave the vault.
    /// </summary>
    public partial class ConfirmLogin : Window
    {
        public ConfirmLogin()
        {
            InitializeComponent();
        }

        private void confirm(object sender, RoutedEventArgs e)
        {
            if (password.Password == App.connection.readConfig("Enter"))
            {
                DialogResult = true;
                return;
            }
            // A wrong entry shows the error and then closes with false, because setting
            // DialogResult ends the dialog, so each opening allows one attempt.
            new MessageDialog(i18n.Failed, i18n.IncorrectPassword, true).ShowDialog();
            DialogResult = false;
        }

        private void closeWindow(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                DialogResult = false;
            }
        }
    }
}
