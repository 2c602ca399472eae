/*
 * Holds the credential list a view binds to and the actions on single entries.
 * ForceUpdateStoredCredentials loads every credential from App.connection into storedCredentials,
 * favorites first, and Credentials is the collection actually shown. Filtering builds a new
 * Credentials from storedCredentials, so the stored list stays whole. Toggling a favorite writes
 * the entry back and reloads everything, which can reorder the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using TXTvault.Models;
using System.Collections.ObjectModel;

namespace TXTvault.ViewModel
{
    public class CredentialsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Full list from the last reload, sorted favorites first; FilterCredentials searches this
        /// and not the possibly filtered Credentials.
        /// </summary>
        public ObservableCollection<Credential> storedCredentials;

        private ObservableCollection<Credential> credentials;
        public ObservableCollection<Credential> Credentials
        {
            get => credentials;
            set
            {
                credentials = value;
                OnPropertyChanged("Credentials");
            }
        }


        public CredentialsViewModel()
        {
            ForceUpdateStoredCredentials();
            // ForceUpdateStoredCredentials has already set Credentials to a copy; this replaces it
            // with the stored collection itself and raises the change event a second time.
            Credentials = storedCredentials;
        }

        public void CopyUsername(Credential credential)
        {
            Clipboard.SetText(credential.Username);
        }

        public void CopyPassword(Credential credential)
        {
            Clipboard.SetText(credential.Password);
        }

        public void SetFavorite(Credential credential)
        {
            credential.Favorite = !credential.Favorite;
            UpdateCredentialInDatabase(credential);
        }

        private void UpdateCredentialInDatabase(Credential credential)
        {
            App.connection.updateCredential(credential.Id, credential.Title, credential.Username, credential.Password, credential.Favorite);

            ForceUpdateStoredCredentials();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }




        public void ForceUpdateStoredCredentials()
        {

            List<Credential> credentials = App.connection.GetCredentials();
            // OrderByDescending on the bool puts true first, and because the sort is stable,
            // entries keep their database order within each group.
            this.storedCredentials = new ObservableCollection<Credential>(credentials.OrderByDescending(m => m.Favorite).ToList());

            Credentials = new ObservableCollection<Credential>(this.storedCredentials);

        }
        public void FilterCredentials(string searchTerm)
        {
            // Lowercasing both sides makes the match case-insensitive. An empty term matches every
            // entry, and a null term throws.
            searchTerm = searchTerm.ToLower();
            Credentials = new ObservableCollection<Credential>(
                storedCredentials.Where(credential =>
                    credential.Title.ToLower().Contains(searchTerm) ||
                    credential.Username.ToLower().Contains(searchTerm) ||
                    credential.Password.ToLower().Contains(searchTerm)));
        }

    }
}
