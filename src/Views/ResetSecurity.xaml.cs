/*
 * Shows the stored security question, compares the typed answer with the stored one, and on a
 * match with a non-empty new password stores that password under the "Enter" config key. It then
 * closes with a true result. Cancel and Escape close with false, so a caller using ShowDialog
 * learns whether the password changed.
 */
using System.Windows;
using System.Windows.Input;
using TXTvault.Localization;

namespace TXTvault.Views
{
    /// <summary>
    /// Sets a new vault password once the security question is answered.
    /// </summary>
    public partial class ResetSecurity : Window
    {
        public ResetSecurity()
        {
            InitializeComponent();
            // InitializeComponent must run first, since it creates the question box that this line
            // fills.
            question.Text = App.connection.readConfig("Question");
        }

        private void savePassword(object sender, RoutedEventArgs e)
        {
            // readConfig gives null for an answer never stored, which an empty field matches.
            if (answer.Text != (App.connection.readConfig("Answer") ?? ""))
            {
                // The answer is checked before the password, so a wrong answer with an empty
                // password reports only the wrong answer.
                new MessageDialog(i18n.Failed, i18n.IncorrectAnswer, true).ShowDialog();
                return;
            }
            if (string.IsNullOrEmpty(newPassword.Password))
            {
                new MessageDialog(i18n.Warning, i18n.EmptyPassword, true).ShowDialog();
                return;
            }
            App.connection.updateConfig("Enter", newPassword.Password);
            DialogResult = true;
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
