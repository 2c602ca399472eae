/*
 * Code-behind for the main window, which shows the credential list held by a CredentialsViewModel
 * in DataContext. It swaps between the activeList and noItems grids depending on the item count.
 * It also handles the borderless window chrome, opens the add/edit, settings and detail windows,
 * and plays short sounds on actions. Each handler casts DataContext to CredentialsViewModel, so
 * any other DataContext type throws there. A delete always runs in three steps: remove the item
 * from the view model collection, delete it from App.connection by Id, then
 * ForceUpdateStoredCredentials.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TXTvault.Localization;
using TXTvault.Models;
using TXTvault.ViewModel;

namespace TXTvault.Views
{
    public partial class Index : Window
    {
        public Index()
        {
            InitializeComponent();
            Title = "TXTvault";
            // The item count is checked only once, at construction. After that, only the delete
            // handlers and the window-closed handlers toggle the two grids.
            if (listCredentials.Items.Count == 0)
            {
                activeList.Visibility = Visibility.Hidden;
                noItems.Visibility = Visibility.Visible;
                return;
            }
            activeList.Visibility = Visibility.Visible;
            noItems.Visibility = Visibility.Hidden;
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so other buttons are filtered out
            // first.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void closeWindow(object sender, RoutedEventArgs e)
        {
            // Shutdown ends the whole application, not just this window.
            Application.Current.Shutdown();
        }

        private void hideWindow(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void maximizeWindow(object sender, RoutedEventArgs e)
        {
            switch (WindowState)
            {
                // The size is measured before maximizing. MaxHeight and MaxWidth are then capped
                // to what an ordinary window gets when maximized. A Minimized state matches
                // neither case and does nothing.
                case WindowState.Normal:
                    (double height, double width) size = GetVirtualWindowSize();
                    WindowState = WindowState.Maximized;
                    MaxHeight = size.height;
                    MaxWidth = size.width;
                    return;
                case WindowState.Maximized:
                    WindowState = WindowState.Normal;
                    return;
            }
        }

        /// <summary>
        /// Measures the maximized size by briefly showing a throwaway window, maximizing it and
        /// reading its actual size. It returns the pair as (height, width), in the order the caller
        /// deconstructs.
        /// </summary>
        private (double, double) GetVirtualWindowSize()
        {
            Window probe = new Window();
            probe.Show();
            // Opacity is set only after Show, so the probe can appear for a moment.
            probe.Opacity = 0d;
            probe.WindowState = WindowState.Maximized;
            double height = probe.ActualHeight;
            double width = probe.ActualWidth;
            probe.Close();
            return (height, width);
        }

        private void Mp_MediaFailed(object sender, ExceptionEventArgs e)
        {
            // The error is read and discarded, so a sound that fails to load is silently ignored.
            _ = e.ErrorException;
        }

        private void PlaySound(string sound)
        {
            MediaPlayer player = new MediaPlayer();
            player.MediaFailed += Mp_MediaFailed;
            player.Open(new Uri(string.Format("pack://siteoforigin:,,,/Resources/{0}.mp3", sound)));
            player.Play();
        }

        private void deleteCredential(object sender, RoutedEventArgs e)
        {
            // A missing selection gets a warning. A selection that is not a Credential passes this
            // check but falls through the next test and does nothing.
            if (listCredentials.SelectedItem == null)
            {
                new MessageDialog(i18n.Warning, i18n.NoRecordSelected, true).ShowDialog();
                return;
            }
            if (listCredentials.SelectedItem is Credential credential)
            {
                if (new MessageDialog(i18n.Confirmation, i18n.ConfirmDelete, false).ShowDialog() == true)
                {
                    ((CredentialsViewModel)DataContext).Credentials.Remove(credential);
                    App.connection.deleteCredential(credential.Id);
                    ((CredentialsViewModel)DataContext).ForceUpdateStoredCredentials();
                    PlaySound("delete");
                    // Once the last item is removed, the empty placeholder replaces the list.
                    if (listCredentials.Items.Count == 0)
                    {
                        noItems.Visibility = Visibility.Visible;
                        activeList.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        private void editCredential(object sender, RoutedEventArgs e)
        {
            if (listCredentials.SelectedItem == null)
            {
                new MessageDialog(i18n.Warning, i18n.NoRecordSelected, true).ShowDialog();
                return;
            }
            PlaySound("copySound");
            // A selected item that is not a Credential reaches AddEdit as null, the same argument
            // the add path passes.
            AddEdit page = new AddEdit(listCredentials.SelectedItem as Credential) { Owner = this };
            // The Closed handler is attached before ShowDialog, so the refresh runs as soon as the
            // dialog closes.
            page.Closed += addeditPageClosed;
            page.ShowDialog();
        }

        /// <summary>
        /// There is no await, so this runs synchronously. It only switches from the placeholder
        /// back to the list and never hides a list that has become empty.
        /// </summary>
        private async void addeditPageClosed(object sender, EventArgs e)
        {
            ((CredentialsViewModel)DataContext).ForceUpdateStoredCredentials();
            if (listCredentials.Items.Count > 0 && noItems.Visibility == Visibility.Visible)
            {
                noItems.Visibility = Visibility.Hidden;
                activeList.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Settings may change stored data, so the list is refreshed and the placeholder
        /// re-evaluated the same way as after an edit.
        /// </summary>
        private async void settingsPageClosed(object sender, EventArgs e)
        {
            PlaySound("copySound");
            ((CredentialsViewModel)DataContext).ForceUpdateStoredCredentials();
            if (listCredentials.Items.Count > 0 && noItems.Visibility == Visibility.Visible)
            {
                noItems.Visibility = Visibility.Hidden;
                activeList.Visibility = Visibility.Visible;
            }
        }

        private void addCredential(object sender, RoutedEventArgs e)
        {
            PlaySound("copySound");
            AddEdit page = new AddEdit(null) { Owner = this };
            page.Closed += addeditPageClosed;
            page.ShowDialog();
        }

        private void aboutPage(object sender, RoutedEventArgs e)
        {
            PlaySound("copySound");
            string url = "https://txtvault.example";
            // UseShellExecute is needed for a URL to open in the system's default handler instead
            // of being run as an executable.
            Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });
        }

        private void settingsPage(object sender, RoutedEventArgs e)
        {
            PlaySound("copySound");
            Settings page = new Settings { Owner = this };
            page.Closed += settingsPageClosed;
            page.ShowDialog();
        }

        private void CopyUsername_Click(object sender, RoutedEventArgs e)
        {
            // The row template's button carries its Credential in CommandParameter. A non-Button
            // sender or any other parameter is ignored.
            if ((sender as Button)?.CommandParameter is Credential credential)
            {
                PlaySound("copying");
                ((CredentialsViewModel)DataContext).CopyUsername(credential);
            }
        }

        private void CopyPassword_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button)?.CommandParameter is Credential credential)
            {
                PlaySound("copying");
                ((CredentialsViewModel)DataContext).CopyPassword(credential);
            }
        }

        private void SetFavorite_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button)?.CommandParameter is Credential credential)
            {
                PlaySound("copySound");
                ((CredentialsViewModel)DataContext).SetFavorite(credential);
            }
        }

        private void searchFunction(object sender, KeyEventArgs e)
        {
            // Filtering runs on every key release, including arrows and modifiers, using the
            // lowercased text.
            string text = searchField.Text.ToLower();
            ((CredentialsViewModel)DataContext).FilterCredentials(text);
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // As a Preview event on the window, this fires even while the search box has focus, so
            // Delete there only edits the text. Handled stays unset, so the key still reaches the
            // focused control.
            if (e.Key == Key.Delete && !searchField.IsKeyboardFocusWithin)
            {
                // Unlike the Delete button, an empty selection shows no warning here.
                if (listCredentials.SelectedItem is Credential credential)
                {
                    if (new MessageDialog(i18n.Confirmation, i18n.ConfirmDelete, false).ShowDialog() == true)
                    {
                        ((CredentialsViewModel)DataContext).Credentials.Remove(credential);
                        App.connection.deleteCredential(credential.Id);
                        ((CredentialsViewModel)DataContext).ForceUpdateStoredCredentials();
                        PlaySound("delete");
                        if (listCredentials.Items.Count == 0)
                        {
                            noItems.Visibility = Visibility.Visible;
                            activeList.Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
            // Modifiers must equal exactly Control, so Ctrl+Shift+N does not trigger this. Setting
            // Handled keeps the N out of the focused control, such as the search box.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.N)
            {
                // addCredential ignores its arguments, so passing nulls is harmless.
                addCredential(null, null);
                e.Handled = true;
            }
        }

        private void SeeElement(object sender, RoutedEventArgs e)
        {
            PlaySound("copySound");
            ViewElement view = new ViewElement((sender as Button)?.CommandParameter as Credential);
            view.Closed += viewElementClosed;
            // Show is non-modal and sets no Owner, so several detail windows can be open at once.
            view.Show();
        }

        /// <summary>
        /// No await here either; closing a detail window only plays a sound.
        /// </summary>
        private async void viewElementClosed(object sender, EventArgs e)
        {
            PlaySound("copySound");
        }
    }
}
