/*
 * Starts the WPF application: it either shows the language dialog or applies the stored language
 * to the UI culture and opens the main window. One static Connection is shared so settings come
 * from the app's database. Any startup exception is shown in a dialog and the app shuts down.
 */
using System;
using System.Windows;
using System.Globalization;
using System.Threading;
using TXTvault.Views;
using TXTvault.Localization;

namespace TXTvault;
/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : System.Windows.Application
{
    /// <summary>
    /// Shared through App.connection. Its constructor creates and seeds the database, so the config
    /// reads below find their rows.
    /// </summary>
    public static TXTvault.Connection connection = new TXTvault.Connection();

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        try
        {
            // On first launch only the language dialog is shown, and OnStartup returns without
            // creating MainWindow.
            if (IsFirstTimeLaunch())
            {
                LanguageDialog languageDialog = new LanguageDialog();
                languageDialog.ShowDialog();
                return;
            }

            if(String.IsNullOrEmpty(connection.readConfig("Language")))
            {
                LanguageDialog languageDialog = new LanguageDialog();
                languageDialog.ShowDialog();
            }
            else
            {
                CultureInfo culture;
                // Maps the stored display name to a culture; for example, "Italiano" gives it-IT,
                // and any other non-empty value falls back to en-US.
                switch(connection.readConfig("Language"))
                {
                    case "English":
                        culture = new CultureInfo("en-US");
                        break;
                    case "Italiano":
                        culture = new CultureInfo("it-IT");
                        break;
                    case "Romana":
                        culture = new CultureInfo("ro-RO");
                        break;
                    case null:
                        culture = new CultureInfo(TXTvault.AppSettings.Default.lang);
                        break;
                    default:
                        culture = new CultureInfo("en-US");
                        break;
                }
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
                // Setting both thread cultures and i18n.Culture makes localized strings follow the
                // chosen language.
                i18n.Culture = culture;
            }
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
        }
        catch (Exception ex)
        {
            new MessageDialog(i18n.Failed, ex.Message, true).ShowDialog();
            Shutdown();
            return;
        }
    }

    private bool IsFirstTimeLaunch()
    {
        // The flag is cleared and saved before returning true, so the first-launch branch runs
        // once per settings store.
        if(TXTvault.AppSettings.Default.firstRun)
        {
            TXTvault.AppSettings.Default.firstRun = false;
            TXTvault.AppSettings.Default.Save();
            return true;
        }

        return false;
    }
}
