/*
 * Gates the vault behind one password held in the "Enter" setting. On first start that setting
 * reads null, so the constructor shows newPassword and login stores the first non-empty entry.
 * Afterwards login compares each entry with the stored value and, on a match, opens Index and
 * closes itself.
 */
using System.Windows;
using TXTvault.Localization;
using TXTvault.Views;

namespace TXTvault;
/// <summary>
/// Opens the vault behind its password. With no password stored yet, the first one typed becomes it.
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
        if (App.connection.readConfig("Enter") == null)
        {
            newPassword.Visibility = Visibility.Visible;
        }
    }

    private void closeWindow(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void login(object sender, RoutedEventArgs e)
    {
        // An empty box is refused before any lookup, so an empty string never becomes the
        // password.
        if (string.IsNullOrEmpty(password.Password))
        {
            new MessageDialog(i18n.Warning, i18n.EmptyPassword, true).ShowDialog();
            return;
        }
        string stored = App.connection.readConfig("Enter");
        if (stored == null)
        {
            App.connection.updateConfig("Enter", password.Password);
        }
        else if (password.Password != stored)
        {
            new MessageDialog(i18n.Failed, i18n.IncorrectPassword, true).ShowDialog();
            return;
        }
        new Index().Show();
        Close();
    }
}
