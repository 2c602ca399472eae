/*
 * Adds or edits one credential. The constructor fills the boxes either from the DefaultUsername
 * setting or from the given credential. saveCredential then sends them to the connection, as a
 * create or as an update of that credential's Id, and closes the window.
 */
using System.Windows;
using System.Windows.Input;
using TXTvault.Models;

namespace TXTvault.Views
{
    /// <summary>
    /// Adds a credential when given null, else edits the one given.
    /// </summary>
    public partial class AddEdit : Window
    {
        /// <summary>
        /// Null means add mode. It is set once in the constructor and decides which branch
        /// saveCredential takes.
        /// </summary>
        private Credential credential;

        public AddEdit(Credential credential)
        {
            InitializeComponent();
            this.credential = credential;
            if (credential == null)
            {
                username.Text = App.connection.readConfig("DefaultUsername");
                return;
            }
            title.Text = credential.Title;
            username.Text = credential.Username;
            password.Password = credential.Password;
            favorite.IsChecked = credential.Favorite;
        }

        private void saveCredential(object sender, RoutedEventArgs e)
        {
            if (credential == null)
            {
                // IsChecked is a nullable bool, so comparing it with true treats an unset box as
                // not favorite.
                App.connection.createCredential(title.Text, username.Text, password.Password, favorite.IsChecked == true);
            }
            else
            {
                App.connection.updateCredential(credential.Id, title.Text, username.Text, password.Password, favorite.IsChecked == true);
            }
            Close();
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
