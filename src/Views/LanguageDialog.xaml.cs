/*
 * Runs the first-start language choice and, when a vault database already exists, asks whether to
 * keep it, then hands over to the main window. The constructor shows the picker panel when the
 * stored language code is not one of the three supported cultures. Otherwise it goes straight to
 * the keep-database prompt. nextLang and prevLang rotate the picker's text, BtnOk_Click turns it
 * into a culture code, and the yes/no handlers either keep or replace the database file. Every
 * path ends in UpdateAndChange, which records the language in the database config and in
 * AppSettings before switching windows.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using TXTvault.Localization;
using TXTvault.Views;

namespace TXTvault.Views
{
    /// <summary>
    /// Logica de interactiune pentru LanguageDialog.xaml
    /// </summary>
    public partial class LanguageDialog : Window
    {
        public LanguageDialog()
        {
            InitializeComponent();

            // Any value other than these three codes, including an unset or empty setting, counts
            // as no choice yet and shows the picker.
            if (AppSettings.Default.lang != "ro-RO" && AppSettings.Default.lang != "it-IT" && AppSettings.Default.lang != "en-US")
            {
                detectedDB.Visibility = Visibility.Hidden;
                selectLang.Visibility = Visibility.Visible;
            }
            else
            {
                // Thread cultures and i18n.Culture are set before the panel appears, and its texts
                // are reassigned, since InitializeComponent bound them in the default language.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(AppSettings.Default.lang);
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(AppSettings.Default.lang);
                Localization.i18n.Culture = new System.Globalization.CultureInfo(AppSettings.Default.lang);
                messageTitle.Content = TXTvault.Localization.i18n.Confirmation;
                messageBox.Text = TXTvault.Localization.i18n.keepDb;
                yesBtn.Content = TXTvault.Localization.i18n.yes;
                noBtn.Content = TXTvault.Localization.i18n.no;

                detectedDB.Visibility = Visibility.Visible;
                selectLang.Visibility = Visibility.Hidden;
            }


            // The sound plays on both paths, after the visible panel has been chosen.
            PlaySound("messagebox");
        }

        /// <summary>
        /// Receives playback failures from PlaySound and discards the exception, so a missing or
        /// unreadable sound leaves the dialog unaffected.
        /// </summary>
        private void Mp_MediaFailed(object? sender, System.Windows.Media.ExceptionEventArgs e)
        {
            _ = e.ErrorException;
        }

        private void PlaySound(string sound)
        {
            var mp = new System.Windows.Media.MediaPlayer();

            mp.MediaFailed += Mp_MediaFailed;

            // siteoforigin resolves against the folder the application was launched from, so
            // "messagebox" loads Resources/messagebox.mp3 beside the executable rather than an
            // embedded resource.
            mp.Open(new Uri(String.Format("pack://siteoforigin:,,,/Resources/{0}.mp3", sound)));
            mp.Play();
        }

        /// <summary>
        /// Steps forward through the fixed cycle Italiano, Romana, English and back to Italiano;
        /// the return after each match stops a later check from advancing the same click a second
        /// time. Text outside the cycle is left unchanged.
        /// </summary>
        private void nextLang(object sender, RoutedEventArgs e)
        {
            if(language.Text == "Italiano")
            {
                language.Text = "Romana";
                return;
            }

            if (language.Text == "Romana")
            {
                language.Text = "English";
                return;
            }

            if (language.Text == "English")
            {
                language.Text = "Italiano";
                return;
            }
        }

        /// <summary>
        /// Walks the same cycle backwards, Italiano to English to Romana to Italiano, again
        /// returning after the first match; a value outside the cycle stays as it is.
        /// </summary>
        private void prevLang(object sender, RoutedEventArgs e)
        {
            if (language.Text == "Italiano")
            {
                language.Text = "English";
                return;
            }

            if (language.Text == "English")
            {
                language.Text = "Romana";
                return;
            }

            if (language.Text == "Romana")
            {
                language.Text = "Italiano";
                return;
            }
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Maps the display name to a culture code; an unknown name falls back to en-US, the
            // same fallback UpdateAndChange uses.
            switch (language.Text)
            {
                case "English":
                    AppSettings.Default.lang = "en-US";
                    break;
                case "Italiano":
                    AppSettings.Default.lang = "it-IT";
                    break;
                case "Romana":
                    AppSettings.Default.lang = "ro-RO";
                    break;
                default:
                    AppSettings.Default.lang = "en-US";
                    break;
            }

            // The culture must be applied before the prompt texts below are read, so the
            // keep-database question appears in the language just picked.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(AppSettings.Default.lang);
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(AppSettings.Default.lang);
            Localization.i18n.Culture = new System.Globalization.CultureInfo(AppSettings.Default.lang);

            // The database sits at ApplicationData/txtvault/vaultcore.db3; noBtn_Click builds the
            // same path to delete it.
            var databasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "txtvault", "vaultcore.db3");
            if (File.Exists(databasePath))
            {
                detectedDB.Visibility = Visibility.Visible;
                selectLang.Visibility = Visibility.Hidden;

                messageTitle.Content = TXTvault.Localization.i18n.Confirmation;
                messageBox.Text = TXTvault.Localization.i18n.keepDb; 
                yesBtn.Content = TXTvault.Localization.i18n.yes;
                noBtn.Content = TXTvault.Localization.i18n.no;
            }
            else
            {
                // With no existing file the prompt is skipped entirely, and a fresh Connection is
                // created before UpdateAndChange writes to it.
                App.connection = new Connection();
                UpdateAndChange();
            }
        }

        /// <summary>
        /// Keeps the existing database and reuses App.connection as it is; this class only assigns
        /// that field when the file is missing or deleted, so on the prompt path it must already be
        /// set elsewhere.
        /// </summary>
        private void yesBtn_Click(object sender, RoutedEventArgs e)
        {
            UpdateAndChange();
        }

        private void noBtn_Click(object sender, RoutedEventArgs e)
        {
            // The open database is closed first so the file is not held open when it is deleted; a
            // new Connection is then created for UpdateAndChange to write to.
            App.connection.db.Close();
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "txtvault", "vaultcore.db3");
            File.Delete(path);

            App.connection = new Connection();
            UpdateAndChange();
        }

        /// <summary>
        /// Reverses the BtnOk_Click mapping, e.g. it-IT becomes Italiano, and stores that name
        /// under the Language config key; any other code is written as English.
        /// </summary>
        private void UpdateAndChange()
        {
            switch (AppSettings.Default.lang)
            {
                case "en-US":
                    App.connection.updateConfig("Language", "English");
                    break;
                case "it-IT":
                    App.connection.updateConfig("Language", "Italiano");
                    break;
                case "ro-RO":
                    App.connection.updateConfig("Language", "Romana");
                    break;
                default:
                    App.connection.updateConfig("Language", "English");
                    break;
            }
            // Persists the chosen code so the next start finds a known language and the
            // constructor skips the picker.
            AppSettings.Default.Save();

            // The main window is shown before this one closes, so the application keeps an open
            // window throughout the switch.
            new MainWindow().Show();
            Close();
        }
    }
}
