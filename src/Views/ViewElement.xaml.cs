/*
 * Displays a credential's title, username and password, and closes on the close button or Escape
 * without writing anything back.
 */
using System.Windows;
using System.Windows.Input;
using TXTvault.Models;

namespace TXTvault.Views
{
    /// <summary>
    /// Shows one credential read-only.
    /// </summary>
    public partial class ViewElement : Window
    {
        public ViewElement(Credential credential)
        {
            InitializeComponent();
            title.Text = credential.Title;
            username.Text = credential.Username;
            // The password is set through Text, so it shows unmasked.
            password.Text = credential.Password;
        }

        private void closeWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
    }
}
